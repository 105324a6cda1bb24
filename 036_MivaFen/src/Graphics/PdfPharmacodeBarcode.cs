/*
 * Encodes a whole number as a row of narrow '|' and wide '-' bars, one bar per symbol, with no
 * start or stop symbol. ValidateData limits the value to 3 through 131070, GetDataToEncode turns
 * it into bar symbols, and ExtractCommand draws each bar and returns how far x advanced.
 */
using System;
using System.Text;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Security;
using MivaFen.Win;

namespace MivaFen.Graphics
{
    public class PdfPharmacodeBarcode : Pdf1DBarcode
    {
        /// <summary>
        /// Multiplier applied to barWidth for wide bars in ExtractCommand; Initialize sets it to 3.
        /// </summary>
        protected double wideToNarrowRatio;

        public PdfPharmacodeBarcode()
        {
        }

        public PdfPharmacodeBarcode(string data)
            : base(data)
        {
        }

        public double WideToNarrowRatio { get { return wideToNarrowRatio; } set { wideToNarrowRatio = value; } }

        /// <summary>
        /// Maps to the inherited intercharacterGapSize field, which Initialize sets.
        /// </summary>
        public double IntercharacterSpaceSize { get { return intercharacterGapSize; } set { intercharacterGapSize = value; } }

        protected override void Initialize()
        {
            startSymbol = (char)0;
            stopSymbol = (char)0;
            xDimension = 1.440000057220459;
            wideToNarrowRatio = 3f;
            intercharacterGapSize = 2.799999952316284;
            allowedSymbols = "0123456789";
            activeLock['-'] = new ComponentSet('-', 0, new byte[] { 3 });
            activeLock['|'] = new ComponentSet('|', 1, new byte[] { 1 });
        }

        internal override double ExtractCommand(char symbol, double x, double y, double height, double barWidth)
        {
            ComponentSet command = activeLock[symbol];
            double startX = x;
            x += left;
            // With barWidth 1 and ratio 3, the wide path advances by 3 and the narrow path by 1;
            // the drawn rectangle is barWidthReduction narrower and is shifted right by half of
            // it, so the trim is split between both edges.
            if (command.GenerateToolbar[0] > 1)
            {
                urlHeader.OrderDockingPane(x + barWidthReduction / 2, y, barWidth * wideToNarrowRatio - barWidthReduction, height, barColor);
                x += (barWidth * wideToNarrowRatio);
            }
            else
            {
                urlHeader.OrderDockingPane(x + barWidthReduction / 2, y, barWidth - barWidthReduction, height, barColor);
                x += barWidth;
            }
            // Subtracting left and the starting x leaves only the width this bar used.
            return x - left - startX;
        }

        protected override string GetDataToEncode(string originalData)
        {
            StringBuilder curData = new StringBuilder();
            // Int32.Parse throws FormatException or OverflowException on text it rejects; a value
            // of 0 would leave the result empty.
            int value = Int32.Parse(originalData);
            // Bijective base 2: each step removes the lowest place, '|' worth 1 or '-' worth 2,
            // and inserts it at the front. For 5, odd gives '|' and (5-1)/2 = 2, then even gives
            // '-' and (2-2)/2 = 0, so the result is "-|" (2*2 + 1).
            while (value != 0)
            {
                if (value % 2 == 0)
                {
                    curData.Insert(0, '-');
                    value = (value - 2) / 2;
                }
                else
                {
                    curData.Insert(0, '|');
                    value = (value - 1) / 2;
                }
            }
            return curData.ToString();
        }

        protected internal override bool ValidateData(string rawData)
        {
            bool retVal = base.ValidateData(rawData);
            if (retVal)
            {
                int value = Int32.Parse(rawData);
                // 3 gives "||", the shortest code with two bars, and 131070 gives sixteen '-'
                // bars; any value outside this range fails validation.
                retVal = !(value < 3 || value > 131070);
            }
            return retVal;
        }
    }
}
