/*
 * An integer pixel rectangle with corners (X1, Y1) and (X2, Y2) held in public mutable fields; a
 * normalized box has X1 <= X2 and Y1 <= Y2. Double coordinates are snapped outward to whole pixels
 * by NormalizeAndAdjust. Intersect and Union treat a box with X1 > X2 as unset and one with X1 ==
 * X2 as empty. Split cuts a box into vertical strips. Several static methods return one of their
 * arguments instead of a new box, so changing the result can change that argument.
 */
using System;
using System.ComponentModel;
using MivaFen.Render.Mono;

namespace MivaFen.Rendering.Core
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class BoundingBox
	{
		#region data
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int X1;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int Y1;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int X2;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int Y2;
		#endregion data

		#region constructors
		[EditorBrowsable(EditorBrowsableState.Never)]
		public BoundingBox()
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public BoundingBox(int x1, int y1, int x2, int y2)
		{
			X1 = x1;
			X2 = x2;
			Y1 = y1;
			Y2 = y2;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public BoundingBox(BoundingBox src)
		{
			X1 = src.X1;
			Y1 = src.Y1;
			X2 = src.X2;
			Y2 = src.Y2;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public BoundingBox(double x1, double y1, double x2, double y2)
		{
			BoundingBox.NormalizeAndAdjust(x1, y1, x2, y2, out X1, out Y1, out X2, out Y2);
		}
		#endregion constructors

		#region Properties
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int Width
		{
			get
			{
				// Width and Height are plain differences and turn negative for a box that has not
				// been normalized.
				return (X2 - X1);
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int Height
		{
			get
			{
				return (Y2 - Y1);
			}
		}
		#endregion  Properties

		#region Methods
		/// <summary>
		/// Swaps each pair so the smaller value comes first, then floors the minimum and ceils the
		/// maximum to cover every partly covered pixel. The 0.001 slack stops a coordinate within
		/// 0.001 of an integer from adding a pixel: (1.5, 2.9995, 7.2, 5.0004) gives X from 1 to 8
		/// and Y from 3 to 5.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void NormalizeAndAdjust(double inX1, double inY1, double inX2, double inY2, out int outX1, out int outY1, out int outX2, out int outY2)
		{
			if (inX1 > inX2)
			{
				double temp = inX2;
				inX2 = inX1;
				inX1 = temp;
			}
			if (inY1 > inY2)
			{
				double temp = inY2;
				inY2 = inY1;
				inY1 = temp;
			}

			outX1 = (int)Math.Floor(inX1 + .001);
			outY1 = (int)Math.Floor(inY1 + .001);
			outX2 = (int)Math.Ceiling(inX2 - .001);
			outY2 = (int)Math.Ceiling(inY2 - .001);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Normalize()
		{
			if (X1 > X2)
			{
				int temp = X2;
				X2 = X1;
				X1 = temp;
			}
			if (Y1 > Y2)
			{
				int temp = Y2;
				Y2 = Y1;
				Y1 = temp;
			}
		}
		/// <summary>
		/// Grows the box to cover the given corners, assuming both are normalized; nothing is
		/// swapped.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Expand(int x1, int y1, int x2, int y2)
		{
			X1 = Math.Min(X1, x1);
			Y1 = Math.Min(Y1, y1);
			X2 = Math.Max(X2, x2);
			Y2 = Math.Max(Y2, y2);
		}
		/// <summary>
		/// True only for an overlap of positive area; boxes that share just an edge give false.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IntersectsWith(int x1, int y1, int x2, int y2)
		{
			int tmpX1 = Math.Max(this.X1, x1);
			int tmpY1 = Math.Max(this.Y1, y1);
			int tmpX2 = Math.Min(this.X2, x2);
			int tmpY2 = Math.Min(this.Y2, y2);
			return (tmpX2 > tmpX1) && (tmpY2 > tmpY1);
		}

		/// <summary>
		/// Only counts 2 and 4 are handled, and any other count returns null. Both cut along X
		/// only, so 4 yields four side-by-side strips, not a 2×2 grid.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public BoundingBox[] Split(int count)
		{
            BoundingBox[] retValue = null;
            if (count == 2)
            {
                retValue = new BoundingBox[count];
                SplitInHalf(this, retValue, 0);
                return retValue;
            }

            if (count == 4)
            {

                retValue = new BoundingBox[4];
                // The halves go to slots 2 and 3 first. Splitting slot 2 then fills slots 0 and 1,
                // and splitting the old slot 3 fills 2 and 3; the old slot 3 is passed in before
                // being overwritten. A width of 10 yields strips of width 2, 3, 2 and 3.
                SplitInHalf(this, retValue, 2);
                SplitInHalf(retValue[2], retValue, 0);
                SplitInHalf(retValue[3], retValue, 2);
            }

            return retValue;
		}

		/// <summary>
		/// The left part takes width/2 rounded down and the right part the rest, so a width of 7
		/// gives 3 and 4; the height is kept.
		/// </summary>
		private static void SplitInHalf(BoundingBox box, BoundingBox[] result, int index)
		{
			int width = box.Width;
			int height = box.Height;
			result[index] = new BoundingBox(box.X1, box.Y1, box.X1 + (width / 2), box.Y2);
			result[index + 1] = new BoundingBox(result[index].X2, box.Y1, result[index].X2 + (width - result[index].Width), box.Y2);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public double[] ToArray()
		{
			return new double[] { X1, Y1, X2, Y2 };
		}

		/// <summary>
		/// The unset and empty checks look at X only. An unset argument (X1 &gt; X2) yields the
		/// other argument itself. A zero-width argument, or boxes with no overlap, yield a new
		/// all-zero box.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static BoundingBox Intersect(BoundingBox a, BoundingBox b)
		{
			if (a.X1 > a.X2)
				return b;
			if (b.X1 > b.X2)
				return a;

			BoundingBox intersectBox = new BoundingBox(0, 0, 0, 0);

			if ((a.X1 == a.X2) || (b.X1 == b.X2)) 
				return intersectBox;

			intersectBox.X1 = a.X1 < b.X1 ? b.X1 : a.X1;
			intersectBox.Y1 = a.Y1 < b.Y1 ? b.Y1 : a.Y1;
			intersectBox.X2 = a.X2 > b.X2 ? b.X2 : a.X2;
			intersectBox.Y2 = a.Y2 > b.Y2 ? b.Y2 : a.Y2;

			if (intersectBox.X2 < intersectBox.X1 || intersectBox.Y2 < intersectBox.Y1)
			{
				intersectBox.X1 = intersectBox.Y1 = intersectBox.X2 = intersectBox.Y2 = 0;
			}
			return intersectBox;
		}
		/// <summary>
		/// Follows the same rules as the Intersect above but writes into r. In the unset cases r is
		/// reassigned to a or b itself, so later changes made through r alter that box.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void Intersect(BoundingBox a, BoundingBox b, ref BoundingBox r)
		{
			if (a.X1 > a.X2)
			{
				r = b;
				return;
			}
			if (b.X1 > b.X2)
			{
				r = a;
				return;
			}

			if ((a.X1 == a.X2) || (b.X1 == b.X2))
			{
				r.X1 = r.Y1 = r.X2 = r.Y2 = 0;
				return;
			}

			r.X1 = a.X1 < b.X1 ? b.X1 : a.X1;
			r.Y1 = a.Y1 < b.Y1 ? b.Y1 : a.Y1;
			r.X2 = a.X2 > b.X2 ? b.X2 : a.X2;
			r.Y2 = a.Y2 > b.Y2 ? b.Y2 : a.Y2;

			if (r.X2 < r.X1 || r.Y2 < r.Y1)
			{
				r.X1 = r.Y1 = r.X2 = r.Y2 = 0;
			}
		}

		/// <summary>
		/// Unlike Intersect, an unset argument is itself returned, and a zero-width argument
		/// returns the other one. A new box is built only when both have positive width.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static BoundingBox Union(BoundingBox a, BoundingBox b)
		{
			BoundingBox unionBox = new BoundingBox(0, 0, 0, 0);
			if (a.X1 > a.X2)
				return a;
			if (b.X1 > b.X2)
				return b;
			if (a.X1 == a.X2)
				return b;
			if (b.X1 == b.X2) 
				return a;

			unionBox.X1 = a.X1 < b.X1 ? a.X1 : b.X1;
			unionBox.Y1 = a.Y1 < b.Y1 ? a.Y1 : b.Y1;
			unionBox.X2 = a.X2 > b.X2 ? a.X2 : b.X2;
			unionBox.Y2 = a.Y2 > b.Y2 ? a.Y2 : b.Y2;

			return unionBox;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static bool AreEqual(BoundingBox a, BoundingBox b)
		{
			return (((a.X1 == b.X1) && (a.Y1 == b.Y1)) && ((a.X2 == b.X2) && (a.Y2 == b.Y2)));
		}
		public override string ToString()
		{
			return String.Format(PaneStack.CloneDirectory(28980), this.X1, this.Y1, this.X2, this.Y2);
		}
		#endregion Methods
	}
}
