using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Microsoft.Win32;

// Mono's Windows Forms and GDI+ are not safe for windows on two threads at once.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Orbit.Tests
{
	/// <summary>
	/// Does the installer's part in a temporary folder (the shipped installation files, the update
	/// script's stand-in, the indexable and index folders, the registry key) and runs MainForm on
	/// a thread of its own, as the program does.
	/// </summary>
	public class Installation : IDisposable
	{
		public static readonly string Root = findRoot();

		private string folder = Path.Combine(Path.GetTempPath(), "orbit-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

		static Installation()
		{
			// Read by Mono at the first registry access and by the Script Host stand-in.
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "orbit-registry"));
			Environment.SetEnvironmentVariable("systemroot", Path.Combine(Root, "stubs", "windows"));
		}

		public Installation()
		{
			copy(Path.Combine(Root, "001_Orbit", "install"), folder);
			Directory.CreateDirectory(GzpFolder);
			Directory.CreateDirectory(IndexFolder);
			Directory.CreateDirectory(SourceFolder);
			Directory.CreateDirectory(Path.Combine(folder, "InstConf", "Script"));
			File.Copy(Path.Combine(Root, "stubs", "minupg.js"), Path.Combine(folder, "InstConf", "Script", "minupg.js"));
			File.WriteAllText(ConfigFile, File.ReadAllText(ConfigFile)
				.Replace("\"GZP_FOLDER\"></folder>", "\"GZP_FOLDER\">" + GzpFolder + "</folder>")
				.Replace("\"CACHE_FOLDER\"></folder>", "\"CACHE_FOLDER\">" + IndexFolder + "</folder>"));
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Synenor\FasterMap\1.0\InstallerMisc"))
			{
				key.SetValue("TARGETDIR", folder);
				key.SetValue("WINGSAPP_FOLDER", folder);
				key.SetValue("APP_COMMONAPPDATA_FOLDER", folder);
				key.SetValue("GZP_FOLDER", GzpFolder);
				key.SetValue("CACHE_FOLDER", IndexFolder);
			}
		}

		public string Folder
		{
			get { return folder; }
		}

		public string ConfigFile
		{
			get { return Path.Combine(folder, "Config", "Config.xml"); }
		}

		public string GzpFolder
		{
			get { return Path.Combine(folder, "gzp"); }
		}

		public string IndexFolder
		{
			get { return Path.Combine(folder, "index"); }
		}

		public string SourceFolder
		{
			get { return Path.Combine(folder, "source"); }
		}

		/// <summary>
		/// Shows MainForm, lets it load, runs the test's part and closes the form, all on one
		/// single-threaded apartment thread; the test's failure is rethrown on the caller's thread.
		/// </summary>
		public void Run(Action<MainForm> test)
		{
			Ui.OnThread(delegate()
			{
				using (MainForm form = new MainForm())
				{
					form.Show();
					Application.DoEvents();
					test(form);
					if (!form.IsDisposed) form.Close();
				}
			});
		}

		/// <summary>
		/// Writes a gzipped OS MasterMap-style file holding one topographic area per fid.
		/// </summary>
		public string WriteSourceFile(string relativePath, params string[] fids)
		{
			string path = Path.Combine(SourceFolder, relativePath);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			string members = "";
			foreach (string fid in fids)
				members += "<osgb:topographicMember><osgb:TopographicArea fid=\"" + fid + "\"><osgb:versionDate>2005-01-31</osgb:versionDate>" +
					"</osgb:TopographicArea></osgb:topographicMember>";
			using (GZipStream stream = new GZipStream(File.Create(path), CompressionMode.Compress))
			{
				byte[] data = Encoding.UTF8.GetBytes("<osgb:FeatureCollection xmlns:osgb=\"http://www.ordnancesurvey.co.uk/xml/namespaces/osgb\">" +
					members + "</osgb:FeatureCollection>");
				stream.Write(data, 0, data.Length);
			}
			return path;
		}

		public void Dispose()
		{
			Directory.Delete(folder, true);
		}

		private static void copy(string from, string to)
		{
			Directory.CreateDirectory(to);
			foreach (string file in Directory.GetFiles(from))
				File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
			foreach (string directory in Directory.GetDirectories(from))
				copy(directory, Path.Combine(to, Path.GetFileName(directory)));
		}

		private static string findRoot()
		{
			string directory = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(directory, "Program.slnx")))
				directory = Path.GetDirectoryName(directory.TrimEnd(Path.DirectorySeparatorChar));
			return directory;
		}
	}
}

namespace Orbit.Tests
{
	/// <summary>
	/// Finds and clicks the program's controls as a user would see them.
	/// </summary>
	public static class Ui
	{
		/// <summary>
		/// Runs the action on a single-threaded apartment thread, as Windows Forms needs, and
		/// rethrows its failure on the caller's thread.
		/// </summary>
		public static void OnThread(ThreadStart action)
		{
			Exception failure = null;
			Thread thread = new Thread(delegate()
			{
				try
				{
					action();
				}
				catch (Exception ex)
				{
					failure = ex;
				}
			});
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			thread.Join();
			if (failure != null) throw new Exception("Failed on the form's thread", failure);
		}

		/// <summary>
		/// The first control of type T under root, depth first, named name unless name is null.
		/// </summary>
		public static T Find<T>(Control root, string name) where T : Control
		{
			foreach (Control control in root.Controls)
			{
				if (control is T && (name == null || control.Name == name)) return (T)control;
				T found = Find<T>(control, name);
				if (found != null) return found;
			}
			return null;
		}

		/// <summary>
		/// Clicks the visible button with this text under root.
		/// </summary>
		public static void Click(Control root, string text)
		{
			Button button = findButton(root, text);
			Xunit.Assert.True(button != null, "No visible button " + text);
			Xunit.Assert.True(button.Enabled, text + " is disabled");
			button.PerformClick();
			Application.DoEvents();
		}

		private static Button findButton(Control root, string text)
		{
			foreach (Control control in root.Controls)
			{
				if (control is Button && control.Text == text && control.Visible) return (Button)control;
				Button found = control.Visible ? findButton(control, text) : null;
				if (found != null) return found;
			}
			return null;
		}

		public static ExplorerBar Page(MainForm form, string button, string explorerBar)
		{
			Click(form, button);
			return Find<ExplorerBar>(form, explorerBar);
		}

		public static string Output(MainForm form)
		{
			return Find<TextBox>(Find<OutputWindowControl>(form, null), null).Text;
		}

		public static TextBox Text(ExplorerBar bar, string item)
		{
			return ((TextBoxItem)bar.GetItem(item)).TextBox;
		}

		public static FolderPicker Folder(ExplorerBar bar, string item)
		{
			return (FolderPicker)((ControlContainerItem)bar.GetItem(item)).Control;
		}

		/// <summary>
		/// Answers each dialog box that opens while the action runs with OK, and returns their
		/// captions.
		/// </summary>
		public static System.Collections.ArrayList AnswerDialogs(MainForm form, MethodInvoker action)
		{
			System.Collections.ArrayList captions = new System.Collections.ArrayList();
			using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer())
			{
				timer.Interval = 50;
				timer.Tick += delegate(object sender, EventArgs e)
				{
					foreach (Form open in new System.Collections.ArrayList(Application.OpenForms))
					{
						if (open != form && open.Visible)
						{
							captions.Add(open.Text);
							open.DialogResult = DialogResult.OK;
						}
					}
				};
				timer.Start();
				action();
			}
			return captions;
		}
	}
}
