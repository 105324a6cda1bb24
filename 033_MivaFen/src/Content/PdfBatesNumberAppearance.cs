using MivaFen.Graphics;

namespace MivaFen.Content
{
	/// <summary>
	/// Represents PDF Bates number appearance.
	/// </summary>
	public class PdfBatesNumberAppearance
	{
		private PdfFont fontValue;
		private PdfBrush brushValue;
		private PdfPoint locationValue;
		private PdfStringHorizontalAlign horizontalAlignValue;
		private PdfStringVerticalAlign verticalAlignValue;

		/// <summary>
		/// Initializes a new instance of the PdfBatesNumberAppearance class.
		/// </summary>
		public PdfBatesNumberAppearance()
		{
			// Defaults are 8-point Helvetica, a brush with a default RGB color and the origin, so
			// a new appearance can be used without setting anything.
			fontValue = new PdfStandardFont(PdfStandardFontFace.Helvetica, 8.0);
			brushValue = new PdfBrush(new PdfRgbColor());
			locationValue = new PdfPoint(0.0, 0.0);
		}

		/// <summary>
		/// Gets or sets bates number label font.
		/// </summary>
		public PdfFont Font
		{
			get
			{
				return fontValue;
			}
			set
			{
				// Font, brush and location can never be null, so WriteBatesNumber can use them
				// without checks.
				if (value == null)
				{
					throw new System.ArgumentNullException("Font");
				}

				fontValue = value;
			}
		}

		/// <summary>
		/// Gets or sets Bates number label brush.
		/// </summary>
		public PdfBrush Brush
		{
			get
			{
				return brushValue;
			}
			set
			{
				if (value == null)
				{
					throw new System.ArgumentNullException("Brush");
				}

				brushValue = value;
			}
		}

		/// <summary>
		/// Gets or sets Bates number label location.
		/// </summary>
		public PdfPoint Location
		{
			get
			{
				return locationValue;
			}
			set
			{
				if (value == null)
				{
					throw new System.ArgumentNullException("Location");
				}

				locationValue = value;
			}
		}


		/// <summary>
		/// Gets or sets Bates number label horizontal align.
		/// </summary>
		public PdfStringHorizontalAlign HorizontalAlign
		{
			get
			{
				return horizontalAlignValue;
			}
			// Alignment is passed straight to the string layout options when drawing, with no
			// check here.
			set
			{
				horizontalAlignValue = value;
			}
		}

		/// <summary>
		/// Gets or sets Bates number label vertical align.
		/// </summary>
		public PdfStringVerticalAlign VerticalAlign
		{
			get
			{
				return verticalAlignValue;
			}
			set
			{
				verticalAlignValue = value;
			}
		}
	}
}
