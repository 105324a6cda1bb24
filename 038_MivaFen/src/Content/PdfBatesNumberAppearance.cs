using System;
using MivaFen.Graphics;

namespace MivaFen.Content
{
	/// <summary>
	/// Represents bates number appearance options.
	/// </summary>
	public class PdfBatesNumberAppearance
	{
		/// <summary>
		/// Defaults are 8 point Helvetica, a default RGB brush and the origin point.
		/// </summary>
		private PdfFont font;
		private PdfBrush brush;

		private PdfPoint location;
		private PdfStringHorizontalAlign horizontalAlign;
		private PdfStringVerticalAlign verticalAlign;

		/// <summary>
		/// Create new instance of the bates number appearance options.
		/// </summary>
		public PdfBatesNumberAppearance()
		{
			font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 8);
			brush = new PdfBrush(new PdfRgbColor());
			location = new PdfPoint(0, 0);
		}

		/// <summary>
		/// Gets or sets pdf font used to write bates number.
		/// </summary>
		public PdfFont Font
		{
			get
			{
				return font;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				font = value;
			}
		}

		/// <summary>
		/// Gets or sets pdf brush used to write bates number.
		/// </summary>
		public PdfBrush Brush
		{
			get
			{
				return brush;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				brush = value;
			}
		}

		/// <summary>
		/// Gets or sets top left point of the bounding rectangle where bates number would be written.
		/// </summary>
		public PdfPoint Location
		{
			get
			{
				return location;
			}
			// Font, Brush and Location never hold null, so the drawing code needs no null checks.
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				location = value;
			}
		}

		/// <summary>
		/// Gets or set horizontal placement of the bates number in the bounding rectangle.
		/// </summary>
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

		/// <summary>
		/// Gets or set vertical placement of the bates number in the bounding rectangle.
		/// </summary>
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
	}
}
