using MivaFen.Win;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents the code 25 bar code.
    /// </summary>
    public class PdfCode25Barcode : Pdf1DBarcode
    {
        /// <summary>
        /// The width multiplier for wide elements relative to a narrow element. It is applied when
        /// measuring and when drawing.
        /// </summary>
        protected double wideToNarrowRatio;

        /// <summary>
        /// Creates an instance of <see cref="PdfCode25Barcode type."/> type class with empty string data.
        /// </summary>
        public PdfCode25Barcode()
        {
        }

        /// <summary>
        /// Creates an instance of <see cref="PdfCode25Barcode type."/> type class with the specified string data.
        /// </summary>
        /// <param name="data">The string data.</param>
        public PdfCode25Barcode(string data)
            : base(data)
        {
        }

        /// <summary>
        /// Gets or sets the wide to narrow bars ratio.
        /// </summary>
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

        /// <summary>
        /// Performs initialization.
        /// </summary>
        protected override void Initialize()
        {
            startSymbol = '\u00FE'; //"\xFE";
            stopSymbol = '\u00FF'; //"\xFF";
            allowedSymbols = "0123456789";

            // The default is 3. Any pattern entry greater than 1 is treated as wide, so changing
            // the ratio needs no change to the tables.
            wideToNarrowRatio = 3;

            // Each digit lists nine elements alternating bar and space, starting with a bar. An
            // entry of 3 marks a wide element and 1 a narrow one.
            activeLock['0'] = new ComponentSet('0', 0, new byte[] { 1, 1, 1, 1, 3, 1, 3, 1, 1 });
            activeLock['1'] = new ComponentSet('1', 1, new byte[] { 3, 1, 1, 1, 1, 1, 1, 1, 3 });
            activeLock['2'] = new ComponentSet('2', 2, new byte[] { 1, 1, 3, 1, 1, 1, 1, 1, 3 });
            activeLock['3'] = new ComponentSet('3', 3, new byte[] { 3, 1, 3, 1, 1, 1, 1, 1, 1 });
            activeLock['4'] = new ComponentSet('4', 4, new byte[] { 1, 1, 1, 1, 3, 1, 1, 1, 3 });
            activeLock['5'] = new ComponentSet('5', 5, new byte[] { 3, 1, 1, 1, 3, 1, 1, 1, 1 });
            activeLock['6'] = new ComponentSet('6', 6, new byte[] { 1, 1, 3, 1, 3, 1, 1, 1, 1 });
            activeLock['7'] = new ComponentSet('7', 7, new byte[] { 1, 1, 1, 1, 1, 1, 3, 1, 3 });
            activeLock['8'] = new ComponentSet('8', 8, new byte[] { 3, 1, 1, 1, 1, 1, 3, 1, 1 });
            activeLock['9'] = new ComponentSet('9', 9, new byte[] { 1, 1, 3, 1, 1, 1, 3, 1, 1 });

            // The start and stop entries have value 0 and five elements each. They contribute
            // nothing to the check digit, which reads only the data.
            activeLock['\u00FE'] = new ComponentSet('\u00FE', 0, new byte[] { 3, 1, 3, 1, 1 });
            activeLock['\u00FF'] = new ComponentSet('\u00FF', 0, new byte[] { 3, 1, 1, 1, 3 });
        }

        /// <summary>
        /// Calculates and returns checksum symbols.
        /// </summary>
        /// <returns>The checksum symbols.</returns>
        protected internal override char[] GetCheckSumSymbols()
        {
            if (enableCheckSum)
            {
                char[] symbols = new char[1];

                int sum = 0;
                bool isWideBar = true;
                // Weights alternate 3 and 1, starting with 3 on the rightmost digit. For "123":
                // 3*3 + 2*1 + 1*3 = 14, so the check digit is 10 - 4 = 6.
                for (int i = data.Length - 1; i >= 0; i--)
                {
                    int mul = (isWideBar) ? 3 : 1;
                    // Subtracting 48 turns an ASCII digit into its numeric value. This assumes
                    // only allowed digits are present.
                    int ascii = data[i] - 48; // as is 49 - will be only 1
                    sum += ascii * mul;

                    isWideBar = !isWideBar;
                }

                // A sum that is already a multiple of 10 gives '0' rather than the out-of-range
                // value 10.
                if (sum % 10 == 0)
                {
                    symbols[0] = (char)(48);
                }
                else
                {
                    symbols[0] = (char)(48 + (10 - sum % 10));
                }

                return symbols;
            }

            return null;
        }

        /// <summary>
        /// Gets the width of the specified symbol.
        /// </summary>
        /// <param name="symbol">The symbol.</param>
        /// <returns>The width of the symbol.</returns>
        internal override double UnregisterDomain(char symbol)
        {
            ComponentSet cs = activeLock[symbol];
            // A symbol with no table entry takes no width.
            if (cs == null)
                return 0;

            return cs.OrderDockingPane(wideToNarrowRatio);
        }

        /// <summary>
        /// Draws the bars which represent the specified symbol.
        /// </summary>
        /// <param name="symbol">The symbol to draw.</param>
        /// <param name="x">The horizontal position.</param>
        /// <param name="y">The vertical position.</param>
        /// <param name="barHeight">The bar height.</param>
        /// <param name="narrowBarWidth">The narrow bar width.</param>
        /// <returns>The width used by the symbol.</returns>
        internal override double ExtractCommand(char symbol, double x, double y, double barHeight, double narrowBarWidth)
        {
            ComponentSet cs = activeLock[symbol];

            double start = x;
            // Drawing starts at the left offset. The offset is removed again from the returned
            // width.
            x += left;
            if (cs != null)
            {
                for (int i = 0; i < cs.GenerateToolbar.Length; i++)
                {
                    // Even indexes are bars and odd indexes are spaces, so only even ones paint.
                    if (i % 2 == 0)
                    {
                        if (cs.GenerateToolbar[i] > 1) // wide bar
                        {
                            // barWidthReduction narrows the painted bar while keeping it centred.
                            // The advance below still uses the full width, so the positions of
                            // later elements are unchanged.
                            urlHeader.OrderDockingPane(
                                x + barWidthReduction / 2,
                                y,
                                narrowBarWidth * wideToNarrowRatio - barWidthReduction,
                                barHeight,
                                barColor);

                            x += narrowBarWidth * wideToNarrowRatio;
                        }
                        else
                        {
                            urlHeader.OrderDockingPane(
                                x + barWidthReduction / 2,
                                y,
                                narrowBarWidth - barWidthReduction,
                                barHeight,
                                barColor);

                            x += narrowBarWidth;
                        }
                    }
                    else
                    {
                        if (cs.GenerateToolbar[i] > 1) // wide space
                        {
                            // A wide space advances the position by the same amount as a wide bar,
                            // so measured and drawn widths agree.
                            x += narrowBarWidth * wideToNarrowRatio;
                        }
                        else
                        {
                            x += narrowBarWidth;
                        }
                    }
                }
            }

            // The width actually advanced, excluding the left offset. It is 0 for a symbol with no
            // table entry.
            return x - left - start;
        }
    }
}
