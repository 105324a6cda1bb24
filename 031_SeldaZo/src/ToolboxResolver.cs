/*
 * Derives the fixed-point filter steps used by the resampling readers from the current scale.
 * BatchBuildVector limits the x and y scales, clamps each to the range 1 to 200, and applies the
 * per-axis factors. It then stores each scale times 256 in nextLock and messageLength, and 256
 * divided by the scale in containerHeader and versionHeader. FormatSelection in the subclasses
 * relies on these values, so BatchBuildVector must run first.
 */
namespace SeldaZo
{
    using MivaFen.Content;
    using MivaFen.Core;

    internal class ToolboxResolver : TemplateType
    {
        protected NodeFactory userDataList;
        protected int nextLock;
        protected int messageLength;
        protected int containerHeader;
        protected int versionHeader;
        private double maxScale;
        private double xScaleFactor;
        private double yScaleFactor;
        internal ToolboxResolver(PdfVisualImage image, DomainDesigner designer, NodeFactory filter, byte alpha) : base(image, designer, alpha)
        {
            messageCache = 1;
            xScaleFactor = yScaleFactor = 1;
            maxScale = 200;
            userDataList = filter;
        }

        internal override void BatchBuildVector()
        {
            double scaleX = keywordsEnabled.ReducePlugin.XScale;
            double scaleY = keywordsEnabled.ReducePlugin.YScale;
            // When the area scale exceeds 200, both axes are reduced before the per-axis clamps
            // below.
            if (scaleX * scaleY > maxScale)
            {
                scaleX = (scaleX * maxScale) / (scaleX * scaleY);
                scaleY = (scaleY * maxScale) / (scaleX * scaleY);
            }

            if (scaleX < 1)
            {
                scaleX = 1;
            }

            if (scaleY < 1)
            {
                scaleY = 1;
            }

            if (scaleX > maxScale)
            {
                scaleX = maxScale;
            }

            if (scaleY > maxScale)
            {
                scaleY = maxScale;
            }

            scaleX *= xScaleFactor;
            scaleY *= yScaleFactor;
            // Clamped again after the factors, so no step falls below one source pixel.
            if (scaleX < 1)
            {
                scaleX = 1;
            }

            if (scaleY < 1)
            {
                scaleY = 1;
            }

            // For example, scaleX = 2 gives nextLock = 512 and containerHeader = 128, which makes
            // the window span limit / 128 columns.
            nextLock = (int)(scaleX * 256 + 0.5);
            containerHeader = (int)((1 / scaleX) * 256 + 0.5);
            messageLength = (int)(scaleY * 256 + 0.5);
            versionHeader = (int)((1 / scaleY) * 256 + 0.5);
        }
    }
}
