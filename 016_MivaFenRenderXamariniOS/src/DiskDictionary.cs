/*
 * Holds the filter setup shared by BitmapType and OutlineInvoker: the ProcessLoader that supplies
 * the weight table, plus the per-axis widths and table steps. The derived loops step through the
 * table by the values GenerateFile writes. While those values are still zero, a table index would
 * never advance, so GenerateFile has to run first.
 */
using MivaFen;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Base for the filter-weighted samplers. GenerateFile turns the transform's scales into 8.8
    /// fixed-point filter widths and their reciprocals, which the derived DetachTeltanex loops use.
    /// </summary>
    internal class DiskDictionary : ImageToken
    {
        protected int colorInitialized;

        protected ProcessLoader handlerHandle;

        protected int queryHeader;

        protected int keywordsCollection;

        protected int firstGenerator;
        private double generatorHeader;

        private double logInstance;

        private double lastId;

        internal DiskDictionary(PdfVisualImage pdfImage, DriveDesigner resizer, ProcessLoader multiBaseLinear, byte alpha)
            : base(pdfImage, resizer, alpha)
        {
            dataInitialized = 1;
            logInstance = (lastId = 1.0);
            // Upper bound for either scale and for their product; logInstance and lastId are
            // per-axis multipliers that both start at 1.0.
            generatorHeader = 200.0;
            handlerHandle = multiBaseLinear;
        }

        internal override void GenerateFile()
        {
            double num = nextData.ShowAssembly.XScale;
            double num2 = nextData.ShowAssembly.YScale;
            // For example, scales 20 and 20 give a product of 400, which is above 200, so each
            // becomes 20 * 200 / 400 = 10.
            if (num * num2 > generatorHeader)
            {
                // The product is taken once before either axis is reduced, so both lines divide by
                // the original product.
                double num3 = num * num2;
                num = num * generatorHeader / num3;
                num2 = num2 * generatorHeader / num3;
            }
            // Holding the scales at 1 or more keeps each width at no less than one texel and each
            // step at no more than 256.
            if (num < 1.0)
            {
                num = 1.0;
            }
            if (num2 < 1.0)
            {
                num2 = 1.0;
            }
            if (num > generatorHeader)
            {
                num = generatorHeader;
            }
            if (num2 > generatorHeader)
            {
                num2 = generatorHeader;
            }
            num *= logInstance;
            num2 *= lastId;
            if (num < 1.0)
            {
                num = 1.0;
            }
            if (num2 < 1.0)
            {
                num2 = 1.0;
            }
            // The widths become 8.8 fixed point and the steps their rounded reciprocals: scale 10
            // gives width 2560 and step (int)(25.6 + 0.5) = 26.
            queryHeader = (int)(num * 256.0 + 0.5);
            firstGenerator = (int)(1.0 / num * 256.0 + 0.5);
            keywordsCollection = (int)(num2 * 256.0 + 0.5);
            colorInitialized = (int)(1.0 / num2 * 256.0 + 0.5);
        }
    }
}
