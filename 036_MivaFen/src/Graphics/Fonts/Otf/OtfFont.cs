/*
 * Holds a font's parsed tables, keyed by tag and in typed fields, and turns them into glyph
 * lookups, metrics, outlines and PDF font objects. A code point is resolved through a fixed
 * sequence of cmap subtables and then, optionally, one substitution from glyphSubstitutions.
 * Callers record the glyphs they use in codePointMap through AddUsedGlyphs or SetGlyphCodePoints.
 * WriteFontSubset and CreateToUnicodeStream both read that map, so glyphs must be registered
 * before either runs. CreateFontDictionary builds either a simple TrueType dictionary, which reads
 * the widths filled by InitializeGlyphWidths, or a Type0 dictionary with one CID descendant.
 */
namespace MivaFen.Graphics.Fonts.Otf
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Services;
    using MivaFen.Win;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public partial class OtfFont
    {
        /// <summary>
        /// Set only by CreateFontDictionary, which copies its embedding argument here; the Loaded
        /// property exposes it.
        /// </summary>
        private bool loaded = false;
        /// <summary>
        /// Typed as object and reached only through the Stream property; nothing else in this class
        /// reads it.
        /// </summary>
        private object path;
        /// <summary>
        /// One 32-byte scratch buffer, reused by every PdfNumberReader short and F2Dot14 read in
        /// the glyph parsers instead of allocating a buffer per read.
        /// </summary>
        private byte[] argBuffer;
        private PdfTrueTypeFontFeatures fontFeatures;
        /// <summary>
        /// Keyed by the table's 32-bit tag number; GetFontTable is the lookup, and it yields null
        /// for a tag that has no entry.
        /// </summary>
        private Dictionary<int, OtfTable> tables;
        private OtfMaxpTable maxpTable;
        private OtfHmtxTable hmtxTable;
        private OtfCmapTable cmapTable;
        private OtfHeadTable headTable;
        private OtfHheaTable hheaTable;
        private OtfOS2Table os2Table;
        private OtfPostTable postTable;
        /// <summary>
        /// Exposed through the GlyphSubstitutionTable property rather than a property of its own
        /// name.
        /// </summary>
        private QueueLayout glyphPositioningTable;
        /// <summary>
        /// When null, GetCodePointGlyphIndex and GetCodePointGlyphIndices skip every feature
        /// substitution, including ligatures.
        /// </summary>
        private LineToken glyphSubstitutions;
        private ServerHelper lookupSetFactory;
        private ReferenceSerializer anchorContextFactory;
        /// <summary>
        /// Passed into the subsetter by WriteFontSubset and overwritten with the subsetter's value
        /// afterwards, so a subset pass can change it.
        /// </summary>
        private bool verticalMetrics = true;
        /// <summary>
        /// Both factors are 16.16 fixed-point multipliers: 65536 means 1.0 and 32768 means 0.5.
        /// </summary>
        private long verticalMetricsFactor;
        private long horizontalMetricsFactor;
        /// <summary>
        /// Maps a glyph index to the code points it stands for. WriteFontSubset hands it to the
        /// subsetter and CreateToUnicodeStream turns it into the ToUnicode stream. A later
        /// registration for the same glyph replaces the earlier one.
        /// </summary>
        private Dictionary<int, int[]> codePointMap;
        /// <summary>
        /// Holds 256 entries, one per single-byte character code, once InitializeGlyphWidths has
        /// run; it stays null until then.
        /// </summary>
        private double[] glyphWidths;

        internal OtfFont()
        {
            this.tables = new Dictionary<int, OtfTable>();
            this.argBuffer = new byte[32];
            this.codePointMap = new Dictionary<int, int[]>();
            // Glyph 0 is entered from the start with code point 0, so the map handed to the
            // subsetter always contains glyph 0.
            this.codePointMap[0] = new int[] { 0 };
            // Both factors start at 1.0 in 16.16 fixed point, so ScaleVertical and ScaleHorizontal
            // return their input unchanged until a factor is changed.
            this.horizontalMetricsFactor = this.verticalMetricsFactor = 65536L;
        }

        internal bool Loaded
        {
            get
            {
                return this.loaded;
            }
        }

        /// <summary>
        /// Holds the object assigned here as is; backed by the field named path.
        /// </summary>
        internal object Stream
        {
            get
            {
                return this.path;
            }
            set
            {
                this.path = value;
            }
        }

        internal PdfTrueTypeFontFeatures FontFeatures
        {
            get
            {
                return this.fontFeatures;
            }
            set
            {
                this.fontFeatures = value;
            }
        }

        internal Dictionary<int, OtfTable> Tables
        {
            get
            {
                return this.tables;
            }
            set
            {
                this.tables = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public OtfMaxpTable MaxpTable
        {
            get
            {
                return this.maxpTable;
            }
            internal set
            {
                this.maxpTable = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public OtfHmtxTable HmtxTable
        {
            get
            {
                return this.hmtxTable;
            }
            internal set
            {
                this.hmtxTable = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public OtfCmapTable CmapTable
        {
            get
            {
                return this.cmapTable;
            }
            internal set
            {
                this.cmapTable = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public OtfHeadTable HeadTable
        {
            get
            {
                return this.headTable;
            }
            internal set
            {
                this.headTable = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public OtfHheaTable HheaTable
        {
            get
            {
                return this.hheaTable;
            }
            internal set
            {
                this.hheaTable = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public OtfOS2Table Os2Table
        {
            get
            {
                return this.os2Table;
            }
            internal set
            {
                this.os2Table = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public OtfPostTable PostTable
        {
            get
            {
                return this.postTable;
            }
            internal set
            {
                this.postTable = value;
            }
        }

        /// <summary>
        /// Backed by glyphPositioningTable.
        /// </summary>
        internal QueueLayout GlyphSubstitutionTable
        {
            get
            {
                return this.glyphPositioningTable;
            }
            set
            {
                this.glyphPositioningTable = value;
            }
        }

        internal LineToken GlyphSubstitutions
        {
            get
            {
                return this.glyphSubstitutions;
            }
            set
            {
                this.glyphSubstitutions = value;
            }
        }

        internal ServerHelper LookupSetFactory
        {
            get
            {
                return this.lookupSetFactory;
            }
            set
            {
                this.lookupSetFactory = value;
            }
        }

        internal ReferenceSerializer AnchorContextFactory
        {
            get
            {
                return this.anchorContextFactory;
            }
            set
            {
                this.anchorContextFactory = value;
            }
        }

        internal string PostscriptName
        {
            get
            {
                TeltanexToken nameTable = this.GetFontTable(1851878757) as TeltanexToken; // 'name'
                if (nameTable != null)
                {
                    return nameTable.NavigateDrive();
                }

                // With no name table, the fallback name comes from resource 32 of ActivatorEditor,
                // the same value CreateFontDictionary uses as its default unique name.
                return ActivatorEditor.ConnectActivity(32);
            }
        }

        internal bool VerticalMetrics
        {
            get
            {
                return this.verticalMetrics;
            }
            set
            {
                this.verticalMetrics = value;
            }
        }

        /// <summary>
        /// Returns the head table's units per em, the same value as UnitsPerEm; headTable must be
        /// set before either property is read.
        /// </summary>
        internal int WritingDirection
        {
            get
            {
                return this.headTable.UnitsPerEm;
            }
        }

        internal int UnitsPerEm
        {
            get
            {
                return this.headTable.UnitsPerEm;
            }
        }

        internal double OffsetX
        {
            get
            {
                return 0;
            }
        }

        internal double OffsetY
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Constant false; GetGlyphPath builds outlines only from the glyf and loca tables.
        /// </summary>
        internal bool HasCffOutlines
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// TryGetValue leaves table null when the tag is absent, so a missing table yields null
        /// rather than an exception.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public OtfTable GetFontTable(int tableTag)
        {
            OtfTable table = null;
            this.tables.TryGetValue(tableTag, out table);

            return table;
        }

        /// <summary>
        /// Builds one integer key from the glyph pair and returns the first match among the kern
        /// table's subtables, in array order. The result is 0 when there is no kern table or no
        /// subtable holds the pair.
        /// </summary>
        internal short GetPairLeftValue(int leftGlyphIndex, int nextGlyphIndex)
        {
            short kern = 0;
            // The left glyph goes in the high 16 bits and the next glyph in the low bits: left 5
            // and next 7 give 5 * 65536 + 7 = 327687.
            int index = (leftGlyphIndex << 16) + nextGlyphIndex;

            ReferenceSerializer kernTable = this.GetFontTable(1801810542) as ReferenceSerializer; // 'kern'
            if (kernTable == null)
            {
                return 0;
            }

            // Subtables are searched in order, so when two of them define the same pair, the
            // earlier one wins.
            for (int i = 0; i < kernTable.OpenPartition.Length; i++)
            {
                if (kernTable.OpenPartition[i].OpenDomain.TryGetValue(index, out kern))
                {
                    return kern;
                }
            }

            return 0;
        }

        /// <summary>
        /// Reads hmtxTable.UnregisterSolution at the given index. A negative index or an index past
        /// the end of that array yields 0 instead of throwing.
        /// </summary>
        internal int GetGlyphIndex(int unicodeIndex)
        {
            int index = 0;

            if (unicodeIndex >= 0)
            {
                if (unicodeIndex < this.hmtxTable.UnregisterSolution.Length)
                {
                    index = this.hmtxTable.UnregisterSolution[unicodeIndex];
                }
            }

            return index;
        }

        /// <summary>
        /// Rewrites the array in place: each in-range entry is replaced by its UnregisterSolution
        /// value, and each negative or out-of-range entry becomes 0.
        /// </summary>
        internal void GetGlyphIndex(int[] unicodeIndex)
        {
            for (int i = 0; i < unicodeIndex.Length; i++)
            {
                if (unicodeIndex[i] >= 0)
                {
                    if (unicodeIndex[i] < this.hmtxTable.UnregisterSolution.Length)
                    {
                        unicodeIndex[i] = this.hmtxTable.UnregisterSolution[unicodeIndex[i]];
                        continue;
                    }
                }

                unicodeIndex[i] = 0;
            }
        }

        /// <summary>
        /// Adds the offsets from SelectGlyphPlacement to the caller's running values.
        /// RemoveGlyphPlacement subtracts the same offsets, so calling the two in turn for one
        /// glyph leaves the values as they were.
        /// </summary>
        internal void GetGlyphPlacement(int leftGlyphIndex, ref int widthAdjustment, ref int heightAdjustment)
        {
            int x = 0;
            int y = 0;

            this.SelectGlyphPlacement(leftGlyphIndex, ref x, ref y);
            widthAdjustment = widthAdjustment + x;
            heightAdjustment = heightAdjustment + y;
        }

        /// <summary>
        /// Like GetGlyphPlacement, but takes its offsets from SortGlyphPlacement, which tries the
        /// two lookups in the opposite order.
        /// </summary>
        internal void GetAlternateGlyphPlacement(int leftGlyphIndex, ref int widthAdjustment, ref int heightAdjustment)
        {
            int x = 0;
            int y = 0;

            this.SortGlyphPlacement(leftGlyphIndex, ref x, ref y);
            widthAdjustment = widthAdjustment + x;
            heightAdjustment = heightAdjustment + y;
        }

        /// <summary>
        /// Undoes GetGlyphPlacement for the same glyph by subtracting the offsets that
        /// SelectGlyphPlacement yields.
        /// </summary>
        internal void RemoveGlyphPlacement(int leftGlyphIndex, ref int widthAdjustment, ref int heightAdjustment)
        {
            int x = 0;
            int y = 0;

            this.SelectGlyphPlacement(leftGlyphIndex, ref x, ref y);
            widthAdjustment = widthAdjustment - x;
            heightAdjustment = heightAdjustment - y;
        }

        /// <summary>
        /// Undoes GetAlternateGlyphPlacement by subtracting the offsets from SortGlyphPlacement.
        /// </summary>
        internal void RemoveAlternateGlyphPlacement(int leftGlyphIndex, ref int widthAdjustment, ref int heightAdjustment)
        {
            int x = 0;
            int y = 0;

            this.SortGlyphPlacement(leftGlyphIndex, ref x, ref y);
            widthAdjustment = widthAdjustment - x;
            heightAdjustment = heightAdjustment - y;
        }

        /// <summary>
        /// DeployLine is tried first. Only when it reports false is DisableSelection tried, and
        /// when that succeeds the glyph's vertical origin is subtracted from the values it wrote.
        /// Both lookups write straight into the caller's ref values.
        /// </summary>
        internal void SelectGlyphPlacement(int leftGlyphIndex, ref int widthAdjustment, ref int heightAdjustment)
        {
            if (!this.DeployLine(leftGlyphIndex, ref widthAdjustment, ref heightAdjustment))
            {
                if (this.DisableSelection(leftGlyphIndex, ref widthAdjustment, ref heightAdjustment))
                {
                    int x = 0;
                    int y = 0;

                    this.GetVerticalOrigin(leftGlyphIndex, ref x, ref y);
                    widthAdjustment = widthAdjustment - x;
                    heightAdjustment = heightAdjustment - y;
                }
            }
        }
        /// <summary>
        /// The mirror of SelectGlyphPlacement: DisableSelection is tried first, then DeployLine,
        /// and when DeployLine succeeds the vertical origin is added rather than subtracted.
        /// </summary>
        internal void SortGlyphPlacement(int leftGlyphIndex, ref int widthAdjustment, ref int heightAdjustment)
        {
            if (!this.DisableSelection(leftGlyphIndex, ref widthAdjustment, ref heightAdjustment))
            {
                if (this.DeployLine(leftGlyphIndex, ref widthAdjustment, ref heightAdjustment))
                {
                    int x = 0;
                    int y = 0;

                    this.GetVerticalOrigin(leftGlyphIndex, ref x, ref y);
                    widthAdjustment = widthAdjustment + x;
                    heightAdjustment = heightAdjustment + y;
                }
            }
        }

        /// <summary>
        /// The x part is the value GetGlyphIndex returns for glyphIndex, halved with integer
        /// division (7 gives 3). The y part is the ascender from GetAscender. Both overwrite the
        /// ref values rather than adding to them.
        /// </summary>
        internal void GetVerticalOrigin(int glyphIndex, ref int widthAdjustment, ref int heightAdjustment)
        {
            widthAdjustment = this.GetGlyphIndex(glyphIndex) / 2;
            heightAdjustment = this.GetAscender();
        }

        /// <summary>
        /// Without an OS/2 table the ascender is taken as 0.8 em and truncated: 2048 units per em
        /// give 1638.
        /// </summary>
        internal int GetAscender()
        {
            if (this.os2Table == null)
            {
                return (int)(this.HeadTable.UnitsPerEm * 0.8);
            }

            return this.os2Table.STypoAscender;
        }

        /// <summary>
        /// Index -1 yields the fixed width 750 (0x2EE). An index past the end of Widths reuses the
        /// last width, or 750 when Widths is empty. Any other negative index would throw, because
        /// it reaches the array access.
        /// </summary>
        internal int GetGlyphWidth(int glyphIndex)
        {
            if (glyphIndex == -1)
            {
                return 0x2EE;
            }
            else if (glyphIndex >= this.hmtxTable.Widths.Length)
            {
                if (this.hmtxTable.Widths.Length != 0)
                {
                    return this.hmtxTable.Widths[this.hmtxTable.Widths.Length - 1];
                }

                return 0x2EE;
            }
            else
            {
                return this.hmtxTable.Widths[glyphIndex];
            }
        }

        /// <summary>
        /// Follows the same pattern as GetGlyphWidth but reads UnregisterSolution, with 1536 as the
        /// default for index -1 or an empty array.
        /// </summary>
        internal ushort GetGlyphAdvance(int glyphIndex)
        {
            if (glyphIndex == -1)
            {
                return 1536;
            }
            else if (glyphIndex >= this.hmtxTable.UnregisterSolution.Length)
            {
                if (this.hmtxTable.UnregisterSolution.Length != 0)
                {
                    return this.hmtxTable.UnregisterSolution[this.hmtxTable.UnregisterSolution.Length - 1];
                }

                return 1536;
            }
            else
            {
                return this.hmtxTable.UnregisterSolution[glyphIndex];
            }
        }

        /// <summary>
        /// Multiplies by the 16.16 vertical factor and rounds; see ScaleValue.
        /// </summary>
        internal int ScaleVertical(short value)
        {
            return this.ScaleValue(value, this.verticalMetricsFactor);
        }

        internal int ScaleHorizontal(short value)
        {
            return this.ScaleValue(value, this.horizontalMetricsFactor);
        }

        /// <summary>
        /// The short is widened to long before multiplying, so the product cannot overflow. Adding
        /// 0x8000 before the 16-bit shift rounds halves upward: 101 with factor 32768 gives
        /// (3309568 + 32768) &gt;&gt; 16 = 51, where plain truncation would give 50.
        /// </summary>
        private int ScaleValue(short value, long factor)
        {
            return (int)((value * factor + 0x8000) >> 16);
        }

        private double ScaleValue(short value, double factor)
        {
            return value * factor;
        }

        /// <summary>
        /// Passes null features, so the answer reflects the cmap lookup alone, with no substitution
        /// applied.
        /// </summary>
        internal bool HasGlyph(int codePoint)
        {
            return this.GetCodePointGlyphIndex(codePoint, null) != -1;
        }

        internal int GetCharGlyphIndex(char codePoint, PdfTrueTypeFontFeatures features)
        {
            return this.GetCodePointGlyphIndex(codePoint, features);
        }

        /// <summary>
        /// Tries cmap subtables in a fixed order and stops at the first one that maps the code
        /// point; -1 means not found. Each later subtable is consulted only while glyphIndex is
        /// still -1. With no cmap table the result is always -1.
        /// </summary>
        internal int GetCodePointGlyphIndex(int codePoint, PdfTrueTypeFontFeatures features)
        {
            int glyphIndex = -1;

            if (this.cmapTable == null)
            {
                return glyphIndex;
            }

            // Try to find glyhp index using cmap table: 3,1 subtable (Windows Unicode BMP).
            OtfEncodingRecordTable subtable = this.cmapTable.ProcessDeployment(3, 1);
            if (subtable != null)
            {
                if (subtable.EncodingMap.ContainsKey(codePoint))
                {
                    glyphIndex = subtable.EncodingMap[codePoint];
                }
                else if (codePoint < 256)
                {
                    char[] converted = MemoryEditor.RemoveAssistant.ConnectMemory(codePoint);
                    if (subtable.EncodingMap.ContainsKey(converted[0]))
                    {
                        glyphIndex = subtable.EncodingMap[converted[0]];
                    }
                }
            }

            if (glyphIndex == -1)
            {
                // Next try to find glyphIndex using cmap table: 3,10 subtable (Windows Unicode UCS4).
                OtfEncodingRecordTable subtable2 = this.cmapTable.ProcessDeployment(3, 10);
                if (subtable2 != null)
                {
                    if (subtable2.EncodingMap.ContainsKey(codePoint))
                    {
                        glyphIndex = subtable2.EncodingMap[codePoint];
                    }
                }
            }

            if (glyphIndex == -1)
            {
                // Next try to find glyphIndex using cmap table: 3,0 subtable (Windows Symbol)
                OtfEncodingRecordTable subtable3 = this.cmapTable.ProcessDeployment(3, 0);
                if (subtable3 != null)
                {
                    if (subtable3.EncodingMap.ContainsKey(codePoint))
                    {
                        glyphIndex = subtable3.EncodingMap[codePoint];
                    }
                }
            }

            if (glyphIndex == -1)
            {
                // Try to find glyphIndex using cmap table: 0,3 subtable (Unicode 2.0, BMP only).
                OtfEncodingRecordTable subtable4 = this.cmapTable.ProcessDeployment(0, 3);
                if (subtable4 != null)
                {
                    if (subtable4.EncodingMap.ContainsKey(codePoint))
                    {
                        glyphIndex = subtable4.EncodingMap[codePoint];
                    }
                }
            }

            if (glyphIndex == -1)
            {
                // Try to find glyphIndex using cmap table: 1,0 subtable (Macintosh standard encoding, US roman).
                int converted = VectorSite.RemoveAssistant.IncreaseSelection((char)codePoint);
                OtfEncodingRecordTable subtable5 = this.cmapTable.ProcessDeployment(1, 0);
                if (subtable5 != null)
                {
                    if (subtable5.EncodingMap.ContainsKey(converted))
                    {
                        glyphIndex = subtable5.EncodingMap[converted];
                    }
                }
            }

            if (glyphIndex == -1)
            {
                // Try to find glyphIndex using any encoding record in cmap table.
                OtfEncodingRecordTable subtable6 = this.cmapTable.OrderMethod(new ushort[] { 3, 1, 3, 0, 1, 0, 0, 3, 3, 10 });
                if (subtable6 != null)
                {
                    if (subtable6.EncodingMap.ContainsKey(codePoint))
                    {
                        glyphIndex = subtable6.EncodingMap[codePoint];
                    }
                }
            }

            // At most one substitution is applied: the else-if chain takes the first enabled
            // feature, in the order vertical glyphs, uppercase small caps, lowercase small caps,
            // old-style figures. A glyph that was not found (-1) is never substituted.
            if (glyphIndex != -1 && features != null)
            {
                if (features.EnableVerticalGlyphs && this.glyphSubstitutions != null)
                {
                    glyphIndex = this.glyphSubstitutions.EditSelection(glyphIndex);
                }
                else if (features.EnableSmallCapsForUppercase && this.glyphSubstitutions != null)
                {
                    glyphIndex = this.glyphSubstitutions.CopySolution(glyphIndex);
                }
                else if (features.EnableSmallCapsForLowercase && this.glyphSubstitutions != null)
                {
                    glyphIndex = this.glyphSubstitutions.ChangeControl(glyphIndex);
                }
                else if (features.EnableOldStyleFigures && this.glyphSubstitutions != null)
                {
                    glyphIndex = this.glyphSubstitutions.ClearOptions(glyphIndex);
                }
            }

            return glyphIndex;
        }

        /// <summary>
        /// Maps each code point on its own, so an unmapped code point gives -1 in its slot. With
        /// standard ligatures enabled, the whole sequence then goes through
        /// glyphSubstitutions.SelectMethod, which can return a different number of glyphs.
        /// </summary>
        internal int[] GetCodePointGlyphIndices(int[] codePoints, PdfTrueTypeFontFeatures features)
        {
            int[] glyphIndices = new int[codePoints.Length];
            for (int i = 0; i < codePoints.Length; i++)
            {
                glyphIndices[i] = this.GetCodePointGlyphIndex(codePoints[i], features);
            }

            if (features != null && features.EnableStandardLigatures && this.glyphSubstitutions != null)
            {
                // The substitution call works on ushort glyph indices, so each int is narrowed
                // before the call.
                ushort[] buffer = new ushort[glyphIndices.Length];
                for (int i = 0; i < glyphIndices.Length; i++)
                {
                    buffer[i] = (ushort)glyphIndices[i];
                }

                buffer = this.glyphSubstitutions.SelectMethod(buffer);

                // The ushort result is copied back into a fresh int array only when its length
                // differs from the input.
                if (buffer.Length != glyphIndices.Length)
                {
                    glyphIndices = new int[buffer.Length];
                    for (int i = 0; i < glyphIndices.Length; i++)
                    {
                        glyphIndices[i] = buffer[i];
                    }
                }
            }

            return glyphIndices;
        }

        /// <summary>
        /// Registers a glyph with the single code point '*', for a glyph whose real code point is
        /// not known. Any existing entry for that glyph is replaced.
        /// </summary>
        internal void AddUsedGlyphs(int glyphIndex)
        {
            codePointMap[glyphIndex] = new int[] { '*' };
        }

        internal void AddUsedGlyphs(int[] glyphIndices)
        {
            for (int i = 0; i < glyphIndices.Length; i++)
            {
                codePointMap[glyphIndices[i]] = new int[] { '*' };
            }
        }

        /// <summary>
        /// Converts the text to code points with RegistryCollection.RegisterClient and maps each
        /// one with the given features. Each glyph found is stored against its code point, and code
        /// points with no glyph are skipped.
        /// </summary>
        internal void AddUsedGlyphs(string text, PdfTrueTypeFontFeatures features)
        {
            int[] codePoints = RegistryCollection.RegisterClient(text);

            for (int i = 0; i < codePoints.Length; i++)
            {
                int glyphIndex = this.GetCodePointGlyphIndex(codePoints[i], features);
                if (glyphIndex >= 0)
                {
                    int[] unicodeIndices;
                    // Code points 128 through 159 are passed through
                    // MemoryEditor.RemoveAssistant.ConnectMemory, and the first char of the result
                    // is stored instead of the raw value.
                    if (codePoints[i] >= 128 && codePoints[i] < 160)
                    {
                        unicodeIndices = new int[] { MemoryEditor.RemoveAssistant.ConnectMemory(codePoints[i])[0] };
                    }
                    else
                    {
                        unicodeIndices = new int[] { codePoints[i] };
                    }

                    // When two code points reach the same glyph, the later one in the text wins,
                    // because the assignment replaces the entry.
                    codePointMap[glyphIndex] = unicodeIndices;
                }
            }
        }

        /// <summary>
        /// Replaces any code points already recorded for the glyph with the given array, which is
        /// stored as passed.
        /// </summary>
        internal void SetGlyphCodePoints(int glyphIndex, int[] unicodeIndices)
        {
            this.codePointMap[glyphIndex] = unicodeIndices;
        }

        /// <summary>
        /// Builds a ToolboxAttribute over this font and the current codePointMap, so every glyph
        /// must be registered before this call. Its ListComponent result is returned.
        /// </summary>
        internal PdfBlockStream WriteFontSubset(PdfBlockStream stream)
        {
            ToolboxAttribute subsetter = new ToolboxAttribute(this, codePointMap);
            subsetter.IncreaseSelection = this.verticalMetrics;

            PdfBlockStream newStream = subsetter.ListComponent();

            // Output from the subsetter's ConnectMemory is appended to the caller's stream only
            // when the subsetter produced it.
            if (subsetter.ConnectMemory != null)
            {
                subsetter.ConnectMemory.WriteTo(stream);
            }

            // Reads the flag back after ListComponent, because the subsetter may have changed it
            // during subsetting.
            this.verticalMetrics = subsetter.IncreaseSelection;

            return newStream;
        }

        /// <summary>
        /// Returns null when either loca or glyf is missing, when the index is out of range, or
        /// when the glyph's data is too short. Otherwise it returns a PdfPath, which may stay empty
        /// if parsing fails partway.
        /// </summary>
        internal PdfPath GetGlyphPath(int glyphIndex)
        {
            PdfPath path = null;

            OtfGlyfTable glyfTable = this.GetFontTable(1735162214) as OtfGlyfTable; // 'glyf'
            OtfLocaTable locaTable = this.GetFontTable(1819239265) as OtfLocaTable; // 'loca'
            if (locaTable != null)
            {
                if (glyfTable != null)
                {
                    uint[] offsets = locaTable.Offsets;
                    // Every parsing exception is swallowed by the empty catch, so malformed glyph
                    // data gives an empty or partly built path instead of an error.
                    try
                    {
                        if (glyphIndex >= 0)
                        {
                            if (offsets != null)
                            {
                                // loca holds one more offset than there are glyphs, and a glyph's
                                // data runs from its own offset to the next one, so the last valid
                                // index is Length - 2.
                                if (glyphIndex < (offsets.Length - 1))
                                {
                                    uint offsetStart = offsets[glyphIndex];
                                    uint offsetEnd = offsets[glyphIndex + 1];

                                    // A glyf record begins with a 10-byte header: the contour
                                    // count and four bounding-box shorts. A glyph with 10 bytes or
                                    // fewer, such as an empty space glyph, gets a PdfPath with no
                                    // contours.
                                    if ((offsetEnd - offsetStart) > 10)
                                    {
                                        path = new PdfPath();
                                        MemoryStream ms = new MemoryStream(glyfTable.TableData);

                                        ms.Seek(offsets[glyphIndex], SeekOrigin.Begin);

                                        // This first read of the contour count only chooses the
                                        // parser. ReadSimpleGlyph seeks back and reads it again,
                                        // while ReadCompositeGlyph continues from the current
                                        // position.
                                        short numberOfContours = PdfNumberReader.ReadShort(ms, this.argBuffer);
                                        // In glyf data a positive contour count marks a simple
                                        // glyph and a negative one marks a composite. A count of 0
                                        // also takes the composite branch here.
                                        if (numberOfContours > 0)
                                        {
                                            this.ReadSimpleGlyph(ms, offsets, glyphIndex, path, null);
                                        }
                                        else
                                        {
                                            this.ReadCompositeGlyph(ms, offsets, path);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            return path;
        }

        /// <summary>
        /// Seeks to the glyph's own offset, so the stream's position on entry does not matter. It
        /// decodes the contour end points, flags and delta-coded coordinates, applies the optional
        /// transform, and appends the result to path.
        /// </summary>
        private void ReadSimpleGlyph(Stream stream, uint[] offsets, int glyphIndex, PdfPath path, PdfMatrix transform)
        {
            if (glyphIndex < 0 || glyphIndex >= offsets.Length)
            {
                return;
            }

            long v = stream.Seek(offsets[glyphIndex], SeekOrigin.Begin);
            short numberOfContours = PdfNumberReader.ReadShort(stream, this.argBuffer);
            // A glyph with no contours, a composite glyph, or one claiming more than 128 contours
            // adds nothing to the path.
            if (numberOfContours <= 0 || numberOfContours > 128)
            {
                return;
            }

            // These four shorts are the bounding box; they are read only to advance the stream and
            // are never used.
            short offsetMinStart = PdfNumberReader.ReadShort(stream, this.argBuffer);
            short offsetMinEnd = PdfNumberReader.ReadShort(stream, this.argBuffer);
            short offsetMaxStart = PdfNumberReader.ReadShort(stream, this.argBuffer);
            short offsetMaxEnd = PdfNumberReader.ReadShort(stream, this.argBuffer);

            // The four extra points are appended after the real points. All of them stay at (0,
            // 0), so the shift below only runs if that changes.
            PdfPoint[] phantomPoints = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };

            int i = 0;
            ushort[] endPtsOfContours = new ushort[numberOfContours];

            for (i = 0; i < numberOfContours; i++)
            {
                endPtsOfContours[i] = PdfNumberReader.ReadUShort(stream, this.argBuffer);
            }

            // The instruction bytes are skipped without being read; the flags array starts right
            // after them.
            int instructionLength = PdfNumberReader.ReadUShort(stream, this.argBuffer);
            long v2 = stream.Seek(instructionLength, SeekOrigin.Current);

            // Contour end indices are zero-based and the last one closes the final contour, so end
            // points {3, 7} give 8 points.
            int pointCount = endPtsOfContours[endPtsOfContours.Length - 1] + 1;

            PdfPoint[] points = new PdfPoint[pointCount + 4];
            byte[] flags = new byte[pointCount + 4];

            for (i = 0; i < pointCount; i++)
            {
                byte flag = (byte)PdfNumberReader.ReadByte(stream);
                flags[i] = flag;
                points[i] = new PdfPoint();

                // Flag bit 0x08 means the next byte is a repeat count for this same flag. Writes
                // are bounded by pointCount, so a count that runs past the last point advances i
                // without writing out of range.
                if ((flags[i] & 0x08) == 0x08)
                {
                    byte repeat;
                    for (repeat = (byte)PdfNumberReader.ReadByte(stream); repeat > 0; repeat--)
                    {
                        i++;
                        if (i < pointCount)
                        {
                            flags[i] = flag;
                            points[i] = new PdfPoint();
                        }
                    }
                }
            }

            int dx = 0;
            int position = 0;

            // X coordinates are stored as deltas from the previous point. Flag 0x02 means a
            // one-byte magnitude whose sign comes from 0x10 (set means positive). Without 0x02, a
            // set 0x10 means the same x as before (delta 0), and a clear 0x10 means a signed
            // two-byte delta follows.
            for (i = 0; i < pointCount; i++)
            {
                dx = 0;
                if ((flags[i] & 0x02) != 0)
                {
                    dx = PdfNumberReader.ReadByte(stream);
                    if ((flags[i] & 0x10) == 0)
                    {
                        dx = -dx;
                    }
                }
                else if ((flags[i] & 0x10) == 0)
                {
                    dx = PdfNumberReader.ReadShort(stream, this.argBuffer);
                }

                position += dx;
                points[i].X = position;

                // Clearing 0x12 leaves the on-curve bit 0x01 and the y bits 0x04 and 0x20 in
                // place. The y pass below and CreateContourPath read those bits later.
                flags[i] = (byte)(flags[i] & ~0x12);
            }

            dx = 0;
            position = 0;

            // Y coordinates follow all x coordinates in the data and use the same scheme with bits
            // 0x04 and 0x20; they must be read in this order.
            for (i = 0; i < pointCount; i++)
            {
                dx = 0;
                if ((flags[i] & 0x04) != 0)
                {
                    dx = PdfNumberReader.ReadByte(stream);

                    if ((flags[i] & 0x20) == 0)
                    {
                        dx = -dx;
                    }
                }
                else if ((flags[i] & 0x20) == 0)
                {
                    dx = PdfNumberReader.ReadShort(stream, this.argBuffer);
                }

                position += dx;
                points[i].Y = position;

                flags[i] = (byte)(flags[i] & ~0x12);
            }

            Array.Copy(phantomPoints, 0, points, pointCount, 4);

            pointCount += 4;

            // The shift moves every point left by the first phantom point's x, so that phantom
            // point would end up at x = 0.
            if (phantomPoints[0].X != 0)
            {
                double shift = phantomPoints[0].X;
                for (i = 0; i < pointCount; i++)
                {
                    points[i].X -= shift;
                }
            }

            // Composite components arrive with a transform; it is applied to all points before the
            // contours are built.
            if (transform != null)
            {
                transform.TransformPoints(points);
            }

            // If CreateContourPath throws, this glyph's contours are dropped and the exception is
            // swallowed, leaving path with whatever earlier components added.
            try
            {
                PdfPath gpath = this.CreateContourPath(endPtsOfContours, points, flags);

                path.AddPath(gpath);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads every component record first and draws them only afterwards. Drawing calls
        /// ReadSimpleGlyph, which seeks elsewhere in the shared stream, so interleaving the two
        /// would lose the read position. Components draw into the same path, each under its own
        /// matrix.
        /// </summary>
        private void ReadCompositeGlyph(Stream stream, uint[] offsets, PdfPath path)
        {
            OtfCompositeGlyph compositeGlyph = null;

            ushort flags = 0;

            List<OtfCompositeGlyph> compositeGlyphs = new List<OtfCompositeGlyph>();

            // The stream sits just after the contour count, so these four reads skip the
            // composite's bounding box.
            PdfNumberReader.ReadShort(stream, this.argBuffer);
            PdfNumberReader.ReadShort(stream, this.argBuffer);
            PdfNumberReader.ReadShort(stream, this.argBuffer);
            PdfNumberReader.ReadShort(stream, this.argBuffer);
            // Components are read at least once and continue while the MORE_COMPONENTS bit is set
            // in the last flags read.
            do
            {
                compositeGlyph = new OtfCompositeGlyph();
                compositeGlyphs.Add(compositeGlyph);

                flags = PdfNumberReader.ReadUShort(stream, this.argBuffer);
                compositeGlyph.Flags = flags;
                compositeGlyph.GlyphIndex = PdfNumberReader.ReadUShort(stream, this.argBuffer);

                compositeGlyph.XScale = 1;
                compositeGlyph.YScale = 1;

                // Flag 0x0001 selects two 16-bit arguments; without it, each argument is one
                // signed byte.
                if ((flags & 0x0001) == 0x0001)
                {
                    compositeGlyph.Argument1 = PdfNumberReader.ReadShort(stream, this.argBuffer);
                    compositeGlyph.Argument2 = PdfNumberReader.ReadShort(stream, this.argBuffer);
                }
                else
                {
                    // Casting to sbyte keeps the byte's sign, so 0xFF becomes -1 rather than 255.
                    compositeGlyph.Argument1 = (sbyte)PdfNumberReader.ReadByte(stream);
                    compositeGlyph.Argument2 = (sbyte)PdfNumberReader.ReadByte(stream);
                }

                // Scale layouts, tested in order: 0x0008 gives one uniform F2Dot14 scale, 0x0040
                // separate x and y scales, and 0x0080 (or flags exactly 0x110F) a full 2x2 matrix.
                // When none is set, both scales stay at 1.
                if ((flags & 0x0008) == 0x0008)
                {
                    compositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(stream, this.argBuffer);
                    compositeGlyph.YScale = compositeGlyph.XScale;
                }
                else if ((flags & 0x0040) == 0x0040)
                {
                    compositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(stream, this.argBuffer);
                    compositeGlyph.YScale = PdfNumberReader.ReadF2Dot14(stream, this.argBuffer);
                }
                else if (((flags & 0x0080) == 0x0080) || (flags == 0x110F))
                {
                    // The 2x2 case reads four F2Dot14 values in the order xScale, scale01,
                    // scale10, yScale.
                    compositeGlyph.XScale = PdfNumberReader.ReadF2Dot14(stream, this.argBuffer);
                    compositeGlyph.Scale01 = PdfNumberReader.ReadF2Dot14(stream, this.argBuffer);
                    compositeGlyph.Scale10 = PdfNumberReader.ReadF2Dot14(stream, this.argBuffer);
                    compositeGlyph.YScale = PdfNumberReader.ReadF2Dot14(stream, this.argBuffer);
                }
            }
            while ((flags & 0x0020) != 0); // 0x0020 is MORE_COMPONENTS

            // Each component is drawn from its own matrix, whose offsets come from its arguments
            // and whose scale part comes from its scale fields.
            for (int i = 0; i < compositeGlyphs.Count; i++)
            {
                compositeGlyph = compositeGlyphs[i];

                // These values are declared for each component, so a component that sets no offset
                // or scale gets no offset and a scale of 1.
                double xScale = 1;
                double scale01 = 0;
                double scale10 = 0;
                double yScale = 1;

                double arg1 = 0;
                double arg2 = 0;

                // Without ARGS_ARE_XY_VALUES the arguments are not used as an offset, so the
                // component is drawn at (0, 0).
                if ((compositeGlyph.Flags & 0x0002) == 0x0002) // ARGS_ARE_XY_VALUES
                {
                    arg1 = compositeGlyph.Argument1;
                    arg2 = compositeGlyph.Argument2;
                }
                if (((compositeGlyph.Flags & 0x0008) == 0x0008) || ((compositeGlyph.Flags & 0x0040) == 0x0040))
                {
                    xScale = compositeGlyph.XScale;
                    yScale = compositeGlyph.YScale;
                }
                // The 2x2 case takes the arguments as the offset whether or not ARGS_ARE_XY_VALUES
                // is set.
                if ((compositeGlyph.Flags & 0x0080) == 0x0080 || (compositeGlyph.Flags == 0x110F))
                {
                    arg1 = compositeGlyph.Argument1;
                    arg2 = compositeGlyph.Argument2;
                    xScale = compositeGlyph.XScale;
                    scale01 = compositeGlyph.Scale01;
                    scale10 = compositeGlyph.Scale10;
                    yScale = compositeGlyph.YScale;
                }

                // Matrix components run a, b, c, d, then offset x, offset y: scale01 goes into the
                // b slot and scale10 into the c slot.
                PdfMatrix transform = new PdfMatrix(xScale, scale01, scale10, yScale, arg1, arg2);

                // The component's own glyph is decoded through ReadSimpleGlyph.
                this.ReadSimpleGlyph(stream, offsets, compositeGlyph.GlyphIndex, path, transform);
            }
        }

        /// <summary>
        /// Walks each contour from its first to its last point. On-curve points give lines, runs of
        /// off-curve points give quadratic curves through ConnectMemory, and flag value 2 pairs
        /// give cubic Béziers. Returns null when the flags do not form a pattern it accepts.
        /// </summary>
        private PdfPath CreateContourPath(ushort[] contourEndPoints, PdfPoint[] points, byte[] flags)
        {
            PdfPath path = new PdfPath();

            int start = 0;
            for (int contour = 0; contour < contourEndPoints.Length; contour++)
            {
                bool closed = true;

                int end = contourEndPoints[contour];

                double startX = points[start].X;
                double startY = points[start].Y;
                double endX = points[end].X;
                double endY = points[end].Y;

                double fromX = startX;
                double fromY = startY;

                // Only the low two flag bits matter here: 1 is on-curve, 0 is a quadratic
                // off-curve point, and 2 marks a cubic control point.
                byte flag = (byte)(flags[start] & 0x03);
                if (flag == 0x02)
                {
                    return null;
                }
                // A contour may begin on an off-curve point. If its last point is on-curve, the
                // path starts there and end is pulled back so that point is not drawn twice.
                // Otherwise it starts at the midpoint of first and last: (100, 0) and (300, 200)
                // start at (200, 100).
                if (flag == 0)
                {
                    if ((flags[end] & 0x03) == 0x01)
                    {
                        startX = endX;
                        startY = endY;
                        end--;
                    }
                    else
                    {
                        startX = (startX + endX) / 2;
                        startY = (startY + endY) / 2;

                        endX = startX;
                        endY = startY;
                    }
                    // Stepping start back one means the loop's first increment lands on the first
                    // point, so that off-curve point still takes part in the curve.
                    start--;
                }

                // Every coordinate is scaled by 1000/2048, mapping 2048 font units onto 1000: 1024
                // becomes 500 and 200 becomes 97.65625.
                path.StartSubpath(startX * 1000 / 2048, startY * 1000 / 2048);

                while (start < end)
                {
                    start++;
                    flag = (byte)(flags[start] & 0x03);
                    if (flag == 0x01)
                    {
                        path.AddLineTo(points[start].X * 1000 / 2048, points[start].Y * 1000 / 2048);
                    }
                    else
                    {
                        // A run of off-curve points is drawn as a chain of quadratic segments.
                        // Between two consecutive off-curve points the curve passes through their
                        // midpoint, so the run ends only at an on-curve point or at the contour's
                        // end.
                        if (flag == 0)
                        {
                            closed = false;

                            fromX = points[start].X;
                            fromY = points[start].Y;

                            while (start < end)
                            {
                                start++;
                                flag = (byte)(flags[start] & 0x03);
                                double p2x = points[start].X;
                                double p2y = points[start].Y;

                                if (flag == 0x01)
                                {
                                    path.ConnectMemory(fromX * 1000 / 2048, fromY * 1000 / 2048, p2x * 1000 / 2048, p2y * 1000 / 2048);
                                    closed = true;
                                    break;
                                }
                                else if (flag == 0)
                                {
                                    // The implied on-curve point between two off-curve controls is
                                    // their midpoint: controls at (0, 0) and (100, 50) meet at
                                    // (50, 25).
                                    double anchorX = (fromX + p2x) / 2;
                                    double anchorY = (fromY + p2y) / 2;

                                    path.ConnectMemory(fromX * 1000 / 2048, fromY * 1000 / 2048, anchorX * 1000 / 2048, anchorY * 1000 / 2048);

                                    fromX = p2x;
                                    fromY = p2y;
                                }
                                else
                                {
                                    return null;
                                }
                            }

                            // If the run ended on an on-curve point, the outer walk goes on.
                            // Otherwise the contour ran out while off-curve, and the last control
                            // is curved back to the start point.
                            if (closed)
                            {
                                continue;
                            }

                            // Because this curve already returns to the start, closed is cleared
                            // so that no extra straight closing line is added after the loop.
                            path.ConnectMemory(fromX * 1000 / 2048, fromY * 1000 / 2048, startX * 1000 / 2048, startY * 1000 / 2048);

                            closed = false;
                            break;
                        }
                        else
                        {
                            // A cubic segment needs this point and the next one both flagged 2. If
                            // the next one is missing or flagged otherwise, the whole glyph is
                            // rejected with null.
                            if ((start + 1) > end || ((flags[start + 1] & 0x03) != 0x02))
                            {
                                return null;
                            }

                            start = start + 2;

                            double c1x = points[start - 2].X;
                            double c1y = points[start - 2].Y;

                            double c2x = points[start - 1].X;
                            double c2y = points[start - 1].Y;

                            // The point after the two controls is the curve's end. If the contour
                            // has no point left, the curve ends at the start point and closes the
                            // contour.
                            if (start <= end)
                            {
                                double ax = points[start].X;
                                double ay = points[start].Y;

                                path.AddBezierTo(c1x * 1000 / 2048, c1y * 1000 / 2048, c2x * 1000 / 2048, c2y * 1000 / 2048, ax * 1000 / 2048, ay * 1000 / 2048);
                            }
                            else
                            {
                                path.AddBezierTo(c1x * 1000 / 2048, c1y * 1000 / 2048, c2x * 1000 / 2048, c2y * 1000 / 2048, startX * 1000 / 2048, startY * 1000 / 2048);
                                closed = false;
                                break;
                            }
                        }
                    }
                }

                // A contour that did not already end with a curve back to the start gets a
                // straight line to its start point.
                if (closed)
                {
                    path.AddLineTo(startX * 1000 / 2048, startY * 1000 / 2048);
                }

                // The next contour begins right after this contour's recorded end. This resets
                // start even when the code above changed start or end.
                start = contourEndPoints[contour] + 1;
            }

            // CloseSubpath is called once, after all contours.
            path.CloseSubpath();

            return path;
        }

        /// <summary>
        /// The ToUnicode data comes entirely from codePointMap, so only glyphs registered through
        /// AddUsedGlyphs or SetGlyphCodePoints get Unicode entries.
        /// </summary>
        internal PdfCosStream CreateToUnicodeStream()
        {
            return PdfFont.ChangeMenu(this.codePointMap);
        }

        /// <summary>
        /// The font name is a prefix plus the name-table string. Vertical selects the Type0/CID
        /// form; otherwise the simple TrueType form is built, which needs InitializeGlyphWidths to
        /// have run first.
        /// </summary>
        internal PdfCosDictionaryContainer CreateFontDictionary(bool embedding, bool vertical)
        {
            // Only an embedded font gets a new random subset prefix; without embedding, a fixed
            // resource string from ActivatorEditor is used as the prefix.
            string postScriptName = !embedding ? ActivatorEditor.ConnectActivity(525) : this.CreateSubsetPrefix();
            string uniqueFontName = ActivatorEditor.ConnectActivity(32);

            TeltanexToken nameTable = this.GetFontTable(1851878757) as TeltanexToken; // 'name'
            if (nameTable != null)
            {
                uniqueFontName = nameTable.NavigateDrive();
            }

            PdfCosDictionaryContainer descriptor = vertical ? this.CreateType0FontDictionary(postScriptName, uniqueFontName) : this.CreateTrueTypeFontDictionary(postScriptName, uniqueFontName);

            // Loaded ends up reporting whether the most recent dictionary was built for embedding.
            this.loaded = embedding;

            return descriptor;
        }

        /// <summary>
        /// Returns six random uppercase letters placed into a format string from ActivatorEditor
        /// resource 72934. Each call generates a new set of letters.
        /// </summary>
        internal string CreateSubsetPrefix()
        {
            Guid guid = Guid.NewGuid();
            byte[] bytes = guid.ToByteArray();

            int baseValue = 0;

            for (int i = 0; i < bytes.Length; i++)
            {
                // The 16 GUID bytes are weighted by 1 << (15 - i), from 32768 for the first byte
                // down to 1 for the last, and summed into part of the random seed.
                baseValue = baseValue + bytes[i] * (1 << (15 - i));
            }

            Random rnd = new Random(Environment.TickCount + baseValue);
            // Next(26) returns 0 to 25, so adding 65 gives char codes 65 to 90, the letters 'A'
            // through 'Z'.
            int ch0 = rnd.Next(26) + 65;
            int ch1 = rnd.Next(26) + 65;
            int ch2 = rnd.Next(26) + 65;
            int ch3 = rnd.Next(26) + 65;
            int ch4 = rnd.Next(26) + 65;
            int ch5 = rnd.Next(26) + 65;

            return string.Format(System.Globalization.CultureInfo.InvariantCulture, ActivatorEditor.ConnectActivity(72934), (char)ch0, (char)ch1, (char)ch2, (char)ch3, (char)ch4, (char)ch5);
        }

        /// <summary>
        /// Fills all 256 entries of glyphWidths with the width for each char code, using a new
        /// feature object rather than fontFeatures. A code with no glyph gets the space glyph's
        /// width, or 0 when the font has no space glyph either.
        /// </summary>
        internal void InitializeGlyphWidths()
        {
            PdfTrueTypeFontFeatures features = new PdfTrueTypeFontFeatures();

            this.glyphWidths = new double[256];

            for (int i = 0; i < 256; i++)
            {
                int glyphIndex = this.GetCharGlyphIndex((char)i, features);

                if (glyphIndex != -1)
                {
                    this.glyphWidths[i] = this.GetGlyphWidth(glyphIndex);
                }
                else // Symbol not supported by OTF font, so we replace it by space character.
                {
                    glyphIndex = this.GetCharGlyphIndex((char)' ', features);

                    if (glyphIndex != -1)
                    {
                        this.glyphWidths[i] = this.GetGlyphWidth(glyphIndex);
                    }
                    else
                    {
                        this.glyphWidths[i] = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Metric values come from the OS/2 table when present, otherwise from hhea. There, the
        /// ascender also stands in for cap height and leading stays 0. Each value is scaled to 1000
        /// units per em and truncated.
        /// </summary>
        private PdfCosDictionaryContainer CreateTrueTypeFontDictionary(string postScriptName, string uniqueFontName)
        {
            short typoLineGap = 0;

            short fontCapHeight;
            short fontAscent;
            short fontDescent;
            if (os2Table != null)
            {
                fontCapHeight = os2Table.RegisterResource;
                fontAscent = os2Table.STypoAscender;
                fontDescent = os2Table.STypoDescender;
                typoLineGap = os2Table.TypoLeading;
            }
            else
            {
                fontCapHeight = hheaTable.Ascender;
                fontAscent = hheaTable.Ascender;
                fontDescent = hheaTable.Descender;
            }

            PdfCosDictionaryContainer fontDescriptor = new PdfCosDictionaryContainer();
            fontDescriptor[PdfNames.Type] = PdfNames.FontDescriptor;
            fontDescriptor[PdfNames.FontName] = new PdfCosName(postScriptName + uniqueFontName);
            // Scaling is value * 1000 / unitsPerEm truncated toward zero: a cap height of 1434 in
            // a 2048-unit font gives 700, and a descender of -434 gives -211.
            fontDescriptor[PdfNames.CapHeight] = new PdfCosNumber((int)(fontCapHeight * 1000.0 / headTable.UnitsPerEm));
            int ascent = (int)(fontAscent * 1000.0 / headTable.UnitsPerEm);
            if (ascent == 0) // Ascent could be 0 so let's use capHeight instead
            {
                ascent = (int)(fontCapHeight * 1000.0 / headTable.UnitsPerEm);
            }
            fontDescriptor[PdfNames.Ascent] = new PdfCosNumber(ascent);
            fontDescriptor[PdfNames.Descent] = new PdfCosNumber((int)(fontDescent * 1000.0 / headTable.UnitsPerEm));
            fontDescriptor[PdfNames.Leading] = new PdfCosNumber((int)(typoLineGap * 1000.0 / headTable.UnitsPerEm));
            // StemV is always written as 80; nothing in the font is measured for it.
            fontDescriptor[PdfNames.StemV] = new PdfCosNumber(80);

            if (postTable != null)
            {
                fontDescriptor[PdfNames.ItalicAngle] = new PdfCosNumber(postTable.CleanGroup);
            }
            else
            {
                fontDescriptor[PdfNames.ItalicAngle] = new PdfCosNumber(0);
            }

            // The bounding box is scaled the same way but left as doubles, without truncation.
            double[] bbox = new double[] { headTable.XMin * 1000.0 / headTable.UnitsPerEm, headTable.YMin * 1000.0 / headTable.UnitsPerEm,
                headTable.XMax * 1000.0 / headTable.UnitsPerEm, headTable.YMax * 1000.0 / headTable.UnitsPerEm };

            fontDescriptor[PdfNames.FontBBox] = new PdfCosArray(bbox);
            fontDescriptor[PdfNames.Flags] = new PdfCosNumber(this.FontFlags);
            fontDescriptor[PdfCustomNames.wrapperCount] = PdfCosVolatileNull.SortStream;

            PdfCosDictionaryContainer Type1FontDictionary = new PdfCosDictionaryContainer();
            Type1FontDictionary[PdfNames.Type] = PdfNames.Font;
            Type1FontDictionary[PdfNames.Subtype] = PdfNames.TrueType;
            Type1FontDictionary[PdfNames.BaseFont] = new PdfCosName(postScriptName + uniqueFontName);
            // Character codes 0 to 255 are declared here, matching the 256 entries of glyphWidths
            // written below as Widths.
            Type1FontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
            Type1FontDictionary[PdfNames.FirstChar] = new PdfCosNumber(0);
            Type1FontDictionary[PdfNames.LastChar] = new PdfCosNumber(255);

            // Uses glyphWidths as InitializeGlyphWidths left it, so the Widths array reflects the
            // font at the time of that call.
            PdfCosArray widths = new PdfCosArray(this.glyphWidths);

            Type1FontDictionary[PdfNames.Widths] = widths;
            Type1FontDictionary[PdfNames.FontDescriptor] = fontDescriptor;
            Type1FontDictionary[PdfCustomNames.wrapperCount] = new CommandConverter(this);

            return Type1FontDictionary;
        }

        /// <summary>
        /// Builds the same font descriptor as the TrueType form, then wraps it in a CIDFontType2
        /// descendant inside a Type0 font. The Type0 font's name and the descendant's name are the
        /// same.
        /// </summary>
        private PdfCosDictionaryContainer CreateType0FontDictionary(string postScriptName, string uniqueFontName)
        {
            short typoLineGap = 0;

            short fontCapHeight;
            short fontAscent;
            short fontDescent;

            if (os2Table != null)
            {
                fontCapHeight = os2Table.RegisterResource;
                fontAscent = os2Table.STypoAscender;
                fontDescent = os2Table.STypoDescender;
                typoLineGap = os2Table.TypoLeading;
            }
            else
            {
                fontCapHeight = hheaTable.Ascender;
                fontAscent = hheaTable.Ascender;
                fontDescent = hheaTable.Descender;
            }

            PdfCosDictionaryContainer fontDescriptor = new PdfCosDictionaryContainer();
            fontDescriptor[PdfNames.Type] = PdfNames.FontDescriptor;
            fontDescriptor[PdfNames.FontName] = new PdfCosName(postScriptName + uniqueFontName);
            fontDescriptor[PdfNames.CapHeight] = new PdfCosNumber((int)(fontCapHeight * 1000.0 / headTable.UnitsPerEm));
            int ascent = (int)(fontAscent * 1000.0 / headTable.UnitsPerEm);
            if (ascent == 0) // Ascent could be 0 so let's use capHeight instead
            {
                ascent = (int)(fontCapHeight * 1000.0 / headTable.UnitsPerEm);
            }
            fontDescriptor[PdfNames.Ascent] = new PdfCosNumber(ascent);
            fontDescriptor[PdfNames.Descent] = new PdfCosNumber((int)(fontDescent * 1000.0 / headTable.UnitsPerEm));
            fontDescriptor[PdfNames.Leading] = new PdfCosNumber((int)(typoLineGap * 1000.0 / headTable.UnitsPerEm));
            fontDescriptor[PdfNames.StemV] = new PdfCosNumber(80);

            if (postTable != null)
            {
                fontDescriptor[PdfNames.ItalicAngle] = new PdfCosNumber(postTable.CleanGroup);
            }
            else
            {
                fontDescriptor[PdfNames.ItalicAngle] = new PdfCosNumber(0);
            }

            double[] bbox = new double[] { headTable.XMin * 1000.0 / headTable.UnitsPerEm, headTable.YMin * 1000.0 / headTable.UnitsPerEm,
                headTable.XMax * 1000.0 / headTable.UnitsPerEm, headTable.YMax * 1000.0 / headTable.UnitsPerEm };

            fontDescriptor[PdfNames.FontBBox] = new PdfCosArray(bbox);
            fontDescriptor[PdfNames.Flags] = new PdfCosNumber(this.FontFlags);
            fontDescriptor[PdfCustomNames.wrapperCount] = PdfCosVolatileNull.SortStream;

            PdfCosDictionary cmap = new PdfCosDictionary();
            cmap[PdfNames.Registry] = new PdfCosString(ActivatorEditor.ConnectActivity(71052));
            cmap[PdfNames.Ordering] = new PdfCosString(ActivatorEditor.ConnectActivity(159779));
            cmap[PdfNames.Supplement] = new PdfCosNumber(0);

            PdfCosDictionaryContainer cidFontDictionary = new PdfCosDictionaryContainer();
            cidFontDictionary[PdfNames.Type] = PdfNames.Font;
            cidFontDictionary[PdfNames.Subtype] = PdfNames.CIDFontType2;
            cidFontDictionary[PdfNames.BaseFont] = new PdfCosName(postScriptName + uniqueFontName);
            // Identity CIDToGIDMap and Identity-H encoding together make each two-byte code in the
            // content stream a glyph index in this font.
            cidFontDictionary[PdfNames.CIDToGIDMap] = PdfNames.Identity;
            cidFontDictionary[PdfNames.CIDSystemInfo] = cmap;
            cidFontDictionary[PdfNames.FontDescriptor] = fontDescriptor;
            // The W array is written empty here.
            cidFontDictionary[PdfNames.W] = new PdfCosArray();
            cidFontDictionary[PdfCustomNames.wrapperCount] = new CommandConverter(this);

            PdfCosDictionaryContainer subsetFontDictionary = new PdfCosDictionaryContainer();
            subsetFontDictionary[PdfNames.Type] = PdfNames.Font;
            subsetFontDictionary[PdfNames.Subtype] = PdfNames.Type0;
            subsetFontDictionary[PdfNames.BaseFont] = new PdfCosName(postScriptName + uniqueFontName);
            subsetFontDictionary[PdfNames.Encoding] = PdfNames.IdentityH;

            PdfCosArray descendantFont = new PdfCosArray();
            descendantFont.Add(cidFontDictionary);

            subsetFontDictionary[PdfNames.DescendantFonts] = descendantFont;
            subsetFontDictionary[PdfCustomNames.wrapperCount] = new CommandConverter(this);

            return subsetFontDictionary;
        }

        /// <summary>
        /// Builds PDF font descriptor flags. 0x01 marks fixed pitch when the post value
        /// QuoteDirectory is nonzero, and 0x04 (symbolic) is set when cmap has a (3,0) subtable,
        /// otherwise 0x20 (nonsymbolic). Head bits add 0x40 (italic) and 0x40000 (force bold). An
        /// italic Unicode font gets 0x20 | 0x40 = 96.
        /// </summary>
        internal int FontFlags
        {
            get
            {
                int flags = 0;

                if (this.postTable != null)
                {
                    if (this.postTable.QuoteDirectory != 0)
                    {
                        flags = flags | 0x0001;
                    }
                }

                bool symbolic = false;

                // Without a cmap table the font is treated as nonsymbolic.
                if (this.cmapTable != null)
                {
                    if (this.cmapTable.ProcessDeployment(3, 0) != null)
                    {
                        symbolic = true;
                    }
                }

                if (symbolic)
                {
                    flags = flags | 0x0004;
                }
                else
                {
                    flags = flags | 0x0020;
                }

                // Bit 0x0002 of headTable.LoadDatabase sets the italic flag 0x40.
                if ((this.headTable.LoadDatabase & 0x0002) != 0)
                {
                    flags = flags | 0x0040;
                }

                // Bit 0x0001 of headTable.LoadDatabase sets 0x40000, the force-bold flag.
                if ((this.headTable.LoadDatabase & 0x0001) != 0)
                {
                    flags = flags | 0x00040000;
                }

                return flags;
            }
        }
    }
}
