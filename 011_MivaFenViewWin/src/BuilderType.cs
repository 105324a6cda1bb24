/*
 * Creates a text annotation at a single click point with no drag. Presses and moves do nothing,
 * and SaveForm builds the annotation with colors from the view's default text annotation
 * appearance and passes it to the inherited LoadBitmap.
 */
using System.Drawing;
using System.Windows.Forms;

using MivaFen;
using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
    /************************************************/

    internal class BuilderType : AspectEventArgs
    {
        private PathVisualAppearance _visualAppearance;

        internal BuilderType(PdfDocumentView view)
            : base(view)
        {
            // This tool captures the appearance once at construction and uses that object from
            // then on.
            _visualAppearance = view.DefaultTextAnnotationAppearance;
        }

        /********************************************/

        internal override bool BatchBuildServer(Point aPoint, MouseButtons aButton)
        {
            return (aButton != MouseButtons.Left);
        }

        /********************************************/

        internal override void CopyLine(PluginSerializer activePage, Point aPoint, MouseButtons aButton)
        {

        }

        /********************************************/

        internal override void LoadActivity(PluginSerializer activePage, Point aPoint, MouseButtons aButton)
        {

        }

        /********************************************/

        internal override void SaveForm(PluginSerializer activePage, Point aPoint, MouseButtons aButton)
        {
            if (activePage != null)
            {
                // LoadBitmap reads _page, so _page has to be set before that call.
                _page = activePage;
                PdfTextAnnotation annotation = new PdfTextAnnotation();

                // The page's JoinPage turns the click's X and Y into the annotation's Location.
                annotation.Location = _page.JoinPage(aPoint.X, aPoint.Y);

                SolidBrush fill = _visualAppearance.Fill;

                if (fill != null)
                {
                    annotation.InteriorColor = new PdfRgbColor(fill.Color.R, fill.Color.G, fill.Color.B);

                    // Only a translucent fill sets Opacity. An alpha of 128 gives 128 / 255, about
                    // 0.50, and an alpha of 255 leaves the default.
                    if (fill.Color.A < 255)
                    {
                        annotation.Opacity = (double)fill.Color.A / 255;
                    }
                }

                Pen outline = _visualAppearance.Outline;

                if (outline != null)
                {
                    annotation.OutlineColor = new PdfRgbColor(outline.Color.R, outline.Color.G, outline.Color.B);
                    // When there is an outline, its alpha sets Opacity every time and replaces any
                    // value taken from the fill. An alpha of 255 gives 1.0.
                    annotation.Opacity = (double)outline.Color.A / 255;
                }

                LoadBitmap(annotation);
            }
        }
    }
}
