using System;

using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Rendering;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
    // resampling filter base
    internal class PageSite : OptionsLoader
    {
        // render filter control members
        protected NodeLayout previousVersion;
        protected int urlList;
        protected int nodeToken;
        protected int lineInitialized;
        protected int firstQuery;
        double maxZoomFactor;

        // default filter control members
        double defaultXFactor, defaultYFactor;

        /// <summary>
        /// Starts with one byte per pixel and no zoom cap beyond 200; derived filters overwrite the
        /// byte count.
        /// </summary>
        internal PageSite(PdfVisualImage image, NodeInfo interpolator, NodeLayout filterLayout, Byte opacity) : base(image, interpolator, opacity)
        {
            keywordsCollection = 1;

            // default filter values
            defaultXFactor = defaultYFactor = 1.0;
            // Caps the product of the x and y scales so the weighted kernel cannot grow without
            // bound at extreme zooms.
            maxZoomFactor = 200;
            previousVersion = filterLayout;
        }

        // calculates filter method execution paramenters based on transform factors (mainly xscale, yscale)
        internal override void CheckNetwork()
        {
            // render filter calculation based on transform factors
            double xZoomFactor = valuesLength.PublishBitmap.XScale, yZoomFactor = valuesLength.PublishBitmap.YScale;

            // check if zoom factor is greater than maximum allowed
            if (xZoomFactor * yZoomFactor > maxZoomFactor)
            {
                // Shrinks the x scale so that its product with the y scale equals the cap.
                xZoomFactor = xZoomFactor * maxZoomFactor / (xZoomFactor * yZoomFactor);
                yZoomFactor = yZoomFactor * maxZoomFactor / (xZoomFactor * yZoomFactor);
            }
            // check that zoom factor is not smaller than 1
            if (xZoomFactor < 1.0)
            {
                // Below 1 the kernel would span less than one source pixel, so the scale is
                // clamped up to 1.
                xZoomFactor = 1.0;
            }
            if (yZoomFactor < 1.0)
            {
                yZoomFactor = 1.0;
            }
            // check that zoom factor is not greater than maximum allowed
            if (xZoomFactor > maxZoomFactor)
            {
                xZoomFactor = maxZoomFactor;
            }
            if (yZoomFactor > maxZoomFactor)
            {
                yZoomFactor = maxZoomFactor;
            }

            // calculate overall zoom (transform and default factors)
            xZoomFactor *= defaultXFactor;
            yZoomFactor *= defaultYFactor;
            // check that zoom factor is not smaller than 1
            if (xZoomFactor < 1.0)
            {
                xZoomFactor = 1.0;
            }
            if (yZoomFactor < 1.0)
            {
                yZoomFactor = 1.0;
            }

            // calculate filter method execution params
            // source sampling segment
            this.urlList = (int)(xZoomFactor * 256.0 + .5);
            // destination sampling segment
            this.lineInitialized = (int)((1.0 / xZoomFactor) * 256.0 + .5);

            // source sampling segment
            this.nodeToken = (int)(yZoomFactor * 256.0 + .5);
            // destination sampling segment
            this.firstQuery = (int)((1.0 / yZoomFactor) * 256.0 + .5);
        }
    }
}
