/*
 * Checks MainForm as it starts and in its simplest actions: the configuration it loads into both
 * pages, switching pages, the output window's startup lines, the status bar, File Exit, and how
 * the progress bar treats a value outside its range. Each test runs the form through
 * Installation.Run.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Xunit;

namespace Orbit.Tests
{
	public class MainFormTests
	{
		[Fact]
		public void StartsWithTheConfigurationPanelOutputWindowAndStatusBar()
		{
			using (Installation installation = new Installation())
			{
				// Values other than the ones the panel starts with, so that only loading shows them.
				File.WriteAllText(installation.ConfigFile, File.ReadAllText(installation.ConfigFile).Replace(">28<", ">24<")
					.Replace(">700000<", ">650000<").Replace(installation.GzpFolder + "<", installation.SourceFolder + "<"));
				// The config was altered beforehand to HASH_BITS 24, xmax 650000 and GZP_FOLDER
				// pointing at the source folder, so the assertions below only pass if the form
				// read the file.
				installation.Run(delegate(MainForm form)
				{
					ExplorerBar osMasterMap = Ui.Find<ExplorerBar>(form, "OSMasterMapExplorerBar");
					Assert.True(osMasterMap.Visible);
					Assert.Equal("24", ((ComboBoxItem)osMasterMap.GetItem("OSMasterMapIndexHashBitsComboBoxItem")).ComboBoxEx.Text);
					Assert.Equal(installation.SourceFolder, Ui.Folder(osMasterMap, "OSMasterMapFoldersProcessedFilesFolderControlContainerItem").Editor.Text);
					// Clicking Web Map Service shows its explorer bar and hides the OS MasterMap
					// one.
					ExplorerBar wms = Ui.Page(form, "Web Map Service", "WMSExplorerBar");
					Assert.True(wms.Visible);
					Assert.False(osMasterMap.Visible);
					Assert.Equal("650000", Ui.Text(wms, "WMSMappingInformationMaxXTextBoxItem").Text);
					string output = Ui.Output(form);
					Assert.Contains("Application Started", output);
					Assert.Contains("Loaded OS MasterMap information", output);
					Assert.Contains("Loaded Web Map Service information", output);
					// UpdateStatus puts one space before the text: "Working" shows as " Working".
					form.UpdateStatus("Working");
					Assert.Equal(" Working", Ui.Find<Bar>(form, "StatusBar").Controls[0].Text);
				});
			}
		}

		[Fact]
		public void FileExitClosesTheWindow()
		{
			using (Installation installation = new Installation())
			{
				installation.Run(delegate(MainForm form)
				{
					ToolStripMenuItem file = (ToolStripMenuItem)Ui.Find<MenuStrip>(form, null).Items["FileButtonItem"];
					file.DropDownItems["FileExitButtonItem"].PerformClick();
					Application.DoEvents();
					// Either outcome counts, since the window may be closed by disposal or by
					// being hidden.
					Assert.True(form.IsDisposed || !form.Visible);
				});
			}
		}

		[Fact]
		public void ProgressOutOfRangeShowsTheOldMinimum()
		{
			using (Installation installation = new Installation())
			{
				installation.Run(delegate(MainForm form)
				{
					ProgressBar progress = Ui.Find<ProgressBar>(form, null);
					// Range 0 to 10 with value 7 is applied as given.
					form.UpdateProgress(0, 10, 7);
					Assert.Equal(7, progress.Value);
					// Value 21 lies outside 5 to 20, so the previous range of 0 to 10 is kept and
					// the value drops to that range's minimum, 0.
					form.UpdateProgress(5, 20, 21);
					Assert.Equal(0, progress.Minimum);
					Assert.Equal(10, progress.Maximum);
					Assert.Equal(0, progress.Value);
				});
			}
		}
	}
}
