/*
 * Holds the settings used to place one laid-out string: target box position and size, horizontal
 * and vertical alignment, rotation, line spacing adjustment, long-word wrapping and text
 * direction. It is a plain mutable holder with a copy constructor.
 */
using MivaFen.Graphics.Text;

namespace MivaFen.Graphics
{
	public class PdfStringLayoutOptions
	{
		PdfStringHorizontalAlign horizontalAlign;

		PdfStringVerticalAlign verticalAlign;

		double x;

		double[] layoutValues;

		double y;

		double width;

		double height;

		double rotation;

		double lineSpacingAdjustment;

		bool forceLongWordsWrap;

		PdfTextDirection textDirection;

		public PdfStringLayoutOptions()
		{
			// Defaults put text top-left at the origin with a zero-size box and no rotation. Line
			// spacing adjustment and text direction keep their type defaults.
			horizontalAlign = PdfStringHorizontalAlign.Left;
			verticalAlign = PdfStringVerticalAlign.Top;
			x = 0;
			y = 0;
			width = 0;
			height = 0;
			rotation = 0;
			forceLongWordsWrap = false;
		}

		/// <summary>
		/// Copies every public setting, but not the internal layout values array, so a copy starts
		/// with that array null.
		/// </summary>
		public PdfStringLayoutOptions(PdfStringLayoutOptions source)
		{
			horizontalAlign = source.HorizontalAlign;
			verticalAlign = source.VerticalAlign;
			x = source.X;
			y = source.Y;
			width = source.Width;
			height = source.Height;
			rotation = source.Rotation;
			forceLongWordsWrap = source.ForceLongWordsWrap;
			lineSpacingAdjustment = source.LineSpacingAdjustment;
			textDirection = source.TextDirection;
		}

		public PdfStringHorizontalAlign HorizontalAlign
		{
			get
			{
				return horizontalAlign;
			}

			set
			{
				horizontalAlign = value;
			}
		}

		public PdfStringVerticalAlign VerticalAlign
		{
			get
			{
				return verticalAlign;
			}

			set
			{
				verticalAlign = value;
			}
		}

		public double X
		{
			get
			{
				return x;
			}

			set
			{
				x = value;
			}
		}

		/// <summary>
		/// The array is stored and returned by reference; changes made through either side are
		/// shared.
		/// </summary>
		internal double[] DisconnectPlugin
		{
			get
			{
				return layoutValues;
			}

			set
			{
				layoutValues = value;
			}
		}

		public double Y
		{
			get
			{
				return y;
			}

			set
			{
				y = value;
			}
		}

		public double Width
		{
			get
			{
				return width;
			}

			set
			{
				width = value;
			}
		}

		public double Height
		{
			get
			{
				return height;
			}

			set
			{
				height = value;
			}
		}

		public double Rotation
		{
			get
			{
				return rotation;
			}

			set
			{
				rotation = value;
			}
		}

		public double LineSpacingAdjustment
		{
			get
			{
				return lineSpacingAdjustment;
			}

			set
			{
				lineSpacingAdjustment = value;
			}
		}

		public bool ForceLongWordsWrap
		{
			get
			{
				return forceLongWordsWrap;
			}

			set
			{
				forceLongWordsWrap = value;
			}
		}

		public PdfTextDirection TextDirection
		{
			get
			{
				return textDirection;
			}

			set
			{
				textDirection = value;
			}
		}
	}
}
