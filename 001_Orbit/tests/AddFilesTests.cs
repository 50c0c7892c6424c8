/*
 * Tests the Add Files button on the OS MasterMap page against a temporary Installation, checking
 * what lands in the gzp and index folders, the lines written to the output window, and the
 * refusals when input is missing or unreadable. Each test writes its source files before
 * Installation.Run opens MainForm. It then calls prepare to point the source folder picker at them
 * and clicks Add Files inside Ui.AnswerDialogs, so every dialog box that opens is answered with OK
 * and its caption recorded.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Xunit;

namespace Orbit.Tests
{
	public class AddFilesTests
	{
		/// <summary>
		/// Sets the text of the source files folder picker's editor to the installation's source
		/// folder, then returns the explorer bar so the caller can click its buttons.
		/// </summary>
		private static ExplorerBar prepare(MainForm form, Installation installation)
		{
			ExplorerBar osMasterMap = Ui.Find<ExplorerBar>(form, "OSMasterMapExplorerBar");
			Ui.Folder(osMasterMap, "OSMasterMapFilesSourceFilesFolderControlContainerItem").Editor.Text = installation.SourceFolder;
			return osMasterMap;
		}

		/// <summary>
		/// Joins the text of every .idx file in the index folder, giving an empty string when there
		/// are none; callers only use Contains on the result, so file order does not matter.
		/// </summary>
		private static string indexEntries(Installation installation)
		{
			string entries = "";
			foreach (string file in Directory.GetFiles(installation.IndexFolder, "*.idx"))
				entries += File.ReadAllText(file);
			return entries;
		}

		[Fact]
		public void AddFilesTurnsEachGzFileIntoAnIndexedGzpFile()
		{
			using (Installation installation = new Installation())
			{
				// a.gz holds two fids and sub/b.gz one; the test expects both files to be counted
				// ("file 1 of 2") and b.gzp to appear directly in the gzp folder, not under a sub
				// folder.
				installation.WriteSourceFile("a.gz", "osgb1", "osgb2");
				installation.WriteSourceFile(Path.Combine("sub", "b.gz"), "osgb3");
				installation.Run(delegate(MainForm form)
				{
					ExplorerBar osMasterMap = prepare(form, installation);
					// A successful run is expected to raise exactly one dialog box, captioned "Add
					// Files".
					ArrayList dialogs = Ui.AnswerDialogs(form, delegate() { Ui.Click(osMasterMap, "Add Files"); });
					Assert.Equal(new object[] { "Add Files" }, dialogs.ToArray());
					Assert.True(File.Exists(Path.Combine(installation.GzpFolder, "a.gzp")));
					Assert.True(File.Exists(Path.Combine(installation.GzpFolder, "b.gzp")));
					Assert.True(File.Exists(Path.Combine(installation.IndexFolder, "TYPELOOKUP.TAB")));
					Assert.True(File.Exists(Path.Combine(installation.IndexFolder, "CACHE.XML")));
					string entries = indexEntries(installation);
					// Each index entry is fid, the versionDate that WriteSourceFile writes, the
					// gzp path and 0, separated by tabs.
					Assert.Contains("osgb1\t2005-01-31\t" + Path.Combine(installation.GzpFolder, "a.gzp") + "\t0", entries);
					Assert.Contains("osgb3\t2005-01-31\t" + Path.Combine(installation.GzpFolder, "b.gzp") + "\t0", entries);
					string output = Ui.Output(form);
					Assert.Contains("Processing file 1 of 2: " + Path.Combine(installation.SourceFolder, "a.gz"), output);
					Assert.Contains("\tRegenerating b.gz", output);
					Assert.Contains("\tIndexing b.gz", output);
					Assert.Contains("Processed file 2 of 2: ", output);
					// After the run, the progress bar is back at 0 and the status label holds a
					// single space, the status text with nothing after its leading space.
					Assert.Equal(0, Ui.Find<ProgressBar>(form, null).Value);
					Assert.Equal(" ", Ui.Find<Bar>(form, "StatusBar").Controls[0].Text);

					// Running Add Files again over the same files must skip both steps for a.gz
					// rather than redo them.
					Ui.AnswerDialogs(form, delegate() { Ui.Click(osMasterMap, "Add Files"); });
					output = Ui.Output(form);
					Assert.Contains("\tSkipped regenerating a.gz: The file has already been regenerated.", output);
					Assert.Contains("\tSkipped indexing a.gz: The file has already been indexed.", output);
				});
			}
		}

		[Fact]
		public void AddFilesReportsABrokenFileAndGoesOn()
		{
			using (Installation installation = new Installation())
			{
				// a.gz holds plain text, not gzip data, so only b.gz can be processed; the run
				// must report the broken file and still finish b.gz.
				File.WriteAllText(Path.Combine(installation.SourceFolder, "a.gz"), "not gzip");
				installation.WriteSourceFile("b.gz", "osgb3");
				installation.Run(delegate(MainForm form)
				{
					ExplorerBar osMasterMap = prepare(form, installation);
					Ui.AnswerDialogs(form, delegate() { Ui.Click(osMasterMap, "Add Files"); });
					Assert.True(File.Exists(Path.Combine(installation.GzpFolder, "b.gzp")));
					Assert.False(File.Exists(Path.Combine(installation.GzpFolder, "a.gzp")));
					string output = Ui.Output(form);
					Assert.Contains("is not a gzip file", output);
					Assert.Contains("An error occurred processing 1 file.", output);
				});
			}
		}

		[Fact]
		public void TheIndexCacheFollowsTheCheckBoxAndMissingFilesStopAddFiles()
		{
			using (Installation installation = new Installation())
			{
				string cache = Path.Combine(installation.IndexFolder, "CACHE.XML");
				// An empty CACHE.XML is left in place so the test can see it removed once Use
				// Index Cache is unchecked.
				File.WriteAllText(cache, "");
				installation.Run(delegate(MainForm form)
				{
					ExplorerBar osMasterMap = prepare(form, installation);
					((CheckBox)((ControlContainerItem)osMasterMap.GetItem("OSMasterMapIndexUseIndexCacheControlContainerItem")).Control).Checked = false;
					Ui.AnswerDialogs(form, delegate() { Ui.Click(osMasterMap, "Add Files"); });
					// The cache file is gone and TYPELOOKUP.TAB is in place even though the run
					// stops for lack of source files, so both happen before the source folder is
					// checked.
					Assert.False(File.Exists(cache));
					Assert.True(File.Exists(Path.Combine(installation.IndexFolder, "TYPELOOKUP.TAB")));
					Assert.Contains("Unable to Add Files. There are no OS MasterMap files in the folder \"" + installation.SourceFolder + "\"", Ui.Output(form));
				});
			}
		}

		[Fact]
		public void AMissingTypeLookupOrUnreadableHashBitsChangeNothing()
		{
			using (Installation installation = new Installation())
			{
				installation.WriteSourceFile("a.gz", "osgb1");
				// Removes the TYPELOOKUP.TAB copy shipped under InstConf/Copy, which the test
				// expects Add Files to need before it does anything.
				File.Delete(Path.Combine(installation.Folder, "InstConf", "Copy", "TYPELOOKUP.TAB"));
				installation.Run(delegate(MainForm form)
				{
					ExplorerBar osMasterMap = prepare(form, installation);
					Assert.Single(Ui.AnswerDialogs(form, delegate() { Ui.Click(osMasterMap, "Add Files"); }));
					Assert.Contains("Unable to Add Files. The required file TYPELOOKUP.TAB is not in", Ui.Output(form));

					((ComboBoxItem)osMasterMap.GetItem("OSMasterMapIndexHashBitsComboBoxItem")).ComboBoxEx.Text = "many";
					Assert.Single(Ui.AnswerDialogs(form, delegate() { Ui.Click(osMasterMap, "Add Files"); }));
					Assert.Contains("Unable to use the value for Hash Bits.", Ui.Output(form));
					// Neither refusal may write the config or any file: HASH_BITS keeps the
					// shipped 28, and the index and gzp folders stay empty.
					Assert.Contains("<index-size name=\"HASH_BITS\">28<", File.ReadAllText(installation.ConfigFile));
					Assert.Empty(Directory.GetFiles(installation.IndexFolder));
					Assert.Empty(Directory.GetFiles(installation.GzpFolder));
				});
			}
		}
	}
}
