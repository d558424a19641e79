// Stand-in for the CAD host's runtime API (Runtime): the plug-in entry interface, the command
// attribute and the module linker. The host itself is not rebuilt.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Autodesk.AutoCAD.Runtime
{
	public interface IExtensionApplication
	{
		void Initialize();
		void Terminate();
	}

	[Flags]
	public enum CommandFlags { Modal = 0, Redraw = 4, UsePickSet = 8, NoHistory = 0x40000, NoBlockEditor = 0x2000000 }

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class CommandMethodAttribute : Attribute
	{
		public CommandMethodAttribute(string globalName, CommandFlags flags) : this(null, globalName, globalName, flags, null) { }

		public CommandMethodAttribute(string groupName, string globalName, string localizedNameId, CommandFlags flags, string helpTopic)
		{
			GroupName = groupName;
			GlobalName = globalName;
			LocalizedNameId = localizedNameId;
			Flags = flags;
			HelpTopic = helpTopic;
		}

		public string GroupName { get; private set; }
		public string GlobalName { get; private set; }
		public string LocalizedNameId { get; private set; }
		public CommandFlags Flags { get; private set; }
		public string HelpTopic { get; private set; }
	}

	public class Exception : System.Exception
	{
		public Exception(string message) : base(message) { }
	}

	public sealed class DynamicLinker
	{
		readonly List<string> modules = new List<string>();

		public int ProductLcid { get { return CultureInfo.CurrentCulture.LCID; } }
		public IList<string> LoadedModules { get { return modules; } }

		/// <summary>Records the module; the table module registers the table service.</summary>
		public bool LoadModule(string fileName, bool printErrors, bool asCommand)
		{
			modules.Add(fileName);
			if (string.Compare(fileName, "AcTable.arx", true) == 0)
				SystemObjects.ServiceDictionary.Add("AcadAcTable");
			return true;
		}
	}

	public sealed class ServiceDictionary
	{
		readonly HashSet<string> services = new HashSet<string>();

		public bool Contains(string serviceName) { return services.Contains(serviceName); }
		internal void Add(string serviceName) { services.Add(serviceName); }
	}

	public static class SystemObjects
	{
		static readonly DynamicLinker linker = new DynamicLinker();
		static readonly ServiceDictionary services = new ServiceDictionary();

		public static DynamicLinker DynamicLinker { get { return linker; } }
		public static ServiceDictionary ServiceDictionary { get { return services; } }
	}
}
