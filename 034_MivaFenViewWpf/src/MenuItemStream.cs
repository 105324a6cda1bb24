/*
 * Builds a free text annotation from the view's default free text appearance once the temporary
 * rectangle is finished. The fill becomes the interior color, and a solid outline gives the border
 * color and width. GenerateAspect sets the rectangle before the annotation is passed to
 * CleanImage.
 */
using System.Windows;
using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
    // Handles temporary and permanent free text annotation editors

    internal class MenuItemStream : BuilderTree
    {
        // Constructs the temporary visual editor

        internal MenuItemStream(PdfDocumentView svnMain)
            : base(svnMain, svnMain.DefaultFreeTextAnnotationAppearance, new System.Windows.Shapes.Rectangle())
        {
        }

        // Creates a permanent annotation

        protected override void FormatDatabase()
        {
            var newAnnotation = new PdfFreeTextAnnotation();

            var opacity = 1.0;

            newAnnotation.InteriorColor = ShowAssistant(windowHandle, out opacity);
            if (newAnnotation.InteriorColor != null)
            {
                newAnnotation.Opacity = opacity;
            }

            var pen = windowHandle.Outline;
            if (pen != null)
            {
                var brush = pen.Brush as System.Windows.Media.SolidColorBrush;
                if (brush != null)
                {
                    newAnnotation.BorderColor = new PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
                    newAnnotation.BorderWidth = pen.Thickness;

                    // The outline alpha overrides any opacity taken from the fill; for example, an
                    // alpha of 255 gives 1.0.
                    newAnnotation.Opacity = brush.Color.A / 255.0;
                }
            }

            GenerateAspect(newAnnotation);

            CleanImage(newAnnotation);
        }
    }
}
