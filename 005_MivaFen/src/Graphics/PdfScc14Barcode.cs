/*
 * Builds an SCC-14 barcode on the Code 128C base. The data must be 13 digits, and a mod-10 check
 * digit, enabled by default, is weighted 3 and 1 from the rightmost digit. The displayed text is
 * "01", the data and the check digit. The encoded symbols also carry the optional start and stop
 * characters and an FNC1 character ahead of "01".
 */
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents Scc14 1D barcode.
    /// </summary>
    public class PdfScc14Barcode : PdfCode128CBarcode
    {
        #region - Constructors -
        /// <summary>
        /// Constructor.
        /// </summary>
        public PdfScc14Barcode()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public PdfScc14Barcode(string data) : base(data)
        {
        }
        #endregion

        #region - PdfBarcode overrides -
        protected override void Initialize()
        {
            base.Initialize();

            allowedSymbols = "0123456789";
            requiredLength = new int[] { 13 };
            showCheckSum = true;
            enableCheckSum = true;
        }

        protected internal override char[] GetCheckSumSymbols()
        {
            if (enableCheckSum)
            {
                var symbols = new char[1];

                int cs = 0;
                var ac = true;
                // Weights run 3, 1, 3 and so on from the last digit, and the "01" prefix is not
                // summed. Example: 1234567890123 sums to 109, so the check digit is 10 − 9 = 1.
                for (var i = data.Length - 1; i >= 0; i--)
                {
                    var k = ac ? 3 : 1;
                    var c = data[i] - '0';
                    cs = cs + (c * k);
                    ac = !ac;
                }

                // A sum ending in 0 needs check digit 0. Without this branch, 10 − 0 would produce
                // the character after '9'.
                if (cs % 10 == 0)
                {
                    symbols[0] = '0';
                }
                else
                {
                    symbols[0] = (char)('0' + (10 - (cs % 10)));
                }

                return symbols;
            }

            return null;
        }

        protected override string GetBarcodeText()
        {
            string csText = "";

            if (showCheckSum)
            {
                var cs = GetCheckSumSymbols();
                if (cs != null)
                {
                    csText = new string(cs[0], 1);
                }
            }

            return "01" + data + csText;
        }

        /// <summary>
        /// Gets barcode symbols.
        /// </summary>
        protected override string GetBarcodeSymbols()
        {
            string startsym = startSymbol == '\0' || !showStartStopCharacters ? "" : new string(startSymbol, 1);
            string stopsym = stopSymbol == '\0' || !showStartStopCharacters ? "" : new string(stopSymbol, 1);
            string fnc1Sym = new string('\u00F0', 1);
            // The check array is indexed directly, so enableCheckSum must stay true; otherwise
            // GetCheckSumSymbols returns null.
            string csSym = new string(GetCheckSumSymbols()[0], 1);

            return startsym + fnc1Sym + "01" + data + csSym + stopsym;
        }
        #endregion
    }
}
