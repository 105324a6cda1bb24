using MivaFen.Graphics.Text;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents the string layout options.
	/// </summary>
	public class PdfStringLayoutOptions
	{
		/// <summary>
		/// Represents the string horizontal align.
		/// </summary>
		PdfStringHorizontalAlign horizontalAlign;

		/// <summary>
		/// Represents the string vertical align.
		/// </summary>
		PdfStringVerticalAlign verticalAlign;

		/// <summary>
		/// Represents the X offset in points from the left outer corner of graphics object.
		/// </summary>
		double x;

		/// <summary>
		/// Internal coordinates exposed through CloseMenuItem; they are not set by either
		/// constructor.
		/// </summary>
		double[] values;

		/// <summary>
		/// Represents the Y offset in points from the left outer corner of graphics object.
		/// </summary>
		double y;

		/// <summary>
		/// Represents the width in points of graphics object.
		/// </summary>
		double width;

		/// <summary>
		/// The height in points of the graphics object.
		/// </summary>
		double height;

		/// <summary>
		/// The angle in degrees of rotation of the text.
		/// </summary>
		double rotation;

		/// <summary>
		/// The adjustment of the leading created by the <c ref="ShowTextOperator">ShowTextOperator</c>
		/// </summary>
		double lineSpacingAdjustment;

		/// <summary>
		/// The value indicating should wrap the word if it does not fit into width of control when AutoWrap is set to true.
		/// </summary>
		bool forceLongWordsWrap;

		/// <summary>
		/// The layout direction of the text.
		/// </summary>
		PdfTextDirection textDirection;

		/// <summary>
		/// Initializes a new instance of a PdfStringLayoutOptions.
		/// </summary>
		public PdfStringLayoutOptions ()
		{

			// Defaults put text at the top-left with no offset, size or rotation, and long words
			// are not force-wrapped.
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
		/// Initializes a new instance of the PdfStringLayoutOptions class.
		/// </summary>
		/// <param name="source">The PdfStringLayoutOptions to initialize with.</param>
		public PdfStringLayoutOptions (PdfStringLayoutOptions source)
		{

			// The copy takes neither LineSpacingAdjustment, TextDirection nor the internal values
			// array; these fields stay at their defaults in the new instance.
			horizontalAlign = source.HorizontalAlign;
			verticalAlign = source.VerticalAlign;
			x = source.X;
			y = source.Y;
			width = source.Width;
			height = source.Height;
			rotation = source.Rotation;
			forceLongWordsWrap = source.ForceLongWordsWrap;
		}

		#region Properties
		/// <summary>
		/// Gets or sets a horizontal rendering positioning of glyphs.
		/// </summary>
		public PdfStringHorizontalAlign HorizontalAlign {

			get { return horizontalAlign; }
			set { horizontalAlign = value; }
		}

		/// <summary>
		/// Gets or sets a vertical rendering positioning of glyphs.
		/// </summary>
		public PdfStringVerticalAlign VerticalAlign {

			get { return verticalAlign; }
			set { verticalAlign = value; }
		}

		/// <summary>
		/// Gets or sets the X offset in points from the left outer corner of graphics object.
		/// </summary>
		public double X {

			get { return x; }
			set { x = value; }
		}

		internal double[] CloseMenuItem {

			get { return values; }
			set { values = value; }
		}

		/// <summary>
		/// Gets or sets the Y offset in points from the left outer corner of graphics object.
		/// </summary>
		public double Y {

			get { return y; }
			set { y = value; }
		}

		/// <summary>
		/// Gets or sets the width in points of graphics object.
		/// </summary>
		public double Width {

			get { return width; }
			set { width = value; }
		}

		/// <summary>
		/// Gets or sets the height in points of the graphics object.
		/// </summary>
		public double Height {

			get { return height; }
			set { height = value; }
		}

		/// <summary>
		/// Gets or sets the angle in degrees of rotation of the text.
		/// </summary>
		public double Rotation {

			get { return rotation; }
			set { rotation = value; }
		}

		/// <summary>
		/// Gets or sets the adjustment of the leading created by the <c ref="ShowTextOperator">ShowTextOperator</c>
		/// </summary>
		public double LineSpacingAdjustment {

			get { return lineSpacingAdjustment; }
			set { lineSpacingAdjustment = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating should wrap the word if it does not fit into width of control when AutoWrap is set to true.
		/// </summary>
		public bool ForceLongWordsWrap {
			
			get { return forceLongWordsWrap; }
			set { forceLongWordsWrap = value; }
		}

		/// <summary>
		/// Gets or sets a layout direction of the text.
		/// </summary>
		public PdfTextDirection TextDirection {
			
			get { return textDirection; }
			set { textDirection = value; }
		}

		#endregion
	}
}
