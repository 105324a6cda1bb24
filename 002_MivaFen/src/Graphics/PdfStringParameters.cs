
/*
 * Holds two plain sets of options for drawing a string. One groups the font, pen and brush used to
 * paint it; the other groups the box, alignment, rotation, line spacing and wrapping used to lay
 * it out. Neither validates its values: the properties store whatever they are given, including
 * null or negative numbers.
 */
namespace MivaFen.Graphics
{
	public class PdfStringAppearanceOptions
	{
		private PdfFont font;
		private PdfPen pen;
		private PdfBrush brush;

		public PdfStringAppearanceOptions()
		{
			font = null;
			pen = null;
			// With no arguments there is no font and no pen, and text is filled with a black RGB
			// brush.
			brush = new PdfBrush(new PdfRgbColor(0, 0, 0));
		}

		public PdfStringAppearanceOptions(PdfFont font, PdfPen pen, PdfBrush brush)
		{
			// The arguments are stored as given, nulls included.
			this.font = font;
			this.pen = pen;
			this.brush = brush;
		}

		public PdfFont Font
		{
			get
			{
				return font;
			}
			set
			{
				font = value;
			}
		}

		public PdfPen Pen
		{
			get
			{
				return pen;
			}
			set
			{
				pen = value;
			}
		}

		public PdfBrush Brush
		{
			get
			{
				return brush;
			}
			set
			{
				brush = value;
			}
		}
	}

	public class PdfStringLayoutOptions
	{
		private PdfStringHorizontalAlign horizontalAlign;
		private PdfStringVerticalAlign verticalAlign;
		private double x;
		private double y;
		private double width;
		private double height;
		private double rotation;
		private double lineSpacingAdjustment;

		private bool forceLongWordsWrap;

		/// <summary>
		/// Defaults to left and top alignment in a zero-sized box at the origin with no rotation;
		/// lineSpacingAdjustment keeps its zero default.
		/// </summary>
		public PdfStringLayoutOptions()
		{
			horizontalAlign = PdfStringHorizontalAlign.Left;
			verticalAlign = PdfStringVerticalAlign.Top;
			x = 0;
			y = 0;
			width = 0;
			height = 0;
			rotation = 0;
			forceLongWordsWrap = false;
		}

		public PdfStringLayoutOptions(PdfStringLayoutOptions source)
		{
			// Copies all nine settings from source one by one, so source must not be null.
			horizontalAlign = source.HorizontalAlign;
			verticalAlign = source.VerticalAlign;
			x = source.X;
			y = source.Y;
			width = source.Width;
			height = source.Height;
			rotation = source.Rotation;
			lineSpacingAdjustment = source.LineSpacingAdjustment;
			forceLongWordsWrap = source.ForceLongWordsWrap;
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
	}
}
