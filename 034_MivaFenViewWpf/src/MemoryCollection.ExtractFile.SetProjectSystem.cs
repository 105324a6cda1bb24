/*
 * Text-annotation mode with no drag preview: a release over a page creates a PdfTextAnnotation at
 * the press point, styled from the view's default text appearance, and adds it through DeployPage.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
	class MemoryCollection : StreamSettings
	{
		internal MemoryCollection(PdfDocumentView pdfView)
			: base(pdfView)
		{
			lineToken = pdfView.DefaultTextAnnotationAppearance;
		}

		internal override bool UncheckComponent(System.Windows.Point pos, System.Windows.Input.MouseButton mouseButton)
		{
			return mouseButton != System.Windows.Input.MouseButton.Left;
		}

		internal override void BuildConnection(DeploymentProvider pageView, System.Windows.Point pageMousePosition, System.Windows.Point startMousePosition, System.Windows.Input.MouseButton mouseButton)
		{
			if (pageView != null)
			{
				// RemoveAssistant and DeployPage both read parentId, so it is set before either
				// runs and cleared at the end even when no page was hit.
				parentId = pageView;

				MivaFen.Annotations.PdfTextAnnotation textAnnotation = new MivaFen.Annotations.PdfTextAnnotation();
				textAnnotation.Location = RemoveAssistant(startMousePosition.X, startMousePosition.Y);

				double opacity = 1.0;

				textAnnotation.InteriorColor = ReplaceOptions(lineToken, out opacity);
				if (textAnnotation.InteriorColor != null)
				{
					textAnnotation.Opacity = opacity;
				}

				System.Windows.Media.Pen outline = lineToken.Outline;

				if (outline != null)
				{
					System.Windows.Media.SolidColorBrush brush = outline.Brush as System.Windows.Media.SolidColorBrush;

					if (brush != null)
					{
						textAnnotation.OutlineColor = new MivaFen.Graphics.PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
						// When the outline brush is solid, its alpha replaces any fill opacity; an
						// alpha of 51 gives 0.2.
						textAnnotation.Opacity = brush.Color.A / 255.0;
					}
				}

				DeployPage(textAnnotation);
			}

			parentId = null;
		}
	}
}
