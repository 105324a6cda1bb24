/*
 * Creates a FileAttachment annotation at the point where a mouse button is released. Its interior
 * and outline colors and its opacity come from the document view's default file-attachment
 * appearance.
 */
#region

using System.Windows;
using System.Windows.Input;
using MivaFen.Annotations;
using MivaFen.Graphics;

#endregion

namespace MivaFen.View.Wpf
{
    /// <summary>
    ///     Represents a manipulator for creating FileAttachment annotations on document pages.
    /// </summary>
    internal class FormList : AssemblyCollection
    {
        internal FormList(PdfDocumentView documentView)
            : base(documentView)
        {
            // optionsPosition holds the appearance that HideControl reads for colors and opacity.
            this.optionsPosition = documentView.DefaultFileAttachmentAnnotationAppearance;
        }

        /// <inheritdoc />
        internal override bool EnableDockingPane(Point point, MouseButton button)
        {
            // Returns true for every button except the left one.
            return button != MouseButton.Left;
        }

        /// <inheritdoc />
        internal override void HideControl(StoreLayout layout, Point viewPoint, Point pagePoint, MouseButton button)
        {
            if (layout != null)
            {
                // managerInstance is set only for the duration of this call and is cleared again
                // at the end, whether or not an annotation was created.
                this.managerInstance = layout;
                var annot = new PdfFileAttachmentAnnotation();
                // Only the release point is used as the location; the press point and drag extent
                // play no part.
                annot.Location = this.SortDockingPane(pagePoint.X, pagePoint.Y);
                double opacity = 1;
                annot.InteriorColor = this.AllocatePackage(this.optionsPosition, out opacity);
                if (annot.InteriorColor != null)
                {
                    annot.Opacity = opacity;
                }
                System.Windows.Media.Pen pen = this.optionsPosition.Outline;
                if (pen != null)
                {
                    var brush = pen.Brush as System.Windows.Media.SolidColorBrush;
                    if (brush != null)
                    {
                        annot.OutlineColor = new PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
                        // When the outline has a solid brush, its alpha replaces any opacity
                        // already taken from the interior color.
                        annot.Opacity = brush.Color.A / 255.0;
                    }
                }
                this.FreeClient(annot);
            }
            this.managerInstance = null;
        }
    }
}
