using MivaFen.Wpf;
using System;
using System.Collections.Generic;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a generic 1D barcode object that can be added to a PDF document. This is an abstract class.
    /// </summary>
    public abstract class Pdf1DBarcode : PdfBarcode
    {
        protected double barWidthReduction;

        protected bool enableCheckSum;

        protected PdfFont font;

        protected PdfBarcodeTextPosition barcodeTextPosition;

        protected bool showCheckSum;

        protected bool showStartStopCharacters;

        protected int[] requiredLength;

        protected char startSymbol;

        protected char stopSymbol;

        protected double intercharacterGapSize;

        protected string allowedSymbols;

        internal Dictionary<char, BarcodeSymbol> containerMap;

        /// <summary>
        /// Reduces the width of each bar in the barcode by the specified value.
        /// </summary>
        public double BarWidthReduction
        {
            get { return barWidthReduction; }
            set { barWidthReduction = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether checksum should be calculated and added to the barcode.
        /// </summary>
        public bool EnableCheckSum
        {
            get { return enableCheckSum; }
            set { enableCheckSum = value; }
        }

        /// <summary>
        /// Gets or sets the font to be used when displaying the calculated checksum or data. The checksum or data text will be displayed
        /// on centered to the bottom of the barcode
        /// </summary>
        public PdfFont Font
        {
            get { return font; }
            set { font = value; }
        }

        /// <summary>
        /// Gets or sets the text position.
        /// </summary>
        public PdfBarcodeTextPosition BarcodeTextPosition
        {
            get { return barcodeTextPosition; }
            set { barcodeTextPosition = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the calculated checksum should be shown in the barcode text. The text is displayed
        /// either on top or on the bottom of the barcode.
        /// </summary>
        public bool ShowCheckSum
        {
            get { return showCheckSum; }
            set { showCheckSum = value; }
        }

        public Pdf1DBarcode() : base()
        {
            enableCheckSum = false;
            // This overrides the base default with the single-precision value of 0.864.
            xDimension = 0.8640000224113464;
            font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
            barcodeTextPosition = PdfBarcodeTextPosition.Bottom;
            showCheckSum = false;
            showStartStopCharacters = true;
            intercharacterGapSize = 1;
            // Only the horizontal zones are narrowed to 2; top and bottom keep the base value of
            // 3.
            QuietZones.Left = QuietZones.Right = 2;

            requiredLength = null;
            startSymbol = '\0';
            stopSymbol = '\0';
            allowedSymbols = "";
            containerMap = new Dictionary<char, BarcodeSymbol>();
            barWidthReduction = 0;

            // Initialize is a virtual call made from the constructor, so subclass Initialize
            // overrides run before any subclass constructor body. It must rely only on fields set
            // above.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the Pdf1DBarcode class.
        /// </summary>
        /// <param name="data">Barcode data.</param>
        public Pdf1DBarcode(string data) : this()
        {
            // This goes through the Data setter, so the data is validated against the symbols set
            // up by Initialize.
            Data = data;
        }

        /// <summary>
        /// Gets or sets the barcode text required length.
        /// </summary>
        internal int[] RequiredLength
        {
            get { return requiredLength; }
            set { requiredLength = value; }
        }

        /// <summary>
        /// Gets or sets the starting barcode symbol.
        /// </summary>
        internal char StartSymbol
        {
            get { return startSymbol; }
            set { startSymbol = value; }
        }

        /// <summary>
        /// Gets or sets the ending barcode symbol.
        /// </summary>
        internal char StopSymbol
        {
            get { return stopSymbol; }
            set { stopSymbol = value; }
        }

        /// <summary>
        /// Gets or sets the intercharacter gap size.
        /// </summary>
        internal double IntercharacterGapSize
        {
            get { return intercharacterGapSize; }
            set { intercharacterGapSize = value; }
        }

        /// <summary>
        /// Gets or sets the allowed barcode symbols as a character string.
        /// </summary>
        internal string AllowedSymbols
        {
            get { return allowedSymbols; }
            set { allowedSymbols = value; }
        }

        /// <summary>
        /// Gets or sets the symbol dictionary.
        /// </summary>
        internal Dictionary<char, BarcodeSymbol> SymbolMap
        {
            get { return containerMap; }
            set { containerMap = value; }
        }

        /// <summary>
        /// Initializes the barcode.
        /// </summary>
        protected override void Initialize()
        {
        }

        /// <summary>
        /// Gets the width of the barcode.
        /// </summary>
        /// <returns>Barcode width.</returns>
        protected override double GetActualWidth()
        {
            // GetBarcodeWidth counts modules including the quiet zones; scaling by the X dimension
            // gives points.
            return GetBarcodeWidth() * xDimension;
        }

        /// <summary>
        /// Gets the height of the barcode.
        /// </summary>
        /// <returns>Barcode height.</returns>
        protected override double GetActualHeight()
        {
            double height = yDimension;
            // Vertical quiet zones are in modules, so they are scaled just like the width.
            height += (TopQuietZone + BottomQuietZone) * xDimension;

            if ((barcodeTextPosition == PdfBarcodeTextPosition.Top) || (barcodeTextPosition == PdfBarcodeTextPosition.Bottom))
            {
                // Only the Top and Bottom positions reserve extra height for text; the embedded
                // positions draw over the bars.
                if (font != null)
                {
                    height += font.Size;
                }
            }

            return height;
        }

        /// <summary>
        /// Verifies whether the barcode data is properly formatted for the barcode type.
        /// </summary>
        /// <param name="rawData">Input barcode data.</param>
        /// <returns>boolean</returns>
        protected internal override bool ValidateData(string rawData)
        {
            if (rawData == null || rawData.Length == 0)
            {
                // Null or empty data is accepted, so a barcode can be built before its data is
                // set.
                return true;
            }

            for (int i = 0; i < rawData.Length; i++)
            {
                // Every character, including the start and stop letters, must appear in
                // allowedSymbols.
                if (allowedSymbols.IndexOf(rawData[i]) == -1)
                {
                    return false;
                }
            }

            // When lengths are listed, the data length must equal one of them. An empty array
            // therefore rejects all non-empty data.
            if (requiredLength != null)
            {
                for (int i = 0; i < requiredLength.Length; i++)
                {
                    if (rawData.Length == requiredLength[i])
                    {
                        return true;
                    }
                }

                return false;
            }

            return true;
        }

        protected internal override void Render()
        {
            string barcodeSymbols = GetBarcodeSymbols();

            double barcodeWidth = GetBarcodeWidth() * xDimension;

            // With no symbols and zero quiet zones nothing is drawn, not even the background.
            if (barcodeWidth == 0)
            {
                return;
            }

            double textWidth = 0;

            double textHeight = 0;

            double localTop = top;

            // Width and Height are read before localHeight is reduced, so the background covers
            // the quiet zones and the text area.
            double localWidth = Width;

            double localHeight = Height;

            double yPosition = localTop + (TopQuietZone * xDimension);

            string text = GetBarcodeText();

            if (barcodeTextPosition != PdfBarcodeTextPosition.NoText)
            {
                // Font is used without a null check here, although GetActualHeight does check it.
                // A null font with text enabled throws.
                textWidth = font.ChangeEditor(text);
                textHeight = font.Size;
            }

            if (backgroundColor != null)
            {
                graphicsEmulator.AttachEmulator(left, top, localWidth, localHeight, backgroundColor);
            }

            localHeight -= (TopQuietZone + BottomQuietZone) * xDimension;

            double barHeight = localHeight;

            if (barcodeTextPosition != PdfBarcodeTextPosition.NoText)
            {
                if ((barcodeTextPosition == PdfBarcodeTextPosition.Top) || (barcodeTextPosition == PdfBarcodeTextPosition.Bottom))
                {
                    // The text band takes the font size plus 1 point of spacing out of the bar
                    // height.
                    barHeight = localHeight - textHeight - 1;

                    if (barcodeTextPosition == PdfBarcodeTextPosition.Top)
                    {
                        yPosition += textHeight + 1;
                    }
                }
            }

            // This x is relative to left; RenderSymbol adds left itself.
            double xPosition = LeftQuietZone * xDimension;

            for (int i = 0; i < barcodeSymbols.Length; i++)
            {
                double actualWidth = RenderSymbol(barcodeSymbols[i], xPosition, yPosition, barHeight, xDimension);
                // A gap follows every symbol, including the last. GetBarcodeWidth omits the gap
                // after the last symbol.
                xPosition = xPosition + actualWidth + intercharacterGapSize * xDimension;
            }

            if (barcodeTextPosition != PdfBarcodeTextPosition.NoText)
            {
                PdfStringVerticalAlign verticalAlign = (barcodeTextPosition == PdfBarcodeTextPosition.Top || barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded) ? PdfStringVerticalAlign.Top : PdfStringVerticalAlign.Bottom;
                // Text is placed within the area between the quiet zones, spanning barcodeWidth
                // and aligned top or bottom.
                graphicsEmulator.LoadDisk(text, font, left, top + (TopQuietZone * xDimension), barcodeWidth, localHeight, textWidth, verticalAlign, textColor, backgroundColor);
            }
        }

        internal override double RenderSymbol(char symbol, double x, double y, double height, double barWidth)
        {
            // The indexer throws KeyNotFoundException for a symbol missing from the map, so the
            // null check below only covers entries stored as null.
            BarcodeSymbol fragment = containerMap[symbol];

            double startx = x;

            x = left + x;

            if (fragment != null)
            {
                for (int i = 0; i < fragment.Bars.Length; i++)
                {
                    // Even indexes are bars. The reduction trims each bar equally on both sides,
                    // and a bar reduced to zero or less is skipped.
                    if ((i % 2 == 0) && ((fragment.Bars[i] * barWidth) - barWidthReduction > 0))
                    {
                        graphicsEmulator.AttachEmulator(x + (barWidthReduction / 2), y, (fragment.Bars[i] * barWidth) - barWidthReduction, height, barColor);
                    }

                    // The advance uses the full width, so the reduction never changes the symbol
                    // spacing.
                    x += fragment.Bars[i] * barWidth;
                }
            }

            return (x - left) - startx;
        }

        internal virtual double GetSymbolWidth(char symbol)
        {
            double result = 0;

            if (containerMap.ContainsKey(symbol))
            {
                // The width is in modules, using a ratio of 1, so each element counts its stored
                // width.
                result = containerMap[symbol].GetWidth(1);
            }

            return result;
        }

        protected internal virtual double GetBarcodeWidth()
        {
            // The result is in modules: the quiet zones, each symbol width, and one gap between
            // adjacent symbols.
            double width = LeftQuietZone;

            string barcodeSymbols = GetBarcodeSymbols();

            for (int i = 0; i < barcodeSymbols.Length; i++)
            {
                width += GetSymbolWidth(barcodeSymbols[i]);

                if (i != barcodeSymbols.Length - 1)
                {
                    width += intercharacterGapSize;
                }
            }

            width += RightQuietZone;

            return width;
        }

        /// <summary>
        /// Gets the symbol from the symbol map by value.
        /// </summary>
        /// <param name="checkValue">Value of the symbol.</param>
        /// <returns>Symbol.</returns>
        protected char GetSymbolByValue(int checkValue)
        {
            foreach (KeyValuePair<char, BarcodeSymbol> pair in containerMap)
            {
                // This is a linear scan with the first match winning. In Codabar every value is 0,
                // so the result depends on dictionary order.
                if (pair.Value.Value == checkValue)
                {
                    return pair.Value.Symbol;
                }
            }

            // Returns '\0' when no symbol has that value; callers treat this as "no symbol".
            return '\0';
        }

        protected internal virtual char[] GetCheckSumSymbols()
        {
            return null;
        }

        /// <summary>
        /// Gets barcode symbols to be drawn.
        /// </summary>
        /// <returns>Symbol string.</returns>
        protected virtual string GetBarcodeSymbols()
        {
            char[] checkSum = null;
            string checkSums = "";

            checkSum = GetCheckSumSymbols();

            if (checkSum != null)
            {
                for (int i = 0; i < checkSum.Length; i++)
                {
                    checkSums += checkSum[i];
                }
            }

            string start = ((startSymbol != '\0') && showStartStopCharacters) ? (new string(startSymbol, 1)) : "";
            string stop = ((stopSymbol != '\0') && showStartStopCharacters) ? (new string(stopSymbol, 1)) : "";

            // The order is start, data, checksum symbols, then stop. Start and stop are dropped
            // when unset or hidden.
            return start + GetDataToEncode(data) + checkSums + stop;
        }

        /// <summary>
        /// Gets barcode text to be drawn.
        /// </summary>
        /// <returns>Barcode text string.</returns>
        protected virtual string GetBarcodeText()
        {
            // The caption shows the raw data without start or stop symbols; checksums are appended
            // only when ShowCheckSum is set.
            string resultString = data;

            char[] checkSum = GetCheckSumSymbols();

            if (showCheckSum && checkSum != null)
            {
                for (int i = 0; i < checkSum.Length; i++)
                {
                    resultString += checkSum[i];
                }
            }

            return resultString;
        }

        protected virtual string GetDataToEncode(string originalData)
        {
            return originalData;
        }
    }
}
