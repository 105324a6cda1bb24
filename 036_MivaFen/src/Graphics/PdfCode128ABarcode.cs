/*
 * Configures a Code 128 encoder that works from a single character table. Initialize runs the base
 * setup, replaces the start symbol and the allowed characters, then fills activeLock with one
 * entry per supported character. Each entry pairs its key character with an integer and a byte
 * array. The integers run from 0 to 103, each used once, plus -1 for the 'ÿ' entry, which the base
 * sets as the stop symbol. Because GetDataToEncode returns the data unchanged and isMixedBarcode
 * is false, the inherited GetCheckSumSymbols sums the DisconnectMemory of the raw characters'
 * entries and resolves the result through GetSymbolByValue instead of a key offset. The base
 * class's mixed encoder also creates an instance of this class and reads its tables and
 * GetSymbolByValue while it builds mixed output.
 */
namespace MivaFen.Graphics 
{
    /// <summary>
    /// Single-table variant: it keeps the base quiet zones and checksum settings but turns mixing
    /// off. Any character that has no activeLock entry adds nothing to the checksum.
    /// </summary>
    public class PdfCode128ABarcode : PdfCode128Barcode
    {
        /// <summary>
        /// Same character as the entry with value 98 below; the mixed encoder in the base appends
        /// 'ô' right before a single character taken from the other table.
        /// </summary>
        internal const char pathSet = 'ô';
        /// <summary>
        /// Same character as the value-99 entry; the mixed encoder appends 'ü' when a run of at
        /// least four digits begins, then emits digit pairs.
        /// </summary>
        internal const char lockEnabled = 'ü';
        /// <summary>
        /// Same character as the value-100 entry; the mixed encoder appends 'û' when it switches to
        /// the codeB table.
        /// </summary>
        internal const char versionEnabled = 'û';
        /// <summary>
        /// The implicit base() call sets isMixedBarcode to true first, so this assignment has to
        /// come after it to select the by-value checksum lookup.
        /// </summary>
        public PdfCode128ABarcode()
        {
            isMixedBarcode = false;
        }

        /// <summary>
        /// base(data) chains to the base default constructor and assigns Data before this body
        /// runs. isMixedBarcode is therefore still true during that assignment and becomes false
        /// only here.
        /// </summary>
        public PdfCode128ABarcode(string data) : base(data)
        {
            isMixedBarcode = false;
        }

        /// <summary>
        /// Builds the table that the inherited checksum reads. Each assignment stores one
        /// ComponentSet under its key character.
        /// </summary>
        protected override void Initialize()
        {
            // Must come first: base.Initialize sets stopSymbol to 'ÿ', enables the checksum and
            // writes its own allowedSymbols. Calling it first lets the assignments below override
            // it instead of being overwritten.
            base.Initialize();
            // 'ù' carries value 103 in the table below, and GetCheckSumSymbols adds it unweighted
            // through activeLock[startSymbol].
            startSymbol = 'ù';
            // Covers space through underscore, 64 characters. The control characters U+0000–U+001F
            // get table entries below but are not in this string.
            allowedSymbols = " !\"#$%&'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_";
            // Control characters U+0000–U+001F take values 64–95, the code point plus 64. For
            // example, '\r' (13) gets 77.
            activeLock['\0'] = new MivaFen.Win.ComponentSet('\0', 64, new byte[]{1, 1, 1, 4, 2, 2});
            activeLock['\u0001'] = new MivaFen.Win.ComponentSet('\u0001', 65, new byte[]{1, 2, 1, 1, 2, 4});
            activeLock['\u0002'] = new MivaFen.Win.ComponentSet('\u0002', 66, new byte[]{1, 2, 1, 4, 2, 1});
            activeLock['\u0003'] = new MivaFen.Win.ComponentSet('\u0003', 67, new byte[]{1, 4, 1, 1, 2, 2});
            activeLock['\u0004'] = new MivaFen.Win.ComponentSet('\u0004', 68, new byte[]{1, 4, 1, 2, 2, 1});
            activeLock['\u0005'] = new MivaFen.Win.ComponentSet('\u0005', 69, new byte[]{1, 1, 2, 2, 1, 4});
            activeLock['\u0006'] = new MivaFen.Win.ComponentSet('\u0006', 70, new byte[]{1, 1, 2, 4, 1, 2});
            activeLock['\u0007'] = new MivaFen.Win.ComponentSet('\u0007', 71, new byte[]{1, 2, 2, 1, 1, 4});
            activeLock['\u0008'] = new MivaFen.Win.ComponentSet('\u0008', 72, new byte[]{1, 2, 2, 4, 1, 1});
            activeLock['\t'] = new MivaFen.Win.ComponentSet('\t', 73, new byte[]{1, 4, 2, 1, 1, 2});
            activeLock['\n'] = new MivaFen.Win.ComponentSet('\n', 74, new byte[]{1, 4, 2, 2, 1, 1});
            activeLock['\u000B'] = new MivaFen.Win.ComponentSet('\u000B', 75, new byte[]{2, 4, 1, 2, 1, 1});
            activeLock['\u000C'] = new MivaFen.Win.ComponentSet('\u000C', 76, new byte[]{2, 2, 1, 1, 1, 4});
            activeLock['\r'] = new MivaFen.Win.ComponentSet('\r', 77, new byte[]{4, 1, 3, 1, 1, 1});
            activeLock['\u000E'] = new MivaFen.Win.ComponentSet('\u000E', 78, new byte[]{2, 4, 1, 1, 1, 2});
            activeLock['\u000F'] = new MivaFen.Win.ComponentSet('\u000F', 79, new byte[]{1, 3, 4, 1, 1, 1});
            activeLock['\u0010'] = new MivaFen.Win.ComponentSet('\u0010', 80, new byte[]{1, 1, 1, 2, 4, 2});
            activeLock['\u0011'] = new MivaFen.Win.ComponentSet('\u0011', 81, new byte[]{1, 2, 1, 1, 4, 2});
            activeLock['\u0012'] = new MivaFen.Win.ComponentSet('\u0012', 82, new byte[]{1, 2, 1, 2, 4, 1});
            activeLock['\u0013'] = new MivaFen.Win.ComponentSet('\u0013', 83, new byte[]{1, 1, 4, 2, 1, 2});
            activeLock['\u0014'] = new MivaFen.Win.ComponentSet('\u0014', 84, new byte[]{1, 2, 4, 1, 1, 2});
            activeLock['\u0015'] = new MivaFen.Win.ComponentSet('\u0015', 85, new byte[]{1, 2, 4, 2, 1, 1});
            activeLock['\u0016'] = new MivaFen.Win.ComponentSet('\u0016', 86, new byte[]{4, 1, 1, 2, 1, 2});
            activeLock['\u0017'] = new MivaFen.Win.ComponentSet('\u0017', 87, new byte[]{4, 2, 1, 1, 1, 2});
            activeLock['\u0018'] = new MivaFen.Win.ComponentSet('\u0018', 88, new byte[]{4, 2, 1, 2, 1, 1});
            activeLock['\u0019'] = new MivaFen.Win.ComponentSet('\u0019', 89, new byte[]{2, 1, 2, 1, 4, 1});
            activeLock['\u001A'] = new MivaFen.Win.ComponentSet('\u001A', 90, new byte[]{2, 1, 4, 1, 2, 1});
            activeLock['\u001B'] = new MivaFen.Win.ComponentSet('\u001B', 91, new byte[]{4, 1, 2, 1, 2, 1});
            activeLock['\u001C'] = new MivaFen.Win.ComponentSet('\u001C', 92, new byte[]{1, 1, 1, 1, 4, 3});
            activeLock['\u001D'] = new MivaFen.Win.ComponentSet('\u001D', 93, new byte[]{1, 1, 1, 3, 4, 1});
            activeLock['\u001E'] = new MivaFen.Win.ComponentSet('\u001E', 94, new byte[]{1, 3, 1, 1, 4, 1});
            activeLock['\u001F'] = new MivaFen.Win.ComponentSet('\u001F', 95, new byte[]{1, 1, 4, 1, 1, 3});
            // Space through underscore take values 0–63, the code point minus 32. For example, 'A'
            // (65) gets 33 and '0' (48) gets 16.
            activeLock[' '] = new MivaFen.Win.ComponentSet(' ', 0, new byte[]{2, 1, 2, 2, 2, 2});
            activeLock['!'] = new MivaFen.Win.ComponentSet('!', 1, new byte[]{2, 2, 2, 1, 2, 2});
            activeLock['"'] = new MivaFen.Win.ComponentSet('"', 2, new byte[]{2, 2, 2, 2, 2, 1});
            activeLock['#'] = new MivaFen.Win.ComponentSet('#', 3, new byte[]{1, 2, 1, 2, 2, 3});
            activeLock['$'] = new MivaFen.Win.ComponentSet('$', 4, new byte[]{1, 2, 1, 3, 2, 2});
            activeLock['%'] = new MivaFen.Win.ComponentSet('%', 5, new byte[]{1, 3, 1, 2, 2, 2});
            activeLock['&'] = new MivaFen.Win.ComponentSet('&', 6, new byte[]{1, 2, 2, 2, 1, 3});
            activeLock['\''] = new MivaFen.Win.ComponentSet('\'', 7, new byte[]{1, 2, 2, 3, 1, 2});
            activeLock['('] = new MivaFen.Win.ComponentSet('(', 8, new byte[]{1, 3, 2, 2, 1, 2});
            activeLock[')'] = new MivaFen.Win.ComponentSet(')', 9, new byte[]{2, 2, 1, 2, 1, 3});
            activeLock['*'] = new MivaFen.Win.ComponentSet('*', 10, new byte[]{2, 2, 1, 3, 1, 2});
            activeLock['+'] = new MivaFen.Win.ComponentSet('+', 11, new byte[]{2, 3, 1, 2, 1, 2});
            activeLock[','] = new MivaFen.Win.ComponentSet(',', 12, new byte[]{1, 1, 2, 2, 3, 2});
            activeLock['-'] = new MivaFen.Win.ComponentSet('-', 13, new byte[]{1, 2, 2, 1, 3, 2});
            activeLock['.'] = new MivaFen.Win.ComponentSet('.', 14, new byte[]{1, 2, 2, 2, 3, 1});
            activeLock['/'] = new MivaFen.Win.ComponentSet('/', 15, new byte[]{1, 1, 3, 2, 2, 2});
            activeLock['0'] = new MivaFen.Win.ComponentSet('0', 16, new byte[]{1, 2, 3, 1, 2, 2});
            activeLock['1'] = new MivaFen.Win.ComponentSet('1', 17, new byte[]{1, 2, 3, 2, 2, 1});
            activeLock['2'] = new MivaFen.Win.ComponentSet('2', 18, new byte[]{2, 2, 3, 2, 1, 1});
            activeLock['3'] = new MivaFen.Win.ComponentSet('3', 19, new byte[]{2, 2, 1, 1, 3, 2});
            activeLock['4'] = new MivaFen.Win.ComponentSet('4', 20, new byte[]{2, 2, 1, 2, 3, 1});
            activeLock['5'] = new MivaFen.Win.ComponentSet('5', 21, new byte[]{2, 1, 3, 2, 1, 2});
            activeLock['6'] = new MivaFen.Win.ComponentSet('6', 22, new byte[]{2, 2, 3, 1, 1, 2});
            activeLock['7'] = new MivaFen.Win.ComponentSet('7', 23, new byte[]{3, 1, 2, 1, 3, 1});
            activeLock['8'] = new MivaFen.Win.ComponentSet('8', 24, new byte[]{3, 1, 1, 2, 2, 2});
            activeLock['9'] = new MivaFen.Win.ComponentSet('9', 25, new byte[]{3, 2, 1, 1, 2, 2});
            activeLock[':'] = new MivaFen.Win.ComponentSet(':', 26, new byte[]{3, 2, 1, 2, 2, 1});
            activeLock[';'] = new MivaFen.Win.ComponentSet(';', 27, new byte[]{3, 1, 2, 2, 1, 2});
            activeLock['<'] = new MivaFen.Win.ComponentSet('<', 28, new byte[]{3, 2, 2, 1, 1, 2});
            activeLock['='] = new MivaFen.Win.ComponentSet('=', 29, new byte[]{3, 2, 2, 2, 1, 1});
            activeLock['>'] = new MivaFen.Win.ComponentSet('>', 30, new byte[]{2, 1, 2, 1, 2, 3});
            activeLock['?'] = new MivaFen.Win.ComponentSet('?', 31, new byte[]{2, 1, 2, 3, 2, 1});
            activeLock['@'] = new MivaFen.Win.ComponentSet('@', 32, new byte[]{2, 3, 2, 1, 2, 1});
            activeLock['A'] = new MivaFen.Win.ComponentSet('A', 33, new byte[]{1, 1, 1, 3, 2, 3});
            activeLock['B'] = new MivaFen.Win.ComponentSet('B', 34, new byte[]{1, 3, 1, 1, 2, 3});
            activeLock['C'] = new MivaFen.Win.ComponentSet('C', 35, new byte[]{1, 3, 1, 3, 2, 1});
            activeLock['D'] = new MivaFen.Win.ComponentSet('D', 36, new byte[]{1, 1, 2, 3, 1, 3});
            activeLock['E'] = new MivaFen.Win.ComponentSet('E', 37, new byte[]{1, 3, 2, 1, 1, 3});
            activeLock['F'] = new MivaFen.Win.ComponentSet('F', 38, new byte[]{1, 3, 2, 3, 1, 1});
            activeLock['G'] = new MivaFen.Win.ComponentSet('G', 39, new byte[]{2, 1, 1, 3, 1, 3});
            activeLock['H'] = new MivaFen.Win.ComponentSet('H', 40, new byte[]{2, 3, 1, 1, 1, 3});
            activeLock['I'] = new MivaFen.Win.ComponentSet('I', 41, new byte[]{2, 3, 1, 3, 1, 1});
            activeLock['J'] = new MivaFen.Win.ComponentSet('J', 42, new byte[]{1, 1, 2, 1, 3, 3});
            activeLock['K'] = new MivaFen.Win.ComponentSet('K', 43, new byte[]{1, 1, 2, 3, 3, 1});
            activeLock['L'] = new MivaFen.Win.ComponentSet('L', 44, new byte[]{1, 3, 2, 1, 3, 1});
            activeLock['M'] = new MivaFen.Win.ComponentSet('M', 45, new byte[]{1, 1, 3, 1, 2, 3});
            activeLock['N'] = new MivaFen.Win.ComponentSet('N', 46, new byte[]{1, 1, 3, 3, 2, 1});
            activeLock['O'] = new MivaFen.Win.ComponentSet('O', 47, new byte[]{1, 3, 3, 1, 2, 1});
            activeLock['P'] = new MivaFen.Win.ComponentSet('P', 48, new byte[]{3, 1, 3, 1, 2, 1});
            activeLock['Q'] = new MivaFen.Win.ComponentSet('Q', 49, new byte[]{2, 1, 1, 3, 3, 1});
            activeLock['R'] = new MivaFen.Win.ComponentSet('R', 50, new byte[]{2, 3, 1, 1, 3, 1});
            activeLock['S'] = new MivaFen.Win.ComponentSet('S', 51, new byte[]{2, 1, 3, 1, 1, 3});
            activeLock['T'] = new MivaFen.Win.ComponentSet('T', 52, new byte[]{2, 1, 3, 3, 1, 1});
            activeLock['U'] = new MivaFen.Win.ComponentSet('U', 53, new byte[]{2, 1, 3, 1, 3, 1});
            activeLock['V'] = new MivaFen.Win.ComponentSet('V', 54, new byte[]{3, 1, 1, 1, 2, 3});
            activeLock['W'] = new MivaFen.Win.ComponentSet('W', 55, new byte[]{3, 1, 1, 3, 2, 1});
            activeLock['X'] = new MivaFen.Win.ComponentSet('X', 56, new byte[]{3, 3, 1, 1, 2, 1});
            activeLock['Y'] = new MivaFen.Win.ComponentSet('Y', 57, new byte[]{3, 1, 2, 1, 1, 3});
            activeLock['Z'] = new MivaFen.Win.ComponentSet('Z', 58, new byte[]{3, 1, 2, 3, 1, 1});
            activeLock['['] = new MivaFen.Win.ComponentSet('[', 59, new byte[]{3, 3, 2, 1, 1, 1});
            activeLock['\\'] = new MivaFen.Win.ComponentSet('\\', 60, new byte[]{3, 1, 4, 1, 1, 1});
            activeLock[']'] = new MivaFen.Win.ComponentSet(']', 61, new byte[]{2, 2, 1, 4, 1, 1});
            activeLock['^'] = new MivaFen.Win.ComponentSet('^', 62, new byte[]{4, 3, 1, 1, 1, 1});
            activeLock['_'] = new MivaFen.Win.ComponentSet('_', 63, new byte[]{1, 1, 1, 2, 2, 4});
            // The non-ASCII keys carry values 96–103, each once. 'ô', 'ü' and 'û' match the
            // constants above, and 'ù' is the start symbol.
            activeLock['ð'] = new MivaFen.Win.ComponentSet('ð', 102, new byte[]{4, 1, 1, 1, 3, 1});
            activeLock['ñ'] = new MivaFen.Win.ComponentSet('ñ', 97, new byte[]{4, 1, 1, 1, 1, 3});
            activeLock['ò'] = new MivaFen.Win.ComponentSet('ò', 96, new byte[]{1, 1, 4, 3, 1, 1});
            activeLock['ó'] = new MivaFen.Win.ComponentSet('ó', 101, new byte[]{3, 1, 1, 1, 4, 1});
            activeLock['ô'] = new MivaFen.Win.ComponentSet('ô', 98, new byte[]{4, 1, 1, 3, 1, 1});
            activeLock['ü'] = new MivaFen.Win.ComponentSet('ü', 99, new byte[]{1, 1, 3, 1, 4, 1});
            activeLock['û'] = new MivaFen.Win.ComponentSet('û', 100, new byte[]{1, 1, 4, 1, 3, 1});
            activeLock['ù'] = new MivaFen.Win.ComponentSet('ù', 103, new byte[]{2, 1, 1, 4, 1, 2});
            // This is the stop key set by base.Initialize. Its -1 value and seven-element array
            // differ from every other entry, each of which has a value from 0 to 103 and six
            // elements.
            activeLock['ÿ'] = new MivaFen.Win.ComponentSet('ÿ', -1, new byte[]{2, 3, 3, 1, 1, 1, 2});
        }

        /// <summary>
        /// Skips the base class's mixed-table rewriting, so activeLock is neither cleared nor
        /// rebuilt. GetCheckSumSymbols then weights each raw character by its 1-based position. For
        /// example, with a start value of 103 and values 33 and 34, "AB" gives 103 + 33*1 + 34*2 =
        /// 204, and 204 mod 103 = 101.
        /// </summary>
        protected override string GetDataToEncode(string originalData)
        {
            return originalData;
        }
    }
}
