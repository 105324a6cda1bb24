/*
 * Creates a file attachment annotation at the point passed to GenerateDialog, colored from the
 * view's default file attachment appearance. UnregisterDomain and AllocateEmulator do nothing, so
 * no drag state exists. GenerateDialog stores the page, places the annotation through ClonePackage
 * and passes it to ExitOutline.
 */
using System.Drawing;
using System.Windows.Forms;
using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
    internal class GroupManager : ImageSettings
    {
        #region Private Members

        private PathVisualAppearance appearance;

        #endregion

        #region Constructors

        internal GroupManager(PdfDocumentView view)
            : base(view)
        {
            this.appearance = view.DefaultFileAttachmentAnnotationAppearance;
        }

        #endregion

        #region Internal Methods

        internal override bool ExtractCommand(Point point, MouseButtons button)
        {
            // Unlike the drag tools, the answer depends only on the button: false for Left, true
            // for any other.
            return !(button == MouseButtons.Left);
        }

        internal override void UnregisterDomain(DeviceDesigner page, Point point, MouseButtons button)
        {
        }

        internal override void AllocateEmulator(DeviceDesigner page, Point point, MouseButtons button)
        {
        }

        internal override void GenerateDialog(DeviceDesigner page, Point point, MouseButtons button)
        {
            if (page != null)
            {
                this.versionHandle = page;
                // Create annotation.
                PdfFileAttachmentAnnotation annotation = new PdfFileAttachmentAnnotation();

                // Image location.
                annotation.Location = this.versionHandle.ClonePackage(point.X, point.Y);

                // Interior color.
                SolidBrush fill = this.appearance.Fill;
                if (fill != null)
                {
                    annotation.InteriorColor = new PdfRgbColor(fill.Color.R, fill.Color.G, fill.Color.B);
                    // Opacity is set from the fill alpha only when the fill is translucent: alpha
                    // 128 gives 128/255, about 0.502.
                    if (fill.Color.A < 255)
                    {
                        annotation.Opacity = (double)fill.Color.A / byte.MaxValue;
                    }
                }


                // Outline color.
                Pen outline = this.appearance.Outline;
                if (outline != null)
                {
                    annotation.OutlineColor = new PdfRgbColor(outline.Color.R, outline.Color.G, outline.Color.B);
                    // Set without an alpha check and after the fill step, so with an outline its
                    // alpha always decides opacity; an opaque outline gives 1.0.
                    annotation.Opacity = (double)outline.Color.A / byte.MaxValue;
                }

                this.ExitOutline(annotation);
            }
        }

        #endregion
    }
}
