/*
 * Turns a dragged rectangle into a free-text annotation. The LineContext base receives a WPF
 * Rectangle and the view's default free-text appearance. ExitVector copies that appearance's fill,
 * border color, border width and alpha onto the annotation.
 */
using System.Windows.Shapes;
using MivaFen.Annotations;
using MivaFen.Graphics;
using System.Windows.Input;//MouseButtonEventArgs
using System.Windows.Controls;// Canvas
using System.Windows; // Point
using System.Windows.Media;// Pen
using MivaFen;

namespace MivaFen.View.Wpf
{
	internal class DatabaseEditor : LineContext
	{
		internal DatabaseEditor(PdfDocumentView userDataAvailable)
			: base(userDataAvailable, userDataAvailable.DefaultFreeTextAnnotationAppearance, new System.Windows.Shapes.Rectangle())
		{
		}

		protected override void ExitVector()
		{
			PdfFreeTextAnnotation pdfFreeTextAnnotation = new PdfFreeTextAnnotation();
			double opacity = 1;

			pdfFreeTextAnnotation.InteriorColor = AttachForm(syncObjectCount, out opacity);
			if (pdfFreeTextAnnotation.InteriorColor != null)
			{
				pdfFreeTextAnnotation.Opacity = opacity;
			}

			Pen outlinePen = syncObjectCount.Outline;
			if (outlinePen != null)
			{
				SolidColorBrush brush = outlinePen.Brush as SolidColorBrush;
				if (brush != null)
				{
					pdfFreeTextAnnotation.BorderColor = new PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
					pdfFreeTextAnnotation.BorderWidth = outlinePen.Thickness;
					// When an outline brush exists, its alpha replaces the fill opacity set
					// earlier; for example, alpha 204 gives 0.8.
					pdfFreeTextAnnotation.Opacity = brush.Color.A / 255.0;
				}
			}

			// The rectangle is assigned through BatchBuildConnection before CopyVector receives
			// the annotation.
			BatchBuildConnection(pdfFreeTextAnnotation);
			CopyVector(pdfFreeTextAnnotation);
		}
	}
}
