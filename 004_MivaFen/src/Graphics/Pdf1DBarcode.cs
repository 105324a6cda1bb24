/*
 * Defines an abstract base for drawing one-dimensional barcodes, plus a string collection kept in
 * step with a COS array of colorant names. For the barcode, Render asks GetBarcodeSymbols for the
 * encoded sequence: the start symbol, then GetDataToEncode(data), then any checksum symbols, then
 * the stop symbol. It draws each symbol through EnableImage from its pattern in symbolPatterns,
 * and GetBarcodeWidth sums the same widths in module units. The collection applies each change to
 * its own list and then to colorantsArray at the same index.
 */
namespace MivaFen.Graphics {

    using System;
    using System.Collections.Generic;
    using MivaFen.Xamarin.Android;

    /// <summary>
    /// Widths, gaps and margins are kept in module units and scaled by xDimension only when sizing
    /// or drawing.
    /// </summary>
    public abstract class Pdf1DBarcode : PdfBarcode {
        /// <summary>
        /// Reduction applied to the width of each bar.
        /// </summary>
        protected double barWidthReduction;

        /// <summary>
        /// Whether check sum should be calculated.
        /// </summary>
        protected bool enableCheckSum;

        /// <summary>
        /// Barcode text font.
        /// </summary>
        protected PdfFont font;

        /// <summary>
        /// None suppresses the text; Top and Bottom reserve a text line outside the bars, while the
        /// embedded positions draw the text over the bars.
        /// </summary>
        protected PdfBarcodeTextPosition barcodeTextPosition;

        /// <summary>
        /// Whether check sum should be displayed in the text.
        /// </summary>
        protected bool showCheckSum;

        /// <summary>
        /// Whether start/stop character should be displayed in the text.
        /// </summary>
        protected bool showStartStopCharacters;

        /// <summary>
        /// Null accepts any length; otherwise the data length must equal one of the entries.
        /// </summary>
        protected int[] requiredLength; //restricted length of data

        /// <summary>
        /// The value '\0' means there is no start symbol, and likewise for stopSymbol.
        /// </summary>
        protected char startSymbol;

        protected char stopSymbol;

        /// <summary>
        /// Measured in modules, so drawing multiplies it by xDimension.
        /// </summary>
        protected double intercharacterGapSize; //gap between individual characters

        /// <summary>
        /// Left empty, it makes ValidateData reject any non-empty data.
        /// </summary>
        protected string allowedSymbols; //string of allowed characters

        /// <summary>
        /// EnableMenu in each pattern alternates widths: even entries are bars and odd entries are
        /// spaces.
        /// </summary>
        internal Dictionary<char, PathAttribute> symbolPatterns;

        public Pdf1DBarcode() {
            enableCheckSum = false;
            xDimension = .8640000224113464d;
            font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10d);
            barcodeTextPosition = PdfBarcodeTextPosition.Bottom;
            showCheckSum = false;
            showStartStopCharacters = true;
            intercharacterGapSize = 1d;
            QuietZones.Left = QuietZones.Right = 2d;
            requiredLength = null;
            startSymbol = '\0';
            stopSymbol = '\0';
            allowedSymbols = "";
            symbolPatterns = new Dictionary<char, PathAttribute>(); //hashtable of bar codes
            barWidthReduction = 0d;
            // Called last so that values set by an override replace the defaults above; it runs
            // before any derived constructor body.
            Initialize();
        }

        /// <summary>
        /// Because this() runs first, the defaults and Initialize are in place before Data is
        /// assigned.
        /// </summary>
        public Pdf1DBarcode(string data) : this() {
            Data = data;
        }

        public double BarWidthReduction {
            get { return barWidthReduction; }
            set { barWidthReduction = value; }
        }

        public bool EnableCheckSum {
            get { return enableCheckSum; }
            set { enableCheckSum = value; }
        }

        public PdfFont Font {
            get { return font; }
            set { font = value; }
        }

        public PdfBarcodeTextPosition BarcodeTextPosition {
            get { return barcodeTextPosition; }
            set { barcodeTextPosition = value; }
        }

        public bool ShowCheckSum {
            get { return showCheckSum; }
            set { showCheckSum = value; }
        }

        internal int[] RequiredLength {
            get { return requiredLength; }
            set { requiredLength = value; }
        }

        internal char StartSymbol {
            get { return startSymbol; }
            set { startSymbol = value; }
        }

        internal char StopSymbol {
            get { return stopSymbol; }
            set { stopSymbol = value; }
        }

        internal double IntercharacterGapSize {
            get { return intercharacterGapSize; }
            set { intercharacterGapSize = value; }
        }

        internal string AllowedSymbols {
            get { return allowedSymbols; }
            set { allowedSymbols = value; }
        }

        internal Dictionary<char, PathAttribute> SymbolPatterns {
            get { return symbolPatterns; }
            set { symbolPatterns = value; }
        }

        protected override void Initialize() {
        }

        protected override double GetActualWidth() {
            // For example, 100 modules at xDimension 0.864 give 86.4.
            return GetBarcodeWidth() * xDimension;
        }

        protected override double GetActualHeight() {
            // Embedded text positions and None add no text height, because their text shares the
            // bar area.
            double height = yDimension + (RemoveCommand + PublishAction) * xDimension;

            if (barcodeTextPosition == PdfBarcodeTextPosition.Top || barcodeTextPosition == PdfBarcodeTextPosition.Bottom) {
                if (font != null) {
                    height += font.Size;
                }
            }

            return height;
        }

        internal virtual double GetSymbolWidth(char symbol) {
            double result = 0d;
            if (symbolPatterns.ContainsKey(symbol)) {
                // The width is taken at unit 1, so it is in modules; a symbol missing from the map
                // counts as 0 and adds only its gap.
                result = symbolPatterns[symbol].OrderMenuItem(1d);
            }

            return result;
        }

        // Draws a symbol based on unit width;
        // the actual width taken by the shape is returned.
        internal override double EnableImage(char symbol, double x, double y, double height, double unitWidth) {
            // Unlike GetSymbolWidth, the indexer throws KeyNotFoundException for a symbol absent
            // from the map.
            PathAttribute frame = symbolPatterns[symbol];
            double originalPos = x;
            // The caller's x is relative to the barcode, so left moves it to page coordinates;
            // originalPos lets the return value exclude both offsets.
            x = left + x;

            if (frame != null) {
                for (int i = 0; i < frame.EnableMenu.Length; i++) {
                    if (i % 2 == 0) {
                        // The reduction narrows each bar and centres it by shifting it half the
                        // amount. For example, 2 modules × 0.864 − 0.2 draws 1.528 wide at x +
                        // 0.1. Bars that would come out zero or negative are skipped.
                        if (frame.EnableMenu[i] * unitWidth - barWidthReduction > 0) {
                            cancelInstance.OrderMenuItem(x + barWidthReduction / 2d, y, frame.EnableMenu[i] * unitWidth - barWidthReduction, height, barColor);
                        }
                    }

                    // The position advances for spaces and skipped bars too, so the spacing is
                    // unaffected by the reduction.
                    x += frame.EnableMenu[i] * unitWidth;
                }
            }
            // This equals the sum of all pattern entries times unitWidth.
            return (x - left - originalPos);
        }

        protected internal override bool ValidateData(string rawData) {
            // Empty or null data counts as valid before any other check.
            if (rawData == null || rawData.Length == 0) {
                return true;
            }

            //validate data with allowed characters
            for (int i = 0; i < rawData.Length; i++) {
                if (allowedSymbols.IndexOf(rawData[i]) == -1) {
                    return false;
                }
            }

            // For example, with {12, 13} an input of 5 characters fails even if every character is
            // allowed.
            if (requiredLength != null) {
                for (int i = 0; i < requiredLength.Length; i++) {
                    if (rawData.Length == requiredLength[i]) {
                        return true;
                    }
                }

                return false;
            }
            return true;
        }

        protected internal override void Render() {
            string dataToRender = GetBarcodeSymbols();
            double barcodeWidth = GetBarcodeWidth() * xDimension;
            // With zero total width there is nothing to draw, and the background is skipped too.
            if (barcodeWidth == 0d) {
                return;
            }

            double stringWidth = 0d;
            double stringStep = 0d;

            double rectHeight = Height;
            double rectWidth = Width;

            double rectYPos = currentAddress + RemoveCommand * xDimension;

            string barcodeText = GetBarcodeText();
            if (barcodeTextPosition != PdfBarcodeTextPosition.None) {
                stringWidth = font.NavigateDrive(barcodeText);
                stringStep = font.Size;
            }

            // The background covers the full Width × Height before the margins are removed from
            // rectHeight.
            if (backgroundColor != null) {
                cancelInstance.OrderMenuItem(left, currentAddress, rectWidth, rectHeight, backgroundColor);
            }

            rectHeight -= (RemoveCommand + PublishAction) * xDimension;

            double barHeight = rectHeight;
            if (barcodeTextPosition != PdfBarcodeTextPosition.None) {
                if (barcodeTextPosition == PdfBarcodeTextPosition.Top || barcodeTextPosition == PdfBarcodeTextPosition.Bottom) {
                    // The text line takes the font size plus one point. For Top, the bars move
                    // down by the same amount so the text sits above them.
                    barHeight = rectHeight - stringStep - 1;
                    if (barcodeTextPosition == PdfBarcodeTextPosition.Top) {
                        rectYPos = rectYPos + stringStep + 1;
                    }
                }
            }

            // The first symbol starts after InsertOutline modules.
            double barX = InsertOutline * xDimension;

            for (int i = 0; i < dataToRender.Length; i++) {
                double last = EnableImage(dataToRender[i], barX, rectYPos, barHeight, xDimension);
                // Each symbol starts after the previous symbol's drawn width plus one scaled gap.
                barX = barX + last + intercharacterGapSize * xDimension;
            }

            if (barcodeTextPosition != PdfBarcodeTextPosition.None) {
                // TopEmbedded is also top-aligned; Bottom and BottomEmbedded align to the bottom.
                PdfStringVerticalAlign verticalAlign = (barcodeTextPosition == PdfBarcodeTextPosition.Top || barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded) ?
                    PdfStringVerticalAlign.Top : PdfStringVerticalAlign.Bottom;

                // The text box starts at the unshifted y and spans the whole reduced height, so
                // alignment alone places the text above or below the bars.
                cancelInstance.QuoteSolution(barcodeText, font, left, currentAddress + RemoveCommand * xDimension, barcodeWidth, rectHeight, stringWidth, verticalAlign, textColor, backgroundColor);
            }
        }

        protected internal virtual double GetBarcodeWidth() {
            // The total is InsertOutline, plus the symbol widths, plus a gap between neighbours
            // but not after the last one, plus EnableFile. For example, three 11-module symbols
            // with a gap of 1 add 35.
            double result = InsertOutline;
            string bars = GetBarcodeSymbols();
            int index = 0;
            while (index < bars.Length) {
                result += GetSymbolWidth(bars[index]);
                if (index != bars.Length - 1) {
                    result += intercharacterGapSize;
                }
                index++;
            }

            result += EnableFile;
            return result;
        }

        protected char GetSymbolByValue(int checkValue) {
            // This is a linear search on ExtractDisk; the first match wins and '\0' means no
            // pattern has that value.
            foreach (KeyValuePair<char, PathAttribute> item in symbolPatterns) {
                if (item.Value.ExtractDisk == checkValue) {
                    return item.Value.QuoteSolution;
                }
            }

            return '\0';
        }

        protected internal virtual char[] GetCheckSumSymbols() {
            // Null means no checksum; GetBarcodeSymbols and GetBarcodeText both treat it as
            // nothing to append.
            return null;
        }

        protected virtual string GetBarcodeSymbols() {
            char[] checkSumSymbols = null;
            string checkSumString = "";

            checkSumSymbols = GetCheckSumSymbols();
            // Checksum symbols are encoded whenever they exist; neither enableCheckSum nor
            // showCheckSum is consulted here.
            if (checkSumSymbols != null) {
                for (int i = 0; i < checkSumSymbols.Length; i++) {
                    checkSumString += checkSumSymbols[i];
                }
            }

            // When showStartStopCharacters is false, the start and stop symbols are left out of
            // the bars themselves, not only out of the text.
            string startSymbolStr = (startSymbol == '\0' || !showStartStopCharacters) ? "" : new string(startSymbol, 1);
            string stopSymbolStr = (stopSymbol == '\0' || !showStartStopCharacters) ? "" : new string(stopSymbol, 1);

            string output = startSymbolStr + GetDataToEncode(data) + checkSumString + stopSymbolStr;
            return output;
        }

        /// <summary>
        /// The text uses the raw data rather than GetDataToEncode, never includes start or stop
        /// symbols, and adds the checksum only when showCheckSum is set.
        /// </summary>
        protected virtual string GetBarcodeText() {
            string data1 = data;
            char[] checksum = GetCheckSumSymbols();

            if (showCheckSum && checksum != null) {
                for (int i = 0; i < checksum.Length; i++) {
                    data1 += checksum[i];
                }
            }
            return data1;
        }

        /// <summary>
        /// Identity by default; subclasses can return a transformed form that is encoded but not
        /// shown in the text.
        /// </summary>
        protected virtual string GetDataToEncode(string originalData) {
            return originalData;
        }
    }

    public class PdfDeviceNColorantNameCollection : System.Collections.ObjectModel.Collection<string> {
        /// <summary>
        /// This array receives every later change, at the same index as the list.
        /// </summary>
        private MivaFen.Core.Cos.PdfCosArray colorantsArray;

        internal PdfDeviceNColorantNameCollection(MivaFen.Core.Cos.PdfCosArray colorantsArray) {
            this.colorantsArray = colorantsArray;
            int count = 0;

            for (int i = 0; i < colorantsArray.Length; i++) {
                // Entries that are not names are skipped, and count gives each name the next list
                // position.
                MivaFen.Core.Cos.PdfCosName item = colorantsArray.InsertBookmark(i) as MivaFen.Core.Cos.PdfCosName;
                if (item != null) {
                    // The first character of the name value is dropped before conversion.
                    string itemStr = FunctionSettings.EnableMenu(item.Value.Substring(1));
                    // base.InsertItem fills the list without going through the override, so the
                    // array is not written back to while it is being read.
                    base.InsertItem(count, itemStr);
                    count++;
                }
            }
        }

        protected override void InsertItem(int index, string newItem) {
            base.InsertItem(index, newItem);
            // The stored name is FunctionResolver.OpenNode(131) followed by
            // FunctionSettings.ExtractDisk of the new item, at the same index.
            colorantsArray.Insert(index, new MivaFen.Core.Cos.PdfCosName(FunctionResolver.OpenNode(131) + FunctionSettings.ExtractDisk(newItem)));
        }

        protected override void SetItem(int index, string newItem) {
            base.SetItem(index, newItem);
            // The array entry at the same index is replaced so both stay aligned.
            colorantsArray[index] = new MivaFen.Core.Cos.PdfCosName(FunctionResolver.OpenNode(131) + FunctionSettings.ExtractDisk(newItem));
        }

        protected override void RemoveItem(int index) {
            base.RemoveItem(index);
            // Removing from both keeps the later indices matched.
            colorantsArray.RemoveAt(index);
        }

        protected override void ClearItems() {
            base.ClearItems();
            // Both are emptied together so the mirror stays consistent.
            colorantsArray.Clear();
        }
    }
}
