/*
 * Turns the X and Y scales from userDataCache.SearchDirectory into fixed-point factors in which
 * 256 stands for 1. Their product is first limited to maxScale, each scale is clamped to between 1
 * and maxScale, and each is then multiplied by its factor and kept at least 1.
 */
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Android
{
    internal class ToolbarAttribute : ControlProvider
    {
        protected ContextScope nextWrapper;

        protected int userDataHeader;

        protected int lastQuery;

        protected int caption;

        protected int versionHandle;

        double maxScale, xScaleFactor, yScaleFactor;

        internal ToolbarAttribute(PdfVisualImage image, OutlineService settings, ContextScope scope, byte mode) : base(image, settings, mode)
        {
            queryPosition = 1;

            xScaleFactor = yScaleFactor = 1;

            maxScale = 200;

            nextWrapper = scope;
        }

        internal override void ClosePackage()
        {
            double xscale = userDataCache.SearchDirectory.XScale;

            double yscale = userDataCache.SearchDirectory.YScale;

            if(xscale * yscale > maxScale)
            {
                // xscale is rescaled first, so the product already equals maxScale when yscale is
                // computed, and yscale keeps its value: 20 and 20 become 10 and 20.
                xscale = xscale * maxScale / (xscale * yscale);

                yscale = yscale * maxScale / (xscale * yscale);
            }

            if(xscale < 1)
            {
                xscale = 1;
            }

            if(yscale < 1)
            {
                yscale = 1;
            }

            if(xscale > maxScale)
            {
                xscale = maxScale;
            }

            if(yscale > maxScale)
            {
                yscale = maxScale;
            }

            xscale *= xScaleFactor;

            yscale *= yScaleFactor;

            if(xscale < 1)
            {
                xscale = 1;
            }

            if(yscale < 1)
            {
                yscale = 1;
            }

            // Each result is scale × 256 or 256 / scale, rounded to nearest: xscale 2 gives
            // userDataHeader 512 and caption 128.
            userDataHeader = (int)((xscale * 256) + 0.5);

            this.caption = (int)(((1 / xscale) * 256) + 0.5);

            lastQuery = (int)((yscale * 256) + 0.5);

            versionHandle = (int)(((1 / yscale) * 256) + 0.5);
        }
    }
}
