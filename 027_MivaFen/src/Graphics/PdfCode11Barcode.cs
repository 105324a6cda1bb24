/*
 * Defines the Code 11 symbol set and its check characters. Initialize registers '*' as both start
 * and stop character and turns the checksum on. It maps each data character to a five-element
 * module array and to an ID that serves as its check value, with '-' as 10. GetCheckSumSymbols
 * weights those IDs from the right to get a C character, and for long enough data a second K
 * character. It turns sums back into characters through the inherited GetSymbolByValue.
 */
using System.Collections.Generic;

using MivaFen.Mono;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Describes CODE11 barkode.
    /// </summary>
    public class PdfCode11Barcode : Pdf1DBarcode
    {

        /// <summary>
        /// Creates a PdfCode11Barcode instance.
        /// </summary>
        public PdfCode11Barcode()
            : base()
        { }

        /// <summary>
        /// Creates a PdfCode11Barcode instance.
        /// </summary>
        public PdfCode11Barcode(string data)
            : base(data)
        { }

        /// <summary>
        /// Initializes instance of the class.
        /// </summary>
        protected override void Initialize()
        {
            this.startSymbol = '*';
            this.stopSymbol = '*';

            this.allowedSymbols = ClientSettings.CloneDirectory(29370);

            // Makes GetCheckSumSymbols compute check characters instead of returning null.
            this.enableCheckSum = true;

            currentOptions['0'] = new EditorSettings('0', 0, new byte[] { 1, 1, 1, 1, 2 } );
            currentOptions['1'] = new EditorSettings('1', 1, new byte[] { 2, 1, 1, 1, 2 } );
            currentOptions['2'] = new EditorSettings('2', 2, new byte[] { 1, 2, 1, 1, 2 } );
            currentOptions['3'] = new EditorSettings('3', 3, new byte[] { 2, 2, 1, 1, 1 } );
            currentOptions['4'] = new EditorSettings('4', 4, new byte[] { 1, 1, 2, 1, 2 } );
            currentOptions['5'] = new EditorSettings('5', 5, new byte[] { 2, 1, 2, 1, 1 } );
            currentOptions['6'] = new EditorSettings('6', 6, new byte[] { 1, 2, 2, 1, 1 } );
            currentOptions['7'] = new EditorSettings('7', 7, new byte[] { 1, 1, 1, 2, 2 } );
            currentOptions['8'] = new EditorSettings('8', 8, new byte[] { 2, 1, 1, 2, 1 } );
            currentOptions['9'] = new EditorSettings('9', 9, new byte[] { 2, 1, 1, 1, 1 } );
            currentOptions['-'] = new EditorSettings('-',10, new byte[] { 1, 1, 2, 1, 1 } );
            // The framing character has ID 0, so it would add nothing to a checksum.
            currentOptions['*'] = new EditorSettings('*', 0, new byte[] { 1, 1, 2, 2, 1 } );
        }

        /// <summary>
        /// Gets list of checksum characters.
        /// see 4.1.3 Calculation of Check Characters for Code 11
        /// </summary>
        /// <returns>List of checksum characters.</returns>
        protected internal override char[] GetCheckSumSymbols()
        {
            // With the checksum off the method returns null, not an empty array.
            if (this.enableCheckSum)
            {
                char csC = '\0';
                char csK = '\0';
                int checkSum = 0;

                // Appending C to this local copy lets K cover data plus C, while this.data itself
                // stays unchanged.
                string data = this.data;
                int maxLength = data.Length;
                byte factorIndex;

                for (int charIndex = 0; charIndex < maxLength; charIndex++)
                {
                    // Weights run 1 to 10 from the rightmost character and repeat after ten.
                    // Example "123": weights 3, 2, 1 times IDs 1, 2, 3 give 10, and 10 % 11 = 10
                    // is passed to GetSymbolByValue.
                    factorIndex = (byte)((maxLength - charIndex) % 10);  // [1;10]
                    if (factorIndex == 0)
                    {
                        factorIndex = 10;
                    }

                    // A null entry adds nothing to the sum.
                    EditorSettings es = currentOptions[data[charIndex]];
                    if (es != null)
                    {
                        checkSum += es.ListPage * factorIndex;
                    }
                }

                checkSum = checkSum % 11;

                csC = this.GetSymbolByValue(checkSum);
                // If no symbol comes back, C is not appended and K is computed over the data
                // alone.
                if (csC != '\0')
                {
                    data += csC.ToString();
                }

                // The length counts C, so nine data characters plus C reach 10 and also get K.
                if (data.Length >= 10)
                {
                    checkSum = 0;

                    maxLength = data.Length;
                    for (int charIndex = 0; charIndex < maxLength; charIndex++)
                    {
                        // K uses weights 1 to 9 from the right, repeating after nine.
                        int factorIndex2 = (maxLength - charIndex) % 9;  //[1;9]
                        if (factorIndex2 == 0)
                        {
                            factorIndex2 = 9;
                        }

                        EditorSettings es = currentOptions[data[charIndex]];
                        if (es != null)
                        {
                            checkSum += es.ListPage * factorIndex2;
                        }
                    }

                    checkSum = checkSum % 11;

                    csK = this.GetSymbolByValue(checkSum);
                }

                // The result holds C first, then K when one was produced. A K that comes back as
                // '\0' is left out.
                int resultLength = 1;
                if (csK != '\0')
                {
                    resultLength++;
                }

                char[] result = new char[resultLength];
                result[0] = csC;
                if (csK != '\0')
                {
                    result[1] = csK;
                }

                return result;
            }

            return null;
        }
    }
}
