/*
 * Places a text annotation at the release point, styled from the view's default text-annotation
 * appearance. EnableGroup returns true for any button except the left one. UncheckToolbar sets
 * Location from the release point through CopyCommand and takes the interior color and opacity
 * from the fill. An outline's color and alpha override these, the result goes to CopyVector, and
 * generatorMap is cleared even when no node is given.
 */
using System.Windows.Input;
using MivaFen.Graphics;
using MivaFen.Annotations;
using System.Windows.Media;
using System.Windows;
using MivaFen;

namespace MivaFen.View.Wpf
{
	internal class WindowResolver : MemoryDesigner
	{
		internal WindowResolver(PdfDocumentView userDataAvailable)
			: base(userDataAvailable)
		{
			syncObjectCount = userDataAvailable.DefaultTextAnnotationAppearance;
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

				PdfTextAnnotation pdfAnnotation = new PdfTextAnnotation();

				pdfAnnotation.Location = CopyCommand(valuesAvailable.X, valuesAvailable.Y);

				double opacity = 1;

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
						// The outline alpha replaces the fill opacity; for example, alpha 255
						// gives 1.0 even over a fill opacity of 0.5.
						pdfAnnotation.Opacity = brush.Color.A / 255.0;
					}
				}

				CopyVector(pdfAnnotation);
			}

			generatorMap = null;
        }
	}
}
