using System;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using System.IO;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Xunit;

namespace Orbit.Tests
{
	public class ViewerTests : IClassFixture<WmsServerFixture>
	{
		private string server;

		public ViewerTests(WmsServerFixture wmsServer)
		{
			server = wmsServer.Url;
		}

		/// <summary>
		/// Fills the Viewer page's fields and clicks its Go.
		/// </summary>
		private ExplorerBar go(MainForm form, string x, string y, string width)
		{
			ExplorerBar viewer = Ui.Page(form, "Viewer", "ViewerExplorerBar");
			((ComboBoxItem)viewer.GetItem("ViewerConnectionServerUrlComboBoxItem")).ComboBoxEx.Text = server;
			Ui.Text(viewer, "ViewerMapInformationXTextBoxItem").Text = x;
			Ui.Text(viewer, "ViewerMapInformationYTextBoxItem").Text = y;
			Ui.Text(viewer, "ViewerMapInformationWidthTextBoxItem").Text = width;
			Ui.Click(viewer, "Go");
			return viewer;
		}

		[Fact]
		public void MapInformationGoShowsTheMapAroundTheGivenCentre()
		{
			using (Installation installation = new Installation())
			{
				installation.Run(delegate(MainForm form)
				{
					// Centre 279500,187500 with width 1000 gives x from 279000 to 280000 and, as
					// the BBOX check below expects, y from 187000 to 188000.
					go(form, "279500", "187500", "1000");
					WMSViewer map = Ui.Find<WMSViewer>(form, null);
					// The request's WIDTH and HEIGHT are the control's pixel size, and the
					// returned image matches it.
					Assert.StartsWith(server + "?WIDTH=" + map.Width + "&HEIGHT=" + map.Height + "&", map.Url);
					Assert.Contains("&BBOX=279000,187000,280000,188000", map.Url);
					Assert.Equal(map.Width, map.Image.Width);
					Assert.Equal(map.Height, map.Image.Height);
					Assert.True(Ui.Find<Bar>(form, "ViewerBar").Items[0].Enabled);
				});
			}
		}

		[Fact]
		public void ZoomInHalvesTheBoxAroundItsCentre()
		{
			using (Installation installation = new Installation())
			{
				installation.Run(delegate(MainForm form)
				{
					ExplorerBar viewer = go(form, "279500", "187500", "1000");
					WMSViewer map = Ui.Find<WMSViewer>(form, null);
					Image before = map.Image;
					Ui.Click(Ui.Find<Bar>(form, "ViewerBar"), "Zoom In");
					// Zoom In halves the width from 1000 to 500 about the same centre: 279500 ±
					// 250 gives 279250 to 279750, and the Width field shows 500.
					Assert.Contains("&BBOX=279250,187250,279750,187750", map.Url);
					Assert.NotSame(before, map.Image);
					Assert.Equal("500", Ui.Text(viewer, "ViewerMapInformationWidthTextBoxItem").Text);
				});
			}
		}

		/// <summary>
		/// Calls a protected Control mouse handler, such as OnMouseDown, through reflection to
		/// mimic a left-button event at x, y without real input.
		/// </summary>
		private static void mouse(Control control, string method, int clicks, int x, int y)
		{
			typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, clicks, x, y, 0) });
		}

		[Fact]
		public void DraggingTheMapPansItByTheDragDistance()
		{
			using (Installation installation = new Installation())
			{
				installation.Run(delegate(MainForm form)
				{
					ExplorerBar viewer = go(form, "279500", "187500", "1000");
					WMSViewer map = Ui.Find<WMSViewer>(form, null);
					PictureBox picture = Ui.Find<PictureBox>(map, null);
					// World units per pixel; a 500-pixel-wide map gives 2.
					double worldUnitsPerPixel = 1000.0 / map.Width;
					mouse(picture, "OnMouseDown", 1, 100, 100);
					mouse(picture, "OnMouseMove", 0, 110, 100);
					mouse(picture, "OnMouseMove", 0, 150, 120);
					// While the button is held the picture itself moves; the test expects it at
					// (40,20) after these moves.
					Assert.Equal(new Point(40, 20), picture.Location);
					mouse(picture, "OnMouseUp", 1, 150, 120);
					// On release the centre moves against the drag: x falls by 40 pixels' worth
					// and y rises by 20 pixels' worth, since screen y grows downward. At 2 units
					// per pixel, x becomes 279420 and y 187540.
					Assert.Equal(279500 - 40 * worldUnitsPerPixel, map.BoundingBox.CenterX, 6);
					Assert.Equal(187500 + 20 * worldUnitsPerPixel, map.BoundingBox.CenterY, 6);
					// The picture goes back to (0,0), the URL is re-requested with the new box,
					// and the X field shows the new centre.
					Assert.Equal(new Point(0, 0), picture.Location);
					Assert.Contains("&BBOX=" + map.BoundingBox, map.Url);
					Assert.Equal(map.BoundingBox.CenterX.ToString(), Ui.Text(viewer, "ViewerMapInformationXTextBoxItem").Text);
				});
			}
		}

		[Fact]
		public void AnUnreadableCentreRequestsNothing()
		{
			using (Installation installation = new Installation())
			{
				installation.Run(delegate(MainForm form)
				{
					// The Url is captured before Go so the test can prove an unreadable X leaves
					// it unchanged, shows no image and moves focus to the X field.
					string url = Ui.Find<WMSViewer>(form, null).Url;
					ExplorerBar viewer = go(form, "abc", "187500", "1000");
					Assert.Null(Ui.Find<WMSViewer>(form, null).Image);
					Assert.Equal(url, Ui.Find<WMSViewer>(form, null).Url);
					Assert.True(Ui.Text(viewer, "ViewerMapInformationXTextBoxItem").Focused);
				});
			}
		}

		[Fact]
		public void NavigateTakesValuesFromTheUrlAndFillsTheMissingOnes()
		{
			// Builds a WMSViewer on its own single-threaded apartment thread, with no MainForm.
			Ui.OnThread(delegate()
			{
				using (WMSViewer map = new WMSViewer())
				{
					map.Size = new Size(200, 100);
					// Parameters given in the URL are kept in their order; missing ones are
					// appended after them: WIDTH and HEIGHT from the 200x100 size, then BGCOLOR,
					// VERSION, SERVICE, REQUEST and STYLES.
					map.Navigate(server + "?FORMAT=image/png&LAYERS=Roads&SRS=EPSG:4326&BBOX=10,20,30,40");
					Assert.Equal("image/png", map.Format);
					Assert.Equal("Roads", map.Layers);
					Assert.Equal("EPSG:4326", map.Srs);
					Assert.Equal("10,20,30,40", map.BoundingBox.ToString());
					Assert.Equal(200, map.Image.Width);
					Assert.Equal(server + "?FORMAT=image/png&LAYERS=Roads&SRS=EPSG:4326&BBOX=10,20,30,40&WIDTH=200&HEIGHT=100" +
						"&BGCOLOR=0xFFFFFF&VERSION=1.1.0&SERVICE=WMS&REQUEST=GetMap&STYLES=", map.Url);
					// A URL with only WIDTH keeps the earlier FORMAT, LAYERS, SRS and BBOX,
					// appended after the defaults, and WIDTH=1 is replaced by the control's 200.
					map.Navigate(server + "?WIDTH=1");
					Assert.Equal(server + "?WIDTH=200&HEIGHT=100&BGCOLOR=0xFFFFFF&VERSION=1.1.0&SERVICE=WMS&REQUEST=GetMap&STYLES=" +
						"&FORMAT=image/png&LAYERS=Roads&SRS=EPSG:4326&BBOX=10,20,30,40", map.Url);
				}
			});
		}

		[Fact]
		public void BoundingBoxResizesAboutItsCentreAndParsesOnlyFourParts()
		{
			// Centre x of 1..5 is 3, so width 8 gives -1..7; y stays 2..10.
			BoundingBox box = BoundingBox.Parse("1,2,5,10");
			box.Width = 8;
			Assert.Equal("-1,2,7,10", box.ToString());
			// Three parts are not a box and parse to all zeros.
			Assert.Equal("0,0,0,0", BoundingBox.Parse("1,2,5").ToString());
			CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			// de-DE writes decimals with a comma, yet "0.5" must still parse and print with a
			// point, so parsing and formatting do not follow the thread's culture; the finally
			// block restores the culture for later code on this thread.
			Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
			try
			{
				Assert.Equal("0.5,2,5,10", BoundingBox.Parse("0.5,2,5,10").ToString());
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = culture;
			}
		}
	}
}

namespace Orbit.Tests
{
	/// <summary>
	/// Runs the web map service stand-in on a free port of this machine while the viewer tests
	/// run, in a process of its own since Mono's GDI+ draws text on one thread at a time.
	/// </summary>
	public class WmsServerFixture : IDisposable
	{
		/// <summary>
		/// The server process, killed in Dispose.
		/// </summary>
		private Process process;
		private string url;

		public WmsServerFixture()
		{
			// Binding to port 0 lets the system choose a free port, which is read and then
			// released for the server to use.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			string prefix = "http://localhost:" + port + "/FasterMap/";
			// Starts WmsServer.exe from the test output folder under mono, passing the URL prefix
			// it is to serve.
			ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WmsServer.exe") + "\" " + prefix);
			start.UseShellExecute = false;
			start.RedirectStandardOutput = true;
			process = Process.Start(start);
			// Blocks until the server writes its first line, so no test runs before it is
			// listening.
			process.StandardOutput.ReadLine();
			url = prefix + "FasterMapWMS.srf";
		}

		public string Url
		{
			get { return url; }
		}

		public void Dispose()
		{
			process.Kill();
		}
	}
}
