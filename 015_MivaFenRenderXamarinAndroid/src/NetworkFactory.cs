/*
 * Declares only fields and no methods, so every behaviour of this type comes from the
 * ControlSettings base or from code that reaches these tables. The static fields repeat one
 * pattern: an empty string-to-int dictionary, a two-element int array, then a jagged byte table of
 * two rows that share a length. One string table breaks the pattern. The static initializers run
 * once, in textual order, before the type is first used, and all instances share the results. Each
 * instance also gets its own dictionary, byte table and array of encoding records. No field is
 * readonly, so any code with access can replace a table as well as edit its contents.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Internal, so only code in the same assembly can create it; each instance is a
    /// ControlSettings and inherits its members.
    /// </summary>
    internal class NetworkFactory : ControlSettings
    {
        /// <summary>
        /// Starts empty, and nothing here adds to it. Being static, one dictionary is shared by
        /// every instance and thread, and Dictionary permits concurrent readers only while no
        /// writer runs.
        /// </summary>
        private static Dictionary<string, int> namesHeader = new Dictionary<string, int>();
        /// <summary>
        /// Both entries are negative, which a reader treating them as unsigned or as indexes must
        /// allow for; like the other int arrays here, it has exactly two elements.
        /// </summary>
        private static int[] uriHandle = new int[] {
            -1424647860,
            -489821366,
        };
        /// <summary>
        /// Two rows of two bytes each; callers indexing by row should stay within 0 and 1, and by
        /// column within the row length.
        /// </summary>
        private static Byte[][] cancelSet = new Byte[][] {
            new Byte[] {
                0xe1,
                0x28,
            },
            new Byte[] {
                0x54,
                0xd7,
            },
        };
        /// <summary>
        /// Same shape and sharing as the other static dictionaries: empty at start, keyed by exact
        /// string with the default ordinal comparer, so lookups are case-sensitive.
        /// </summary>
        private static Dictionary<string, int> variableCollection = new Dictionary<string, int>();
        private static int[] activeLine = new int[] {
            -1190930321,
            -412704956,
        };
        /// <summary>
        /// Both rows hold ten bytes, so code that pairs row 0 with row 1 position by position stays
        /// within bounds for every index from 0 to 9.
        /// </summary>
        private static Byte[][] reasonPosition = new Byte[][] {
            new Byte[] {
                0xbb,
                0x47,
                0x3e,
                0x48,
                0x7a,
                0xe3,
                0x90,
                0xba,
                0x27,
                0x80,
            },
            new Byte[] {
                0x2d,
                0xc6,
                0xd1,
                0xba,
                0xac,
                0x18,
                0xfa,
                0x96,
                0x99,
                0xd8,
            },
        };
        private static Dictionary<string, int> activeFilter = new Dictionary<string, int>();
        private static int[] queryCount = new int[] {
            1028414609,
            1267326488,
        };
        /// <summary>
        /// Rows of seven bytes each; the equal row length holds for every byte table in this type,
        /// though the length differs from table to table.
        /// </summary>
        private static Byte[][] handler = new Byte[][] {
            new Byte[] {
                0xd0,
                0x42,
                0x9f,
                0x39,
                0x4e,
                0x44,
                0xc6,
            },
            new Byte[] {
                0x93,
                0x9f,
                0x19,
                0x88,
                0xe,
                0x4a,
                0xf6,
            },
        };
        private static Dictionary<string, int> reasonHandle = new Dictionary<string, int>();
        private static int[] lockToken = new int[] {
            178272663,
            438705042,
        };
        /// <summary>
        /// Two rows of five bytes; five is the most common row length among these tables.
        /// </summary>
        private static Byte[][] nextColor = new Byte[][] {
            new Byte[] {
                0xc1,
                0x90,
                0xc9,
                0xaf,
                0xf8,
            },
            new Byte[] {
                0xb8,
                0xd0,
                0xc6,
                0xd6,
                0xb0,
            },
        };
        /// <summary>
        /// Unlike the other static tables this holds strings: two rows of five entries each, with
        /// lengths that vary from entry to entry. The fourth entry of the second row begins and
        /// ends with an invisible zero-width character, so its Length and any equality test count
        /// those characters even though they do not show when printed.
        /// </summary>
        private static string[][] activeLog = new string[][] {
            new string[] {
                "jparrt",
                "ycswqaegzxuowpkge",
                "pzumvbs",
                "twhbyin",
                "pelyxlpipxpjiidkjrtayii",
            },
            new string[] {
                "geuqgauxerphzhhzpwui",
                "qqvianyemggoj",
                "emdrsvn",
                "​ocpfvtdqwjqkqndu​",
                "millbnxmtefoksxy",
            },
        };
        /// <summary>
        /// Begins a new group of three static fields in the same pattern, placed after the string
        /// table and initialized after it.
        /// </summary>
        private static Dictionary<string, int> wrapperPosition = new Dictionary<string, int>();
        private static int[] uriCount = new int[] {
            1339190162,
            1825636166,
        };
        /// <summary>
        /// Rows of thirteen bytes each.
        /// </summary>
        private static Byte[][] parentLine = new Byte[][] {
            new Byte[] {
                0x2b,
                0x12,
                0x74,
                0xe4,
                0x71,
                0x57,
                0xe5,
                0xb7,
                0x12,
                0x64,
                0xbe,
                0x1c,
                0x63,
            },
            new Byte[] {
                0x4a,
                0x63,
                0x42,
                0x92,
                0xa5,
                0x34,
                0x89,
                0xd4,
                0xb1,
                0xba,
                0xdc,
                0x69,
                0x3b,
            },
        };
        private static Dictionary<string, int> childLock = new Dictionary<string, int>();
        private static int[] addressAvailable = new int[] {
            -818839720,
            43084143,
        };
        /// <summary>
        /// Rows of five bytes each; every byte is written as a hex literal, and values above 0x7f
        /// still fit because Byte is unsigned.
        /// </summary>
        private static Byte[][] nameInstance = new Byte[][] {
            new Byte[] {
                0xdd,
                0x7b,
                0xda,
                0xcd,
                0x2a,
            },
            new Byte[] {
                0xfd,
                0xff,
                0x8a,
                0xdf,
                0xf5,
            },
        };
        private static Dictionary<string, int> nextHandler = new Dictionary<string, int>();
        private static int[] categoryDisposed = new int[] {
            -1509102298,
            2031766216,
        };
        /// <summary>
        /// Rows of seven bytes, the same length as the handler table.
        /// </summary>
        private static Byte[][] nextName = new Byte[][] {
            new Byte[] {
                0x6e,
                0x60,
                0xe2,
                0x4,
                0xd4,
                0x17,
                0xb4,
            },
            new Byte[] {
                0xba,
                0x95,
                0x9c,
                0x67,
                0x8f,
                0x57,
                0xc0,
            },
        };
        private static Dictionary<string, int> sessionPosition = new Dictionary<string, int>();
        private static int[] timerInstance = new int[] {
            -200213032,
            -2098793034,
        };
        /// <summary>
        /// Rows of twelve bytes each.
        /// </summary>
        private static Byte[][] nameDisposed = new Byte[][] {
            new Byte[] {
                0xf0,
                0xcd,
                0xe9,
                0xfc,
                0x7f,
                0xc4,
                0xa8,
                0xc0,
                0xf9,
                0xea,
                0xd4,
                0x14,
            },
            new Byte[] {
                0x8c,
                0x9b,
                0xcd,
                0x8f,
                0x1e,
                0xaa,
                0xe6,
                0xae,
                0x7d,
                0x8e,
                0xa8,
                0x41,
            },
        };
        private static Dictionary<string, int> urlSet = new Dictionary<string, int>();
        private static int[] addressInstance = new int[] {
            -1730088815,
            -788448060,
        };
        /// <summary>
        /// Rows of eight bytes each; some literals are written with one hex digit, which only drops
        /// a leading zero.
        /// </summary>
        private static Byte[][] nextMessage = new Byte[][] {
            new Byte[] {
                0xf4,
                0xa1,
                0x5b,
                0x69,
                0x54,
                0x76,
                0xe7,
                0x45,
            },
            new Byte[] {
                0xe8,
                0xf0,
                0x49,
                0xf,
                0x7b,
                0x67,
                0xf8,
                0x2e,
            },
        };
        private static Dictionary<string, int> messageMap = new Dictionary<string, int>();
        private static int[] pathHandle = new int[] {
            441404465,
            297161441,
        };
        /// <summary>
        /// Rows of five bytes each.
        /// </summary>
        private static Byte[][] rootNames = new Byte[][] {
            new Byte[] {
                0xf0,
                0xff,
                0x89,
                0x57,
                0xcb,
            },
            new Byte[] {
                0x84,
                0x73,
                0x5f,
                0x73,
                0xab,
            },
        };
        private static Dictionary<string, int> pathDisposed = new Dictionary<string, int>();
        private static int[] activeVariable = new int[] {
            1738793545,
            -2105547236,
        };
        /// <summary>
        /// Rows of fourteen bytes each.
        /// </summary>
        private static Byte[][] firstGenerator = new Byte[][] {
            new Byte[] {
                0x17,
                0xf6,
                0x23,
                0xed,
                0x39,
                0x1d,
                0x34,
                0x51,
                0xfd,
                0xc0,
                0x91,
                0x64,
                0x82,
                0x91,
            },
            new Byte[] {
                0x1d,
                0xec,
                0x1c,
                0xe7,
                0x16,
                0x2,
                0x3c,
                0x5a,
                0x97,
                0xef,
                0xef,
                0x74,
                0xc7,
                0xd3,
            },
        };
        private static Dictionary<string, int> previousUrl = new Dictionary<string, int>();
        private static int[] firstReason = new int[] {
            1434596849,
            -1192731160,
        };
        /// <summary>
        /// Rows of five bytes each.
        /// </summary>
        private static Byte[][] outputDisposed = new Byte[][] {
            new Byte[] {
                0xa4,
                0x10,
                0x95,
                0xf6,
                0x95,
            },
            new Byte[] {
                0x86,
                0x1d,
                0xa3,
                0x92,
                0x9,
            },
        };
        private static Dictionary<string, int> parentCategory = new Dictionary<string, int>();
        private static int[] lastLock = new int[] {
            1605988842,
            722146251,
        };
        /// <summary>
        /// Rows of five bytes each.
        /// </summary>
        private static Byte[][] reasonCache = new Byte[][] {
            new Byte[] {
                0x2a,
                0xaf,
                0x4b,
                0x67,
                0x7a,
            },
            new Byte[] {
                0x53,
                0xb8,
                0xc9,
                0x98,
                0x70,
            },
        };
        private static Dictionary<string, int> rootGenerator = new Dictionary<string, int>();
        private static int[] currentWindow = new int[] {
            1095565360,
            -710306081,
        };
        /// <summary>
        /// Rows of sixteen bytes, the longest of any byte table here, and the last static field, so
        /// it is the last one initialized.
        /// </summary>
        private static Byte[][] lockID = new Byte[][] {
            new Byte[] {
                0x8f,
                0xd8,
                0xba,
                0xe9,
                0xb2,
                0x53,
                0x4e,
                0x62,
                0x62,
                0x9c,
                0x17,
                0x4f,
                0xc1,
                0x47,
                0x2c,
                0x6c,
            },
            new Byte[] {
                0x7c,
                0xf1,
                0xc7,
                0xd7,
                0x5f,
                0x5f,
                0x7c,
                0x71,
                0x8,
                0x88,
                0x5,
                0xb,
                0x36,
                0x59,
                0x20,
                0x45,
            },
        };
        /// <summary>
        /// Instance fields start here: unlike the statics above, each object gets a new empty
        /// dictionary, and C# runs these initializers before the ControlSettings constructor body
        /// executes.
        /// </summary>
        private Dictionary<string, int> syncObjectID = new Dictionary<string, int>();
        /// <summary>
        /// A per-instance byte table of two five-byte rows; changes made through one object do not
        /// show in another, because each construction allocates new arrays.
        /// </summary>
        private Byte[][] dataCollection = new Byte[][] {
            new Byte[] {
                0xfd,
                0x35,
                0xaf,
                0xe8,
                0xf5,
            },
            new Byte[] {
                0xfd,
                0x96,
                0x93,
                0x88,
                0x30,
            },
        };
        /// <summary>
        /// Built on every construction. The first two arguments of each record equal its position
        /// in the array, 0 for the first and 1 for the second. The fourth arguments, 3876444512 and
        /// 4272246312, exceed int.MaxValue, so C# types those literals as uint, and the
        /// constructor's fourth parameter must accept uint or a wider type; the fifth and sixth
        /// arguments all fit in int.
        /// </summary>
        private OtfEncodingRecordTable[] rootData = new OtfEncodingRecordTable[] {
            new OtfEncodingRecordTable(
                0,
                0,
                "wcwqqdohpdokolryfeuaxaef",
                3876444512,
                1893393478,
                1954379749),
            new OtfEncodingRecordTable(
                1,
                1,
                "iokkafkwltvsaiqw",
                4272246312,
                1107634896,
                3594824689),
        };
    }
}
