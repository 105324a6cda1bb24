/*
 * Builds a UPC-A barcode on the EAN base from 11 digits, with the check digit appended when it is
 * enabled. For encoding, GetBarcodeSymbols puts a 0 in front, so with the check digit the encoder
 * receives 13 digits while the text shows 12.
 */
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents the Universal Product Code barcode.
    /// </summary>
    public class PdfUpcaBarcode : PdfEanBarcode
    {
        #region - Constructors -
        /// <summary>
        /// Constructor.
        /// </summary>
        public PdfUpcaBarcode()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public PdfUpcaBarcode(string data) : base(data)
        {
        }
        #endregion

        #region - PdfBarcode overrides -
        protected override void Initialize()
        {
            base.Initialize();

            separateCheckDigit = true;
            splitData = true;
            requiredLength = new int[] { 11 };

            // The encoding groups take 6 digits and the display groups take 5, which matches the
            // 12 shown digits split around the check digit.
            groupEncodeCount = 6;
            groupDisplayCount = 5;
        }

        protected override string GetBarcodeText()
        {
            char[] cs = null;
            string csText = "";

            if (enableCheckSum)
            {
                cs = GetCheckSumSymbols();
                // cs[0] is read without a null check, so GetCheckSumSymbols must return an array
                // whenever enableCheckSum is set.
                csText += cs[0];
            }

            return data + csText;
        }

        protected override string GetBarcodeSymbols()
        {
            var startsym = startSymbol == '\0' || !showStartStopCharacters ? "" : new string(startSymbol, 1);
            var stopsym = stopSymbol == '\0' || !showStartStopCharacters ? "" : new string(stopSymbol, 1);

            var text = GetBarcodeText();

            // The leading "0" is prepended only for encoding. The displayed text does not include
            // it.
            text = "0" + text;

            return startsym + GetDataToEncode(text) + stopsym;
        }
        #endregion
    }
}
