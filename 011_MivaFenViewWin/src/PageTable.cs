/*
 * Places a PdfFileAttachmentAnnotation with a single click instead of a drag. LoadOutline and
 * ConnectMethod do nothing. ExitTeltanex builds the annotation at the given point on a non-null
 * page, using the default file attachment appearance for its colors and opacity.
 */
using System.Windows.Forms;
using System.Drawing;

namespace MivaFen.View.Win
{
    internal class PageTable : ImageContext
    {
        private PathVisualAppearance variableCount;

        internal PageTable(PdfDocumentView nodeDisposed)
            : base(nodeDisposed)
        {
            this.variableCount = nodeDisposed.DefaultFileAttachmentAnnotationAppearance;
        }

        internal override bool DeleteProcess(Point nodeDisposed, MouseButtons rootVariable)
        {
            // Returns true for any button other than left.
            return rootVariable != MouseButtons.Left;
        }

        internal override void LoadOutline(VectorSet nodeDisposed, Point rootVariable, MouseButtons lockEnabled)
        {
        }

        internal override void ConnectMethod(VectorSet nodeDisposed, Point rootVariable, MouseButtons lockEnabled)
        {
        }

        internal override void ExitTeltanex(VectorSet nodeDisposed, Point rootVariable, MouseButtons lockEnabled)
        {
            if (nodeDisposed != null)
            {
                // The page is stored before DeleteStore is called on it, so the location is mapped
                // by the page the click landed on.
                this.previousGenerator = nodeDisposed;

                MivaFen.Annotations.PdfFileAttachmentAnnotation annotation = new MivaFen.Annotations.PdfFileAttachmentAnnotation();

                annotation.Location = this.previousGenerator.DeleteStore(rootVariable.X, rootVariable.Y);

                SolidBrush fill = this.variableCount.Fill;

                if (fill != null)
                {
                    annotation.InteriorColor = new MivaFen.Graphics.PdfRgbColor(fill.Color.R, fill.Color.G, fill.Color.B);

                    if (fill.Color.A < 255)
                    {
                        annotation.Opacity = fill.Color.A / 255.0;
                    }
                }

                Pen outline = this.variableCount.Outline;

                if (outline != null)
                {
                    annotation.OutlineColor = new MivaFen.Graphics.PdfRgbColor(outline.Color.R, outline.Color.G, outline.Color.B);

                    // Only the outline's RGB goes into OutlineColor. Its alpha replaces any
                    // opacity taken from the fill.
                    annotation.Opacity = outline.Color.A / 255.0;
                }

                this.GenerateNode(annotation);
            }
        }
    }
}
