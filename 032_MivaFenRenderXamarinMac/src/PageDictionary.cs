/*
 * Serves as the base for filtered image samplers. It turns the transform's current x and y scales
 * into 8.8 fixed-point scale and step values, where 256 means 1.0. Each axis scale is kept between
 * 1 and maxScale, and the step is the reciprocal of the scale. PageToken reads these values to
 * walk its filter weight table.
 */
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class PageDictionary : DeploymentDesigner
    {
        protected DockingPaneStack filter;

        protected int xScale;

        protected int yScale;

        protected int xStep;

        protected int yStep;

        private double maxScale;

        private double xFactor;

        private double yFactor;

        internal PageDictionary(PdfVisualImage image, PaneInfo transform, DockingPaneStack filter, byte alpha) : base(image, transform, alpha)
        {
            // Defaults to one byte per pixel, and subclasses overwrite this.
            this.rootWrapper = 1;
            this.xFactor = (this.yFactor = 1.0);
            // maxScale is the cap on each axis factor and on their product.
            this.maxScale = 200.0;
            this.filter = filter;
        }

        internal override void DisableAddin()
        {
            double numerator = this.currentOptions.RebuildVector.XScale;
            double denominator = this.currentOptions.RebuildVector.YScale;
            // When the product of the two scales exceeds maxScale, both axes are scaled back down.
            if (numerator * denominator > this.maxScale)
            {
                numerator = numerator * this.maxScale / (numerator * denominator);
                denominator = denominator * this.maxScale / (numerator * denominator);
            }

            // Scales below 1 are raised to 1, so a step never exceeds 256.
            if (numerator < 1.0)
            {
                numerator = 1;
            }

            if (denominator < 1.0)
            {
                denominator = 1;
            }

            if (numerator > this.maxScale)
            {
                numerator = this.maxScale;
            }

            if (denominator > this.maxScale)
            {
                denominator = this.maxScale;
            }

            // xFactor and yFactor are 1.0 here. The result is clamped again after multiplying.
            numerator *= this.xFactor;
            denominator *= this.yFactor;

            if (numerator < 1.0)
            {
                numerator = 1;
            }

            if (denominator < 1.0)
            {
                denominator = 1;
            }

            // Rounded to 8.8 fixed point. For example, a scale of 2.0 gives xScale 512 and xStep
            // 128, and a scale of 1.0 gives 256 for both.
            this.xScale = (int)(numerator * 256.0 + 0.5);
            this.xStep = (int)(1.0 / numerator * 256.0 + 0.5);
            this.yScale = (int)(denominator * 256.0 + 0.5);
            this.yStep = (int)(1.0 / denominator * 256.0 + 0.5);
        }
    }
}
