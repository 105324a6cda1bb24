/*
 * Builds a UPC-E barcode from 7 digits whose first digit must be 0 or 1. The check digit does not
 * come from the 7 digits directly. ExpandData first rebuilds an 11-digit form, guided by the last
 * digit, and the EAN check routine runs on that. The text shows the 7 digits plus that check
 * digit. The encoded part drops the first digit and raises each of the remaining six by an offset
 * taken from a symbolSets row chosen by the check digit and the first digit.
 */
using System.Linq;
using System.Text;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents the Universal Product Code barcode.
    /// </summary>
    public class PdfUpceBarcode : PdfEanBarcode
    {
        /// <summary>
        /// Twenty rows of six per-position offsets, filled in Initialize. Rows 0–9 serve a leading
        /// 0 and rows 10–19 a leading 1, indexed by the check digit.
        /// </summary>
        private byte[][] symbolSets;

        #region - Constructors -
        /// <summary>
        /// Constructor.
        /// </summary>
        public PdfUpceBarcode()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public PdfUpceBarcode(string data) : base(data)
        {
        }
        #endregion

        #region - PdfBarcode overrides -
        protected override void Initialize()
        {
            base.Initialize();

            separateCheckDigit = true;
            splitData = false;
            requiredLength = new int[] { 7 };

            symbolSets = new byte[20][];
            symbolSets[0] = new byte[] { 0x10, 0x10, 0x10, 0x00, 0x00, 0x00 };
            symbolSets[1] = new byte[] { 0x10, 0x10, 0x00, 0x10, 0x00, 0x00 };
            symbolSets[2] = new byte[] { 0x10, 0x10, 0x00, 0x00, 0x10, 0x00 };
            symbolSets[3] = new byte[] { 0x10, 0x10, 0x00, 0x00, 0x00, 0x10 };
            symbolSets[4] = new byte[] { 0x10, 0x00, 0x10, 0x10, 0x00, 0x00 };
            symbolSets[5] = new byte[] { 0x10, 0x00, 0x00, 0x10, 0x10, 0x00 };
            symbolSets[6] = new byte[] { 0x10, 0x00, 0x00, 0x00, 0x10, 0x10 };
            symbolSets[7] = new byte[] { 0x10, 0x00, 0x10, 0x00, 0x10, 0x00 };
            symbolSets[8] = new byte[] { 0x10, 0x00, 0x10, 0x00, 0x00, 0x10 };
            symbolSets[9] = new byte[] { 0x10, 0x00, 0x00, 0x10, 0x00, 0x10 };
            symbolSets[10] = new byte[] { 0x00, 0x00, 0x00, 0x10, 0x10, 0x10 };
            symbolSets[11] = new byte[] { 0x00, 0x00, 0x10, 0x00, 0x10, 0x10 };
            symbolSets[12] = new byte[] { 0x00, 0x00, 0x10, 0x10, 0x00, 0x10 };
            symbolSets[13] = new byte[] { 0x00, 0x00, 0x10, 0x10, 0x10, 0x00 };
            symbolSets[14] = new byte[] { 0x00, 0x10, 0x00, 0x00, 0x10, 0x10 };
            symbolSets[15] = new byte[] { 0x00, 0x10, 0x10, 0x00, 0x00, 0x10 };
            symbolSets[16] = new byte[] { 0x00, 0x10, 0x10, 0x10, 0x00, 0x00 };
            symbolSets[17] = new byte[] { 0x00, 0x10, 0x00, 0x10, 0x00, 0x10 };
            symbolSets[18] = new byte[] { 0x00, 0x10, 0x00, 0x10, 0x10, 0x00 };
            symbolSets[19] = new byte[] { 0x00, 0x10, 0x10, 0x00, 0x10, 0x00 };

            rootNode['\u00FF'] = new QueueType('\u00FF', (byte)0, new byte[] { 0x00, 0x01, 0x01, 0x01, 0x01, 0x01, 0x01 });
        }

        protected override string GetBarcodeText()
        {
            var text = ExpandData(data);
            var cs = new string(GetCheckSumSymbols(text));

            return data + cs;
        }

        protected override string GetBarcodeSymbols()
        {
            // Drops the leading 0 or 1, leaving the six digits that are encoded.
            var codeText = data.Substring(1);
            var startsym = startSymbol == '\0' || !showStartStopCharacters ? "" : new string(startSymbol, 1);
            var stopsym = stopSymbol == '\0' || !showStartStopCharacters ? "" : new string(stopSymbol, 1);

            return startsym + GetDataToEncode(codeText) + stopsym;
        }

        protected override string GetDataToEncode(string originalData)
        {
            StringBuilder builder = new StringBuilder();

            // The row is chosen from the field data, not from originalData, so the check digit
            // always comes from the full 7-digit value.
            var text = ExpandData(data);

            var symbolSetIndex = GetCheckSumSymbols(text)[0] - '0';

            // Example: check digit 7 selects row 7 when data starts with 0 and row 17 when it
            // starts with 1.
            symbolSetIndex = data[0] == '0' ? symbolSetIndex : symbolSetIndex + 10;

            var symbols = symbolSets[symbolSetIndex];

            for (int i = 0; i < originalData.Length; i++)
            {
                var d = originalData[i] - '0';
                // Each digit's character code is raised by the row entry for its position. Rows
                // have six entries, so originalData must not be longer than six digits.
                builder.Append((char)(d + symbols[i]));
            }

            return builder.ToString();
        }

        private string ExpandData(string data)
        {
            string tData = "";

            // The last of the 7 digits selects the layout; each branch builds 10 digits, and the
            // first digit is put back in front. Examples: 0123450 → 01200000345, 0123453 →
            // 01230000045, 0123454 → 01234000005, 0123457 → 01234500007. A last character outside
            // 0–9 leaves tData empty.
            if (data[6] == '0' || data[6] == '1' || data[6] == '2')
            {
                tData = data.Substring(1, 2) + data.Substring(6, 1) + "0000" + data.Substring(3, 3);
            }

            if (data[6] == '3')
            {
                tData = data.Substring(1, 3) + "00000" + data.Substring(4, 2);
            }

            if (data[6] == '4')
            {
                tData = data.Substring(1, 4) + "00000" + data.Substring(5, 1);
            }

            if (data[6] == '5' || data[6] == '6' || data[6] == '7' || data[6] == '8' || data[6] == '9')
            {
                tData = data.Substring(1, 5) + "0000" + data.Substring(6, 1);
            }

            return data.Substring(0, 1) + tData;
        }

        protected internal override bool ValidateData(string rawData)
        {
            bool result = base.ValidateData(rawData);

            if (result)
            {
                // rawData[0] is read only after the base validation has passed.
                if (rawData[0] != '0' && rawData[0] != '1')
                {
                    result = false;
                }
            }

            return result;
        }
        #endregion
    }
}
