/*
 * A compact folder-entry control: a borderless text box for typing a path, beside a small "..."
 * panel that opens a folder browser dialog. A confirmed choice is written back into the text box
 * and its modified flag is cleared, so the next browse reopens at the dialog's own last selection.
 * Clicking the control's bare surface moves focus into the text box.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Orbit
{
	public class FolderPicker : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.ToolTip toolTips;
		private System.ComponentModel.IContainer components;
		public System.Windows.Forms.TextBox Editor;
		public DevComponents.DotNetBar.PanelEx Button;
		public System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;

		public FolderPicker()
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FolderPicker));
			this.Editor = new System.Windows.Forms.TextBox();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.Button = new DevComponents.DotNetBar.PanelEx();
			this.toolTips = new System.Windows.Forms.ToolTip(this.components);
			this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
			this.SuspendLayout();
			// 
			// Editor
			// 
			this.Editor.Anchor = (AnchorStyles.Left | AnchorStyles.Right);
			this.Editor.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.Editor.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(33)), ((System.Byte)(93)), ((System.Byte)(198)));
			this.Editor.Location = new System.Drawing.Point(0, 2);
			this.Editor.Name = "Editor";
			this.Editor.Size = new System.Drawing.Size(284, 13);
			this.Editor.TabIndex = 0;
			this.Editor.Text = "";
			// 
			// imageList
			// 
			this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth4Bit;
			this.imageList.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Magenta;
			// 
			// Button
			// 
			this.Button.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right);
			this.Button.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.VS2005;
			this.Button.Cursor = System.Windows.Forms.Cursors.Arrow;
			this.Button.Location = new System.Drawing.Point(284, 0);
			this.Button.Name = "Button";
			this.Button.Size = new System.Drawing.Size(16, 16);
			this.Button.Style.Alignment = System.Drawing.StringAlignment.Center;
			this.Button.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
			this.Button.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
			this.Button.Style.BackgroundImagePosition = DevComponents.DotNetBar.eBackgroundImagePosition.Tile;
			this.Button.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.Button.Style.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Button.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
			this.Button.Style.GradientAngle = 90;
			this.Button.StyleMouseDown.Alignment = System.Drawing.StringAlignment.Center;
			this.Button.StyleMouseDown.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemPressedBackground;
			this.Button.StyleMouseDown.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemPressedBackground2;
			this.Button.StyleMouseDown.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemPressedBorder;
			this.Button.StyleMouseDown.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemPressedText;
			this.Button.StyleMouseOver.Alignment = System.Drawing.StringAlignment.Center;
			this.Button.StyleMouseOver.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemHotBackground;
			this.Button.StyleMouseOver.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemHotBackground2;
			this.Button.StyleMouseOver.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemHotBorder;
			this.Button.StyleMouseOver.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemHotText;
			this.Button.TabIndex = 1;
			this.Button.Text = "...";
			this.toolTips.SetToolTip(this.Button, "Browse for Folder");
			this.Button.Click += new System.EventHandler(this.Button_Click);
			// 
			// folderBrowserDialog
			// 
			this.folderBrowserDialog.Description = "Select a folder from the list. Click the plus sign (+) next to an item to display" +
				" more choices.";
			// 
			// FolderPicker
			// 
			this.BackColor = SystemColors.Window;
			this.Controls.Add(this.Button);
			this.Controls.Add(this.Editor);
			this.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.Name = "FolderPicker";
			this.Size = new System.Drawing.Size(300, 16);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FolderPicker_MouseDown);
			this.ResumeLayout(false);

		}

		private void FolderPicker_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.Editor.Focus();
		}

		private void Button_Click(object sender, System.EventArgs e)
		{
			// The dialog is seeded from the text only if the user typed since the last pick, or if
			// nothing was ever chosen. Otherwise the dialog keeps its previous selection.
			if (this.Editor.Modified || this.folderBrowserDialog.SelectedPath.Length == 0)
			{
				this.folderBrowserDialog.SelectedPath = this.Editor.Text;
			}

			if (this.folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				this.Editor.Text = this.folderBrowserDialog.SelectedPath;
				this.Editor.Modified = false;
				this.Editor.Focus();
			}
		}
	}
}
