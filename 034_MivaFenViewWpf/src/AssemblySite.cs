/*
 * Places a file-attachment annotation at the point where a mouse button is released. The
 * constructor stores the view's default file-attachment appearance in syncObjectCount, and
 * EnableGroup returns true for any button except the left one. UncheckToolbar builds the
 * annotation from the release position and passes it to CopyVector, setting generatorMap to the
 * node only for that call.
 */
using System.Windows.Media;
using System.Windows.Input;
using MivaFen.Annotations;
using System.Windows;
using MivaFen;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
	internal class AssemblySite : MemoryDesigner
	{
        internal AssemblySite(PdfDocumentView userDataAvailable)
			: base(userDataAvailable)
		{
            syncObjectCount = userDataAvailable.DefaultFileAttachmentAnnotationAppearance;
		}

        internal override bool EnableGroup(Point userDataAvailable, MouseButton userDataInitialized)
        {
            return (userDataInitialized != MouseButton.Left);
        }

        internal override void UncheckToolbar(NodeFactory userDataAvailable, Point userDataInitialized, Point valuesAvailable, MouseButton colorHandle)
        {
			if (userDataAvailable != null)
			{
            	generatorMap = userDataAvailable;

				PdfFileAttachmentAnnotation pdfAnnotation = new PdfFileAttachmentAnnotation();

				pdfAnnotation.Location = CopyCommand(valuesAvailable.X, valuesAvailable.Y);
	
				double opacity = 1;
	
				// Opacity is assigned only when there is a fill; without one, Opacity is left
				// untouched.
				pdfAnnotation.InteriorColor = AttachForm(syncObjectCount, out opacity);
				if (pdfAnnotation.InteriorColor != null)
				{
					pdfAnnotation.Opacity = opacity;
				}
	
				Pen outlinePen = syncObjectCount.Outline;
				if (outlinePen != null)
				{
					SolidColorBrush brush = outlinePen.Brush as SolidColorBrush;
					if (brush != null)
					{
						pdfAnnotation.OutlineColor = new PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
						// An outline alpha of 128 gives 128 / 255.0 ≈ 0.502, and this replaces the
						// fill opacity set above.
						pdfAnnotation.Opacity = brush.Color.A / 255.0;
					}
				}
	
				CopyVector(pdfAnnotation);
			}

			// Cleared on every path, including a null node, so generatorMap does not outlive the
			// call.
			generatorMap = null;
        }
	}
}
