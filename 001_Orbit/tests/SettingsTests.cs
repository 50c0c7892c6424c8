/*
 * Tests the Save and Undo Changes buttons on the Web Map Service and OS MasterMap pages by reading
 * Config.xml and its backups from disk after each click. Saving is expected to write a numbered
 * backup, then run the minupg.js script, and report each step in the output window. Add Files is
 * expected to save pending OS MasterMap changes before it runs.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using DevComponents.DotNetBar;
using Xunit;

namespace Orbit.Tests
{
	public class SettingsTests
	{
		private const string Title = "/*/wms-config/service/ext-desc[@name='SERVICE_TITLE']";
		private const string MaxX = "/*/wms-config/maps/area[@name='DEFAULT']/xmax";
		private const string HashBits = "/*/wms-config/maps/index-size[@name='HASH_BITS']";

		/// <summary>
		/// Loads the file again on every call, so it returns what is on disk now; an XPath that
		/// matches nothing makes InnerText throw, which fails the test.
		/// </summary>
		private static string read(string file, string xPath)
		{
			XmlDocument document = new XmlDocument();
			document.Load(file);
			return document.SelectSingleNode(xPath).InnerText;
		}

		[Fact]
		public void SaveOnTheWebMapServicePageWritesTheFileAfterABackupAndRunsTheUpdateScript()
		{
			using (Installation installation = new Installation())
			{
				installation.Run(delegate(MainForm form)
				{
					ExplorerBar wms = Ui.Page(form, "Web Map Service", "WMSExplorerBar");
					Ui.Text(wms, "WMSServiceInformationServiceTitleTextBoxItem").Text = "Test Service";
					Ui.Text(wms, "WMSMappingInformationMaxXTextBoxItem").Text = "650000";
					Ui.Click(wms, "Save");
					Assert.Equal("Test Service", read(installation.ConfigFile, Title));
					Assert.Equal("650000", read(installation.ConfigFile, MaxX));
					// The first backup is Config.xml.0.bak.xml and holds the value from before the
					// save, the shipped 700000.
					Assert.Equal("700000", read(installation.ConfigFile + ".0.bak.xml", MaxX));
					string output = Ui.Output(form);
					// The tab-indented line reports the update script's run; the plain line
					// reports the save itself.
					Assert.Contains("\tUpdated Web Map Service information", output);
					Assert.Contains("Saved Web Map Service information", output);
					// After a save that succeeds, both Save and Undo Changes are disabled.
					Assert.False(wms.GetItem("SaveWMSInformationButtonItem").Enabled);
					Assert.False(wms.GetItem("UndoWMSInformationButtonItem").Enabled);
				});
			}
		}

		[Fact]
		public void UndoChangesShowsTheFileValuesAgain()
		{
			using (Installation installation = new Installation())
			{
				installation.Run(delegate(MainForm form)
				{
					ExplorerBar wms = Ui.Page(form, "Web Map Service", "WMSExplorerBar");
					TextBox title = Ui.Text(wms, "WMSServiceInformationServiceTitleTextBoxItem");
					title.Text = "Changed";
					// Editing a field enables Save.
					Assert.True(wms.GetItem("SaveWMSInformationButtonItem").Enabled);
					Ui.Click(wms, "Undo Changes");
					// Undo Changes brings back the service title from the shipped config file.
					Assert.Equal("Synenor / Contoso Partners WMS Server", title.Text);
					Assert.False(wms.GetItem("UndoWMSInformationButtonItem").Enabled);
				});
			}
		}

		[Fact]
		public void SaveOnTheOSMasterMapPageAndTheIndexFolderRule()
		{
			using (Installation installation = new Installation())
			{
				installation.Run(delegate(MainForm form)
				{
					ExplorerBar osMasterMap = Ui.Find<ExplorerBar>(form, "OSMasterMapExplorerBar");
					ComboBoxItem hashBits = (ComboBoxItem)osMasterMap.GetItem("OSMasterMapIndexHashBitsComboBoxItem");
					string index = Path.Combine(installation.Folder, "index2");
					Directory.CreateDirectory(index);
					hashBits.ComboBoxEx.Text = "24";
					// Points the index folder at index2, created just above, so the save can be
					// checked by reading CACHE_FOLDER back.
					Ui.Folder(osMasterMap, "OSMasterMapFoldersIndexFilesFolderControlContainerItem").Editor.Text = index;
					Ui.Click(osMasterMap, "Save");
					Assert.Equal("24", read(installation.ConfigFile, HashBits));
					Assert.Equal(index, read(installation.ConfigFile, "/*/wms-config/locations/folder[@name='CACHE_FOLDER']"));
					Assert.Contains("\tUpdated OS MasterMap information", Ui.Output(form));
					Assert.False(osMasterMap.GetItem("SaveOSMasterMapInformationButtonItem").Enabled);

					// Once the saved index folder holds TYPELOOKUP.TAB, Undo Changes must reload
					// 24, disable Hash Bits and leave Use Index Cache unchecked.
					File.WriteAllText(Path.Combine(index, "TYPELOOKUP.TAB"), "");
					hashBits.ComboBoxEx.Text = "28";
					Ui.Click(osMasterMap, "Undo Changes");
					Assert.Equal("24", hashBits.ComboBoxEx.Text);
					Assert.False(hashBits.Enabled);
					Assert.False(((CheckBox)((ControlContainerItem)osMasterMap.GetItem("OSMasterMapIndexUseIndexCacheControlContainerItem")).Control).Checked);
				});
			}
		}

		[Fact]
		public void BackupsAreNumberedAndAFailingUpdateScriptIsReported()
		{
			using (Installation installation = new Installation())
			{
				// The replaced script exits with code 4, which the save is expected to report as
				// "error code 4".
				File.WriteAllText(Path.Combine(installation.Folder, "InstConf", "Script", "minupg.js"), "process.exit(4);");
				installation.Run(delegate(MainForm form)
				{
					ExplorerBar wms = Ui.Page(form, "Web Map Service", "WMSExplorerBar");
					Ui.Text(wms, "WMSServiceInformationServiceTitleTextBoxItem").Text = "First";
					Ui.Click(wms, "Save");
					Ui.Text(wms, "WMSServiceInformationServiceTitleTextBoxItem").Text = "Second";
					Ui.Click(wms, "Save");
					Assert.Equal("Second", read(installation.ConfigFile, Title));
					// The second save writes backup number 1, holding the value from the first
					// save, so backup numbers go up with each save.
					Assert.Equal("First", read(installation.ConfigFile + ".1.bak.xml", Title));
					Assert.Contains("\tFailed to update Web Map Service information: error code 4", Ui.Output(form));
					// After the update script fails, Save stays enabled.
					Assert.True(wms.GetItem("SaveWMSInformationButtonItem").Enabled);
				});
			}
		}

		[Fact]
		public void AddFilesSavesPendingOSMasterMapChangesFirst()
		{
			using (Installation installation = new Installation())
			{
				installation.Run(delegate(MainForm form)
				{
					ExplorerBar osMasterMap = Ui.Find<ExplorerBar>(form, "OSMasterMapExplorerBar");
					((ComboBoxItem)osMasterMap.GetItem("OSMasterMapIndexHashBitsComboBoxItem")).ComboBoxEx.Text = "24";
					Ui.Folder(osMasterMap, "OSMasterMapFilesSourceFilesFolderControlContainerItem").Editor.Text = installation.SourceFolder;
					Ui.AnswerDialogs(form, delegate() { Ui.Click(osMasterMap, "Add Files"); });
					Assert.Equal("24", read(installation.ConfigFile, HashBits));
					Assert.Contains("Saved OS MasterMap information", Ui.Output(form));
				});
			}
		}
	}
}
