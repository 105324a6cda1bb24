/*
 * Renders digit strings as an interleaved two-of-five symbol by packing each pair of decimal
 * digits into one character whose code is the pair's value, then using that character as a key
 * into a width table. Initialize replaces the inherited settings and fills the shared
 * firstVariable table. The table has one PathAttribute for each pair value 0 to 99, plus separate
 * start and stop entries. GetBarcodeSymbols appends any checksum characters to the data, passes
 * the combined digits to GetDataToEncode, and wraps the packed result in the start and stop
 * characters. The packed output has meaning only against this table: each value GetDataToEncode
 * can produce has an entry keyed by the character with that code.
 */
using System.Text;
using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Differs from its PdfCode25Barcode base only in its table, its symbol assembly and its data
    /// conversion; each output character here stands for two input digits, not one.
    /// </summary>
    public class PdfCode25InterleavedBarcode : PdfCode25Barcode
    {
        public PdfCode25InterleavedBarcode()
        {

        }

        /// <summary>
        /// The data string goes straight to the base constructor; padding to an even digit count
        /// and pairing happen later in GetDataToEncode, not here.
        /// </summary>
        public PdfCode25InterleavedBarcode(string data)
            : base(data)
        {

        }

        #region Overrides  

        /// <summary>
        /// In the entries for 0 through 99 the second PathAttribute argument equals the key's
        /// character code, while the start and stop entries pass 0, so a maintainer adding or
        /// editing entries should keep key and value in step.
        /// </summary>
        protected override void Initialize()
        {
            // Codes 254 and 255 lie above the highest packed pair value of 99, so the start and
            // stop keys cannot collide with any data character in the table.
            this.startSymbol = (char)254;
            this.stopSymbol = (char)255;

            // Only decimal digits are listed because GetDataToEncode parses each pair with
            // int.Parse, and a pair such as "1A" makes that parse throw a FormatException.
            this.allowedSymbols = "0123456789";

            //beetween barcode symbols black or white line is not supported separatly
            //interleaved 2on5 does not support gap
            this.intercharacterGapSize = 0.0;

            // The width tables below contain only the values 1 and 2, while this ratio is set
            // separately to 3, so changing one does not change the other.
            this.wideToNarrowRatio = 3;

            // Pair values 0 through 31 are keyed by control-character codes, because a packed pair
            // is simply the char with the pair's numeric value; the digits "07", for example,
            // become (char)7 and select an entry in this block. Each data pattern has ten
            // elements.
            this.firstVariable[(char)0] = new PathAttribute((char)0, 0, new byte[] { 1, 1, 1, 1, 2, 2, 2, 2, 1, 1 });

            this.firstVariable[(char)1] = new PathAttribute((char)1, 1, new byte[] { 1, 2, 1, 1, 2, 1, 2, 1, 1, 2 });

            this.firstVariable[(char)2] = new PathAttribute((char)2, 2, new byte[] { 1, 1, 1, 2, 2, 1, 2, 1, 1, 2 });

            this.firstVariable[(char)3] = new PathAttribute((char)3, 3, new byte[] { 1, 2, 1, 2, 2, 1, 2, 1, 1, 1 });

            this.firstVariable[(char)4] = new PathAttribute((char)4, 4, new byte[] { 1, 1, 1, 1, 2, 2, 2, 1, 1, 2 });

            this.firstVariable[(char)5] = new PathAttribute((char)5, 5, new byte[] { 1, 2, 1, 1, 2, 2, 2, 1, 1, 1 });

            this.firstVariable[(char)6] = new PathAttribute((char)6, 6, new byte[] { 1, 1, 1, 2, 2, 2, 2, 1, 1, 1 });

            this.firstVariable[(char)7] = new PathAttribute((char)7, 7, new byte[] { 1, 1, 1, 1, 2, 1, 2, 2, 1, 2 });

            this.firstVariable[(char)8] = new PathAttribute((char)8, 8, new byte[] { 1, 2, 1, 1, 2, 1, 2, 2, 1, 1 });

            this.firstVariable[(char)9] = new PathAttribute((char)9, 9, new byte[] { 1, 1, 1, 2, 2, 1, 2, 2, 1, 1 });

            this.firstVariable[(char)10] = new PathAttribute((char)10, 10, new byte[] { 2, 1, 1, 1, 1, 2, 1, 2, 2, 1 });

            this.firstVariable[(char)11] = new PathAttribute((char)11, 11, new byte[] { 2, 2, 1, 1, 1, 1, 1, 1, 2, 2 });

            this.firstVariable[(char)12] = new PathAttribute((char)12, 12, new byte[] { 2, 1, 1, 2, 1, 1, 1, 1, 2, 2 });

            this.firstVariable[(char)13] = new PathAttribute((char)13, 13, new byte[] { 2, 2, 1, 2, 1, 1, 1, 1, 2, 1 });

            this.firstVariable[(char)14] = new PathAttribute((char)14, 14, new byte[] { 2, 1, 1, 1, 1, 2, 1, 1, 2, 2 });

            this.firstVariable[(char)15] = new PathAttribute((char)15, 15, new byte[] { 2, 2, 1, 1, 1, 2, 1, 1, 2, 1 });

            this.firstVariable[(char)16] = new PathAttribute((char)16, 16, new byte[] { 2, 1, 1, 2, 1, 2, 1, 1, 2, 1 });

            this.firstVariable[(char)17] = new PathAttribute((char)17, 17, new byte[] { 2, 1, 1, 1, 1, 1, 1, 2, 2, 2 });

            this.firstVariable[(char)18] = new PathAttribute((char)18, 18, new byte[] { 2, 2, 1, 1, 1, 1, 1, 2, 2, 1 });

            this.firstVariable[(char)19] = new PathAttribute((char)19, 19, new byte[] { 2, 1, 1, 2, 1, 1, 1, 2, 2, 1 });

            this.firstVariable[(char)20] = new PathAttribute((char)20, 20, new byte[] { 1, 1, 2, 1, 1, 2, 1, 2, 2, 1 });

            this.firstVariable[(char)21] = new PathAttribute((char)21, 21, new byte[] { 1, 2, 2, 1, 1, 1, 1, 1, 2, 2 });

            this.firstVariable[(char)22] = new PathAttribute((char)22, 22, new byte[] { 1, 1, 2, 2, 1, 1, 1, 1, 2, 2 });

            this.firstVariable[(char)23] = new PathAttribute((char)23, 23, new byte[] { 1, 2, 2, 2, 1, 1, 1, 1, 2, 1 });

            this.firstVariable[(char)24] = new PathAttribute((char)24, 24, new byte[] { 1, 1, 2, 1, 1, 2, 1, 1, 2, 2 });

            this.firstVariable[(char)25] = new PathAttribute((char)25, 25, new byte[] { 1, 2, 2, 1, 1, 2, 1, 1, 2, 1 });

            this.firstVariable[(char)26] = new PathAttribute((char)26, 26, new byte[] { 1, 1, 2, 2, 1, 2, 1, 1, 2, 1 });

            this.firstVariable[(char)27] = new PathAttribute((char)27, 27, new byte[] { 1, 1, 2, 1, 1, 1, 1, 2, 2, 2 });

            this.firstVariable[(char)28] = new PathAttribute((char)28, 28, new byte[] { 1, 2, 2, 1, 1, 1, 1, 2, 2, 1 });

            this.firstVariable[(char)29] = new PathAttribute((char)29, 29, new byte[] { 1, 1, 2, 2, 1, 1, 1, 2, 2, 1 });

            this.firstVariable[(char)30] = new PathAttribute((char)30, 30, new byte[] { 2, 1, 2, 1, 1, 2, 1, 2, 1, 1 });

            this.firstVariable[(char)31] = new PathAttribute((char)31, 31, new byte[] { 2, 2, 2, 1, 1, 1, 1, 1, 1, 2 });

            // From here on the keys are written as printable character literals, but they are
            // still the codes 32 to 99 in sequence; ' ' is code 32, so the digit pair "32" selects
            // this entry.
            this.firstVariable[(char)' '] = new PathAttribute((char)' ', 32, new byte[] { 2, 1, 2, 2, 1, 1, 1, 1, 1, 2 });

            this.firstVariable[(char)'!'] = new PathAttribute((char)'!', 33, new byte[] { 2, 2, 2, 2, 1, 1, 1, 1, 1, 1 });

            this.firstVariable[(char)'"'] = new PathAttribute((char)'"', 34, new byte[] { 2, 1, 2, 1, 1, 2, 1, 1, 1, 2 });

            this.firstVariable[(char)'#'] = new PathAttribute((char)'#', 35, new byte[] { 2, 2, 2, 1, 1, 2, 1, 1, 1, 1 });

            this.firstVariable[(char)'$'] = new PathAttribute((char)'$', 36, new byte[] { 2, 1, 2, 2, 1, 2, 1, 1, 1, 1 });

            this.firstVariable[(char)'%'] = new PathAttribute((char)'%', 37, new byte[] { 2, 1, 2, 1, 1, 1, 1, 2, 1, 2 });

            this.firstVariable[(char)'&'] = new PathAttribute((char)'&', 38, new byte[] { 2, 2, 2, 1, 1, 1, 1, 2, 1, 1 });

            this.firstVariable[(char)'\''] = new PathAttribute((char)'\'', 39, new byte[] { 2, 1, 2, 2, 1, 1, 1, 2, 1, 1 });

            this.firstVariable[(char)'('] = new PathAttribute((char)'(', 40, new byte[] { 1, 1, 1, 1, 2, 2, 1, 2, 2, 1 });

            this.firstVariable[(char)')'] = new PathAttribute((char)')', 41, new byte[] { 1, 2, 1, 1, 2, 1, 1, 1, 2, 2 });

            this.firstVariable[(char)'*'] = new PathAttribute((char)'*', 42, new byte[] { 1, 1, 1, 2, 2, 1, 1, 1, 2, 2 });

            this.firstVariable[(char)'+'] = new PathAttribute((char)'+', 43, new byte[] { 1, 2, 1, 2, 2, 1, 1, 1, 2, 1 });

            this.firstVariable[(char)','] = new PathAttribute((char)',', 44, new byte[] { 1, 1, 1, 1, 2, 2, 1, 1, 2, 2 });

            this.firstVariable[(char)'-'] = new PathAttribute((char)'-', 45, new byte[] { 1, 2, 1, 1, 2, 2, 1, 1, 2, 1 });

            this.firstVariable[(char)'.'] = new PathAttribute((char)'.', 46, new byte[] { 1, 1, 1, 2, 2, 2, 1, 1, 2, 1 });

            this.firstVariable[(char)'/'] = new PathAttribute((char)'/', 47, new byte[] { 1, 1, 1, 1, 2, 1, 1, 2, 2, 2 });

            // The literal '0' is code 48, so this entry is reached by the digit pair "48", not by
            // the digit zero; the pair "00" maps to the (char)0 entry at the top of the table.
            this.firstVariable[(char)'0'] = new PathAttribute((char)'0', 48, new byte[] { 1, 2, 1, 1, 2, 1, 1, 2, 2, 1 });

            this.firstVariable[(char)'1'] = new PathAttribute((char)'1', 49, new byte[] { 1, 1, 1, 2, 2, 1, 1, 2, 2, 1 });

            this.firstVariable[(char)'2'] = new PathAttribute((char)'2', 50, new byte[] { 2, 1, 1, 1, 2, 2, 1, 2, 1, 1 });

            this.firstVariable[(char)'3'] = new PathAttribute((char)'3', 51, new byte[] { 2, 2, 1, 1, 2, 1, 1, 1, 1, 2 });

            this.firstVariable[(char)'4'] = new PathAttribute((char)'4', 52, new byte[] { 2, 1, 1, 2, 2, 1, 1, 1, 1, 2 });

            this.firstVariable[(char)'5'] = new PathAttribute((char)'5', 53, new byte[] { 2, 2, 1, 2, 2, 1, 1, 1, 1, 1 });

            this.firstVariable[(char)'6'] = new PathAttribute((char)'6', 54, new byte[] { 2, 1, 1, 1, 2, 2, 1, 1, 1, 2 });

            this.firstVariable[(char)'7'] = new PathAttribute((char)'7', 55, new byte[] { 2, 2, 1, 1, 2, 2, 1, 1, 1, 1 });

            this.firstVariable[(char)'8'] = new PathAttribute((char)'8', 56, new byte[] { 2, 1, 1, 2, 2, 2, 1, 1, 1, 1 });

            this.firstVariable[(char)'9'] = new PathAttribute((char)'9', 57, new byte[] { 2, 1, 1, 1, 2, 1, 1, 2, 1, 2 });

            this.firstVariable[(char)':'] = new PathAttribute((char)':', 58, new byte[] { 2, 2, 1, 1, 2, 1, 1, 2, 1, 1 });

            this.firstVariable[(char)';'] = new PathAttribute((char)';', 59, new byte[] { 2, 1, 1, 2, 2, 1, 1, 2, 1, 1 });

            this.firstVariable[(char)'<'] = new PathAttribute((char)'<', 60, new byte[] { 1, 1, 2, 1, 2, 2, 1, 2, 1, 1 });

            this.firstVariable[(char)'='] = new PathAttribute((char)'=', 61, new byte[] { 1, 2, 2, 1, 2, 1, 1, 1, 1, 2 });

            this.firstVariable[(char)'>'] = new PathAttribute((char)'>', 62, new byte[] { 1, 1, 2, 2, 2, 1, 1, 1, 1, 2 });

            this.firstVariable[(char)'?'] = new PathAttribute((char)'?', 63, new byte[] { 1, 2, 2, 2, 2, 1, 1, 1, 1, 1 });

            this.firstVariable[(char)'@'] = new PathAttribute((char)'@', 64, new byte[] { 1, 1, 2, 1, 2, 2, 1, 1, 1, 2 });

            this.firstVariable[(char)'A'] = new PathAttribute((char)'A', 65, new byte[] { 1, 2, 2, 1, 2, 2, 1, 1, 1, 1 });

            this.firstVariable[(char)'B'] = new PathAttribute((char)'B', 66, new byte[] { 1, 1, 2, 2, 2, 2, 1, 1, 1, 1 });

            this.firstVariable[(char)'C'] = new PathAttribute((char)'C', 67, new byte[] { 1, 1, 2, 1, 2, 1, 1, 2, 1, 2 });

            this.firstVariable[(char)'D'] = new PathAttribute((char)'D', 68, new byte[] { 1, 2, 2, 1, 2, 1, 1, 2, 1, 1 });

            this.firstVariable[(char)'E'] = new PathAttribute((char)'E', 69, new byte[] { 1, 1, 2, 2, 2, 1, 1, 2, 1, 1 });

            this.firstVariable[(char)'F'] = new PathAttribute((char)'F', 70, new byte[] { 1, 1, 1, 1, 1, 2, 2, 2, 2, 1 });

            this.firstVariable[(char)'G'] = new PathAttribute((char)'G', 71, new byte[] { 1, 2, 1, 1, 1, 1, 2, 1, 2, 2 });

            this.firstVariable[(char)'H'] = new PathAttribute((char)'H', 72, new byte[] { 1, 1, 1, 2, 1, 1, 2, 1, 2, 2 });

            this.firstVariable[(char)'I'] = new PathAttribute((char)'I', 73, new byte[] { 1, 2, 1, 2, 1, 1, 2, 1, 2, 1 });

            this.firstVariable[(char)'J'] = new PathAttribute((char)'J', 74, new byte[] { 1, 1, 1, 1, 1, 2, 2, 1, 2, 2 });

            this.firstVariable[(char)'K'] = new PathAttribute((char)'K', 75, new byte[] { 1, 2, 1, 1, 1, 2, 2, 1, 2, 1 });

            this.firstVariable[(char)'L'] = new PathAttribute((char)'L', 76, new byte[] { 1, 1, 1, 2, 1, 2, 2, 1, 2, 1 });

            this.firstVariable[(char)'M'] = new PathAttribute((char)'M', 77, new byte[] { 1, 1, 1, 1, 1, 1, 2, 2, 2, 2 });

            this.firstVariable[(char)'N'] = new PathAttribute((char)'N', 78, new byte[] { 1, 2, 1, 1, 1, 1, 2, 2, 2, 1 });

            this.firstVariable[(char)'O'] = new PathAttribute((char)'O', 79, new byte[] { 1, 1, 1, 2, 1, 1, 2, 2, 2, 1 });

            this.firstVariable[(char)'P'] = new PathAttribute((char)'P', 80, new byte[] { 2, 1, 1, 1, 1, 2, 2, 2, 1, 1 });

            this.firstVariable[(char)'Q'] = new PathAttribute((char)'Q', 81, new byte[] { 2, 2, 1, 1, 1, 1, 2, 1, 1, 2 });

            this.firstVariable[(char)'R'] = new PathAttribute((char)'R', 82, new byte[] { 2, 1, 1, 2, 1, 1, 2, 1, 1, 2 });

            this.firstVariable[(char)'S'] = new PathAttribute((char)'S', 83, new byte[] { 2, 2, 1, 2, 1, 1, 2, 1, 1, 1 });

            this.firstVariable[(char)'T'] = new PathAttribute((char)'T', 84, new byte[] { 2, 1, 1, 1, 1, 2, 2, 1, 1, 2 });

            this.firstVariable[(char)'U'] = new PathAttribute((char)'U', 85, new byte[] { 2, 2, 1, 1, 1, 2, 2, 1, 1, 1 });

            this.firstVariable[(char)'V'] = new PathAttribute((char)'V', 86, new byte[] { 2, 1, 1, 2, 1, 2, 2, 1, 1, 1 });

            this.firstVariable[(char)'W'] = new PathAttribute((char)'W', 87, new byte[] { 2, 1, 1, 1, 1, 1, 2, 2, 1, 2 });

            this.firstVariable[(char)'X'] = new PathAttribute((char)'X', 88, new byte[] { 2, 2, 1, 1, 1, 1, 2, 2, 1, 1 });

            this.firstVariable[(char)'Y'] = new PathAttribute((char)'Y', 89, new byte[] { 2, 1, 1, 2, 1, 1, 2, 2, 1, 1 });

            this.firstVariable[(char)'Z'] = new PathAttribute((char)'Z', 90, new byte[] { 1, 1, 2, 1, 1, 2, 2, 2, 1, 1 });

            this.firstVariable[(char)'['] = new PathAttribute((char)'[', 91, new byte[] { 1, 2, 2, 1, 1, 1, 2, 1, 1, 2 });

            this.firstVariable[(char)'\\'] = new PathAttribute((char)'\\', 92, new byte[] { 1, 1, 2, 2, 1, 1, 2, 1, 1, 2 });

            this.firstVariable[(char)']'] = new PathAttribute((char)']', 93, new byte[] { 1, 2, 2, 2, 1, 1, 2, 1, 1, 1 });

            this.firstVariable[(char)'^'] = new PathAttribute((char)'^', 94, new byte[] { 1, 1, 2, 1, 1, 2, 2, 1, 1, 2 });

            this.firstVariable[(char)'_'] = new PathAttribute((char)'_', 95, new byte[] { 1, 2, 2, 1, 1, 2, 2, 1, 1, 1 });

            this.firstVariable[(char)'`'] = new PathAttribute((char)'`', 96, new byte[] { 1, 1, 2, 2, 1, 2, 2, 1, 1, 1 });

            this.firstVariable[(char)'a'] = new PathAttribute((char)'a', 97, new byte[] { 1, 1, 2, 1, 1, 1, 2, 2, 1, 2 });

            this.firstVariable[(char)'b'] = new PathAttribute((char)'b', 98, new byte[] { 1, 2, 2, 1, 1, 1, 2, 2, 1, 1 });

            this.firstVariable[(char)'c'] = new PathAttribute((char)'c', 99, new byte[] { 1, 1, 2, 2, 1, 1, 2, 2, 1, 1 });

            // The start pattern has four elements and the stop pattern below has three, unlike the
            // ten of each data entry, and both pass 0 as the second argument.
            this.firstVariable[(char)254] = new PathAttribute((char)254, 0, new byte[] { 1, 1, 1, 1 });

            this.firstVariable[(char)255] = new PathAttribute((char)255, 0, new byte[] { 2, 1, 1 });
        }

        /// <summary>
        /// The start and stop characters are added outside GetDataToEncode because their codes 254
        /// and 255 are not digits and could not go through the pairing and int.Parse steps.
        /// </summary>
        protected override string GetBarcodeSymbols()
        {
            // A start or stop symbol of (char)0, or showStartStopCharacters set to false, yields
            // an empty string, so the packed data is then emitted with no guard characters.
            string startSymbolString = this.startSymbol != (char)0 && this.showStartStopCharacters ? new string(this.startSymbol, 1) : "";
            string stopSymbolString = this.stopSymbol != (char)0 && this.showStartStopCharacters ? new string(this.stopSymbol, 1) : "";

            char[] checkSumChars = null;
            string checkSumString = "";
            // A null return means no checksum is added; any characters it does return must be
            // digits, because they go through the same pairing and int.Parse as the data.
            checkSumChars = GetCheckSumSymbols();
            if (checkSumChars != null)
            {
                for (int i = 0; i < checkSumChars.Length; i++)
                {
                    checkSumString += checkSumChars[i];
                }
            }

            // The checksum is joined to the data before pairing, so it changes the digit count and
            // therefore the padding. For example, data "1234" with a check digit "5" becomes
            // "12345". That is padded to "012345" and packed as (char)1, (char)23 and (char)45,
            // the last being the '-' key.
            string result = startSymbolString + GetDataToEncode(this.data + checkSumString) + stopSymbolString;

            return result;
        }

        /// <summary>
        /// Packs two digits into one character whose code is their value, 0 to 99, so the output is
        /// half the length of the padded input. An empty string returns an empty string, and a null
        /// argument throws at the Length check.
        /// </summary>
        protected override string GetDataToEncode(string originalData)
        {
            StringBuilder builder = new StringBuilder();

            //full byte is required to destinguish number set

            //fill empty character at the beginning

            string d = originalData;

            // An odd digit count gets one leading '0' so that every digit belongs to a pair;
            // prefixing rather than suffixing keeps the number's value, so "123" becomes "0123"
            // and packs to (char)1 and (char)23.
            if (d.Length % 2 == 1)
            {
                d = "0" + d;
            }

            // Steps two digits at a time; after padding the length is even, so Substring(i, 2)
            // never runs past the end.
            for (int i = 0; i < d.Length; i += 2)
            {
                string byteCharString = d.Substring(i, 2);

                // Two digits parse to 0 to 99, and the cast turns that number directly into the
                // table key: "07" becomes (char)7, not the character '7'.
                char chrByte = (char)int.Parse(byteCharString);

                builder.Append(chrByte);
            }

            // The result can contain control characters such as (char)0, so it is meaningful only
            // as a sequence of table keys, not as readable text.
            return builder.ToString();
        }

        #endregion Overrides  
    }
}
