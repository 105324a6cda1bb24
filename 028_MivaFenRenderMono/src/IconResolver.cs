/*
 * Derives fixed-point resampling steps from the scale that firstPath.UncheckAssistant reports,
 * storing each factor and its reciprocal with 256 standing for 1.0.
 */
using MivaFen.Render;
using MivaFen.Content;

namespace MivaFen.Render.Mono
{
    internal class IconResolver : TemplateContext
    {
        protected FormAttribute pathMap;
        protected int propStoreSet;
        protected int cancelToken;
        protected int generatorInstance;
        protected int keywordsPosition;
        private double threshold;
        private double m_scale_x;
        private double m_scale_y;

        internal IconResolver(PdfVisualImage image, DatabaseContext interpolator, FormAttribute filter, byte options)
            : base(image, interpolator, options)
        {
            windowLength = 1;
            m_scale_x = m_scale_y = 1.0f;
            threshold = 200;

            pathMap = filter;
        }

        /// <summary>
        /// Each factor is clamped to the range 1 to threshold (200), multiplied by m_scale_x or
        /// m_scale_y, and kept at least 1. Example: sx 2 gives propStoreSet 512 and
        /// generatorInstance 128.
        /// </summary>
        internal override void CopyPlugin()
        {
            double sx, sy;

            sx = firstPath.UncheckAssistant.XScale;
            sy = firstPath.UncheckAssistant.YScale;

            if ((sx * sy) > (threshold))
            {
                sx = (sx * (threshold)) / (sx * sy);
                sy = (sy * (threshold)) / (sx * sy);
            }
            if (sx < 1) sx = 1;
            if (sy < 1) sy = 1;
            if (sx > (threshold)) sx = (threshold);
            if (sy > (threshold)) sy = (threshold);

            sx *= m_scale_x;
            sy *= m_scale_y;

            if (sx < 1) sx = 1;
            if (sy < 1) sy = 1;

            propStoreSet = (int)((sx * (1 << 8)) + 0.5);
            generatorInstance = (int)(((1 / sx) * (1 << 8)) + 0.5);

            cancelToken = (int)((sy * (1 << 8)) + 0.5);
            keywordsPosition = (int)(((1 / sy) * (1 << 8)) + 0.5);
        }
    }
}
