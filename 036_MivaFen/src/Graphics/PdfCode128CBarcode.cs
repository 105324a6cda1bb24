using System;
using System.Collections.Generic;
using MivaFen.Win;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents the code 128C bar code.
    /// </summary>
    public class PdfCode128CBarcode : PdfCode128Barcode
    {
        /// <summary>
        /// Same character that Initialize keys with the value 101 in activeLock.
        /// </summary>
        internal const char userDataCollection = '\u00FA';//"\xFA";
        /// <summary>
        /// Same character that Initialize keys with the value 100 in activeLock.
        /// </summary>
        internal const char versionEnabled = '\u00FB';//"\xFB";
        
        /// <summary>
        /// Creates an instance of <see cref="PdfCode128CBarcode type."/> type class with empty string data.
        /// </summary>
        public PdfCode128CBarcode()
        {
        }

        /// <summary>
        /// Creates an instance of <see cref="PdfCode128CBarcode type."/> type class with the specified string data.
        /// </summary>
        /// <param name="data">The string data.</param>
        public PdfCode128CBarcode(string data)
            : base(data)
        {
        }

        /// <summary>
        /// Initializes.
        /// </summary>
        protected override void Initialize()
        {
            // The base runs first, so the assignments below replace any startSymbol,
            // allowedSymbols or activeLock entries it sets for the same keys.
            base.Initialize();

            // Its table entry, created below with the value 105, is also the entry
            // GetCheckSumSymbols starts its sum from.
            startSymbol = '\u00FE'; //"\xFE";

            // CODE128C must be coded to the byte pairs 00-99 decimal 
            allowedSymbols = "0123456789";

            // The keys for 0–99 have character codes equal to their values, so a parsed pair such
            // as "07" cast to (char)7 finds its own entry; each six-width pattern adds up to 11,
            // e.g. 2+1+2+2+2+2 = 11.
            activeLock['\u0000'] = new ComponentSet('\u0000', 0, new byte[] { 2, 1, 2, 2, 2, 2 });
            activeLock['\u0001'] = new ComponentSet('\u0001', 1, new byte[] { 2, 2, 2, 1, 2, 2 });
            activeLock['\u0002'] = new ComponentSet('\u0002', 2, new byte[] { 2, 2, 2, 2, 2, 1 });
            activeLock['\u0003'] = new ComponentSet('\u0003', 3, new byte[] { 1, 2, 1, 2, 2, 3 });
            activeLock['\u0004'] = new ComponentSet('\u0004', 4, new byte[] { 1, 2, 1, 3, 2, 2 });
            activeLock['\u0005'] = new ComponentSet('\u0005', 5, new byte[] { 1, 3, 1, 2, 2, 2 });
            activeLock['\u0006'] = new ComponentSet('\u0006', 6, new byte[] { 1, 2, 2, 2, 1, 3 });
            activeLock['\u0007'] = new ComponentSet('\u0007', 7, new byte[] { 1, 2, 2, 3, 1, 2 });
            activeLock['\b'] = new ComponentSet('\b', 8, new byte[] { 1, 3, 2, 2, 1, 2 });
            activeLock['\t'] = new ComponentSet('\t', 9, new byte[] { 2, 2, 1, 2, 1, 3 });
            activeLock['\n'] = new ComponentSet('\n', 10, new byte[] { 2, 2, 1, 3, 1, 2 });
            activeLock['\v'] = new ComponentSet('\v', 11, new byte[] { 2, 3, 1, 2, 1, 2 });
            activeLock['\f'] = new ComponentSet('\f', 12, new byte[] { 1, 1, 2, 2, 3, 2 });
            activeLock['\r'] = new ComponentSet('\r', 13, new byte[] { 1, 2, 2, 1, 3, 2 });
            activeLock['\u000E'] = new ComponentSet('\u000E', 14, new byte[] { 1, 2, 2, 2, 3, 1 });
            activeLock['\u000F'] = new ComponentSet('\u000F', 15, new byte[] { 1, 1, 3, 2, 2, 2 });
            activeLock['\u0010'] = new ComponentSet('\u0010', 16, new byte[] { 1, 2, 3, 1, 2, 2 });
            activeLock['\u0011'] = new ComponentSet('\u0011', 17, new byte[] { 1, 2, 3, 2, 2, 1 });
            activeLock['\u0012'] = new ComponentSet('\u0012', 18, new byte[] { 2, 2, 3, 2, 1, 1 });
            activeLock['\u0013'] = new ComponentSet('\u0013', 19, new byte[] { 2, 2, 1, 1, 3, 2 });
            activeLock['\u0014'] = new ComponentSet('\u0014', 20, new byte[] { 2, 2, 1, 2, 3, 1 });
            activeLock['\u0015'] = new ComponentSet('\u0015', 21, new byte[] { 2, 1, 3, 2, 1, 2 });
            activeLock['\u0016'] = new ComponentSet('\u0016', 22, new byte[] { 2, 2, 3, 1, 1, 2 });
            activeLock['\u0017'] = new ComponentSet('\u0017', 23, new byte[] { 3, 1, 2, 1, 3, 1 });
            activeLock['\u0018'] = new ComponentSet('\u0018', 24, new byte[] { 3, 1, 1, 2, 2, 2 });
            activeLock['\u0019'] = new ComponentSet('\u0019', 25, new byte[] { 3, 2, 1, 1, 2, 2 });
            activeLock['\u001A'] = new ComponentSet('\u001A', 26, new byte[] { 3, 2, 1, 2, 2, 1 });
            activeLock['\u001B'] = new ComponentSet('\u001B', 27, new byte[] { 3, 1, 2, 2, 1, 2 });
            activeLock['\u001C'] = new ComponentSet('\u001C', 28, new byte[] { 3, 2, 2, 1, 1, 2 });
            activeLock['\u001D'] = new ComponentSet('\u001D', 29, new byte[] { 3, 2, 2, 2, 1, 1 });
            activeLock['\u001E'] = new ComponentSet('\u001E', 30, new byte[] { 2, 1, 2, 1, 2, 3 });
            activeLock['\u001F'] = new ComponentSet('\u001F', 31, new byte[] { 2, 1, 2, 3, 2, 1 });
            activeLock[' '] = new ComponentSet(' ', 32, new byte[] { 2, 3, 2, 1, 2, 1 });
            activeLock['!'] = new ComponentSet('!', 33, new byte[] { 1, 1, 1, 3, 2, 3 });
            activeLock['"'] = new ComponentSet('"', 34, new byte[] { 1, 3, 1, 1, 2, 3 });
            activeLock['#'] = new ComponentSet('#', 35, new byte[] { 1, 3, 1, 3, 2, 1 });
            activeLock['$'] = new ComponentSet('$', 36, new byte[] { 1, 1, 2, 3, 1, 3 });
            activeLock['%'] = new ComponentSet('%', 37, new byte[] { 1, 3, 2, 1, 1, 3 });
            activeLock['&'] = new ComponentSet('&', 38, new byte[] { 1, 3, 2, 3, 1, 1 });
            activeLock['\''] = new ComponentSet('\'', 39, new byte[] { 2, 1, 1, 3, 1, 3 });
            activeLock['('] = new ComponentSet('(', 40, new byte[] { 2, 3, 1, 1, 1, 3 });
            activeLock[')'] = new ComponentSet(')', 41, new byte[] { 2, 3, 1, 3, 1, 1 });
            activeLock['*'] = new ComponentSet('*', 42, new byte[] { 1, 1, 2, 1, 3, 3 });
            activeLock['+'] = new ComponentSet('+', 43, new byte[] { 1, 1, 2, 3, 3, 1 });
            activeLock[','] = new ComponentSet(',', 44, new byte[] { 1, 3, 2, 1, 3, 1 });
            activeLock['-'] = new ComponentSet('-', 45, new byte[] { 1, 1, 3, 1, 2, 3 });
            activeLock['.'] = new ComponentSet('.', 46, new byte[] { 1, 1, 3, 3, 2, 1 });
            activeLock['/'] = new ComponentSet('/', 47, new byte[] { 1, 3, 3, 1, 2, 1 });
            activeLock['0'] = new ComponentSet('0', 48, new byte[] { 3, 1, 3, 1, 2, 1 });
            activeLock['1'] = new ComponentSet('1', 49, new byte[] { 2, 1, 1, 3, 3, 1 });
            activeLock['2'] = new ComponentSet('2', 50, new byte[] { 2, 3, 1, 1, 3, 1 });
            activeLock['3'] = new ComponentSet('3', 51, new byte[] { 2, 1, 3, 1, 1, 3 });
            activeLock['4'] = new ComponentSet('4', 52, new byte[] { 2, 1, 3, 3, 1, 1 });
            activeLock['5'] = new ComponentSet('5', 53, new byte[] { 2, 1, 3, 1, 3, 1 });
            activeLock['6'] = new ComponentSet('6', 54, new byte[] { 3, 1, 1, 1, 2, 3 });
            activeLock['7'] = new ComponentSet('7', 55, new byte[] { 3, 1, 1, 3, 2, 1 });
            activeLock['8'] = new ComponentSet('8', 56, new byte[] { 3, 3, 1, 1, 2, 1 });
            activeLock['9'] = new ComponentSet('9', 57, new byte[] { 3, 1, 2, 1, 1, 3 });
            activeLock[':'] = new ComponentSet(':', 58, new byte[] { 3, 1, 2, 3, 1, 1 });
            activeLock[';'] = new ComponentSet(';', 59, new byte[] { 3, 3, 2, 1, 1, 1 });
            activeLock['<'] = new ComponentSet('<', 60, new byte[] { 3, 1, 4, 1, 1, 1 });
            activeLock['='] = new ComponentSet('=', 61, new byte[] { 2, 2, 1, 4, 1, 1 });
            activeLock['>'] = new ComponentSet('>', 62, new byte[] { 4, 3, 1, 1, 1, 1 });
            activeLock['?'] = new ComponentSet('?', 63, new byte[] { 1, 1, 1, 2, 2, 4 });
            activeLock['@'] = new ComponentSet('@', 64, new byte[] { 1, 1, 1, 4, 2, 2 });
            activeLock['A'] = new ComponentSet('A', 65, new byte[] { 1, 2, 1, 1, 2, 4 });
            activeLock['B'] = new ComponentSet('B', 66, new byte[] { 1, 2, 1, 4, 2, 1 });
            activeLock['C'] = new ComponentSet('C', 67, new byte[] { 1, 4, 1, 1, 2, 2 });
            activeLock['D'] = new ComponentSet('D', 68, new byte[] { 1, 4, 1, 2, 2, 1 });
            activeLock['E'] = new ComponentSet('E', 69, new byte[] { 1, 1, 2, 2, 1, 4 });
            activeLock['F'] = new ComponentSet('F', 70, new byte[] { 1, 1, 2, 4, 1, 2 });
            activeLock['G'] = new ComponentSet('G', 71, new byte[] { 1, 2, 2, 1, 1, 4 });
            activeLock['H'] = new ComponentSet('H', 72, new byte[] { 1, 2, 2, 4, 1, 1 });
            activeLock['I'] = new ComponentSet('I', 73, new byte[] { 1, 4, 2, 1, 1, 2 });
            activeLock['J'] = new ComponentSet('J', 74, new byte[] { 1, 4, 2, 2, 1, 1 });
            activeLock['K'] = new ComponentSet('K', 75, new byte[] { 2, 4, 1, 2, 1, 1 });
            activeLock['L'] = new ComponentSet('L', 76, new byte[] { 2, 2, 1, 1, 1, 4 });
            activeLock['M'] = new ComponentSet('M', 77, new byte[] { 4, 1, 3, 1, 1, 1 });
            activeLock['N'] = new ComponentSet('N', 78, new byte[] { 2, 4, 1, 1, 1, 2 });
            activeLock['O'] = new ComponentSet('O', 79, new byte[] { 1, 3, 4, 1, 1, 1 });
            activeLock['P'] = new ComponentSet('P', 80, new byte[] { 1, 1, 1, 2, 4, 2 });
            activeLock['Q'] = new ComponentSet('Q', 81, new byte[] { 1, 2, 1, 1, 4, 2 });
            activeLock['R'] = new ComponentSet('R', 82, new byte[] { 1, 2, 1, 2, 4, 1 });
            activeLock['S'] = new ComponentSet('S', 83, new byte[] { 1, 1, 4, 2, 1, 2 });
            activeLock['T'] = new ComponentSet('T', 84, new byte[] { 1, 2, 4, 1, 1, 2 });
            activeLock['U'] = new ComponentSet('U', 85, new byte[] { 1, 2, 4, 2, 1, 1 });
            activeLock['V'] = new ComponentSet('V', 86, new byte[] { 4, 1, 1, 2, 1, 2 });
            activeLock['W'] = new ComponentSet('W', 87, new byte[] { 4, 2, 1, 1, 1, 2 });
            activeLock['X'] = new ComponentSet('X', 88, new byte[] { 4, 2, 1, 2, 1, 1 });
            activeLock['Y'] = new ComponentSet('Y', 89, new byte[] { 2, 1, 2, 1, 4, 1 });
            activeLock['Z'] = new ComponentSet('Z', 90, new byte[] { 2, 1, 4, 1, 2, 1 });
            activeLock['['] = new ComponentSet('[', 91, new byte[] { 4, 1, 2, 1, 2, 1 });
            activeLock['\\'] = new ComponentSet('\\', 92, new byte[] { 1, 1, 1, 1, 4, 3 });
            activeLock[']'] = new ComponentSet(']', 93, new byte[] { 1, 1, 1, 3, 4, 1 });
            activeLock['^'] = new ComponentSet('^', 94, new byte[] { 1, 3, 1, 1, 4, 1 });
            activeLock['_'] = new ComponentSet('_', 95, new byte[] { 1, 1, 4, 1, 1, 3 });
            activeLock['`'] = new ComponentSet('`', 96, new byte[] { 1, 1, 4, 3, 1, 1 });
            activeLock['a'] = new ComponentSet('a', 97, new byte[] { 4, 1, 1, 1, 1, 3 });
            activeLock['b'] = new ComponentSet('b', 98, new byte[] { 4, 1, 1, 3, 1, 1 });
            activeLock['c'] = new ComponentSet('c', 99, new byte[] { 1, 1, 3, 1, 4, 1 });
            // This is the character both split loops cut at; GetCheckSumSymbols adds this entry
            // once for each FNC1 marker segment.
            activeLock['\u00F0'] = new ComponentSet('\u00F0', 102, new byte[]{ 4, 1, 1, 1, 3, 1 });           
            activeLock['\u00FA'] = new ComponentSet('\u00FA', 101, new byte[]{ 3,1,1,1,4,1 });           
            activeLock['\u00FB'] = new ComponentSet('\u00FB', 100, new byte[]{ 1,1,4,1,3,1 });           
            activeLock['\u00FE'] = new ComponentSet('\u00FE', 105, new byte[]{ 2,1,1,2,3,2 });                       
            // Unlike the six-width entries above, this one has the value -1 and seven widths
            // adding up to 13.
            activeLock['\u00FF'] = new ComponentSet('\u00FF', -1, new byte[] { 2, 3, 3, 1, 1, 1, 2 });
        }

        /// <summary>
        /// Calculates and returns checksum symbols.
        /// </summary>
        /// <returns>The checksum symbols.</returns>
        protected internal override char[] GetCheckSumSymbols()
        {
            // With the checksum switched off the caller gets null, not an empty array.
            if (!enableCheckSum)
                return null;

            // The start entry is added without a weight; the weights for the data symbols begin at
            // 1 below.
            ComponentSet compSet = activeLock[startSymbol];
            int sum = compSet.DisconnectMemory;

            // Read through the virtual hook so a derived class can supply different text to split.
            string checksumDataString = GetDataForChecksum();

            // split and remove FNC1
            List<int> indOfFNC1 = new List<int>();
            int currOf = checksumDataString.IndexOf('\u00F0');
            while (currOf != -1)
            {
                indOfFNC1.Add(currOf);
                currOf = checksumDataString.IndexOf('\u00F0', currOf + 1);
            }

            string[] splitByFNC1 = null;
            if (indOfFNC1.Count == 0)
            {
                splitByFNC1 = new string[] { checksumDataString };
            }
            else
            {
                // A front bound of 0 and an end bound of Length - 1 bracket the recorded cuts;
                // every segment is read from one past its lower bound, so the first one starts at
                // index 1.
                indOfFNC1.Insert(0, 0);
                indOfFNC1.Add(checksumDataString.Length - 1);

                List<string> strings = new List<string>();
                for (int i = 1; i < indOfFNC1.Count; i++)
                {
                    int z = indOfFNC1[i] - indOfFNC1[i - 1];
                    if (z > 0)
                        z--;

                    // Empty pieces, from adjacent separators or a separator at a bound, are not
                    // kept as segments.
                    string data = checksumDataString.Substring(indOfFNC1[i - 1] + 1, z);
                    if (data != "")
                    {
                        strings.Add(data);
                    }

                    if (i < indOfFNC1.Count - 1)
                    {
                        strings.Add(FNC1.ToString());
                    }
                }

                splitByFNC1 = strings.ToArray();
            }

            // The pair loop below reads two characters per step, so odd-length digit segments get
            // CODE_B put in front; marker segments are skipped here whatever their length.
            for (int i = 0; i < splitByFNC1.Length; i++)
            {
                if (splitByFNC1[i].Length % 2 == 1)
                {
                    if (splitByFNC1[i] != FNC1.ToString())
                    {
                        splitByFNC1[i] = CODE_B + splitByFNC1[i];
                    }
                }
            }

            // Weight is the position after the start character: 1 for the first symbol, rising by
            // one for every marker and every pair.
            int weight = 1;
            for (int i = 0; i < splitByFNC1.Length; i++)
            {
                checksumDataString = splitByFNC1[i];

                if (checksumDataString == FNC1.ToString())
                {
                    compSet = activeLock['\u00F0'];
                    sum += compSet.DisconnectMemory * weight;
                    weight++;
                    continue;
                }

                for (int j = 0; j < checksumDataString.Length; j += 2)
                {
                    // Int32.Parse throws FormatException on a pair that is not a number, e.g.
                    // "1a".
                    int val = Int32.Parse(checksumDataString.Substring(j, 2));

                    // A null entry adds nothing, but the weight still advances below, so the
                    // symbols after it keep their positions.
                    compSet = activeLock[(char)val];
                    if (compSet != null)
                        sum += compSet.DisconnectMemory * weight;

                    weight++;
                }
            }

            // The remainder is 0–102 for a non-negative sum; e.g. a sum of 250 leaves 250 - 206 =
            // 44.
            sum %= 103;
            // The remainder is turned into the one check character the caller receives.
            char symbol = GetSymbolByValue(sum);
            return new char[] { symbol };
        }

        /// <summary>
        /// Gets the data used for the checksum calculation.
        /// </summary>
        /// <returns>The data for checksum.</returns>
        protected internal virtual string GetDataForChecksum()
        {
            // Returns the stored data unchanged; GetCheckSumSymbols splits whatever this returns.
            return data;
        }

        /// <summary>
        /// Gets the preprocessed data to encode.
        /// </summary>
        /// <param name="originalData">The original data.</param>
        /// <returns>The data to encode.</returns>        
        protected override string GetDataToEncode(string originalData)
        {
            System.Text.StringBuilder result = new System.Text.StringBuilder();
            string cdata = originalData;

            // split and remove FNC1
            List<int> indOfFNC1 = new List<int>();
            // Same scan as in GetCheckSumSymbols; a null originalData throws
            // NullReferenceException here.
            int currOf = cdata.IndexOf('\u00F0');
            while (currOf != -1)
            {
                indOfFNC1.Add(currOf);
                currOf = cdata.IndexOf('\u00F0', currOf + 1);
            }

            string[] splitByFNC1 = null;
            if (indOfFNC1.Count == 0)
            {
                splitByFNC1 = new string[] { cdata };
            }
            else
            {
                indOfFNC1.Insert(0, 0);
                indOfFNC1.Add(cdata.Length);

                List<string> strings = new List<string>();
                // Uses the same bound arithmetic as GetCheckSumSymbols, so both methods see the
                // same segment boundaries for a given string.
                for (int i = 1; i < indOfFNC1.Count; i++)
                {
                    int z = indOfFNC1[i] - indOfFNC1[i - 1];
                    if (z > 0)
                        z--;

                    // The first piece of the example above has length 0 and is dropped, but its
                    // marker is still added.
                    string data = cdata.Substring(indOfFNC1[i - 1] + 1, z);
                    if (data != "")
                    {
                        strings.Add(data);
                    }

                    // One marker per cut, matching the markers GetCheckSumSymbols weights.
                    if (i < indOfFNC1.Count - 1)
                    {
                        strings.Add(FNC1.ToString());
                    }
                }

                splitByFNC1 = strings.ToArray();
            }

            // Same CODE_B padding as in GetCheckSumSymbols, so "567" in the example gets CODE_B in
            // front before pairing.
            for (int i = 0; i < splitByFNC1.Length; i++)
            {
                if (splitByFNC1[i].Length % 2 == 1)
                {
                    if (splitByFNC1[i] != FNC1.ToString())
                    {
                        splitByFNC1[i] = CODE_B + splitByFNC1[i];
                    }
                }
            }

            // Empty input gives one empty segment, which adds nothing, so the result is "".
            for (int i = 0; i < splitByFNC1.Length; i++)
            {
                cdata = splitByFNC1[i];

                if (cdata == FNC1.ToString())
                {
                    result.Append('\u00F0');
                    continue;
                }

                for (int j = 0; j < cdata.Length; j += 2)
                {
                    // "1234" becomes (char)12 followed by (char)34, each the key of the activeLock
                    // entry with that value.
                    int val = Int32.Parse(cdata.Substring(j, 2));
                    result.Append((char)val);
                }
            }

            // The result is made of activeLock keys rather than digits, so it must not be run
            // through this method a second time.
            return result.ToString();
        }
    }
}
