/*
 * A user control that shows a read-only, unwrapped, monospaced log in a text box that fills it.
 * Add appends lines and keeps the newest one in view.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Orbit
{
    public class OutputWindowControl : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.TextBox textBox;
        private System.ComponentModel.Container components = null;

        public OutputWindowControl()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Designer generated methods
        private void InitializeComponent()
        {
            this.textBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // textBox
            // 
            this.textBox.AcceptsReturn = true;
            this.textBox.AcceptsTab = true;
            this.textBox.AutoSize = false;
            this.textBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBox.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.textBox.Location = new System.Drawing.Point(0, 0);
            this.textBox.Multiline = true;
            this.textBox.Name = "textBox";
            this.textBox.ReadOnly = true;
            this.textBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBox.Size = new System.Drawing.Size(524, 80);
            this.textBox.TabIndex = 0;
            this.textBox.Text = "";
            this.textBox.WordWrap = false;
            // 
            // OutputWindowControl
            // 
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.textBox);
            this.Name = "OutputWindowControl";
            this.Size = new System.Drawing.Size(524, 80);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Once the text reaches 65000 characters the first 13000 are dropped, possibly in the
        /// middle of a line. At exactly 65000, 52000 remain and the caret goes to 52002, just past
        /// the inserted line break, so ScrollToCaret shows the new message.
        /// </summary>
        public void Add(string message)
        {
            // Reduce the size of the text box if we're at risk of exceeding the 64KB Unicode character limit.
            int selectionStart = this.textBox.Text.Length;
            if (selectionStart >= 65000)
            {
                this.textBox.Text = this.textBox.Text.Substring(65000 / 5, selectionStart - (65000 / 5));
                selectionStart -= (65000 / 5);
            }
            this.textBox.Text += "\r\n" + message;
            this.textBox.SelectionStart = selectionStart + 2;
            this.textBox.ScrollToCaret();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Replaces any text added before load with the start-up line.
            this.textBox.Text = DateTime.Now.ToLongTimeString() + " Application Started";
        }
    }
}
