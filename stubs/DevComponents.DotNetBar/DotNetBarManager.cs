// Stand-in for the DotNetBar control library (DevComponents.DotNetBar), which is commercial and not
// served. The manager builds the form's bars from a definition embedded beside the form, in this
// plain format:
//
//   <dotnetbar>
//     <bar name="..." dock="Top|Bottom|Left|Right" size="pixels" menubar="true|false">
//       <item type="ButtonItem|LabelItem|ProgressBarItem|DockContainerItem" name="..." text="..." stretch="true">
//         <item ... />  (sub-items: a menu's entries)
//       </item>
//     </bar>
//   </dotnetbar>
//
// A bar of DockContainerItems becomes a tab control, a menu bar a menu strip, any other bar a strip.
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace DevComponents.DotNetBar
{
	public class DotNetBarManager : Component
	{
		private Form parentForm;
		private DockSite leftDockSite;
		private DockSite rightDockSite;
		private DockSite topDockSite;
		private DockSite bottomDockSite;
		private string definitionName = "";
		private ImageList images;
		private ArrayList autoDispatchShortcuts = new ArrayList();
		private bool allowUserBarCustomize;
		private bool enableFullSizeDock;
		private bool showShortcutKeysInToolTips;
		private SubItemsCollection items = new SubItemsCollection();

		/// <summary>
		/// Raised once for each DockContainerItem (the sender) so that the handler gives it its
		/// Control.
		/// </summary>
		public event EventHandler ContainerLoadControl;

		/// <summary>
		/// Raised when an item of the definition is clicked, with the item as sender.
		/// </summary>
		public event EventHandler ItemClick;

		public DotNetBarManager(IContainer container)
		{
			container.Add(this);
		}

		public Form ParentForm
		{
			get { return parentForm; }
			set
			{
				parentForm = value;
				parentForm.Load += new EventHandler(parentForm_Load);
			}
		}

		public DockSite LeftDockSite
		{
			get { return leftDockSite; }
			set { leftDockSite = value; }
		}

		public DockSite RightDockSite
		{
			get { return rightDockSite; }
			set { rightDockSite = value; }
		}

		public DockSite TopDockSite
		{
			get { return topDockSite; }
			set { topDockSite = value; }
		}

		public DockSite BottomDockSite
		{
			get { return bottomDockSite; }
			set { bottomDockSite = value; }
		}

		public string DefinitionName
		{
			get { return definitionName; }
			set { definitionName = value; }
		}

		public ImageList Images
		{
			get { return images; }
			set { images = value; }
		}

		public ArrayList AutoDispatchShortcuts
		{
			get { return autoDispatchShortcuts; }
		}

		public bool AllowUserBarCustomize
		{
			get { return allowUserBarCustomize; }
			set { allowUserBarCustomize = value; }
		}

		public bool EnableFullSizeDock
		{
			get { return enableFullSizeDock; }
			set { enableFullSizeDock = value; }
		}

		public bool ShowShortcutKeysInToolTips
		{
			get { return showShortcutKeysInToolTips; }
			set { showShortcutKeysInToolTips = value; }
		}

		/// <summary>
		/// Finds any item of the definition by name; null before the form has loaded.
		/// </summary>
		public BaseItem GetItem(string name)
		{
			return items.Find(name);
		}

		private void parentForm_Load(object sender, EventArgs e)
		{
			XmlDocument definition = new XmlDocument();
			using (Stream stream = parentForm.GetType().Assembly.GetManifestResourceStream(parentForm.GetType(), definitionName))
			{
				if (stream == null)
				{
					throw new FileNotFoundException("The bar definition is not embedded beside the form.", definitionName);
				}
				definition.Load(stream);
			}
			Hashtable usedSites = new Hashtable();
			foreach (XmlElement barElement in definition.DocumentElement.SelectNodes("bar"))
			{
				BaseItem[] barItems = readItems(barElement);
				items.AddRange(barItems);
				Control barControl;
				if (barItems.Length > 0 && barItems[0] is DockContainerItem)
				{
					TabControl tabs = new TabControl();
					foreach (DockContainerItem item in barItems)
					{
						if (ContainerLoadControl != null) ContainerLoadControl(item, EventArgs.Empty);
						TabPage page = (TabPage)item.View;
						if (item.Control != null)
						{
							item.Control.Dock = DockStyle.Fill;
							page.Controls.Add(item.Control);
						}
						tabs.TabPages.Add(page);
					}
					barControl = tabs;
				}
				else
				{
					Bar bar = new Bar();
					bar.MenuBar = barElement.GetAttribute("menubar") == "true";
					bar.Images = images;
					bar.Items.AddRange(barItems);
					barControl = bar;
				}
				barControl.Name = barElement.GetAttribute("name");
				addToSite(barControl, barElement.GetAttribute("dock"), int.Parse(barElement.GetAttribute("size")), usedSites);
			}
		}

		/// <summary>
		/// Bars stack against the site's edge; the site grows to hold them all.
		/// </summary>
		private void addToSite(Control barControl, string dock, int size, Hashtable usedSites)
		{
			DockSite site = dock == "Left" ? leftDockSite : dock == "Right" ? rightDockSite : dock == "Top" ? topDockSite : bottomDockSite;
			bool horizontal = site.Dock == DockStyle.Top || site.Dock == DockStyle.Bottom;
			int extent = usedSites.ContainsKey(site) ? (int)usedSites[site] : 0;
			usedSites[site] = extent + size;
			if (horizontal)
			{
				site.Height = extent + size;
				barControl.Height = size;
			}
			else
			{
				site.Width = extent + size;
				barControl.Width = size;
			}
			barControl.Dock = site.Dock;
			site.Controls.Add(barControl);
		}

		private BaseItem[] readItems(XmlElement parent)
		{
			ArrayList list = new ArrayList();
			foreach (XmlElement element in parent.SelectNodes("item"))
			{
				BaseItem item;
				switch (element.GetAttribute("type"))
				{
					case "LabelItem":
						item = new LabelItem();
						break;
					case "ProgressBarItem":
						item = new ProgressBarItem();
						break;
					case "DockContainerItem":
						item = new DockContainerItem();
						break;
					default:
						item = new ButtonItem();
						break;
				}
				item.Name = element.GetAttribute("name");
				item.Text = element.GetAttribute("text");
				item.Stretch = element.GetAttribute("stretch") == "true";
				item.SubItems.AddRange(readItems(element));
				item.Click += new EventHandler(item_Click);
				list.Add(item);
			}
			return (BaseItem[])list.ToArray(typeof(BaseItem));
		}

		private void item_Click(object sender, EventArgs e)
		{
			if (ItemClick != null) ItemClick(sender, e);
		}
	}
}
