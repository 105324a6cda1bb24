/*
 * Places a file-attachment annotation where the mouse button is released over a page. The press
 * and move handlers do nothing, so all the work happens in ShowActivator. It stores the given
 * tree, converts the click point through that tree, copies the colours of the view's default
 * file-attachment appearance into the annotation, and passes the result to FreeToolbox.
 */
using System.Drawing;
using System.Windows.Forms;
using MivaFen.Annotations;
using MivaFen.Geometry;
using MivaFen.Graphics;
using MivaFen.View.Win;

namespace MivaFen.View.Win
{
    internal class Connection : SolutionQueue
    {
        /// <summary>
        /// Read once from the view in the constructor, so assigning a different default appearance
        /// to the view later does not affect this instance.
        /// </summary>
        private PathVisualAppearance appearance;
        internal Connection(PdfDocumentView view)
            : base(view)
        {
            this.appearance = view.DefaultFileAttachmentAnnotationAppearance;
        }
        internal override bool DeletePackage(System.Drawing.Point point, System.Windows.Forms.MouseButtons buttons)
        {
            return (buttons != System.Windows.Forms.MouseButtons.Left);
        }
        internal override void CleanConnection(ProcessTree tree, System.Drawing.Point point, System.Windows.Forms.MouseButtons buttons)
        {
        }
        internal override void UnregisterActivity(ProcessTree tree, System.Drawing.Point point, System.Windows.Forms.MouseButtons buttons)
        {
        }
        internal override void ShowActivator(ProcessTree tree, System.Drawing.Point point, System.Windows.Forms.MouseButtons buttons)
        {
            // No annotation is created when no tree is given.
            if (tree != null)
            {
                this.valuesInstance = tree;
                PdfFileAttachmentAnnotation annotation = new PdfFileAttachmentAnnotation();
                // The annotation's location comes from passing the raw mouse X and Y through the
                // tree's BatchBuildTextFile.
                annotation.Location = this.valuesInstance.BatchBuildTextFile(point.X, point.Y);
                SolidBrush fill = this.appearance.Fill;
                if (fill != null)
                {
                    annotation.InteriorColor = (MivaFen.Graphics.PdfColor)new MivaFen.Graphics.PdfRgbColor(fill.Color.R, fill.Color.G, fill.Color.B);
                    // Fill alpha sets the opacity only when the fill is translucent. For example,
                    // alpha 128 gives 128/255 ≈ 0.50.
                    if (fill.Color.A < 255)
                    {
                        ((PdfMarkupAnnotation)annotation).Opacity = (double)fill.Color.A / 255;
                    }
                }
                System.Drawing.Pen outline = this.appearance.Outline;
                if (outline != null)
                {
                    // The outline's alpha is written to Opacity every time and replaces any value
                    // taken from the fill. An opaque outline therefore leaves the opacity at 1.0.
                    annotation.OutlineColor = (MivaFen.Graphics.PdfColor)new MivaFen.Graphics.PdfRgbColor(outline.Color.R, outline.Color.G, outline.Color.B);
                    ((PdfMarkupAnnotation)annotation).Opacity = (double)outline.Color.A / 255;
                }
                this.FreeToolbox(annotation);
            }
        }
    }
}
