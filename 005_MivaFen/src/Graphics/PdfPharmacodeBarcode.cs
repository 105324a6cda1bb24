/*
 * Encodes a number as a row of single bars with start and stop set to '\0'. GetDataToEncode turns
 * the number into a string of '0' and '1', and TestPackage draws one bar for each character.
 * rootNode gives '0' a first element of 127 & 3 = 3 and '1' a first element of 127 & 1 = 1, so '0'
 * is drawn wide and '1' narrow.
 */
using System.Text;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
    public class PdfPharmacodeBarcode : Pdf1DBarcode
    {
        /// <summary>
        /// This is the factor TestPackage applies to barWidth for wide bars. Initialize sets it to
        /// 3.
        /// </summary>
        protected double wideToNarrowRatio;

        public PdfPharmacodeBarcode()
        {
        }

        public PdfPharmacodeBarcode(string data)
            : base(data)
        {
        }

        public double WideToNarrowRatio
        {
            get { return wideToNarrowRatio; }
            set { wideToNarrowRatio = value; }
        }

        public double IntercharacterSpaceSize
        {
            get { return intercharacterGapSize; }
            set { intercharacterGapSize = value; }
        }

        protected override void Initialize()
        {
            startSymbol = '\0';
            stopSymbol = '\0';
            xDimension = 1.44f;
            wideToNarrowRatio = 3.0;
            intercharacterGapSize = 2.8f;
            allowedSymbols = "0123456789";
            rootNode['0'] = new QueueType('0', 0, new byte[] { sbyte.MaxValue & 0x03 });
            rootNode['1'] = new QueueType('1', 1, new byte[] { sbyte.MaxValue & 0x01 });
        }

        /// <summary>
        /// Returns the horizontal advance of one bar, measured without the left offset and without
        /// any gap. The drawn rectangle is narrowed by barWidthReduction and shifted right by half
        /// of it, so it stays centred in its slot.
        /// </summary>
        internal override double TestPackage(char symbolChar, double x, double y, double height, double barWidth)
        {
            QueueType symbol = rootNode[symbolChar];
            double lp = x;

            x += left;

            if (symbol.BuildPage[0] > 1)
            {
                rootWrapper.ResolveServer(x + barWidthReduction / 2.0, y, barWidth * wideToNarrowRatio - barWidthReduction, height, barColor);
                x += barWidth * wideToNarrowRatio;
            }
            else
            {
                rootWrapper.ResolveServer(x + barWidthReduction / 2.0, y, barWidth - barWidthReduction, height, barColor);
                x += barWidth;
            }

            return x - left - lp;
        }

        protected override string GetDataToEncode(string originalData)
        {
            StringBuilder barcodeData = new StringBuilder();

            // Bars are built from least significant to most, each prepended. Example: 5 is odd, so
            // "1" and (5-1)/2 = 2; 2 is even, so "0" and 0; the result is "01".
            int number = int.Parse(originalData);

            // A value of 0 skips the loop and gives an empty string, and int.Parse throws on text
            // that is not a number. For example, 131070 halves only through even values and yields
            // sixteen "0"s, that is, sixteen wide bars.
            while (number != 0)
            {
                if (number % 2 == 0)
                {
                    barcodeData.Insert(0, "0");
                    number = (number - 2) / 2;
                }
                else
                {
                    barcodeData.Insert(0, "1");
                    number = (number - 1) / 2;
                }
            }

            return barcodeData.ToString();
        }

        internal protected override bool ValidateData(string rawData)
        {
            bool validData = base.ValidateData(rawData);

            if (validData)
            {
                // The value is parsed only after the base check passes. The smallest accepted
                // value, 3, encodes as "11", which is two narrow bars.
                int number = int.Parse(rawData);
                validData = number >= 3 && number <= 131070;
            }

            return validData;
        }
    }
}
