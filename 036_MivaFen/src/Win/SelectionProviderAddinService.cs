namespace MivaFen.Win
{
    internal partial class SelectionProviderAddinService
    {
        /// <summary>
        /// Every table in this class is a static field, created once by the type initializer before
        /// the first access. None is readonly, so any code in this assembly can reassign a field or
        /// overwrite an element. Any such change is seen by every later reader.
        /// </summary>
        internal static char[][] uriHeader = { new char[] { '=', '\u0004' } };

        /// <summary>
        /// A one-element table. A reader that takes element 0 needs this length to stay at least
        /// one.
        /// </summary>
        internal static char[] keywordsCollection = new char[] { '\u00ba' };

        /// <summary>
        /// The contents are opaque encoded data, not readable text. Each element is one UTF-16
        /// char, and the escapes pin exact code points. Editing, trimming or re-sorting a single
        /// char changes what readers get back.
        /// </summary>
        internal static char[] versionToken = new char[] { '#', '\u00c0', '\u00c0', '\u00fe', '&', '\u00c0', '\u00bc', '\u00cf', '\u00c9', '\u00e2', '\u00ff', '\u00e6', '+', '\u00a8', '\u00a6', '.', '+', '-', '.', '}', '\u00e9', '\u008e', '\u00d8', '\u00dc', '2', '\u006f', ';' };

        /// <summary>
        /// A string array rather than a char array. Readers get an immutable string per entry,
        /// unlike the char tables, whose elements can be changed in place.
        /// </summary>
        internal static string[] dataHeader = { "_\u00a8\u00bf" };

        internal static char[] currentCaption = new char[] { '\"', '\\', 'l', '%', '<', 'j', '>', '=', '\u0021' };

        internal static string[] namesInstance = { "/eV6«*o" };

        internal static char[] currentName = new char[] { '$', '\u00c1', '(', '&', '\u0008', '%', '-', '\u00c7', 'o', '+', '\u00c5', '2', '*' };

        internal static char[] parentOutput = new char[] { '\u00ef' };

        internal static char[][] variableEnabled = { new char[] {
                '(',
                '\u00c2',
                '\u00fe',
                '\u008d',
                '\u00c0',
                '\u00c2',
                '\u00f7',
                '\u009f'}, new char[] {
                '&',
                '+',
                '\u00c7',
                '/',
                '.',
                '+',
                '\u00c1',
                '.',
                '.',
                '\u00ff',
                '\u00c5',
                '.',
                '%',
                '*',
                '+',
                '!'}, new char[] {
                '*',
                '\u00d0',
                '.',
                '0',
                '\u009e',
                '\u00e1',
                '\u00c0',
                '1',
                '\u00c0',
                '&',
                '\u00c4',
                '\u00ed',
                '+',
                '\u00fe',
                '"'}, new char[] {
                '/',
                '+',
                '\u00c3',
                '&',
                '\u0010',
                '\u00c2',
                '\u009d',
                '.',
                '\u00c7',
                '/',
                '\u00c6',
                '-',
                '\u00e4'}, new char[] {
                '\u00fd',
                '\u00c6',
                '.',
                '\u00c0',
                '\u00c0',
                '\u00c3',
                '\u00f9',
                '1',
                '\u00e4',
                '"',
                '\u0095',
                '.',
                '\u00c1',
                '\u00d7',
                '0',
                '\u00c3'}, new char[] {
                '\u00fe',
                '\u00c1',
                '/',
                '%',
                '.',
                '\u00c3',
                '&',
                '\u0019',
                '\u00fd',
                '\u00be',
                '\u00fe',
                ',',
                '!'}, new char[] {
                '+',
                '#',
                '\u00d8',
                '-',
                '\u00bc',
                '\u00e9',
                '$'}, new char[] {
                '\u00b3',
                '-',
                ')',
                '\u00f1',
                '.',
                '\u00ab',
                '\u00e9',
                '.',
                '\u00b1',
                '.',
                '\u00c2',
                '/',
                '\u00c0',
                '+',
                '+',
                '\u00c3',
                '&',
                '\u0013',
                '\u00c4',
                '\u00c3',
                '.',
                '\u00c3',
                ',',
                '"',
                '3',
                '\u00c0',
                '-',
                '\u00e3',
                '\u00c4',
                '/',
                '\u00fe',
                ')',
                ',',
                '\u00cd',
                '\u00e2',
                '"',
                '\u00d2',
                '+',
                '+',
                '\u00c0',
                '*',
                '\u00ea',
                'o',
                '.',
                '/',
                '%',
                '*',
                '+',
                '.',
                '!'}, new char[] {
                '\u00c4',
                '\u00c6',
                '\u00ae',
                '2',
                '\u00c1',
                '.',
                '\u00c9',
                '\u00fe',
                '\u00b3',
                '.',
                '\u00c2',
                '\u00ee',
                '\u00f7',
                '\'',
                '~',
                '+',
                ',',
                '4',
                '\u00fe',
                '-',
                '\u00a3',
                '0',
                '/',
                '\u00e2',
                '-',
                '.',
                '\u00ab'}, new char[] {
                '&',
                '+',
                '\u00c8',
                '(',
                '&',
                '\u00c2',
                '.',
                '.',
                '\u00c7',
                '/',
                '.',
                '%',
                '*',
                '+',
                '!'}, new char[] {
                '/',
                '.',
                '\u00c2',
                '-',
                '.',
                '\u0019',
                '.',
                '+',
                '\u00af',
                '\u00be',
                '\u00ff',
                '\u00f3',
                '2',
                '\u009a',
                '\u00ff',
                '\u00a2',
                '5',
                '\u00df',
                '\u00c7',
                '\u008c'} };

        /// <summary>
        /// Two inner arrays of three chars each. Keep the count and the order, because readers may
        /// address them by index 0 and 1.
        /// </summary>
        internal static char[][] currentOutput = { new char[] {
                'l',
                '&',
                '!'}, new char[] {
                '$',
                '\u00f4',
                '0'} };

        /// <summary>
        /// Ten inner arrays, four of them a single char. The last three write their characters
        /// directly rather than escaped, so the encoding rule above applies to them too. An empty
        /// inner array would give any reader that takes element 0 an IndexOutOfRangeException.
        /// </summary>
        internal static char[][] propStoreInitialized = {
            new char[] { '&' },
            new char[] {
                '*',
                '\u00c0',
                '/',
                '-',
                '0',
                'r',
                '\u00f7',
                '\u0083',
                '+',
                '\u00c0',
                '$',
                ',',
                '&',
                '\u0012',
                ')',
                '+'},
            new char[] {
                '6',
                ',',
                '*',
                '\u00d2',
                '/',
                '+',
                '/',
                '/',
                '\u00b4',
                '*',
                '.',
                '.',
                '\u00e2',
                '\u00b3',
                ',',
                'Y',
                '/',
                ',',
                '.',
                '*',
                '\u00ff',
                '-',
                '\u00ff',
                ',',
                '+',
                ',',
                '\u00af'},
            new char[] { ',' },
            new char[] {
                '*',
                '\u00ef',
                '.',
                '.',
                'J',
                '.',
                '*',
                '\u00fd',
                '3',
                '&',
                '\'',
                '=',
                '\u00bc',
                '+',
                '+',
                '$',
                ',',
                ']',
                '\u00ca',
                '(',
                '0',
                '\u00c4',
                '1',
                ')',
                '/',
                '\u00c4',
                ')',
                '.',
                '3',
                '\u0089',
                '\u0082',
                '\u00ce',
                '8',
                '.',
                '!'},
            new char[] {
                'I',
                '\u00ad',
                '+',
                '\u00a3',
                'c',
                '{',
                '\u0095',
                '\u00ff'},
            new char[] {
                '\u00c7',
                '\u00ab',
                '1',
                '\'',
                '.',
                '.',
                '.',
                '.',
                '\u00b3',
                ',',
                '*',
                '\u00fe',
                '&',
                '\u0018',
                ')',
                '-',
                '$',
                '\u00e9',
                '(',
                '\u00d0',
                '\u00b0',
                '\u00e9',
                '+',
                '.',
                '\u00c4',
                '\u00cd',
                '.',
                '/',
                '"',
                '\u00c2',
                '\u00c3',
                '.',
                '\u00fe',
                '.',
                '.',
                ',',
                '\u00b4',
                '-',
                'W',
                '\u00f7',
                '\u00ea',
                '\u008f',
                'r',
                '\u00a4'},
            new char[] { '©' },
            new char[] { 'ª' },
            new char[] { '¬' }
        };

        /// <summary>
        /// Two inner arrays, of fifteen and four chars. Their order matters to any reader that uses
        /// their position.
        /// </summary>
        internal static char[][] activeManager = {
            new char[] {
                ')',
                ',',
                ')',
                '*',
                '\u00fe',
                ',',
                ',',
                '.',
                '\u00c0',
                '+',
                '#',
                '*',
                '.',
                '.',
                '.'},
            new char[] {
                '(',
                '\u00fe',
                '*',
                '\u00ce'}
        };

        internal static char[][] parentCaption = {
            new char[] {
                '\u00f1',
                '*',
                'g',
                '+',
                '\u00fe',
                '&',
                '\u0019'},
            new char[] {
                '<',
                ',',
                '\u00fe'}
        };

        /// <summary>
        /// A jagged table with only one inner array. Readers reach it through index 0, so adding
        /// arrays is harmless to them but removing the only one is not.
        /// </summary>
        internal static char[][] containerHandle = {
            new char[] {
                '(',
                '9',
                '.',
                '+',
                '/'}
        };

        /// <summary>
        /// Same single-entry layout as the tables around it, with four chars in the only inner
        /// array.
        /// </summary>
        internal static char[][] handlerPosition = {
            new char[] {
                '&',
                '\u00c5',
                '.',
                '0'}
        };

        internal static char[][] activeCaption = {
            new char[] {
                ',',
                '\u00c0',
                '6',
                '\u00d2'}
        };

        internal static char[][] timerCount = {
            new char[] {
                '&',
                '\u00c0',
                '$',
                '\u00c4'}
        };

        internal static char[][] lastKeywords = {
            new char[] {
                '\u00c4',
                '\u00f1',
                '&',
                '\u00c7',
                ')',
                '\u00fe'}
        };

        /// <summary>
        /// The constructor does no work here. All state in this class is static and set by the type
        /// initializer, so creating an instance changes nothing.
        /// </summary>
        public SelectionProviderAddinService()
        {
        }
    }
}
