// Stand-in for the DotNetBar control library (DevComponents.DotNetBar), which is commercial and not
// served. This file holds its controls, built on plain Windows Forms panels that lay out the
// controls of their items. Only the members Orbit calls are here.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
	/// <summary>
	/// A panel that paints its Text and BackgroundImage in the colours of its Style.
	/// </summary>
	public class PanelEx : Panel
	{
		private ItemStyle style = new ItemStyle();
		private ItemStyle styleMouseOver = new ItemStyle();
		private ItemStyle styleMouseDown = new ItemStyle();
		private eDotNetBarStyle colorSchemeStyle;

		public PanelEx()
		{
			SetStyle(ControlStyles.ResizeRedraw, true);
		}

		public ItemStyle Style
		{
			get { return style; }
		}

		public ItemStyle StyleMouseOver
		{
			get { return styleMouseOver; }
		}

		public ItemStyle StyleMouseDown
		{
			get { return styleMouseDown; }
		}

		public eDotNetBarStyle ColorSchemeStyle
		{
			get { return colorSchemeStyle; }
			set { colorSchemeStyle = value; }
		}

		[Browsable(true)]
		public override string Text
		{
			get { return base.Text; }
			set
			{
				base.Text = value;
				Invalidate();
			}
		}

		/// <summary>
		/// This stub paints BackColor1 as a flat fill, centres BackgroundImage whatever
		/// BackgroundImagePosition says, and never uses StyleMouseOver or StyleMouseDown.
		/// DotNetBar's PanelEx blends BackColor1 into BackColor2 at GradientAngle, places the image
		/// by its position setting, and switches style as the mouse passes or presses.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (!style.BackColor1.Color.IsEmpty)
			{
				e.Graphics.Clear(style.BackColor1.Color);
			}
			if (style.BackgroundImage != null)
			{
				Image image = style.BackgroundImage;
				e.Graphics.DrawImage(image, (Width - image.Width) / 2, (Height - image.Height) / 2, image.Width, image.Height);
			}
			if (style.Border == eBorderType.SingleLine)
			{
				ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
			}
			if (Text.Length > 0)
			{
				StringFormat format = new StringFormat();
				format.Alignment = style.Alignment;
				format.LineAlignment = StringAlignment.Center;
				Color foreColor = style.ForeColor.Color.IsEmpty ? ForeColor : style.ForeColor.Color;
				using (Brush brush = new SolidBrush(foreColor))
				{
					e.Graphics.DrawString(Text, style.Font != null ? style.Font : Font, brush, ClientRectangle, format);
				}
			}
		}
	}

	public class DockSite : Panel
	{
		private byte backgroundImageAlpha = 255;

		public byte BackgroundImageAlpha
		{
			get { return backgroundImageAlpha; }
			set { backgroundImageAlpha = value; }
		}
	}

	public class NavigationPanePanel : PanelEx
	{
		private BaseItem parentItem;

		/// <summary>
		/// The navigation button that shows this panel.
		/// </summary>
		public BaseItem ParentItem
		{
			get { return parentItem; }
			set { parentItem = value; }
		}
	}

	/// <summary>
	/// Page buttons stacked at the bottom; clicking one checks it, unchecks the others of its
	/// option group and shows its panel only.
	/// </summary>
	public class NavigationPane : Panel
	{
		private const int ButtonHeight = 28;
		private SubItemsCollection items = new SubItemsCollection();
		private PanelEx titlePanel = new PanelEx();
		private ImageList images;
		private bool configureAddRemoveVisible;
		private bool configureNavOptionsVisible;
		private int itemPaddingTop;
		private int itemPaddingBottom;
		private int navigationBarHeight;

		public NavigationPane()
		{
			items.Changed += new EventHandler(items_Changed);
		}

		public SubItemsCollection Items
		{
			get { return items; }
		}

		public PanelEx TitlePanel
		{
			get { return titlePanel; }
		}

		public ImageList Images
		{
			get { return images; }
			set { images = value; }
		}

		/// <summary>
		/// ConfigureAddRemoveVisible and ConfigureNavOptionsVisible are only stored, so no
		/// configure menu is built, whereas DotNetBar's pane offers one. Layout uses a fixed
		/// 28-pixel button height and ignores NavigationBarHeight and the item paddings.
		/// </summary>
		public bool ConfigureAddRemoveVisible
		{
			get { return configureAddRemoveVisible; }
			set { configureAddRemoveVisible = value; }
		}

		public bool ConfigureNavOptionsVisible
		{
			get { return configureNavOptionsVisible; }
			set { configureNavOptionsVisible = value; }
		}

		public int ItemPaddingTop
		{
			get { return itemPaddingTop; }
			set { itemPaddingTop = value; }
		}

		public int ItemPaddingBottom
		{
			get { return itemPaddingBottom; }
			set { itemPaddingBottom = value; }
		}

		public int NavigationBarHeight
		{
			get { return navigationBarHeight; }
			set { navigationBarHeight = value; }
		}

		private void items_Changed(object sender, EventArgs e)
		{
			foreach (BaseItem item in items)
			{
				if (item.View.Parent != this)
				{
					((Button)item.View).AutoSize = false;
					item.ApplyImages(images);
					item.Click += new EventHandler(item_Click);
					Controls.Add(item.View);
				}
			}
			updatePanels();
		}

		private void item_Click(object sender, EventArgs e)
		{
			ButtonItem clicked = (ButtonItem)sender;
			foreach (BaseItem item in items)
			{
				ButtonItem button = item as ButtonItem;
				if (button != null && button.OptionGroup == clicked.OptionGroup)
				{
					button.Checked = button == clicked;
				}
			}
			updatePanels();
		}

		/// <summary>
		/// The designer checks a button and links the panels after adding them, so the checked
		/// button's panel is chosen when the pane is created.
		/// </summary>
		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			updatePanels();
		}

		/// <summary>
		/// Shows the panel of the checked button only, and that button's text in bold.
		/// </summary>
		private void updatePanels()
		{
			foreach (Control control in Controls)
			{
				NavigationPanePanel panel = control as NavigationPanePanel;
				if (panel != null)
				{
					ButtonItem button = panel.ParentItem as ButtonItem;
					panel.Visible = button != null && button.Checked;
				}
			}
			foreach (BaseItem item in items)
			{
				ButtonItem button = item as ButtonItem;
				if (button != null) button.View.Font = new Font(Font, button.Checked ? FontStyle.Bold : FontStyle.Regular);
			}
			PerformLayout();
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			int top = ClientSize.Height - items.Count * ButtonHeight;
			for (int i = 0; i < items.Count; i++)
			{
				items[i].View.SetBounds(0, top + i * ButtonHeight, ClientSize.Width, ButtonHeight);
			}
			foreach (Control control in Controls)
			{
				if (control is NavigationPanePanel)
				{
					control.SetBounds(0, 0, ClientSize.Width, Math.Max(top, 0));
				}
			}
		}
	}

	/// <summary>
	/// A strip showing its items in order, a separator before each item that begins a group, or a
	/// menu strip when the manager makes it a menu bar. Stretched items share the room left.
	/// Button shortcuts press their item from anywhere in the form while it is enabled.
	/// </summary>
	public class Bar : Panel
	{
		private SubItemsCollection items = new SubItemsCollection();
		private ArrayList separators = new ArrayList();
		private ImageList images;
		private eDotNetBarStyle style;
		private byte backgroundImageAlpha = 255;
		private bool stretch;
		private bool menuBar;
		private Form shortcutForm;

		public Bar()
		{
			items.Changed += new EventHandler(items_Changed);
		}

		public SubItemsCollection Items
		{
			get { return items; }
		}

		public ImageList Images
		{
			get { return images; }
			set { images = value; }
		}

		public eDotNetBarStyle Style
		{
			get { return style; }
			set { style = value; }
		}

		public byte BackgroundImageAlpha
		{
			get { return backgroundImageAlpha; }
			set { backgroundImageAlpha = value; }
		}

		public bool Stretch
		{
			get { return stretch; }
			set { stretch = value; }
		}

		internal bool MenuBar
		{
			get { return menuBar; }
			set { menuBar = value; }
		}

		public void RecalcSize()
		{
			items_Changed(this, EventArgs.Empty);
		}

		private void items_Changed(object sender, EventArgs e)
		{
			Controls.Clear();
			separators.Clear();
			if (menuBar)
			{
				MenuStrip menu = new MenuStrip();
				menu.Dock = DockStyle.Fill;
				foreach (BaseItem item in items)
				{
					menu.Items.Add(menuItem(item));
				}
				Controls.Add(menu);
				return;
			}
			foreach (BaseItem item in items)
			{
				if (item.BeginGroup && Controls.Count > 0)
				{
					Label separator = new Label();
					separator.BorderStyle = BorderStyle.Fixed3D;
					separators.Add(separator);
					Controls.Add(separator);
				}
				item.ApplyImages(images);
				Controls.Add(item.View);
			}
			PerformLayout();
		}

		private ToolStripMenuItem menuItem(BaseItem item)
		{
			ToolStripMenuItem menuItem = new ToolStripMenuItem(item.Text);
			menuItem.Name = item.Name;
			menuItem.Tag = item;
			foreach (BaseItem subItem in item.SubItems)
			{
				menuItem.DropDownItems.Add(this.menuItem(subItem));
			}
			menuItem.Click += new EventHandler(menuItem_Click);
			return menuItem;
		}

		private void menuItem_Click(object sender, EventArgs e)
		{
			((BaseItem)((ToolStripItem)sender).Tag).RaiseClick();
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			if (menuBar)
			{
				base.OnLayout(levent);
				return;
			}
			int fixedWidth = 0;
			int stretched = 0;
			foreach (BaseItem item in items)
			{
				if (item.Stretch)
					stretched++;
				else
					fixedWidth += item.View.PreferredSize.Width + 2;
			}
			int stretchWidth = stretched == 0 ? 0 : Math.Max((ClientSize.Width - fixedWidth - separators.Count * 6 - 4) / stretched, 20);
			int x = 2;
			foreach (Control control in Controls)
			{
				int width = separators.Contains(control) ? 2 : control.PreferredSize.Width;
				foreach (BaseItem item in items)
				{
					if (item.Stretch && item.View == control) width = stretchWidth;
				}
				control.SetBounds(x + (separators.Contains(control) ? 2 : 0), 2, width, ClientSize.Height - 4);
				x += width + (separators.Contains(control) ? 6 : 2);
			}
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			Form form = FindForm();
			if (form != null && form != shortcutForm)
			{
				shortcutForm = form;
				form.KeyPreview = true;
				form.KeyDown += new KeyEventHandler(form_KeyDown);
			}
		}

		private void form_KeyDown(object sender, KeyEventArgs e)
		{
			foreach (BaseItem item in items)
			{
				ButtonItem button = item as ButtonItem;
				if (button != null && button.Enabled && button.Shortcuts.Contains((eShortcut)e.KeyData))
				{
					button.RaiseClick();
					e.Handled = true;
				}
			}
		}
	}

	/// <summary>
	/// Titled groups stacked from the top, each showing its sub-items in order while expanded.
	/// </summary>
	public class ExplorerBar : Panel, ISupportInitialize
	{
		private SubItemsCollection groups = new SubItemsCollection();
		private ArrayList hookedGroups = new ArrayList();
		private ItemStyle backgroundStyle = new ItemStyle();
		private ImageList images;
		private ImageList groupImages;
		private bool allowUserCustomize;
		private eExplorerBarStockStyle stockStyle;
		private bool initializing;

		public ExplorerBar()
		{
			AutoScroll = true;
			groups.Changed += new EventHandler(groups_Changed);
		}

		public SubItemsCollection Groups
		{
			get { return groups; }
		}

		public ItemStyle BackgroundStyle
		{
			get { return backgroundStyle; }
		}

		public ImageList Images
		{
			get { return images; }
			set { images = value; }
		}

		public ImageList GroupImages
		{
			get { return groupImages; }
			set { groupImages = value; }
		}

		public bool AllowUserCustomize
		{
			get { return allowUserCustomize; }
			set { allowUserCustomize = value; }
		}

		public eExplorerBarStockStyle StockStyle
		{
			get { return stockStyle; }
			set { stockStyle = value; }
		}

		/// <summary>
		/// Finds an item by name in every group's sub-items.
		/// </summary>
		public BaseItem GetItem(string name)
		{
			return groups.Find(name);
		}

		public void BeginInit()
		{
			initializing = true;
		}

		public void EndInit()
		{
			initializing = false;
			groups_Changed(this, EventArgs.Empty);
		}

		private void groups_Changed(object sender, EventArgs e)
		{
			if (initializing)
			{
				return;
			}
			foreach (ExplorerBarGroupItem group in groups)
			{
				if (!hookedGroups.Contains(group))
				{
					hookedGroups.Add(group);
					group.SubItems.Changed += new EventHandler(groups_Changed);
					group.ExpandedChanged += new EventHandler(group_ExpandedChanged);
				}
				// Groups are given no image list, so GroupImages never shows. StockStyle,
				// BackgroundStyle and AllowUserCustomize are likewise only stored, where
				// DotNetBar's ExplorerBar draws group images and the stock colour scheme.
				addView(group, null);
				foreach (BaseItem item in group.SubItems)
				{
					addView(item, images);
				}
			}
			PerformLayout();
		}

		private void addView(BaseItem item, ImageList images)
		{
			if (item.View.Parent != this)
			{
				item.View.AutoSize = false;
				item.ApplyImages(images);
				Controls.Add(item.View);
			}
		}

		private void group_ExpandedChanged(object sender, EventArgs e)
		{
			PerformLayout();
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			int y = AutoScrollPosition.Y + 4;
			int width = ClientSize.Width - 8 - SystemInformation.VerticalScrollBarWidth;
			foreach (ExplorerBarGroupItem group in groups)
			{
				group.View.SetBounds(4, y, width, 22);
				y += 24;
				foreach (BaseItem item in group.SubItems)
				{
					Control view = item.View;
					view.Visible = group.Expanded;
					if (group.Expanded)
					{
						int height = view is Label ? view.PreferredSize.Height + 2 : view is Button ? 24 : view.Height;
						view.SetBounds(12, y, width - 16, height);
						y += height + 3;
					}
				}
				y += 6;
			}
			Size minimum = new Size(0, y - AutoScrollPosition.Y);
			if (AutoScrollMinSize != minimum) AutoScrollMinSize = minimum;
			base.OnLayout(levent);
		}
	}
}
