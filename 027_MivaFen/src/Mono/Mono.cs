/*
 * Holds per-character width lookups for PDF fonts and packed bit storage. PackageStream and
 * StoreCollection extend PdfFontMetrics: the first looks widths up in a dictionary with a default,
 * and the second indexes a plain array. PluginManager reads its font dictionary in its
 * constructor: it fills a code-to-width map from the first descendant font's W array and builds a
 * PdfFontMetrics from that font's descriptor. ConfigCollection packs a one-dimensional run of bits
 * into 32-bit ints. DatabaseScope packs a two-dimensional grid the same way, row after row, and
 * can copy any row out as a ConfigCollection.
 */
namespace MivaFen.Mono
{
    internal class MenuItemService
    {
        internal ushort activeUserData;
        internal byte[] generatorHandle;
        internal ushort filterList;
        internal ushort optionsToken;
        internal ushort uriMap;
        internal ushort rootVersion;
        internal short syncObjectCount;
        internal short lineCollection;
        internal short lastVariable;
        internal short syncObjectSet;
        internal short handlerInstance;
        internal short nextQuery;
        internal short handlerSet;
    }

    /// <summary>
    /// Font metrics whose horizontal widths and optional vertical metrics are keyed by character
    /// code, each falling back to a default when a code has no entry.
    /// </summary>
    internal class PackageStream : MivaFen.Graphics.PdfFontMetrics
    {
        private System.Collections.Generic.Dictionary
            <int, double>
            charWidths;
        private System.Collections.Generic.Dictionary
            <int, double[]>
            verticalMetrics;

        /// <summary>
        /// Set only by the ConnectAddin setter, when the assigned encoding is a ReferenceResolver;
        /// it makes OpenIcon halve the default width for some code ranges.
        /// </summary>
        private bool halveWidths = false;
        private MivaFen.Core.Encodings.PdfEncoding encoding;

        private double defaultWidth = 0;
        /// <summary>
        /// FreeStore returns this same array instance for codes with no entry, so a caller that
        /// changes it changes the default for every later lookup.
        /// </summary>
        private double[] defaultVerticalMetrics = new double[] { -1000, 500, 880 };

        internal PackageStream(string fontName, double descent, double capHeight, double flags,
                    double stemV, double italicAngle, double missingWidth, double stemH,
                    double xHeight, double avgWidth, double[] fontBBox)
            : base(fontName, descent, capHeight, flags, stemV,
                    italicAngle, missingWidth, stemH, xHeight, avgWidth, fontBBox)
        {
            // verticalMetrics stays null here, so ReduceEditor reports false, and SortDomain must
            // be assigned before FreeStore is used, since FreeStore reads the dictionary without a
            // null check.
            this.charWidths = new System.Collections.Generic.Dictionary
                <int, double>();
        }

        /// <summary>
        /// Becomes true only once a vertical metrics dictionary has been assigned through
        /// SortDomain.
        /// </summary>
        internal override bool ReduceEditor
        {
            get { return (this.verticalMetrics != null); }
        }

        internal System.Collections.Generic.Dictionary
            <int, double> ExitEditor
        {
            get { return this.charWidths; }
            set { this.charWidths = value; }
        }

        internal System.Collections.Generic.Dictionary
            <int, double[]> SortDomain
        {
            get { return this.verticalMetrics; }
            set { this.verticalMetrics = value; }
        }

        internal MivaFen.Core.Encodings.PdfEncoding ConnectAddin
        {
            get { return this.encoding; }
            set
            {
                // Assigning the encoding also recomputes halveWidths, so the halving rule always
                // follows the encoding that was set last.
                this.encoding = value;
                this.halveWidths = (this.encoding is ReferenceResolver);
            }
        }

        internal double LoadConnection
        {
            get { return this.defaultWidth; }
            set { this.defaultWidth = value; }
        }

        internal double[] DisableStream
        {
            get { return this.defaultVerticalMetrics; }
            set { this.defaultVerticalMetrics = value; }
        }

        /// <summary>
        /// An explicit entry is returned as is, and is never halved. Otherwise the default is used,
        /// halved for codes below 128 or in 161..223 when halveWidths is set. With a default of
        /// 1000: code 65 gives 500, 200 gives 500, 150 gives 1000. The int cast truncates, so a
        /// default of 999 halved gives 499.
        /// </summary>
        internal override int OpenIcon(int charCode)
        {
            double width = 0;
            if (this.charWidths.TryGetValue(charCode, out width) == false)
            {
                width = this.defaultWidth;
                if (this.halveWidths == true)
                {
                    if ((charCode < 128) || ((charCode >= 161) && (charCode <= 223)))
                    { width = width / 2; }
                }
            }

            return (int)width;
        }

        /// <summary>
        /// The stored array is returned as is, not copied, and the shared default array is returned
        /// for any code without an entry.
        /// </summary>
        internal override double[] FreeStore(int charCode)
        {
            double[] widths = null;
            if (this.verticalMetrics.TryGetValue(charCode, out widths) == false)
            { widths = this.defaultVerticalMetrics; }

            return widths;
        }
    }

    /// <summary>
    /// Font metrics whose widths sit in an int array indexed directly by character code.
    /// </summary>
    internal class StoreCollection : MivaFen.Graphics.PdfFontMetrics
    {
        private int[] widths;

        internal StoreCollection(string fontName, double descent, double capHeight, double flags, double stemV,
            double italicAngle, double missingWidth, double stemH, double xHeight, double avgWidth, double[] fontBBox)
            : base(fontName, descent, capHeight, flags, stemV, italicAngle, missingWidth, stemH,
                   xHeight, avgWidth, fontBBox)
        {
            // 256 slots cover single-byte codes; ExitEditor can replace the array with one of
            // another length, and OpenIcon bounds its lookup by the actual Length.
            this.widths = new int[256];
        }

        internal int[] ExitEditor
        {
            get { return this.widths; }
            set { this.widths = value; }
        }

        /// <summary>
        /// Codes outside 0..Length-1 yield 0 instead of throwing; with the default array, both -1
        /// and 256 give 0.
        /// </summary>
        internal override int OpenIcon(int charCode)
        {
            int width = 0;
            if (charCode >= 0)
            {
                if (charCode < this.widths.Length)
                { width = this.widths[charCode]; }
            }

            return width;
        }
    }

    /// <summary>
    /// Font built from a COS dictionary. The first entry of its DescendantFonts array supplies the
    /// width table and the font descriptor.
    /// </summary>
    internal class PluginManager : MivaFen.Graphics.PdfFont
    {
        System.Collections.Generic.Dictionary<int, int> widths;
        /// <summary>
        /// Used when the descendant font has no DW entry, and for any code that the W array does
        /// not cover.
        /// </summary>
        private int defaultWidth = 1000;

        // Constructors
        //

        internal PluginManager(MivaFen.Core.Cos.PdfCosDictionary cosFontDictionary)
        {
            this.cosFont = cosFontDictionary;

            this.widths = new System.Collections.Generic.Dictionary<int, int>();
            this.defaultWidth = 1000;

            // FormatAssembly reads CosFont, so cosFont must already be assigned before this call.
            this.FormatAssembly();
        }

        internal override double DisconnectDomain
        {
            get
            {
                // Expects DescendantFonts and a FontDescriptor in its first entry to be present.
                // It tries one descriptor key and then a second, each read with a -1 default, so a
                // negative value counts as missing; if both are missing, 750 is used. The value is
                // scaled by Size/1000: Size 12 with 800 gives 9.6, and with both keys missing
                // gives 9.
                double descent = 750.0;
                MivaFen.Core.Cos.PdfCosDictionary cosFontDescriptor = null;

                MivaFen.Core.Cos.PdfCosArray descendantFonts = this.CosFont[MivaFen.Core.PdfNames.DescendantFonts] as MivaFen.Core.Cos.PdfCosArray;
                cosFontDescriptor = ((descendantFonts[0] as MivaFen.Core.Cos.PdfCosDictionary)[MivaFen.Core.PdfNames.FontDescriptor]) as MivaFen.Core.Cos.PdfCosDictionary;

                descent = cosFontDescriptor.InsertIcon(EmulatorEventArgs.EditComponent(66312), -1);
                if (descent < 0)
                {
                    descent = cosFontDescriptor.InsertIcon(EmulatorEventArgs.EditComponent(66263), -1);
                    if (descent < 0)
                    {
                        descent = 750.0;
                    }
                }

                return (this.Size * descent) / 1000;
            }
        }

        internal override double OpenXmlFile
        {
            // Returns Size unscaled, unlike DisconnectDomain.
            get { return this.Size; }
        }

        internal override bool ReduceEditor
        {
            get { return false; }
        }

        /// <summary>
        /// Parses the W array, which mixes two forms. "c [w1 w2 ...]" assigns consecutive codes
        /// starting at c. "first last w" assigns one width to the inclusive range. For example, [1
        /// [500 600] 10 12 250] sets code 1 to 500, code 2 to 600, and codes 10 to 12 to 250. Codes
        /// are limited to 0..65535.
        /// </summary>
        private void FormatAssembly()
        {
            MivaFen.Core.Cos.PdfCosDictionary cosFontDescriptor = null;

            MivaFen.Core.Cos.PdfCosArray descendantFonts = this.CosFont[MivaFen.Core.PdfNames.DescendantFonts] as MivaFen.Core.Cos.PdfCosArray;
            if (descendantFonts != null)
            {
                MivaFen.Core.Cos.PdfCosDictionary descendantFont = descendantFonts[0] as MivaFen.Core.Cos.PdfCosDictionary;
                if (descendantFont != null)
                {
                    this.defaultWidth = descendantFont.FreeDisk(MivaFen.Core.PdfNames.DW, 1000);
                    MivaFen.Core.Cos.PdfCosArray cosWidths = descendantFont[MivaFen.Core.PdfNames.W] as MivaFen.Core.Cos.PdfCosArray;
                    if (cosWidths != null)
                    {
                        int startChar;
                        int endChar;
                        int width;
                        int i;
                        int n;
                        int length = cosWidths.Length;
                        // Needs at least two remaining elements to read an entry; a trailing lone
                        // element is ignored.
                        for (i = 0; i + 1 < length;)
                        {
                            startChar = (int)cosWidths.GetElementAsNumber(i);
                            MivaFen.Core.Cos.PdfCosArray widthsArray = cosWidths[i + 1] as MivaFen.Core.Cos.PdfCosArray;
                            if (widthsArray != null)
                            {
                                n = widthsArray.Length;
                                for (int j = 0; j < n; j++)
                                {
                                    // Added as long so that startChar + j cannot overflow int
                                    // before the range checks.
                                    long code = (long)startChar + j;
                                    // Negative codes are skipped one by one, but the first code
                                    // above char.MaxValue ends the list, because later codes would
                                    // be larger still.
                                    if (code < 0)
                                    { continue; }
                                    if (code > char.MaxValue)
                                    { break; }
                                    width = (int)widthsArray.GetElementAsNumber(j);
                                    // The indexer overwrites, so a later W entry for the same code
                                    // replaces an earlier one.
                                    this.widths[(int)code] = width;
                                }
                                i += 2;
                            }
                            else
                            {
                                // A range entry needs three elements; if fewer remain, parsing
                                // stops.
                                if (i + 2 >= length)
                                { break; }
                                endChar = (int)cosWidths.GetElementAsNumber(i + 1);
                                width = (int)cosWidths.GetElementAsNumber(i + 2);
                                // Clamping turns -5..3 into 0..3; if endChar is below startChar,
                                // the loop assigns nothing.
                                int firstChar = System.Math.Max(startChar, 0);
                                int lastChar = System.Math.Min(endChar, (int)char.MaxValue);
                                for (int j = firstChar; j <= lastChar; j++)
                                { this.widths[j] = width; }
                                i += 3;
                            }
                        }
                    }

                    // The descriptor is taken only from the descendant font, so when
                    // DescendantFonts is absent or its first entry is not a dictionary,
                    // fontMetrics is left unassigned.
                    cosFontDescriptor = descendantFont[MivaFen.Core.PdfNames.FontDescriptor] as MivaFen.Core.Cos.PdfCosDictionary;
                }
            }

            if (cosFontDescriptor != null)
            {
                // The string is read from the descriptor with a default, its first character is
                // dropped by Substring(1), and the rest is passed through ImageToken.ClearBitmap.
                string fontName = ImageToken.ClearBitmap(cosFontDescriptor.ReplaceSolution(EmulatorEventArgs.EditComponent(66244), EmulatorEventArgs.EditComponent(131)).Substring(1));

                MivaFen.Core.Cos.PdfCosArray fontBBox = cosFontDescriptor[MivaFen.Core.PdfNames.FontBBox] as MivaFen.Core.Cos.PdfCosArray;
                // A missing FontBBox becomes four zeros, so FormatPlugin always has an array to
                // convert.
                if (fontBBox == null)
                { fontBBox = new MivaFen.Core.Cos.PdfCosArray(new double[4]); }

                // Each missing descriptor entry defaults to 0 here, unlike the -1 sentinel that
                // DisconnectDomain uses.
                double descent = cosFontDescriptor.InsertIcon(EmulatorEventArgs.EditComponent(66263), 0);
                double capHeight = cosFontDescriptor.InsertIcon(EmulatorEventArgs.EditComponent(66278), 0);
                double flags = cosFontDescriptor.InsertIcon(EmulatorEventArgs.EditComponent(66295), 0);
                double stemV = cosFontDescriptor.InsertIcon(EmulatorEventArgs.EditComponent(66312), 0);
                double italicAngle = cosFontDescriptor.InsertIcon(EmulatorEventArgs.EditComponent(66333), 0);
                double missingWidth = cosFontDescriptor.InsertIcon(EmulatorEventArgs.EditComponent(66350), 0);
                double stemH = cosFontDescriptor.InsertIcon(EmulatorEventArgs.EditComponent(66363), 0);
                double xHeight = cosFontDescriptor.InsertIcon(EmulatorEventArgs.EditComponent(66376), 0);
                double avgWidth = cosFontDescriptor.InsertIcon(EmulatorEventArgs.EditComponent(66395), 0);

                this.fontMetrics = new MivaFen.Graphics.PdfFontMetrics(fontName, descent, capHeight, flags, stemV, italicAngle,
                                                                           missingWidth, stemH, xHeight, avgWidth, fontBBox.FormatPlugin());
            }
        }

        internal override byte[] OpenIcon(MivaFen.Core.Encodings.PdfEncoding encoding, string text, double[] charWidths,
                                    bool option)
        {
            // The buffer gets two bytes for each element of NavigateDomain(text) plus two for the
            // delimiters. Three elements give 8 bytes. The text is written starting at offset 1,
            // and the first and last bytes are then set to the parentheses.
            byte[] resultText = new byte[(this.NavigateDomain(text).Length * 2) + 2];

            int index = ActionAttribute.HideSymbol.DisconnectDomain(text, resultText, 1);
            resultText[0] = (byte)'(';
            resultText[resultText.Length - 1] = (byte)')';

            return resultText;
        }

        /// <summary>
        /// TryGetValue sets width to 0 on a miss, so the default has to be reassigned after it;
        /// char limits the code to 0..65535, the range FormatAssembly stores.
        /// </summary>
        public override double GetCharWidth(char charCode)
        {
            int width = this.defaultWidth;
            if (this.widths.TryGetValue((int)charCode, out width) == false)
            { width = this.defaultWidth; }

            return width;
        }
    }

    /// <summary>
    /// Base type whose virtual members give fixed results unless overridden: SortPane returns null
    /// and EditComponent returns Int32.MaxValue.
    /// </summary>
    internal class ToolbarProvider
    {
        internal virtual byte[] SortPane(byte[] data)
        { return null; }

        internal virtual int EditComponent(byte[] data)
        { return System.Int32.MaxValue; }
    }

    /// <summary>
    /// Holds eight bytes, fixed at construction, exposed through read-only properties, one of them
    /// derived.
    /// </summary>
    internal class MenuItemManager
    {
        byte first;
        byte second;
        byte third;
        byte fourth;
        byte fifth;
        byte sixth;
        byte seventh;
        byte eighth;

        public MenuItemManager(byte first, byte second, byte third, byte fourth,
                                byte fifth, byte sixth, byte seventh, byte eighth)
        {
            this.first = first;
            this.second = second;
            this.third = third;
            this.fourth = fourth;
            this.fifth = fifth;
            this.sixth = sixth;
            this.seventh = seventh;
            this.eighth = eighth;
        }

        public byte EnablePath
        { get { return this.first; } }

        public byte UpdateTreeNode
        { get { return this.second; } }

        /// <summary>
        /// Computed in int and then truncated to the low 8 bits: first 20, second 20, third 10
        /// gives 390, which becomes 134.
        /// </summary>
        public byte LoadPath
        { get { return (byte)((this.first * this.second) - this.third); } }

        public byte ListOutline
        { get { return this.third; } }

        public byte RemoveFunction
        { get { return this.fourth; } }

        public byte ExtractTemplate
        { get { return this.fifth; } }

        public byte IncreaseCommand
        { get { return this.sixth; } }

        public byte ToggleAspect
        { get { return this.seventh; } }

        public byte ReduceAssistant
        { get { return this.eighth; } }
    }

    /// <summary>
    /// Fixed-size bit array. Bit i lives in int i&gt;&gt;5 at position i&amp;31, and
    /// generatorHandle keeps the logical size in bits.
    /// </summary>
    internal sealed class ConfigCollection
    {
        internal int[] activeUserData;
        internal int generatorHandle;

        /// <summary>
        /// size must be at least 1; storage is size rounded up to whole 32-bit ints.
        /// </summary>
        internal ConfigCollection(int size)
        {
            if (size < 1)
            { throw new System.ArgumentException(EmulatorEventArgs.EditComponent(79189)); }
            this.generatorHandle = size;
            this.activeUserData = ListOutline(size);
        }

        internal int ClearPlugin()
        {
            return this.generatorHandle;
        }

        /// <summary>
        /// Index 37 reads int 1, bit 5. The index is not checked against the logical size, so
        /// indices just past it read padding bits of the last int.
        /// </summary>
        internal bool OpenPackage(int index)
        {
            return (this.activeUserData[index >> 5] & (1 << (index & 0x1f))) != 0;
        }

        internal void FormatActivity(int index)
        {
            this.activeUserData[index >> 5] |= 1 << (index & 0x1f);
        }

        internal void SearchTemplate(int index)
        {
            this.activeUserData[index >> 5] ^= 1 << (index & 0x1f);
        }

        /// <summary>
        /// Replaces the whole 32-bit word that holds index with bits; DatabaseScope.UpdateTreeNode
        /// passes i&lt;&lt;5 to address word i.
        /// </summary>
        internal void ClearBitmap(int index, int bits)
        {
            this.activeUserData[index >> 5] = bits;
        }

        internal void FindContext()
        {
            int length = this.activeUserData.Length;
            for (int i = 0; i < length; i++)
            {
                this.activeUserData[i] = 0;
            }
        }

        /// <summary>
        /// Reports whether every bit in the half-open range [start, end) equals value. An empty
        /// range returns true, and end below start throws. For start 3 and end 40, word 0 is
        /// checked on bits 3..31 and word 1 on bits 0..7.
        /// </summary>
        internal bool EnablePath(int start, int end, bool value)
        {
            if (end < start)
            {
                throw new System.ArgumentException();
            }
            if (end == start)
            {
                return true;
            }
            // Makes end inclusive, so that lastInt and lastBit refer to the last bit actually in
            // range.
            end--;
            int firstInt;
            firstInt = start >> 5;
            int lastInt;
            lastInt = end >> 5;
            for (int i = firstInt; i <= lastInt; i++)
            {
                int firstBit = (i > firstInt) ? 0 : (start & 0x1f);
                int lastBit = (i < lastInt) ? 0x1f : (end & 0x1f);
                int mask;
                if (firstBit == 0 && lastBit == 31)
                {
                    // All 32 bits in range, so the mask is every bit set; partial words build
                    // their mask bit by bit.
                    mask = -1;
                }
                else
                {
                    mask = 0;
                    for (int j = firstBit; j <= lastBit; j++)
                    {
                        mask |= 1 << j;
                    }
                }
                if ((this.activeUserData[i] & mask) != (value ? mask : 0))
                {
                    return false;
                }
            }
            return true;
        }

        internal int[] UpdateTreeNode()
        {
            // The internal array itself is returned, so writes through it change this collection.
            return this.activeUserData;
        }

        /// <summary>
        /// Reverses the first generatorHandle bits, moving bit k to size-1-k: with size 5, bit 0
        /// moves to bit 4. Writing into a fresh array keeps reads unaffected by writes, and padding
        /// bits beyond the size end up cleared.
        /// </summary>
        internal void LoadPath()
        {
            int[] reversed = new int[this.activeUserData.Length];
            for (int i = this.generatorHandle, j = 0; j < i; j++)
            {
                if (this.OpenPackage(i - j - 1))
                {
                    reversed[j >> 5] |= 1 << (j & 0x1f);
                }
            }
            this.activeUserData = reversed;
        }

        /// <summary>
        /// Rounds up to whole ints: 32 gives 1, 33 gives 2.
        /// </summary>
        private static int[] ListOutline(int size)
        {
            int count = size >> 5;
            if ((size & 0x1f) != 0)
            {
                count++;
            }
            return new int[count];
        }

        /// <summary>
        /// Writes 'X' for set bits and '.' for clear ones, with a space before each group of eight,
        /// including the first. Size 10 with only bit 0 set gives " X....... ..".
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder(this.generatorHandle);
            for (int i = 0; i < this.generatorHandle; i++)
            {
                if ((i & 0x7) == 0)
                {
                    builder.Append(' ');
                }
                builder.Append(this.OpenPackage(i) ? 'X' : '.');
            }
            return builder.ToString();
        }
    }

    /// <summary>
    /// Two-dimensional bit grid, activeUserData wide and generatorHandle high. Each row takes
    /// filterList ints, and rows are stored one after another in optionsToken. Cell (x, y) is bit
    /// x&amp;31 of int y*filterList + (x&gt;&gt;5).
    /// </summary>
    internal sealed class DatabaseScope
    {
        internal int activeUserData;
        internal int generatorHandle;
        internal int filterList;
        internal int[] optionsToken;

        internal DatabaseScope(int dimension)
            : this(dimension, dimension)
        {
        }

        internal DatabaseScope(int width, int height)
        {
            if (width < 1 || height < 1)
            {
                throw new System.ArgumentException(EmulatorEventArgs.EditComponent(79475));
            }
            this.activeUserData = width;
            this.generatorHandle = height;
            // Rows are rounded up to whole ints so that each row starts on a word boundary; width
            // 33 gives 2 ints per row.
            int rowSize = width >> 5;
            if ((width & 0x1f) != 0)
            {
                rowSize++;
            }
            this.filterList = rowSize;
            this.optionsToken = new int[rowSize * height];
        }

        internal bool FormatActivity(int x, int y)
        {
            // With filterList 2, cell (40, 2) is int 5, bit 8. Neither coordinate is checked
            // against the grid size.
            int offset = (y * this.filterList) + (x >> 5);
            return ((this.optionsToken[offset] >> (x & 0x1f)) & 1) != 0;
        }

        internal void SearchTemplate(int x, int y)
        {
            int offset = (y * this.filterList) + (x >> 5);
            this.optionsToken[offset] |= 1 << (x & 0x1f);
        }

        internal void ClearBitmap(int x, int y)
        {
            int offset = (y * this.filterList) + (x >> 5);
            this.optionsToken[offset] ^= 1 << (x & 0x1f);
        }

        internal void FindContext()
        {
            int length = this.optionsToken.Length;
            for (int i = 0; i < length; i++)
            {
                this.optionsToken[i] = 0;
            }
        }

        /// <summary>
        /// Sets every cell with x in left..left+width-1 and y in top..top+height-1, one bit at a
        /// time. The origin must not be negative, both sizes must be at least 1, and the rectangle
        /// must lie inside the grid, otherwise it throws.
        /// </summary>
        internal void EnablePath(int left, int top, int width, int height)
        {
            if (top < 0 || left < 0)
            {
                throw new System.ArgumentException(EmulatorEventArgs.EditComponent(79258));
            }
            if (height < 1 || width < 1)
            {
                throw new System.ArgumentException(EmulatorEventArgs.EditComponent(79331));
            }
            int right = left + width;
            int bottom = top + height;
            if (bottom > this.generatorHandle || right > this.activeUserData)
            {
                throw new System.ArgumentException(EmulatorEventArgs.EditComponent(79404));
            }
            for (int i = top; i < bottom; i++)
            {
                int offset = i * this.filterList;
                for (int j = left; j < right; j++)
                {
                    this.optionsToken[offset + (j >> 5)] |= 1 << (j & 0x1f);
                }
            }
        }

        /// <summary>
        /// Copies row y into a ConfigCollection. The row passed in is reused if it holds at least
        /// width bits, otherwise a new one is made, so callers must use the returned instance.
        /// Whole words are copied, padding bits included, and the words of a larger reused row
        /// beyond filterList keep their previous contents.
        /// </summary>
        internal ConfigCollection UpdateTreeNode(int y, ConfigCollection row)
        {
            if (row == null || row.ClearPlugin() < this.activeUserData)
            {
                row = new ConfigCollection(this.activeUserData);
            }
            int offset = y * this.filterList;
            for (int i = 0; i < this.filterList; i++)
            {
                row.ClearBitmap(i << 5, this.optionsToken[offset + i]);
            }
            return row;
        }

        /// <summary>
        /// LoadPath and RemoveFunction both return the width; ListOutline returns the height.
        /// </summary>
        internal int LoadPath()
        {
            return this.activeUserData;
        }

        internal int ListOutline()
        {
            return this.generatorHandle;
        }

        internal int RemoveFunction()
        {
            return this.activeUserData;
        }

        public override string ToString()
        {
            // One line per row, ending in '\n', with one lookup string per cell for set versus
            // clear; the capacity allows width cells plus the newline for each row.
            System.Text.StringBuilder builder = new System.Text.StringBuilder(this.generatorHandle * (this.activeUserData + 1));
            for (int i = 0; i < this.generatorHandle; i++)
            {
                for (int j = 0; j < this.activeUserData; j++)
                {
                    builder.Append(this.FormatActivity(j, i) ? EmulatorEventArgs.EditComponent(79470) : EmulatorEventArgs.EditComponent(79465));
                }
                builder.Append('\n');
            }
            return builder.ToString();
        }
    }
}
