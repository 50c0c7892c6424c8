/*
 * A map control that shows an image fetched from a web map service for the area in BoundingBox.
 * Pan, Center and Zoom change only the bounding box and raise Changed. Navigate builds a GetMap
 * query from a url and the control's size, colour and properties, downloads and shows the image,
 * and raises Navigating before and Navigated after. Dragging the picture with the left button, or
 * clicking it, shifts the box by a pixel offset converted to world units and loads the new image
 * at once. WMSViewerEventArgs carries the url and bounding box for those events.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Specialized;
using System.Drawing.Drawing2D;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using System.IO;

namespace Orbit
{
    public partial class WMSViewer : System.Windows.Forms.UserControl
    {
        #region Delegates
        public delegate void WMSViewerEventHandler(object sender, WMSViewerEventArgs e);
        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ImageViewer = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // ImageViewer
            // 
            this.ImageViewer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.ImageViewer.Location = new System.Drawing.Point(0, 0);
            this.ImageViewer.Name = "ImageViewer";
            this.ImageViewer.Size = new System.Drawing.Size(150, 150);
            this.ImageViewer.TabIndex = 0;
            this.ImageViewer.TabStop = false;
            this.ImageViewer.Click += new System.EventHandler(this.ImageViewer_Click);
            this.ImageViewer.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ImageViewer_MouseUp);
            this.ImageViewer.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ImageViewer_MouseMove);
            this.ImageViewer.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ImageViewer_MouseDown);
            // 
            // WMSViewer
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.ImageViewer);
            this.Name = "WMSViewer";
            this.ResumeLayout(false);

        }
        #endregion

        #region Properties
        /// <summary>
        /// Matches the BBOX in the default url.
        /// </summary>
        private BoundingBox boundingBox = new BoundingBox(279000, 187000, 280000, 188000);

        [DescriptionAttribute("The bounding box specifies the portion of the Earth to be mapped.")]
        public BoundingBox BoundingBox
        {
            get { return boundingBox; }
            // Stores a new BoundingBox constructed from value rather than the caller's object; the
            // getter returns the stored object itself.
            set { boundingBox = new BoundingBox(value); }
        }

        /// <summary>
        /// Feeds BGCOLOR in every assembled query; White matches the colour set in
        /// InitializeComponent.
        /// </summary>
        [DefaultValue(typeof(Color), "White")]
        public override Color BackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }

        [Browsable(false)]
        public Image Image
        {
            // The image is disposed by the next successful fetch, so a caller must not hold on to
            // it past that.
            get { return ImageViewer.Image; }
        }

        /// <summary>
        /// Used only when the url given to Navigate has no FORMAT; a FORMAT in the url overwrites
        /// it. Layers and Srs follow the same rule.
        /// </summary>
        private string format = "image/jpeg";
        [Description("The format of the data expected back from the web map service.")]
        [DefaultValue("image/jpeg")]
        public string Format
        {
            get { return format; }
            set { format = value; }
        }

        private string layers = "OS MasterMap";
        [Description("The list of layers to display. Separate multiple layers using commas.")]
        [DefaultValue("OS MasterMap")]
        public string Layers
        {
            get { return layers; }
            set { layers = value; }
        }

        private string srs = "EPSG:27700";
        [Description("The Spatial Reference System used by the web map service.")]
        [DefaultValue("EPSG:27700")]
        public string Srs
        {
            get { return srs; }
            set { srs = value; }
        }
        
        /// <summary>
        /// After each successful fetch, Navigate and a drag overwrite this with the full query they
        /// used.
        /// </summary>
        private string url = "http://localhost/FasterMap/FasterMapWMS.srf?VERSION=1.1.0&SERVICE=WMS&REQUEST=GetMap&STYLES=&FORMAT=image/jpeg&SRS=EPSG:27700&WIDTH=500&HEIGHT=500&BGCOLOR=0xFFFFFF&BBOX=279000.000,187000.000,280000.000,188000.000&LAYERS=OS MasterMap";

        [Description("The universal resource indicator used to contact the web map service.")]
        public string Url
        {
            get { return url; }
            set { url = value; }
        }

        public string BaseUrl
        {
            get
            {
                // Part before the first '?'. When '?' is the first character the part is empty and
                // the whole url is returned instead.
                int index = url.IndexOf("?");
                string result = index >= 0 ? url.Substring(0, index) : url;
                if ((result != null) && (result.Length > 0))
                {
                    return result;
                }
                else
                {
                    return url;
                }
            }
        }

        /// <summary>
        /// World units per pixel. When the height-based scale times Width reproduces the box width
        /// within 1e-6, the aspect ratios match and that scale is used; otherwise the width-based
        /// one is. A 1000 by 1000 box in a 500 by 400 control gives 2.5 by height, and 2.5 times
        /// 500 is 1250, so the width scale 2.0 is returned. A zero Width or Height makes these
        /// double divisions give infinity or NaN.
        /// </summary>
        protected double WorldUnitsPerDeviceUnit
        {
            get
            {
                double actualWidth = Width;
                double actualHeight = Height;
                double boundsWidth = this.BoundingBox.Width;
                double boundsHeight = this.BoundingBox.Height;
                double heightMethodDeviceSize = boundsHeight / actualHeight;
                double widthMethodDeviceSize = boundsWidth / actualWidth;
                if (Math.Abs(heightMethodDeviceSize * actualWidth - boundsWidth) < .000001)
                {
                    return heightMethodDeviceSize;
                }
                else
                {
                    return widthMethodDeviceSize;
                }

            }
            set
            {
                // Zooms by the ratio of the requested scale to the current one: from 2.0, setting
                // 1.0 calls Zoom(0.5).
                Zoom( value / this.WorldUnitsPerDeviceUnit );
            }
        }
        #endregion

        #region Event definitions

        public event System.EventHandler Changed;
        public event WMSViewerEventHandler Navigated;
        public event WMSViewerEventHandler Navigating;

        protected void OnChanged(EventArgs e)
        {
            if (Changed != null)
            {
                Changed(this, e);
            }
        }

        protected void OnNavigated(WMSViewerEventArgs e)
        {
            if (Navigated != null)
            {
                Navigated(this, e);
            }
        }

        protected void OnNavigating(WMSViewerEventArgs e)
        {
            if (Navigating != null)
            {
                Navigating(this, e);
            }
        }
        #endregion

        #region Operations
        /// <summary>
        /// Like Pan and Zoom, this only changes the box and raises Changed; no image is fetched
        /// until Navigate is called.
        /// </summary>
        public void Center( double x, double y)
        {
            this.BoundingBox.CenterOn(x, y);
            OnChanged(EventArgs.Empty);
        }

        public void Pan( double dx, double dy )
        {
            this.BoundingBox.Offset(dx, dy);
            OnChanged(EventArgs.Empty);
        }

        /// <summary>
        /// The pan helpers move by half the box's width or height; a positive dy moves up, since
        /// PanUp passes +Height/2.
        /// </summary>
        public void PanDown()
        {
            this.Pan(0, - this.BoundingBox.Height/2);
        }

        public void PanLeft()
        {
            this.Pan(-this.BoundingBox.Width/2, 0);
        }

        public void PanLeftDown()
        {
            this.Pan(-this.BoundingBox.Width/2, - this.BoundingBox.Height/2);
        }

        public void PanLeftUp()
        {
            this.Pan(-this.BoundingBox.Width/2, this.BoundingBox.Height/2);
        }

        public void PanRight()
        {
            this.Pan(this.BoundingBox.Width/2, 0);
        }

        public void PanRightDown()
        {
            this.Pan(this.BoundingBox.Width/2,- this.BoundingBox.Height/2);
        }

        public void PanRightUp()
        {
            this.Pan(this.BoundingBox.Width/2, this.BoundingBox.Height/2);
        }

        public void PanUp()
        {
            this.Pan( 0, this.BoundingBox.Height/2 );
        }

        public void Zoom( double factor )
        {
            // Half of each change goes to Inflate. Factor 0.5 on a 1000-wide box gives newWidth
            // 500, a change of -500 and xInflate -250. A factor of 2 gives +500. Factor 1 inflates
            // by zero but still raises Changed.
            double newWidth = this.BoundingBox.Width * factor;
            double newHeight = this.BoundingBox.Height * factor;
            double horizontalChange = newWidth - this.BoundingBox.Width;
            double verticalChange = newHeight - this.BoundingBox.Height;
            double xInflate = horizontalChange/2;
            double yInflate = verticalChange/2;
            this.BoundingBox.Inflate( xInflate, yInflate);
            OnChanged(EventArgs.Empty);
        }

        public void ZoomIn()
        {
            this.Zoom( 1/2.0 );
        }

        public void ZoomOut()
        {
            this.Zoom( 2 );
        }

        public void Navigate()
        {
            Navigate(this.Url);
        }

        public void Navigate(string url)
        {
            // Assembling can already replace Format, Layers, Srs and BoundingBox with values from
            // the url, before any fetch, so they stay changed even if the fetch fails.
            string qualifiedUrl = assembleUriQueryParameters(url);
            // Reports the previous Url, because this.url is replaced only after a successful
            // fetch, together with the already updated bounding box.
            OnNavigating(CreateWMSViewerEventArgs());
            try
            {
                Stream stream = getImageData(qualifiedUrl);
                // The old image is kept until the new one is in place, then disposed.
                Image previous = ImageViewer.Image;

                // A 32-bit copy, since Mono's GDI+ paints 24-bit images, such as JPEG maps, as nothing.
                using (Image decoded = Image.FromStream(stream))
                {
                    ImageViewer.Image = new Bitmap(decoded);
                }
                // The replaced map is released now rather than left to the finalizer.
                if (previous != null) previous.Dispose();
                this.url = qualifiedUrl;
            }
            finally
            {
                // Runs on failure too; any fetch or decode exception then reaches the caller with
                // Url unchanged.
                OnNavigated(CreateWMSViewerEventArgs());
            }
        }

        protected WMSViewerEventArgs CreateWMSViewerEventArgs()
        {
            // Handlers get a new BoundingBox built from the current one, not the control's own
            // object.
            WMSViewerEventArgs e = new WMSViewerEventArgs(Url, new BoundingBox(this.BoundingBox));
            return e;
        }

        #endregion

        #region Implementation
        /// <summary>
        /// Splits the query into keys and values, overwrites WIDTH, HEIGHT and BGCOLOR from the
        /// control, and fills in VERSION, SERVICE, REQUEST and STYLES only when they are absent.
        /// FORMAT, LAYERS, SRS and BBOX work both ways: a value in the url is copied into the
        /// property, and a missing one is filled from it. For example, a url with the query
        /// LAYERS=roads sets Layers to roads, and the output keeps LAYERS first, followed by the
        /// added keys in the order they are set here.
        /// </summary>
        private string assembleUriQueryParameters(string url)
        {
            string queryString = "?";
            int index = url.IndexOf( queryString );
            string baseUrl;
            string uriImageQueryPart;
            if (index == -1)
            {
                baseUrl = url;
                uriImageQueryPart = string.Empty;
            }
            else
            {
                baseUrl = url.Substring(0, index);
                uriImageQueryPart = url.Substring(index + 1);
            }

            const string qualifier = "&";
            const string assignment = "=";

            // Values are not unescaped. For a pair with a second '=', only the text between the
            // first and second '=' is kept. A repeated key is combined by NameValueCollection into
            // one comma-separated value.
            string [] keyValuePairs = uriImageQueryPart.Split(qualifier.ToCharArray());
            NameValueCollection vars = new NameValueCollection();
            foreach (string keyValuePair in keyValuePairs)
            {
                string [] pairAndValue = keyValuePair.Split(assignment.ToCharArray());
                // A url without a query gives one empty pair, which is skipped.
                if (keyValuePair.Length > 0)
                {
                    string key = pairAndValue[0];
                    if (pairAndValue.Length > 1)
                    {
                        string value = pairAndValue[1];
                        vars.Add(key, value);
                    }
                    else
                    {
                        vars.Add(key, string.Empty);
                    }
                }
            }

            vars["WIDTH"] = Width.ToString();
            vars["HEIGHT"] = Height.ToString();
            // The red, green and blue of the colour, without alpha: white gives "0xFFFFFF".
            vars["BGCOLOR"] = "0x" + (BackColor.ToArgb() & 0xFFFFFF).ToString("X6");
            // Get returns null only for an absent key, so a present but empty value such as
            // STYLES= is kept as it is; an empty FORMAT likewise sets Format to empty.
            if (vars.Get("VERSION") == null)
            {
                vars["VERSION"] = "1.1.0";
            }
            if (vars.Get("SERVICE") == null)
            {
                vars["SERVICE"] = "WMS";
            }
            if (vars.Get("REQUEST") == null)
            {
                vars["REQUEST"] = "GetMap";
            }
            if (vars.Get("STYLES") == null)
            {
                vars["STYLES"] = string.Empty;
            }

            string qs = vars.Get("FORMAT");
            if (qs != null)
            {
                this.Format = qs;
            }
            else
            {
                vars["FORMAT"] = Format;
            }

            qs = vars.Get("LAYERS");
            if (qs != null)
            {
                this.Layers = qs;
            }
            else
            {
                vars["LAYERS"] = Layers;
            }

            qs = vars.Get("SRS");
            if (qs != null)
            {
                this.Srs = qs;
            }
            else
            {
                vars["SRS"] = Srs;
            }

            qs = vars.Get("BBOX");
            if (qs != null)
            {
                this.BoundingBox = BoundingBox.Parse(qs);
            }
            else
            {
                vars["BBOX"] = this.BoundingBox.ToString();
            }
            
            // The collection always holds at least the keys set above, so index 0 exists. Keys and
            // values are joined without escaping.
            string qualified = string.Format("{0}{1}{2}", vars.GetKey(0), assignment, vars.Get(0));
            System.Text.StringBuilder queryParts = new System.Text.StringBuilder(qualified);
            for (int i = 1; i < vars.Count; ++i)
            {
                queryParts.AppendFormat("{0}{1}{2}{3}", qualifier, vars.GetKey(i), assignment, vars.Get(i));
            }
            string result = baseUrl + "?" + queryParts.ToString();
            return result;
        }

        /// <summary>
        /// The caller receives a copy of the response body. The response is closed so that its
        /// connection is freed for the next request. GetResponse throws on HTTP or connection
        /// errors.
        /// </summary>
        private Stream getImageData(string url)
        {
            WebRequest webrequest = WebRequest.Create(url);
            using (WebResponse response = webrequest.GetResponse())
            {
                MemoryStream stream = new MemoryStream();
                response.GetResponseStream().CopyTo(stream);
                stream.Position = 0;
                return stream;
            }
        }

        #endregion

        #region Designer fields
        private System.Windows.Forms.PictureBox ImageViewer;
        /// <summary>
        /// Rectangle.Empty means no left-button press is in progress, and Point.Empty in dragStart
        /// means the pointer has not yet left the drag box. A drag starting exactly at screen point
        /// (0,0) cannot be told apart from no drag.
        /// </summary>
        private Rectangle dragBoxFromMouseDown;
        private Point dragStart;
        private System.ComponentModel.Container components = null;
        #endregion


        #region Windows Form Designer generated code

        public WMSViewer()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Lets the control take focus, which the Click handler asks for.
            this.SetStyle(ControlStyles.Selectable,true);
        }
        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        private void ImageViewer_Click(object sender, EventArgs e)
        {
            this.Focus();
        }

        /// <summary>
        /// Records the box, SystemInformation.DragSize around the pressed point, that the pointer
        /// must leave before a press becomes a drag, and unanchors the picture box so that it can
        /// follow the pointer. MouseUp restores the anchors.
        /// </summary>
        private void ImageViewer_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                Size dragSize = SystemInformation.DragSize;
                dragBoxFromMouseDown = new Rectangle(new Point(e.X - (dragSize.Width / 2), e.Y - (dragSize.Height / 2)), dragSize);
                dragStart = Point.Empty;
                ImageViewer.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            }
        }

        private void ImageViewer_MouseMove(object sender, MouseEventArgs e)
        {
            const MouseButtons LEFT_MOUSE_BUTTON = System.Windows.Forms.MouseButtons.Left;

            if ((e.Button & LEFT_MOUSE_BUTTON) == LEFT_MOUSE_BUTTON )
            {
                // The drag starts only after a left press has been recorded and the pointer has
                // left its box. With a 4 by 4 DragSize, a press at (100,100) gives the box
                // (98,98,4,4), which covers x from 98 to 101, so a move to (102,100) starts the
                // drag.
                if ((dragStart == System.Drawing.Point.Empty) && !(dragBoxFromMouseDown == Rectangle.Empty) && (! dragBoxFromMouseDown.Contains(e.X, e.Y)))
                {
                    dragStart = ImageViewer.PointToScreen(new Point(e.X, e.Y));
                }
                
                if (dragStart != Point.Empty)
                {
                    Point now = ImageViewer.PointToScreen(new Point(e.X, e.Y));
                    // The offset is measured from the screen point where the drag started, not
                    // from the press, and it assumes the picture began at (0,0), where each
                    // successful fetch puts it.
                    ImageViewer.Location = new Point(now.X - dragStart.X, now.Y - dragStart.Y);
                }
          } 

        }

        private void ImageViewer_MouseUp(object sender, MouseEventArgs e)
        {
            if (!(dragBoxFromMouseDown == Rectangle.Empty))
            {
                // A press with no drag moves the picture so that the clicked point lands in the
                // centre; the pan below then recentres the map there. A click at x 400 in a
                // 500-wide picture gives offset -150.
                if (dragStart == Point.Empty)
                {
                    ImageViewer.Location = new Point(ImageViewer.Width/2 - e.X, ImageViewer.Height/2 - e.Y);
                }

                dragBoxFromMouseDown = Rectangle.Empty;
                dragStart = Point.Empty;

                double offsetX = ImageViewer.Location.X;
                double offsetY = ImageViewer.Location.Y;
                
                // transform the offset in devices coordinates into world coordinates
                double worldChangeX = - offsetX * WorldUnitsPerDeviceUnit;
                double worldChangeY = (offsetY) * WorldUnitsPerDeviceUnit;
                Pan(worldChangeX, worldChangeY);

                // fix any rounding problems
                if (Math.Abs((this.BoundingBox.Width / this.WorldUnitsPerDeviceUnit) - this.Width) > .000001)
                {
                    this.BoundingBox.Width = this.Width * this.WorldUnitsPerDeviceUnit;
                }
                if (Math.Abs((this.BoundingBox.Height / this.WorldUnitsPerDeviceUnit) - this.Height) > .000001)
                {
                    this.BoundingBox.Height = this.Height * this.WorldUnitsPerDeviceUnit;
                }

                // load new image
                string dragUrl = assembleUriQueryParameters(BaseUrl);
                // Unlike Navigate, this passes the new url and the control's own box object rather
                // than a copy.
                WMSViewerEventArgs argsForDrag = new WMSViewerEventArgs(dragUrl, this.BoundingBox);
                OnNavigating(argsForDrag);
                try
                {
                    Stream stream = getImageData(dragUrl);
                    Image image;
                    using (Image decoded = Image.FromStream(stream))
                    {
                        image = new Bitmap(decoded);
                    }
                    // The image is decoded before the old one is released. If the fetch fails, the
                    // previous picture stays at its dragged offset.
                    Image previous = ImageViewer.Image;
                    // The picture box is cleared before the old image is disposed, so it is never
                    // left showing a disposed image.
                    ImageViewer.Image = null;
                    if (previous != null) previous.Dispose();
                    ImageViewer.Location = new Point(0,0);
                    ImageViewer.Anchor = AnchorStyles.Bottom|AnchorStyles.Left|AnchorStyles.Right|AnchorStyles.Top;
                    ImageViewer.Image = image;
                    this.url = dragUrl;
                }
                finally
                {
                    // On a failed fetch the exception leaves the mouse handler after this runs,
                    // and the picture keeps the Top and Left anchors set on the press.
                    OnNavigated(CreateWMSViewerEventArgs());
                }
            }
            else
            {
                // A release with no recorded left press only restores the anchors.
                ImageViewer.Anchor = AnchorStyles.Bottom|AnchorStyles.Left|AnchorStyles.Right|AnchorStyles.Top;
            }

        }


    }

    public class WMSViewerEventArgs : EventArgs
    {
        private BoundingBox boundingBox;
        private string url;
        public WMSViewerEventArgs()
        {
        }

        /// <summary>
        /// No bounding box is supplied, so it stays null.
        /// </summary>
        public WMSViewerEventArgs(string url)
            : this(url, null)
        {
        }

        public WMSViewerEventArgs(string url, BoundingBox boundingBox)
        {
            this.url = url;
            this.boundingBox = boundingBox;
        }

        public string BaseUrl
        {
            get 
            {
                // With a null Url, as the parameterless constructor leaves it, this throws.
                int index = url.IndexOf("?");
                string result = index >= 0 ? url.Substring(0, index) : url;
                if ((result != null) && (result.Length > 0))
                {
                    return result;
                }
                else
                {
                    return url;
                }
            }
        }

        public BoundingBox BoundingBox
        {
            get { return boundingBox; }
            set { boundingBox = value; }
        }

        public string Url
        {
            get { return url; }
            set { url = value; }
        }
    }
}
