/*
 * Places a file attachment annotation at the point where the pointer is released, styled from the
 * view's default file attachment appearance. Unlike the rectangle-based editors, it ignores the
 * drag extent and uses only the release point.
 */
using System.Windows;
using System.Windows.Input;
using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
    // Handles temporary and permanent file attachment annotation editors

    internal class ResourceList : LineTable
    {
        // Constructs the temporary visual editor

        internal ResourceList(PdfDocumentView svnMain)
            : base(svnMain)
        {
            windowHandle = svnMain.DefaultFileAttachmentAnnotationAppearance;
        }

        // Determines the assistant existance

        internal override bool ExtractConnection(Point space, MouseButton hostRecurring)
        {
            // Returns true for every mouse button other than the left one.
            return hostRecurring != MouseButton.Left;
        }

        // Creates a permanent annotation

        internal override void DeployDrive(ToolbarQueue pathDepth, Point spaceHeight, Point contentSchema, MouseButton hostRecurring)
        {
            // A null page skips creation, but the stored page is cleared in either case.
            if (pathDepth != null)
            {
                timerID = pathDepth;

                var newAnnotation = new PdfFileAttachmentAnnotation();
                // The release point from the second coordinate argument is converted by
                // GenerateWindow into the annotation's location.
                newAnnotation.Location = GenerateWindow(contentSchema.X, contentSchema.Y);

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
                        newAnnotation.OutlineColor = new PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
                        // A solid outline's alpha replaces any opacity set from the fill.
                        newAnnotation.Opacity = brush.Color.A / 255.0;
                    }
                }

                CleanImage(newAnnotation);
            }

            timerID = null;
        }
    }
}
