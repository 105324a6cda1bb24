/*
 * Holds one node of a singly linked path: a command byte, a flat array of x,y coordinates and a
 * link to the next node. The copy constructor clones the point array but not the link.
 * AllocateTextFile transforms the points in place by an affine matrix, and ToString prints the
 * coordinates followed by a command name.
 */
using System;
using System.ComponentModel;
using System.Text;
using MivaFen.Graphics;

namespace MivaFen.Rendering.Core
{
	/// <summary>
	/// Represents graphic path item.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class GraphicPathItem
	{
		/// <summary>
		/// These values differ from the GraphicPathItemCommand constants; ToString compares the
		/// type only against the latter.
		/// </summary>
		internal const Int32 TypeStop = 0;
		internal const Int32 TypeMoveTo = 16;
		internal const Int32 TypeLineTo = 32;
		internal const Int32 TypeCCurve = 64;
		internal const Int32 TypeVCurve = 128;
		internal const Int32 TypeYCurve = 240;

		Byte type;
		Double[] points;
		GraphicPathItem next;

		internal GraphicPathItem()
		{
		}

		internal GraphicPathItem(GraphicPathItem item)
		{
			type = item.type;
			// Reads through the Points property, so a null source array throws here; Next stays
			// null in the copy.
			points = (Double[])item.Points.Clone();
		}

		/// <summary>
		/// Gets or sets type for points.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Byte ItemCommand
		{
			get
			{
				return type;
			}
			set
			{
				type = value;
			}
		}

		/// <summary>
		/// Gets or sets points that defines sub path.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Double[] Points
		{
			get
			{
				return points;
			}
			set
			{
				points = value;
			}
		}

		/// <summary>
		/// Gets or sets next item.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public GraphicPathItem Next
		{
			get
			{
				return next;
			}
			set
			{
				next = value;
			}
		}

		internal void AllocateTextFile(PdfMatrix m)
		{
			if (points != null)
			{
				Double x;
				Double y;
				// Stepping by two up to Length - 1 treats the array as x,y pairs, and a trailing
				// odd value is left untransformed. Example: with M11=2, M22=3, TX=1 and the rest
				// 0, the point (1,1) becomes (3,3).
				for (Int32 i = 0; i < points.Length - 1; i += 2)
				{
					x = (m.M11 * points[i]) + (m.M21 * points[i + 1]) + m.TX;
					y = (m.M12 * points[i]) + (m.M22 * points[i + 1]) + m.TY;

					points[i] = x;
					points[i + 1] = y;
				}
			}
		}

		#region public override String ToString()
		public override String ToString()
		{
			StringBuilder sb = new StringBuilder();
			for (Int32 i = 0; i < this.points.Length; i++)
			{
				sb.AppendFormat("{0} ", this.points[i]);
			}

			// A type of 255 prints coordinates only; a type the switch does not match appends an
			// empty name.
			if (type != 255)
			{
				String op = "";
				switch (this.type)
				{
					case GraphicPathItemCommand.MoveTo: //MoveTo
						op = "MoveTo";
					break;

					case GraphicPathItemCommand.LineTo: //LineTo
						op = "LineTo";
					break;

					case GraphicPathItemCommand.CCurve: //CCurve
						op = "CCurve";
					break;

					case GraphicPathItemCommand.VCurve: //VCurve
						op = "VCurve";
					break;

					case GraphicPathItemCommand.YCurve: //YCurve
						op = "YCurve";
					break;

					case GraphicPathItemCommand.Close:
						op = "Close";
					break;
				}

				sb.Append(op);
			}

			return sb.ToString();
		}
		#endregion
	}
}
