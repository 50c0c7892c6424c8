// Stand-in for the DotNetBar control library (DevComponents.DotNetBar), which is commercial and not
// served. This file holds the items, their collections, styles and enumerations; each item shows
// itself through a plain Windows Forms control. Only the members Orbit calls are here.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
	#region Enumerations

	/// <summary>
	/// The values are the Windows Forms key data, so a key press compares directly.
	/// </summary>
	public enum eShortcut
	{
		/// <summary>
		/// Only these shortcuts exist in this stub; DotNetBar's eShortcut covers many more keys.
		/// </summary>
		F1 = Keys.F1,
		F5 = Keys.F5,
		F6 = Keys.F6,
		F7 = Keys.F7,
		CtrlA = Keys.Control | Keys.A,
		CtrlC = Keys.Control | Keys.C,
		CtrlV = Keys.Control | Keys.V,
		CtrlX = Keys.Control | Keys.X,
		CtrlZ = Keys.Control | Keys.Z,
		Del = Keys.Delete,
		Ins = Keys.Insert
	}

	public enum eBackgroundImagePosition { Stretch, Center, Tile }

	public enum eBorderType { None, SingleLine }

	public enum eButtonStyle { Default, ImageAndText }

	public enum eHotTrackingStyle { Default, Color }

	public enum eDotNetBarStyle { OfficeXP, Office2003, VS2005 }

	public enum eExplorerBarStockStyle { Blue, OliveGreen, Silver }

	public enum eColorSchemePart
	{
		None, BarBackground, BarBackground2, ExplorerBarBackground, ExplorerBarBackground2, ItemHotBackground,
		ItemHotBackground2, ItemHotBorder, ItemHotText, ItemPressedBackground, ItemPressedBackground2, ItemPressedBorder,
		ItemPressedText, ItemText, PanelBackground, PanelBackground2, PanelBorder, PanelText
	}

	#endregion

	#region Styles

	public class ColorEx
	{
		private Color color = Color.Empty;
		private eColorSchemePart colorSchemePart = eColorSchemePart.None;

		public Color Color
		{
			get { return color; }
			set { color = value; }
		}

		public eColorSchemePart ColorSchemePart
		{
			get { return colorSchemePart; }
			set { colorSchemePart = value; }
		}
	}

	/// <summary>
	/// Carries the look of a panel or group; BackColor1, ForeColor and BackgroundImage are applied,
	/// the rest is kept.
	/// </summary>
	public class ItemStyle
	{
		private StringAlignment alignment = StringAlignment.Near;
		private ColorEx backColor1 = new ColorEx();
		private ColorEx backColor2 = new ColorEx();
		private ColorEx borderColor = new ColorEx();
		private ColorEx foreColor = new ColorEx();
		private Image backgroundImage;
		private eBackgroundImagePosition backgroundImagePosition;
		private eBorderType border;
		private int gradientAngle;
		private int marginLeft;
		private Font font;

		public StringAlignment Alignment
		{
			get { return alignment; }
			set { alignment = value; }
		}

		public ColorEx BackColor1
		{
			get { return backColor1; }
		}

		public ColorEx BackColor2
		{
			get { return backColor2; }
		}

		public ColorEx BorderColor
		{
			get { return borderColor; }
		}

		public ColorEx ForeColor
		{
			get { return foreColor; }
		}

		public Image BackgroundImage
		{
			get { return backgroundImage; }
			set { backgroundImage = value; }
		}

		public eBackgroundImagePosition BackgroundImagePosition
		{
			get { return backgroundImagePosition; }
			set { backgroundImagePosition = value; }
		}

		public eBorderType Border
		{
			get { return border; }
			set { border = value; }
		}

		public int GradientAngle
		{
			get { return gradientAngle; }
			set { gradientAngle = value; }
		}

		public int MarginLeft
		{
			get { return marginLeft; }
			set { marginLeft = value; }
		}

		public Font Font
		{
			get { return font; }
			set { font = value; }
		}
	}

	#endregion

	/// <summary>
	/// An ordered list of items that tells its owner when it changes, and finds items by name.
	/// </summary>
	public class SubItemsCollection : CollectionBase
	{
		internal event EventHandler Changed;

		public BaseItem this[int index]
		{
			get { return (BaseItem)List[index]; }
		}

		public BaseItem this[string name]
		{
			get
			{
				foreach (BaseItem item in List)
				{
					if (item.Name == name)
					{
						return item;
					}
				}
				return null;
			}
		}

		public int Add(BaseItem item)
		{
			return List.Add(item);
		}

		public void Insert(int index, BaseItem item)
		{
			List.Insert(index, item);
		}

		public void AddRange(BaseItem[] items)
		{
			foreach (BaseItem item in items)
			{
				List.Add(item);
			}
		}

		protected override void OnInsertComplete(int index, object value)
		{
			if (Changed != null) Changed(this, EventArgs.Empty);
		}

		/// <summary>
		/// Depth first, the items of this list and of their sub-items.
		/// </summary>
		internal BaseItem Find(string name)
		{
			foreach (BaseItem item in List)
			{
				if (item.Name == name)
				{
					return item;
				}
				BaseItem found = item.SubItems.Find(name);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}
	}

	/// <summary>
	/// The base of every item. Text, Enabled and ForeColor show at once on the item's control.
	/// </summary>
	public class BaseItem
	{
		private static ToolTip toolTip = new ToolTip();
		private string name = "";
		private string text = "";
		private string tooltip = "";
		private bool enabled = true;
		private bool beginGroup;
		private bool stretch;
		private bool displayed;
		private Color foreColor = Color.Empty;
		private Cursor cursor;
		private SubItemsCollection subItems = new SubItemsCollection();
		private Control view;

		public event EventHandler Click;

		public BaseItem()
		{
		}

		public BaseItem(string name, string text)
		{
			this.name = name;
			this.text = text;
		}

		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		public string Text
		{
			get { return text; }
			set
			{
				text = value;
				UpdateView();
			}
		}

		public bool Enabled
		{
			get { return enabled; }
			set
			{
				enabled = value;
				UpdateView();
			}
		}

		public Color ForeColor
		{
			get { return foreColor; }
			set
			{
				foreColor = value;
				UpdateView();
			}
		}

		/// <summary>
		/// The tip is attached only when View is first made, so setting Tooltip afterwards changes
		/// nothing shown. In DotNetBar the new tip appears.
		/// </summary>
		public string Tooltip
		{
			get { return tooltip; }
			set { tooltip = value; }
		}

		public bool BeginGroup
		{
			get { return beginGroup; }
			set { beginGroup = value; }
		}

		public bool Stretch
		{
			get { return stretch; }
			set { stretch = value; }
		}

		public bool Displayed
		{
			get { return displayed; }
			set { displayed = value; }
		}

		public Cursor Cursor
		{
			get { return cursor; }
			set { cursor = value; }
		}

		public SubItemsCollection SubItems
		{
			get { return subItems; }
		}

		/// <summary>
		/// The control that shows this item, made on first use.
		/// </summary>
		internal Control View
		{
			get
			{
				if (view == null)
				{
					view = CreateView();
					if (cursor != null) view.Cursor = cursor;
					if (tooltip.Length > 0) toolTip.SetToolTip(view, tooltip);
					UpdateView();
				}
				return view;
			}
		}

		protected virtual Control CreateView()
		{
			Label label = new Label();
			label.AutoSize = true;
			return label;
		}

		/// <summary>
		/// Controls that edit their own text (text and combo boxes) keep it.
		/// </summary>
		protected virtual bool ShowsText
		{
			get { return true; }
		}

		protected void UpdateView()
		{
			if (view == null)
			{
				return;
			}
			if (ShowsText) view.Text = text;
			view.Enabled = enabled;
			if (!foreColor.IsEmpty) view.ForeColor = foreColor;
			view.Invalidate();
			view.Update();
		}

		/// <summary>
		/// Puts the image numbered by the item into its control when the list holds that image.
		/// </summary>
		internal virtual void ApplyImages(ImageList images)
		{
		}

		internal void RaiseClick()
		{
			if (enabled && Click != null) Click(this, EventArgs.Empty);
		}
	}

	public class ButtonItem : BaseItem
	{
		private eButtonStyle buttonStyle;
		private eDotNetBarStyle style;
		private eHotTrackingStyle hotTrackingStyle;
		private int imageIndex = -1;
		private bool isChecked;
		private bool hotFontUnderline;
		private Color hotForeColor;
		private string optionGroup = "";
		private ArrayList shortcuts = new ArrayList();

		/// <summary>
		/// ButtonStyle, Style and the hot-tracking settings below are only stored: the view is
		/// always a flat Button with none of them applied. DotNetBar draws the chosen style and the
		/// hover colour and underline.
		/// </summary>
		public eButtonStyle ButtonStyle
		{
			get { return buttonStyle; }
			set { buttonStyle = value; }
		}

		public eDotNetBarStyle Style
		{
			get { return style; }
			set { style = value; }
		}

		public eHotTrackingStyle HotTrackingStyle
		{
			get { return hotTrackingStyle; }
			set { hotTrackingStyle = value; }
		}

		public bool HotFontUnderline
		{
			get { return hotFontUnderline; }
			set { hotFontUnderline = value; }
		}

		public Color HotForeColor
		{
			get { return hotForeColor; }
			set { hotForeColor = value; }
		}

		public int ImageIndex
		{
			get { return imageIndex; }
			set { imageIndex = value; }
		}

		/// <summary>
		/// Setting Checked only stores the value, and the look changes only when a NavigationPane
		/// refreshes its bold text. DotNetBar redraws a checked button at once.
		/// </summary>
		public bool Checked
		{
			get { return isChecked; }
			set { isChecked = value; }
		}

		public string OptionGroup
		{
			get { return optionGroup; }
			set { optionGroup = value; }
		}

		public ArrayList Shortcuts
		{
			get { return shortcuts; }
		}

		protected override Control CreateView()
		{
			Button button = new Button();
			button.AutoSize = true;
			button.FlatStyle = FlatStyle.Flat;
			button.TextImageRelation = TextImageRelation.ImageBeforeText;
			button.Click += new EventHandler(button_Click);
			return button;
		}

		internal override void ApplyImages(ImageList images)
		{
			if (images != null && imageIndex >= 0 && imageIndex < images.Images.Count)
			{
				((Button)View).Image = images.Images[imageIndex];
			}
		}

		private void button_Click(object sender, EventArgs e)
		{
			RaiseClick();
		}
	}

	public class LabelItem : BaseItem
	{
		private bool wordWrap;

		public LabelItem()
		{
		}

		public LabelItem(string name, string text) : base(name, text)
		{
		}

		/// <summary>
		/// WordWrap is stored but not applied, since the auto-sized label keeps its text on its own
		/// lines. DotNetBar's LabelItem wraps the text when WordWrap is set.
		/// </summary>
		public bool WordWrap
		{
			get { return wordWrap; }
			set { wordWrap = value; }
		}
	}

	public class TextBoxItem : BaseItem
	{
		private TextBox textBox = new TextBox();

		public TextBoxItem(string name, string text) : base(name, text)
		{
		}

		public TextBox TextBox
		{
			get { return textBox; }
		}

		protected override bool ShowsText
		{
			get { return false; }
		}

		protected override Control CreateView()
		{
			return textBox;
		}

		public void Focus()
		{
			textBox.Focus();
		}
	}

	public class ComboBoxEx : ComboBox
	{
	}

	public class ComboBoxItem : BaseItem
	{
		private ComboBoxEx comboBoxEx = new ComboBoxEx();

		public ComboBoxItem(string name, string text) : base(name, text)
		{
		}

		public ComboBoxEx ComboBoxEx
		{
			get { return comboBoxEx; }
		}

		public ComboBox.ObjectCollection Items
		{
			get { return comboBoxEx.Items; }
		}

		public int SelectedIndex
		{
			get { return comboBoxEx.SelectedIndex; }
			set { comboBoxEx.SelectedIndex = value; }
		}

		public ComboBoxStyle DropDownStyle
		{
			get { return comboBoxEx.DropDownStyle; }
			set { comboBoxEx.DropDownStyle = value; }
		}

		protected override bool ShowsText
		{
			get { return false; }
		}

		protected override Control CreateView()
		{
			return comboBoxEx;
		}
	}

	/// <summary>
	/// Hosts any control as an item.
	/// </summary>
	public class ControlContainerItem : BaseItem
	{
		private Control control;

		public ControlContainerItem(string name, string text) : base(name, text)
		{
		}

		public Control Control
		{
			get { return control; }
			set { control = value; }
		}

		protected override bool ShowsText
		{
			get { return false; }
		}

		protected override Control CreateView()
		{
			return control;
		}
	}

	public class ProgressBarItem : BaseItem
	{
		private ProgressBar progressBar = new ProgressBar();

		public ProgressBarItem()
		{
			progressBar.Width = 150;
		}

		public int Minimum
		{
			get { return progressBar.Minimum; }
			set { progressBar.Minimum = value; }
		}

		public int Maximum
		{
			get { return progressBar.Maximum; }
			set { progressBar.Maximum = value; }
		}

		public int Value
		{
			get { return progressBar.Value; }
			set
			{
				progressBar.Value = value;
				progressBar.Update();
			}
		}

		protected override bool ShowsText
		{
			get { return false; }
		}

		protected override Control CreateView()
		{
			return progressBar;
		}
	}

	/// <summary>
	/// A docked window: the manager shows it as a tab captioned with Text that holds Control.
	/// </summary>
	public class DockContainerItem : BaseItem
	{
		private Control control;

		public Control Control
		{
			get { return control; }
			set { control = value; }
		}

		protected override Control CreateView()
		{
			return new TabPage();
		}
	}

	/// <summary>
	/// A titled section of an ExplorerBar; clicking the title expands or collapses it.
	/// </summary>
	public class ExplorerBarGroupItem : BaseItem
	{
		private bool expanded;
		private ItemStyle backgroundStyle = new ItemStyle();
		private ItemStyle headerStyle = new ItemStyle();
		private ItemStyle headerHotStyle = new ItemStyle();

		internal event EventHandler ExpandedChanged;

		public bool Expanded
		{
			get { return expanded; }
			set
			{
				expanded = value;
				if (ExpandedChanged != null) ExpandedChanged(this, EventArgs.Empty);
			}
		}

		public ItemStyle BackgroundStyle
		{
			get { return backgroundStyle; }
		}

		public ItemStyle HeaderStyle
		{
			get { return headerStyle; }
		}

		/// <summary>
		/// HeaderHotStyle is never read, and HeaderStyle is read only when the title is first made,
		/// so later changes do not show. DotNetBar applies the hot style under the mouse.
		/// </summary>
		public ItemStyle HeaderHotStyle
		{
			get { return headerHotStyle; }
		}

		protected override Control CreateView()
		{
			Label title = new Label();
			title.Height = 22;
			title.TextAlign = ContentAlignment.MiddleLeft;
			title.Cursor = Cursors.Hand;
			title.BackColor = headerStyle.BackColor2.Color.IsEmpty ? SystemColors.ControlDark : headerStyle.BackColor2.Color;
			if (!headerStyle.ForeColor.Color.IsEmpty) title.ForeColor = headerStyle.ForeColor.Color;
			if (headerStyle.Font != null) title.Font = headerStyle.Font;
			title.Click += new EventHandler(title_Click);
			return title;
		}

		private void title_Click(object sender, EventArgs e)
		{
			Expanded = !Expanded;
		}
	}
}
