/*
 * Places a file attachment annotation in a single step; the press and move stages do nothing.
 * UnregisterClient, given a non-null page, stores that page and builds the annotation at the
 * position SplitPane returns for the point. It then copies colours from the view's default file
 * attachment appearance and passes the annotation to AllocateNode.
 */
namespace MivaFen.View.Win
{
    using System.Drawing;
    using System.Windows.Forms;
    using MivaFen.Annotations;
    using MivaFen.Graphics;

    internal class DeviceProvider : WindowLayout
    {
        private PathVisualAppearance appearance;

        internal DeviceProvider(PdfDocumentView view) : base(view)
        {
            this.appearance = view.DefaultFileAttachmentAnnotationAppearance;
        }

        internal override bool CloneOutline(Point point, MouseButtons button)
        {
            // Gives true for every button except the left one.
            return button != MouseButtons.Left;
        }

        internal override void Delete(PathTable page, Point point, MouseButtons button)
        {
        }

        internal override void RemoveSymbol(PathTable page, Point point, MouseButtons button)
        {
        }

        internal override void UnregisterClient(PathTable page, Point point, MouseButtons button)
        {
            if (page != null)
            {
                this.pathPosition = page;

                PdfFileAttachmentAnnotation annotation = new PdfFileAttachmentAnnotation();
                annotation.Location = this.pathPosition.SplitPane(point.X, point.Y);

                SolidBrush fill = this.appearance.Fill;
                if (fill != null)
                {
                    annotation.InteriorColor = new PdfRgbColor(fill.Color.R, fill.Color.G, fill.Color.B);
                    // Opacity comes from the fill only when the fill is partly transparent; alpha
                    // 128 gives 128 / 255 ≈ 0.502, and a fully opaque fill leaves Opacity unset
                    // here.
                    if (fill.Color.A < 255)
                    {
                        annotation.Opacity = fill.Color.A / 255.0;
                    }
                }

                Pen outline = this.appearance.Outline;
                if (outline != null)
                {
                    annotation.OutlineColor = new PdfRgbColor(outline.Color.R, outline.Color.G, outline.Color.B);
                    // When an outline exists, its alpha always sets Opacity, replacing any value
                    // taken from the fill just above.
                    annotation.Opacity = outline.Color.A / 255.0;
                }

                base.AllocateNode(annotation);
            }
        }
    }
}
