/*
 * Derives fixed-point step sizes through the filter table from the interpolator matrix's X and Y
 * scales, for SolutionQueue's sampling loop.
 */
namespace MivaFen.Render.Xamarin.Android
{
    using MivaFen.Content;
    using MivaFen.Graphics;

    internal class QueueSettings : EmulatorDesigner
    {
        protected ConditionContext versionHandle;
        protected int generatorSet;
        protected int outputAvailable;
        protected int reasonSet;
        protected int lockHeader;
        private double maxScale = 200;
        private double xBlur = 1;
        private double yBlur = 1;

        internal QueueSettings(
                               PdfVisualImage image,
                               WindowOptions sampler,
                               ConditionContext filter,
                               byte alpha)
            : base(image, sampler, alpha)
        {
            this.filterID = 1;
            this.versionHandle = filter;
        }

        /// <summary>
        /// Limits the scale product to maxScale, clamps each axis to 1..maxScale, applies blur, and
        /// stores each scale and its reciprocal times 256. Example: xs = 4, ys = 2 give 1024 and 64
        /// for x and 512 and 128 for y; scales under 1 become 1, giving 256.
        /// </summary>
        internal override void ConnectStream()
        {
            double xs = this.rootReason.DeployMenuItem.XScale;
            double ys = this.rootReason.DeployMenuItem.YScale;
            if ((xs * ys) > this.maxScale)
            {
                xs = (xs * this.maxScale) / (xs * ys);
                ys = (ys * this.maxScale) / (xs * ys);
            }

            if (xs < 1)
            {
                xs = 1;
            }

            if (ys < 1)
            {
                ys = 1;
            }

            if (xs > this.maxScale)
            {
                xs = this.maxScale;
            }

            if (ys > this.maxScale)
            {
                ys = this.maxScale;
            }

            xs *= this.xBlur;
            ys *= this.yBlur;
            if (xs < 1)
            {
                xs = 1;
            }

            if (ys < 1)
            {
                ys = 1;
            }

            this.generatorSet = (int)((xs * 256) + 0.5);
            this.reasonSet = (int)((1 / xs * 256) + 0.5);
            this.outputAvailable = (int)((ys * 256) + 0.5);
            this.lockHeader = (int)((1 / ys * 256) + 0.5);
        }
    }
}
