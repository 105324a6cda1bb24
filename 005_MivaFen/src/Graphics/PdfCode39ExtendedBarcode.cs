/*
 * Encodes full 7-bit ASCII text as Code 39 by rewriting each input character into one or two
 * characters that plain Code 39 can draw, and leaves the drawing to the base class. Initialize
 * runs the base setup first, then replaces the allowed symbol set and fills a 128-entry table
 * keyed by character codes 0x00 through 0x7F. GetDataToEncode walks the input through that table,
 * so the table must exist before any data is converted. A character above 0x7F has no entry, and
 * looking it up throws.
 */
using System.Collections.Generic;
using System.Text;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Adds no drawing logic of its own; it overrides only the setup step and the data translation
    /// step of the Code 39 base.
    /// </summary>
    public class PdfCode39ExtendedBarcode : PdfCode39Barcode
    {
        /// <summary>
        /// Maps an input character to the base Code 39 characters that stand for it. A
        /// one-character value is drawn as is, and a two-character value is one of the prefixes
        /// '$', '%', '/' or '+' followed by a letter. It is filled in Initialize and read in
        /// GetDataToEncode.
        /// </summary>
        private Dictionary<char, char[]> firstHandler;

        public PdfCode39ExtendedBarcode()
        {

        }

        /// <summary>
        /// Hands data to the base constructor unchanged; the translation into base symbols happens
        /// later in GetDataToEncode, not here.
        /// </summary>
        public PdfCode39ExtendedBarcode(string data)
            : base(data)
        {

        }

        protected override void Initialize()
        {
            // Base setup runs first so that the next assignment overwrites the allowed set chosen
            // by the base, instead of being overwritten by it.
            base.Initialize();
            allowedSymbols = SelectionResolver.NavigateProcess(30405);
            // A new dictionary is made on every call, so running Initialize again rebuilds the
            // table rather than adding to the old one.
            firstHandler = new Dictionary<char, char[]>();

            // http://www.barcodeisland.com/code_39.phtml
            firstHandler[((char)0x00)] = new char[] { '%', 'U' };
            // Codes 0x01 through 0x1A map in order to '$' followed by 'A' through 'Z', while 0x00
            // alone uses '%U'.
            firstHandler[((char)0x01)] = new char[] { '$', 'A' };
            firstHandler[((char)0x02)] = new char[] { '$', 'B' };
            firstHandler[((char)0x03)] = new char[] { '$', 'C' };
            firstHandler[((char)0x04)] = new char[] { '$', 'D' };
            firstHandler[((char)0x05)] = new char[] { '$', 'E' };
            firstHandler[((char)0x06)] = new char[] { '$', 'F' };
            firstHandler[((char)0x07)] = new char[] { '$', 'G' };
            firstHandler[((char)0x08)] = new char[] { '$', 'H' };
            firstHandler[((char)0x09)] = new char[] { '$', 'I' };
            firstHandler[((char)0x0a)] = new char[] { '$', 'J' };
            firstHandler[((char)0x0b)] = new char[] { '$', 'K' };
            firstHandler[((char)0x0c)] = new char[] { '$', 'L' };
            firstHandler[((char)0x0d)] = new char[] { '$', 'M' };
            firstHandler[((char)0x0e)] = new char[] { '$', 'N' };
            firstHandler[((char)0x0f)] = new char[] { '$', 'O' };
            firstHandler[((char)0x10)] = new char[] { '$', 'P' };
            firstHandler[((char)0x11)] = new char[] { '$', 'Q' };
            firstHandler[((char)0x12)] = new char[] { '$', 'R' };
            firstHandler[((char)0x13)] = new char[] { '$', 'S' };
            firstHandler[((char)0x14)] = new char[] { '$', 'T' };
            firstHandler[((char)0x15)] = new char[] { '$', 'U' };
            firstHandler[((char)0x16)] = new char[] { '$', 'V' };
            firstHandler[((char)0x17)] = new char[] { '$', 'W' };
            firstHandler[((char)0x18)] = new char[] { '$', 'X' };
            firstHandler[((char)0x19)] = new char[] { '$', 'Y' };
            firstHandler[((char)0x1a)] = new char[] { '$', 'Z' };
            // Codes 0x1B to 0x1F take '%' with 'A' to 'E'. The same '%' run continues at 0x3B to
            // 0x3F with 'F' to 'J', at 0x5B to 0x5F with 'K' to 'O', and at 0x7B to 0x7F with 'P'
            // to 'T'.
            firstHandler[((char)0x1b)] = new char[] { '%', 'A' };
            firstHandler[((char)0x1c)] = new char[] { '%', 'B' };
            firstHandler[((char)0x1d)] = new char[] { '%', 'C' };
            firstHandler[((char)0x1e)] = new char[] { '%', 'D' };
            firstHandler[((char)0x1f)] = new char[] { '%', 'E' };
            // Space, the digits and the uppercase letters are the only codes whose value is a
            // single character, the character itself.
            firstHandler[((char)0x20)] = new char[] { ' ' };
            // Punctuation 0x21 to 0x2F uses '/' with 'A' to 'O' in order, and ':' at 0x3A
            // continues this run with '/Z'.
            firstHandler[((char)0x21)] = new char[] { '/', 'A' };
            firstHandler[((char)0x22)] = new char[] { '/', 'B' };
            firstHandler[((char)0x23)] = new char[] { '/', 'C' };
            firstHandler[((char)0x24)] = new char[] { '/', 'D' };
            firstHandler[((char)0x25)] = new char[] { '/', 'E' };
            firstHandler[((char)0x26)] = new char[] { '/', 'F' };
            firstHandler[((char)0x27)] = new char[] { '/', 'G' };
            firstHandler[((char)0x28)] = new char[] { '/', 'H' };
            firstHandler[((char)0x29)] = new char[] { '/', 'I' };
            firstHandler[((char)0x2a)] = new char[] { '/', 'J' };
            firstHandler[((char)0x2b)] = new char[] { '/', 'K' };
            firstHandler[((char)0x2c)] = new char[] { '/', 'L' };
            firstHandler[((char)0x2d)] = new char[] { '/', 'M' };
            firstHandler[((char)0x2e)] = new char[] { '/', 'N' };
            firstHandler[((char)0x2f)] = new char[] { '/', 'O' };
            firstHandler[((char)0x30)] = new char[] { '0' };
            firstHandler[((char)0x31)] = new char[] { '1' };
            firstHandler[((char)0x32)] = new char[] { '2' };
            firstHandler[((char)0x33)] = new char[] { '3' };
            firstHandler[((char)0x34)] = new char[] { '4' };
            firstHandler[((char)0x35)] = new char[] { '5' };
            firstHandler[((char)0x36)] = new char[] { '6' };
            firstHandler[((char)0x37)] = new char[] { '7' };
            firstHandler[((char)0x38)] = new char[] { '8' };
            firstHandler[((char)0x39)] = new char[] { '9' };
            firstHandler[((char)0x3a)] = new char[] { '/', 'Z' };
            firstHandler[((char)0x3b)] = new char[] { '%', 'F' };
            firstHandler[((char)0x3c)] = new char[] { '%', 'G' };
            firstHandler[((char)0x3d)] = new char[] { '%', 'H' };
            firstHandler[((char)0x3e)] = new char[] { '%', 'I' };
            firstHandler[((char)0x3f)] = new char[] { '%', 'J' };

            // '@' and '`' use '%V' and '%W', which sit outside the ordered '%' runs.
            firstHandler[((char)0x40)] = new char[] { '%', 'V' };
            firstHandler[((char)0x41)] = new char[] { 'A' };
            firstHandler[((char)0x42)] = new char[] { 'B' };
            firstHandler[((char)0x43)] = new char[] { 'C' };
            firstHandler[((char)0x44)] = new char[] { 'D' };
            firstHandler[((char)0x45)] = new char[] { 'E' };
            firstHandler[((char)0x46)] = new char[] { 'F' };
            firstHandler[((char)0x47)] = new char[] { 'G' };
            firstHandler[((char)0x48)] = new char[] { 'H' };
            firstHandler[((char)0x49)] = new char[] { 'I' };
            firstHandler[((char)0x4a)] = new char[] { 'J' };
            firstHandler[((char)0x4b)] = new char[] { 'K' };
            firstHandler[((char)0x4c)] = new char[] { 'L' };
            firstHandler[((char)0x4d)] = new char[] { 'M' };
            firstHandler[((char)0x4e)] = new char[] { 'N' };
            firstHandler[((char)0x4f)] = new char[] { 'O' };
            firstHandler[((char)0x50)] = new char[] { 'P' };
            firstHandler[((char)0x51)] = new char[] { 'Q' };
            firstHandler[((char)0x52)] = new char[] { 'R' };
            firstHandler[((char)0x53)] = new char[] { 'S' };
            firstHandler[((char)0x54)] = new char[] { 'T' };
            firstHandler[((char)0x55)] = new char[] { 'U' };
            firstHandler[((char)0x56)] = new char[] { 'V' };
            firstHandler[((char)0x57)] = new char[] { 'W' };
            firstHandler[((char)0x58)] = new char[] { 'X' };
            firstHandler[((char)0x59)] = new char[] { 'Y' };
            firstHandler[((char)0x5a)] = new char[] { 'Z' };
            firstHandler[((char)0x5b)] = new char[] { '%', 'K' };
            firstHandler[((char)0x5c)] = new char[] { '%', 'L' };
            firstHandler[((char)0x5d)] = new char[] { '%', 'M' };
            firstHandler[((char)0x5e)] = new char[] { '%', 'N' };
            firstHandler[((char)0x5f)] = new char[] { '%', 'O' };
            firstHandler[((char)0x60)] = new char[] { '%', 'W' };
            // Lowercase letters take '+' followed by the matching uppercase letter, so 'a' (0x61)
            // becomes "+A".
            firstHandler[((char)0x61)] = new char[] { '+', 'A' };
            firstHandler[((char)0x62)] = new char[] { '+', 'B' };
            firstHandler[((char)0x63)] = new char[] { '+', 'C' };
            firstHandler[((char)0x64)] = new char[] { '+', 'D' };
            firstHandler[((char)0x65)] = new char[] { '+', 'E' };
            firstHandler[((char)0x66)] = new char[] { '+', 'F' };
            firstHandler[((char)0x67)] = new char[] { '+', 'G' };
            firstHandler[((char)0x68)] = new char[] { '+', 'H' };
            firstHandler[((char)0x69)] = new char[] { '+', 'I' };
            firstHandler[((char)0x6a)] = new char[] { '+', 'J' };
            firstHandler[((char)0x6b)] = new char[] { '+', 'K' };
            firstHandler[((char)0x6c)] = new char[] { '+', 'L' };
            firstHandler[((char)0x6d)] = new char[] { '+', 'M' };
            firstHandler[((char)0x6e)] = new char[] { '+', 'N' };
            firstHandler[((char)0x6f)] = new char[] { '+', 'O' };
            firstHandler[((char)0x70)] = new char[] { '+', 'P' };
            firstHandler[((char)0x71)] = new char[] { '+', 'Q' };
            firstHandler[((char)0x72)] = new char[] { '+', 'R' };
            firstHandler[((char)0x73)] = new char[] { '+', 'S' };
            firstHandler[((char)0x74)] = new char[] { '+', 'T' };
            firstHandler[((char)0x75)] = new char[] { '+', 'U' };
            firstHandler[((char)0x76)] = new char[] { '+', 'V' };
            firstHandler[((char)0x77)] = new char[] { '+', 'W' };
            firstHandler[((char)0x78)] = new char[] { '+', 'X' };
            firstHandler[((char)0x79)] = new char[] { '+', 'Y' };
            firstHandler[((char)0x7a)] = new char[] { '+', 'Z' };
            firstHandler[((char)0x7b)] = new char[] { '%', 'P' };
            firstHandler[((char)0x7c)] = new char[] { '%', 'Q' };
            firstHandler[((char)0x7d)] = new char[] { '%', 'R' };
            firstHandler[((char)0x7e)] = new char[] { '%', 'S' };
            firstHandler[((char)0x7f)] = new char[] { '%', 'T' };
        }

        /// <summary>
        /// Returns only the translated string and adds no start, stop or check characters. An empty
        /// input yields an empty string. A null input throws when Length is read. A character above
        /// 0x7F throws KeyNotFoundException from the dictionary indexer.
        /// </summary>
        protected override string GetDataToEncode(string originalData)
        {
            // Output keeps input order, and each input character adds one or two output
            // characters, so n input characters give between n and 2n output characters.
            StringBuilder builder = new StringBuilder();

            int dataIndex = 0;
            while (dataIndex < originalData.Length)
            {
                char symbol = originalData[dataIndex];
                // Example: for input "Ab" the lookups give {'A'} and then {'+', 'B'}, so the
                // result is "A+B".
                char[] newSymbols = firstHandler[symbol];
                if (newSymbols != null)
                    for (int index = 0; index < newSymbols.Length; index++)
                        builder.Append(newSymbols[index]);
                dataIndex++;
            }

            return builder.ToString();
        }
    }
}
