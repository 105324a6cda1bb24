/*
 * Extends Code 93 so that any of the 128 characters from \0 to \x7F can be encoded, by rewriting
 * each input character as one or two base-set symbols. Initialize runs the base setup first, then
 * widens allowedSymbols and fills queryList. GetDataToEncode later walks the input and expands
 * every character through queryList, so Initialize must have run before any data is encoded. The
 * expanded string is returned in place of the raw input, which means its length can differ from
 * the text the caller supplied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MivaFen.Win;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents the code 93 extended barcode.
    /// </summary>
    public class PdfCode93ExtendedBarcode : PdfCode93Barcode
    {
        /// <summary>
        /// The query list
        /// </summary>
        private Dictionary<char, char[]> queryList;

        /// <summary>
        /// Creates a new PdfCode93ExtendedBarcode instance with empty data
        /// </summary>
        public PdfCode93ExtendedBarcode()
            : base()
        {
        }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="data">Barcode data</param>
        public PdfCode93ExtendedBarcode(string data)
            : base(data)
        {
        }

        /// <summary>
        /// Initializes barcode properties
        /// </summary>
        protected override void Initialize()
        {
            // Base setup runs first so that the assignments below override whatever it set for
            // allowedSymbols.
            base.Initialize();

            // Widens the accepted characters to control characters, punctuation and lower case.
            // The keys of queryList must cover every character accepted here, because
            // GetDataToEncode looks each input character up there with no fallback.
            this.allowedSymbols = "\0\a\b\t\n\v\f\r\x0001\x0002\x0003\x0004\x0005\x0006\x0007\b\t\n\v\f\r\x0010\x0011\x0012\x0013\x0014\x0015\x0016\x0017\x0018\x0019\x001a\x001b\x001c\x001d\x001e\x001f !\"#$%&'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_`abcdefghijklmnopqrstuvwxyz{|}~\x007f";

            // Rebuilt on each Initialize call. Each key is one input character and each value is
            // the sequence of symbols that replaces it: one symbol when the character maps to
            // itself, two otherwise.
            queryList = new Dictionary<char, char[]>();
            queryList.Add('\0', new char[] { 'ü', 'U' });
            queryList.Add('\u0001', new char[] { 'û', 'A' });
            queryList.Add('\u0002', new char[] { 'û', 'B' });
            queryList.Add('\u0003', new char[] { 'û', 'C' });
            queryList.Add('\u0004', new char[] { 'û', 'D' });
            queryList.Add('\u0005', new char[] { 'û', 'E' });
            queryList.Add('\u0006', new char[] { 'û', 'F' });
            queryList.Add('\a', new char[] { 'û', 'G' });
            queryList.Add('\b', new char[] { 'û', 'H' });
            queryList.Add('\t', new char[] { 'û', 'I' });
            queryList.Add('\n', new char[] { 'û', 'J' });
            queryList.Add('\v', new char[] { 'û', 'K' });
            queryList.Add('\f', new char[] { 'û', 'L' });
            queryList.Add('\r', new char[] { 'û', 'M' });
            queryList.Add('\u000E', new char[] { 'û', 'N' });
            queryList.Add('\u000F', new char[] { 'û', 'O' });
            queryList.Add('\u0010', new char[] { 'û', 'P' });
            queryList.Add('\u0011', new char[] { 'û', 'Q' });
            queryList.Add('\u0012', new char[] { 'û', 'R' });
            queryList.Add('\u0013', new char[] { 'û', 'S' });
            queryList.Add('\u0014', new char[] { 'û', 'T' });
            queryList.Add('\u0015', new char[] { 'û', 'U' });
            queryList.Add('\u0016', new char[] { 'û', 'V' });
            queryList.Add('\u0017', new char[] { 'û', 'W' });
            queryList.Add('\u0018', new char[] { 'û', 'X' });
            queryList.Add('\u0019', new char[] { 'û', 'Y' });
            queryList.Add('\u001A', new char[] { 'û', 'Z' });
            queryList.Add('\u001B', new char[] { 'ü', 'A' });
            queryList.Add('\u001C', new char[] { 'ü', 'B' });
            queryList.Add('\u001D', new char[] { 'ü', 'C' });
            queryList.Add('\u001E', new char[] { 'ü', 'D' });
            queryList.Add('\u001F', new char[] { 'ü', 'E' });
            // Space maps to itself as a single symbol, as do the digits and capital letters
            // further down.
            queryList.Add(' ', new char[] { ' ' });
            queryList.Add('!', new char[] { 'ý', 'A' });
            queryList.Add('\"', new char[] { 'ý', 'B' });
            queryList.Add('#', new char[] { 'ý', 'C' });
            queryList.Add('$', new char[] { 'ý', 'D' });
            queryList.Add('%', new char[] { 'ý', 'E' });
            queryList.Add('&', new char[] { 'ý', 'F' });
            queryList.Add('\'', new char[] { 'ý', 'G' });
            queryList.Add('(', new char[] { 'ý', 'H' });
            queryList.Add(')', new char[] { 'ý', 'I' });
            queryList.Add('*', new char[] { 'ý', 'J' });
            queryList.Add('+', new char[] { 'ý', 'K' });
            queryList.Add(',', new char[] { 'ý', 'L' });
            queryList.Add('-', new char[] { 'ý', 'M' });
            queryList.Add('.', new char[] { 'ý', 'N' });
            queryList.Add('/', new char[] { 'ý', 'O' });
            queryList.Add('0', new char[] { '0' });
            queryList.Add('1', new char[] { '1' });
            queryList.Add('2', new char[] { '2' });
            queryList.Add('3', new char[] { '3' });
            queryList.Add('4', new char[] { '4' });
            queryList.Add('5', new char[] { '5' });
            queryList.Add('6', new char[] { '6' });
            queryList.Add('7', new char[] { '7' });
            queryList.Add('8', new char[] { '8' });
            queryList.Add('9', new char[] { '9' });
            // ':' does not continue the ý run used for '!' to '/'. It takes ý Z instead of the
            // next letter in that sequence.
            queryList.Add(':', new char[] { 'ý', 'Z' });
            queryList.Add(';', new char[] { 'ü', 'F' });
            queryList.Add('<', new char[] { 'ü', 'G' });
            queryList.Add('=', new char[] { 'ü', 'H' });
            queryList.Add('>', new char[] { 'ü', 'I' });
            queryList.Add('?', new char[] { 'ü', 'J' });
            queryList.Add('@', new char[] { 'ü', 'V' });
            queryList.Add('A', new char[] { 'A' });
            queryList.Add('B', new char[] { 'B' });
            queryList.Add('C', new char[] { 'C' });
            queryList.Add('D', new char[] { 'D' });
            queryList.Add('E', new char[] { 'E' });
            queryList.Add('F', new char[] { 'F' });
            queryList.Add('G', new char[] { 'G' });
            queryList.Add('H', new char[] { 'H' });
            queryList.Add('I', new char[] { 'I' });
            queryList.Add('J', new char[] { 'J' });
            queryList.Add('K', new char[] { 'K' });
            queryList.Add('L', new char[] { 'L' });
            queryList.Add('M', new char[] { 'M' });
            queryList.Add('N', new char[] { 'N' });
            queryList.Add('O', new char[] { 'O' });
            queryList.Add('P', new char[] { 'P' });
            queryList.Add('Q', new char[] { 'Q' });
            queryList.Add('R', new char[] { 'R' });
            queryList.Add('S', new char[] { 'S' });
            queryList.Add('T', new char[] { 'T' });
            queryList.Add('U', new char[] { 'U' });
            queryList.Add('V', new char[] { 'V' });
            queryList.Add('W', new char[] { 'W' });
            queryList.Add('X', new char[] { 'X' });
            queryList.Add('Y', new char[] { 'Y' });
            queryList.Add('Z', new char[] { 'Z' });
            queryList.Add('[', new char[] { 'ü', 'K' });
            queryList.Add('\\', new char[] { 'ü', 'L' });
            queryList.Add(']', new char[] { 'ü', 'M' });
            queryList.Add('^', new char[] { 'ü', 'N' });
            queryList.Add('_', new char[] { 'ü', 'O' });
            queryList.Add('`', new char[] { 'ü', 'W' });
            // Lower-case letters reuse their upper-case letter behind the þ prefix, so 'a' becomes
            // þ A and 'z' becomes þ Z.
            queryList.Add('a', new char[] { 'þ', 'A' });
            queryList.Add('b', new char[] { 'þ', 'B' });
            queryList.Add('c', new char[] { 'þ', 'C' });
            queryList.Add('d', new char[] { 'þ', 'D' });
            queryList.Add('e', new char[] { 'þ', 'E' });
            queryList.Add('f', new char[] { 'þ', 'F' });
            queryList.Add('g', new char[] { 'þ', 'G' });
            queryList.Add('h', new char[] { 'þ', 'H' });
            queryList.Add('i', new char[] { 'þ', 'I' });
            queryList.Add('j', new char[] { 'þ', 'J' });
            queryList.Add('k', new char[] { 'þ', 'K' });
            queryList.Add('l', new char[] { 'þ', 'L' });
            queryList.Add('m', new char[] { 'þ', 'M' });
            queryList.Add('n', new char[] { 'þ', 'N' });
            queryList.Add('o', new char[] { 'þ', 'O' });
            queryList.Add('p', new char[] { 'þ', 'P' });
            queryList.Add('q', new char[] { 'þ', 'Q' });
            queryList.Add('r', new char[] { 'þ', 'R' });
            queryList.Add('s', new char[] { 'þ', 'S' });
            queryList.Add('t', new char[] { 'þ', 'T' });
            queryList.Add('u', new char[] { 'þ', 'U' });
            queryList.Add('v', new char[] { 'þ', 'V' });
            queryList.Add('w', new char[] { 'þ', 'W' });
            queryList.Add('x', new char[] { 'þ', 'X' });
            queryList.Add('y', new char[] { 'þ', 'Y' });
            queryList.Add('z', new char[] { 'þ', 'Z' });
            queryList.Add('{', new char[] { 'ü', 'P' });
            queryList.Add('|', new char[] { 'ü', 'Q' });
            queryList.Add('}', new char[] { 'ü', 'R' });
            queryList.Add('~', new char[] { 'ü', 'S' });
            queryList.Add('\u007F', new char[] { 'ü', 'T' });
        }

        /// <summary>
        /// Gets the data string encoded in barcodes
        /// </summary>
        /// <param name="originalData">String which is an arugument of Encode method</param>
        /// <returns>String encoded in barcodes</returns>
        protected override string GetDataToEncode(string originalData)
        {
            // Collects the expanded symbols. An empty input leaves the builder empty, and the
            // method returns "".
            var result = new StringBuilder();

            for (int i = 0; i < originalData.Length; ++i)
            {
                // Dictionary indexer lookup. A character with no entry, such as any character
                // above \x7F, makes it throw KeyNotFoundException instead of being skipped.
                var symbol = queryList[originalData[i]];

                if (symbol != null)
                {
                    for (int j = 0; j < symbol.Length; ++j)
                    {
                        // Appends the mapped symbols in order. For example, "ab1" expands to þ A þ
                        // B 1, which is five symbols from three characters.
                        result.Append(symbol[j]);
                    }
                }
            }

            // The result is at least as long as the input and at most twice as long, which happens
            // when every character takes a prefix.
            return result.ToString();
        }
    }
}
