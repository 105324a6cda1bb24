using System.Text;
using System.Linq;
using MivaFen.Win;

namespace MivaFen.Graphics
{
    #region PdfUpcEBarcode

    /// <summary>
    /// Universal Product Code E - version E of ISO/IEC 15420:2009
    /// </summary>
    public class PdfUpceBarcode : PdfEanBarcode
    {
        // the table used to build the version of the UPC-E barcode
        private byte[][] versionID;

        #region Constructors

        #region PdfUPCEBarcode()
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfUpceBarcode"/> class.
        /// </summary>
        public PdfUpceBarcode() : base() { }
        #endregion


        #region PdfUPCEBarcode(string data)

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfUpceBarcode"/> class.
        /// </summary>		
        /// <param name="data">data for barcode (number system digit + 6 digits)</param> 
        public PdfUpceBarcode(string data) : base(data) { }
        #endregion

        #endregion

        protected override void Initialize()
        {
            base.Initialize();

            separateCheckDigit = true;
            splitData = false;

            // the required data length to generate the barcode (number system digit + 6 digits)
            requiredLength = new int[] { 7 };

            // the table used to build the version of the UPC-E barcode
            versionID = new byte[20][];
            // One row per check digit: rows 0 to 9 are used for number system 0, rows 10 to 19 for
            // number system 1; a 16 added to a digit selects its alternate encoding.
            versionID[0] = new byte[] { 16, 16, 16, 0, 0, 0 };
            versionID[1] = new byte[] { 16, 16, 0, 16, 0, 0 };
            versionID[2] = new byte[] { 16, 16, 0, 0, 16, 0 };
            versionID[3] = new byte[] { 16, 16, 0, 0, 0, 16 };
            versionID[4] = new byte[] { 16, 0, 16, 16, 0, 0 };
            versionID[5] = new byte[] { 16, 0, 0, 16, 16, 0 };
            versionID[6] = new byte[] { 16, 0, 0, 0, 16, 16 };
            versionID[7] = new byte[] { 16, 0, 16, 0, 16, 0 };
            versionID[8] = new byte[] { 16, 0, 16, 0, 0, 16 };
            versionID[9] = new byte[] { 16, 0, 0, 16, 0, 16 };
            versionID[10] = new byte[] { 0, 0, 0, 16, 16, 16 };
            versionID[11] = new byte[] { 0, 0, 16, 0, 16, 16 };
            versionID[12] = new byte[] { 0, 0, 16, 16, 0, 16 };
            versionID[13] = new byte[] { 0, 0, 16, 16, 16, 0 };
            versionID[14] = new byte[] { 0, 16, 0, 0, 16, 16 };
            versionID[15] = new byte[] { 0, 16, 16, 0, 0, 16 };
            versionID[16] = new byte[] { 0, 16, 16, 16, 0, 0 };
            versionID[17] = new byte[] { 0, 16, 0, 16, 0, 16 };
            versionID[18] = new byte[] { 0, 16, 0, 16, 16, 0 };
            versionID[19] = new byte[] { 0, 16, 16, 0, 16, 0 };

            activeLock['\u00FF'] = new ComponentSet('\u00FF', 0, new byte[] { 0, 1, 1, 1, 1, 1, 1 });
        }


        #region PdfBarcode functions

        protected override string GetBarcodeText()
        {
            // Expanded form: the number system digit plus ten digits, 11 in all, which is what the
            // check digit is computed on.
            string d = ExpandToUpcA(data);         // the check digit is computed on the expanded UPC-A code
            string result = new string(GetCheckSumSymbols(d));
            return data + result;
        }


        protected override string GetBarcodeSymbols()
        {
            string startSym = startSymbol == '\0' || !showStartStopCharacters ? "" : new string(startSymbol, 1);
            string stopSym = stopSymbol == '\0' || !showStartStopCharacters ? "" : new string(stopSymbol, 1);
            // Drops the number system digit, leaving six digits; it is carried only by the
            // encoding pattern chosen in GetDataToEncode.
            return startSym + GetDataToEncode(data.Substring(1)) + stopSym; // the original data is: "0 + 6 digits"
        }


        protected override string GetDataToEncode(string originalData)
        {
            StringBuilder result = new StringBuilder();

            // pick up the right version type
            string code = ExpandToUpcA(data);
            // The check digit character minus '0' (48) gives 0 to 9, selecting the pattern row.
            int version = GetCheckSumSymbols(code)[0] - 48;
            version = data[0] == '0' ? version : version + 10; // the second half uses the different version type

            byte[] pattern = versionID[version];
            for (int i = 0; i < originalData.Length; ++i)
            {
                int nextId = originalData[i] - 48;
                // Each digit is shifted by 0 or 16, so the resulting characters must exist as keys
                // in the encoding table or ExtractCommand throws.
                result.Append((char)(nextId + pattern[i]));
            }

            return result.ToString();
        }


        private string ExpandToUpcA(string content)
        {
            string resultEnd = "";
            // Requires at least 7 characters; shorter input throws here, so data must pass
            // ValidateData first. E.g. "0123450" expands to "01200000345".
            if (content[6] == '0' || content[6] == '1' || content[6] == '2') resultEnd = resultEnd + content.Substring(1, 2) + content.Substring(6, 1) + "0000" + content.Substring(3, 3);
            if (content[6] == '3') resultEnd = resultEnd + content.Substring(1, 3) + "00000" + content.Substring(4, 2);
            if (content[6] == '4') resultEnd = resultEnd + content.Substring(1, 4) + "00000" + content.Substring(5, 1);
            // Last digits 5 to 9: e.g. "0123455" expands to "01234500005".
            if (content[6] == '5' || content[6] == '6' || content[6] == '7' || content[6] == '8' || content[6] == '9') resultEnd = resultEnd + content.Substring(1, 5) + "0000" + content.Substring(6, 1);

            return content.Substring(0, 1) + resultEnd;
        }


        protected internal override bool ValidateData(string rawData)
        {
            bool result = base.ValidateData(rawData);

            // number system (first digit) has to be either 0 or 1
            if (result && !string.IsNullOrEmpty(rawData))
            {
                // Only number systems 0 and 1 are accepted, since versionID has rows for just
                // these two.
                if (rawData[0] != '0' && rawData[0] != '1')
                    result = false;
            }

            return result;
        }
        #endregion
    }

    #endregion
}
