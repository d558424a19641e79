using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace DataExtractionWizard.Tests
{
	/// <summary>
	/// Runs the host program on a copy of the sample drawings, answering the command line from
	/// the given lines, and drives modal forms with a timer.
	/// </summary>
	public class HostRun : IDisposable
	{
		public readonly string Folder = Path.Combine(Path.GetTempPath(), "dxtest-" + Guid.NewGuid().ToString("N"));

		public HostRun()
		{
			Directory.CreateDirectory(Folder);
			string samples = AppDomain.CurrentDomain.BaseDirectory;
			while (!Directory.Exists(Path.Combine(samples, "stubs/Host/samples")))
				samples = Path.GetDirectoryName(samples);
			foreach (string file in Directory.GetFiles(Path.Combine(samples, "stubs/Host/samples")))
				File.Copy(file, PathOf(Path.GetFileName(file)));
		}

		public static string PluginPath
		{
			get { return typeof(Autodesk.AutoCAD.DataExtractionWizard.MyApplication).Assembly.Location; }
		}

		public string PathOf(string name) { return Path.Combine(Folder, name); }

		/// <summary>Host.exe PLUGIN DRAWING with these command-line lines as input; returns the output.</summary>
		public string Run(string drawing, params string[] lines)
		{
			TextReader oldIn = Console.In;
			TextWriter oldOut = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetIn(new StringReader(string.Join("\n", lines) + "\n"));
			Console.SetOut(output);
			try
			{
				Host.Program.Main(new[] { PluginPath, PathOf(drawing) });
			}
			finally
			{
				Console.SetIn(oldIn);
				Console.SetOut(oldOut);
			}
			return output.ToString();
		}

		/// <summary>
		/// Each tick hands the topmost visible form to the current step; a step returns true when
		/// it is done. Forms still open after 30 seconds are closed so a test cannot hang.
		/// </summary>
		public static void Script(params Func<Form, bool>[] steps)
		{
			int step = 0, ticks = 0;
			Timer timer = new Timer { Interval = 150 };
			timer.Tick += (s, e) =>
			{
				Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
				if (++ticks > 200)
				{
					timer.Stop();
					foreach (Form f in Application.OpenForms.Cast<Form>().Reverse().ToList())
						f.Close();
					return;
				}
				if (top != null && steps[step](top) && ++step == steps.Length)
					timer.Stop();
			};
			timer.Start();
		}

		public static T Field<T>(object owner, string name)
		{
			for (Type t = owner.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (f != null)
					return (T)f.GetValue(owner);
			}
			throw new MissingFieldException(owner.GetType().Name, name);
		}

		/// <summary>Calls the non-public instance method of that name, declared on type.</summary>
		public static void Invoke(object target, Type type, string method, params object[] args)
		{
			type.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
		}

		public void Dispose()
		{
			Directory.Delete(Folder, true);
		}
	}
}
