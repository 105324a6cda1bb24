/*
 * Creates a PDF text annotation from a single click. Mouse down and mouse move are ignored. On
 * mouse up over a page, the click point is mapped through the page layout, styled from the view's
 * default text annotation appearance, and passed to ToggleReference.
 */
using System.Drawing;
using System.Windows.Forms;
using MivaFen;
using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
	internal class ClientConverter : CommandLayout
	{
		PathVisualAppearance firstLine;

		internal ClientConverter(PdfDocumentView namesList)
			:
			base(namesList)
		{
			firstLine = namesList.DefaultTextAnnotationAppearance;

		}

		internal override bool BatchBuildForm(Point namesList, MouseButtons nextUri)
		{
			// True for every button except the left one, so a left click gives false.
			return !(nextUri == MouseButtons.Left);
		}

		internal override void UncheckAction(SymbolLayout namesList, Point nextUri, MouseButtons nameInstance)
		{
			// Do not handle mouse down event.
		}

		internal override void EditAddin(SymbolLayout namesList, Point nextUri, MouseButtons nameInstance)
		{
			// Do not handle mouse move event.
		}

		internal override void HideDomain(SymbolLayout namesList, Point nextUri, MouseButtons nameInstance)
		{
			if (namesList != null)
			{
				cancelID = namesList;

				PdfTextAnnotation pdfTextAnnotation = new PdfTextAnnotation();
				// RemoveStream converts the click's pixel x and y through the page layout into the
				// value stored as Location.
				pdfTextAnnotation.Location = cancelID.RemoveStream(nextUri.X, nextUri.Y);

				SolidBrush solidBrush = firstLine.Fill;
				if (solidBrush != null)
				{
					pdfTextAnnotation.InteriorColor = new PdfRgbColor(solidBrush.Color.R, solidBrush.Color.G, solidBrush.Color.B);
					// Fill alpha sets the opacity only when the fill is translucent; for example,
					// alpha 128 gives 128/255 ≈ 0.502.
					if (solidBrush.Color.A < 255)
					{
						pdfTextAnnotation.Opacity = solidBrush.Color.A / 255.0;
					}
				}

				Pen pen = firstLine.Outline;
				if (pen != null)
				{
					pdfTextAnnotation.OutlineColor = new PdfRgbColor(pen.Color.R, pen.Color.G, pen.Color.B);
					// When an outline exists, its alpha always replaces any opacity taken from the
					// fill.
					pdfTextAnnotation.Opacity = pen.Color.A / 255.0;
				}

				ToggleReference(pdfTextAnnotation);
			}
		}
	}
}
