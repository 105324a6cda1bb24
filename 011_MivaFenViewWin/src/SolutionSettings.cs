/*
 * Places a text annotation at a single point on a VectorSet page. LoadOutline and ConnectMethod do
 * nothing. ExitTeltanex builds a PdfTextAnnotation, copies its color and opacity from the default
 * text appearance and passes it to GenerateNode.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
    internal class SolutionSettings : ImageContext
    {
        private PathVisualAppearance appearance;

        internal SolutionSettings(PdfDocumentView view)
            : base(view)
        {
            appearance = view.DefaultTextAnnotationAppearance;
        }

        internal override bool DeleteProcess(Point point, MouseButtons button)
        {
            return button != MouseButtons.Left;
        }

        internal override void LoadOutline(VectorSet page, Point point, MouseButtons button)
        {
        }

        internal override void ConnectMethod(VectorSet page, Point point, MouseButtons button)
        {
        }

        /// <summary>
        /// Acts on any button; only a null page is ignored.
        /// </summary>
        internal override void ExitTeltanex(VectorSet page, Point point, MouseButtons button)
        {
            if (page != null)
            {
                previousGenerator = page;

                var textAnnotation = new PdfTextAnnotation();

                // DeleteStore receives the point exactly as passed in, with no offset applied.
                textAnnotation.Location = previousGenerator.DeleteStore(point.X, point.Y);

                var fill = appearance.Fill;

                if (fill != null)
                {
                    textAnnotation.InteriorColor = new PdfRgbColor(fill.Color.R, fill.Color.G, fill.Color.B);

                    if (fill.Color.A < 255)
                    {
                        textAnnotation.Opacity = (double)fill.Color.A / 255;
                    }
                }

                var outline = appearance.Outline;

                if (outline != null)
                {
                    textAnnotation.OutlineColor = new PdfRgbColor(outline.Color.R, outline.Color.G, outline.Color.B);
                    // The outline alpha always sets Opacity, replacing any value taken from a fill
                    // alpha below 255.
                    textAnnotation.Opacity = (double)outline.Color.A / 255;
                }

                GenerateNode(textAnnotation);
            }
        }
    }
}
