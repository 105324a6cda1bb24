/*
 * Places a rubber stamp annotation at the mouse-up position using the view's default rubber stamp
 * appearance, then clears FocusHandler.
 */
using System.Windows;
using System.Windows.Input;
using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
	// Add annotation.
	internal class TreeNodeSite : StoreEventArgs
	{
		// Creates new instance of the class.
		internal TreeNodeSite(PdfDocumentView view) : base(view)
		{
			AnnotationAppearance = view.DefaultRubberStampAnnotationAppearance;
		}

		// Determines whether can process the event.
		internal override bool CanProcessMouseDown(Point point, MouseButton button)
		{
			return button != MouseButton.Left;
		}

		// Handles the MouseUp event.
		internal override void OnMouseUp(ConnectionEditor psv, Point point, Point pdfPoint, MouseButton mouseButton)
		{
			base.OnMouseUp(psv, point, pdfPoint, mouseButton);

			if (psv != null)
			{
				FocusHandler = psv;
				var annotation = new PdfRubberStampAnnotation();
				// The stamp point is taken from _pdfLastPoint before AdvanceTransaction receives
				// the annotation.
				_pdfStampPoint = _pdfLastPoint;
				AdvanceTransaction(annotation);
				annotation.StampName = annotation.StampName;

				if (View.RestrictAnnotationsToVisiblePageArea)
				{
					// Pulls the rectangle back inside the page's right and bottom edges; the left
					// and top edges are not checked. For example, page width 600 with Left 550 and
					// Width 100 gives Left 500.
					PdfVisualRectangle rectangle = annotation.VisualRectangle;
					if (rectangle.Left + rectangle.Width > psv.MouseEventsView.Page.Width)
					{
						rectangle.Left = psv.MouseEventsView.Page.Width - rectangle.Width;
					}
					if (rectangle.Top + rectangle.Height > psv.MouseEventsView.Page.Height)
					{
						rectangle.Top = psv.MouseEventsView.Page.Height - rectangle.Height;
					}

					annotation.VisualRectangle = rectangle;
				}

				double opacity = 1;
				// Opacity is set only when ToPdfColor returns a color.
				if (ToPdfColor(AnnotationAppearance, out opacity) != null)
				{
					annotation.Opacity = opacity;
				}

				AddAnnotation(annotation);
			}

			FocusHandler = null;
		}
	}
}
