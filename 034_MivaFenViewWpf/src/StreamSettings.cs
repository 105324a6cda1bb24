/*
 * Creates a circle annotation over the dragged rectangle, previewed with a WPF Ellipse and styled
 * from the view's default circle appearance.
 */
using System.Windows.Shapes;
using System.Windows.Input;//MouseButtonEventArgs
using System.Windows.Controls;// Canvas
using System.Windows;// Point
using System.Windows.Media;// Pen
using MivaFen.Graphics;
using MivaFen.Annotations;
using MivaFen;

namespace MivaFen.View.Wpf
{
	internal class StreamSettings : LineContext
	{
		internal StreamSettings(PdfDocumentView userDataAvailable)
			: base(userDataAvailable, userDataAvailable.DefaultCircleAnnotationAppearance, new Ellipse())
		{
		}

		protected override void ExitVector()
		{
			PdfCircleAnnotation pdfCircleAnnotation = new PdfCircleAnnotation();

			double opacity = 1;

			pdfCircleAnnotation.InteriorColor = AttachForm(syncObjectCount, out opacity);
			if (pdfCircleAnnotation.InteriorColor != null)
			{
				pdfCircleAnnotation.Opacity = opacity;
			}

			// When an outline border exists, its alpha replaces the fill opacity set above; with
			// neither a fill nor a border, Opacity is never assigned.
			pdfCircleAnnotation.Border = SearchCondition(syncObjectCount, out opacity);
			if (pdfCircleAnnotation.Border != null)
			{
				pdfCircleAnnotation.Opacity = opacity;
			}

			BatchBuildConnection(pdfCircleAnnotation);
			CopyVector(pdfCircleAnnotation);
		}
	}
}
