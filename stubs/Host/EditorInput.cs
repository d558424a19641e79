// Stand-in for the CAD host's editor API (EditorInput): the command line on standard input and
// output. Prompts print their message and read one line; the end of input is a cancel.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.EditorInput
{
	public enum PromptStatus { OK, Cancel, Error }

	public class PromptResult
	{
		internal PromptResult(PromptStatus status, string text) { Status = status; StringResult = text; }
		public PromptStatus Status { get; private set; }
		public string StringResult { get; private set; }
	}

	public class PromptSelectionResult : PromptResult
	{
		internal PromptSelectionResult(PromptStatus status, ObjectIdCollection ids) : base(status, null) { Value = ids; }
		public ObjectIdCollection Value { get; private set; }
	}

	public class PromptStringOptions
	{
		public PromptStringOptions(string message) { Message = message; }
		public string Message { get; set; }
		public bool AllowSpaces { get; set; }
	}

	public class KeywordCollection : List<string>
	{
		public string Default { get; set; }
	}

	public class PromptKeywordOptions
	{
		public PromptKeywordOptions(string message, string globalKeywords)
		{
			Keywords = new KeywordCollection();
			SetMessageAndKeywords(message, globalKeywords);
		}

		public string Message { get; private set; }
		public KeywordCollection Keywords { get; private set; }

		public void SetMessageAndKeywords(string message, string globalKeywords)
		{
			Message = message;
			Keywords.Clear();
			Keywords.AddRange(globalKeywords.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
		}
	}

	public class Editor
	{
		readonly Document document;

		internal Editor(Document document)
		{
			this.document = document;
			UseCommandLineInterface = string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")) || Environment.GetEnvironmentVariable("HOST_COMMAND_LINE") == "1";
		}

		public bool UseCommandLineInterface { get; set; }

		public void WriteMessage(string message, params object[] parameter)
		{
			Console.Out.Write(parameter.Length == 0 ? message : string.Format(message, parameter));
			Console.Out.Flush();
		}

		string Prompt(string message)
		{
			WriteMessage("\n" + message);
			string line = Console.In.ReadLine();
			if (line != null)
				Console.Out.WriteLine();
			return line == null ? null : line.Trim();
		}

		/// <summary>
		/// A keyword may be typed in any case or shortened to a unique prefix; an empty line takes
		/// the default; anything else asks again.
		/// </summary>
		public PromptResult GetKeywords(PromptKeywordOptions options)
		{
			while (true)
			{
				string line = Prompt(options.Message
					+ (options.Message.Contains("[") ? "" : " [" + string.Join("/", options.Keywords) + "]")
					+ (options.Keywords.Default == null ? "" : " <" + options.Keywords.Default + ">") + ": ");
				if (line == null)
					return new PromptResult(PromptStatus.Cancel, null);
				if (line.Length == 0 && options.Keywords.Default != null)
					return new PromptResult(PromptStatus.OK, options.Keywords.Default);
				List<string> matches = options.Keywords
					.Where(k => k.StartsWith(line, StringComparison.OrdinalIgnoreCase) && line.Length > 0).ToList();
				string exact = options.Keywords.FirstOrDefault(k => string.Compare(k, line, true) == 0);
				if (exact != null || matches.Count == 1)
					return new PromptResult(PromptStatus.OK, exact ?? matches[0]);
				WriteMessage("Invalid option keyword.");
			}
		}

		public PromptResult GetString(PromptStringOptions options)
		{
			string line = Prompt(options.Message);
			if (line == null)
				return new PromptResult(PromptStatus.Cancel, null);
			if (!options.AllowSpaces && line.Contains(" "))
				line = line.Substring(0, line.IndexOf(' '));
			return new PromptResult(PromptStatus.OK, line);
		}

		/// <summary>
		/// "Select objects:" reads entity handles separated by spaces or commas and keeps those of
		/// the asked kind (e.g. block references or tables) in this drawing.
		/// </summary>
		public PromptSelectionResult GetSelection(Type entityType)
		{
			string line = Prompt("Select objects: ");
			if (line == null)
				return new PromptSelectionResult(PromptStatus.Cancel, null);
			Database db = document.Database;
			ObjectIdCollection ids = new ObjectIdCollection();
			foreach (string token in line.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				long handle;
				if (!long.TryParse(token, System.Globalization.NumberStyles.HexNumber, null, out handle))
					continue;
				ObjectId id = new ObjectId(db, handle);
				if (db.IsValid(id) && entityType.IsInstanceOfType(db.GetObject(id)) && !ids.Contains(id))
					ids.Add(id);
			}
			WriteMessage("{0} found\n", ids.Count);
			return new PromptSelectionResult(ids.Count > 0 ? PromptStatus.OK : PromptStatus.Error, ids);
		}
	}
}
