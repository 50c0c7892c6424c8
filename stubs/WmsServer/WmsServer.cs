// Stand-in for the product's web map service (FasterMap/FasterMapWMS.srf), a map renderer that
// can't be had here. It answers WMS GetMap requests with an image of the asked size, format and
// background, drawn from the request: the grid lines of the box's world coordinates at a round
// spacing, labelled, so every box gives its own picture. Anything else gets HTTP 400 with a WMS
// ServiceExceptionReport. Usage: mono WmsServer.exe [prefix], default http://localhost:80/FasterMap/
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Net;
using System.Security;
using System.Text;

namespace WmsServer
{
	public class Program
	{
		public static void Main(string[] args)
		{
			string prefix = args.Length > 0 ? args[0] : "http://localhost:80/FasterMap/";
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add(prefix);
			listener.Start();
			Console.WriteLine("Listening on " + prefix);
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				try
				{
					answer(context);
				}
				catch (Exception ex)
				{
					Console.WriteLine("Failed to answer: " + ex.Message);
				}
			}
		}

		private static void answer(HttpListenerContext context)
		{
			NameValueCollection query = context.Request.QueryString;
			Console.WriteLine(context.Request.Url);
			byte[] body;
			try
			{
				if (!string.Equals(query["REQUEST"], "GetMap", StringComparison.OrdinalIgnoreCase))
				{
					throw new ArgumentException("Only REQUEST=GetMap is served.");
				}
				int width = int.Parse(required(query, "WIDTH"), CultureInfo.InvariantCulture);
				int height = int.Parse(required(query, "HEIGHT"), CultureInfo.InvariantCulture);
				string format = required(query, "FORMAT");
				ImageFormat imageFormat = format == "image/png" ? ImageFormat.Png : format == "image/jpeg" ? ImageFormat.Jpeg : null;
				if (imageFormat == null || width <= 0 || height <= 0)
				{
					throw new ArgumentException("Unsupported FORMAT or size: " + format + " " + width + "x" + height);
				}
				// BGCOLOR is required here, while the WMS standard makes it optional with white
				// (0xFFFFFF) as the default. LAYERS, STYLES and SRS, which the standard requires,
				// are never read or checked, so requests that lack them or differ in them get the
				// same picture.
				string hex = required(query, "BGCOLOR");
				hex = hex.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? hex.Substring(2) : hex;
				Color background = Color.FromArgb(unchecked((int)(0xFF000000 | Convert.ToUInt32(hex, 16))));
				string[] box = required(query, "BBOX").Split(',');
				if (box.Length != 4)
				{
					throw new ArgumentException("BBOX needs four numbers.");
				}
				double[] bounds = new double[4];
				for (int i = 0; i < 4; i++)
				{
					bounds[i] = double.Parse(box[i], CultureInfo.InvariantCulture);
				}
				if (bounds[2] <= bounds[0] || bounds[3] <= bounds[1])
				{
					throw new ArgumentException("BBOX must have its minimum below its maximum.");
				}
				body = draw(width, height, background, bounds, imageFormat);
				context.Response.ContentType = format;
			}
			catch (Exception ex)
			{
				context.Response.StatusCode = 400;
				context.Response.ContentType = "application/vnd.ogc.se_xml";
				body = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<ServiceExceptionReport version=\"1.1.0\">\n" +
					"<ServiceException>" + SecurityElement.Escape(ex.Message) + "</ServiceException>\n</ServiceExceptionReport>\n");
			}
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.OutputStream.Close();
		}

		private static string required(NameValueCollection query, string name)
		{
			string value = query[name];
			if (value == null || value.Length == 0)
			{
				throw new ArgumentException("Missing parameter " + name + ".");
			}
			return value;
		}

		/// <summary>
		/// Grid lines at a power of ten, or half or a fifth of one, giving two to ten lines across.
		/// </summary>
		private static byte[] draw(int width, int height, Color background, double[] bounds, ImageFormat format)
		{
			double boxWidth = bounds[2] - bounds[0];
			double boxHeight = bounds[3] - bounds[1];
			double spacing = Math.Pow(10, Math.Floor(Math.Log10(Math.Max(boxWidth, boxHeight))));
			while (Math.Max(boxWidth, boxHeight) / spacing < 2)
			{
				spacing /= (Math.Max(boxWidth, boxHeight) / (spacing / 2) < 2) ? 5 : 2;
			}
			using (Bitmap bitmap = new Bitmap(width, height))
			using (Graphics graphics = Graphics.FromImage(bitmap))
			using (Font font = new Font(FontFamily.GenericSansSerif, 8))
			using (Pen pen = new Pen(Color.SteelBlue))
			{
				graphics.Clear(background);
				for (double x = Math.Ceiling(bounds[0] / spacing) * spacing; x <= bounds[2]; x += spacing)
				{
					float px = (float)((x - bounds[0]) / boxWidth * width);
					graphics.DrawLine(pen, px, 0, px, height);
					graphics.DrawString(x.ToString(CultureInfo.InvariantCulture), font, Brushes.DarkSlateGray, px + 2, 2);
				}
				for (double y = Math.Ceiling(bounds[1] / spacing) * spacing; y <= bounds[3]; y += spacing)
				{
					float py = (float)(height - (y - bounds[1]) / boxHeight * height);
					graphics.DrawLine(pen, 0, py, width, py);
					graphics.DrawString(y.ToString(CultureInfo.InvariantCulture), font, Brushes.DarkSlateGray, 2, py + 2);
				}
				MemoryStream stream = new MemoryStream();
				bitmap.Save(stream, format);
				return stream.ToArray();
			}
		}
	}
}
