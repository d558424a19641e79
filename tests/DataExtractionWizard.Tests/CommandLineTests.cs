using System.IO;
using System.Linq;
using Autodesk.AutoCAD.DataExtraction;
using Autodesk.AutoCAD.Runtime;
using Xunit;

namespace DataExtractionWizard.Tests
{
	/// <summary>-EATTEXT and the plug-in load, through the host program.</summary>
	public class CommandLineTests : HostRun
	{
		string[] Extract(string source, string xrefs, string nested, string type, string output, params string[] more)
		{
			string[] lines = new[] { "-EATTEXT", source }.Concat(more).Concat(new[] { xrefs, nested, "No", type, output, "QUIT" }).ToArray();
			Run("sample.dwg", lines);
			return File.ReadAllLines(PathOf(Path.GetFileName(output).Contains(".") ? output : output + ".csv"));
		}

		[Fact]
		public void LoadingThePluginLoadsTheTableModuleOnce()
		{
			Run("sample.dwg", "QUIT");
			Run("sample.dwg", "QUIT");
			Assert.True(SystemObjects.ServiceDictionary.Contains("AcadAcTable"));
			Assert.Equal(1, SystemObjects.DynamicLinker.LoadedModules.Count(m => m == "AcTable.arx"));
		}

		[Fact]
		public void CommandLineExtractionCountsEachBlockWithEachSetOfValues()
		{
			string[] rows = Extract("Currentdwg", "No", "No", "Csv", PathOf("out.csv"));
			Assert.Equal("Count,Name,File,Layer,WIDTH,MATERIAL", rows[0]);
			Assert.Contains(rows, r => r.StartsWith("2,DOOR,") && r.EndsWith(",Doors,900,Oak"));
			Assert.Contains(rows, r => r.StartsWith("1,DOOR,") && r.EndsWith(",Doors,800,Pine"));
			Assert.Contains(rows, r => r.StartsWith("1,WINDOW,") && r.EndsWith(",600,"));
			Assert.DoesNotContain(rows, r => r.Contains("HINGE") || r.Contains("TREE"));
		}

		[Fact]
		public void XrefAndNestedAnswersAddTheirBlocks()
		{
			string[] rows = Extract("Currentdwg", "Yes", "Yes", "Csv", PathOf("out.csv"));
			Assert.Contains(rows, r => r.Contains(",SITE|TREE,"));
			Assert.Contains(rows, r => r.Contains(",HINGE,"));
		}

		[Fact]
		public void OutputNameWithoutExtensionGetsTheTypeDefault()
		{
			Run("sample.dwg", "-EATTEXT", "", "No", "No", "No", "Txt", PathOf("out"), "QUIT");
			Assert.Equal("Count\tName\tFile\tLayer\tWIDTH\tMATERIAL", File.ReadLines(PathOf("out.txt")).First());
		}

		[Fact]
		public void OutputNameWithWildcardIsAskedAgain()
		{
			string output = Run("sample.dwg", "-EATTEXT", "", "No", "No", "No", "Csv", PathOf("o*t.csv"), PathOf("out.csv"), "QUIT");
			Assert.Equal(2, output.Split('\n').Count(l => l.Contains("output file name")));
			Assert.True(File.Exists(PathOf("out.csv")));
		}

		[Fact]
		public void SelectedDrawingsAreCheckedAndTakenOnce()
		{
			string both = PathOf("sample.dwg") + ", " + PathOf("second.dwg") + "," + PathOf("sample.dwg");
			string output = Run("sample.dwg", "-EATTEXT", "Selectdwg", PathOf("missing.dwg"), both, "No", "No", "No", "Csv", PathOf("out.csv"), "QUIT");
			string[] rows = File.ReadAllLines(PathOf("out.csv"));
			Assert.Contains("does not exist", output);
			Assert.Contains(rows, r => r.StartsWith("2,DOOR,") && r.Contains("sample.dwg"));
			Assert.Contains(rows, r => r.StartsWith("1,DOOR,") && r.Contains("second.dwg"));
		}

		[Fact]
		public void SelectedObjectsAloneAreExtracted()
		{
			string[] rows = Extract("Objects", "No", "No", "Csv", PathOf("out.csv"), "100 103");
			Assert.Equal(3, rows.Length);
			Assert.Contains(rows, r => r.StartsWith("1,DOOR,"));
			Assert.Contains(rows, r => r.StartsWith("1,WINDOW,") && r.EndsWith(",1200,"));
		}

		[Fact]
		public void NothingToExtractIsReportedAndNoFileWritten()
		{
			File.WriteAllText(PathOf("empty.dwg"), "<drawing><space handle=\"1\" name=\"Model\" /></drawing>");
			string none = Run("sample.dwg", "-EATTEXT", "Objects", "FFFF", "QUIT");
			string empty = Run("sample.dwg", "-EATTEXT", "Selectdwg", PathOf("empty.dwg"), "No", "No", "No", "Csv", PathOf("out.csv"), "QUIT");
			Assert.Contains("No blocks were selected", none);
			Assert.Contains("No blocks with data were found", empty);
			Assert.False(File.Exists(PathOf("out.csv")));
		}

		[Fact]
		public void TemplateSourceUsesTheTemplateAndRejectsOtherFiles()
		{
			ExtractionManager settings = new ExtractionManager();
			settings.Template.ExtractSettings.Drawings.Add(PathOf("second.dwg"));
			settings.TableSettings.IsInsertTable = false;
			settings.ExtractToFileSettings.IsExportFile = true;
			settings.ExtractToFileSettings.FileName = PathOf("out.csv");
			settings.Template.Save(PathOf("good.blk"));
			File.WriteAllText(PathOf("bad.blk"), "not a template");

			string output = Run("sample.dwg", "-EATTEXT", "Template", PathOf("bad.blk"), PathOf("good.blk"), "QUIT");
			string[] rows = File.ReadAllLines(PathOf("out.csv"));
			Assert.Contains("cannot be read", output);
			Assert.Equal(4, rows.Length);
			Assert.All(rows.Skip(1), r => Assert.Contains("second.dwg", r));
		}
	}
}
