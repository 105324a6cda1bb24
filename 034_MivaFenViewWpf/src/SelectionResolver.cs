/*
 * Creates a link annotation over the dragged rectangle, previewed with a WPF Rectangle. Its URI
 * action target comes from DatabaseLayout.CloneMenu, and its border comes from the view's default
 * link appearance.
 */
using System.Windows.Shapes;
using System;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.Actions;
using System.Windows.Input;// MouseButtonEventArgs
using System.Windows.Controls;// Canvas
using System.Windows;// Point
using System.Windows.Media;// Pen
using MivaFen;

namespace MivaFen.View.Wpf
{
	internal class SelectionResolver : LineContext
	{
		internal SelectionResolver(PdfDocumentView userDataAvailable)
			: base(userDataAvailable, userDataAvailable.DefaultLinkAnnotationAppearance, new System.Windows.Shapes.Rectangle())
		{
		}

		protected override void ExitVector()
		{
			PdfLinkAnnotation pdfLinkAnnotation = new PdfLinkAnnotation();
			
			pdfLinkAnnotation.Action = new PdfUriAction(DatabaseLayout.CloneMenu(8634));

			double strokeOpacity;
			pdfLinkAnnotation.Border = SearchCondition(syncObjectCount, out strokeOpacity);
			// The rectangle is set before CopyVector receives the link.
			BatchBuildConnection(pdfLinkAnnotation);
			CopyVector(pdfLinkAnnotation);
		}
	}
}
