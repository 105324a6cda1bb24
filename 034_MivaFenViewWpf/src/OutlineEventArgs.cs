/*
 * Creates a rubber-stamp annotation at the release point, using the view's default rubber-stamp
 * appearance. UncheckToolbar first lets the base record the release points, then collapses the
 * start point onto the release point and builds the rectangle through BatchBuildConnection. When
 * the view restricts annotations to the visible page, the rectangle is shifted left or up to end
 * inside the page before it is passed to CopyVector.
 */
using MivaFen.Annotations;
using MivaFen.Graphics;
using System.Windows.Input;//MouseButtonEventArgs
using System.Windows.Controls;//Canvas
using System.Windows;//Point
using System.Windows.Media;//Pen
using MivaFen;

namespace MivaFen.View.Wpf
{
	internal class OutlineEventArgs : MemoryDesigner
	{
		internal OutlineEventArgs(PdfDocumentView userDataAvailable)
			: base(userDataAvailable)
		{
			syncObjectCount = userDataAvailable.DefaultRubberStampAnnotationAppearance;
		}

		internal override bool EnableGroup(Point userDataAvailable, MouseButton userDataInitialized)
		{
			return (userDataInitialized != MouseButton.Left);
		}

		internal override void UncheckToolbar(NodeFactory userDataAvailable, Point userDataInitialized, Point valuesAvailable, MouseButton colorHandle)
		{
			base.UncheckToolbar(userDataAvailable, userDataInitialized, valuesAvailable, colorHandle);
			if (userDataAvailable != null)
            {
                generatorMap = userDataAvailable;
                PdfRubberStampAnnotation pdfRubberStampAnnotation = new PdfRubberStampAnnotation();
                // With both corners equal, TestBitmap gives outputToken zero width and height at
                // the release point.
                namesID = activeName;
                BatchBuildConnection(pdfRubberStampAnnotation);

                pdfRubberStampAnnotation.StampName = pdfRubberStampAnnotation.StampName;

                if (colorPosition.RestrictAnnotationsToVisiblePageArea)
                {
                    PdfVisualRectangle rectangle = pdfRubberStampAnnotation.VisualRectangle;
                    // The rectangle is moved but never resized: a stamp 100 wide at Left 550 on a
                    // page 612 wide moves to Left 512.
                    if (rectangle.Left + rectangle.Width > userDataAvailable.SelectToolbox.Page.Width)
                    {
                        rectangle.Left = userDataAvailable.SelectToolbox.Page.Width - rectangle.Width;
                    }

                    if (rectangle.Top + rectangle.Height > userDataAvailable.SelectToolbox.Page.Height)
                    {
                        rectangle.Top = userDataAvailable.SelectToolbox.Page.Height - rectangle.Height;
                    }

                    pdfRubberStampAnnotation.VisualRectangle = rectangle;
                }

                double opacity = 1;

                // Only the fill's opacity is applied to the stamp; the returned color is not
                // assigned.
                if ((AttachForm(syncObjectCount, out opacity)) != null)
                {
                    pdfRubberStampAnnotation.Opacity = opacity;
                }

                CopyVector(pdfRubberStampAnnotation);
            }

			// Cleared after every call, even when the node is null.
			generatorMap = null;
        }
	}
}
