/*
 * Sets up the Code 11 symbology on Pdf1DBarcode: Initialize, run by the base constructor, fills
 * the symbol map, allowed characters and '*' start and stop symbol, and enables checksums. When
 * the base class builds the bar string or the text, GetCheckSumSymbols derives one or two mod 11
 * check characters from the current data, which sit between the data and the stop symbol.
 */
using MivaFen.Wpf;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a Code_11 barcode object. The Code_11 barcode is a 1D discrete barcode system that can encode 16
    /// ASCII digits. Code_11 supports two (mod 11) check symbols. 
    /// </summary>
    public class PdfCode11Barcode : Pdf1DBarcode
    {
        /// <summary>
        /// Initializes a new instance of the PdfCode11Barcode class.
        /// </summary>
        public PdfCode11Barcode()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfCode11Barcode class.
        /// </summary>
        /// <param name="data">Barcode data.</param>
        public PdfCode11Barcode(string data)
            : base(data)
        {
        }

        /// <summary>
        /// Runs inside the base constructor after its defaults, so enableCheckSum = true overrides
        /// the base false, and Data is only assigned afterwards, once allowedSymbols exists for
        /// validation.
        /// </summary>
        protected override void Initialize()
        {
            startSymbol = '*';
            stopSymbol = '*';
            allowedSymbols = "0123456789-";
            enableCheckSum = true;

            // Each entry gives character, checksum value and alternating bar and space widths in
            // modules; '-' has value 10 so every remainder mod 11 has a character.
            containerMap['0'] = new BarcodeSymbol('0', 0, new byte[] { 1, 1, 1, 1, 2 });
            containerMap['1'] = new BarcodeSymbol('1', 1, new byte[] { 2, 1, 1, 1, 2 });
            containerMap['2'] = new BarcodeSymbol('2', 2, new byte[] { 1, 2, 1, 1, 2 });
            containerMap['3'] = new BarcodeSymbol('3', 3, new byte[] { 2, 2, 1, 1, 1 });
            containerMap['4'] = new BarcodeSymbol('4', 4, new byte[] { 1, 1, 2, 1, 2 });
            containerMap['5'] = new BarcodeSymbol('5', 5, new byte[] { 2, 1, 2, 1, 1 });
            containerMap['6'] = new BarcodeSymbol('6', 6, new byte[] { 1, 2, 2, 1, 1 });
            containerMap['7'] = new BarcodeSymbol('7', 7, new byte[] { 1, 1, 1, 2, 2 });
            containerMap['8'] = new BarcodeSymbol('8', 8, new byte[] { 2, 1, 1, 2, 1 });
            containerMap['9'] = new BarcodeSymbol('9', 9, new byte[] { 2, 1, 1, 1, 1 });
            containerMap['-'] = new BarcodeSymbol('-', 10, new byte[] { 1, 1, 2, 1, 1 });
            containerMap['*'] = new BarcodeSymbol('*', 0, new byte[] { 1, 1, 2, 2, 1 });
        }

        protected internal override char[] GetCheckSumSymbols()
        {
            if (enableCheckSum)
            {
                char checkSumSymbol = '\0';
                char checkSum2Symbol = '\0';

                int checkValue = 0;

                string dataString = data;

                int length = dataString.Length;

                // Weights count from the rightmost character and wrap after 10. Example: "123"
                // gives 1*3 + 2*2 + 3*1 = 10, and 10 % 11 = 10 maps to '-'.
                for (int k = 0; k < length; k++)
                {
                    int weight = ((length - k) % 10);

                    if (weight == 0)
                    {
                        weight = 10;
                    }

                    // Characters set through Data passed ValidateData against allowedSymbols, all
                    // of which are keys here, as is the check character appended below.
                    BarcodeSymbol element = containerMap[dataString[k]];

                    if (element != null)
                    {
                        checkValue += (element.Value * weight);
                    }
                }

                checkValue = checkValue % 11;

                checkSumSymbol = GetSymbolByValue(checkValue);

                if (checkSumSymbol != '\0')
                {
                    dataString = dataString + checkSumSymbol.ToString();
                }

                // The second check covers data plus first check, with weights wrapping after 9,
                // only when that string reaches 10 characters; "123-" is too short, so one
                // character is returned.
                if (dataString.Length >= 10)
                {
                    checkValue = 0;

                    length = dataString.Length;

                    for (int k = 0; k < length; k++)
                    {
                        int weight = ((length - k) % 9);

                        if (weight == 0)
                        {
                            weight = 9;
                        }

                        BarcodeSymbol element = containerMap[dataString[k]];

                        if (element != null)
                        {
                            checkValue += (element.Value * weight);
                        }
                    }

                    checkValue = checkValue % 11;

                    checkSum2Symbol = GetSymbolByValue(checkValue);
                }


                int resultSize = 1;

                if (checkSum2Symbol != '\0')
                {
                    resultSize++;
                }

                char[] result = new char[resultSize];

                result[0] = checkSumSymbol;

                if (checkSum2Symbol != '\0')
                {
                    result[1] = checkSum2Symbol;
                }

                return result;
            }

            return null;
        }
    }
}
