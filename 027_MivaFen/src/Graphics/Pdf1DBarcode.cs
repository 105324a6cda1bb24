using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Mono;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents the abstract base class for one-dimensional bar codes.
    /// </summary>
    public abstract class Pdf1DBarcode : PdfBarcode
    {
        /// <summary>
        /// Reduces the width of each bar. This property is set to 0.0 by default.
        /// </summary>
        protected double barWidthReduction;

        /// <summary>
        /// Indicates if the bar code should be checksumed. This property is set to false by defaut.
        /// </summary>
        protected bool enableCheckSum;

        /// <summary>
        /// Bar code text font.
        /// </summary>
        protected PdfFont font;

        /// <summary>
        /// Bar code text position.
        /// </summary>
        protected PdfBarcodeTextPosition barcodeTextPosition;

        /// <summary>
        /// Indicates if the calculated check sum symbols should be drawn with the text.
        /// </summary>
        protected bool showCheckSum;

        /// <summary>
        /// Indicates if start and stop symbols should be drawn with the text.
        /// </summary>
        protected bool showStartStopCharacters;

        /// <summary>
        /// Required data lengths.
        /// </summary>
        protected int[] requiredLength;

        /// <summary>
        /// Bar code start symbol.
        /// </summary>
        protected char startSymbol;

        /// <summary>
        /// Bar code stop symbol.
        /// </summary>
        protected char stopSymbol;

        /// <summary>
        /// Intercharacter gap size.
        /// </summary>
        protected double intercharacterGapSize;

        /// <summary>
        /// Symbols allowed on the bar code.
        /// </summary>
        protected string allowedSymbols;

        /// <summary>
        /// Symbol coding data.
        /// </summary>
        internal Dictionary<char, EditorSettings> currentOptions;

        /// <summary>
        /// Initializes a new instance of <see cref="Pdf1DBarcode"/> class.
        /// </summary>
        public Pdf1DBarcode()
            : base()
        {
            // Check sum symbols are off by default; GetCheckSumSymbols decides what gets appended
            // when a subclass supplies them.
            this.enableCheckSum = false;
            this.xDimension = 0.8640000224113464;            // 0.3 mm
            this.font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
            this.barcodeTextPosition = PdfBarcodeTextPosition.Bottom;
            this.showCheckSum = false;
            this.showStartStopCharacters = true;
            this.intercharacterGapSize = 1.0; // 1 point
            // Quiet zones are counted in units of xDimension, so 2 leaves two module widths of
            // space on each side of the bars.
            this.QuietZones.Left = this.QuietZones.Right = 2;
            this.requiredLength = null;
            // '\0' means "no start symbol"; GetBarcodeSymbols skips it and adds nothing to the
            // symbol string.
            this.startSymbol = '\0';
            this.stopSymbol = '\0';
            // With an empty symbol set every non-empty data string fails ValidateData until a
            // subclass fills it in Initialize.
            this.allowedSymbols = "";
            this.currentOptions = new Dictionary<char, EditorSettings>();
            this.barWidthReduction = 0;

            // Runs last, so a subclass override sees every field set above and can replace the
            // symbol set, required lengths and coding table. It runs from the base constructor,
            // before the subclass constructor body.
            this.Initialize();
        }

        /// <summary>
        /// Initializes a new instance of <see cref="Pdf1DBarcode"/> class.
        /// </summary>
        /// <param name="data"> The bar code data.</param>
        public Pdf1DBarcode(string data)
            : this()
        {
            // Data is assigned only after this() has run, so validation sees the symbol set that
            // Initialize filled.
            this.Data = data;
        }

        /// <summary>
        /// Gets or sets the bar width reduction. default value is set to 0.0.
        /// </summary>
        public double BarWidthReduction
        {
            get
            {
                return this.barWidthReduction;
            }

            set
            {
                this.barWidthReduction = value;
            }
        }

        /// <summary>
        /// Gets or sets the flag that indicates if the value of calculated check sum symbol is included in bar code.
        /// </summary>
        public bool EnableCheckSum
        {
            get
            {
                return this.enableCheckSum;
            }

            set
            {
                this.enableCheckSum = value;
            }
        }

        /// <summary>
        /// Gets or sets the text font. Default value is PdfStandardFont(PdfStandardFontFace.Helvetica, 10.0).
        /// </summary>
        public PdfFont Font
        {
            get
            {
                return this.font;
            }

            set
            {
                this.font = value;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="PdfBarcodeTextPosition"/> value. Default value is PdfBarcodeTextPosition.Bottom.
        /// </summary>
        public PdfBarcodeTextPosition BarcodeTextPosition
        {
            get
            {
                return this.barcodeTextPosition;
            }

            set
            {
                this.barcodeTextPosition = value;
            }
        }

        /// <summary>
        /// Gets or sets a flag that indicates if checksum value should be drawn as text. Default value is false.
        /// </summary>
        public bool ShowCheckSum
        {
            get
            {
                return this.showCheckSum;
            }

            set
            {
                this.showCheckSum = value;
            }
        }
        internal int[] SaveAssembly
        {
            get
            {
                return this.requiredLength;
            }

            set
            {
                this.requiredLength = value;
            }
        }

        internal char syncObjectHandle
        {
            get
            {
                return this.startSymbol;
            }

            set
            {
                this.startSymbol = value;
            }
        }

        internal char firstNode
        {
            get
            {
                return this.stopSymbol;
            }

            set
            {
                this.stopSymbol = value;
            }
        }

        internal double LoadToolbar
        {
            get
            {
                return this.intercharacterGapSize;
            }

            set
            {
                this.intercharacterGapSize = value;
            }
        }

        internal string FormatDatabase
        {
            get
            {
                return this.allowedSymbols;
            }

            set
            {
                this.allowedSymbols = value;
            }
        }

        internal Dictionary<char, EditorSettings> DisconnectClient
        {
            get
            {
                return this.currentOptions;
            }

            set
            {
                this.currentOptions = value;
            }
        }

        /// <summary>
        /// Initialize default symbolset, required data lengths.
        /// </summary>
        protected override void Initialize()
        {
        }

        /// <summary>
        /// Calculates actual bar code width.
        /// </summary>
        /// <returns> The actual bar code width.</returns>
        protected override double GetActualWidth()
        {
            return GetBarcodeWidth() * xDimension;
        }

        /// <summary>
        /// Calculate actual bar code height.
        /// </summary>
        /// <returns> The actual bar code height.</returns>
        protected override double GetActualHeight()
        {
            // Bar height plus the top and bottom quiet zones, which are in module units. Text
            // height is added only for Top or Bottom, because the embedded positions draw text
            // inside the bars' area.
            double result = yDimension + (UncheckMenu + GenerateEditor) * xDimension;
            if (barcodeTextPosition == PdfBarcodeTextPosition.Top || barcodeTextPosition == PdfBarcodeTextPosition.Bottom)
            {
                // A null font adds no height here. Render still calls the font whenever the
                // position is not None.
                if (font != null)
                {
                    result += font.Size;
                }
            }
            return result;
        }

        /// <summary>
        /// Checks for valid data.
        /// </summary>
        /// <param name="rawData"> The data to be validated. </param>
        /// <returns> The method returns true if data is valid. Otherwise it returns false.</returns>
        protected internal override bool ValidateData(string rawData)
        {
            // Null or empty data counts as valid, and it then yields a barcode with no data
            // symbols.
            if (rawData == null || rawData.Length == 0)
            {
                return true;
            }

            // Every character must be in allowedSymbols. The check is case-sensitive and has no
            // normalisation.
            for (int i = 0; i < rawData.Length; i++)
            {
                if (this.allowedSymbols.IndexOf(rawData[i]) == -1)
                {
                    return false;
                }
            }

            // A null requiredLength means any length is accepted. Otherwise the length must match
            // one of the listed values exactly. An empty array rejects all data.
            if (this.requiredLength != null)
            {
                for (int i = 0; i < this.requiredLength.Length; i++)
                {
                    if (rawData.Length == this.requiredLength[i])
                    {
                        return true;
                    }
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Draws bar code.
        /// </summary>
        protected internal override void Render()
        {
            string symbols = this.GetBarcodeSymbols();

            // calculate width with startSymbol, dataSymbols, checkSumSymbols, stopSymbol
            double width = this.GetBarcodeWidth() * this.xDimension;
            // Zero width means there is nothing to encode, so not even the background is drawn.
            if (width == 0)
            {
                return;
            }

            double textWidth = 0;
            double textHeight = 0;

            double height = this.Height;
            double outlineWidth = this.Width;

            // The bars start below the top quiet zone. idDisposed is used as the top edge, paired
            // with left.
            double barcodeYPos = this.idDisposed + this.UncheckMenu * this.xDimension;

            string barcodeText = this.GetBarcodeText();
            if (this.barcodeTextPosition != PdfBarcodeTextPosition.None)
            {
                // Text is measured for every position except None, including the embedded ones, so
                // font must not be null here.
                textWidth = this.font.NavigatePage(barcodeText); // calculate text width
                textHeight = this.font.Size;
            }

            if (this.backgroundColor != null)
            {
                // The background fills the whole outline, quiet zones included, before anything
                // else is drawn so that the bars paint over it.
                base.cancelInitialized.DeployDatabase(left, this.idDisposed, outlineWidth, height, backgroundColor);
            }

            // correct height - it is the height of the bars only. Text height will be added later
            height -= (this.UncheckMenu + this.GenerateEditor) * xDimension;

            // calculate Y position and height of the bars
            double barcodeHeight = height;
            if (this.barcodeTextPosition != PdfBarcodeTextPosition.None)
            {
                if (this.barcodeTextPosition == PdfBarcodeTextPosition.Top || this.barcodeTextPosition == PdfBarcodeTextPosition.Bottom)
                {
                    // Only Top and Bottom take space from the bars. The embedded positions keep
                    // the full height and the text overlaps the bars.
                    barcodeHeight = height - textHeight - 1; // Add extra 1 point to prevent barcode outline crossing text and barcode.
                    if (this.barcodeTextPosition == PdfBarcodeTextPosition.Top)
                    {
                        barcodeYPos += textHeight + 1;   // Add extra 1 point to prevent barcode outline crossing text and barcode.
                    }
                }
            }

            // x is relative to the barcode; ChangeComponent adds left itself. The starting offset
            // is in modules, so it is scaled by xDimension.
            double position = this.DetachView * this.xDimension;
            for (int i = 0; i < symbols.Length; i++)
            {
                double symbolWidth = this.ChangeComponent(symbols[i], position, barcodeYPos, barcodeHeight, this.xDimension);
                // Every symbol is followed by a gap, including the last one. Because the loop ends
                // right after, this does not change the drawing, but it differs from
                // GetBarcodeWidth, which adds no gap after the last symbol.
                position += (symbolWidth + this.intercharacterGapSize * this.xDimension);
            }

            if (this.barcodeTextPosition != PdfBarcodeTextPosition.None)
            {
                PdfStringVerticalAlign verticalAlign = this.barcodeTextPosition == PdfBarcodeTextPosition.Top || this.barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded ? PdfStringVerticalAlign.Top : PdfStringVerticalAlign.Bottom;
                // The text is laid out in the box below the top quiet zone, using the full barcode
                // width. The vertical alignment sends it to the top or the bottom edge.
                base.cancelInitialized.AddOutline(barcodeText, this.font, this.left, this.idDisposed + this.UncheckMenu * xDimension, width, height, textWidth, verticalAlign, this.textColor, backgroundColor);
            }
        }

        /// <summary>
        /// Draws a symbol bars and spaces.
        /// </summary>
        /// <param name="symbol"> The symbol to be drawn.</param>
        /// <param name="x"> X coordinate.</param>
        /// <param name="y"> Y coordinate.</param>
        /// <param name="height"> Height of the symbol.</param>
        /// <param name="dimension"> Bar width modifier.</param>
        /// <returns> Returns drawn symbol width.</returns>
        internal override double ChangeComponent(char symbol, double x, double y, double height, double dimension)
        {
            // The dictionary indexer throws KeyNotFoundException for a symbol missing from
            // currentOptions. Callers rely on ValidateData, and on start, stop and check sum
            // symbols being coded.
            EditorSettings coding = this.currentOptions[symbol];
            double symbolLeft = x;
            x += this.left;

            if (coding != null)
            {
                for (int i = 0; i < coding.DisconnectFile.Length; i++)
                {
                    // Even entries are bars and odd entries are spaces, so a coding always starts
                    // with a bar.
                    if (i % 2 == 0)
                    {
                        // Each bar is narrowed by barWidthReduction and centred by shifting it
                        // half of that. A bar that would be zero or negative is skipped, but its
                        // full width still advances x. For example, with width 2 × 0.864 = 1.728
                        // and reduction 0.2, a 1.528-wide bar is drawn at x + 0.1.
                        if (coding.DisconnectFile[i] * dimension - this.barWidthReduction > 0)
                        {
                            base.cancelInitialized.DeployDatabase(x + this.barWidthReduction / 2, y, coding.DisconnectFile[i] * dimension - this.barWidthReduction, height, this.barColor);
                        }
                    }

                    x += coding.DisconnectFile[i] * dimension;
                }
            }

            // Returns the unreduced width in page units, relative to the symbol start, so the
            // caller's position stays in step.
            return x - this.left - symbolLeft;
        }

        /// <summary>
        /// Returns symbol width.
        /// </summary>
        /// <param name="symbol"> The symbol which width is calculated.</param>
        /// <returns> The symbol width.</returns>
        internal virtual double UnregisterSymbol(char symbol)
        {
            double result = 0;

            // An unknown symbol counts as width 0 here, while ChangeComponent throws for the same
            // symbol.
            if (this.currentOptions.ContainsKey(symbol))
            {
                // A dimension of 1 gives the width in modules, and GetActualWidth scales the total
                // by xDimension.
                result = this.currentOptions[symbol].DeployDatabase(1);
            }

            return result;
        }

        /// <summary>
        /// Calculates and returns calculated bar code with.
        /// </summary>
        /// <returns> The bar code width.</returns>
        protected internal virtual double GetBarcodeWidth()
        {
            // The total is in modules: leading offset, symbols, n−1 gaps, then trailing offset.
            // For example, 3 symbols of 10 modules with gap 1 and offsets 10 and 10 gives 10 + 30
            // + 2 + 10 = 52 modules, or about 44.9 points at 0.864.
            double result = this.DetachView;
            string symbols = this.GetBarcodeSymbols();
            for (int i = 0; i < symbols.Length; i++)
            {
                result += this.UnregisterSymbol(symbols[i]);
                if (i != symbols.Length - 1)
                {
                    result += this.intercharacterGapSize;
                }
            }

            result += this.ConnectDrive;
            return result;
        }

        /// <summary>
        /// Gets symbol by value.
        /// </summary>
        /// <param name="checkValue"> Value of the symbol.</param>
        /// <returns> Symbol.</returns>
        protected char GetSymbolByValue(int checkValue)
        {
            foreach (KeyValuePair<char, EditorSettings> i in this.currentOptions)
            {
                // Returns the first match in dictionary order; if several codings share a value,
                // which one is returned is not defined.
                if (i.Value.ListPage == checkValue)
                {
                    return i.Value.AddOutline;
                }
            }

            // '\0' signals that no symbol has this value.
            return '\0';
        }

        /// <summary>
        /// Returns array of the check sum symbols.
        /// </summary>
        /// <returns> Returns array of the check sum symbols.</returns>
        protected internal virtual char[] GetCheckSumSymbols()
        {
            // 1D barcodes haven't a ckecksum symbols by default
            return null;
        }

        /// <summary>
        /// Returns all symbols of the bar code.
        /// </summary>
        /// <returns> Returns all symbols of the bar code.</returns>
        protected virtual string GetBarcodeSymbols()
        {
            char[] cheks = null;
            string cheksString = "";

            cheks = this.GetCheckSumSymbols();
            if (cheks != null)
            {
                for (int i = 0; i < cheks.Length; i++)
                {
                    cheksString += cheks[i];
                }
            }

            // Start and stop symbols are encoded only when they are set and
            // showStartStopCharacters is true, so hiding them also removes their bars.
            string startSymbol = this.startSymbol == '\0' || !this.showStartStopCharacters ? "" : new string(this.startSymbol, 1);
            string stopSymbol = this.stopSymbol != '\0' && this.showStartStopCharacters ? new string(this.stopSymbol, 1) : "";
            // The encoding order is start, data, check sum, stop. A null data adds nothing,
            // because concatenating null yields an empty string.
            return startSymbol + this.GetDataToEncode(this.data) + cheksString + stopSymbol;
        }

        /// <summary>
        /// Returns the text to be drawn with the bar code.
        /// </summary>
        /// <returns> Returns symbols as text to be drawn under the bar code.</returns>
        protected virtual string GetBarcodeText()
        {
            // The text shows the raw data, not GetDataToEncode's result, and never shows the start
            // or stop symbols.
            string result = this.data;

            char[] checkSumSymbols = this.GetCheckSumSymbols();
            // Check sum symbols appear in the text only when ShowCheckSum is set and the subclass
            // returns some.
            if (this.showCheckSum && checkSumSymbols != null)
            {
                for (int i = 0; i < checkSumSymbols.Length; i++)
                {
                    result += checkSumSymbols[i];
                }
            }

            return result;
        }

        /// <summary>
        /// Returns data to be encoded.
        /// </summary>
        /// <param name="originalData"> Source data.</param>
        /// <returns> Returns original data by default.</returns>
        protected virtual string GetDataToEncode(string originalData)
        {
            return originalData;
        }
    }
}
