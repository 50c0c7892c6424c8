/*
 * Runs the main window: a docking layout managed by the bar manager, a viewer toolbar and an
 * initially hidden map viewer panel. Docked panes are built only when the manager asks for a
 * container's control, matched by item name. The configuration pane's errors reach the output pane
 * as time-stamped lines, and its navigate requests drive the viewer directly. The viewer panel
 * appears on the first navigation, and the zoom and go buttons stay disabled until a map has
 * finished loading. Status and progress updates pump the message queue so they repaint during long
 * work.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Layout;

using DevComponents.DotNetBar;

namespace Orbit
{
	public class MainForm : System.Windows.Forms.Form
	{
		private DevComponents.DotNetBar.DotNetBarManager dotNetBarManager;
		private DevComponents.DotNetBar.DockSite barLeftDockSite;
		private DevComponents.DotNetBar.DockSite barRightDockSite;
		private DevComponents.DotNetBar.DockSite barTopDockSite;
		private DevComponents.DotNetBar.DockSite barBottomDockSite;
		internal System.Windows.Forms.ImageList imageList;
		private DevComponents.DotNetBar.PanelEx LogoPanel;
		private System.Windows.Forms.Panel ViewerPanel;
		private WMSViewer wmsViewer;
		private DevComponents.DotNetBar.Bar ViewerBar;
		private DevComponents.DotNetBar.ButtonItem ViewerGoButtonItem;
		private DevComponents.DotNetBar.ButtonItem ViewerZoomInButtonItem;
		private DevComponents.DotNetBar.ButtonItem ViewerZoomOutButtonItem;
		private System.ComponentModel.IContainer components;
		private ConfigurationPanel configurationPanel;

		public MainForm()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
        }
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
			this.dotNetBarManager = new DevComponents.DotNetBar.DotNetBarManager(this.components);
			this.barBottomDockSite = new DevComponents.DotNetBar.DockSite();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.barLeftDockSite = new DevComponents.DotNetBar.DockSite();
			this.barRightDockSite = new DevComponents.DotNetBar.DockSite();
			this.barTopDockSite = new DevComponents.DotNetBar.DockSite();
			this.LogoPanel = new DevComponents.DotNetBar.PanelEx();
			this.ViewerPanel = new System.Windows.Forms.Panel();
			this.wmsViewer = new Orbit.WMSViewer();
			this.ViewerBar = new DevComponents.DotNetBar.Bar();
			this.ViewerZoomInButtonItem = new DevComponents.DotNetBar.ButtonItem();
			this.ViewerZoomOutButtonItem = new DevComponents.DotNetBar.ButtonItem();
			this.ViewerGoButtonItem = new DevComponents.DotNetBar.ButtonItem();
			this.LogoPanel.SuspendLayout();
			this.ViewerPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// dotNetBarManager
			// 
			this.dotNetBarManager.AllowUserBarCustomize = false;
			this.dotNetBarManager.AutoDispatchShortcuts.Add(DevComponents.DotNetBar.eShortcut.F1);
			this.dotNetBarManager.AutoDispatchShortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlC);
			this.dotNetBarManager.AutoDispatchShortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlA);
			this.dotNetBarManager.AutoDispatchShortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlV);
			this.dotNetBarManager.AutoDispatchShortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlX);
			this.dotNetBarManager.AutoDispatchShortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlZ);
			this.dotNetBarManager.AutoDispatchShortcuts.Add(DevComponents.DotNetBar.eShortcut.Del);
			this.dotNetBarManager.AutoDispatchShortcuts.Add(DevComponents.DotNetBar.eShortcut.Ins);
			this.dotNetBarManager.BottomDockSite = this.barBottomDockSite;
			this.dotNetBarManager.DefinitionName = "MainForm.dotNetBarManager.xml";
			this.dotNetBarManager.EnableFullSizeDock = false;
			this.dotNetBarManager.Images = this.imageList;
			this.dotNetBarManager.LeftDockSite = this.barLeftDockSite;
			this.dotNetBarManager.ParentForm = this;
			this.dotNetBarManager.RightDockSite = this.barRightDockSite;
			this.dotNetBarManager.ShowShortcutKeysInToolTips = true;
			this.dotNetBarManager.TopDockSite = this.barTopDockSite;
			this.dotNetBarManager.ContainerLoadControl += new System.EventHandler(this.dotNetBarManager_ContainerLoadControl);
			this.dotNetBarManager.ItemClick += new System.EventHandler(this.dotNetBarManager_ItemClick);
			// 
			// barBottomDockSite
			// 
			this.barBottomDockSite.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
			this.barBottomDockSite.BackgroundImageAlpha = ((System.Byte)(255));
			this.barBottomDockSite.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.barBottomDockSite.Location = new System.Drawing.Point(0, 504);
			this.barBottomDockSite.Name = "barBottomDockSite";
			this.barBottomDockSite.Size = new System.Drawing.Size(792, 69);
			this.barBottomDockSite.TabIndex = 3;
			this.barBottomDockSite.TabStop = false;
			// 
			// imageList
			// 
			this.imageList.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Magenta;
			// 
			// barLeftDockSite
			// 
			this.barLeftDockSite.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
			this.barLeftDockSite.BackgroundImageAlpha = ((System.Byte)(255));
			this.barLeftDockSite.Dock = System.Windows.Forms.DockStyle.Left;
			this.barLeftDockSite.Location = new System.Drawing.Point(0, 22);
			this.barLeftDockSite.Name = "barLeftDockSite";
			this.barLeftDockSite.Size = new System.Drawing.Size(318, 482);
			this.barLeftDockSite.TabIndex = 0;
			this.barLeftDockSite.TabStop = false;
			// 
			// barRightDockSite
			// 
			this.barRightDockSite.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
			this.barRightDockSite.BackgroundImageAlpha = ((System.Byte)(255));
			this.barRightDockSite.Dock = System.Windows.Forms.DockStyle.Right;
			this.barRightDockSite.Location = new System.Drawing.Point(792, 22);
			this.barRightDockSite.Name = "barRightDockSite";
			this.barRightDockSite.Size = new System.Drawing.Size(0, 482);
			this.barRightDockSite.TabIndex = 1;
			this.barRightDockSite.TabStop = false;
			// 
			// barTopDockSite
			// 
			this.barTopDockSite.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
			this.barTopDockSite.BackgroundImageAlpha = ((System.Byte)(255));
			this.barTopDockSite.Dock = System.Windows.Forms.DockStyle.Top;
			this.barTopDockSite.Location = new System.Drawing.Point(0, 0);
			this.barTopDockSite.Name = "barTopDockSite";
			this.barTopDockSite.Size = new System.Drawing.Size(792, 22);
			this.barTopDockSite.TabIndex = 2;
			this.barTopDockSite.TabStop = false;
			// 
			// LogoPanel
			// 
			this.LogoPanel.Controls.Add(this.ViewerPanel);
			this.LogoPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.LogoPanel.Location = new System.Drawing.Point(318, 46);
			this.LogoPanel.Name = "LogoPanel";
			this.LogoPanel.Size = new System.Drawing.Size(474, 458);
			this.LogoPanel.Style.Alignment = System.Drawing.StringAlignment.Center;
			this.LogoPanel.Style.BackColor1.Color = System.Drawing.Color.Orange;
			this.LogoPanel.Style.BackColor2.Color = System.Drawing.Color.Navy;
			this.LogoPanel.Style.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("LogoPanel.Style.BackgroundImage")));
			this.LogoPanel.Style.BackgroundImagePosition = DevComponents.DotNetBar.eBackgroundImagePosition.Center;
			this.LogoPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.LogoPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.LogoPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.LogoPanel.TabIndex = 4;
			// 
			// ViewerPanel
			// 
			this.ViewerPanel.BackColor = System.Drawing.SystemColors.Control;
			this.ViewerPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.ViewerPanel.Controls.Add(this.wmsViewer);
			this.ViewerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ViewerPanel.Location = new System.Drawing.Point(0, 0);
			this.ViewerPanel.Name = "ViewerPanel";
			this.ViewerPanel.Size = new System.Drawing.Size(474, 458);
			this.ViewerPanel.TabIndex = 0;
			this.ViewerPanel.Visible = false;
			// 
			// wmsViewer
			// 
			this.wmsViewer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.wmsViewer.Location = new System.Drawing.Point(0, 0);
			this.wmsViewer.Name = "wmsViewer";
			this.wmsViewer.Size = new System.Drawing.Size(470, 454);
			this.wmsViewer.TabIndex = 2;
			this.wmsViewer.Url = @"http://localhost/FasterMap/FasterMapWMS.srf?VERSION=1.1.0&SERVICE=WMS&REQUEST=GetMap&STYLES=&FORMAT=image/jpeg&SRS=EPSG:27700&WIDTH=500&HEIGHT=500&BGCOLOR=0xFFFFFF&BBOX=279000.000,187000.000,280000.000,188000.000&LAYERS=OS MasterMap";
			this.wmsViewer.Click += new System.EventHandler(this.wmsViewer_Click);
			this.wmsViewer.Navigated += new Orbit.WMSViewer.WMSViewerEventHandler(this.wmsViewer_Navigated);
			this.wmsViewer.DoubleClick += new System.EventHandler(this.wmsViewer_DoubleClick);
			this.wmsViewer.Navigating += new Orbit.WMSViewer.WMSViewerEventHandler(this.wmsViewer_Navigating);
			// 
			// ViewerBar
			// 
			this.ViewerBar.Style = DevComponents.DotNetBar.eDotNetBarStyle.OfficeXP;
			this.ViewerBar.BackgroundImageAlpha = ((System.Byte)(255));
			this.ViewerBar.Dock = System.Windows.Forms.DockStyle.Top;
			this.ViewerBar.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((System.Byte)(0)));
			this.ViewerBar.Images = this.imageList;
			this.ViewerBar.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
			this.ViewerZoomInButtonItem,
			this.ViewerZoomOutButtonItem,
			this.ViewerGoButtonItem});
			this.ViewerBar.Location = new System.Drawing.Point(318, 22);
			this.ViewerBar.Name = "ViewerBar";
			this.ViewerBar.Size = new System.Drawing.Size(474, 24);
			this.ViewerBar.Stretch = true;
			this.ViewerBar.TabIndex = 5;
			this.ViewerBar.TabStop = false;
			this.ViewerBar.Text = "Viewer";
			this.ViewerBar.RecalcSize();
			// 
			// ViewerZoomInButtonItem
			// 
			this.ViewerZoomInButtonItem.Enabled = false;
			this.ViewerZoomInButtonItem.ImageIndex = 18;
			this.ViewerZoomInButtonItem.Name = "ViewerZoomInButtonItem";
			this.ViewerZoomInButtonItem.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.F6);
			this.ViewerZoomInButtonItem.Text = "Zoom In";
			this.ViewerZoomInButtonItem.Tooltip = "Zooms in to show the centre of the map in more detail";
			this.ViewerZoomInButtonItem.Click += new System.EventHandler(this.ViewerZoomInButtonItem_Click);
			// 
			// ViewerZoomOutButtonItem
			// 
			this.ViewerZoomOutButtonItem.Enabled = false;
			this.ViewerZoomOutButtonItem.ImageIndex = 19;
			this.ViewerZoomOutButtonItem.Name = "ViewerZoomOutButtonItem";
			this.ViewerZoomOutButtonItem.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.F7);
			this.ViewerZoomOutButtonItem.Text = "Zoom Out";
			this.ViewerZoomOutButtonItem.Tooltip = "Zooms out to show more of the map in less detail";
			this.ViewerZoomOutButtonItem.Click += new System.EventHandler(this.ViewerZoomOutButtonItem_Click);
			// 
			// ViewerGoButtonItem
			// 
			this.ViewerGoButtonItem.BeginGroup = true;
			this.ViewerGoButtonItem.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.ViewerGoButtonItem.Enabled = false;
			this.ViewerGoButtonItem.ImageIndex = 15;
			this.ViewerGoButtonItem.Name = "ViewerGoButtonItem";
			this.ViewerGoButtonItem.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.F5);
			this.ViewerGoButtonItem.Text = "Go";
			this.ViewerGoButtonItem.Tooltip = "Refreshes the map to show the latest changes";
			this.ViewerGoButtonItem.Click += new System.EventHandler(this.ViewerGoButtonItem_Click);
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(792, 573);
			this.Controls.Add(this.LogoPanel);
			this.Controls.Add(this.ViewerBar);
			this.Controls.Add(this.barLeftDockSite);
			this.Controls.Add(this.barRightDockSite);
			this.Controls.Add(this.barTopDockSite);
			this.Controls.Add(this.barBottomDockSite);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(600, 400);
			this.Name = "MainForm";
			this.Text = "FasterMap Manager";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
			this.LogoPanel.ResumeLayout(false);
			this.ViewerPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Windows Forms controls and common dialogs need a single-threaded apartment on the UI
		/// thread.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new MainForm());
		}

		#region DockSite Event Handlers

		/// <summary>
		/// Each container is matched by its item name and given a new pane. Only the configuration
		/// pane is kept in a field and wired to this form. Any other name leaves the container
		/// without a control.
		/// </summary>
		private void dotNetBarManager_ContainerLoadControl(object sender, System.EventArgs e)
		{
			BaseItem item = sender as BaseItem;
			DockContainerItem dockContainerItem = null;

			if (item.Name == "ConfigurationDockContainerItem") 
			{
				dockContainerItem = item as DockContainerItem;

				configurationPanel = new ConfigurationPanel(); 
				configurationPanel.Error += new MessageEventHandler(HandleMessage);
				configurationPanel.ViewerNavigate += new WMSViewer.WMSViewerEventHandler(configurationPanel_ViewerNavigate);
				dockContainerItem.Control = configurationPanel;

				item.Displayed = true;
			} 
			else if (item.Name == "PropertiesDockContainerItem") 
			{
				dockContainerItem = item as DockContainerItem;

				PropertiesPanel propertiesPanel = new PropertiesPanel(); 
				dockContainerItem.Control = propertiesPanel;

				item.Displayed = true;
			} 
			else if (item.Name == "OutputDockContainerItem") 
			{
				dockContainerItem = item as DockContainerItem;

				OutputWindowControl outputWindowControl = new OutputWindowControl(); 
				dockContainerItem.Control = outputWindowControl;

				item.Displayed = true;
			}
		}

		#endregion

		internal void UpdateStatus(string message)
		{
			DevComponents.DotNetBar.LabelItem statusLabel = (DevComponents.DotNetBar.LabelItem) dotNetBarManager.GetItem("StatusLabel");
			statusLabel.Text = " " + message;

			// DoEvents lets the new text paint before a long-running caller continues.
			Application.DoEvents();
		}

		internal void UpdateProgress(int minimum, int maximum, int value)
		{
			DevComponents.DotNetBar.ProgressBarItem progressBar = (DevComponents.DotNetBar.ProgressBarItem) dotNetBarManager.GetItem("ProgressBar");

			// An out-of-range value keeps the earlier bounds and resets the bar to its current
			// minimum. For example, (0, 10, 11) fails the check, so the bar empties without taking
			// 0..10 as its range.
			if (value >= minimum && value <= maximum)
			{
				progressBar.Minimum = minimum;
				progressBar.Maximum = maximum;
				progressBar.Value = value;
			} else
			{
				progressBar.Value = progressBar.Minimum;
			}

			Application.DoEvents();
		}

		internal void UpdateToolbar()
		{
			// Called after each completed navigation; the three buttons start disabled, so zoom
			// and refresh become usable only once a map has loaded.
			ViewerGoButtonItem.Enabled = true;
			ViewerZoomInButtonItem.Enabled = true;
			ViewerZoomOutButtonItem.Enabled = true;
		}

		/// <summary>
		/// If the output container is absent or holds another kind of control, the message is not
		/// shown anywhere.
		/// </summary>
		public void HandleMessage(object sender, MessageEventArgs e)
		{
			BaseItem dockItem = dotNetBarManager.GetItem("OutputDockContainerItem");
		
			if (dockItem != null && dockItem is DockContainerItem)
			{
				DockContainerItem dockContainerItem = (DockContainerItem) dockItem;
				
				if (dockContainerItem.Control is OutputWindowControl)
				{
					OutputWindowControl outputWindowControl = (OutputWindowControl) dockContainerItem.Control;
					outputWindowControl.Add(DateTime.Now.ToLongTimeString() + " " + e.Message);
				}
			}
		}

		#region Event Handlers

		private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}

		private void ViewerGoButtonItem_Click(object sender, System.EventArgs e)
		{
			NavigateViewer();
		}

		private void ViewerZoomInButtonItem_Click(object sender, System.EventArgs e)
		{
			this.wmsViewer.ZoomIn();

			NavigateViewer();
		}

		private void ViewerZoomOutButtonItem_Click(object sender, System.EventArgs e)
		{
			this.wmsViewer.ZoomOut();

			NavigateViewer();
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// ViewerNavigate is raised first with the viewer's current URL. The viewer then navigates
		/// to e.Url as read after the handlers have run. The finally block restores the cursor even
		/// if navigation throws.
		/// </summary>
		protected void NavigateViewer()
		{
			Cursor.Current = Cursors.WaitCursor;

			try
			{
				WMSViewerEventArgs e = new WMSViewerEventArgs(wmsViewer.Url);
				OnViewerNavigate(e);
			
				ViewerPanel.Visible = true;
				wmsViewer.Navigate(e.Url);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		protected void CloseMainForm()
		{
			Close();
		}

		protected void HelpAbout()
		{
			MessageBox.Show("FasterMap Manager\r\n© 2005 Synenor Software plc.\r\nAll rights reserved", "About");
		}

		#endregion

		#region WMSViewer events

		/// <summary>
		/// ViewerNavigate fires before each toolbar-driven request, and ViewerNavigated fires after
		/// the viewer reports that a load has completed.
		/// </summary>
		internal event WMSViewer.WMSViewerEventHandler ViewerNavigate;
		internal event WMSViewer.WMSViewerEventHandler ViewerNavigated;

		protected internal void OnViewerNavigate(WMSViewerEventArgs e)
		{
			if (ViewerNavigate != null)
				ViewerNavigate(this, e);
		}

		protected internal void OnViewerNavigated(WMSViewerEventArgs e)
		{
			if (ViewerNavigated != null)
				ViewerNavigated(this, e);
		}

		/// <summary>
		/// The empty status replaces the "Opening" text that Navigating set. Only after the status
		/// is cleared and the toolbar enabled is the event forwarded to this form's listeners.
		/// </summary>
		private void wmsViewer_Navigated(object sender, WMSViewerEventArgs e)
		{
			UpdateStatus(string.Empty);
			UpdateToolbar();

			OnViewerNavigated(e);
		}

		private void wmsViewer_Navigating(object sender, WMSViewerEventArgs e)
		{
			UpdateStatus("Opening " + e.BaseUrl);
		}

		#endregion

		/// <summary>
		/// Menu and toolbar clicks are told apart by item name; unmatched names do nothing.
		/// </summary>
		private void dotNetBarManager_ItemClick(object sender, System.EventArgs e)
		{
			BaseItem item = sender as BaseItem;

			if (item.Name == "FileExitButtonItem") 
			{
				CloseMainForm();
			} else if (item.Name == "HelpAboutButtonItem") 
			{
				HelpAbout();
			}
		}

		private void wmsViewer_Click(object sender, System.EventArgs e)
		{
			HelpAbout();
		}

		private void wmsViewer_DoubleClick(object sender, System.EventArgs e)
		{
			HelpAbout();
		}

		/// <summary>
		/// Unlike NavigateViewer, this takes the bounding box and URL straight from the
		/// configuration pane and does not raise ViewerNavigate.
		/// </summary>
		private void configurationPanel_ViewerNavigate(object sender, WMSViewerEventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;

			try
			{
				wmsViewer.BoundingBox = e.BoundingBox;

				ViewerPanel.Visible = true;
				wmsViewer.Navigate(e.Url);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}
	}
}
