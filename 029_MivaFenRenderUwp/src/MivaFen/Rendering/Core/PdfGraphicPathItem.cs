/*
 * Stores a drawing path as a chain of nodes, each holding a command byte and a flat array of x,y
 * coordinate pairs, linked through Next. GraphicPathItemCommand supplies the command codes.
 * Transform maps every pair of a node through an affine matrix in place, and ToString prints the
 * coordinates followed by a one-letter operator.
 */
using System.ComponentModel;
using System.Text;

using MivaFen.Graphics;

namespace MivaFen.Rendering.Core
{
	[EditorBrowsableAttribute( EditorBrowsableState.Never )]
	public class GraphicPathItemCommand
	{
		public const byte Stop = 0x0;
		public const byte MoveTo = 0x1;
		public const byte LineTo = 0x2;
		public const byte CCurve = 0x3;
		public const byte VCurve = 0x4;
		public const byte YCurve = 0x5;
		public const byte Close = 0x6;

		public const byte EndPoly = 0xF;
		/// <summary>
		/// Mask keeps the low four bits, where the command codes sit; the FLAG_ constants of
		/// GraphicPathItem occupy bits 4 to 7, so FLAG_MASK works out to 0xF0.
		/// </summary>
		public const byte Mask = 0xF;
	}

	[EditorBrowsableAttribute( EditorBrowsableState.Never )]
	public class GraphicPathItem
	{
		internal const int CMD = 0;
		internal const int FLAG_START = ( 1 << 4 );
		internal const int FLAG_MOVETO = ( 1 << 5 );
		internal const int FLAG_CLOSE = ( 1 << 6 );
		internal const int FLAG_PREV = ( 1 << 7 );
		internal const int FLAG_MASK = ( CMD | FLAG_START | FLAG_MOVETO | FLAG_CLOSE | FLAG_PREV );

		private byte command;
		private double[] points;
		private GraphicPathItem next;

		internal GraphicPathItem() { }

		/// <summary>
		/// Copies the command and clones the points array, so transforming the copy leaves the
		/// source untouched; Next stays null.
		/// </summary>
		internal GraphicPathItem( GraphicPathItem source )
		{
			command = source.command;
			this.points = source.Points != null ? (double[])source.Points.Clone() : null;
		}

		[EditorBrowsableAttribute( EditorBrowsableState.Never )]
		public byte ItemCommand
		{
			get
			{
				return command;
			}
			set
			{
				command = value;
			}
		}

		[EditorBrowsableAttribute( EditorBrowsableState.Never )]
		public double[] Points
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

		[EditorBrowsableAttribute( EditorBrowsableState.Never )]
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

		internal void Transform( PdfMatrix matrix )
		{
			if( this.points != null )
			{
				double x, y;
				// The Length - 1 bound keeps k + 1 inside the array; a trailing odd value is left
				// unchanged.
				for( int k = 0; k < this.points.Length - 1; k += 2 )
				{
					// Both results go to locals before writing back because y needs the original
					// x. Example: point (2,3) with M11 = M22 = 1, M12 = M21 = 0, TX = 10 and TY =
					// 5 becomes (12,8).
					x = matrix.M11 * this.points[k] + matrix.M21 * this.points[k + 1] + matrix.TX;
					y = matrix.M12 * this.points[k] + matrix.M22 * this.points[k + 1] + matrix.TY;

					this.points[k] = x;
					this.points[k + 1] = y;
				}
			}
		}

		public override string ToString()
		{
			var sb = new StringBuilder();

			if( points != null )
			{
				for( int j = 0; j < points.Length; j++ )
				{
					sb.AppendFormat( "{0:0.######} ", points[j] );
				}
			}

			// A command of 0xFF suppresses the operator letter; Stop, EndPoly or any other code
			// not listed prints "X".
			if( command != 0xFF )
			{
				string s = "X";

				switch( command )
				{
					case GraphicPathItemCommand.MoveTo:
						s = "m";
						break;

					case GraphicPathItemCommand.LineTo:
						s = "l";
						break;

					case GraphicPathItemCommand.CCurve:
						s = "c";
						break;

					case GraphicPathItemCommand.VCurve:
						s = "v";
						break;

					case GraphicPathItemCommand.YCurve:
						s = "y";
						break;

					case GraphicPathItemCommand.Close:
						s = "h";
						break;
				}

				sb.Append( s );
			}

			return sb.ToString();
		}
	}
}
