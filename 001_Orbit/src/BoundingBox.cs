/*
 * Holds an axis-aligned rectangle as its min and max corners, built from a center and side length,
 * from four edges, or as a copy of another box. Width and Height are absolute spans, and setting
 * either one moves both opposite edges equally, so the center stays where it was. CenterOn moves
 * the box by delegating to Offset. Parse reads the comma-separated text that ToString writes.
 */
using System;
using System.Globalization;

namespace Orbit
{
	public class BoundingBox
	{
		#region Fields
		private double maxx;
		private double maxy;
		private double minx;
		private double miny;
		#endregion
		#region Constructors
		/// <summary>
		/// All four edges stay at zero, which is also what Parse returns when the text does not
		/// have four parts.
		/// </summary>
		public BoundingBox()
		{
		}
		
		/// <summary>
		/// Builds a square around the center: size 10 at (0,0) gives edges -5,-5 to 5,5.
		/// </summary>
		public BoundingBox(double centerx, double centery, double  size)
		{
            double halfSize = size / 2;
			this.minx = centerx - halfSize;
			this.miny = centery - halfSize;
			this.maxx = centerx + halfSize;
			this.maxy = centery + halfSize;
		}
		public BoundingBox(double minx, double miny, double maxx, double maxy)
		{
			this.minx = minx;
			this.miny = miny;
			this.maxx = maxx;
			this.maxy = maxy;
		}
		/// <summary>
		/// Copies the four edge values, so later changes to either box do not affect the other.
		/// </summary>
		public BoundingBox(BoundingBox boundingBox) : this(boundingBox.MinX, boundingBox.MinY, boundingBox.MaxX, boundingBox.MaxY)
		{
		}
		#endregion
		#region Properties

		public double CenterX
		{
			get { return MinX + Width / 2; }
		}

		public double CenterY
		{
			get { return MinY + Height / 2; }
		}

		public double Height
		{
			get { return Math.Abs(MaxY - MinY); }
			set
			{
				// Half of the change goes to each edge: changing a height of 4 to 10 adds 3 to
				// maxy and subtracts 3 from miny.
				double halfH = ((value - Height) / 2);
				maxy += halfH;
				miny -= halfH;
			}
		}
			
		public double MaxX
		{
			get{ return maxx; }
			set{ maxx = value; }
		}

		public double MaxY
		{
			get{ return maxy; }
			set{ maxy = value; }
		}

		public double MinX
		{
			get{ return minx; }
			set{ minx = value; }
		}

		public double MinY
		{
			get{ return miny; }
			set{ miny = value; }
		}

		public double Width
		{
			get { return Math.Abs(MaxX - MinX); }
			set
			{
				double halfWidth = ((value - Width) / 2);
				maxx += halfWidth;
				minx -= halfWidth;
			}
		}
		#endregion
		#region Static Methods

		/// <summary>
		/// Tries to parse a string representation of a bound
		/// </summary>
		public static BoundingBox Parse(string value)
		{
			BoundingBox boundingBox;
			
			string[] values = value.Split(',');
			// Any count other than four parts gives an all-zero box. A non-numeric part makes
			// double.Parse throw. Numbers use '.' whatever the locale, as ToString writes them.
			if (values.Length == 4)
			{
				double minX = double.Parse(values[0], CultureInfo.InvariantCulture);
				double minY = double.Parse(values[1], CultureInfo.InvariantCulture);
				double maxX = double.Parse(values[2], CultureInfo.InvariantCulture);
				double maxY = double.Parse(values[3], CultureInfo.InvariantCulture);

				boundingBox = new BoundingBox(minX, minY, maxX, maxY);
			}
			else
			{
				boundingBox = new BoundingBox();
			}

			return boundingBox;
		}

		#endregion

		#region Methods

		public void CenterOn(double x, double y)
		{
			// Shifts by the gap between the wanted center and the current one, which leaves width
			// and height unchanged.
			Offset(x - this.CenterX, y - this.CenterY);
		}
		
		public void Inflate(double dx, double dy)
		{
			// Each side moves by the full amount, so the width grows by 2*dx and the height by
			// 2*dy.
			minx -= dx;
			miny -= dy;
			maxx += dx;
			maxy += dy;
		}

		public void Offset(double dx, double dy)
		{
			minx += dx;
			miny += dy;
			maxx += dx;
			maxy += dy;
		}

		public override string ToString()
		{
			// The invariant culture's '.' keeps each number apart from the commas between them.
			return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", MinX, MinY, MaxX, MaxY);
		}

		#endregion
	}
}
