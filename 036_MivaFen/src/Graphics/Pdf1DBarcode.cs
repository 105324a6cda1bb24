using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Win;

namespace MivaFen.Graphics
{
    #region Pdf1DBarcode

    /// <summary>
    /// This is an abstract class for the 1D generators
    /// </summary>
    public abstract class Pdf1DBarcode : PdfBarcode
    {
        /// <summary>
        /// this is the amount of space that is going to be reduced from every bar for improvement of quality printing.
        /// <remarks>if the value is 0 then there's no adjustment effect, and if the value is 0.04pt this will reduce half of the value for each side</remarks>
        /// </summary>
        protected double barWidthReduction;


        /// <summary>
        /// Weather to use and display the checkSum as an extra symbol in the barcode or not!
        /// </summary>
        protected bool enableCheckSum;

        /// <summary>
        /// the font used to draw the text of the barcode on the pdf page
        /// </summary>
        protected PdfFont font;

        /// <summary>
        /// to define the position of the text describing the barcode
        /// </summary>
        protected PdfBarcodeTextPosition barcodeTextPosition;

        /// <summary>
        /// if the checkSum symbol displayed in the barcode then you want to show the value of it in the barcode text
        /// </summary>
        protected bool showCheckSum;

        /// <summary>
        /// to display the start and stop symbols or not (if the data you provided already has these symbols)
        /// </summary>
        protected bool showStartStopCharacters;

        /// <summary>
        /// to specify the different lengths to generate 1D barcode, to check if data is valid or not
        /// </summary>
        protected int[] requiredLength;

        /// <summary>
        /// the beginning symbol of a given barcode
        /// </summary>
        protected char startSymbol;

        /// <summary>
        /// the ending symbol of a given barcode
        /// </summary>
        protected char stopSymbol;

        /// <summary>
        /// the gap between barcode symbols (not to be confused with quietZone)
        /// </summary>
        protected double intercharacterGapSize;

        /// <summary>
        /// the symbols allowed to be in the barcode
        /// </summary>
        protected string allowedSymbols;

        internal Dictionary<char, ComponentSet> activeLock; // the symbol sets of the barcode (like encodingTable)

        /// <summary>
        /// Initializes a new instance of the <see cref="Pdf1DBarcode"/> class.
        /// </summary>
        public Pdf1DBarcode()
        {
            enableCheckSum = false;
            // Widths and heights are computed in units of xDimension, so this value scales every
            // bar, gap and quiet zone; changing it changes the whole barcode size.
            xDimension = 0.864f;        // a default value b.c. some barcodes are self-checked (like EAN and UPC)
            font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);

            barcodeTextPosition = PdfBarcodeTextPosition.Bottom;
            showCheckSum = false;
            showStartStopCharacters = true;

            intercharacterGapSize = 1;
            // These counts are multiplied by xDimension in the width and render code, so 2 means
            // two modules of blank space on each side.
            QuietZones.Left = QuietZones.Right = 2;       // to set a default value to the quietZone area, because some barcodes are not allowed to have small quietZone like Codebar

            requiredLength = null;
            startSymbol = '\0';
            stopSymbol = '\0';

            allowedSymbols = "";
            activeLock = new Dictionary<char, ComponentSet>();

            barWidthReduction = 0.0;

            // Runs last so the subclass override can replace the defaults set above; it is a
            // virtual call from the base constructor, so subclass fields with initializers are
            // already set but subclass constructor bodies have not run yet.
            Initialize();
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="Pdf1DBarcode"/> class.
        /// </summary>
        /// <param name="data">The data of the barcode to encode</param>
        public Pdf1DBarcode(string data)
            : this()
        {
            // Assigned after the parameterless constructor so that Initialize has already set
            // allowedSymbols and requiredLength for the subclass.
            Data = data;
        }


        /// <summary>
        /// Gets or sets the amount of space (width) that is going to be reduced from every bar. This is used 
        /// for the improvement of quality printing.
        /// <remarks>if the value is 0 then there's no adjustment effect, and if the value is 0.04pt this will 
        /// reduce half of the value from each side</remarks>
        /// </summary>
        /// <value>The value is in points (1/72 inch)</value>
        public double BarWidthReduction
        {
            get { return barWidthReduction; }
            set { barWidthReduction = value; }
        }


        /// <summary>
        /// Gets or sets a value indicating whether to use and display the checkSum as an extra symbol in the barcode or not!
        /// </summary>
        public bool EnableCheckSum
        {
            get { return enableCheckSum; }
            set { enableCheckSum = value; }
        }


        /// <summary>
        /// Gets or sets the font used to draw the text of the barcode
        /// </summary>
        /// <value>The font.</value>
        public PdfFont Font
        {
            get { return font; }
            set { font = value; }
        }


        /// <summary>
        /// Gets or sets the position of the text describing the barcode
        /// </summary>
        public PdfBarcodeTextPosition BarcodeTextPosition
        {
            get { return barcodeTextPosition; }
            set { barcodeTextPosition = value; }
        }


        /// <summary>
        /// if the checkSum symbol displayed in the barcode, then you want to show the value of it in the barcode text by
        /// setting this propert to true else it will be false
        /// </summary>
        public bool ShowCheckSum
        {
            get { return showCheckSum; }
            set { showCheckSum = value; }
        }


        #region additional things

        #region used for validating functions

        /// <summary>
        /// the required length of the barcode, to check if data is valid or not
        /// </summary>
        internal int[] AttachFunction
        {
            get { return requiredLength; }
            set { requiredLength = value; }
        }


        #endregion



        #region used for Render method

        /// <summary>
        /// the beginning symbol of a given barcode (the easy way to access it)
        /// </summary>
        internal char lastFont
        {
            get { return startSymbol; }
            set { startSymbol = value; }
        }


        /// <summary>
        /// the stop symbol of a given barcode (the easy way to access it)
        /// </summary>
        internal char lastPath
        {
            get { return stopSymbol; }
            set { stopSymbol = value; }
        }


        /// <summary>
        /// the gap between barcode symbols (the easy way to access it)
        /// </summary>
        internal double UnregisterDatabase
        {
            get { return intercharacterGapSize; }
            set { intercharacterGapSize = value; }
        }


        /// <summary>
        /// a string to search inside for allowed chars
        /// </summary>
        internal string FreeTextFile
        {
            get { return allowedSymbols; }
            set { allowedSymbols = value; }
        }


        /// <summary>
        /// the symbol sets of the barcode (like encodingTable)
        /// </summary>
        internal Dictionary<char, ComponentSet> GenerateMenuItem
        {
            get { return activeLock; }
            set { activeLock = value; }
        }


        #endregion

        #endregion



        #region PdfBarcode Functions

        /// <summary>
        /// Initializes the barcode based on the actual barcode type
        /// </summary>
        protected override void Initialize()
        {
            // see sub classes for their initial settings
        }


        /// <summary>
        /// Gets the width of the barcode
        /// </summary>
        protected override double GetActualWidth()
        {
            // GetBarcodeWidth already includes the quiet zones and intercharacter gaps in modules,
            // so one multiplication gives the width in points.
            return GetBarcodeWidth() * xDimension;
        }


        /// <summary>
        /// Gets the height of the barcode
        /// </summary>
        protected override double GetActualHeight()
        {
            // Bar height plus the vertical quiet zones in modules; text height is added below only
            // when the text sits outside the bars.
            double actualHeight = yDimension + (ToggleXmlFile + UnregisterFunction) * xDimension;

            if (barcodeTextPosition == PdfBarcodeTextPosition.Top || barcodeTextPosition == PdfBarcodeTextPosition.Bottom)
                if (font != null)
                    actualHeight += font.Size;

            return actualHeight;
        }


        /// <summary>
        /// Validates the data to ensure that the barcode encoder can encode the barcode with whatever it's conditions.
        /// </summary>
        protected internal override bool ValidateData(string rawData)
        {
            // Empty or null data counts as valid, so the length check below never rejects it.
            if (rawData == null || rawData.Length == 0) return true;

            int j = 0;
            while (j < rawData.Length)
            {
                // Every character must appear in allowedSymbols; with the default empty string
                // every non-empty input fails until a subclass fills it.
                if (allowedSymbols.IndexOf(rawData[j]) == -1) return false;
                ++j;
            }

            // some kind of barcodes require certain length
            if (requiredLength != null)
            {
                // The length must equal one of the listed values exactly; a null array means any
                // length is accepted.
                for (int k = 0; k < requiredLength.Length; ++k)
                {
                    if (rawData.Length == requiredLength[k]) return true;
                }

                return false;
            }
            else
                return true;
        }


        /// <summary>
        /// Renders the barcode before encoding by taking the barcode symbols one by one and draw them on the page
        /// </summary>
        protected internal override void Render()
        {
            // get barcode symbols
            string barcodeSymbols = GetBarcodeSymbols();

            double barcodeWidth = GetBarcodeWidth() * xDimension;
            // Nothing is drawn, not even the background, when there are no symbols to encode.
            if (barcodeWidth == 0) return;      // if barcode symbols were not found then barcodeWidth will be also zero

            double textWidth = 0;
            double textHeight = 0;

            double actualHeight = Height;
            double actualWidth = Width;
            double yOffset = childKeywords + ToggleXmlFile * xDimension;
            string textValue = GetBarcodeText();

            // get the actual width of the barcode text
            if (barcodeTextPosition != PdfBarcodeTextPosition.None)
            {
                // The font is only read when text is shown, so a null font is tolerated only with
                // PdfBarcodeTextPosition.None.
                textWidth = font.RemoveAssistant(textValue);
                textHeight = font.Size;
            }

            // background fill
            if (backgroundColor != null)
            {
                urlHeader.OrderDockingPane(left, childKeywords, actualWidth, actualHeight, backgroundColor);
            }

            // text and height adjustments
            actualHeight -= (ToggleXmlFile + UnregisterFunction) * xDimension;
            double yPos = actualHeight;

            if (barcodeTextPosition != PdfBarcodeTextPosition.None)
            {
                if (barcodeTextPosition == PdfBarcodeTextPosition.Top || barcodeTextPosition == PdfBarcodeTextPosition.Bottom)
                {
                    // Shortens the bars by the text height plus one point so text above or below
                    // does not overlap them; the embedded positions keep full bar height.
                    yPos = actualHeight - textHeight - 1;
                    if (barcodeTextPosition == PdfBarcodeTextPosition.Top)
                        yOffset += textHeight + 1;
                }
            }

            // the bars in the barcode
            double currentX = ExitAction * xDimension;
            for (int i = 0; i < barcodeSymbols.Length; ++i)
            {
                // The returned width is added with one intercharacter gap per symbol, matching the
                // gaps counted in GetBarcodeWidth except after the last one.
                double symbolWidth = ExtractCommand(barcodeSymbols[i], currentX, yOffset, yPos, xDimension); // for one symbol (bar+space) move in barcode
                currentX += symbolWidth + intercharacterGapSize * xDimension;
            }

            // the render text
            if (barcodeTextPosition != PdfBarcodeTextPosition.None)
            {
                PdfStringVerticalAlign vAlign = PdfStringVerticalAlign.Bottom;
                if (barcodeTextPosition == PdfBarcodeTextPosition.Top || barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded)
                {
                    vAlign = PdfStringVerticalAlign.Top;
                }

                urlHeader.SelectSolution(textValue, font, left, childKeywords + ToggleXmlFile * xDimension, barcodeWidth, actualHeight, textWidth, vAlign, textColor, backgroundColor);
            }
        }


        /// <summary>
        /// this function takes one symbol value and draws it on the page by taking bars one by one
        /// </summary>
        internal override double ExtractCommand(char symbol, double x, double y, double barHeight, double moduleWidth)
        {
            // Throws KeyNotFoundException if the symbol has no entry, so every character produced
            // by GetBarcodeSymbols must be a key in activeLock.
            ComponentSet sSet = activeLock[symbol];

            double originalX = x;
            x = left + x;

            if (sSet != null)
            {
                for (int i = 0; i < sSet.GenerateToolbar.Length; ++i)
                {
                    // Entries alternate bar, space, bar; only even indexes are filled, odd indexes
                    // only advance x.
                    if (i % 2 == 0)
                    {
                        // The reduction is split evenly: with module 1pt, a 2-module bar and
                        // reduction 0.04pt draws 1.96pt starting 0.02pt in; a bar that would
                        // shrink to zero or less is skipped but still advances x.
                        if ((sSet.GenerateToolbar[i] * moduleWidth) - barWidthReduction > 0)  // even entries are the dark bars
                            urlHeader.OrderDockingPane(x + barWidthReduction / 2, y, (sSet.GenerateToolbar[i] * moduleWidth) - barWidthReduction, barHeight, barColor);
                    }

                    x += sSet.GenerateToolbar[i] * moduleWidth;
                }
            }

            // Returns the advance relative to the starting offset, independent of the page offset
            // added to x above.
            return (x - left) - originalX;
        }


        /// <summary>
        /// this function gets the width of the given symbol represented in xDimension
        /// </summary>
        internal virtual double UnregisterDomain(char symbol)
        {
            double result = 0.0;

            // Unknown symbols contribute zero width here, unlike ExtractCommand which throws for
            // them.
            if (activeLock.ContainsKey(symbol))
            {
                result = activeLock[symbol].OrderDockingPane(1.0);
            }

            return result;
        }


        /// <summary>
        /// Gets the width of the barcode represented in xDimension
        /// </summary>
        protected internal virtual double GetBarcodeWidth()
        {
            double barcodeWidth = ExitAction;
            string barcodeSymbols = GetBarcodeSymbols();

            for (int i = 0; i < barcodeSymbols.Length; ++i)
            {
                barcodeWidth += UnregisterDomain(barcodeSymbols[i]);
                // With n symbols only n - 1 gaps are added, e.g. 3 symbols of 7 modules and gap 1
                // give 23 modules before the quiet zones.
                if (i != barcodeSymbols.Length - 1) barcodeWidth += intercharacterGapSize; // to avoid empty gap at the end of barcode width
            }

            return barcodeWidth += JoinFile;
        }


        /// <summary>
        /// this function get the proper symbol to the given value (the reverse of "GetEncodeTableValue")
        /// </summary>
        protected char GetSymbolByValue(int checkValue)
        {
            foreach (KeyValuePair<char, ComponentSet> pair in activeLock)
            {
                // Returns the first symbol whose value matches; '\0' means no symbol has that
                // value.
                if (pair.Value.DisconnectMemory == checkValue) return pair.Value.SelectSolution;
            }

            return '\0';
        }


        /// <summary>
        /// Gets the checkSum symbol(s) for the barcode (if any)
        /// </summary>
        protected internal virtual char[] GetCheckSumSymbols()
        {
            return null; // to be implemented in the sub classes
        }


        /// <summary>
        /// Gets the barcode symbols
        /// </summary>
        protected virtual string GetBarcodeSymbols()
        {
            string checkSymbols = "";
            char[] checkSums = GetCheckSumSymbols();
            // A null result from GetCheckSumSymbols means no check symbols are appended.
            if (checkSums != null) for (int i = 0; i < checkSums.Length; ++i)
                    checkSymbols += checkSums[i];

            string startSym = startSymbol == '\0' || !showStartStopCharacters ? "" : new string(startSymbol, 1);
            string stopSym = stopSymbol == '\0' || !showStartStopCharacters ? "" : new string(stopSymbol, 1);
            // Order is start symbol, encoded data, check symbols, stop symbol; start and stop are
            // omitted when unset ('\0') or hidden.
            return startSym + GetDataToEncode(data) + checkSymbols + stopSym;
        }


        /// <summary>
        /// gets the text of the barcode symbols
        /// </summary>
        protected virtual string GetBarcodeText()
        {
            string barcodeText = data;

            // get checkSum
            char[] checkSums = GetCheckSumSymbols();
            // The check symbols are shown in the text only when showCheckSum is set, even if they
            // are encoded in the bars.
            if (showCheckSum && checkSums != null)
            {
                for (int i = 0; i < checkSums.Length; ++i)
                    barcodeText += checkSums[i];
            }

            return barcodeText;
        }


        /// <summary>
        /// Gets the actual data to be encoded (after validation)
        /// </summary>
        /// <param name="originalData">the raw data</param>
        /// <returns><c>string</c> the data to be encoded by the encoding table</returns>
        protected virtual string GetDataToEncode(string originalData)
        {
            return originalData;
        }


        #endregion
    }

    #endregion
}
