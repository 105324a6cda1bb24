/*
 * File-attachment annotation mode without a drag preview: a release over a page places a
 * PdfFileAttachmentAnnotation at the press point, coloured from the view's default file attachment
 * appearance, and adds it through DeployPage.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
	class PluginOptions : StreamSettings
	{
		internal PluginOptions(PdfDocumentView pdfView)
			: base(pdfView)
		{
			lineToken = pdfView.DefaultFileAttachmentAnnotationAppearance;
		}

		internal override bool UncheckComponent(System.Windows.Point pos, System.Windows.Input.MouseButton mouseButton)
		{
			return mouseButton != System.Windows.Input.MouseButton.Left;
		}

		internal override void BuildConnection(DeploymentProvider pageView, System.Windows.Point pageMousePosition, System.Windows.Point startMousePosition, System.Windows.Input.MouseButton mouseButton)
		{
			if (pageView != null)
			{
				// parentId must name the page before RemoveAssistant and DeployPage read it; it is
				// cleared afterwards whether or not a page was under the pointer.
				parentId = pageView;

				MivaFen.Annotations.PdfFileAttachmentAnnotation linkAnnotation = new MivaFen.Annotations.PdfFileAttachmentAnnotation();
				linkAnnotation.Location = RemoveAssistant(startMousePosition.X, startMousePosition.Y);

				double opacity = 1.0;

				linkAnnotation.InteriorColor = ReplaceOptions(lineToken, out opacity);
				if (linkAnnotation.InteriorColor != null)
				{
					linkAnnotation.Opacity = opacity;
				}

				System.Windows.Media.Pen outline = lineToken.Outline;

				if (outline != null)
				{
					System.Windows.Media.SolidColorBrush brush = outline.Brush as System.Windows.Media.SolidColorBrush;

					if (brush != null)
					{
						linkAnnotation.OutlineColor = new MivaFen.Graphics.PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
						// A solid outline's alpha overrides the fill opacity set above; alpha 255
						// gives 1.0.
						linkAnnotation.Opacity = brush.Color.A / 255.0;
					}
				}

				DeployPage(linkAnnotation);
			}

			parentId = null;
		}
	}
}
