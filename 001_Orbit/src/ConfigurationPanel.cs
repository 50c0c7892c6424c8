/*
 * Provides a three-section settings panel, built on DotNetBar navigation and explorer bars, for
 * editing values stored in an XML configuration file, adding compressed source files to an index,
 * and steering a map viewer. On Load it resolves file and folder paths from app settings or the
 * registry, builds the input items in code, fills them from the XML through parallel arrays of
 * XPath expressions and item names, and then subscribes to the parent MainForm's viewer events.
 * Save handlers back up the XML, write the item values into it and run a script that carries the
 * changes on, while Undo handlers simply reload. The Add Files handler drives an
 * OSMasterMapSystemUtility whose events update shared counters used for progress and error
 * reporting. The parent form must be a MainForm, since progress, status and messages all go
 * through it.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using DevComponents.DotNetBar;

namespace Orbit
{
	/// <summary>
	/// Keeps no model of its own: the DotNetBar items hold the only copy of the edited values and
	/// are found again by name through GetItem whenever they are read or written, so the names
	/// given in the create methods must match the name arrays and lookups below.
	/// </summary>
	public class ConfigurationPanel : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// File name looked for in the index folder; Add Files needs it there, and once it is
		/// present CheckOSMasterMapIndexSetting locks the hash bits choice.
		/// </summary>
		private const string typeLookUpFileName = "TYPELOOKUP.TAB";
		/// <summary>
		/// Cache file kept in the index folder only while the Use Index Cache box is ticked;
		/// ensureRequiredFilesExist copies it in or deletes it to match.
		/// </summary>
		private const string cacheFileName = "CACHE.XML";
		/// <summary>
		/// Path of the XML file that every load and save method reads and rewrites;
		/// ConfigurationPanel_Load replaces this starting value with an app setting or a
		/// registry-based path before the loaders run.
		/// </summary>
		private string configFile = @"C:\Documents and Settings\All Users\Application Data\Synenor\FasterMap\1.0\Config\Config.xml";
		/// <summary>
		/// Schema path handed to each OSMasterMapSystemUtility through its Schema property;
		/// resolved in ConfigurationPanel_Load the same way as configFile.
		/// </summary>
		private string schemaFile = @"C:\Documents and Settings\All Users\Application Data\Synenor\FasterMap\1.0\WingsApp\SCHEMAS\OSDNFFeatures.xsd";
		/// <summary>
		/// Folder holding the minupg.js script that propagateConfigFileChanges runs after each
		/// save.
		/// </summary>
		private string scriptsFolder = @"C:\Program Files\Synenor\FasterMap\1.0\InstConf\Script";
		/// <summary>
		/// XPath expressions for the values on the first pane; entry i is paired with entry i of
		/// osMasterMapExplorerBarItemNames, so both arrays must keep the same length and order.
		/// </summary>
		private string[] osMasterMapNodeXPaths = 
						 {
							 "/*/wms-config/maps/index-size[@name='HASH_BITS']",
							 "/*/wms-config/locations/folder[@name='GZP_FOLDER']",
							 "/*/wms-config/locations/folder[@name='CACHE_FOLDER']"
						 };
		/// <summary>
		/// Item names paired by index with osMasterMapNodeXPaths; the load and save loops act on a
		/// ComboBoxItem's text or on the FolderPicker inside a ControlContainerItem, and leave any
		/// other item type alone.
		/// </summary>
		private string[] osMasterMapExplorerBarItemNames = 
						 {
							 "OSMasterMapIndexHashBitsComboBoxItem", 
							 "OSMasterMapFoldersProcessedFilesFolderControlContainerItem", 
							 "OSMasterMapFoldersIndexFilesFolderControlContainerItem"
						 };
		/// <summary>
		/// XPath expressions for the thirteen web service values, paired by index with
		/// wmsExplorerBarItemNames; each must select an existing node, as the loops use
		/// node.InnerText directly.
		/// </summary>
		private string[] wmsNodeXPaths = 
						 {
							 "/*/wms-config/service/ext-desc[@name='SERVICE_TITLE']",
							 "/*/wms-config/service/ext-desc[@name='SERVICE_ABSTRACT']",
							 "/*/wms-config/service/ext-desc[@name='LAYER_TITLE']",
							 "/*/wms-config/web/access-path[@name='WEB_ACCESS_PATH']",
							 "/*/wms-config/maps/scale[@name='MAX_SCALE']",
							 "/*/wms-config/maps/area[@name='DEFAULT']/xmin",
							 "/*/wms-config/maps/area[@name='DEFAULT']/ymin",
							 "/*/wms-config/maps/area[@name='DEFAULT']/xmax",
							 "/*/wms-config/maps/area[@name='DEFAULT']/ymax",
							 "/*/wms-config/maps/area[@name='LATLONG']/xmin",
							 "/*/wms-config/maps/area[@name='LATLONG']/ymin",
							 "/*/wms-config/maps/area[@name='LATLONG']/xmax",
							 "/*/wms-config/maps/area[@name='LATLONG']/ymax"
						 };
		/// <summary>
		/// Names of the TextBoxItems made in createWMSExplorerBarControls, in the same order as
		/// wmsNodeXPaths; every entry must name a TextBoxItem, since the loops cast with as and use
		/// the result directly.
		/// </summary>
		private string[] wmsExplorerBarItemNames =
						 {
							 "WMSServiceInformationServiceTitleTextBoxItem",
							 "WMSServiceInformationServiceAbstractTextBoxItem",
							 "WMSServiceInformationLayerTitleTextBoxItem",
							 "WMSServiceInformationWebPathTextBoxItem",
							 "WMSMappingInformationCrossoverScaleTextBoxItem",
							 "WMSMappingInformationMinXTextBoxItem",
							 "WMSMappingInformationMinYTextBoxItem",
							 "WMSMappingInformationMaxXTextBoxItem",
							 "WMSMappingInformationMaxYTextBoxItem",
							 "WMSMappingInformationMinXLatLongTextBoxItem",
							 "WMSMappingInformationMinYLatLongTextBoxItem",
							 "WMSMappingInformationMaxXLatLongTextBoxItem",
							 "WMSMappingInformationMaxYLatLongTextBoxItem"
						 };
		private DevComponents.DotNetBar.NavigationPane navigationPane;
		private DevComponents.DotNetBar.ButtonItem OSMasterMapButtonItem;
		private DevComponents.DotNetBar.ButtonItem WMSButtonItem;
		private DevComponents.DotNetBar.ButtonItem ViewerButtonItem;
		internal System.Windows.Forms.ImageList imageList;
		private DevComponents.DotNetBar.NavigationPanePanel OSMasterMapNavigationPanePanel;
		private DevComponents.DotNetBar.NavigationPanePanel ViewerNavigationPanePanel;
		private DevComponents.DotNetBar.NavigationPanePanel WebMapServerNavigationPanePanel;
		private DevComponents.DotNetBar.ExplorerBar OSMasterMapExplorerBar;
		private DevComponents.DotNetBar.ExplorerBarGroupItem OSMasterMapFilesExplorerBarGroupItem;
		private DevComponents.DotNetBar.ButtonItem OSMasterMapFilesAddFilesButtonItem;
		private DevComponents.DotNetBar.ButtonItem OSMasterMapIndexingIndexFilesButtonItem;
		private DevComponents.DotNetBar.ExplorerBarGroupItem OSMasterMapFoldersExplorerBarGroupItem;
		private DevComponents.DotNetBar.ExplorerBar WMSExplorerBar;
		private DevComponents.DotNetBar.ExplorerBarGroupItem WMSServiceInformationExplorerBarGroupItem;
		private DevComponents.DotNetBar.ExplorerBarGroupItem WMSMappingInformationExplorerBarGroupItem;
		private DevComponents.DotNetBar.ExplorerBarGroupItem WMSOptionsExplorerBarGroupItem;
		private DevComponents.DotNetBar.ButtonItem SaveWMSInformationButtonItem;
		private DevComponents.DotNetBar.ButtonItem UndoWMSInformationButtonItem;
		private DevComponents.DotNetBar.ExplorerBar ViewerExplorerBar;
		private DevComponents.DotNetBar.ExplorerBarGroupItem ViewerConnectionExplorerBarGroupItem;
		private DevComponents.DotNetBar.ExplorerBarGroupItem ViewerMapInformationExplorerBarGroupItem;
		private DevComponents.DotNetBar.ButtonItem buttonItem1;
		private DevComponents.DotNetBar.ButtonItem buttonItem2;
		private DevComponents.DotNetBar.ButtonItem ViewerMapInformationGoButtonItem;
		/// <summary>
		/// Shown only when the source folder picker is empty at Add Files time; its starting
		/// SelectedPath comes from app settings in InitializeComponent.
		/// </summary>
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
		private DevComponents.DotNetBar.ExplorerBarGroupItem OSMasterMapIndexExplorerBarGroupItem;
		private DevComponents.DotNetBar.ExplorerBarGroupItem OSMasterMapActionsExplorerBarGroupItem;
		private DevComponents.DotNetBar.ButtonItem SaveOSMasterMapInformationButtonItem;
		private DevComponents.DotNetBar.ButtonItem UndoOSMasterMapInformationButtonItem;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Progress state shared between the Add Files handler and the osmmutil event handlers:
		/// totalFileCount is the number of .gz files found, totalTaskCount the steps counted per
		/// file, and the current counters advance as events arrive.
		/// </summary>
		private int totalFileCount = 0;
		private int totalTaskCount = 0;
		private int currentFileCount = 0;
		private int currentTaskCount = 0;
		/// <summary>
		/// currentFileErrorCount restarts at zero for each file, while totalFileErrorCount counts
		/// files with one or more errors rather than errors.
		/// </summary>
		private int currentFileErrorCount = 0;
		private int totalFileErrorCount = 0;
		/// <summary>
		/// Set by edits to the first pane's items and cleared after a load or save; Add Files
		/// checks it so pending edits are saved before a run.
		/// </summary>
		private bool osMasterMapInformationModified = false;

		/// <summary>
		/// Builds only the designer controls; the code-built items, the config paths and the event
		/// hooks wait for the Load event, because HookEvents needs ParentForm.
		/// </summary>
		public ConfigurationPanel()
		{
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components owns the image list created with it in InitializeComponent; child
			// controls are handled by the base Dispose.
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ConfigurationPanel));
			System.Configuration.AppSettingsReader configurationAppSettings = new System.Configuration.AppSettingsReader();
			this.navigationPane = new DevComponents.DotNetBar.NavigationPane();
			this.OSMasterMapNavigationPanePanel = new DevComponents.DotNetBar.NavigationPanePanel();
			this.OSMasterMapExplorerBar = new DevComponents.DotNetBar.ExplorerBar();
			this.OSMasterMapIndexExplorerBarGroupItem = new DevComponents.DotNetBar.ExplorerBarGroupItem();
			this.OSMasterMapFoldersExplorerBarGroupItem = new DevComponents.DotNetBar.ExplorerBarGroupItem();
			this.OSMasterMapFilesExplorerBarGroupItem = new DevComponents.DotNetBar.ExplorerBarGroupItem();
			this.OSMasterMapFilesAddFilesButtonItem = new DevComponents.DotNetBar.ButtonItem();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.OSMasterMapButtonItem = new DevComponents.DotNetBar.ButtonItem();
			this.WebMapServerNavigationPanePanel = new DevComponents.DotNetBar.NavigationPanePanel();
			this.WMSExplorerBar = new DevComponents.DotNetBar.ExplorerBar();
			this.WMSOptionsExplorerBarGroupItem = new DevComponents.DotNetBar.ExplorerBarGroupItem();
			this.SaveWMSInformationButtonItem = new DevComponents.DotNetBar.ButtonItem();
			this.UndoWMSInformationButtonItem = new DevComponents.DotNetBar.ButtonItem();
			this.WMSServiceInformationExplorerBarGroupItem = new DevComponents.DotNetBar.ExplorerBarGroupItem();
			this.WMSMappingInformationExplorerBarGroupItem = new DevComponents.DotNetBar.ExplorerBarGroupItem();
			this.WMSButtonItem = new DevComponents.DotNetBar.ButtonItem();
			this.ViewerNavigationPanePanel = new DevComponents.DotNetBar.NavigationPanePanel();
			this.ViewerExplorerBar = new DevComponents.DotNetBar.ExplorerBar();
			this.ViewerConnectionExplorerBarGroupItem = new DevComponents.DotNetBar.ExplorerBarGroupItem();
			this.ViewerMapInformationExplorerBarGroupItem = new DevComponents.DotNetBar.ExplorerBarGroupItem();
			this.ViewerMapInformationGoButtonItem = new DevComponents.DotNetBar.ButtonItem();
			this.ViewerButtonItem = new DevComponents.DotNetBar.ButtonItem();
			this.OSMasterMapIndexingIndexFilesButtonItem = new DevComponents.DotNetBar.ButtonItem();
			this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
			this.buttonItem1 = new DevComponents.DotNetBar.ButtonItem();
			this.buttonItem2 = new DevComponents.DotNetBar.ButtonItem();
			this.OSMasterMapActionsExplorerBarGroupItem = new DevComponents.DotNetBar.ExplorerBarGroupItem();
			this.SaveOSMasterMapInformationButtonItem = new DevComponents.DotNetBar.ButtonItem();
			this.UndoOSMasterMapInformationButtonItem = new DevComponents.DotNetBar.ButtonItem();
			this.navigationPane.SuspendLayout();
			this.OSMasterMapNavigationPanePanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.OSMasterMapExplorerBar)).BeginInit();
			this.WebMapServerNavigationPanePanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.WMSExplorerBar)).BeginInit();
			this.ViewerNavigationPanePanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ViewerExplorerBar)).BeginInit();
			this.SuspendLayout();
			// 
			// navigationPane
			// 
			this.navigationPane.ConfigureAddRemoveVisible = false;
			this.navigationPane.ConfigureNavOptionsVisible = false;
			this.navigationPane.Controls.Add(this.OSMasterMapNavigationPanePanel);
			this.navigationPane.Controls.Add(this.WebMapServerNavigationPanePanel);
			this.navigationPane.Controls.Add(this.ViewerNavigationPanePanel);
			this.navigationPane.Controls.Add(this.navigationPane.TitlePanel);
			this.navigationPane.Dock = System.Windows.Forms.DockStyle.Fill;
			this.navigationPane.Images = this.imageList;
			this.navigationPane.ItemPaddingBottom = 2;
			this.navigationPane.ItemPaddingTop = 2;
			this.navigationPane.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
																						  this.OSMasterMapButtonItem,
																						  this.WMSButtonItem,
																						  this.ViewerButtonItem});
			this.navigationPane.Location = new System.Drawing.Point(0, 0);
			this.navigationPane.Name = "navigationPane";
			this.navigationPane.NavigationBarHeight = 115;
			this.navigationPane.Size = new System.Drawing.Size(300, 400);
			this.navigationPane.TabIndex = 0;
			// 
			// 
			// 
			this.navigationPane.TitlePanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.navigationPane.TitlePanel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.navigationPane.TitlePanel.Location = new System.Drawing.Point(0, 0);
			this.navigationPane.TitlePanel.Name = "panelEx1";
			this.navigationPane.TitlePanel.Size = new System.Drawing.Size(150, 20);
			this.navigationPane.TitlePanel.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.navigationPane.TitlePanel.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.navigationPane.TitlePanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.navigationPane.TitlePanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.navigationPane.TitlePanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.navigationPane.TitlePanel.Style.GradientAngle = 180;
			this.navigationPane.TitlePanel.Style.MarginLeft = 4;
			this.navigationPane.TitlePanel.TabIndex = 0;
			this.navigationPane.TitlePanel.Text = "OS MasterMap";
			this.navigationPane.TitlePanel.Visible = false;
			// 
			// OSMasterMapNavigationPanePanel
			// 
			this.OSMasterMapNavigationPanePanel.Controls.Add(this.OSMasterMapExplorerBar);
			this.OSMasterMapNavigationPanePanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.OSMasterMapNavigationPanePanel.DockPadding.Left = 1;
			this.OSMasterMapNavigationPanePanel.DockPadding.Right = 1;
			this.OSMasterMapNavigationPanePanel.DockPadding.Top = 1;
			this.OSMasterMapNavigationPanePanel.Location = new System.Drawing.Point(0, 0);
			this.OSMasterMapNavigationPanePanel.Name = "OSMasterMapNavigationPanePanel";
			this.OSMasterMapNavigationPanePanel.ParentItem = this.OSMasterMapButtonItem;
			this.OSMasterMapNavigationPanePanel.Size = new System.Drawing.Size(300, 285);
			this.OSMasterMapNavigationPanePanel.Style.Alignment = System.Drawing.StringAlignment.Center;
			this.OSMasterMapNavigationPanePanel.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
			this.OSMasterMapNavigationPanePanel.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
			this.OSMasterMapNavigationPanePanel.Style.BackgroundImagePosition = DevComponents.DotNetBar.eBackgroundImagePosition.Tile;
			this.OSMasterMapNavigationPanePanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.OSMasterMapNavigationPanePanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.OSMasterMapNavigationPanePanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
			this.OSMasterMapNavigationPanePanel.Style.GradientAngle = 90;
			this.OSMasterMapNavigationPanePanel.TabIndex = 2;
			// 
			// OSMasterMapExplorerBar
			// 
			this.OSMasterMapExplorerBar.AccessibleRole = System.Windows.Forms.AccessibleRole.ToolBar;
			this.OSMasterMapExplorerBar.AllowUserCustomize = false;
			this.OSMasterMapExplorerBar.BackColor = System.Drawing.SystemColors.Control;
			// 
			// 
			// 
			this.OSMasterMapExplorerBar.BackgroundStyle.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ExplorerBarBackground;
			this.OSMasterMapExplorerBar.BackgroundStyle.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ExplorerBarBackground2;
			this.OSMasterMapExplorerBar.BackgroundStyle.GradientAngle = 90;
			this.OSMasterMapExplorerBar.Dock = System.Windows.Forms.DockStyle.Fill;
			this.OSMasterMapExplorerBar.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((System.Byte)(0)));
			this.OSMasterMapExplorerBar.GroupImages = null;
			this.OSMasterMapExplorerBar.Groups.AddRange(new DevComponents.DotNetBar.BaseItem[] {
																								  this.OSMasterMapActionsExplorerBarGroupItem,
																								  this.OSMasterMapFoldersExplorerBarGroupItem,
																								  this.OSMasterMapIndexExplorerBarGroupItem,
																								  this.OSMasterMapFilesExplorerBarGroupItem});
			this.OSMasterMapExplorerBar.Images = this.imageList;
			this.OSMasterMapExplorerBar.Location = new System.Drawing.Point(1, 1);
			this.OSMasterMapExplorerBar.Name = "OSMasterMapExplorerBar";
			this.OSMasterMapExplorerBar.Size = new System.Drawing.Size(298, 284);
			this.OSMasterMapExplorerBar.TabIndex = 0;
			this.OSMasterMapExplorerBar.Text = "OS MasterMap";
			// 
			// OSMasterMapIndexExplorerBarGroupItem
			// 
			// 
			// 
			// 
			this.OSMasterMapIndexExplorerBarGroupItem.BackgroundStyle.BackColor1.Color = System.Drawing.Color.FromArgb(((System.Byte)(214)), ((System.Byte)(223)), ((System.Byte)(247)));
			this.OSMasterMapIndexExplorerBarGroupItem.BackgroundStyle.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.OSMasterMapIndexExplorerBarGroupItem.BackgroundStyle.BorderColor.Color = System.Drawing.Color.White;
			// 
			// 
			// 
			this.OSMasterMapIndexExplorerBarGroupItem.HeaderHotStyle.BackColor1.Color = System.Drawing.Color.White;
			this.OSMasterMapIndexExplorerBarGroupItem.HeaderHotStyle.BackColor2.Color = System.Drawing.Color.FromArgb(((System.Byte)(199)), ((System.Byte)(211)), ((System.Byte)(247)));
			this.OSMasterMapIndexExplorerBarGroupItem.HeaderHotStyle.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World);
			this.OSMasterMapIndexExplorerBarGroupItem.HeaderHotStyle.ForeColor.Color = System.Drawing.Color.FromArgb(((System.Byte)(66)), ((System.Byte)(142)), ((System.Byte)(255)));
			// 
			// 
			// 
			this.OSMasterMapIndexExplorerBarGroupItem.HeaderStyle.BackColor1.Color = System.Drawing.Color.White;
			this.OSMasterMapIndexExplorerBarGroupItem.HeaderStyle.BackColor2.Color = System.Drawing.Color.FromArgb(((System.Byte)(199)), ((System.Byte)(211)), ((System.Byte)(247)));
			this.OSMasterMapIndexExplorerBarGroupItem.HeaderStyle.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World);
			this.OSMasterMapIndexExplorerBarGroupItem.HeaderStyle.ForeColor.Color = System.Drawing.Color.FromArgb(((System.Byte)(33)), ((System.Byte)(93)), ((System.Byte)(198)));
			this.OSMasterMapIndexExplorerBarGroupItem.Name = "OSMasterMapIndexExplorerBarGroupItem";
			this.OSMasterMapIndexExplorerBarGroupItem.Text = "Index";
			this.OSMasterMapIndexExplorerBarGroupItem.Tooltip = "Configures how FasterMap accesses OS MasterMap data";
			// 
			// OSMasterMapFoldersExplorerBarGroupItem
			// 
			// 
			// 
			// 
			this.OSMasterMapFoldersExplorerBarGroupItem.BackgroundStyle.BackColor1.Color = System.Drawing.Color.FromArgb(((System.Byte)(214)), ((System.Byte)(223)), ((System.Byte)(247)));
			this.OSMasterMapFoldersExplorerBarGroupItem.BackgroundStyle.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.OSMasterMapFoldersExplorerBarGroupItem.BackgroundStyle.BorderColor.Color = System.Drawing.Color.White;
			// 
			// 
			// 
			this.OSMasterMapFoldersExplorerBarGroupItem.HeaderHotStyle.BackColor1.Color = System.Drawing.Color.White;
			this.OSMasterMapFoldersExplorerBarGroupItem.HeaderHotStyle.BackColor2.Color = System.Drawing.Color.FromArgb(((System.Byte)(199)), ((System.Byte)(211)), ((System.Byte)(247)));
			this.OSMasterMapFoldersExplorerBarGroupItem.HeaderHotStyle.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World);
			this.OSMasterMapFoldersExplorerBarGroupItem.HeaderHotStyle.ForeColor.Color = System.Drawing.Color.FromArgb(((System.Byte)(66)), ((System.Byte)(142)), ((System.Byte)(255)));
			// 
			// 
			// 
			this.OSMasterMapFoldersExplorerBarGroupItem.HeaderStyle.BackColor1.Color = System.Drawing.Color.White;
			this.OSMasterMapFoldersExplorerBarGroupItem.HeaderStyle.BackColor2.Color = System.Drawing.Color.FromArgb(((System.Byte)(199)), ((System.Byte)(211)), ((System.Byte)(247)));
			this.OSMasterMapFoldersExplorerBarGroupItem.HeaderStyle.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World);
			this.OSMasterMapFoldersExplorerBarGroupItem.HeaderStyle.ForeColor.Color = System.Drawing.Color.FromArgb(((System.Byte)(33)), ((System.Byte)(93)), ((System.Byte)(198)));
			this.OSMasterMapFoldersExplorerBarGroupItem.Name = "OSMasterMapFoldersExplorerBarGroupItem";
			this.OSMasterMapFoldersExplorerBarGroupItem.Text = "Folders";
			this.OSMasterMapFoldersExplorerBarGroupItem.Tooltip = "Configures where FasterMap Manager stores OS MasterMap data";
			// 
			// OSMasterMapFilesExplorerBarGroupItem
			// 
			// 
			// 
			// 
			this.OSMasterMapFilesExplorerBarGroupItem.BackgroundStyle.BackColor1.Color = System.Drawing.Color.FromArgb(((System.Byte)(214)), ((System.Byte)(223)), ((System.Byte)(247)));
			this.OSMasterMapFilesExplorerBarGroupItem.BackgroundStyle.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.OSMasterMapFilesExplorerBarGroupItem.BackgroundStyle.BorderColor.Color = System.Drawing.Color.White;
			this.OSMasterMapFilesExplorerBarGroupItem.Expanded = true;
			// 
			// 
			// 
			this.OSMasterMapFilesExplorerBarGroupItem.HeaderHotStyle.BackColor1.Color = System.Drawing.Color.White;
			this.OSMasterMapFilesExplorerBarGroupItem.HeaderHotStyle.BackColor2.Color = System.Drawing.Color.FromArgb(((System.Byte)(199)), ((System.Byte)(211)), ((System.Byte)(247)));
			this.OSMasterMapFilesExplorerBarGroupItem.HeaderHotStyle.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World);
			this.OSMasterMapFilesExplorerBarGroupItem.HeaderHotStyle.ForeColor.Color = System.Drawing.Color.FromArgb(((System.Byte)(66)), ((System.Byte)(142)), ((System.Byte)(255)));
			// 
			// 
			// 
			this.OSMasterMapFilesExplorerBarGroupItem.HeaderStyle.BackColor1.Color = System.Drawing.Color.White;
			this.OSMasterMapFilesExplorerBarGroupItem.HeaderStyle.BackColor2.Color = System.Drawing.Color.FromArgb(((System.Byte)(199)), ((System.Byte)(211)), ((System.Byte)(247)));
			this.OSMasterMapFilesExplorerBarGroupItem.HeaderStyle.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World);
			this.OSMasterMapFilesExplorerBarGroupItem.HeaderStyle.ForeColor.Color = System.Drawing.Color.FromArgb(((System.Byte)(33)), ((System.Byte)(93)), ((System.Byte)(198)));
			this.OSMasterMapFilesExplorerBarGroupItem.Name = "OSMasterMapFilesExplorerBarGroupItem";
			this.OSMasterMapFilesExplorerBarGroupItem.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
																												  this.OSMasterMapFilesAddFilesButtonItem});
			this.OSMasterMapFilesExplorerBarGroupItem.Text = "Files";
			this.OSMasterMapFilesExplorerBarGroupItem.Tooltip = "Configures OS MasterMap data for use in FasterMap";
			// 
			// OSMasterMapFilesAddFilesButtonItem
			// 
			this.OSMasterMapFilesAddFilesButtonItem.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.OSMasterMapFilesAddFilesButtonItem.Cursor = System.Windows.Forms.Cursors.Hand;
			this.OSMasterMapFilesAddFilesButtonItem.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(33)), ((System.Byte)(93)), ((System.Byte)(198)));
			this.OSMasterMapFilesAddFilesButtonItem.HotFontUnderline = true;
			this.OSMasterMapFilesAddFilesButtonItem.HotForeColor = System.Drawing.Color.FromArgb(((System.Byte)(66)), ((System.Byte)(142)), ((System.Byte)(255)));
			this.OSMasterMapFilesAddFilesButtonItem.HotTrackingStyle = DevComponents.DotNetBar.eHotTrackingStyle.Color;
			this.OSMasterMapFilesAddFilesButtonItem.ImageIndex = 6;
			this.OSMasterMapFilesAddFilesButtonItem.Name = "OSMasterMapFilesAddFilesButtonItem";
			this.OSMasterMapFilesAddFilesButtonItem.Text = "Add Files";
			this.OSMasterMapFilesAddFilesButtonItem.Tooltip = "Adds OS MasterMap files from the source files folder";
			this.OSMasterMapFilesAddFilesButtonItem.Click += new System.EventHandler(this.OSMasterMapFilesAddFilesButtonItem_Click);
			// 
			// imageList
			// 
			this.imageList.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Magenta;
			// 
			// OSMasterMapButtonItem
			// 
			this.OSMasterMapButtonItem.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.OSMasterMapButtonItem.Checked = true;
			this.OSMasterMapButtonItem.ImageIndex = 3;
			this.OSMasterMapButtonItem.Name = "OSMasterMapButtonItem";
			this.OSMasterMapButtonItem.OptionGroup = "navBar";
			this.OSMasterMapButtonItem.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2003;
			this.OSMasterMapButtonItem.Text = "OS MasterMap";
			this.OSMasterMapButtonItem.Tooltip = "Configure OS MasterMap";
			// 
			// WebMapServerNavigationPanePanel
			// 
			this.WebMapServerNavigationPanePanel.Controls.Add(this.WMSExplorerBar);
			this.WebMapServerNavigationPanePanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.WebMapServerNavigationPanePanel.DockPadding.Left = 1;
			this.WebMapServerNavigationPanePanel.DockPadding.Right = 1;
			this.WebMapServerNavigationPanePanel.DockPadding.Top = 1;
			this.WebMapServerNavigationPanePanel.Location = new System.Drawing.Point(0, 0);
			this.WebMapServerNavigationPanePanel.Name = "WebMapServerNavigationPanePanel";
			this.WebMapServerNavigationPanePanel.ParentItem = this.WMSButtonItem;
			this.WebMapServerNavigationPanePanel.Size = new System.Drawing.Size(300, 285);
			this.WebMapServerNavigationPanePanel.Style.Alignment = System.Drawing.StringAlignment.Center;
			this.WebMapServerNavigationPanePanel.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
			this.WebMapServerNavigationPanePanel.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
			this.WebMapServerNavigationPanePanel.Style.BackgroundImagePosition = DevComponents.DotNetBar.eBackgroundImagePosition.Tile;
			this.WebMapServerNavigationPanePanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.WebMapServerNavigationPanePanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.WebMapServerNavigationPanePanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
			this.WebMapServerNavigationPanePanel.Style.GradientAngle = 90;
			this.WebMapServerNavigationPanePanel.TabIndex = 3;
			// 
			// WMSExplorerBar
			// 
			this.WMSExplorerBar.AccessibleRole = System.Windows.Forms.AccessibleRole.ToolBar;
			this.WMSExplorerBar.AllowUserCustomize = false;
			this.WMSExplorerBar.BackColor = System.Drawing.SystemColors.Control;
			// 
			// 
			// 
			this.WMSExplorerBar.BackgroundStyle.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ExplorerBarBackground;
			this.WMSExplorerBar.BackgroundStyle.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ExplorerBarBackground2;
			this.WMSExplorerBar.BackgroundStyle.GradientAngle = 90;
			this.WMSExplorerBar.Dock = System.Windows.Forms.DockStyle.Fill;
			this.WMSExplorerBar.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((System.Byte)(0)));
			this.WMSExplorerBar.GroupImages = null;
			this.WMSExplorerBar.Groups.AddRange(new DevComponents.DotNetBar.BaseItem[] {
																							this.WMSOptionsExplorerBarGroupItem,
																							this.WMSServiceInformationExplorerBarGroupItem,
																							this.WMSMappingInformationExplorerBarGroupItem});
			this.WMSExplorerBar.Images = this.imageList;
			this.WMSExplorerBar.Location = new System.Drawing.Point(1, 1);
			this.WMSExplorerBar.Name = "WMSExplorerBar";
			this.WMSExplorerBar.Size = new System.Drawing.Size(298, 284);
			this.WMSExplorerBar.StockStyle = DevComponents.DotNetBar.eExplorerBarStockStyle.OliveGreen;
			this.WMSExplorerBar.TabIndex = 1;
			this.WMSExplorerBar.Text = "Web Map Service";
			// 
			// WMSOptionsExplorerBarGroupItem
			// 
			// 
			// 
			// 
			this.WMSOptionsExplorerBarGroupItem.BackgroundStyle.BackColor1.Color = System.Drawing.Color.FromArgb(((System.Byte)(214)), ((System.Byte)(223)), ((System.Byte)(247)));
			this.WMSOptionsExplorerBarGroupItem.BackgroundStyle.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.WMSOptionsExplorerBarGroupItem.BackgroundStyle.BorderColor.Color = System.Drawing.Color.White;
			this.WMSOptionsExplorerBarGroupItem.Expanded = true;
			// 
			// 
			// 
			this.WMSOptionsExplorerBarGroupItem.HeaderHotStyle.BackColor1.Color = System.Drawing.Color.White;
			this.WMSOptionsExplorerBarGroupItem.HeaderHotStyle.BackColor2.Color = System.Drawing.Color.FromArgb(((System.Byte)(199)), ((System.Byte)(211)), ((System.Byte)(247)));
			this.WMSOptionsExplorerBarGroupItem.HeaderHotStyle.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World);
			this.WMSOptionsExplorerBarGroupItem.HeaderHotStyle.ForeColor.Color = System.Drawing.Color.FromArgb(((System.Byte)(66)), ((System.Byte)(142)), ((System.Byte)(255)));
			// 
			// 
			// 
			this.WMSOptionsExplorerBarGroupItem.HeaderStyle.BackColor1.Color = System.Drawing.Color.White;
			this.WMSOptionsExplorerBarGroupItem.HeaderStyle.BackColor2.Color = System.Drawing.Color.FromArgb(((System.Byte)(199)), ((System.Byte)(211)), ((System.Byte)(247)));
			this.WMSOptionsExplorerBarGroupItem.HeaderStyle.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World);
			this.WMSOptionsExplorerBarGroupItem.HeaderStyle.ForeColor.Color = System.Drawing.Color.FromArgb(((System.Byte)(33)), ((System.Byte)(93)), ((System.Byte)(198)));
			this.WMSOptionsExplorerBarGroupItem.Name = "WMSOptionsExplorerBarGroupItem";
			this.WMSOptionsExplorerBarGroupItem.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
																											this.SaveWMSInformationButtonItem,
																											this.UndoWMSInformationButtonItem});
			this.WMSOptionsExplorerBarGroupItem.Text = "Actions";
			this.WMSOptionsExplorerBarGroupItem.Tooltip = "Manages changes to the web map service information";
			// 
			// SaveWMSInformationButtonItem
			// 
			this.SaveWMSInformationButtonItem.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.SaveWMSInformationButtonItem.Cursor = System.Windows.Forms.Cursors.Hand;
			this.SaveWMSInformationButtonItem.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(33)), ((System.Byte)(93)), ((System.Byte)(198)));
			this.SaveWMSInformationButtonItem.HotFontUnderline = true;
			this.SaveWMSInformationButtonItem.HotForeColor = System.Drawing.Color.FromArgb(((System.Byte)(66)), ((System.Byte)(142)), ((System.Byte)(255)));
			this.SaveWMSInformationButtonItem.HotTrackingStyle = DevComponents.DotNetBar.eHotTrackingStyle.Color;
			this.SaveWMSInformationButtonItem.ImageIndex = 12;
			this.SaveWMSInformationButtonItem.Name = "SaveWMSInformationButtonItem";
			this.SaveWMSInformationButtonItem.Text = "Save";
			this.SaveWMSInformationButtonItem.Tooltip = "Saves changes to the web map service information";
			this.SaveWMSInformationButtonItem.Click += new System.EventHandler(this.SaveWMSInformationButtonItem_Click);
			// 
			// UndoWMSInformationButtonItem
			// 
			this.UndoWMSInformationButtonItem.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.UndoWMSInformationButtonItem.Cursor = System.Windows.Forms.Cursors.Hand;
			this.UndoWMSInformationButtonItem.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(33)), ((System.Byte)(93)), ((System.Byte)(198)));
			this.UndoWMSInformationButtonItem.HotFontUnderline = true;
			this.UndoWMSInformationButtonItem.HotForeColor = System.Drawing.Color.FromArgb(((System.Byte)(66)), ((System.Byte)(142)), ((System.Byte)(255)));
			this.UndoWMSInformationButtonItem.HotTrackingStyle = DevComponents.DotNetBar.eHotTrackingStyle.Color;
			this.UndoWMSInformationButtonItem.ImageIndex = 17;
			this.UndoWMSInformationButtonItem.Name = "UndoWMSInformationButtonItem";
			this.UndoWMSInformationButtonItem.Text = "Undo Changes";
			this.UndoWMSInformationButtonItem.Tooltip = "Discards changes to the web map service information";
			this.UndoWMSInformationButtonItem.Click += new System.EventHandler(this.UndoWMSInformationButtonItem_Click);
			// 
			// WMSServiceInformationExplorerBarGroupItem
			// 
			// 
			// 
			// 
			this.WMSServiceInformationExplorerBarGroupItem.BackgroundStyle.BackColor1.Color = System.Drawing.Color.FromArgb(((System.Byte)(214)), ((System.Byte)(223)), ((System.Byte)(247)));
			this.WMSServiceInformationExplorerBarGroupItem.BackgroundStyle.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.WMSServiceInformationExplorerBarGroupItem.BackgroundStyle.BorderColor.Color = System.Drawing.Color.White;
			this.WMSServiceInformationExplorerBarGroupItem.Expanded = true;
			// 
			// 
			// 
			this.WMSServiceInformationExplorerBarGroupItem.HeaderHotStyle.BackColor1.Color = System.Drawing.Color.White;
			this.WMSServiceInformationExplorerBarGroupItem.HeaderHotStyle.BackColor2.Color = System.Drawing.Color.FromArgb(((System.Byte)(199)), ((System.Byte)(211)), ((System.Byte)(247)));
			this.WMSServiceInformationExplorerBarGroupItem.HeaderHotStyle.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World);
			this.WMSServiceInformationExplorerBarGroupItem.HeaderHotStyle.ForeColor.Color = System.Drawing.Color.FromArgb(((System.Byte)(66)), ((System.Byte)(142)), ((System.Byte)(255)));
			// 
			// 
			// 
			this.WMSServiceInformationExplorerBarGroupItem.HeaderStyle.BackColor1.Color = System.Drawing.Color.White;
			this.WMSServiceInformationExplorerBarGroupItem.HeaderStyle.BackColor2.Color = System.Drawing.Color.FromArgb(((System.Byte)(199)), ((System.Byte)(211)), ((System.Byte)(247)));
			this.WMSServiceInformationExplorerBarGroupItem.HeaderStyle.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World);
			this.WMSServiceInformationExplorerBarGroupItem.HeaderStyle.ForeColor.Color = System.Drawing.Color.FromArgb(((System.Byte)(33)), ((System.Byte)(93)), ((System.Byte)(198)));
			this.WMSServiceInformationExplorerBarGroupItem.Name = "WMSServiceInformationExplorerBarGroupItem";
			this.WMSServiceInformationExplorerBarGroupItem.Text = "Service Information";
			this.WMSServiceInformationExplorerBarGroupItem.Tooltip = "Configures the identifying characteristics of the web map service";
			// 
			// WMSMappingInformationExplorerBarGroupItem
			// 
			// 
			// 
			// 
			this.WMSMappingInformationExplorerBarGroupItem.BackgroundStyle.BackColor1.Color = System.Drawing.Color.FromArgb(((System.Byte)(214)), ((System.Byte)(223)), ((System.Byte)(247)));
			this.WMSMappingInformationExplorerBarGroupItem.BackgroundStyle.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.WMSMappingInformationExplorerBarGroupItem.BackgroundStyle.BorderColor.Color = System.Drawing.Color.White;
			// 
			// 
			// 
			this.WMSMappingInformationExplorerBarGroupItem.HeaderHotStyle.BackColor1.Color = System.Drawing.Color.White;
			this.WMSMappingInformationExplorerBarGroupItem.HeaderHotStyle.BackColor2.Color = System.Drawing.Color.FromArgb(((System.Byte)(199)), ((System.Byte)(211)), ((System.Byte)(247)));
			this.WMSMappingInformationExplorerBarGroupItem.HeaderHotStyle.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World);
			this.WMSMappingInformationExplorerBarGroupItem.HeaderHotStyle.ForeColor.Color = System.Drawing.Color.FromArgb(((System.Byte)(66)), ((System.Byte)(142)), ((System.Byte)(255)));
			// 
			// 
			// 
			this.WMSMappingInformationExplorerBarGroupItem.HeaderStyle.BackColor1.Color = System.Drawing.Color.White;
			this.WMSMappingInformationExplorerBarGroupItem.HeaderStyle.BackColor2.Color = System.Drawing.Color.FromArgb(((System.Byte)(199)), ((System.Byte)(211)), ((System.Byte)(247)));
			this.WMSMappingInformationExplorerBarGroupItem.HeaderStyle.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World);
			this.WMSMappingInformationExplorerBarGroupItem.HeaderStyle.ForeColor.Color = System.Drawing.Color.FromArgb(((System.Byte)(33)), ((System.Byte)(93)), ((System.Byte)(198)));
			this.WMSMappingInformationExplorerBarGroupItem.Name = "WMSMappingInformationExplorerBarGroupItem";
			this.WMSMappingInformationExplorerBarGroupItem.Text = "Mapping Information";
			this.WMSMappingInformationExplorerBarGroupItem.Tooltip = "Configures the mapping data exposed by the web map service";
			// 
			// WMSButtonItem
			// 
			this.WMSButtonItem.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.WMSButtonItem.ImageIndex = 16;
			this.WMSButtonItem.Name = "WMSButtonItem";
			this.WMSButtonItem.OptionGroup = "navBar";
			this.WMSButtonItem.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2003;
			this.WMSButtonItem.Text = "Web Map Service";
			this.WMSButtonItem.Tooltip = "Configure Web Map Service";
			// 
			// ViewerNavigationPanePanel
			// 
			this.ViewerNavigationPanePanel.Controls.Add(this.ViewerExplorerBar);
			this.ViewerNavigationPanePanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ViewerNavigationPanePanel.DockPadding.Left = 1;
			this.ViewerNavigationPanePanel.DockPadding.Right = 1;
			this.ViewerNavigationPanePanel.DockPadding.Top = 1;
			this.ViewerNavigationPanePanel.Location = new System.Drawing.Point(0, 0);
			this.ViewerNavigationPanePanel.Name = "ViewerNavigationPanePanel";
			this.ViewerNavigationPanePanel.ParentItem = this.ViewerButtonItem;
			this.ViewerNavigationPanePanel.Size = new System.Drawing.Size(300, 285);
			this.ViewerNavigationPanePanel.Style.Alignment = System.Drawing.StringAlignment.Center;
			this.ViewerNavigationPanePanel.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
			this.ViewerNavigationPanePanel.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
			this.ViewerNavigationPanePanel.Style.BackgroundImagePosition = DevComponents.DotNetBar.eBackgroundImagePosition.Tile;
			this.ViewerNavigationPanePanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.ViewerNavigationPanePanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.ViewerNavigationPanePanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
			this.ViewerNavigationPanePanel.Style.GradientAngle = 90;
			this.ViewerNavigationPanePanel.TabIndex = 4;
			// 
			// ViewerExplorerBar
			// 
			this.ViewerExplorerBar.AccessibleRole = System.Windows.Forms.AccessibleRole.ToolBar;
			this.ViewerExplorerBar.AllowUserCustomize = false;
			this.ViewerExplorerBar.BackColor = System.Drawing.SystemColors.Control;
			// 
			// 
			// 
			this.ViewerExplorerBar.BackgroundStyle.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ExplorerBarBackground;
			this.ViewerExplorerBar.BackgroundStyle.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ExplorerBarBackground2;
			this.ViewerExplorerBar.BackgroundStyle.GradientAngle = 90;
			this.ViewerExplorerBar.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ViewerExplorerBar.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((System.Byte)(0)));
			this.ViewerExplorerBar.GroupImages = null;
			this.ViewerExplorerBar.Groups.AddRange(new DevComponents.DotNetBar.BaseItem[] {
																							  this.ViewerConnectionExplorerBarGroupItem,
																							  this.ViewerMapInformationExplorerBarGroupItem});
			this.ViewerExplorerBar.Images = this.imageList;
			this.ViewerExplorerBar.Location = new System.Drawing.Point(1, 1);
			this.ViewerExplorerBar.Name = "ViewerExplorerBar";
			this.ViewerExplorerBar.Size = new System.Drawing.Size(298, 284);
			this.ViewerExplorerBar.StockStyle = DevComponents.DotNetBar.eExplorerBarStockStyle.Silver;
			this.ViewerExplorerBar.TabIndex = 2;
			this.ViewerExplorerBar.Text = "Viewer";
			// 
			// ViewerConnectionExplorerBarGroupItem
			// 
			// 
			// 
			// 
			this.ViewerConnectionExplorerBarGroupItem.BackgroundStyle.BackColor1.Color = System.Drawing.Color.FromArgb(((System.Byte)(214)), ((System.Byte)(223)), ((System.Byte)(247)));
			this.ViewerConnectionExplorerBarGroupItem.BackgroundStyle.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.ViewerConnectionExplorerBarGroupItem.BackgroundStyle.BorderColor.Color = System.Drawing.Color.White;
			this.ViewerConnectionExplorerBarGroupItem.Expanded = true;
			// 
			// 
			// 
			this.ViewerConnectionExplorerBarGroupItem.HeaderHotStyle.BackColor1.Color = System.Drawing.Color.White;
			this.ViewerConnectionExplorerBarGroupItem.HeaderHotStyle.BackColor2.Color = System.Drawing.Color.FromArgb(((System.Byte)(199)), ((System.Byte)(211)), ((System.Byte)(247)));
			this.ViewerConnectionExplorerBarGroupItem.HeaderHotStyle.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World);
			this.ViewerConnectionExplorerBarGroupItem.HeaderHotStyle.ForeColor.Color = System.Drawing.Color.FromArgb(((System.Byte)(66)), ((System.Byte)(142)), ((System.Byte)(255)));
			// 
			// 
			// 
			this.ViewerConnectionExplorerBarGroupItem.HeaderStyle.BackColor1.Color = System.Drawing.Color.White;
			this.ViewerConnectionExplorerBarGroupItem.HeaderStyle.BackColor2.Color = System.Drawing.Color.FromArgb(((System.Byte)(199)), ((System.Byte)(211)), ((System.Byte)(247)));
			this.ViewerConnectionExplorerBarGroupItem.HeaderStyle.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World);
			this.ViewerConnectionExplorerBarGroupItem.HeaderStyle.ForeColor.Color = System.Drawing.Color.FromArgb(((System.Byte)(33)), ((System.Byte)(93)), ((System.Byte)(198)));
			this.ViewerConnectionExplorerBarGroupItem.Name = "ViewerConnectionExplorerBarGroupItem";
			this.ViewerConnectionExplorerBarGroupItem.Text = "Server Information";
			this.ViewerConnectionExplorerBarGroupItem.Tooltip = "Configures the information used to connect to the web map service";
			// 
			// ViewerMapInformationExplorerBarGroupItem
			// 
			// 
			// 
			// 
			this.ViewerMapInformationExplorerBarGroupItem.BackgroundStyle.BackColor1.Color = System.Drawing.Color.FromArgb(((System.Byte)(214)), ((System.Byte)(223)), ((System.Byte)(247)));
			this.ViewerMapInformationExplorerBarGroupItem.BackgroundStyle.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.ViewerMapInformationExplorerBarGroupItem.BackgroundStyle.BorderColor.Color = System.Drawing.Color.White;
			this.ViewerMapInformationExplorerBarGroupItem.Expanded = true;
			// 
			// 
			// 
			this.ViewerMapInformationExplorerBarGroupItem.HeaderHotStyle.BackColor1.Color = System.Drawing.Color.White;
			this.ViewerMapInformationExplorerBarGroupItem.HeaderHotStyle.BackColor2.Color = System.Drawing.Color.FromArgb(((System.Byte)(199)), ((System.Byte)(211)), ((System.Byte)(247)));
			this.ViewerMapInformationExplorerBarGroupItem.HeaderHotStyle.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World);
			this.ViewerMapInformationExplorerBarGroupItem.HeaderHotStyle.ForeColor.Color = System.Drawing.Color.FromArgb(((System.Byte)(66)), ((System.Byte)(142)), ((System.Byte)(255)));
			// 
			// 
			// 
			this.ViewerMapInformationExplorerBarGroupItem.HeaderStyle.BackColor1.Color = System.Drawing.Color.White;
			this.ViewerMapInformationExplorerBarGroupItem.HeaderStyle.BackColor2.Color = System.Drawing.Color.FromArgb(((System.Byte)(199)), ((System.Byte)(211)), ((System.Byte)(247)));
			this.ViewerMapInformationExplorerBarGroupItem.HeaderStyle.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World);
			this.ViewerMapInformationExplorerBarGroupItem.HeaderStyle.ForeColor.Color = System.Drawing.Color.FromArgb(((System.Byte)(33)), ((System.Byte)(93)), ((System.Byte)(198)));
			this.ViewerMapInformationExplorerBarGroupItem.Name = "ViewerMapInformationExplorerBarGroupItem";
			this.ViewerMapInformationExplorerBarGroupItem.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
																													  this.ViewerMapInformationGoButtonItem});
			this.ViewerMapInformationExplorerBarGroupItem.Text = "Map Information";
			// 
			// ViewerMapInformationGoButtonItem
			// 
			this.ViewerMapInformationGoButtonItem.BeginGroup = true;
			this.ViewerMapInformationGoButtonItem.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.ViewerMapInformationGoButtonItem.Cursor = System.Windows.Forms.Cursors.Hand;
			this.ViewerMapInformationGoButtonItem.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(33)), ((System.Byte)(93)), ((System.Byte)(198)));
			this.ViewerMapInformationGoButtonItem.HotFontUnderline = true;
			this.ViewerMapInformationGoButtonItem.HotForeColor = System.Drawing.Color.FromArgb(((System.Byte)(66)), ((System.Byte)(142)), ((System.Byte)(255)));
			this.ViewerMapInformationGoButtonItem.HotTrackingStyle = DevComponents.DotNetBar.eHotTrackingStyle.Color;
			this.ViewerMapInformationGoButtonItem.ImageIndex = 15;
			this.ViewerMapInformationGoButtonItem.Name = "ViewerMapInformationGoButtonItem";
			this.ViewerMapInformationGoButtonItem.Text = "Go";
			this.ViewerMapInformationGoButtonItem.Tooltip = "Displays the map using the above information";
			this.ViewerMapInformationGoButtonItem.Click += new System.EventHandler(this.ViewerMapInformationGoButtonItem_Click);
			// 
			// ViewerButtonItem
			// 
			this.ViewerButtonItem.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.ViewerButtonItem.ImageIndex = 9;
			this.ViewerButtonItem.Name = "ViewerButtonItem";
			this.ViewerButtonItem.OptionGroup = "navBar";
			this.ViewerButtonItem.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2003;
			this.ViewerButtonItem.Text = "Viewer";
			this.ViewerButtonItem.Tooltip = "Configure Viewer";
			// 
			// OSMasterMapIndexingIndexFilesButtonItem
			// 
			this.OSMasterMapIndexingIndexFilesButtonItem.Name = "OSMasterMapIndexingIndexFilesButtonItem";
			this.OSMasterMapIndexingIndexFilesButtonItem.Text = "";
			// 
			// folderBrowserDialog
			// 
			this.folderBrowserDialog.Description = "Select a folder from the list. Click the plus sign (+) next to an item to display" +
				" more choices.";
			this.folderBrowserDialog.SelectedPath = ((string)(configurationAppSettings.GetValue("folderBrowserDialog1.SelectedPath", typeof(string))));
			// 
			// buttonItem1
			// 
			this.buttonItem1.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.buttonItem1.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonItem1.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(33)), ((System.Byte)(93)), ((System.Byte)(198)));
			this.buttonItem1.HotFontUnderline = true;
			this.buttonItem1.HotForeColor = System.Drawing.Color.FromArgb(((System.Byte)(66)), ((System.Byte)(142)), ((System.Byte)(255)));
			this.buttonItem1.HotTrackingStyle = DevComponents.DotNetBar.eHotTrackingStyle.Color;
			this.buttonItem1.ImageIndex = 12;
			this.buttonItem1.Name = "buttonItem1";
			this.buttonItem1.Text = "Save";
			this.buttonItem1.Tooltip = "Saves changes to the web map service information";
			// 
			// buttonItem2
			// 
			this.buttonItem2.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.buttonItem2.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonItem2.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(33)), ((System.Byte)(93)), ((System.Byte)(198)));
			this.buttonItem2.HotFontUnderline = true;
			this.buttonItem2.HotForeColor = System.Drawing.Color.FromArgb(((System.Byte)(66)), ((System.Byte)(142)), ((System.Byte)(255)));
			this.buttonItem2.HotTrackingStyle = DevComponents.DotNetBar.eHotTrackingStyle.Color;
			this.buttonItem2.ImageIndex = 17;
			this.buttonItem2.Name = "buttonItem2";
			this.buttonItem2.Text = "Undo Changes";
			this.buttonItem2.Tooltip = "Discards changes to the web map service information";
			// 
			// OSMasterMapActionsExplorerBarGroupItem
			// 
			// 
			// 
			// 
			this.OSMasterMapActionsExplorerBarGroupItem.BackgroundStyle.BackColor1.Color = System.Drawing.Color.FromArgb(((System.Byte)(214)), ((System.Byte)(223)), ((System.Byte)(247)));
			this.OSMasterMapActionsExplorerBarGroupItem.BackgroundStyle.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.OSMasterMapActionsExplorerBarGroupItem.BackgroundStyle.BorderColor.Color = System.Drawing.Color.White;
			this.OSMasterMapActionsExplorerBarGroupItem.Expanded = true;
			// 
			// 
			// 
			this.OSMasterMapActionsExplorerBarGroupItem.HeaderHotStyle.BackColor1.Color = System.Drawing.Color.White;
			this.OSMasterMapActionsExplorerBarGroupItem.HeaderHotStyle.BackColor2.Color = System.Drawing.Color.FromArgb(((System.Byte)(199)), ((System.Byte)(211)), ((System.Byte)(247)));
			this.OSMasterMapActionsExplorerBarGroupItem.HeaderHotStyle.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World);
			this.OSMasterMapActionsExplorerBarGroupItem.HeaderHotStyle.ForeColor.Color = System.Drawing.Color.FromArgb(((System.Byte)(66)), ((System.Byte)(142)), ((System.Byte)(255)));
			// 
			// 
			// 
			this.OSMasterMapActionsExplorerBarGroupItem.HeaderStyle.BackColor1.Color = System.Drawing.Color.White;
			this.OSMasterMapActionsExplorerBarGroupItem.HeaderStyle.BackColor2.Color = System.Drawing.Color.FromArgb(((System.Byte)(199)), ((System.Byte)(211)), ((System.Byte)(247)));
			this.OSMasterMapActionsExplorerBarGroupItem.HeaderStyle.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World);
			this.OSMasterMapActionsExplorerBarGroupItem.HeaderStyle.ForeColor.Color = System.Drawing.Color.FromArgb(((System.Byte)(33)), ((System.Byte)(93)), ((System.Byte)(198)));
			this.OSMasterMapActionsExplorerBarGroupItem.Name = "OSMasterMapActionsExplorerBarGroupItem";
			this.OSMasterMapActionsExplorerBarGroupItem.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
																													this.SaveOSMasterMapInformationButtonItem,
																													this.UndoOSMasterMapInformationButtonItem});
			this.OSMasterMapActionsExplorerBarGroupItem.Text = "Actions";
			this.OSMasterMapActionsExplorerBarGroupItem.Tooltip = "Manages changes to the OS MasterMap information";
			// 
			// SaveOSMasterMapInformationButtonItem
			// 
			this.SaveOSMasterMapInformationButtonItem.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.SaveOSMasterMapInformationButtonItem.Cursor = System.Windows.Forms.Cursors.Hand;
			this.SaveOSMasterMapInformationButtonItem.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(33)), ((System.Byte)(93)), ((System.Byte)(198)));
			this.SaveOSMasterMapInformationButtonItem.HotFontUnderline = true;
			this.SaveOSMasterMapInformationButtonItem.HotForeColor = System.Drawing.Color.FromArgb(((System.Byte)(66)), ((System.Byte)(142)), ((System.Byte)(255)));
			this.SaveOSMasterMapInformationButtonItem.HotTrackingStyle = DevComponents.DotNetBar.eHotTrackingStyle.Color;
			this.SaveOSMasterMapInformationButtonItem.ImageIndex = 12;
			this.SaveOSMasterMapInformationButtonItem.Name = "SaveOSMasterMapInformationButtonItem";
			this.SaveOSMasterMapInformationButtonItem.Text = "Save";
			this.SaveOSMasterMapInformationButtonItem.Tooltip = "Saves changes to the OS MasterMap information";
			this.SaveOSMasterMapInformationButtonItem.Click += new System.EventHandler(this.SaveOSMasterMapInformationButtonItem_Click);
			// 
			// UndoOSMasterMapInformationButtonItem
			// 
			this.UndoOSMasterMapInformationButtonItem.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.UndoOSMasterMapInformationButtonItem.Cursor = System.Windows.Forms.Cursors.Hand;
			this.UndoOSMasterMapInformationButtonItem.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(33)), ((System.Byte)(93)), ((System.Byte)(198)));
			this.UndoOSMasterMapInformationButtonItem.HotFontUnderline = true;
			this.UndoOSMasterMapInformationButtonItem.HotForeColor = System.Drawing.Color.FromArgb(((System.Byte)(66)), ((System.Byte)(142)), ((System.Byte)(255)));
			this.UndoOSMasterMapInformationButtonItem.HotTrackingStyle = DevComponents.DotNetBar.eHotTrackingStyle.Color;
			this.UndoOSMasterMapInformationButtonItem.ImageIndex = 17;
			this.UndoOSMasterMapInformationButtonItem.Name = "UndoOSMasterMapInformationButtonItem";
			this.UndoOSMasterMapInformationButtonItem.Text = "Undo Changes";
			this.UndoOSMasterMapInformationButtonItem.Tooltip = "Discards changes to the OS MasterMap information";
			this.UndoOSMasterMapInformationButtonItem.Click += new System.EventHandler(this.UndoOSMasterMapInformationButtonItem_Click);
			// 
			// ConfigurationPanel
			// 
			this.Controls.Add(this.navigationPane);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "ConfigurationPanel";
			this.Size = new System.Drawing.Size(300, 400);
			this.Load += new System.EventHandler(this.ConfigurationPanel_Load);
			this.navigationPane.ResumeLayout(false);
			this.OSMasterMapNavigationPanePanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.OSMasterMapExplorerBar)).EndInit();
			this.WebMapServerNavigationPanePanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.WMSExplorerBar)).EndInit();
			this.ViewerNavigationPanePanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ViewerExplorerBar)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Dirty flag for the first pane; OsMasterMapInformation_TextChanged sets it, and
		/// LoadOSMasterMapInformation and SaveOSMasterMapInformation clear it.
		/// </summary>
		protected bool OsMasterMapInformationModified
		{
			get { return osMasterMapInformationModified; }
			set { osMasterMapInformationModified = value; }
		}

		/// <summary>
		/// Adds the runtime items of the first pane: a hash bits combo and an index cache check box
		/// in the Index group, two folder pickers in the Folders group, and a source folder picker
		/// in the Files group. The two folder defaults come from registry values with built-in
		/// fallbacks, but LoadOSMasterMapInformation later overwrites the hash bits text and both
		/// folder texts from the XML.
		/// </summary>
		private void createOSMasterMapExplorerBarControls()
		{
			// The key is opened read-only and closed once both folder defaults are read; GetValue
			// returns the given fallback when a value is absent.
			Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\" +
				"Synenor\\FasterMap" + "\\1.0" + "\\InstallerMisc");
			string defaultProcessedFilesFolder = registryKey.GetValue("GZP_FOLDER", @"C:\Documents and Settings\All Users" +
				@"\Application Data\Synenor\FasterMap" + @"\1.0\CustData\MasterMap" + @"\IndexableGzpFiles").ToString();
			string defaultIndexFilesFolder = registryKey.GetValue("CACHE_FOLDER", @"C:\Documents and Settings\All Users" +
				@"\Application Data\Synenor\FasterMap" + @"\1.0\CustData\MasterMap" + @"\CacheIndex").ToString();
			registryKey.Close();
			// Index Bar Group
			DevComponents.DotNetBar.ExplorerBarGroupItem explorerBarGroupItem = 
				OSMasterMapExplorerBar.Groups["OSMasterMapIndexExplorerBarGroupItem"] as DevComponents.DotNetBar.ExplorerBarGroupItem;
			// Hash Bits
			DevComponents.DotNetBar.LabelItem labelItem = 
				new DevComponents.DotNetBar.LabelItem("OSMasterMapIndexHashBitsLabelItem", "Hash Bits:");
			labelItem.Stretch = true;
			labelItem.WordWrap = true;
			explorerBarGroupItem.SubItems.Add(labelItem);
			DevComponents.DotNetBar.ComboBoxItem comboBoxItem = 
				new DevComponents.DotNetBar.ComboBoxItem("OSMasterMapIndexHashBitsComboBoxItem", "Hash Bits");
			// DropDown style allows typing any text, which is why GetHashBits parses the text and
			// the Add Files handler catches a parse failure.
			comboBoxItem.DropDownStyle = ComboBoxStyle.DropDown;
			comboBoxItem.Items.Add("24");
			comboBoxItem.Items.Add("28");
			// Selecting index 1 here, before the handlers are attached on the next lines, shows
			// "28" without marking the pane as modified.
			comboBoxItem.SelectedIndex = 1;
			// Both events are hooked so that picking from the list and typing each enable Save and
			// Undo.
			comboBoxItem.ComboBoxEx.SelectedIndexChanged += new System.EventHandler(this.OsMasterMapInformation_TextChanged);
			comboBoxItem.ComboBoxEx.TextChanged += new System.EventHandler(this.OsMasterMapInformation_TextChanged);
			explorerBarGroupItem.SubItems.Add(comboBoxItem);
			// Cache
			DevComponents.DotNetBar.ControlContainerItem controlContainerItem;
			// The check box has no link to the XML and no change handler; getUseIndexCache reads
			// it when files are added, and CheckOSMasterMapUseIndexCacheSetting resets it from
			// whether the cache file exists.
			CheckBox checkBox = new CheckBox();
			checkBox.Text = "Use Index Cache";
			checkBox.FlatStyle = FlatStyle.Flat;
			// Colours are taken from the group's styles so the plain WinForms check box matches
			// the DotNetBar group around it.
			checkBox.BackColor = explorerBarGroupItem.BackgroundStyle.BackColor1.Color;
			checkBox.ForeColor = explorerBarGroupItem.HeaderStyle.ForeColor.Color;
			checkBox.Checked = true;
			controlContainerItem = new DevComponents.DotNetBar.ControlContainerItem("OSMasterMapIndexUseIndexCacheControlContainerItem", "Use Index Cache");
			controlContainerItem.Stretch = true;
			controlContainerItem.Control = checkBox;
			explorerBarGroupItem.SubItems.Add(controlContainerItem);
			// Folders Bar Group
			explorerBarGroupItem = 
				OSMasterMapExplorerBar.Groups["OSMasterMapFoldersExplorerBarGroupItem"] as DevComponents.DotNetBar.ExplorerBarGroupItem;
			// Indexable Files Folder
			labelItem = new DevComponents.DotNetBar.LabelItem("OSMasterMapFoldersProcessedFilesFolderLabelItem", "Indexable Files Folder:");
			labelItem.Stretch = true;
			labelItem.WordWrap = true;
			explorerBarGroupItem.SubItems.Add(labelItem);
			controlContainerItem = 
				new DevComponents.DotNetBar.ControlContainerItem("OSMasterMapFoldersProcessedFilesFolderControlContainerItem", "Indexable Files Folder");
			// The picker's Editor text is what GetGZPFolder returns and what is written to the
			// GZP_FOLDER node.
			FolderPicker folderPicker = new FolderPicker();
			folderPicker.Editor.Text = defaultProcessedFilesFolder;
			controlContainerItem.Stretch = true;
			controlContainerItem.Control = folderPicker;
			// Hooked after the default text is set, so the registry default alone does not mark
			// the pane as modified.
			folderPicker.Editor.TextChanged += new System.EventHandler(this.OsMasterMapInformation_TextChanged);
			explorerBarGroupItem.SubItems.Add(controlContainerItem);
			// Index Files Folder
			labelItem = new DevComponents.DotNetBar.LabelItem("OSMasterMapFoldersIndexFilesFolderLabelItem", "Index Files Folder:");
			labelItem.Stretch = true;
			labelItem.WordWrap = true;
			explorerBarGroupItem.SubItems.Add(labelItem);
			controlContainerItem = 
				new DevComponents.DotNetBar.ControlContainerItem("OSMasterMapFoldersIndexFilesFolderControlContainerItem", "Index Files Folder");
			// Same wiring as the indexable files picker; this one backs GetIndexFolder and the
			// CACHE_FOLDER node.
			folderPicker = new FolderPicker();
			folderPicker.Editor.Text = defaultIndexFilesFolder;
			controlContainerItem.Stretch = true;
			controlContainerItem.Control = folderPicker;
			folderPicker.Editor.TextChanged += new System.EventHandler(this.OsMasterMapInformation_TextChanged);
			explorerBarGroupItem.SubItems.Add(controlContainerItem);
			// Files Bar Group
			explorerBarGroupItem = 
				OSMasterMapExplorerBar.Groups["OSMasterMapFilesExplorerBarGroupItem"] as DevComponents.DotNetBar.ExplorerBarGroupItem;
			// Source Files Folder
			labelItem = new DevComponents.DotNetBar.LabelItem("OSMasterMapFilesSourceFilesFolderLabelItem", "Source Files Folder:");
			labelItem.Stretch = true;
			labelItem.WordWrap = true;
			// Inserted at positions 0 and 1 rather than added, so the label and picker sit above
			// the Add Files button the designer already placed in this group.
			explorerBarGroupItem.SubItems.Insert(0, labelItem);
			controlContainerItem = 
				new DevComponents.DotNetBar.ControlContainerItem("OSMasterMapFilesSourceFilesFolderControlContainerItem", "Source Files Folder");
			// This picker has no TextChanged handler and no XPath entry, so its folder is neither
			// saved to the XML nor marks the pane modified; it starts empty, so the first Add
			// Files asks for a folder through the dialog.
			folderPicker = new FolderPicker();
			controlContainerItem.Stretch = true;
			controlContainerItem.Control = folderPicker;
			explorerBarGroupItem.SubItems.Insert(1, controlContainerItem);
		}

		/// <summary>
		/// Adds a label and a text box for each web service value, all hooked to
		/// TextBox_TextChanged, which enables Save and Undo. Each default text is set before its
		/// handler is attached, and LoadWMSInformation replaces these texts from the XML anyway.
		/// </summary>
		private void createWMSExplorerBarControls()
		{
			// Service Information Bar Group
			DevComponents.DotNetBar.ExplorerBarGroupItem explorerBarGroupItem = 
				WMSExplorerBar.Groups["WMSServiceInformationExplorerBarGroupItem"] as DevComponents.DotNetBar.ExplorerBarGroupItem;
			// Service Title
			DevComponents.DotNetBar.LabelItem labelItem = 
				new DevComponents.DotNetBar.LabelItem("WMSServiceInformationServiceTitleLabelItem", "Service Title:");
			labelItem.Stretch = true;
			labelItem.WordWrap = true;
			explorerBarGroupItem.SubItems.Add(labelItem);
			DevComponents.DotNetBar.TextBoxItem textBoxItem = 
				new DevComponents.DotNetBar.TextBoxItem("WMSServiceInformationServiceTitleTextBoxItem", "Service Title");
			textBoxItem.TextBox.Text = @"Synenor / Contoso Partners WMS Server";
			textBoxItem.TextBox.TextChanged += new EventHandler(this.TextBox_TextChanged);
			explorerBarGroupItem.SubItems.Add(textBoxItem);
			// Service Abstract
			labelItem = new DevComponents.DotNetBar.LabelItem("WMSServiceInformationServiceAbstractLabelItem", "Service Abstract:");
			labelItem.Stretch = true;
			labelItem.WordWrap = true;
			explorerBarGroupItem.SubItems.Add(labelItem);
			textBoxItem = 
				new DevComponents.DotNetBar.TextBoxItem("WMSServiceInformationServiceAbstractTextBoxItem", "Service Abstract");
			textBoxItem.TextBox.Text = @"OpenGIS Web Mapping Server";
			textBoxItem.TextBox.TextChanged += new EventHandler(this.TextBox_TextChanged);
			explorerBarGroupItem.SubItems.Add(textBoxItem);
			// Layer Title
			labelItem = new DevComponents.DotNetBar.LabelItem("WMSServiceInformationLayerTitleLabelItem", "Layer Title:");
			labelItem.Stretch = true;
			labelItem.WordWrap = true;
			explorerBarGroupItem.SubItems.Add(labelItem);
			textBoxItem = 
				new DevComponents.DotNetBar.TextBoxItem("WMSServiceInformationLayerTitleTextBoxItem", "Layer Title");
			textBoxItem.TextBox.Text = "Synenor Web Map Server";
			textBoxItem.TextBox.TextChanged += new EventHandler(this.TextBox_TextChanged);
			explorerBarGroupItem.SubItems.Add(textBoxItem);
			// Web Path
			labelItem = new DevComponents.DotNetBar.LabelItem("WMSServiceInformationWebPathLabelItem", "Web Path:");
			labelItem.Stretch = true;
			labelItem.WordWrap = true;
			explorerBarGroupItem.SubItems.Add(labelItem);
			textBoxItem = 
				new DevComponents.DotNetBar.TextBoxItem("WMSServiceInformationWebPathTextBoxItem", "Web Path");
			textBoxItem.TextBox.TextChanged += new EventHandler(this.TextBox_TextChanged);
			explorerBarGroupItem.SubItems.Add(textBoxItem);
			// Mapping Information Bar Group
			explorerBarGroupItem = 
				WMSExplorerBar.Groups["WMSMappingInformationExplorerBarGroupItem"] as DevComponents.DotNetBar.ExplorerBarGroupItem;
			// Crossover Scale
			labelItem = new DevComponents.DotNetBar.LabelItem("WMSMappingInformationCrossoverScaleLabelItem", "Crossover Scale:");
			labelItem.Stretch = true;
			labelItem.WordWrap = true;
			explorerBarGroupItem.SubItems.Add(labelItem);
			textBoxItem = 
				new DevComponents.DotNetBar.TextBoxItem("WMSMappingInformationCrossoverScaleTextBoxItem", "Crossover Scale");
			textBoxItem.TextBox.Text = "1550";
			textBoxItem.TextBox.TextChanged += new EventHandler(this.TextBox_TextChanged);
			explorerBarGroupItem.SubItems.Add(textBoxItem);
			// X Minimum
			labelItem = new DevComponents.DotNetBar.LabelItem("WMSMappingInformationMinXLabelItem", "X Minimum:");
			labelItem.Stretch = true;
			labelItem.WordWrap = true;
			// BeginGroup draws a separator before the extent fields, as it does again before the
			// latitude-longitude fields below.
			labelItem.BeginGroup = true;
			explorerBarGroupItem.SubItems.Add(labelItem);
			textBoxItem = 
				new DevComponents.DotNetBar.TextBoxItem("WMSMappingInformationMinXTextBoxItem", "X Minimum");
			textBoxItem.TextBox.Text = "0";
			textBoxItem.TextBox.TextChanged += new EventHandler(this.TextBox_TextChanged);
			explorerBarGroupItem.SubItems.Add(textBoxItem);
			// Y Minimum
			labelItem = new DevComponents.DotNetBar.LabelItem("WMSMappingInformationMinYLabelItem", "Y Minimum:");
			labelItem.Stretch = true;
			labelItem.WordWrap = true;
			explorerBarGroupItem.SubItems.Add(labelItem);
			textBoxItem = 
				new DevComponents.DotNetBar.TextBoxItem("WMSMappingInformationMinYTextBoxItem", "Y Minimum");
			textBoxItem.TextBox.Text = "0";
			textBoxItem.TextBox.TextChanged += new EventHandler(this.TextBox_TextChanged);
			explorerBarGroupItem.SubItems.Add(textBoxItem);
			// X Maximum
			labelItem = new DevComponents.DotNetBar.LabelItem("WMSMappingInformationMaxXLabelItem", "X Maximum:");
			labelItem.Stretch = true;
			labelItem.WordWrap = true;
			explorerBarGroupItem.SubItems.Add(labelItem);
			textBoxItem = 
				new DevComponents.DotNetBar.TextBoxItem("WMSMappingInformationMaxXTextBoxItem", "X Maximum");
			textBoxItem.TextBox.Text = "700000";
			textBoxItem.TextBox.TextChanged += new EventHandler(this.TextBox_TextChanged);
			explorerBarGroupItem.SubItems.Add(textBoxItem);
			// Y Maximum
			labelItem = new DevComponents.DotNetBar.LabelItem("WMSMappingInformationMaxYLabelItem", "Y Maximum:");
			labelItem.Stretch = true;
			labelItem.WordWrap = true;
			explorerBarGroupItem.SubItems.Add(labelItem);
			textBoxItem = 
				new DevComponents.DotNetBar.TextBoxItem("WMSMappingInformationMaxYTextBoxItem", "Y Maximum");
			textBoxItem.TextBox.Text = "1300000";
			textBoxItem.TextBox.TextChanged += new EventHandler(this.TextBox_TextChanged);
			explorerBarGroupItem.SubItems.Add(textBoxItem);
			// X Minimum (Latitude-Longitude)
			labelItem = new DevComponents.DotNetBar.LabelItem("WMSMappingInformationMinXLatLongLabelItem", "X Minimum (Latitude-Longitude):");
			labelItem.Stretch = true;
			labelItem.WordWrap = true;
			labelItem.BeginGroup = true;
			explorerBarGroupItem.SubItems.Add(labelItem);
			textBoxItem = 
				new DevComponents.DotNetBar.TextBoxItem("WMSMappingInformationMinXLatLongTextBoxItem", "X Minimum (Latitude-Longitude)");
			textBoxItem.TextBox.Text = "-7.55729291600491";
			textBoxItem.TextBox.TextChanged += new EventHandler(this.TextBox_TextChanged);
			explorerBarGroupItem.SubItems.Add(textBoxItem);
			// Y Minimum (Latitude-Longitude)
			labelItem = new DevComponents.DotNetBar.LabelItem("WMSMappingInformationMinYLatLongLabelItem", "Y Minimum (Latitude-Longitude):");
			labelItem.Stretch = true;
			labelItem.WordWrap = true;
			explorerBarGroupItem.SubItems.Add(labelItem);
			textBoxItem = 
				new DevComponents.DotNetBar.TextBoxItem("WMSMappingInformationMinYLatLongTextBoxItem", "Y Minimum (Latitude-Longitude)");
			textBoxItem.TextBox.Text = "49.7667309506594";
			textBoxItem.TextBox.TextChanged += new EventHandler(this.TextBox_TextChanged);
			explorerBarGroupItem.SubItems.Add(textBoxItem);
			// X Maximum (Latitude-Longitude)
			labelItem = new DevComponents.DotNetBar.LabelItem("WMSMappingInformationMaxXLatLongLabelItem", "X Maximum (Latitude-Longitude):");
			labelItem.Stretch = true;
			labelItem.WordWrap = true;
			explorerBarGroupItem.SubItems.Add(labelItem);
			textBoxItem = 
				new DevComponents.DotNetBar.TextBoxItem("WMSMappingInformationMaxXLatLongTextBoxItem", "X Maximum (Latitude-Longitude)");
			textBoxItem.TextBox.Text = "3.63222271266477";
			textBoxItem.TextBox.TextChanged += new EventHandler(this.TextBox_TextChanged);
			explorerBarGroupItem.SubItems.Add(textBoxItem);
			// Y Maximum (Latitude-Longitude)
			labelItem = new DevComponents.DotNetBar.LabelItem("WMSMappingInformationMaxYLatLongLabelItem", "Y Maximum (Latitude-Longitude):");
			labelItem.Stretch = true;
			labelItem.WordWrap = true;
			explorerBarGroupItem.SubItems.Add(labelItem);
			textBoxItem = 
				new DevComponents.DotNetBar.TextBoxItem("WMSMappingInformationMaxYLatLongTextBoxItem", "Y Maximum (Latitude-Longitude)");
			textBoxItem.TextBox.Text = "61.4647348717345";
			textBoxItem.TextBox.TextChanged += new EventHandler(this.TextBox_TextChanged);
			explorerBarGroupItem.SubItems.Add(textBoxItem);
		}

		/// <summary>
		/// Builds the viewer pane: a server location combo seeded with one entry, and centre X,
		/// centre Y and width boxes that ViewerMapInformationGoButtonItem_Click parses and
		/// MainForm_ViewerNavigated fills. None of these items is tied to the XML file.
		/// </summary>
		private void createViewerExplorerBarControls()
		{
			// Connection Bar Group
			DevComponents.DotNetBar.ExplorerBarGroupItem explorerBarGroupItem = 
				ViewerExplorerBar.Groups["ViewerConnectionExplorerBarGroupItem"] as DevComponents.DotNetBar.ExplorerBarGroupItem;
			// Server Location
			DevComponents.DotNetBar.LabelItem labelItem = 
				new DevComponents.DotNetBar.LabelItem("ViewerConnectionServerUrlLabelItem", "Server Location:");
			labelItem.Stretch = true;
			labelItem.WordWrap = true;
			explorerBarGroupItem.SubItems.Add(labelItem);
			DevComponents.DotNetBar.ComboBoxItem comboBoxItem = 
				new DevComponents.DotNetBar.ComboBoxItem("ViewerConnectionServerUrlComboBoxItem", "Server Location");
			// Editable so another server address can be typed; MainForm_ViewerNavigate and the Go
			// handler read the combo's text, not its selected item.
			comboBoxItem.DropDownStyle = ComboBoxStyle.DropDown;
			comboBoxItem.Items.Add(@"http://localhost/FasterMap/FasterMapWMS.srf");
			comboBoxItem.SelectedIndex = 0;
			explorerBarGroupItem.SubItems.Add(comboBoxItem);
			// Map Information Bar Group
			explorerBarGroupItem = 
				ViewerExplorerBar.Groups["ViewerMapInformationExplorerBarGroupItem"] as DevComponents.DotNetBar.ExplorerBarGroupItem;
			// X
			labelItem = new DevComponents.DotNetBar.LabelItem("ViewerMapInformationXLabelItem", "Centre X:");
			labelItem.Stretch = true;
			labelItem.WordWrap = true;
			// Inserted at indexes 0 to 5 so the three label and box pairs come before the Go
			// button the designer placed in this group.
			explorerBarGroupItem.SubItems.Insert(0, labelItem);
			DevComponents.DotNetBar.TextBoxItem textBoxItem = 
				new DevComponents.DotNetBar.TextBoxItem("ViewerMapInformationXTextBoxItem", "Centre X");
			explorerBarGroupItem.SubItems.Insert(1, textBoxItem);
			// Y
			labelItem = new DevComponents.DotNetBar.LabelItem("ViewerMapInformationYLabelItem", "Centre Y:");
			labelItem.Stretch = true;
			labelItem.WordWrap = true;
			explorerBarGroupItem.SubItems.Insert(2, labelItem);
			textBoxItem = 
				new DevComponents.DotNetBar.TextBoxItem("ViewerMapInformationYTextBoxItem", "Centre Y");
			explorerBarGroupItem.SubItems.Insert(3, textBoxItem);
			// Width
			labelItem = new DevComponents.DotNetBar.LabelItem("ViewerMapInformationWidthLabelItem", "Width:");
			labelItem.Stretch = true;
			labelItem.WordWrap = true;
			explorerBarGroupItem.SubItems.Insert(4, labelItem);
			textBoxItem = 
				new DevComponents.DotNetBar.TextBoxItem("ViewerMapInformationWidthTextBoxItem", "Width");
			explorerBarGroupItem.SubItems.Insert(5, textBoxItem);
		}

		/// <summary>
		/// Resolves the three paths, then builds the items, loads both panes and hooks the viewer
		/// events, in that order: the loaders need configFile and the named items, and HookEvents
		/// needs the parent form.
		/// </summary>
		private void ConfigurationPanel_Load(object sender, System.EventArgs e)
		{
			Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\" +
				"Synenor\\FasterMap" + "\\1.0" + "\\InstallerMisc");
			// A non-empty app setting wins; otherwise the path is built from a registry value.
			string configFileAppSetting = System.Configuration.ConfigurationSettings.AppSettings["ConfigFileName"];
			if (configFileAppSetting != null && configFileAppSetting.Length > 0) 
				configFile = configFileAppSetting;
			else
			{
				string localDefaultAppCommonAppDataFolder = registryKey.GetValue("APP_COMMONAPPDATA_FOLDER").ToString();
				// The registry value is joined directly to the relative part, so it must already
				// end with a directory separator for the result to end in \Config\Config.xml.
				configFile = localDefaultAppCommonAppDataFolder + @"Config\Config.xml";
			}
			string schemaFileAppSetting = System.Configuration.ConfigurationSettings.AppSettings["SchemaFileName"];
			if (schemaFileAppSetting != null && schemaFileAppSetting.Length > 0) 
				schemaFile = schemaFileAppSetting;
			else
			{
				string localDefaultInstallWingsFolder = registryKey.GetValue("WINGSAPP_FOLDER").ToString();
				schemaFile = localDefaultInstallWingsFolder + @"SCHEMAS\OSDNFFeatures.xsd";
			}
			string scriptsFolderAppSetting = System.Configuration.ConfigurationSettings.AppSettings["ScriptsFolderPath"];
			if (scriptsFolderAppSetting != null && scriptsFolderAppSetting.Length > 0) 
				scriptsFolder = scriptsFolderAppSetting;
			else
			{
				string localDefaultTargetDirFolder = registryKey.GetValue("TARGETDIR").ToString();
				scriptsFolder = localDefaultTargetDirFolder + @"InstConf\Script";
			}
			// The key is read only when an app setting is empty, so it may be missing.
			if (registryKey != null) registryKey.Close();
			createOSMasterMapExplorerBarControls();
			createWMSExplorerBarControls();
			createViewerExplorerBarControls();
			// Must follow the create methods, because the loaders find their items by name and
			// would get null before the items exist.
			LoadOSMasterMapInformation();
			LoadWMSInformation();
			HookEvents();
		}

		/// <summary>
		/// Both casts assume ParentForm is a MainForm; the handlers let this panel supply the
		/// server URL before the viewer navigates and show the resulting bounding box afterwards.
		/// </summary>
		private void HookEvents()
		{
			(ParentForm as MainForm).ViewerNavigate += new WMSViewer.WMSViewerEventHandler(MainForm_ViewerNavigate);
			(ParentForm as MainForm).ViewerNavigated += new WMSViewer.WMSViewerEventHandler(MainForm_ViewerNavigated);
		}

		/// <summary>
		/// Builds a fresh utility for each Add Files run with the resolved schema path, and routes
		/// all its progress, skip and error events to this panel's handlers, which update the
		/// shared counters.
		/// </summary>
		private OSMasterMapSystemUtility createOSMasterMapSystemUtility()
		{
			var osmmutil = new OSMasterMapSystemUtility();
			osmmutil.Schema = schemaFile;
			osmmutil.ProcessFile += new OSMasterMapSystemUtility.OSMasterMapSystemEventHandler(osmmutil_ProcessFile);
			osmmutil.ProcessedFile += new OSMasterMapSystemUtility.OSMasterMapSystemEventHandler(osmmutil_ProcessedFile);
			osmmutil.GenerateGZPFile += new OSMasterMapSystemUtility.OSMasterMapSystemEventHandler(osmmutil_GenerateGZPFile);
			osmmutil.RegisterGZPFile += new OSMasterMapSystemUtility.OSMasterMapSystemEventHandler(osmmutil_RegisterGZPFile);
			osmmutil.SkipGenerateGZPFile += new OSMasterMapSystemUtility.OSMasterMapSystemEventHandler(osmmutil_SkipGenerateGZPFile);
			osmmutil.SkipRegisterGZPFile += new OSMasterMapSystemUtility.OSMasterMapSystemEventHandler(osmmutil_SkipRegisterGZPFile);
			osmmutil.Error += new MessageEventHandler(osmmutil_Error);
			return osmmutil;
		}

		/// <summary>
		/// Runs an add: check hash bits, save pending edits, make sure the lookup and cache files
		/// are in place, pick the source folder, count the .gz files, confirm with the user, then
		/// pass each folder's files to the utility. Every early return still goes through the outer
		/// finally, which resets progress, clears the status and restores the cursor.
		/// </summary>
		private void OSMasterMapFilesAddFilesButtonItem_Click(object sender, System.EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				int hashBits = 0;
				try
				{
					// Parsed before anything is saved or copied, so a bad hash bits value stops
					// the run with no side effects.
					hashBits = GetHashBits();
				}
				catch (Exception exception)
				{
					string message = string.Format("Unable to use the value for Hash Bits. {0}", exception.Message);
					OnError(new MessageEventArgs(message));
					MessageBox.Show(message, "Add Files", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				// Pending edits are written first so the folders and hash bits the run uses match
				// the XML file and the script that works from it.
				if (OsMasterMapInformationModified)
					SaveOSMasterMapInformation();
				try
				{
					ensureRequiredFilesExist();
				}
				catch (Exception exception)
				{
					string message = string.Format("Unable to Add Files. {0}", exception.Message);
					OnError(new MessageEventArgs(message));
					MessageBox.Show(message, "Add Files", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				OSMasterMapSystemUtility osmmutil = createOSMasterMapSystemUtility();
				string selectedPath = GetSourceFilesFolder();
				DialogResult dialogResult;
				// An empty picker means no folder has been chosen yet; the dialog's choice is
				// stored back in the picker so later runs reuse it without asking. Cancelling the
				// dialog ends the run.
				if (selectedPath == null || selectedPath.Length == 0)
				{
					dialogResult = folderBrowserDialog.ShowDialog();
					if (dialogResult != DialogResult.OK)
						return;
					selectedPath = folderBrowserDialog.SelectedPath;
					SetSourceFilesFolder(selectedPath);
				}
				// m_Directories is walked twice, once to count and once to process; in each listed
				// folder only files matching *.gz directly inside it are taken.
				RecurseDirectories directories = new RecurseDirectories(selectedPath);
				totalFileCount = 0;
				foreach (string directory in directories.m_Directories)
				{
					string[] fileNames = System.IO.Directory.GetFiles(directory, "*.gz");
					totalFileCount += fileNames.Length;
				}
				// With no files the run stops before the confirmation, so the progress maximum
				// totalFileCount * totalTaskCount is never zero while files are processed.
				if (totalFileCount == 0)
				{
					string message = string.Format(@"Unable to Add Files. There are no OS MasterMap files in the folder ""{0}"" and its subfolders.", selectedPath);
					OnError(new MessageEventArgs(message));
					MessageBox.Show(message, "Add Files", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				string totalFileCountString;
				// Chooses singular or plural wording: a count of 1 gives "There is 1 ...", a count
				// of 5 gives "There are 5 ...".
				if (totalFileCount == 1)
					totalFileCountString = "There is 1 OS MasterMap file";
				else
					totalFileCountString = string.Format("There are {0} OS MasterMap files", totalFileCount);
				dialogResult = MessageBox.Show(string.Format("Ready to Add Files.\r\n" +
					"{0} in the folder \"{1}\" and its subfolders.\r\n" +
					"Click OK to begin processing, or Cancel to choose another folder.", totalFileCountString, selectedPath), 
					"Add Files", MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
				if (dialogResult != DialogResult.OK)
					return;
				// Counters are reset here, after confirmation, because the osmmutil handlers
				// advance them while AddFiles runs: each ProcessFile moves to the next file, and
				// each generate, register or skip event moves one task on. totalTaskCount of 3
				// sets how many task steps each file gets on the progress bar.
				currentFileCount = 0;
				currentTaskCount = 0;
				totalTaskCount = 3;
				totalFileErrorCount = 0;
				foreach (string directory in directories.m_Directories)
				{
					string[] filenames = System.IO.Directory.GetFiles(directory, "*.gz");
					// Called once per folder with that folder's file list; the output folders are
					// read from the pane again for each call.
					osmmutil.AddFiles(filenames, GetGZPFolder(), true, false, false, hashBits, GetIndexFolder());
				}
				// Reported once per run through the Error event, counting files that had errors
				// rather than individual errors.
				if (totalFileErrorCount > 0)
				{
					string message;
					if (totalFileErrorCount == 1)
						message = "An error occurred processing 1 file.";
					else
						message = string.Format("Errors occurred processing {0} files.", totalFileErrorCount);
					OnError(new MessageEventArgs(message));
				}
			}
			finally
			{
				// Setting both counters to -1 makes updateProgress pass the value (-1 - 1) *
				// totalTaskCount - 1, e.g. -7 when totalTaskCount is 3, as the end-of-run value
				// sent to MainForm.
				currentFileCount = currentTaskCount = -1;
				updateProgress();
				updateStatus(string.Empty);
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Appends the platform separator when missing, e.g. C:\data becomes C:\data\; null and
		/// empty strings come back unchanged.
		/// </summary>
		private string ensureTrailingDirectorySeparator(string path)
		{
			if (path != null && path.Length > 0)
				if (path[path.Length - 1] != System.IO.Path.DirectorySeparatorChar)
					path += System.IO.Path.DirectorySeparatorChar;
			return path;
		}

		/// <summary>
		/// Prepares the index folder before indexing: copies the type lookup file in from the
		/// installation's InstConf\Copy folder when absent, and copies in or deletes the cache file
		/// to match the Use Index Cache box. Throws with a repair hint when a needed source file is
		/// missing, which the Add Files handler shows before stopping.
		/// </summary>
		private void ensureRequiredFilesExist()
		{
			Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\" +
				"Synenor\\FasterMap" + "\\1.0" + "\\InstallerMisc");
			// TARGETDIR gets a trailing separator before the relative part is appended, so the
			// registry value may end with or without one.
			string copyFolder = ensureTrailingDirectorySeparator(registryKey.GetValue("TARGETDIR",
				@"C:\Program Files\Synenor\FasterMap\1.0\").ToString()) + @"InstConf\Copy\";
			registryKey.Close();
			string indexFolder = ensureTrailingDirectorySeparator(GetIndexFolder());
			string typeLookUpFilePath = indexFolder + typeLookUpFileName;
			// An existing lookup file is left as it is; only a missing one is copied.
			if (System.IO.File.Exists(typeLookUpFilePath) == false)
			{
				string sourceTypeLookUpFilePath = copyFolder + typeLookUpFileName;
				if (System.IO.File.Exists(sourceTypeLookUpFilePath) == true)
					System.IO.File.Copy(sourceTypeLookUpFilePath, typeLookUpFilePath);
				else
					throw new Exception(string.Format(@"The required file {0} is not in ""{1}"". Repair the FasterMap " + 
						"installation by locating the required file on the installation disk and copying it to " + 
						"the above named folder.", typeLookUpFileName, copyFolder));
			}
			string cacheFilePath = indexFolder + cacheFileName;
			bool useIndexCache = getUseIndexCache();
			bool cacheFileExists = System.IO.File.Exists(cacheFilePath);
			// Three cases: box ticked and file missing, copy it in or throw; box cleared and file
			// present, delete it; any other combination changes nothing.
			if (useIndexCache == true && cacheFileExists == false)
			{
				string sourceCacheFilePath = copyFolder + cacheFileName;
				if (System.IO.File.Exists(sourceCacheFilePath) == true)
					System.IO.File.Copy(sourceCacheFilePath, cacheFilePath);
				else
					throw new Exception(string.Format(@"The required file {0} is not in ""{1}"". Uncheck the " +
						@"""Use Index Cache"" option, or repair the FasterMap installation by locating the " +
						@"required file on the installation disk and copying it to the above named folder.", 
						cacheFileName, copyFolder));
			}
			else if (useIndexCache == false)
			{
				if (cacheFileExists == true)
					System.IO.File.Delete(cacheFilePath);
			}
		}

		/// <summary>
		/// Reads the check box that createOSMasterMapExplorerBarControls wrapped in a
		/// ControlContainerItem.
		/// </summary>
		private bool getUseIndexCache()
		{
			DevComponents.DotNetBar.ControlContainerItem controlContainerItem = 
				OSMasterMapExplorerBar.GetItem("OSMasterMapIndexUseIndexCacheControlContainerItem") as 
				DevComponents.DotNetBar.ControlContainerItem;
			CheckBox checkBox = (CheckBox) controlContainerItem.Control;
			return checkBox.Checked;
		}

		/// <summary>
		/// Parses the combo's text, not its selected item, so a typed value such as "26" is
		/// accepted and non-numeric text throws FormatException, which the Add Files handler
		/// reports.
		/// </summary>
		private int GetHashBits()
		{
			DevComponents.DotNetBar.ComboBoxItem comoboBoxItem = 
				OSMasterMapExplorerBar.GetItem("OSMasterMapIndexHashBitsComboBoxItem") as 
				DevComponents.DotNetBar.ComboBoxItem;
			return int.Parse(comoboBoxItem.ComboBoxEx.Text);
		}

		/// <summary>
		/// Returns the index folder picker's text; if the item or its control cannot be found, the
		/// resulting exception is caught and a fixed folder at the root of the system drive is
		/// returned instead.
		/// </summary>
		private string GetIndexFolder()
		{
			DevComponents.DotNetBar.ControlContainerItem controlContainerItem = 
				OSMasterMapExplorerBar.GetItem("OSMasterMapFoldersIndexFilesFolderControlContainerItem") as 
				DevComponents.DotNetBar.ControlContainerItem;
			try
			{
				FolderPicker folderPicker = controlContainerItem.Control as FolderPicker;
				return folderPicker.Editor.Text;
			}
			catch 
			{
				return System.IO.Path.GetPathRoot(Environment.SystemDirectory) + @"fastermap\";
			}
		}

		/// <summary>
		/// Same lookup and fallback as GetIndexFolder, for the indexable files folder passed to
		/// AddFiles.
		/// </summary>
		private string GetGZPFolder()
		{
			DevComponents.DotNetBar.ControlContainerItem controlContainerItem = 
				OSMasterMapExplorerBar.GetItem("OSMasterMapFoldersProcessedFilesFolderControlContainerItem") as 
				DevComponents.DotNetBar.ControlContainerItem;
			try
			{
				FolderPicker folderPicker = controlContainerItem.Control as FolderPicker;
				return folderPicker.Editor.Text;
			}
			catch 
			{
				return System.IO.Path.GetPathRoot(Environment.SystemDirectory) + @"fastermap\";
			}
		}

		/// <summary>
		/// Same pattern for the source folder; an empty text is returned as is, which the Add Files
		/// handler takes as the cue to ask for a folder.
		/// </summary>
		private string GetSourceFilesFolder()
		{
			DevComponents.DotNetBar.ControlContainerItem controlContainerItem = 
				OSMasterMapExplorerBar.GetItem("OSMasterMapFilesSourceFilesFolderControlContainerItem") as 
				DevComponents.DotNetBar.ControlContainerItem;
			try
			{
				FolderPicker folderPicker = controlContainerItem.Control as FolderPicker;
				return folderPicker.Editor.Text;
			}
			catch 
			{
				return System.IO.Path.GetPathRoot(Environment.SystemDirectory) + @"fastermap\";
			}
		}

		/// <summary>
		/// Writes the chosen folder into the source picker; a missing item is ignored.
		/// </summary>
		private void SetSourceFilesFolder(string value)
		{
			DevComponents.DotNetBar.ControlContainerItem controlContainerItem = 
				OSMasterMapExplorerBar.GetItem("OSMasterMapFilesSourceFilesFolderControlContainerItem") as 
				DevComponents.DotNetBar.ControlContainerItem;
			try
			{
				FolderPicker folderPicker = controlContainerItem.Control as FolderPicker;
				folderPicker.Editor.Text = value;
			}
			catch 
			{
			}
		}

		/// <summary>
		/// This and the MainForm calls below cast ParentForm directly, so the panel must be hosted
		/// on a MainForm.
		/// </summary>
		private void updateMessage(string message)
		{
			((MainForm) ParentForm).HandleMessage(this, new MessageEventArgs(message));
		}

		/// <summary>
		/// Overall progress across all files and tasks, with maximum totalFileCount *
		/// totalTaskCount and value (currentFileCount - 1) * totalTaskCount + currentTaskCount.
		/// With 4 files and 3 tasks, the second file after one task gives 1 * 3 + 1 = 4 of 12.
		/// </summary>
		private void updateProgress()
		{
			((MainForm) ParentForm).UpdateProgress(0, totalFileCount * totalTaskCount, (currentFileCount - 1) * totalTaskCount + currentTaskCount);
		}

		/// <summary>
		/// Percentage form used by the load and save loops, with a fixed range of 0 to 100.
		/// </summary>
		private void updateProgress(int percentDone)
		{
			((MainForm) ParentForm).UpdateProgress(0, 100, percentDone);
		}

		private void updateStatus(string message)
		{
			((MainForm) ParentForm).UpdateStatus(message);
		}

		/// <summary>
		/// Produces, for example, "file 2 of 4: name.gz" when currentFileCount is 2 and
		/// totalFileCount is 4.
		/// </summary>
		private string getStatusString(string fileName)
		{
			return string.Format("file {0} of {1}: {2}", currentFileCount, totalFileCount, fileName);
		}

		/// <summary>
		/// The first error of a file raises totalFileErrorCount; later errors for the same file
		/// only raise currentFileErrorCount, so a file with three errors counts once.
		/// </summary>
		private void osmmutil_Error(object sender, MessageEventArgs e)
		{
			if (currentFileErrorCount == 0)
				totalFileErrorCount++;
			currentFileErrorCount++;
		}

		/// <summary>
		/// Marks the start of a file: moves to the next file number and resets the per-file task
		/// and error counts, so it has to arrive before that file's task and error events. The log
		/// line gets the full path, the status line only the file name.
		/// </summary>
		private void osmmutil_ProcessFile(object sender, OSMasterMapSystemEventArgs e)
		{
			currentFileCount++;
			currentTaskCount = 0;
			currentFileErrorCount = 0;
			updateMessage("Processing " + getStatusString(e.FileName));
			updateStatus("Processing " + getStatusString(System.IO.Path.GetFileName(e.FileName)));
			updateProgress();
		}

		private void osmmutil_ProcessedFile(object sender, OSMasterMapSystemEventArgs e)
		{
			updateMessage(string.Format("Processed {0}", getStatusString(e.FileName)));
		}

		/// <summary>
		/// One task step; the generate, register and two skip handlers each advance
		/// currentTaskCount by one before redrawing progress.
		/// </summary>
		private void osmmutil_GenerateGZPFile(object sender, OSMasterMapSystemEventArgs e)
		{
			currentTaskCount++;
			string fileName = System.IO.Path.GetFileName(e.FileName);
			updateMessage("\tRegenerating " + fileName);
			updateStatus("Regenerating " + getStatusString(fileName));
			updateProgress();
		}

		private void osmmutil_RegisterGZPFile(object sender, OSMasterMapSystemEventArgs e)
		{
			currentTaskCount++;
			string fileName = System.IO.Path.GetFileName(e.FileName);
			updateMessage("\tIndexing " + fileName);
			updateStatus("Indexing " + getStatusString(fileName));
			updateProgress();
		}

		/// <summary>
		/// Appends the utility's reason when it gives a non-empty one, producing lines such as
		/// "Skipped regenerating a.gz: reason".
		/// </summary>
		private void osmmutil_SkipGenerateGZPFile(object sender, OSMasterMapSystemEventArgs e)
		{
			currentTaskCount++;
			string message = "\tSkipped regenerating " + System.IO.Path.GetFileName(e.FileName);
			if (e.Message != null && e.Message.Length > 0) message += ": " + e.Message;
			updateMessage(message);
			updateProgress();
		}

		private void osmmutil_SkipRegisterGZPFile(object sender, OSMasterMapSystemEventArgs e)
		{
			currentTaskCount++;
			string message = "\tSkipped indexing " + System.IO.Path.GetFileName(e.FileName);
			if (e.Message != null && e.Message.Length > 0) message += ": " + e.Message;
			updateMessage(message);
			updateProgress();
		}

		/// <summary>
		/// Save and Undo are enabled and disabled as a pair.
		/// </summary>
		protected void EnableSaveOSMasterMapInformation(bool value)
		{
			if (value)
			{
				SaveOSMasterMapInformationButtonItem.Enabled = true;
				UndoOSMasterMapInformationButtonItem.Enabled = true;
			}
			else
			{
				SaveOSMasterMapInformationButtonItem.Enabled = false;
				UndoOSMasterMapInformationButtonItem.Enabled = false;
			}
		}

		protected void EnableSaveWMSInformation(bool value)
		{
			if (value)
			{
				SaveWMSInformationButtonItem.Enabled = true;
				UndoWMSInformationButtonItem.Enabled = true;
			}
			else
			{
				SaveWMSInformationButtonItem.Enabled = false;
				UndoWMSInformationButtonItem.Enabled = false;
			}
		}

		private void SaveWMSInformationButtonItem_Click(object sender, System.EventArgs e)
		{
			SaveWMSInformation();
		}

		/// <summary>
		/// Saves the just-loaded, still unchanged document under the first free name of the form
		/// configFile.0.bak.xml, configFile.1.bak.xml and so on, so every save leaves a copy of the
		/// previous contents. The post-increment means 0 is the first suffix tried.
		/// </summary>
		private void createConfigFileBackup(XmlDocument document)
		{
			string configFileBackupFile;
			int i = 0;
			do
			{
				configFileBackupFile = configFile + '.' + i++ + ".bak.xml";
			} while (System.IO.File.Exists(configFileBackupFile));
			document.Save(configFileBackupFile);
		}

		/// <summary>
		/// Once the type lookup file exists in the index folder, the hash bits label is greyed, the
		/// combo disabled, and the cache box set from the cache file's presence. When the file is
		/// missing nothing changes, so the combo stays editable.
		/// </summary>
		protected void CheckOSMasterMapIndexSetting()
		{
			string indexFolder = ensureTrailingDirectorySeparator(GetIndexFolder());
			string typeLookUpFilePath = indexFolder + typeLookUpFileName;
			if (System.IO.File.Exists(typeLookUpFilePath) == true)
			{
				LabelItem hashBitsLabelItem = OSMasterMapExplorerBar.GetItem("OSMasterMapIndexHashBitsLabelItem") as LabelItem;
				hashBitsLabelItem.ForeColor = SystemColors.GrayText;
				DevComponents.DotNetBar.ComboBoxItem hashBitsComboBoxItem = 
					OSMasterMapExplorerBar.GetItem("OSMasterMapIndexHashBitsComboBoxItem") as DevComponents.DotNetBar.ComboBoxItem;
				hashBitsComboBoxItem.Enabled = false;
				CheckOSMasterMapUseIndexCacheSetting();
			}
		}

		/// <summary>
		/// Ticks the box exactly when the cache file is present in the index folder.
		/// </summary>
		protected void CheckOSMasterMapUseIndexCacheSetting()
		{
			DevComponents.DotNetBar.ControlContainerItem useIndexCacheControlContainerItem = 
				OSMasterMapExplorerBar.GetItem("OSMasterMapIndexUseIndexCacheControlContainerItem") as 
				DevComponents.DotNetBar.ControlContainerItem;
			CheckBox useIndexCacheCheckBox = (CheckBox) useIndexCacheControlContainerItem.Control;
			string indexFolder = ensureTrailingDirectorySeparator(GetIndexFolder());
			string cacheFilePath = indexFolder + cacheFileName;
			if (System.IO.File.Exists(cacheFilePath) == true)
				useIndexCacheCheckBox.Checked = true;
			else
				useIndexCacheCheckBox.Checked = false;
		}

		/// <summary>
		/// Reads the XML file and copies each node's text into the item paired with it, moving
		/// progress to 100 * (i + 1) / 3, i.e. 33, 66 and 100 with integer division. Also serves as
		/// Undo for this pane.
		/// </summary>
		protected void LoadOSMasterMapInformation()
		{
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				updateMessage("Loading OS MasterMap information");
				updateStatus("Loading OS MasterMap information");
				XmlDocument document = new XmlDocument();
				document.Load(configFile);
				for (int i = 0; i < osMasterMapNodeXPaths.Length; i++)
				{
					string nodeXPath = osMasterMapNodeXPaths[i];
					string explorerBarItemName = osMasterMapExplorerBarItemNames[i];
					XmlNode node = document.SelectSingleNode(nodeXPath);
					DevComponents.DotNetBar.BaseItem item = OSMasterMapExplorerBar.GetItem(explorerBarItemName);
					if (item is DevComponents.DotNetBar.ComboBoxItem)
					{
						DevComponents.DotNetBar.ComboBoxItem comboBoxItem = (DevComponents.DotNetBar.ComboBoxItem) item;
						comboBoxItem.ComboBoxEx.Text = node.InnerText;
					}
					else if (item is DevComponents.DotNetBar.ControlContainerItem)
					{
						DevComponents.DotNetBar.ControlContainerItem controlContainerItem = (DevComponents.DotNetBar.ControlContainerItem) item;
						if (controlContainerItem.Control is FolderPicker)
						{
							FolderPicker folderPicker = (FolderPicker) controlContainerItem.Control;
							folderPicker.Editor.Text = node.InnerText;
						}
					}
					updateProgress(100 * (i + 1) / osMasterMapNodeXPaths.Length);
				}
				// Runs after the folder texts are set, so it checks the index folder just loaded
				// from the XML.
				CheckOSMasterMapIndexSetting();
				// These resets come after the loop because setting the texts above fires
				// OsMasterMapInformation_TextChanged, which marks the pane as modified.
				EnableSaveOSMasterMapInformation(false);
				updateMessage("Loaded OS MasterMap information");
				OsMasterMapInformationModified = false;
			}
			finally
			{
				updateProgress(0);
				updateStatus(string.Empty);
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Mirror of the load loop: backs up the file, writes each item's text into its node,
		/// saves, and runs the update script. Save and Undo are disabled only when the script
		/// returns 0; on a non-zero code they stay enabled, while the modified flag is cleared
		/// either way.
		/// </summary>
		protected void SaveOSMasterMapInformation()
		{
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				updateMessage("Saving OS MasterMap information");
				updateStatus("Saving OS MasterMap information");
				XmlDocument document = new XmlDocument();
				document.Load(configFile);
				createConfigFileBackup(document);
				for (int i = 0; i < osMasterMapNodeXPaths.Length; i++)
				{
					string nodeXPath = osMasterMapNodeXPaths[i];
					string explorerBarItemName = osMasterMapExplorerBarItemNames[i];
					XmlNode node = document.SelectSingleNode(nodeXPath);
					DevComponents.DotNetBar.BaseItem item = OSMasterMapExplorerBar.GetItem(explorerBarItemName);
					if (item is DevComponents.DotNetBar.ComboBoxItem)
					{
						DevComponents.DotNetBar.ComboBoxItem comboBoxItem = (DevComponents.DotNetBar.ComboBoxItem) item;
						node.InnerText = comboBoxItem.ComboBoxEx.Text;
					}
					else if (item is DevComponents.DotNetBar.ControlContainerItem)
					{
						DevComponents.DotNetBar.ControlContainerItem controlContainerItem = (DevComponents.DotNetBar.ControlContainerItem) item;
						if (controlContainerItem.Control is FolderPicker)
						{
							FolderPicker folderPicker = (FolderPicker) controlContainerItem.Control;
							node.InnerText = folderPicker.Editor.Text;
						}
					}
					updateProgress(100 * (i + 1) / osMasterMapNodeXPaths.Length);
				}
				// Written before the script runs, because the script is given configFile and works
				// from its contents.
				document.Save(configFile);
				updateMessage("\tUpdating OS MasterMap information");
				updateStatus("Updating OS MasterMap information");
				int errorCode = propagateConfigFileChanges();
				if (errorCode == 0)
				{
					EnableSaveOSMasterMapInformation(false);
					updateMessage("\tUpdated OS MasterMap information");
				}
				else
				{
					updateMessage(string.Format("\tFailed to update OS MasterMap information: error code {0}", errorCode));
				}
				updateMessage("Saved OS MasterMap information");
				OsMasterMapInformationModified = false;
			}
			finally
			{
				updateProgress(0);
				updateStatus(string.Empty);
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Same flow as LoadOSMasterMapInformation over the thirteen web service entries; progress
		/// moves as 100 * (i + 1) / 13, e.g. 7 after the first entry. Also serves as Undo for this
		/// pane.
		/// </summary>
		protected void LoadWMSInformation()
		{
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				updateMessage("Loading Web Map Service information");
				updateStatus("Loading Web Map Service information");
				XmlDocument document = new XmlDocument();
				document.Load(configFile);
				for (int i = 0; i < wmsNodeXPaths.Length; i++)
				{
					string nodeXPath = wmsNodeXPaths[i];
					string explorerBarItemName = wmsExplorerBarItemNames[i];
					XmlNode node = document.SelectSingleNode(nodeXPath);
					DevComponents.DotNetBar.TextBoxItem textBoxItem = WMSExplorerBar.GetItem(explorerBarItemName) as DevComponents.DotNetBar.TextBoxItem;
					textBoxItem.TextBox.Text = node.InnerText;
					updateProgress(100 * (i + 1) / wmsNodeXPaths.Length);
				}
				// Comes after the loop, since each text set above fires TextBox_TextChanged and
				// enables the buttons.
				EnableSaveWMSInformation(false);
				updateMessage("Loaded Web Map Service information");
			}
			finally
			{
				updateProgress(0);
				updateStatus(string.Empty);
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Backs up the file, writes each text box into its node, saves, then runs the update
		/// script; the buttons are disabled only on a zero return code.
		/// </summary>
		protected void SaveWMSInformation()
		{
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				updateMessage("Saving Web Map Service information");
				updateStatus("Saving Web Map Service information");
				XmlDocument document = new XmlDocument();
				document.Load(configFile);
				createConfigFileBackup(document);
				for (int i = 0; i < wmsNodeXPaths.Length; i++)
				{
					string nodeXPath = wmsNodeXPaths[i];
					string explorerBarItemName = wmsExplorerBarItemNames[i];
					XmlNode node = document.SelectSingleNode(nodeXPath);
					DevComponents.DotNetBar.TextBoxItem textBoxItem = WMSExplorerBar.GetItem(explorerBarItemName) as DevComponents.DotNetBar.TextBoxItem;
					node.InnerText = textBoxItem.TextBox.Text;
					updateProgress(100 * (i + 1) / wmsNodeXPaths.Length);
				}
				document.Save(configFile);
				updateMessage("\tUpdating Web Map Service information");
				updateStatus("Updating Web Map Service information");
				int errorCode = propagateConfigFileChanges();
				if (errorCode == 0)
				{
					EnableSaveWMSInformation(false);
					updateMessage("\tUpdated Web Map Service information");
				}
				else
				{
					updateMessage(string.Format("\tFailed to update Web Map Service information: error code {0}", errorCode));
				}
				updateMessage("Saved Web Map Service information");
			}
			finally
			{
				updateProgress(0);
				updateStatus(string.Empty);
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Runs minupg.js under cscript through cmd with the config file path as its argument,
		/// waits for it, and returns its exit code. Returns -1 without running anything if either
		/// path contains a double quote, because each path is wrapped in quotes on the command
		/// line.
		/// </summary>
		private int propagateConfigFileChanges()
		{
			IWshRuntimeLibrary.WshShell wshShell = new IWshRuntimeLibrary.WshShellClass();
			string scriptFilePath = scriptsFolder + @"\minupg.js";
			if (scriptFilePath.IndexOf('"') >= 0 || (configFile != null && configFile.IndexOf('"') >= 0))
				return -1;
			string sExec = (@"%systemroot%\system32\cmd.exe /c %systemroot%\system32\cscript.exe " + "\"" + scriptFilePath + "\" \"" + configFile + "\"");
			// Window style 1 shows the console window normally; a true wait flag makes Run block
			// until the script ends and return its exit code.
			object windowStyle = 1;
			object waitFlag = true;
			int retCode = wshShell.Run(sExec, ref windowStyle, ref waitFlag);
			return retCode;
		}

		private void UndoWMSInformationButtonItem_Click(object sender, System.EventArgs e)
		{
			LoadWMSInformation();
		}

		/// <summary>
		/// Any web service text edit enables Save and Undo; this pane keeps no dirty flag.
		/// </summary>
		private void TextBox_TextChanged(object sender, System.EventArgs e)
		{
			EnableSaveWMSInformation(true);
		}

		/// <summary>
		/// Shared handler for the hash bits combo and the two folder pickers on the first pane.
		/// </summary>
		private void OsMasterMapInformation_TextChanged(object sender, System.EventArgs e)
		{
			OsMasterMapInformationModified = true;
			EnableSaveOSMasterMapInformation(true);
		}
		
		/// <summary>
		/// Lets the typed server address replace e.Url before the viewer navigates; an empty combo
		/// leaves the URL as the event arrived.
		/// </summary>
		private void MainForm_ViewerNavigate(object sender, WMSViewerEventArgs e)
		{
			DevComponents.DotNetBar.ComboBoxItem connectionComboBoxItem = 
				ViewerExplorerBar.GetItem("ViewerConnectionServerUrlComboBoxItem") as DevComponents.DotNetBar.ComboBoxItem;
			string connectionString = connectionComboBoxItem.ComboBoxEx.Text;
			if (connectionString != null && connectionString.Length > 0) e.Url = connectionString;
		}

		/// <summary>
		/// Shows the bounding box reported after navigation, so the next Go starts from the current
		/// view; ToString and the Go handler's double.Parse both use the current culture's number
		/// format.
		/// </summary>
		private void MainForm_ViewerNavigated(object sender, WMSViewerEventArgs e)
		{
			DevComponents.DotNetBar.TextBoxItem xTextBoxItem = 
				ViewerExplorerBar.GetItem("ViewerMapInformationXTextBoxItem") as DevComponents.DotNetBar.TextBoxItem;
			xTextBoxItem.TextBox.Text = e.BoundingBox.CenterX.ToString();
			DevComponents.DotNetBar.TextBoxItem yTextBoxItem = 
				ViewerExplorerBar.GetItem("ViewerMapInformationYTextBoxItem") as DevComponents.DotNetBar.TextBoxItem;
			yTextBoxItem.TextBox.Text = e.BoundingBox.CenterY.ToString();
			DevComponents.DotNetBar.TextBoxItem widthTextBoxItem = 
				ViewerExplorerBar.GetItem("ViewerMapInformationWidthTextBoxItem") as DevComponents.DotNetBar.TextBoxItem;
			widthTextBoxItem.TextBox.Text = e.BoundingBox.Width.ToString();
		}

		/// <summary>
		/// Builds navigation arguments from the server combo and the three boxes, then raises this
		/// panel's ViewerNavigate event.
		/// </summary>
		private void ViewerMapInformationGoButtonItem_Click(object sender, System.EventArgs e)
		{
			WMSViewerEventArgs args = new WMSViewerEventArgs();
			DevComponents.DotNetBar.ComboBoxItem connectionComboBoxItem = 
				ViewerExplorerBar.GetItem("ViewerConnectionServerUrlComboBoxItem") as DevComponents.DotNetBar.ComboBoxItem;
			string connectionString = connectionComboBoxItem.ComboBoxEx.Text;
			if (connectionString != null && connectionString.Length > 0) args.Url = connectionString;
			double x;
			double y;
			double width;
			// Holds the last box looked up, so a failed parse puts the focus on the field that
			// could not be read. Any other exception, including one from a ViewerNavigate handler,
			// also focuses the Width box and is reported in the output window.
			DevComponents.DotNetBar.TextBoxItem textBoxItem = null;
			try
			{
				textBoxItem = ViewerExplorerBar.GetItem("ViewerMapInformationXTextBoxItem") as DevComponents.DotNetBar.TextBoxItem;
				x = double.Parse(textBoxItem.TextBox.Text);
				textBoxItem = ViewerExplorerBar.GetItem("ViewerMapInformationYTextBoxItem") as DevComponents.DotNetBar.TextBoxItem;
				y = double.Parse(textBoxItem.TextBox.Text);
				textBoxItem = ViewerExplorerBar.GetItem("ViewerMapInformationWidthTextBoxItem") as DevComponents.DotNetBar.TextBoxItem;
				width = double.Parse(textBoxItem.TextBox.Text);
				args.BoundingBox = new BoundingBox(x, y, width);
				OnViewerNavigate(args);
			}
			catch (Exception exception)
			{
				if (textBoxItem != null) textBoxItem.Focus();
				// A format error is signalled only by the focus move; every other exception also
				// goes out through Error.
				if (!(exception is FormatException)) OnError(new MessageEventArgs(exception.Message));
			}
		}

		private void SaveOSMasterMapInformationButtonItem_Click(object sender, System.EventArgs e)
		{
			SaveOSMasterMapInformation();
		}

		private void UndoOSMasterMapInformationButtonItem_Click(object sender, System.EventArgs e)
		{
			LoadOSMasterMapInformation();
		}

		/// <summary>
		/// Raised for Add Files failures, per-run file error counts, and non-format errors from the
		/// Go handler.
		/// </summary>
		internal event MessageEventHandler Error;

		/// <summary>
		/// Raised by the Go button with the URL and bounding box; separate from the MainForm
		/// ViewerNavigate event this panel subscribes to in HookEvents.
		/// </summary>
		internal event WMSViewer.WMSViewerEventHandler ViewerNavigate;

		// Invokes the Error delegate
		protected internal void OnError(MessageEventArgs e)
		{
			// Does nothing when no handler is attached.
			if (Error != null) Error(this, e);
		}

		// Invokes the ViewerNavigate delegate
		protected internal void OnViewerNavigate(WMSViewerEventArgs e)
		{
			// Same check for ViewerNavigate, so Go with no subscriber only parses the boxes.
			if (ViewerNavigate != null) ViewerNavigate(this, e);
		}
	}
}
