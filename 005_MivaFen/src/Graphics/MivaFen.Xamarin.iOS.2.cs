using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents Code 25 barcode.
    /// </summary>
    /// <remarks>
    /// Code-25 is an industrial (non-interleaved) two of five symbology that encodes numeric digits.
    /// <br>The barcode uses two unique stripe and two unique space widths.</br>
    /// <br>PdfCode25Barcode allows the user to encode numeric data. Minimum and maximum barcode 
    /// widths will vary with the amount of data being encoded.</br>
    /// </remarks>
    public class PdfCode25Barcode : Pdf1DBarcode
    {
        /// <summary>
        /// This ratio multiplies the narrow width for every element whose pattern entry is greater
        /// than 1.
        /// </summary>
        protected double wideToNarrowRatio;

        public PdfCode25Barcode()
        {
        }

        public PdfCode25Barcode(string data) : base(data)
        {
        }

        /// <summary>
        /// Gets or sets a value indicating ratio between wide and narrow bars in the barcode.
        /// </summary>
        /// <value>A double value indicating ratio between wide and narrow bars.</value>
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
        /// Initializes the barcode.
        /// </summary>
        protected override void Initialize()
        {
            // Start and stop are fixed characters with their own short patterns. Their value 0
            // plays no part in the checksum, which reads only the data.
            startSymbol = 'þ';
            stopSymbol = 'ÿ';
            allowedSymbols = SelectionResolver.NavigateProcess(30232);
            // Defaults to 3 so wide elements are three times the narrow width unless the property
            // is changed.
            wideToNarrowRatio = 3d;
            // Each digit has nine widths, alternating bar and space and beginning with a bar.
            // Exactly two of the bars are wide.
            rootNode['0'] = new QueueType('0', 0, new byte[] { 1, 1, 1, 1, 3, 1, 3, 1, 1 });
            rootNode['1'] = new QueueType('1', 1, new byte[] { 3, 1, 1, 1, 1, 1, 1, 1, 3 });
            rootNode['2'] = new QueueType('2', 2, new byte[] { 1, 1, 3, 1, 1, 1, 1, 1, 3 });
            rootNode['3'] = new QueueType('3', 3, new byte[] { 3, 1, 3, 1, 1, 1, 1, 1, 1 });
            rootNode['4'] = new QueueType('4', 4, new byte[] { 1, 1, 1, 1, 3, 1, 1, 1, 3 });
            rootNode['5'] = new QueueType('5', 5, new byte[] { 3, 1, 1, 1, 3, 1, 1, 1, 1 });
            rootNode['6'] = new QueueType('6', 6, new byte[] { 1, 1, 3, 1, 3, 1, 1, 1, 1 });
            rootNode['7'] = new QueueType('7', 7, new byte[] { 1, 1, 1, 1, 1, 1, 3, 1, 3 });
            rootNode['8'] = new QueueType('8', 8, new byte[] { 3, 1, 1, 1, 1, 1, 3, 1, 1 });
            rootNode['9'] = new QueueType('9', 9, new byte[] { 1, 1, 3, 1, 1, 1, 3, 1, 1 });
            rootNode['þ'] = new QueueType('þ', 0, new byte[] { 3, 1, 3, 1, 1 });
            rootNode['ÿ'] = new QueueType('ÿ', 0, new byte[] { 3, 1, 1, 1, 3 });
        }

        /// <summary>
        /// Gets the checksum symbol.
        /// </summary>
        /// <returns>The computed checksum symbol.</returns>
        protected internal override char[] GetCheckSumSymbols()
        {
            // With the checksum disabled this returns null.
            if (enableCheckSum)
            {
                char[] checkSumSymbols = new char[1];
                int sum = 0;
                // Weighting starts at 3 on the rightmost digit and alternates with 1 moving left.
                bool useTripleWeight = true;
                for (int i = data.Length - 1; i >= 0; i--)
                {
                    int weight = useTripleWeight ? 3 : 1;
                    // This assumes every character is '0' to '9'. Any other character gives a
                    // digit value outside 0 to 9 with no error raised.
                    int digit = data[i] - '0';
                    sum += digit * weight;
                    useTripleWeight = !useTripleWeight;
                }

                // A sum that is already a multiple of 10 maps to '0'. Without this branch 10 - 0
                // would yield ':' instead of a digit.
                if (sum % 10 == 0)
                {
                    checkSumSymbols[0] = '0';
                }
                else
                {
                    // Worked example: for "123", 3*3 + 2*1 + 1*3 = 14, and 10 - 4 = 6, so the
                    // check digit is '6'.
                    checkSumSymbols[0] = (char)('0' + (10 - sum % 10));
                }
                return checkSumSymbols;
            }

            return null;
        }

        /// <summary>
        /// Gets the width of the element with the specified symbol.
        /// </summary>
        /// <param name="symbol">The symbol.</param>
        /// <returns>The element width.</returns>
        internal override double PublishToolbox(char symbol)
        {
            QueueType element = rootNode[symbol];
            if (element == null)
            {
                // A symbol missing from the table contributes no width, so it takes up no space in
                // the layout.
                return 0d;
            }
            return element.ResolveServer(wideToNarrowRatio);
        }

        /// <summary>
        /// Draws the specified element.
        /// </summary>
        /// <param name="symbol">The element.</param>
        /// <param name="offset">The left offset.</param>
        /// <param name="top">The top.</param>
        /// <param name="height">The height.</param>
        /// <param name="elementWidth">Width of the element.</param>
        /// <returns>The drawn element width.</returns>
        internal override double TestPackage(char symbol, double offset, double top, double height, double elementWidth)
        {
            QueueType element = rootNode[symbol];
            double startOffset = offset;
            // Drawing is done in absolute coordinates, but the return value is relative to the
            // caller's offset.
            offset = left + offset;
            if (element != null)
            {
                for (int i = 0; i < element.BuildPage.Length; i++)
                {
                    // Any pattern entry greater than 1 is treated as wide. The actual value stored
                    // in the table is not used as a multiplier.
                    double width = element.BuildPage[i] > 1 ? elementWidth * wideToNarrowRatio : elementWidth;
                    // Even indices are bars and odd indices are spaces, so only bars are filled.
                    // Spaces just move the offset forward.
                    if (i % 2 == 0)
                    {
                        // The bar is narrowed by barWidthReduction and shifted by half of it so it
                        // stays centred. The full width is still used for the advance.
                        rootWrapper.ResolveServer(offset + barWidthReduction / 2d, top, width - barWidthReduction, height, barColor);
                    }
                    offset += width;
                }
            }
            // Returns the total width this element advanced, which is zero when the symbol is not
            // in the table.
            return offset - left - startOffset;
        }
    }
}
