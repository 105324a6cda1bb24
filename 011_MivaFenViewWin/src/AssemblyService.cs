/*
 * Places a file attachment annotation at a single point. AddCondition and FormatDeployment do
 * nothing. HideStream, given a non-null page, stores that page in uriCount and converts the
 * location with ExitDatabase. It then copies colours from the default file attachment appearance
 * and passes the annotation to CloneBookmark.
 */
using MivaFen.Graphics;
using MivaFen.Annotations;
using System.Windows.Forms;

namespace MivaFen.View.Win
{
    internal class AssemblyService : AddinStack
    {
        PathVisualAppearance appearance;

        internal AssemblyService(PdfDocumentView view)
            : base(view)
        {
            this.appearance = view.DefaultFileAttachmentAnnotationAppearance;
        }

        internal override bool SortSymbol(System.Drawing.Point location, MouseButtons button)
        {
            // True for every button except left.
            return (button != MouseButtons.Left);
        }

        internal override void AddCondition(PartitionSerializer page, System.Drawing.Point location, MouseButtons button)
        {
        }

        internal override void FormatDeployment(PartitionSerializer page, System.Drawing.Point location, MouseButtons button)
        {
        }

        internal override void HideStream(PartitionSerializer page, System.Drawing.Point location, MouseButtons button)
        {
            if (page != null)
            {
                this.uriCount = page;

                PdfFileAttachmentAnnotation fileAttachment = new PdfFileAttachmentAnnotation();

                fileAttachment.Location = this.uriCount.ExitDatabase(location.X, location.Y);

                System.Drawing.SolidBrush fill = this.appearance.Fill;
                if (fill != null)
                {
                    fileAttachment.InteriorColor = new PdfRgbColor(fill.Color.R, fill.Color.G, fill.Color.B);
                    // The fill sets opacity only when it is translucent; an opaque fill leaves
                    // opacity unset.
                    if (fill.Color.A < 255)
                    {
                        fileAttachment.Opacity = fill.Color.A / 255.0;
                    }
                }
                System.Drawing.Pen outline = this.appearance.Outline;
                if (outline != null)
                {
                    fileAttachment.OutlineColor = new PdfRgbColor(outline.Color.R, outline.Color.G, outline.Color.B);
                    // This runs after the fill step, so whenever an outline exists its alpha
                    // decides. For example, fill A = 128 with outline A = 255 leaves Opacity at
                    // 1.0.
                    fileAttachment.Opacity = outline.Color.A / 255.0;
                }

                this.CloneBookmark(fileAttachment);
            }
        }
    }
}
