/*
 * Provides helpers for symbol layout, error correction and font metrics. TreeNodeContext keeps a
 * symbol's height, width, row and column units and block counts, and derives region counts and
 * sizes from them. QueueEventArgs computes Reed-Solomon parity over a Galois field built from a
 * caller-given size and reduction polynomial, in byte and short variants. OutlineLoader holds
 * static tables whose strings come from SolutionList.UncheckAction. GroupDictionary and
 * OptionsType extend PdfFontMetrics with per-code glyph widths: the first uses dictionaries with
 * fallbacks and optional vertical metrics, the second a plain array.
 */
using System.Collections.Generic;

namespace MivaFen.Mono
{
    /// <summary>
    /// Every field is set only in the constructor and has no setter. Each property either returns a
    /// field or computes from height or width and the matching unit.
    /// </summary>
    internal class TreeNodeContext
    {

        private int height;
        private int width;
        private int columnUnit;
        private int rowUnit;
        private int dataCount;
        private int errorCount;
        private int blockCount;
        private int blockSize;

        /// <summary>
        /// Stores the values as given, with no checks. A rowUnit or columnUnit of zero makes
        /// ReplaceSymbol, DisposeEmulator and the properties built on them throw
        /// DivideByZeroException when read.
        /// </summary>
        internal TreeNodeContext(int height,
        int width,
        int columnUnit,
        int rowUnit,
        int dataCount,
        int errorCount,
        int blockCount,
        int blockSize)
        {
            this.height = height;
            this.width = width;
            this.columnUnit = columnUnit;
            this.rowUnit = rowUnit;
            this.dataCount = dataCount;
            this.errorCount = errorCount;
            this.blockCount = blockCount;
            this.blockSize = blockSize;
        }

        internal int ChangeRegistry
        {
            get
            {
                return this.height;
            }
        }

        internal int FormatControl
        {
            get
            {
                return this.width;
            }
        }

        internal int ReplaceSymbol
        {
            get
            {
                // Removes two row units from the height and counts the whole units that fit in the
                // rest, truncating toward zero. Height 45 and rowUnit 10 give (45 - 20) / 10 = 2.
                // A height below twice the unit gives zero or a negative count: 15 gives 0, 5
                // gives -1.
                return (this.height - 2 * this.rowUnit) / this.rowUnit;
            }
        }

        internal int DisposeEmulator
        {
            get
            {
                // Same computation along the width. Width 30 and columnUnit 8 give (30 - 16) / 8 =
                // 1.
                return (this.width - 2 * this.columnUnit) / this.columnUnit;
            }
        }

        internal int CheckIcon
        {
            get
            {
                return this.columnUnit;
            }
        }

        internal int PublishOutline
        {
            get
            {
                return this.rowUnit;
            }
        }

        internal int ReplaceSelection
        {
            get
            {
                // Is the height minus two units, rounded down to a multiple of rowUnit. Height 45
                // and rowUnit 10 give 2 * 10 = 20, not 25.
                return this.ReplaceSymbol * this.rowUnit;
            }
        }

        internal int ListSolution
        {
            get
            {
                // Column counterpart of ReplaceSelection. Width 30 and columnUnit 8 give 1 * 8 =
                // 8.
                return this.DisposeEmulator * this.columnUnit;
            }
        }

        internal int BatchBuildStub
        {
            get
            {
                return this.dataCount;
            }
        }

        internal int PublishAction
        {
            get
            {
                return this.errorCount;
            }
        }

        internal int NavigateActivity
        {
            get
            {
                return this.blockCount;
            }
        }

        internal int PrintIcon
        {
            get
            {
                return this.blockSize;
            }
        }
    }

    /// <summary>
    /// Holds only static routines. The protected constructor blocks direct instantiation but still
    /// allows subclasses.
    /// </summary>
    internal class QueueEventArgs
    {

        protected QueueEventArgs()
        {
        }

        /// <summary>
        /// Multiplies two field elements by adding their discrete logs modulo fieldSize - 1 and
        /// mapping the sum back through expTable. Zero has no log, so it is handled first. With
        /// fieldSize 16, the logs of 2 and 8 are 1 and 3, so the product is expTable[4].
        /// </summary>
        private static int Multiply(int left, int right, int[] logTable, int[] expTable, int fieldSize)
        {
            if (left == 0 || right == 0)
            {
                return 0;
            }
            return expTable[(logTable[left] + logTable[right]) % (fieldSize - 1)];
        }

        /// <summary>
        /// Encodes the whole array by passing data.Length as the length.
        /// </summary>
        public static byte[] UncheckAction(byte[] data, int eccCount, int fieldSize, int polynomial)
        {
            return QueueEventArgs.UncheckAction(data, data.Length, eccCount, fieldSize, polynomial);
        }

        /// <summary>
        /// Computes parity for the first length entries of data in three stages: build the log and
        /// antilog tables, build the generator polynomial, then divide in a shift register. The
        /// tables are rebuilt on every call. Each parity value is cast to byte, so it is exact only
        /// while field elements stay below 256.
        /// </summary>
        public static byte[] UncheckAction(byte[] data, int length, int eccCount, int fieldSize, int polynomial)
        {
            int i;
            int j;
            int feedback;
            int[] logTable = new int[fieldSize];
            int[] expTable = new int[fieldSize];
            // Placeholder log for zero. Multiply never reads it, because it returns 0 for a zero
            // operand first.
            logTable[0] = 1 - fieldSize;
            expTable[0] = 1;
            i = 1;
            while (i < fieldSize)
            {
                // Each power is the previous one times 2. When a power reaches fieldSize, XOR with
                // polynomial brings it back below fieldSize, so polynomial must include that top
                // bit. With fieldSize 16 and polynomial 19, the powers run 1, 2, 4, 8, 3, 6, 12,
                // 11 and so on, and return to 1 at index 15.
                expTable[i] = expTable[i - 1] * 2;
                if (expTable[i] >= fieldSize)
                {
                    expTable[i] ^= polynomial;
                }
                // When the powers cycle back to 1 at index fieldSize - 1, logTable[1] becomes
                // fieldSize - 1. The modulo in Multiply treats that the same as 0.
                logTable[expTable[i]] = i;
                i++;
            }
            // Coefficients are stored lowest degree first. The polynomial starts as the constant 1
            // and is multiplied by (x + 2^i) for i = 1 to eccCount, so generator[eccCount] ends as
            // 1.
            int[] generator = new int[eccCount + 1];
            generator[0] = 1;
            i = 1;
            while (i <= eccCount)
            {
                generator[i] = 0;
                i++;
            }
            i = 1;
            while (i <= eccCount)
            {
                // Each step shifts every coefficient up one degree and adds the old coefficient
                // times 2^i. It works downward so that generator[j - 1] still holds the old value
                // when read. After i = 1 the polynomial is x + 2, held as {2, 1}.
                generator[i] = generator[i - 1];
                j = i - 1;
                while (j >= 1)
                {
                    generator[j] = (generator[j - 1] ^ QueueEventArgs.Multiply(generator[j], expTable[i], logTable, expTable, fieldSize));
                    j--;
                }
                generator[0] = QueueEventArgs.Multiply(generator[0], expTable[i], logTable, expTable, fieldSize);
                i++;
            }
            // Shift register for the running remainder, with the highest-degree term at index 0.
            // It has eccCount + 1 slots so the loop can read parity[j + 1] at j = eccCount - 1.
            // That last slot is never written, so it stays zero and is returned as the final
            // element.
            byte[] parity = new byte[eccCount + 1];
            i = 0;
            while (i < length)
            {
                // Adds the next data symbol to the leading remainder term. The register then
                // shifts one place toward index 0, adding feedback times each generator
                // coefficient from generator[eccCount - 1] down to generator[0]. After length
                // symbols, parity[0] to parity[eccCount - 1] hold the remainder of data times
                // x^eccCount divided by the generator.
                feedback = ((int)parity[0] ^ (int)data[i]);
                for (j = 0; j < eccCount; j++)
                {
                    parity[j] = (byte)((int)parity[j + 1] ^ QueueEventArgs.Multiply(feedback, generator[eccCount - j - 1], logTable, expTable, fieldSize));
                }
                i++;
            }
            return parity;
        }

        /// <summary>
        /// Same algorithm as the byte overload, but parity is stored as short so fields larger than
        /// 256 elements fit. It has no whole-array overload, so length is always required.
        /// </summary>
        public static short[] UncheckAction(short[] data, int length, int eccCount, int fieldSize, int polynomial)
        {
            int i;
            int j;
            int feedback;
            int[] logTable = new int[fieldSize];
            int[] expTable = new int[fieldSize];
            logTable[0] = 1 - fieldSize;
            expTable[0] = 1;
            i = 1;
            while (i < fieldSize)
            {
                expTable[i] = expTable[i - 1] * 2;
                if (expTable[i] >= fieldSize)
                {
                    expTable[i] ^= polynomial;
                }
                logTable[expTable[i]] = i;
                i++;
            }
            int[] generator = new int[eccCount + 1];
            generator[0] = 1;
            i = 1;
            while (i <= eccCount)
            {
                generator[i] = 0;
                i++;
            }
            i = 1;
            while (i <= eccCount)
            {
                generator[i] = generator[i - 1];
                j = i - 1;
                while (j >= 1)
                {
                    generator[j] = (generator[j - 1] ^ QueueEventArgs.Multiply(generator[j], expTable[i], logTable, expTable, fieldSize));
                    j--;
                }
                generator[0] = QueueEventArgs.Multiply(generator[0], expTable[i], logTable, expTable, fieldSize);
                i++;
            }
            // Same register layout as the byte version: eccCount + 1 slots, with the last one left
            // at zero.
            short[] parity = new short[eccCount + 1];
            i = 0;
            while (i < length)
            {
                feedback = ((int)parity[0] ^ (int)data[i]);
                for (j = 0; j < eccCount; j++)
                {
                    parity[j] = (short)((int)parity[j + 1] ^ QueueEventArgs.Multiply(feedback, generator[eccCount - j - 1], logTable, expTable, fieldSize));
                }
                i++;
            }
            return parity;
        }
    }

    /// <summary>
    /// Holds only static tables, each string produced once during type initialization by
    /// SolutionList.UncheckAction with the integer shown. The instance constructor does nothing.
    /// </summary>
    internal class OutlineLoader
    {

        // Constructors
        public OutlineLoader()
        {
        }

        /// <summary>
        /// Thirty-two entries, each from its own call.
        /// </summary>
        internal static string[] generatorToken = new string[] {
            SolutionList.UncheckAction(66497),
            SolutionList.UncheckAction(66530),
            SolutionList.UncheckAction(66573),
            SolutionList.UncheckAction(66620),
            SolutionList.UncheckAction(66675),
            SolutionList.UncheckAction(66702),
            SolutionList.UncheckAction(66739),
            SolutionList.UncheckAction(66780),
            SolutionList.UncheckAction(66829),
            SolutionList.UncheckAction(66868),
            SolutionList.UncheckAction(66917),
            SolutionList.UncheckAction(66970),
            SolutionList.UncheckAction(67031),
            SolutionList.UncheckAction(67064),
            SolutionList.UncheckAction(67107),
            SolutionList.UncheckAction(67154),
            SolutionList.UncheckAction(67209),
            SolutionList.UncheckAction(67248),
            SolutionList.UncheckAction(67297),
            SolutionList.UncheckAction(67350),
            SolutionList.UncheckAction(67411),
            SolutionList.UncheckAction(67436),
            SolutionList.UncheckAction(67471),
            SolutionList.UncheckAction(67510),
            SolutionList.UncheckAction(67557),
            SolutionList.UncheckAction(67582),
            SolutionList.UncheckAction(67617),
            SolutionList.UncheckAction(67656),
            SolutionList.UncheckAction(67703),
            SolutionList.UncheckAction(67730),
            SolutionList.UncheckAction(67767),
            SolutionList.UncheckAction(67808)
        };
        /// <summary>
        /// Eight rows of four strings. The first column repeats one call in every row, and other
        /// columns repeat calls across rows.
        /// </summary>
        internal static string[][] userDataSet = new string[][] {
            new string[] { SolutionList.UncheckAction(67857), SolutionList.UncheckAction(67868), SolutionList.UncheckAction(15611), SolutionList.UncheckAction(67881) },
            new string[] { SolutionList.UncheckAction(67857), SolutionList.UncheckAction(67868), SolutionList.UncheckAction(15611), SolutionList.UncheckAction(67906) },
            new string[] { SolutionList.UncheckAction(67857), SolutionList.UncheckAction(67868), SolutionList.UncheckAction(67931), SolutionList.UncheckAction(67881) },
            new string[] { SolutionList.UncheckAction(67857), SolutionList.UncheckAction(67934), SolutionList.UncheckAction(12249), SolutionList.UncheckAction(67881) },
            new string[] { SolutionList.UncheckAction(67857), SolutionList.UncheckAction(67934), SolutionList.UncheckAction(12249), SolutionList.UncheckAction(67906) },
            new string[] { SolutionList.UncheckAction(67857), SolutionList.UncheckAction(67947), SolutionList.UncheckAction(30098), SolutionList.UncheckAction(67881) },
            new string[] { SolutionList.UncheckAction(67857), SolutionList.UncheckAction(67947), SolutionList.UncheckAction(30098), SolutionList.UncheckAction(67906) },
            new string[] { SolutionList.UncheckAction(67857), SolutionList.UncheckAction(67956), SolutionList.UncheckAction(15611), SolutionList.UncheckAction(67906) }
        };
        /// <summary>
        /// Eight entries. Indexes 0 and 1, 3 and 4, and 5 and 6 each repeat one call.
        /// </summary>
        internal static string[] activeKeywords = new string[] {
            SolutionList.UncheckAction(67963),
            SolutionList.UncheckAction(67963),
            SolutionList.UncheckAction(67992),
            SolutionList.UncheckAction(68023),
            SolutionList.UncheckAction(68023),
            SolutionList.UncheckAction(68050),
            SolutionList.UncheckAction(68050),
            SolutionList.UncheckAction(68079)
        };
        /// <summary>
        /// Eight entries. Indexes 0 to 2 and 3 to 4 each repeat one call, as do 5 to 6.
        /// </summary>
        internal static string[] reasonList = new string[] {
            SolutionList.UncheckAction(68106),
            SolutionList.UncheckAction(68106),
            SolutionList.UncheckAction(68106),
            SolutionList.UncheckAction(68155),
            SolutionList.UncheckAction(68155),
            SolutionList.UncheckAction(68208),
            SolutionList.UncheckAction(68208),
            SolutionList.UncheckAction(68265)
        };
        /// <summary>
        /// Eight integers, the same count as the rows of userDataSet.
        /// </summary>
        internal static int[] categoryPosition = new int[] { 4, 6, 34, 4, 6, 4, 6, 6 };
        internal static string[] reasonCache = new string[] {
            SolutionList.UncheckAction(68366),
            SolutionList.UncheckAction(68405),
            SolutionList.UncheckAction(68446),
            SolutionList.UncheckAction(68489),
            SolutionList.UncheckAction(68526),
            SolutionList.UncheckAction(68561),
            SolutionList.UncheckAction(68600),
            SolutionList.UncheckAction(68641)
        };
        /// <summary>
        /// Eight rows of eleven numbers. Rows 3 to 7 are identical.
        /// </summary>
        internal static double[][] uriHeader = new double[][]
        {
            new double[] { 0.0, 875.0, -125.0, 250.0, 718.0, 500.0, 93.0, 93.0, 689.0, 1000.0, 500.0 },
            new double[] { 0.0, 857.0, -143.0, 250.0, 718.0, 500.0, 93.0, 93.0, 702.0, 1000.0, 500.0 },
            new double[]
            {
                0.0,
                1317.0,
                -340.0,
                250.0,
                742.0,
                501.0,
                80.0,
                0.0,
                500.0,
                1000.0,
                500.0
            },
            new double[] { 0.0, 880.0, -120.0, 250.0, 880.0, 616.0, 93.0, 93.0, 1000.0, 1000.0, 500.0 },
            new double[] { 0.0, 880.0, -120.0, 250.0, 880.0, 616.0, 93.0, 93.0, 1000.0, 1000.0, 500.0 },
            new double[] { 0.0, 880.0, -120.0, 250.0, 880.0, 616.0, 93.0, 93.0, 1000.0, 1000.0, 500.0 },
            new double[] { 0.0, 880.0, -120.0, 250.0, 880.0, 616.0, 93.0, 93.0, 1000.0, 1000.0, 500.0 },
            new double[] { 0.0, 880.0, -120.0, 250.0, 880.0, 616.0, 93.0, 93.0, 1000.0, 1000.0, 500.0 }
        };

    } // end class OutlineLoader

    /// <summary>
    /// Looks up widths in a code-to-width dictionary and vertical metrics in an optional second
    /// dictionary. Codes missing from either fall back to BuildPackage or DisableTemplate.
    /// </summary>
    internal class GroupDictionary : MivaFen.Graphics.PdfFontMetrics
    {

        private Dictionary<int, double> widths;
        private Dictionary<int, double[]> verticalMetrics;
        /// <summary>
        /// Set only by the ConnectAspect setter. When true, CopyClient halves the fallback width
        /// for some codes.
        /// </summary>
        private bool halveNarrowCodes;
        private MivaFen.Core.Encodings.PdfEncoding encoding;
        private double defaultWidth;
        private double[] defaultVerticalMetrics;

        internal GroupDictionary(string fontName, double metric1, double metric2, double metric3, double metric4, double metric5, double metric6, double metric7, double metric8, double metric9, double[] extraMetrics) : base(fontName, metric1, metric2, metric3, metric4, metric5, metric6, metric7, metric8, metric9, extraMetrics)
        {
            widths = new Dictionary<int, double>();
            halveNarrowCodes = false;
            // FindNode returns these three values for any code without its own entry.
            defaultVerticalMetrics = new double[] { -1000.0, 500.0, 880.0 };
        }
        
        /// <summary>
        /// True only while a dictionary is assigned through CloneSymbol. Assigning null makes it
        /// false again.
        /// </summary>
        internal override bool PrintIcon
        {
            get
            {
                return this.verticalMetrics != null;
            }
        }

        /// <summary>
        /// The setter replaces the whole dictionary rather than merging. CopyClient reads it
        /// directly, so it must not be null.
        /// </summary>
        internal Dictionary<int, double> DisableEmulator
        {
            get
            {
                return widths;
            }
            set
            {
                widths = value;
            }
        }

        internal Dictionary<int, double[]> CloneSymbol
        {
            get
            {
                return verticalMetrics;
            }
            set
            {
                verticalMetrics = value;
            }
        }

        internal MivaFen.Core.Encodings.PdfEncoding ConnectAspect
        {
            get
            {
                return encoding;
            }
            set
            {
                encoding = value;
                // Recomputed on every assignment, so the flag follows the current encoding. A null
                // encoding gives false, because the is test fails on null.
                halveNarrowCodes = encoding is PluginService;
            }
        }

        internal double BuildPackage
        {
            get
            {
                return defaultWidth;
            }
            set
            {
                defaultWidth = value;
            }
        }

        internal double[] DisableTemplate
        {
            get
            {
                return defaultVerticalMetrics;
            }
            set
            {
                defaultVerticalMetrics = value;
            }
        }

        /// <summary>
        /// Tries an explicit width first and returns it as stored; only the fallback can be halved.
        /// The double is truncated to int, so 999.5 becomes 999.
        /// </summary>
        internal override int CopyClient(int code)
        {
            double width;
            if (!widths.TryGetValue(code, out width))
            {
                width = defaultWidth;
                if (halveNarrowCodes)
                {
                    // Codes below 128, negatives included, and codes 161 to 223 get half the
                    // fallback. With BuildPackage 1000, code 65 or 200 gives 500, while code 300
                    // gives 1000. A fallback of 999 gives 499 after truncation.
                    if (code < 128 || (code >= 161 && code <= 223))
                    {
                        width /= 2.0;
                    }
                }
            }
            return (int)width;
        }

        /// <summary>
        /// Requires CloneSymbol to have been set, because TryGetValue is called on the dictionary
        /// directly; PrintIcon reports whether it is. The stored array itself is returned, so a
        /// caller that changes it alters the entry or the shared default.
        /// </summary>
        internal override double[] FindNode(int code)
        {
            double[] result;
            if (!verticalMetrics.TryGetValue(code, out result))
            {
                result = defaultVerticalMetrics;
            }
            return result;
        }
    }

    /// <summary>
    /// Widths are indexed directly by character code in an int array.
    /// </summary>
    internal class OptionsType : MivaFen.Graphics.PdfFontMetrics
    {

        private int[] widths;

        internal OptionsType(string fontName, double metric1, double metric2, double metric3, double metric4, double metric5, double metric6, double metric7, double metric8, double metric9, double[] extraMetrics) : base(fontName, metric1, metric2, metric3, metric4, metric5, metric6, metric7, metric8, metric9, extraMetrics)
        {
            // Starts as 256 zeros, so codes 0 to 255 report width 0 until DisableEmulator supplies
            // values.
            widths = new int[256];
        }

        /// <summary>
        /// The setter replaces the array, and its length becomes the bound CopyClient checks, so a
        /// longer array also serves codes above 255.
        /// </summary>
        internal int[] DisableEmulator
        {
            get
            {
                return widths;
            }
            set
            {
                widths = value;
            }
        }

        internal override int CopyClient(int code)
        {
            int result = 0;
            // Any code outside the array, negatives included, yields 0 instead of throwing.
            if (code >= 0 && code < widths.Length)
            {
                result = widths[code];
            }
            return result;
        }
    }
} // end MivaFen.Mono namespace
