/*
 * Turns the transform's x and y scales into 8.8 fixed-point steps for resampling through the
 * shared ConnectionManager filter table. NavigateOptions clamps each scale to 1..200 and applies
 * the factors resultScale and resultSelectionWidth, both set to 1 here. It then clamps again to at
 * least 1 and stores each scale and its inverse times 256.
 */
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class MenuQueue : TemplateSettings
    {
        protected ConnectionManager resultDevice;
        protected int resultActivity;
        protected int resultMatrix;
        protected int resultClear;
        protected int resultParam;

        private double resultResizing;
        private double resultScale;
        private double resultSelectionWidth;

        internal MenuQueue(PdfVisualImage image, LineType transform, ConnectionManager resultDevice, byte flags) : base(image, transform, flags)
        {
            lastWindow = 1;
            resultScale = resultSelectionWidth = 1;
            // Limit for each scale and for their product.
            resultResizing = 200;

            this.resultDevice = resultDevice;
        }

        internal override void NavigateOptions()
        {
            double XScale = lockHeader.PublishXmlFile.XScale;
            double YScale = lockHeader.PublishXmlFile.YScale;

            if (XScale * YScale > resultResizing)
            {
                XScale = (XScale * resultResizing) / (XScale * YScale);
                YScale = (YScale * resultResizing) / (XScale * YScale);
            }

            if (XScale < 1)
            {
                XScale = 1;
            }

            if (YScale < 1)
            {
                YScale = 1;
            }

            if (XScale > resultResizing)
            {
                XScale = resultResizing;
            }
            if (YScale > resultResizing)
            {
                YScale = resultResizing;
            }

            XScale *= resultScale;
            YScale *= resultSelectionWidth;

            if (XScale < 1)
            {
                XScale = 1;
            }
            if (YScale < 1)
            {
                YScale = 1;
            }

            // Rounded to nearest: XScale 2 gives resultActivity 512 and resultClear 128, and a
            // scale of 1 gives 256 for both.
            resultActivity = (int)(XScale * 256.0 + 0.5);
            resultClear = (int)((1.0 / XScale) * 256.0 + 0.5);
            resultMatrix = (int)(YScale * 256.0 + 0.5);
            resultParam = (int)((1.0 / YScale) * 256.0 + 0.5);
        }
    }
}
