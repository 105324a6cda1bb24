/*
 * Describes a digits-only barcode. Initialize fills firstVariable with a nine-width pattern per
 * digit plus five-width entries for startSymbol and stopSymbol. GetCheckSumSymbols returns one
 * mod-10 check digit. UpdateDisk and EnableImage turn a symbol's widths into its horizontal extent
 * and its bars, treating any width above 1 as wide and scaling it by WideToNarrowRatio.
 */
using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics
{
    public class PdfCode25Barcode : Pdf1DBarcode
    {
        /// <summary>
        /// Multiplier applied to the narrow width for any pattern element above 1. Initialize sets
        /// it to 3, and the property lets callers change it before widths are measured or drawn.
        /// </summary>
        protected double wideToNarrowRatio;

        public PdfCode25Barcode() { }
        public PdfCode25Barcode(string data) : base(data) { }

        public double WideToNarrowRatio
        {
            get
            {
                return wideToNarrowRatio;
            }
            set
            {
                wideToNarrowRatio = value;
            }
        }

        protected override void Initialize()
        {
            startSymbol = 'þ';
            stopSymbol = 'ÿ';
            allowedSymbols = "0123456789";

            wideToNarrowRatio = 3;

            // Each digit pattern has nine widths, each 1 or 3; the start and stop entries below
            // have five.
            firstVariable['0'] = new PathAttribute('0', 0, new byte[] { 1, 1, 1, 1, 3, 1, 3, 1, 1 });
            firstVariable['1'] = new PathAttribute('1', 1, new byte[] { 3, 1, 1, 1, 1, 1, 1, 1, 3 });
            firstVariable['2'] = new PathAttribute('2', 2, new byte[] { 1, 1, 3, 1, 1, 1, 1, 1, 3 });
            firstVariable['3'] = new PathAttribute('3', 3, new byte[] { 3, 1, 3, 1, 1, 1, 1, 1, 1 });
            firstVariable['4'] = new PathAttribute('4', 4, new byte[] { 1, 1, 1, 1, 3, 1, 1, 1, 3 });
            firstVariable['5'] = new PathAttribute('5', 5, new byte[] { 3, 1, 1, 1, 3, 1, 1, 1, 1 });
            firstVariable['6'] = new PathAttribute('6', 6, new byte[] { 1, 1, 3, 1, 3, 1, 1, 1, 1 });
            firstVariable['7'] = new PathAttribute('7', 7, new byte[] { 1, 1, 1, 1, 1, 1, 3, 1, 3 });
            firstVariable['8'] = new PathAttribute('8', 8, new byte[] { 3, 1, 1, 1, 1, 1, 3, 1, 1 });
            firstVariable['9'] = new PathAttribute('9', 9, new byte[] { 1, 1, 3, 1, 1, 1, 3, 1, 1 });

            firstVariable['þ'] = new PathAttribute('þ', 0, new byte[] { 3, 1, 3, 1, 1 });
            firstVariable['ÿ'] = new PathAttribute('ÿ', 0, new byte[] { 3, 1, 1, 1, 3 });
        }

        /// <summary>
        /// Returns null when checksums are off; otherwise it returns one digit that brings the
        /// weighted sum to a multiple of 10. Weights run 3, 1, 3, … from the rightmost digit, so
        /// for "123" the sum is 3×3 + 2×1 + 1×3 = 14 and the check digit is 10 − 4 = 6.
        /// </summary>
        protected internal override char[] GetCheckSumSymbols()
        {
            if (enableCheckSum)
            {
                char[] checkSumSymbols = new char[1];
                int checkSum = 0;
                bool oddNumber = true;

                for (int i = data.Length - 1; i >= 0; i--)
                {
                    int multiplier = oddNumber ? 3 : 1;
                    // Subtracting 48, the code of '0', turns a digit character into 0–9.
                    int value = (data[i] - 48);
                    checkSum += value * multiplier;
                    oddNumber = oddNumber ? false : true;
                }

                // A remainder of 0 is handled separately because 10 − 0 = 10 would give the
                // character after '9'.
                if (checkSum % 10 == 0)
                {
                    checkSumSymbols[0] = '0';
                }
                else
                {
                    checkSumSymbols[0] = (char)(48 + (10 - checkSum % 10));
                }

                return checkSumSymbols;
            }

            return null;
        }

        /// <summary>
        /// The width of one symbol comes from its table entry's OrderMenuItem, given the current
        /// ratio; a symbol whose lookup gives null measures 0.
        /// </summary>
        internal override double UpdateDisk(char symbol)
        {
            PathAttribute pathAttribute = firstVariable[symbol];
            if (pathAttribute == null) return 0;

            return pathAttribute.OrderMenuItem(wideToNarrowRatio);
        }

        /// <summary>
        /// Walks a symbol's widths left to right, with even indexes as bars and odd ones as spaces;
        /// each element is narrowBarWidth, or narrowBarWidth × wideToNarrowRatio when above 1.
        /// Returns the distance advanced from x: for the 'þ' widths 3,1,3,1,1 with narrow 1 and
        /// ratio 3 it is 9, and it is 0 when the lookup gives null.
        /// </summary>
        internal override double EnableImage(char symbol, double x, double y, double height, double narrowBarWidth)
        {
            PathAttribute pathAttribute = firstVariable[symbol];
            double startX = x;
            // x is offset by left for drawing; left and startX are subtracted again at the end so
            // the result is only this symbol's advance.
            x = left + x;

            if (pathAttribute != null)
            {
                for (int i = 0; i < pathAttribute.EnableMenu.Length; i++)
                {
                    if (i % 2 == 0)//bar
                    {
                        if (pathAttribute.EnableMenu[i] > 1)
                        {
                            // The bar is passed barWidthReduction narrower and shifted by half of
                            // it, keeping it centred, while x still advances by the full width so
                            // the next element's position is unaffected.
                            cancelInstance.OrderMenuItem(x + barWidthReduction / 2, y, narrowBarWidth * wideToNarrowRatio - barWidthReduction, height, barColor);
                            x += narrowBarWidth * wideToNarrowRatio;
                        }
                        else
                        {
                            cancelInstance.OrderMenuItem(x + barWidthReduction / 2, y, narrowBarWidth - barWidthReduction, height, barColor);
                            x += narrowBarWidth;
                        }
                    }
                    else//space
                    {
                        if (pathAttribute.EnableMenu[i] > 1)
                        {
                            x += narrowBarWidth * wideToNarrowRatio;
                        }
                        else
                        {
                            x += narrowBarWidth;
                        }
                    }
                }
            }

            return x - left - startX;
        }
    }
}
