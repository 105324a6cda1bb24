/*
 * Encodes text for an extended Code 93 barcode by rewriting each input character into one or two
 * characters that the base PdfCode93Barcode can encode. Initialize first lets the base class set
 * up. It then replaces allowedSymbols and fills the parentKeywords table. GetDataToEncode later
 * walks the input through that table, so Initialize must have run before any data is encoded.
 * Letters A–Z, digits and space pass through as themselves. Control characters, punctuation and
 * lowercase letters become a marker character ('û', 'ü', 'ý' or 'þ') followed by an uppercase
 * letter.
 */
using System.Collections.Generic;

namespace MivaFen.Graphics
{
    public class PdfCode93ExtendedBarcode : PdfCode93Barcode
    {
        /// <summary>
        /// Maps each supported input character to the characters written in its place, and is read
        /// only by GetDataToEncode. Keys cover every char code from 0 through 127, one entry each,
        /// so anything above 127 has no entry.
        /// </summary>
        private Dictionary<char, char[]> parentKeywords;

        public PdfCode93ExtendedBarcode()
        {           
        }

        public PdfCode93ExtendedBarcode(string data)
            : base(data)
        {
        }

        protected override void Initialize()
        {
            // Calling the base first means the assignment below has the last word on
            // allowedSymbols.
            base.Initialize();

            allowedSymbols = "\\u0000\\u0001\\u0002\\u0003\\u0004\\u0005\\u0006\\u0007\\u0008\\u0009\\u000a\\u000b\\u000c\\u000d\\u000e\\u000f\\u0010\\u0011\\u0012\\u0013\\u0014\\u0015\\u0016\\u0017\\u0018\\u0019\\u001a\\u001b\\u001c\\u001d\\u001e\\u001f !\"#$%&'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\\\]^_`abcdefghijklmnopqrstuvwxyz{|}~\\u007f";
            // A fresh dictionary on each call, so a repeated Initialize rebuilds the table instead
            // of adding to an old one. The indexer assignments below would overwrite a repeated
            // key rather than throw.
            parentKeywords = new Dictionary<char, char[]>();
            // Code 0 uses 'ü' with 'U'. Codes 1 through 26 instead use 'û' with the letters A
            // through Z in order, so code 1 gives ûA and code 26 gives ûZ.
            parentKeywords[(char)0] = new[] { 'ü', 'U' };
            parentKeywords[(char)1] = new[] { 'û', 'A' };
            parentKeywords[(char)2] = new[] { 'û', 'B' };
            parentKeywords[(char)3] = new[] { 'û', 'C' };
            parentKeywords[(char)4] = new[] { 'û', 'D' };
            parentKeywords[(char)5] = new[] { 'û', 'E' };
            parentKeywords[(char)6] = new[] { 'û', 'F' };
            parentKeywords[(char)7] = new[] { 'û', 'G' };
            parentKeywords[(char)8] = new[] { 'û', 'H' };
            parentKeywords[(char)9] = new[] { 'û', 'I' };
            parentKeywords[(char)10] = new[] { 'û', 'J' };
            parentKeywords[(char)11] = new[] { 'û', 'K' };
            parentKeywords[(char)12] = new[] { 'û', 'L' };
            parentKeywords[(char)13] = new[] { 'û', 'M' };
            parentKeywords[(char)14] = new[] { 'û', 'N' };
            parentKeywords[(char)15] = new[] { 'û', 'O' };
            parentKeywords[(char)16] = new[] { 'û', 'P' };
            parentKeywords[(char)17] = new[] { 'û', 'Q' };
            parentKeywords[(char)18] = new[] { 'û', 'R' };
            parentKeywords[(char)19] = new[] { 'û', 'S' };
            parentKeywords[(char)20] = new[] { 'û', 'T' };
            parentKeywords[(char)21] = new[] { 'û', 'U' };
            parentKeywords[(char)22] = new[] { 'û', 'V' };
            parentKeywords[(char)23] = new[] { 'û', 'W' };
            parentKeywords[(char)24] = new[] { 'û', 'X' };
            parentKeywords[(char)25] = new[] { 'û', 'Y' };
            parentKeywords[(char)26] = new[] { 'û', 'Z' };
            // Codes 27 through 31 switch to 'ü' with the letters A to E.
            parentKeywords[(char)27] = new[] { 'ü', 'A' };
            parentKeywords[(char)28] = new[] { 'ü', 'B' };
            parentKeywords[(char)29] = new[] { 'ü', 'C' };
            parentKeywords[(char)30] = new[] { 'ü', 'D' };
            parentKeywords[(char)31] = new[] { 'ü', 'E' };
            // Space is written unchanged as a single character.
            parentKeywords[' '] = new[] { ' ' };
            // Punctuation from '!' to '/' uses 'ý' with A through O in order. ':' below also uses
            // 'ý', but with Z.
            parentKeywords['!'] = new[] { 'ý', 'A' };
            parentKeywords['"'] = new[] { 'ý', 'B' };
            parentKeywords['#'] = new[] { 'ý', 'C' };
            parentKeywords['$'] = new[] { 'ý', 'D' };
            parentKeywords['%'] = new[] { 'ý', 'E' };
            parentKeywords['&'] = new[] { 'ý', 'F' };
            parentKeywords['\''] = new[] { 'ý', 'G' };
            parentKeywords['('] = new[] { 'ý', 'H' };
            parentKeywords[')'] = new[] { 'ý', 'I' };
            parentKeywords['*'] = new[] { 'ý', 'J' };
            parentKeywords['+'] = new[] { 'ý', 'K' };
            parentKeywords[','] = new[] { 'ý', 'L' };
            parentKeywords['-'] = new[] { 'ý', 'M' };
            parentKeywords['.'] = new[] { 'ý', 'N' };
            parentKeywords['/'] = new[] { 'ý', 'O' };
            parentKeywords['0'] = new[] { '0' };
            parentKeywords['1'] = new[] { '1' };
            parentKeywords['2'] = new[] { '2' };
            parentKeywords['3'] = new[] { '3' };
            parentKeywords['4'] = new[] { '4' };
            parentKeywords['5'] = new[] { '5' };
            parentKeywords['6'] = new[] { '6' };
            parentKeywords['7'] = new[] { '7' };
            parentKeywords['8'] = new[] { '8' };
            parentKeywords['9'] = new[] { '9' };
            parentKeywords[':'] = new[] { 'ý', 'Z' };
            // ';' through '?' use 'ü' with F through J, continuing the run after code 31's üE,
            // while '@' jumps to üV.
            parentKeywords[';'] = new[] { 'ü', 'F' };
            parentKeywords['<'] = new[] { 'ü', 'G' };
            parentKeywords['='] = new[] { 'ü', 'H' };
            parentKeywords['>'] = new[] { 'ü', 'I' };
            parentKeywords['?'] = new[] { 'ü', 'J' };
            parentKeywords['@'] = new[] { 'ü', 'V' };
            parentKeywords['A'] = new[] { 'A' };
            parentKeywords['B'] = new[] { 'B' };
            parentKeywords['C'] = new[] { 'C' };
            parentKeywords['D'] = new[] { 'D' };
            parentKeywords['E'] = new[] { 'E' };
            parentKeywords['F'] = new[] { 'F' };
            parentKeywords['G'] = new[] { 'G' };
            parentKeywords['H'] = new[] { 'H' };
            parentKeywords['I'] = new[] { 'I' };
            parentKeywords['J'] = new[] { 'J' };
            parentKeywords['K'] = new[] { 'K' };
            parentKeywords['L'] = new[] { 'L' };
            parentKeywords['M'] = new[] { 'M' };
            parentKeywords['N'] = new[] { 'N' };
            parentKeywords['O'] = new[] { 'O' };
            parentKeywords['P'] = new[] { 'P' };
            parentKeywords['Q'] = new[] { 'Q' };
            parentKeywords['R'] = new[] { 'R' };
            parentKeywords['S'] = new[] { 'S' };
            parentKeywords['T'] = new[] { 'T' };
            parentKeywords['U'] = new[] { 'U' };
            parentKeywords['V'] = new[] { 'V' };
            parentKeywords['W'] = new[] { 'W' };
            parentKeywords['X'] = new[] { 'X' };
            parentKeywords['Y'] = new[] { 'Y' };
            parentKeywords['Z'] = new[] { 'Z' };
            // '[' through '_' continue the 'ü' run with K through O, and '`' takes üW.
            parentKeywords['['] = new[] { 'ü', 'K' };
            parentKeywords['\\'] = new[] { 'ü', 'L' };
            parentKeywords[']'] = new[] { 'ü', 'M' };
            parentKeywords['^'] = new[] { 'ü', 'N' };
            parentKeywords['_'] = new[] { 'ü', 'O' };
            parentKeywords['`'] = new[] { 'ü', 'W' };
            // Lowercase letters become 'þ' followed by the matching uppercase letter; for example,
            // 'q' gives þQ.
            parentKeywords['a'] = new[] { 'þ', 'A' };
            parentKeywords['b'] = new[] { 'þ', 'B' };
            parentKeywords['c'] = new[] { 'þ', 'C' };
            parentKeywords['d'] = new[] { 'þ', 'D' };
            parentKeywords['e'] = new[] { 'þ', 'E' };
            parentKeywords['f'] = new[] { 'þ', 'F' };
            parentKeywords['g'] = new[] { 'þ', 'G' };
            parentKeywords['h'] = new[] { 'þ', 'H' };
            parentKeywords['i'] = new[] { 'þ', 'I' };
            parentKeywords['j'] = new[] { 'þ', 'J' };
            parentKeywords['k'] = new[] { 'þ', 'K' };
            parentKeywords['l'] = new[] { 'þ', 'L' };
            parentKeywords['m'] = new[] { 'þ', 'M' };
            parentKeywords['n'] = new[] { 'þ', 'N' };
            parentKeywords['o'] = new[] { 'þ', 'O' };
            parentKeywords['p'] = new[] { 'þ', 'P' };
            parentKeywords['q'] = new[] { 'þ', 'Q' };
            parentKeywords['r'] = new[] { 'þ', 'R' };
            parentKeywords['s'] = new[] { 'þ', 'S' };
            parentKeywords['t'] = new[] { 'þ', 'T' };
            parentKeywords['u'] = new[] { 'þ', 'U' };
            parentKeywords['v'] = new[] { 'þ', 'V' };
            parentKeywords['w'] = new[] { 'þ', 'W' };
            parentKeywords['x'] = new[] { 'þ', 'X' };
            parentKeywords['y'] = new[] { 'þ', 'Y' };
            parentKeywords['z'] = new[] { 'þ', 'Z' };
            // '{' through '~' take üP through üS, and code 127 ends the run with üT.
            parentKeywords['{'] = new[] { 'ü', 'P' };
            parentKeywords['|'] = new[] { 'ü', 'Q' };
            parentKeywords['}'] = new[] { 'ü', 'R' };
            parentKeywords['~'] = new[] { 'ü', 'S' };
            parentKeywords[(char)127] = new[] { 'ü', 'T' };
        }

        /// <summary>
        /// Builds the string handed to the base encoder by joining each input character's table
        /// entry in input order. For "a!" the entries are þA and ýA, giving "þAýA", four characters
        /// from two. Empty input yields an empty string. A character outside the 0–127 keys makes
        /// the Dictionary indexer throw KeyNotFoundException instead of being skipped.
        /// </summary>
        protected override string GetDataToEncode(string originalData)
        {
            var sb = new System.Text.StringBuilder();
            char[] data;
            var i = 0;
            while (i < originalData.Length)
            {
                data = parentKeywords[originalData[i]];
                if (data != null)
                    for (var t = 0; t < data.Length; t++)
                        sb.Append(data[t]);
                i++;
            }

            return sb.ToString();
        }
    }
}
