using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Mono
{
    // A special kind of scaler which scales at various render output area for performance.
    // appropriate scale algorithm need to be use according to required scales.
    internal class ProjectConverter : StubStack
    {
        protected AddinStack reasonCount;
        protected int parentAddress;
        protected int wrapperDisposed;
        protected int childQuery;
        protected int captionMap;
        private double handlerCollection;
        private double parentReason;
        private double timerLength;

        internal ProjectConverter(PdfVisualImage colorType, AssemblyLoader urlToken, AddinStack reasonCount, byte timerSet)
            : base(colorType, urlToken, timerSet)
        {
            reason = 1;
            parentReason = timerLength = 1.0;
            handlerCollection = 200;
            this.reasonCount = reasonCount;
        }

        internal override void ListDrive()
        {
            double svgx = urlToken.GenerateRegistry.XScale;
            double svgy = urlToken.GenerateRegistry.YScale;

            if ((svgx * svgy) > handlerCollection)
            {
                svgx = ((svgx * handlerCollection) / (svgx * svgy));
                svgy = ((svgy * handlerCollection) / (svgx * svgy));
            }

            if (svgx < 1)
            {
                svgx = 1;
            }
            if (svgy < 1)
            {
                svgy = 1;
            }

            if (svgx > handlerCollection)
            {
                svgx = handlerCollection;
            }
            if (svgy > handlerCollection)
            {
                svgy = handlerCollection;
            }

            svgx *= parentReason;
            svgy *= timerLength;

            if (svgx < 1)
            {
                svgx = 1;
            }
            if (svgy < 1)
            {
                svgy = 1;
            }

            this.parentAddress = (int)(svgx * 256 + 0.5);
            this.childQuery = (int)(1.0 / svgx * 256 + 0.5);
            this.wrapperDisposed = (int)(svgy * 256 + 0.5);
            this.captionMap = (int)(1.0 / svgy * 256 + 0.5);
        }
    }
}
