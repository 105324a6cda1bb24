using MivaFen.Uwp;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents Code 2 of 5 barcode.
    /// </summary>
    public class PdfCode25Barcode : Pdf1DBarcode
    {
        /// <summary>
        /// Width of wide bar to narrow bar ratio.
        /// </summary>
        protected double wideToNarrowRatio;

        /// <summary>
        /// Initializes a new instance of PdfCode25Barcode class and
        /// assigns it to the specified path, so it can be written to
        /// a document later.
        /// </summary>
        public PdfCode25Barcode()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of PdfCode25Barcode class with the
        /// specified data to encode and assigns it to the specified path, 
        /// so it can be written to a document later.
        /// </summary>
        /// <param name="data">String containing data to encode.</param>
        public PdfCode25Barcode(string data)
            : base(data)
        {
        }

        /// <summary>
        /// Gets or sets wide bar to narrow bar ratio. Default value is 3.0.
        /// </summary>
        public double WideToNarrowRatio
        {
            get { return wideToNarrowRatio; }
            set { wideToNarrowRatio = value; }
        }

        /// <summary>
        /// Initializes the barcode.
        /// </summary>
        protected override void Initialize()
        {
            // Unlike Code 128 C, this type calls no base Initialize here, so all symbol setup it
            // relies on is done in this method.
            startSymbol = 'þ';
            stopSymbol = 'ÿ';

            allowedSymbols = "0123456789";
            // Default ratio; a wide element is drawn this many narrow widths wide.
            wideToNarrowRatio = 3.0;

            // Each digit has nine elements, alternating bar and space starting with a bar; a 3
            // marks a wide element and a 1 a narrow one, and exactly three are wide.
            filterEnabled['0'] = new PaneConverter('0', 0, new byte[] { 1, 1, 1, 1, 3, 1, 3, 1, 1 });
            filterEnabled['1'] = new PaneConverter('1', 1, new byte[] { 3, 1, 1, 1, 1, 1, 1, 1, 3 });
            filterEnabled['2'] = new PaneConverter('2', 2, new byte[] { 1, 1, 3, 1, 1, 1, 1, 1, 3 });
            filterEnabled['3'] = new PaneConverter('3', 3, new byte[] { 3, 1, 3, 1, 1, 1, 1, 1, 1 });
            filterEnabled['4'] = new PaneConverter('4', 4, new byte[] { 1, 1, 1, 1, 3, 1, 1, 1, 3 });
            filterEnabled['5'] = new PaneConverter('5', 5, new byte[] { 3, 1, 1, 1, 3, 1, 1, 1, 1 });
            filterEnabled['6'] = new PaneConverter('6', 6, new byte[] { 1, 1, 3, 1, 3, 1, 1, 1, 1 });
            filterEnabled['7'] = new PaneConverter('7', 7, new byte[] { 1, 1, 1, 1, 1, 1, 3, 1, 3 });
            filterEnabled['8'] = new PaneConverter('8', 8, new byte[] { 3, 1, 1, 1, 1, 1, 3, 1, 1 });
            filterEnabled['9'] = new PaneConverter('9', 9, new byte[] { 1, 1, 3, 1, 1, 1, 3, 1, 1 });

            // Start and stop have value 0 and are never counted in the checksum, which reads only
            // the data.
            filterEnabled[startSymbol] = new PaneConverter(startSymbol, 0, new byte[] { 3, 1, 3, 1, 1 });
            filterEnabled[stopSymbol] = new PaneConverter(stopSymbol, 0, new byte[] { 3, 1, 1, 1, 3 });
        }

        /// <summary>
        /// Gets the check sum symbols.
        /// </summary>
        /// <returns>
        /// Array containing cheksum symbols.
        /// </returns>
        protected internal override char[] GetCheckSumSymbols()
        {
            if (enableCheckSum)
            {
                char[] result = new char[1];
                int checksumIndex = 0;
                bool switchMod = true;

                // Weights alternate 3,1 starting from the rightmost digit; e.g. "123" sums 3*3 +
                // 2*1 + 1*3 = 14.
                for (int i = data.Length - 1; i >= 0; i--)
                {
                    int multyIndex = switchMod ? 3 : 1;
                    // Assumes only digits reach here; any other char gives a value outside 0-9 and
                    // a wrong check digit.
                    int charIndex = data[i] - '0';
                    checksumIndex += charIndex * multyIndex;
                    switchMod = !switchMod;
                }

                // The check digit brings the sum up to a multiple of 10; a sum of 14 gives 6, a
                // sum already divisible gives 0 rather than 10.
                if (checksumIndex % 10 == 0)
                {
                    result[0] = '0';
                }
                else
                {
                    result[0] = (char)('0' + (10 - checksumIndex % 10));
                }

                return result;
            }

            return null;
        }

        /// <summary>
        /// Gets the size of the specified symbol, using the wide to narrow bar ratio.
        /// </summary>
        /// <param name="versionID">Symbol to measure.</param>
        internal override double ShowTeltanex(char versionID)
        {
            PaneConverter dataConverter = filterEnabled[versionID];

            if (dataConverter == null)
            {
                return 0;
            }
            else
            {
                // Width depends on the ratio, so changing WideToNarrowRatio changes the measured
                // size as well as the drawn bars.
                return dataConverter.CloseConnection(wideToNarrowRatio);
            }
        }

        /// <summary>
        /// Draws the bars of the specified symbol and returns the width it occupies.
        /// </summary>
        internal override double DisableDeployment(char versionID, double lastData, double colorInitialized, double reasonHeader, double currentData)
        {
            double originalLastData = lastData;
            PaneConverter dataConverter = filterEnabled[versionID];

            // Drawing works in absolute positions offset by left; the offset is removed again in
            // the returned width.
            lastData = left + lastData;

            if (dataConverter != null)
            {
                for (int i = 0; i < dataConverter.RegisterView.Length; i++)
                {
                    // Even indices are bars, odd indices are spaces, so only even elements are
                    // drawn.
                    if (i % 2 == 0)
                    {
                        // Any width above 1 is treated as wide and scaled by the ratio rather than
                        // by its own value, so a 3 with ratio 2.5 is 2.5 narrow widths.
                        if (dataConverter.RegisterView[i] > 1)
                        {
                            // The bar is shrunk by barWidthReduction and shifted by half of it so
                            // it stays centred, while the advance below still uses the full width.
                            firstCancel.ToggleView(
                                lastData + barWidthReduction / 2,
                                colorInitialized,
                                currentData * wideToNarrowRatio - barWidthReduction,
                                reasonHeader,
                                barColor);

                            lastData += currentData * wideToNarrowRatio;
                        }
                        else
                        {
                            firstCancel.ToggleView(
                                lastData + barWidthReduction / 2,
                                colorInitialized,
                                currentData - barWidthReduction,
                                reasonHeader,
                                barColor);

                            lastData += currentData;
                        }
                    }
                    else
                    {
                        if (dataConverter.RegisterView[i] > 1)
                        {
                            lastData += currentData * wideToNarrowRatio;
                        }
                        else
                        {
                            lastData += currentData;
                        }
                    }
                }
            }

            // Returns only the width this symbol used, e.g. a digit with three wide elements at
            // ratio 3 and narrow width 1 takes 6 + 9 = 15.
            return lastData - left - originalLastData;
        }
    }
}
