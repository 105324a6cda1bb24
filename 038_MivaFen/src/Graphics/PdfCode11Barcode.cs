/*
 * Configures a Code 11 barcode and computes its check characters. Initialize sets '*' as both
 * start and stop symbol, loads the allowed characters from FileCollection.DetachQueue, and turns
 * the checksum on. It also fills windowCache with five-element patterns whose ChangeNode values, 0
 * to 10, serve as checksum values. GetCheckSumSymbols reads those values back from windowCache to
 * build a check character C, and a second character K when the data plus C reaches ten characters.
 */
using System;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a PDF code 11 barcode.
    /// </summary>
    public class PdfCode11Barcode : Pdf1DBarcode
    {
        /// <summary>
        /// Initialize a new instance of the PdfCode11Barcode class.
        /// </summary>        
        public PdfCode11Barcode()
        {
        }
        /// <summary>
        /// Initialize a new instance of the PdfCode11Barcode class with the specified data.
        /// </summary>
        /// <param name="data">Code 11 barcode data.</param>
        public PdfCode11Barcode(string data) : base(data)
        {
        }

        /// <summary>
        /// Initializes the barcode parameters.
        /// </summary>
        protected override void Initialize()
        {
            startSymbol = '*'; 
            stopSymbol = '*';
            allowedSymbols = FileCollection.DetachQueue(29501);
            
            // Without this flag GetCheckSumSymbols returns null and no check characters are
            // produced.
            this.enableCheckSum = true;

            // The second argument is the character's checksum value, read back through ChangeNode;
            // '-' carries the highest value, 10.
            windowCache['0'] = new GroupStream('0', 0, new byte[] { 1, 1, 1, 1, 2 }); 
            windowCache['1'] = new GroupStream('1', 1, new byte[] { 2, 1, 1, 1, 2 }); 
            windowCache['2'] = new GroupStream('2', 2, new byte[] { 1, 2, 1, 1, 2 }); 
            windowCache['3'] = new GroupStream('3', 3, new byte[] { 2, 2, 1, 1, 1 }); 
            windowCache['4'] = new GroupStream('4', 4, new byte[] { 1, 1, 2, 1, 2 });
            windowCache['5'] = new GroupStream('5', 5, new byte[] { 2, 1, 2, 1, 1 });
            windowCache['6'] = new GroupStream('6', 6, new byte[] { 1, 2, 2, 1, 1 });
            windowCache['7'] = new GroupStream('7', 7, new byte[] { 1, 1, 1, 2, 2 });
            windowCache['8'] = new GroupStream('8', 8, new byte[] { 2, 1, 1, 2, 1 });
            windowCache['9'] = new GroupStream('9', 9, new byte[] { 2, 1, 1, 1, 1 });
            windowCache['-'] = new GroupStream('-', 10, new byte[] { 1, 1, 2, 1, 1 });
            // '*' has value 0 and is the start and stop symbol, not a data character.
            windowCache['*'] = new GroupStream('*', 0, new byte[] { 1, 1, 2, 2, 1 });  
        }
        /// <summary>
        /// Returns the check sum symbols.
        /// </summary>
        /// <returns>Generates check sum symbols if enable is true.</returns>
        protected internal override char[] GetCheckSumSymbols()
        {
            // Returns null when the checksum is disabled.
            if (this.enableCheckSum)
            {
                char checkC = '\0';
                char checkK = '\0';

                Int32 checkSum = 0;

                // Strings are immutable, so appending C to charData below leaves this.data
                // unchanged.
                String charData = this.data;

                int length = charData.Length;

                for (int i = 0; i < length; ++i)
                {                    
                    // Weights run 1, 2, ... 10 from the rightmost character and then wrap: the
                    // 11th character from the right gets weight 1 again.
                    int multiplyValue = (length - i) % 10;
                    if (multiplyValue == 0)
                    {
                        multiplyValue = 10;
                    }
                    GroupStream symbolData = windowCache[charData[i]];

                    // A null entry for a character adds nothing to the sum.
                    if (symbolData != null)
                    {
                        checkSum += symbolData.ChangeNode * multiplyValue;
                    }
                }

                // Example: "123" gives 1*3 + 2*2 + 3*1 = 10, and 10 % 11 = 10, so C is the symbol
                // GetSymbolByValue returns for 10.
                checkSum = checkSum % 11;
                checkC = this.GetSymbolByValue(checkSum);

                // C is appended so that K is computed over the data followed by C.
                if (checkC != '\0')
                {
                    charData += checkC.ToString();
                }

                // K is computed only when the checked string (data plus C, if C was appended) has
                // ten or more characters.
                if (charData.Length >= 10)
                {
                    checkSum = 0;
                    length = charData.Length;

                    for (int i = 0; i < length; ++i)
                    {
                        // The second pass uses weights 1 to 9 from the right, wrapping after 9.
                        int multiplyValue = (length - i) % 9;
                        if (multiplyValue == 0)
                        {
                            multiplyValue = 9;
                        }

                        GroupStream symbolData = windowCache[charData[i]];

                        if (symbolData != null)
                        {
                            checkSum += symbolData.ChangeNode * multiplyValue;
                        }
                    }

                    checkSum = checkSum % 11;
                    checkK = this.GetSymbolByValue(checkSum);
                }

                // The result holds one or two characters, always with C first and K second.
                int count = 1;
                if (checkK != '\0')
                {
                    ++count;
                }

                char[] checkSymbols = new char[count];

                checkSymbols[0] = checkC;
                if (checkK != '\0')
                {
                    checkSymbols[1] = checkK;
                }

                return checkSymbols;
            }

            return null;
        }
    }
}
