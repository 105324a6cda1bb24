/*
 * Thin drawing helper over a PdfGraphics object, which must be assigned through CheckConnection
 * before any draw call. It draws lines, filled rectangles, and text labels with an optional
 * background strip.
 */
using MivaFen;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.iOS
{
	internal class ResourceType
	{
		private PdfGraphics pdfGraphX;

		internal ResourceType() 
		{ }

		//	specify pdf page graphic pdf
		internal PdfGraphics CheckConnection
		{
			get
			{
				return this.pdfGraphX;
			}
			set
			{
				this.pdfGraphX = value;
			}
		}

		//	draw line vector
		internal void SavePartition(double x2D, double y2D, double widthPt, double heightPt, PdfColor color)
		{
			// Pen width is fixed at 0.3. widthPt and heightPt are passed to DrawLine as the two
			// values after the start point.
			PdfPen pen = new PdfPen(color, 0.3f);
			this.pdfGraphX.DrawLine(pen, x2D, y2D, widthPt, heightPt);
		}

		//	pixel rectangle
		internal void DeployResource(double x2D, double y2D, double widthPix, double heightPix, PdfColor color)
		{
			// A zero width draws nothing, but a zero height does not stop the call.
			if (widthPix == 0)
				return;

			PdfBrush brush = new PdfBrush(color);
			this.pdfGraphX.DrawRectangle(null, brush, x2D, y2D, widthPix, heightPix, 0);
		}

		//	convenient with centered horizontal alignment
		internal void ClearClient(string text, PdfFont textStyle, double x2D, double y2D, double widthPt, double heightPt, double backgroundWidthPt,
								  PdfStringVerticalAlign vertAlign, PdfColor color, PdfColor colorBackground)
		{
			ClearClient(text, textStyle, x2D, y2D, widthPt, heightPt, backgroundWidthPt, PdfStringHorizontalAlign.Center, vertAlign, color, colorBackground);
		}

		//	draw text with background
		internal void ClearClient(string text, PdfFont textStyle, double x2D, double y2D, double widthPt, double heightPt, double backgroundWidthPt,
								  PdfStringHorizontalAlign alignHeader, PdfStringVerticalAlign vertAlign, PdfColor color, PdfColor colorBackground)
		{
			PdfBrush brushText = new PdfBrush(color);
			PdfBrush brushBackground = null;
			// A null background color leaves the brush null, and that null brush is still handed
			// to DrawRectangle below.
			if (colorBackground != null)
				brushBackground = new PdfBrush(colorBackground);
            double textHeight = 0;
            textHeight = textStyle.Size;

            PdfStringAppearanceOptions textAppearance = new PdfStringAppearanceOptions(textStyle, null, brushText);
            PdfStringLayoutOptions textLayout = new PdfStringLayoutOptions();
            textLayout.HorizontalAlign = alignHeader;
            textLayout.VerticalAlign = vertAlign;

            // The layout X is the point the alignment refers to. For x2D 20 and width 100, Center
            // gives 70, Right gives 120, and anything else gives 20.
            switch (alignHeader)
            {
                case PdfStringHorizontalAlign.Center:
                    textLayout.X = x2D + widthPt / 2;
                    break;
                case PdfStringHorizontalAlign.Right:
                    textLayout.X = x2D + widthPt;
                    break;
                default:
                    textLayout.X = x2D;
                    break;
            }

            // The background strip is centered on the box whatever the horizontal alignment, and
            // it is one font size tall. With x2D 20, width 100 and backgroundWidthPt 40, it spans
            // from 50 to 90.
            if (vertAlign == PdfStringVerticalAlign.Top)
            {
                //	background title
                this.pdfGraphX.DrawRectangle(null, brushBackground, x2D + widthPt / 2 - backgroundWidthPt / 2, y2D, backgroundWidthPt, textHeight, 0);
                textLayout.Y = y2D;
            }

            if (vertAlign == PdfStringVerticalAlign.Bottom)
            {
                //	background title
                this.pdfGraphX.DrawRectangle(null, brushBackground, x2D + widthPt / 2 - backgroundWidthPt / 2, y2D + heightPt - textHeight, backgroundWidthPt, textHeight, 0);
                // Bottom text sits a tenth of the font size above the box bottom. Any vertical
                // alignment other than Top or Bottom draws no background and leaves textLayout.Y
                // as constructed.
                textLayout.Y = y2D + heightPt - textHeight * 0.1;
            }

            this.pdfGraphX.DrawString(text, textAppearance, textLayout);
        }
	}
}
