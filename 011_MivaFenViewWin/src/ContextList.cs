/*
 * Adds a text annotation at the point where the left mouse button is released on a page, styled
 * from the view's default text annotation appearance. Press and move do nothing.
 */
using System.Drawing;
using System.Windows.Forms;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.View.Annotations;

namespace MivaFen.View.Win;

internal class ContextList : WindowLayout
{
	private PathVisualAppearance appearance;

	internal ContextList(PdfDocumentView view)
		: base(view)
	{
		appearance = view.DefaultTextAnnotationAppearance;
	}

	/// <summary>
	/// Returns false only for the left button.
	/// </summary>
	internal override bool CloneOutline(System.Drawing.Point point, MouseButtons buttons)
	{
		return buttons != MouseButtons.Left;
	}

	internal override void Delete(PathTable page, System.Drawing.Point point, MouseButtons buttons)
	{
	}

	internal override void RemoveSymbol(PathTable page, System.Drawing.Point point, MouseButtons buttons)
	{
	}

	internal override void UnregisterClient(PathTable page, System.Drawing.Point point, MouseButtons buttons)
	{
		// A release outside any page (page is null) adds nothing.
		if (page != null)
		{
			pathPosition = page;
			// The page's SplitPane converts the release point into the annotation's page location.
			PdfTextAnnotation pdfTextAnnotation = new PdfTextAnnotation();
			((PdfAnnotation)pdfTextAnnotation).Location = pathPosition.SplitPane(point.X, point.Y);
			SolidBrush fill = appearance.Fill;
			if (fill != null)
			{
				pdfTextAnnotation.InteriorColor = new PdfRgbColor(fill.Color.R, fill.Color.G, fill.Color.B);
				// The fill alpha sets Opacity only when the fill is not opaque. When an outline
				// exists, its alpha below overrides that value.
				if (fill.Color.A < byte.MaxValue)
				{
					((PdfMarkupAnnotation)pdfTextAnnotation).Opacity = (double)(int)fill.Color.A / 255.0;
				}
			}
			System.Drawing.Pen outline = appearance.Outline;
			if (outline != null)
			{
				pdfTextAnnotation.OutlineColor = new PdfRgbColor(outline.Color.R, outline.Color.G, outline.Color.B);
				((PdfMarkupAnnotation)pdfTextAnnotation).Opacity = (double)(int)outline.Color.A / 255.0;
			}
			AllocateNode(pdfTextAnnotation);
		}
	}
}
