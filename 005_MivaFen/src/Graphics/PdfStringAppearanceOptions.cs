namespace MivaFen.Graphics
{
	/// <summary>
	/// Holds the font, pen and brush used to draw a string; any of them may be null.
	/// </summary>
	public class PdfStringAppearanceOptions
	{
		/// <summary>
		/// Represents the font.
		/// </summary>
		PdfFont font;

		/// <summary>
		/// Represents the pen used when stroking.
		/// </summary>
		PdfPen pen;

		/// <summary>
		/// Represents the brush used when painting.
		/// </summary>
		PdfBrush brush;

		#region .ctors

		/// <summary>
		/// Initializes new empty instance of PdfStringAppearanceOptions.
		/// </summary>
		public PdfStringAppearanceOptions() {
			
			// A default instance has no font or pen, but it does have a black brush, so text can
			// still be painted.
			font = null;
			pen = null;
			brush = new PdfBrush(new PdfRgbColor(0, 0, 0));
		}

		/// <summary>
		/// Initializes new non-empty instance of PdfStringAppearanceOptions.
		/// </summary>
		public PdfStringAppearanceOptions(PdfFont font, PdfPen pen, PdfBrush brush) {
			
			// The references are stored as given, with no null checks and no copies.
			this.font = font;
			this.pen = pen;
			this.brush = brush;
		}

		#endregion


		#region .props
		/// <summary>
		/// Gets/sets the font.
		/// </summary>
		public PdfFont Font {
			
			get { return font; }
			set { font = value; }
		}

		/// <summary>
		/// Gets/sets the Pen.
		/// </summary>
		public PdfPen Pen {
			
			get { return pen; }
			set { pen = value; }
		}

		/// <summary>
		/// Gets/sets the Brush.
		/// </summary>
		public PdfBrush Brush {
			
			get { return brush; }
			set { brush = value; }
		}

		#endregion
	}
}
