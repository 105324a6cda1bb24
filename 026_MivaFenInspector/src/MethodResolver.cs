/*
 * Adds a point element where the mouse is released on a page, with colors from the AttachStream
 * style set; press and move do nothing. The release position is converted from view pixels to page
 * units. The brush supplies the fill color and, below full opacity, the opacity, and the pen
 * supplies the stroke color.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    internal class MethodResolver : DrawingTool
    {
        private AddinList nextWrapper;

        internal MethodResolver(DiskScope lineAvailable)
            : base(lineAvailable)
        {
            nextWrapper = lineAvailable.AttachStream;
        }

        internal override bool FreeActivator(System.Drawing.Point lineAvailable, MouseButtons managerInitialized)
        {
            // Any left-button event qualifies, whatever the point.
            return managerInitialized == MouseButtons.Left;
        }

        internal override void OnMouseDown(ViewerPage lineAvailable, System.Drawing.Point managerInitialized, MouseButtons activeMessage)
        {
        }

        internal override void OnMouseMove(ViewerPage lineAvailable, System.Drawing.Point managerInitialized, MouseButtons activeMessage)
        {
        }

        internal override void OnMouseUp(ViewerPage lineAvailable, System.Drawing.Point managerInitialized, MouseButtons activeMessage)
        {
            // A release with no page is ignored, and page keeps its previous value.
            if (lineAvailable != null)
            {
                page = lineAvailable;
                GroupProvider currentEndpoint = new GroupProvider();
                currentEndpoint.ConnectAction = page.PixelsToPage(managerInitialized.X, managerInitialized.Y);

                System.Drawing.SolidBrush currentBrush = nextWrapper.ToggleDatabase;
                if (currentBrush != null)
                {
                    currentEndpoint.AttachOptions = new PackageSerializer(currentBrush.Color.R, currentBrush.Color.G, currentBrush.Color.B);
                    if (currentBrush.Color.A < 255)
                    {
                        currentEndpoint.CleanSolution = currentBrush.Color.A / 255d;
                    }
                }

                System.Drawing.Pen currentPen = nextWrapper.AttachDrive;
                if (currentPen != null)
                {
                    currentEndpoint.SearchPage = new PackageSerializer(currentPen.Color.R, currentPen.Color.G, currentPen.Color.B);
                    // Set after the brush step, so with both present the pen's alpha wins; e.g.
                    // A=255 gives 1.0.
                    currentEndpoint.CleanSolution = currentPen.Color.A / 255d;
                }

                AddElement(currentEndpoint);
            }
        }
    }
}
