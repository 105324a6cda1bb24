/*
 * Extends the Code-39 barcode so that any character from 0 to 127 can be encoded. GetDataToEncode
 * rewrites each input character as one or two characters from the basic Code-39 set. Initialize
 * builds a 128-entry table from character to replacement sequence, and GetDataToEncode walks the
 * input and joins those sequences, so the table must exist before any data is transformed. Digits,
 * capital letters and space stand for themselves. Every other character becomes a shift character
 * ('$', '%', '/' or '+') followed by a capital letter.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen;
using MivaFen.Xamarin.Mac;


namespace MivaFen.Graphics
{
    /// <summary>
    /// Provides functionality to draw Code-39 extended barcodes.
    /// </summary>
    public class PdfCode39ExtendedBarcode : PdfCode39Barcode
    {
        /// <summary>
        /// Maps each character code from 0 to 127 to the Code-39 characters that replace it. It is
        /// null until Initialize runs and holds no key above 127.
        /// </summary>
        private Dictionary<char, char[]> messagePosition;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCode39ExtendedBarcode"/> class.
        /// </summary>
        public PdfCode39ExtendedBarcode()
        {
        }

        /// <summary>
        /// Performs initialization of <see cref="PdfCode39ExtendedBarcode"/> instance.
        /// </summary>
        /// <param name="data">Data to encode.</param>
        public PdfCode39ExtendedBarcode(string data)
            : base(data)
        {
        }

        /// <summary>
        /// Runs the base setup first, then narrows the allowed symbol set and fills the replacement
        /// table that GetDataToEncode reads.
        /// </summary>
        protected override void Initialize()
        {
            // Called before the assignments below so that they have the final say over
            // allowedSymbols.
            base.Initialize();

            // Replaces whatever allowedSymbols the base call set, using the value returned by
            // FileCollection.DetachQueue for a fixed argument.
            this.allowedSymbols = FileCollection.DetachQueue(30405);
            // A fresh dictionary on every call, so calling Initialize again discards earlier
            // entries instead of merging with them.
            this.messagePosition = new Dictionary<char, char[]>();

            // Code 0 (NUL) becomes '%U'; it is not part of the '$' run that covers 1 to 26.
            this.messagePosition[Convert.ToChar(0)] = new char[2] { '%', 'U' };
            // Codes 1 to 26 take '$' followed by the letter at the same position in the alphabet:
            // 1 gives '$A', 10 (line feed) gives '$J' and 26 gives '$Z'.
            this.messagePosition[Convert.ToChar(1)] = new char[2] { '$', 'A' };
            this.messagePosition[Convert.ToChar(2)] = new char[2] { '$', 'B' };
            this.messagePosition[Convert.ToChar(3)] = new char[2] { '$', 'C' };
            this.messagePosition[Convert.ToChar(4)] = new char[2] { '$', 'D' };
            this.messagePosition[Convert.ToChar(5)] = new char[2] { '$', 'E' };
            this.messagePosition[Convert.ToChar(6)] = new char[2] { '$', 'F' };
            this.messagePosition[Convert.ToChar(7)] = new char[2] { '$', 'G' };
            this.messagePosition[Convert.ToChar(8)] = new char[2] { '$', 'H' };
            this.messagePosition[Convert.ToChar(9)] = new char[2] { '$', 'I' };
            this.messagePosition[Convert.ToChar(10)] = new char[2] { '$', 'J' };
            this.messagePosition[Convert.ToChar(11)] = new char[2] { '$', 'K' };
            this.messagePosition[Convert.ToChar(12)] = new char[2] { '$', 'L' };
            this.messagePosition[Convert.ToChar(13)] = new char[2] { '$', 'M' };
            this.messagePosition[Convert.ToChar(14)] = new char[2] { '$', 'N' };
            this.messagePosition[Convert.ToChar(15)] = new char[2] { '$', 'O' };
            this.messagePosition[Convert.ToChar(16)] = new char[2] { '$', 'P' };
            this.messagePosition[Convert.ToChar(17)] = new char[2] { '$', 'Q' };
            this.messagePosition[Convert.ToChar(18)] = new char[2] { '$', 'R' };
            this.messagePosition[Convert.ToChar(19)] = new char[2] { '$', 'S' };
            this.messagePosition[Convert.ToChar(20)] = new char[2] { '$', 'T' };
            this.messagePosition[Convert.ToChar(21)] = new char[2] { '$', 'U' };
            this.messagePosition[Convert.ToChar(22)] = new char[2] { '$', 'V' };
            this.messagePosition[Convert.ToChar(23)] = new char[2] { '$', 'W' };
            this.messagePosition[Convert.ToChar(24)] = new char[2] { '$', 'X' };
            this.messagePosition[Convert.ToChar(25)] = new char[2] { '$', 'Y' };
            this.messagePosition[Convert.ToChar(26)] = new char[2] { '$', 'Z' };
            // Codes 27 to 31 continue with '%A' to '%E'. The '%' group picks up again at 59, 64,
            // 91, 96 and 123, so its letters are spread over several blocks.
            this.messagePosition[Convert.ToChar(27)] = new char[2] { '%', 'A' };
            this.messagePosition[Convert.ToChar(28)] = new char[2] { '%', 'B' };
            this.messagePosition[Convert.ToChar(29)] = new char[2] { '%', 'C' };
            this.messagePosition[Convert.ToChar(30)] = new char[2] { '%', 'D' };
            this.messagePosition[Convert.ToChar(31)] = new char[2] { '%', 'E' };
            // Space (32) is already a basic Code-39 character, so it stays a single character.
            this.messagePosition[Convert.ToChar(32)] = new char[1] { ' ' };
            // Punctuation 33 to 47 ('!' to '/') maps in order to '/A' through '/O', so '/' itself
            // encodes as '/O'.
            this.messagePosition[Convert.ToChar(33)] = new char[2] { '/', 'A' };
            this.messagePosition[Convert.ToChar(34)] = new char[2] { '/', 'B' };
            this.messagePosition[Convert.ToChar(35)] = new char[2] { '/', 'C' };
            this.messagePosition[Convert.ToChar(36)] = new char[2] { '/', 'D' };
            this.messagePosition[Convert.ToChar(37)] = new char[2] { '/', 'E' };
            this.messagePosition[Convert.ToChar(38)] = new char[2] { '/', 'F' };
            this.messagePosition[Convert.ToChar(39)] = new char[2] { '/', 'G' };
            this.messagePosition[Convert.ToChar(40)] = new char[2] { '/', 'H' };
            this.messagePosition[Convert.ToChar(41)] = new char[2] { '/', 'I' };
            this.messagePosition[Convert.ToChar(42)] = new char[2] { '/', 'J' };
            this.messagePosition[Convert.ToChar(43)] = new char[2] { '/', 'K' };
            this.messagePosition[Convert.ToChar(44)] = new char[2] { '/', 'L' };
            this.messagePosition[Convert.ToChar(45)] = new char[2] { '/', 'M' };
            this.messagePosition[Convert.ToChar(46)] = new char[2] { '/', 'N' };
            this.messagePosition[Convert.ToChar(47)] = new char[2] { '/', 'O' };
            // Digits 48 to 57 map to themselves.
            this.messagePosition[Convert.ToChar(48)] = new char[1] { '0' };
            this.messagePosition[Convert.ToChar(49)] = new char[1] { '1' };
            this.messagePosition[Convert.ToChar(50)] = new char[1] { '2' };
            this.messagePosition[Convert.ToChar(51)] = new char[1] { '3' };
            this.messagePosition[Convert.ToChar(52)] = new char[1] { '4' };
            this.messagePosition[Convert.ToChar(53)] = new char[1] { '5' };
            this.messagePosition[Convert.ToChar(54)] = new char[1] { '6' };
            this.messagePosition[Convert.ToChar(55)] = new char[1] { '7' };
            this.messagePosition[Convert.ToChar(56)] = new char[1] { '8' };
            this.messagePosition[Convert.ToChar(57)] = new char[1] { '9' };
            // ':' (58) closes the '/' group with '/Z', and 59 to 63 (';' to '?') take '%F' to
            // '%J'.
            this.messagePosition[Convert.ToChar(58)] = new char[2] { '/', 'Z' };
            this.messagePosition[Convert.ToChar(59)] = new char[2] { '%', 'F' };
            this.messagePosition[Convert.ToChar(60)] = new char[2] { '%', 'G' };
            this.messagePosition[Convert.ToChar(61)] = new char[2] { '%', 'H' };
            this.messagePosition[Convert.ToChar(62)] = new char[2] { '%', 'I' };
            this.messagePosition[Convert.ToChar(63)] = new char[2] { '%', 'J' };
            // '@' (64) gives '%V', just before the capital letters.
            this.messagePosition[Convert.ToChar(64)] = new char[2] { '%', 'V' };
            // Capital letters 65 to 90 are basic characters and pass through unchanged.
            this.messagePosition[Convert.ToChar(65)] = new char[1] { 'A' };
            this.messagePosition[Convert.ToChar(66)] = new char[1] { 'B' };
            this.messagePosition[Convert.ToChar(67)] = new char[1] { 'C' };
            this.messagePosition[Convert.ToChar(68)] = new char[1] { 'D' };
            this.messagePosition[Convert.ToChar(69)] = new char[1] { 'E' };
            this.messagePosition[Convert.ToChar(70)] = new char[1] { 'F' };
            this.messagePosition[Convert.ToChar(71)] = new char[1] { 'G' };
            this.messagePosition[Convert.ToChar(72)] = new char[1] { 'H' };
            this.messagePosition[Convert.ToChar(73)] = new char[1] { 'I' };
            this.messagePosition[Convert.ToChar(74)] = new char[1] { 'J' };
            this.messagePosition[Convert.ToChar(75)] = new char[1] { 'K' };
            this.messagePosition[Convert.ToChar(76)] = new char[1] { 'L' };
            this.messagePosition[Convert.ToChar(77)] = new char[1] { 'M' };
            this.messagePosition[Convert.ToChar(78)] = new char[1] { 'N' };
            this.messagePosition[Convert.ToChar(79)] = new char[1] { 'O' };
            this.messagePosition[Convert.ToChar(80)] = new char[1] { 'P' };
            this.messagePosition[Convert.ToChar(81)] = new char[1] { 'Q' };
            this.messagePosition[Convert.ToChar(82)] = new char[1] { 'R' };
            this.messagePosition[Convert.ToChar(83)] = new char[1] { 'S' };
            this.messagePosition[Convert.ToChar(84)] = new char[1] { 'T' };
            this.messagePosition[Convert.ToChar(85)] = new char[1] { 'U' };
            this.messagePosition[Convert.ToChar(86)] = new char[1] { 'V' };
            this.messagePosition[Convert.ToChar(87)] = new char[1] { 'W' };
            this.messagePosition[Convert.ToChar(88)] = new char[1] { 'X' };
            this.messagePosition[Convert.ToChar(89)] = new char[1] { 'Y' };
            this.messagePosition[Convert.ToChar(90)] = new char[1] { 'Z' };
            // '[' to '_' (91 to 95) take '%K' to '%O', and the backtick (96) takes '%W'.
            this.messagePosition[Convert.ToChar(91)] = new char[2] { '%', 'K' };
            this.messagePosition[Convert.ToChar(92)] = new char[2] { '%', 'L' };
            this.messagePosition[Convert.ToChar(93)] = new char[2] { '%', 'M' };
            this.messagePosition[Convert.ToChar(94)] = new char[2] { '%', 'N' };
            this.messagePosition[Convert.ToChar(95)] = new char[2] { '%', 'O' };
            this.messagePosition[Convert.ToChar(96)] = new char[2] { '%', 'W' };
            // Lower-case letters 97 to 122 become '+' plus the matching capital: 'a' gives '+A'
            // and 'z' gives '+Z'.
            this.messagePosition[Convert.ToChar(97)] = new char[2] { '+', 'A' };
            this.messagePosition[Convert.ToChar(98)] = new char[2] { '+', 'B' };
            this.messagePosition[Convert.ToChar(99)] = new char[2] { '+', 'C' };
            this.messagePosition[Convert.ToChar(100)] = new char[2] { '+', 'D' };
            this.messagePosition[Convert.ToChar(101)] = new char[2] { '+', 'E' };
            this.messagePosition[Convert.ToChar(102)] = new char[2] { '+', 'F' };
            this.messagePosition[Convert.ToChar(103)] = new char[2] { '+', 'G' };
            this.messagePosition[Convert.ToChar(104)] = new char[2] { '+', 'H' };
            this.messagePosition[Convert.ToChar(105)] = new char[2] { '+', 'I' };
            this.messagePosition[Convert.ToChar(106)] = new char[2] { '+', 'J' };
            this.messagePosition[Convert.ToChar(107)] = new char[2] { '+', 'K' };
            this.messagePosition[Convert.ToChar(108)] = new char[2] { '+', 'L' };
            this.messagePosition[Convert.ToChar(109)] = new char[2] { '+', 'M' };
            this.messagePosition[Convert.ToChar(110)] = new char[2] { '+', 'N' };
            this.messagePosition[Convert.ToChar(111)] = new char[2] { '+', 'O' };
            this.messagePosition[Convert.ToChar(112)] = new char[2] { '+', 'P' };
            this.messagePosition[Convert.ToChar(113)] = new char[2] { '+', 'Q' };
            this.messagePosition[Convert.ToChar(114)] = new char[2] { '+', 'R' };
            this.messagePosition[Convert.ToChar(115)] = new char[2] { '+', 'S' };
            this.messagePosition[Convert.ToChar(116)] = new char[2] { '+', 'T' };
            this.messagePosition[Convert.ToChar(117)] = new char[2] { '+', 'U' };
            this.messagePosition[Convert.ToChar(118)] = new char[2] { '+', 'V' };
            this.messagePosition[Convert.ToChar(119)] = new char[2] { '+', 'W' };
            this.messagePosition[Convert.ToChar(120)] = new char[2] { '+', 'X' };
            this.messagePosition[Convert.ToChar(121)] = new char[2] { '+', 'Y' };
            this.messagePosition[Convert.ToChar(122)] = new char[2] { '+', 'Z' };
            // '{' to DEL (123 to 127) finish the table with '%P' to '%T'. These 128 entries are
            // the only keys the dictionary holds.
            this.messagePosition[Convert.ToChar(123)] = new char[2] { '%', 'P' };
            this.messagePosition[Convert.ToChar(124)] = new char[2] { '%', 'Q' };
            this.messagePosition[Convert.ToChar(125)] = new char[2] { '%', 'R' };
            this.messagePosition[Convert.ToChar(126)] = new char[2] { '%', 'S' };
            this.messagePosition[Convert.ToChar(127)] = new char[2] { '%', 'T' };
        }

        // add to data and swap special symbol for group of code 39 symbols
        protected override string GetDataToEncode(string originalData)
        {
            var stringBuilder = new StringBuilder();

            // Handles one input character at a time. An empty string yields an empty result, and a
            // null string throws when Length is read.
            for (int i = 0; i < originalData.Length; ++i)
            {
                // The Dictionary indexer throws KeyNotFoundException for any character above 127,
                // such as 'é' or '€', so such input stops the whole conversion.
                char[] messagePos = messagePosition[originalData[i]];

                if (messagePos != null)
                {
                    // Copies the one or two replacement characters in order. For "Ab1" the output
                    // is "A+B1", four characters from three.
                    for (int y = 0; y < messagePos.Length; ++y)
                    {
                        stringBuilder.Append(messagePos[y]);
                    }
                }
            }

            // The result is at most twice the input length, since each character expands to no
            // more than two.
            return stringBuilder.ToString();
        }

    }
}
