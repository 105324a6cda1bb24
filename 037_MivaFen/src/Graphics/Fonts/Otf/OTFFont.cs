/*
 * Wraps a parsed OpenType/TrueType font and turns it into what a PDF writer needs:
 * character-to-glyph lookup through the cmap subtables with optional substitution features,
 * advance widths from hmtx, kerning pairs from the kern table, glyph outlines rebuilt as PdfPath
 * objects from glyf and loca, and the font and descriptor dictionaries for a simple TrueType or a
 * Type0 font. Parsed tables live in typed fields and in the m_tables dictionary keyed by packed
 * four-byte tag. Many members read the head and hmtx tables without a null check, so those must be
 * loaded first. As text is mapped, glyph-to-Unicode pairs collect in m_cmap, which AddQueue and
 * ToggleStream later hand on. Outline reading shares one stream position and the m_readData
 * scratch buffer across the simple and composite glyph readers.
 */
using System;
using System.Globalization;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Fonts;
using MivaFen.Services;
using MivaFen.Wpf;

namespace MivaFen.Graphics.Fonts.Otf
{
    /// <summary>
    /// Represents an open type font.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public partial class OtfFont
    {
        /// <summary>
        /// Each tag is its four ASCII bytes packed big-endian into an int, which is the key form
        /// m_tables uses.
        /// </summary>
        private const int NameTableTag = 0x6E616D65; // 'name'
        private const int KernTableTag = 0x6B65726E; // 'kern'
        private const int GlyfTableTag = 0x676C7966; // 'glyf'
        private const int LocaTableTag = 0x6C6F6361; // 'loca'

        /// <summary>
        /// Platform and encoding IDs as used by cmap encoding records; QuoteSymbol tries subtables
        /// by these pairs in a fixed order.
        /// </summary>
        private const int PlatformUnicode = 0;
        private const int PlatformMacintosh = 1;
        private const int PlatformWindows = 3;
        private const int EncodingUnicodeBmp = 3;
        private const int EncodingMacRoman = 0;
        private const int EncodingWindowsSymbol = 0;
        private const int EncodingWindowsUnicodeBmp = 1;
        private const int EncodingWindowsUcs4 = 10;

        /// <summary>
        /// Set by ShowNode to the isEmbedded argument it was last given.
        /// </summary>
        private bool m_container = false;
        private object m_cffWriter;
        private PdfTrueTypeFontFeatures m_fontFeatures = null;
        /// <summary>
        /// Parsed tables keyed by packed tag; GetFontTable reads from it and returns null for a tag
        /// that is absent.
        /// </summary>
        private Dictionary<int, OtfTable> m_tables = new Dictionary<int, OtfTable>();
        /// <summary>
        /// One scratch buffer reused by every PdfNumberReader multi-byte read in this instance.
        /// </summary>
        private byte[] m_readData = new byte[32];
        private OtfMaxpTable m_maxpTable = null;
        private OtfHmtxTable m_hmtxTable = null;
        private OtfCmapTable m_cmapTable = null;
        private OtfHeadTable m_headTable = null;
        private OtfHheaTable m_hheaTable = null;
        private OtfOS2Table m_os2Table = null;
        private OtfPostTable m_postTable = null;
        private ComponentSite m_componentSite = null;
        private TextFile m_textFile = null;
        private WindowFactory m_vertexSubstitutionFeature = null;
        private CommandToken m_ligatureSubstitutionFeature = null;
        /// <summary>
        /// Handed to SelectionResolver by ToggleStream and read back from it afterwards.
        /// </summary>
        private bool m_generated = true;
        /// <summary>
        /// Fixed-point multipliers used by UncheckPane and DeleteDialog through CloneView; the
        /// constructor sets both.
        /// </summary>
        private long m_patchedGlyphCode;
        private long m_compressedFontSize;
        /// <summary>
        /// Glyph code mapped to the Unicode values it stands for, filled while text is mapped and
        /// later passed on by AddQueue and ToggleStream.
        /// </summary>
        private Dictionary<int, int[]> m_cmap = new Dictionary<int, int[]>();
        /// <summary>
        /// Widths for character codes 0 to 255, built by RemoveContext and written as the Widths
        /// array of the simple font dictionary.
        /// </summary>
        private double[] m_widths = null;

        internal OtfFont()
        {
            // Seeds glyph 0 with the value 0 before any text is mapped.
            this.m_cmap[0] = new int[] { 0 };
            // 65536 is 1.0 in 16.16 fixed point, so CloneView returns its index unchanged while
            // these keep the constructor's value.
            this.m_patchedGlyphCode = 65536;
            this.m_compressedFontSize = 65536;
        }

        /// <summary>
        /// Gets a value indicating whether the font is embedded.
        /// </summary>
        internal bool Container
        {
            get
            {
                return m_container;
            }
        }

        /// <summary>
        /// Gets or sets an associated writer object.
        /// </summary>
        internal object CFFWriter
        {
            get
            {
                return m_cffWriter;
            }
            set
            {
                m_cffWriter = value;
            }
        }
        /// <summary>
        /// Gets or sets OTF font features for the font.
        /// </summary>
        internal PdfTrueTypeFontFeatures FontFeatures
        {
            get
            {
                return m_fontFeatures;
            }
            set
            {
                m_fontFeatures = value;
            }
        }
        /// <summary>
        /// Gets or sets a dictionary of tables.
        /// </summary>
        internal Dictionary<int, OtfTable> FontTables
        {
            get
            {
                return m_tables;
            }
            set
            {
                m_tables = value;
            }
        }
        /// <summary>
        /// Gets or sets a OTF font"s max table.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public OtfMaxpTable MaxpTable
        {
            get
            {
                return m_maxpTable;
            }
            internal set
            {
                m_maxpTable = value;
            }
        }
        /// <summary>
        /// Gets or sets a OTF font"s hMetrics table.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public OtfHmtxTable HmtxTable
        {
            get
            {
                return m_hmtxTable;
            }
            internal set
            {
                m_hmtxTable = value;
            }
        }
        /// <summary>
        /// Gets or sets a OTF font"s cmap table.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public OtfCmapTable CmapTable
        {
            get
            {
                return m_cmapTable;
            }
            internal set
            {
                m_cmapTable = value;
            }
        }
        /// <summary>
        /// Gets or sets a OTF font"s head table.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public OtfHeadTable HeadTable
        {
            get
            {
                return m_headTable;
            }
            internal set
            {
                m_headTable = value;
            }
        }
        /// <summary>
        /// Gets or sets a OTF font"s hhea table.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public OtfHheaTable HheaTable
        {
            get
            {
                return m_hheaTable;
            }
            internal set
            {
                m_hheaTable = value;
            }
        }
        /// <summary>
        /// Gets or sets a OTF font"s OS/2 table.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public OtfOS2Table Os2Table
        {
            get
            {
                return m_os2Table;
            }
            internal set
            {
                m_os2Table = value;
            }
        }
        /// <summary>
        /// Gets or sets a OTF font"s post table.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public OtfPostTable PostTable
        {
            get
            {
                return m_postTable;
            }
            internal set
            {
                m_postTable = value;
            }
        }
        /// <summary>
        /// Gets or sets the associated component site.
        /// </summary>
        internal ComponentSite SiteComponent
        {
            get
            {
                return m_componentSite;
            }
            set
            {
                m_componentSite = value;
            }
        }
        /// <summary>
        /// Gets or sets the font file.
        /// </summary>
        internal TextFile FontFileStream
        {
            get
            {
                return m_textFile;
            }
            set
            {
                m_textFile = value;
            }
        }
        /// <summary>
        /// Gets or sets the glyph substitution feature used for vertical glyphs, small caps, old style figures and ligatures.
        /// </summary>
        internal WindowFactory GlyphSubstitutionProcess
        {
            get
            {
                return m_vertexSubstitutionFeature;
            }
            set
            {
                m_vertexSubstitutionFeature = value;
            }
        }
        /// <summary>
        /// Gets or sets the kerning data of the font.
        /// </summary>
        internal CommandToken Ligature
        {
            get
            {
                return m_ligatureSubstitutionFeature;
            }
            set
            {
                m_ligatureSubstitutionFeature = value;
            }
        }
        /// <summary>
        /// Gets the name of the post script table.
        /// </summary>
        internal string PostScriptTableName
        {
            get
            {
                // Uses the name table's AddFunction result when a name table was parsed, otherwise
                // a fixed string from MemoryInfo.
                DirectoryProvider tNameTable = GetFontTable(NameTableTag) as DirectoryProvider;
                if (tNameTable != null)
                {
                    return tNameTable.AddFunction();
                }
                return MemoryInfo.BatchBuildMethod(1057);
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether this instance has been generated.
        /// </summary>
        /// <value>
        ///    <c>true</c> if this instance has been generated; otherwise, <c>false</c>.
        /// </value>
        internal bool SelectFunction
        {
            get
            {
                return m_generated;
            }
            set
            {
                m_generated = value;
            }
        }
        internal int SelectStore
        {
            get
            {
                // Both this and UncheckDirectory return the head table's UnitsPerEm and throw a
                // NullReferenceException if the head table has not been set.
                return m_headTable.UnitsPerEm;
            }
        }
        internal int UncheckDirectory
        {
            get
            {
                return m_headTable.UnitsPerEm;
            }
        }
        /// <summary>
        /// DisconnectNetwork and EditCommand always return 0 and AddBookmark always returns false.
        /// </summary>
        internal double DisconnectNetwork
        {
            get
            {
                return 0.0d;
            }
        }
        internal double EditCommand
        {
            get
            {
                return 0.0d;
            }
        }
        internal bool AddBookmark
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Returns a OpenType font's table.
        /// </summary>
        /// <param name="tableTag">The table tag.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public OtfTable GetFontTable(int tableTag)
        {
            // TryGetValue leaves fontTable null for an unknown tag, so callers get null rather
            // than an exception.
            OtfTable fontTable = null;
            bool resultTable = this.m_tables.TryGetValue(tableTag, out fontTable);
            return fontTable;
        }

        internal short SortCommand(int index, int glyphCode)
        {
            short indexSize = 0;
            // Kerning pairs are keyed by the left glyph in the high 16 bits and the right glyph in
            // the low 16 bits: left 3 and right 5 give 3 * 65536 + 5 = 196613.
            int itemIndex = (index << 16) + glyphCode;

            // No kern table means no adjustment, so 0 is returned.
            CommandToken kernTable = GetFontTable(KernTableTag) as CommandToken;

            if (kernTable == null)
            {
                return 0;
            }

            // Subtables are searched in order and the first one holding the pair decides the
            // value; a pair found in no subtable yields 0.
            for (int key = 0; key < kernTable.SearchDialog.Length; key++)
            {
                if (kernTable.SearchDialog[key].CloneMenu.TryGetValue(itemIndex, out indexSize) == true)
                {
                    return indexSize;
                }
            }

            return 0;
        }

        internal int DetachDeployment(int index)
        {
            // Negative or out-of-range indexes yield 0 instead of throwing.
            int itemIndex = 0;

            if (index >= 0)
            {
                if (index < m_hmtxTable.SortStore.Length)
                {
                    itemIndex = m_hmtxTable.SortStore[index];
                }
            }

            return itemIndex;
        }

        internal void SortConnection(int[] index)
        {
            // Replaces each glyph index in place with its hmtx SortStore value, writing 0 for any
            // index outside the array, so the caller's array is overwritten.
            for (int id = 0; id < index.Length; id++)
            {
                if (index[id] >= 0)
                {
                    if (index[id] < m_hmtxTable.SortStore.Length)
                    {
                        index[id] = m_hmtxTable.SortStore[index[id]];
                        continue;
                    }
                }

                index[id] = 0;
            }
        }

        internal void RebuildOptions(int index, ref int xOffset, ref int yOffset)
        {
            // The offset is computed into fresh zeros and then added, so the caller's xOffset and
            // yOffset act as running totals; ViewTeltanex subtracts the same BuildRegistry result.
            int xOffsetTable = 0;
            int yOffsetTable = 0;
            BuildRegistry(index, ref xOffsetTable, ref yOffsetTable);

            xOffset = xOffset + xOffsetTable;
            yOffset = yOffset + yOffsetTable;
        }

        internal void ConnectClient(int index, ref int xOffset, ref int yOffset)
        {
            // Same accumulate pattern as RebuildOptions but driven by FindNetwork; ChangeServer
            // subtracts this same result.
            int xOffsetTable = 0;
            int yOffsetTable = 0;
            FindNetwork(index, ref xOffsetTable, ref yOffsetTable);

            xOffset = xOffset + xOffsetTable;
            yOffset = yOffset + yOffsetTable;
        }

        internal void ViewTeltanex(int index, ref int xOffset, ref int yOffset)
        {
            // Reverses RebuildOptions for the same index by subtracting the BuildRegistry offset
            // that RebuildOptions adds.
            int xOffsetTable = 0;
            int yOffsetTable = 0;
            BuildRegistry(index, ref xOffsetTable, ref yOffsetTable);

            xOffset = xOffset - xOffsetTable;
            yOffset = yOffset - yOffsetTable;
        }

        internal void ChangeServer(int index, ref int xOffset, ref int yOffset)
        {
            // Reverses ConnectClient for the same index by subtracting the FindNetwork offset.
            int xOffsetTable = 0;
            int yOffsetTable = 0;
            FindNetwork(index, ref xOffsetTable, ref yOffsetTable);

            xOffset = xOffset - xOffsetTable;
            yOffset = yOffset - yOffsetTable;
        }

        internal void BuildRegistry(int index, ref int xOffset, ref int yOffset)
        {
            // TestDisk is tried first; only when it returns false and AttachAssembly then returns
            // true is the JoinStore anchor subtracted from the offsets.
            if (!TestDisk(index, ref xOffset, ref yOffset))
            {
                if (AttachAssembly(index, ref xOffset, ref yOffset))
                {
                    int xAnchor = 0;
                    int yAnchor = 0;
                    JoinStore(index, ref xAnchor, ref yAnchor);

                    xOffset = xOffset - xAnchor;
                    yOffset = yOffset - yAnchor;
                }
            }
        }

        internal void FindNetwork(int index, ref int xOffset, ref int yOffset)
        {
            // Mirror of BuildRegistry: AttachAssembly is tried first, then TestDisk, and the
            // JoinStore anchor is added instead of subtracted.
            if (!AttachAssembly(index, ref xOffset, ref yOffset))
            {
                if (TestDisk(index, ref xOffset, ref yOffset))
                {
                    int xAnchor = 0;
                    int yAnchor = 0;
                    JoinStore(index, ref xAnchor, ref yAnchor);

                    xOffset = xOffset + xAnchor;
                    yOffset = yOffset + yAnchor;
                }
            }
        }

        internal void JoinStore(int index, ref int xOffset, ref int yOffset)
        {
            // The anchor x is half the hmtx SortStore value with integer division: a value of 1001
            // gives 500, and an out-of-range index gives 0.
            xOffset = DetachDeployment(index) / 2;
            yOffset = BatchBuildDomain();
        }

        internal int BatchBuildDomain()
        {
            // Without an OS/2 table the height falls back to 80% of UnitsPerEm, truncated toward
            // zero: 2048 units gives 1638.
            if (m_os2Table == null)
            {
                return (int)(UncheckDirectory * 0.8);
            }
            else
            {
                return m_os2Table.STypoAscender;
            }
        }

        internal int OrderTeltanex(int index)
        {
            // -1, the not-found code from QuoteSymbol, gets a default width of 750.
            if (index == -1)
            {
                return 750;
            }
            else if (index >= m_hmtxTable.Widths.Length)
            {
                // An index past the width array reuses the last stored width; an empty array falls
                // back to 750 as well.
                if (m_hmtxTable.Widths.Length != 0)
                {
                    return m_hmtxTable.Widths[m_hmtxTable.Widths.Length - 1];
                }
                else
                {
                    return 750;
                }
            }

            return m_hmtxTable.Widths[index];
        }

        internal ushort SavePackage(int index)
        {
            if (index == -1)
            {
                // This uses the same fallback scheme as OrderTeltanex, with 1536 as the default
                // when the index is -1 or the array is empty.
                return 1536;
            }
            else if (index >= m_hmtxTable.SortStore.Length)
            {
                if (m_hmtxTable.SortStore.Length != 0)
                {
                    return m_hmtxTable.SortStore[m_hmtxTable.SortStore.Length - 1];
                }
                else
                {
                    return 1536;
                }
            }

            return m_hmtxTable.SortStore[index];
        }

        internal int UncheckPane(short index)
        {
            // Scales the value by m_patchedGlyphCode through the long overload of CloneView; with
            // the constructor's 65536 the result equals the input.
            return CloneView(index, m_patchedGlyphCode);
        }

        internal int DeleteDialog(short index)
        {
            // Same as UncheckPane but scaled by m_compressedFontSize.
            return CloneView(index, m_compressedFontSize);
        }

        private int CloneView(short index, long attachment)
        {
            // Multiplies by a 16.16 factor and rounds: + binds before >>, so index 5 with factor
            // 65536 gives (327680 + 32768) >> 16 = 5, and with factor 98304 (1.5) gives (491520 +
            // 32768) >> 16 = 8, so 7.5 rounds up.
            return (int)(index * attachment + 32768L >> 16);
        }

        private double CloneView(short index, double attachment)
        {
            // This overload multiplies without shifting; C# picks between the two overloads by the
            // type of the second argument.
            return index * attachment;
        }

        internal bool JoinForm(int index)
        {
            // True when a glyph is found with no features applied, that is when QuoteSymbol does
            // not return -1.
            return !(QuoteSymbol(index, null) == -1);
        }

        internal int LoadGroup(char index, PdfTrueTypeFontFeatures attachment)
        {
            // The char widens to its UTF-16 code value before the lookup.
            return QuoteSymbol(index, attachment);
        }

        internal int QuoteSymbol(int index, PdfTrueTypeFontFeatures attachment)
        {
            // -1 means no glyph; it is returned at once when no cmap table was parsed and stays -1
            // if every lookup below misses.
            int glyphCode = -1;

            if (m_cmapTable == null)
            {
                return glyphCode;
            }

            // First choice is the Windows Unicode BMP subtable (3,1), looked up with the raw code.
            OtfEncodingRecordTable tTable = m_cmapTable.FreeSelection(PlatformWindows, EncodingWindowsUnicodeBmp);

            if (tTable != null)
            {
                if (tTable.EncodingMap.ContainsKey(index))
                {
                    glyphCode = tTable.EncodingMap[index];
                }
                else if (index < 256)
                {
                    // For a code below 256 that is missing from (3,1), the code is converted by
                    // DirectoryTable.ToggleSelection.OpenToolbar and the first char of the result
                    // is tried in the same subtable.
                    char[] faxlanNumber = DirectoryTable.ToggleSelection.OpenToolbar(index);

                    if (tTable.EncodingMap.ContainsKey((int)faxlanNumber[0]))
                    {
                        glyphCode = tTable.EncodingMap[faxlanNumber[0]];
                    }
                }
            }

            if (glyphCode == -1)
            {
                // Next comes the Windows UCS-4 subtable (3,10), whose keys can lie above the BMP.
                OtfEncodingRecordTable tTable4 = m_cmapTable.FreeSelection(PlatformWindows, EncodingWindowsUcs4);

                if (tTable4 != null)
                {
                    if (tTable4.EncodingMap.ContainsKey(index))
                    {
                        glyphCode = tTable4.EncodingMap[index];
                    }
                }
            }

            if (glyphCode == -1)
            {
                // Then the Windows symbol subtable (3,0), again with the unconverted code.
                OtfEncodingRecordTable tTable30 = m_cmapTable.FreeSelection(PlatformWindows, EncodingWindowsSymbol);

                if (tTable30 != null)
                {
                    if (tTable30.EncodingMap.ContainsKey(index))
                    {
                        glyphCode = tTable30.EncodingMap[index];
                    }
                }
            }

            if (glyphCode == -1)
            {
                // Then the Unicode-platform BMP subtable (0,3).
                OtfEncodingRecordTable tTable03 = m_cmapTable.FreeSelection(PlatformUnicode, EncodingUnicodeBmp);

                if (tTable03 != null)
                {
                    if (tTable03.EncodingMap.ContainsKey(index))
                    {
                        glyphCode = tTable03.EncodingMap[index];
                    }
                }
            }

            if (glyphCode == -1)
            {
                // The Macintosh Roman subtable (1,0) is keyed by a converted code from
                // OptionsLayout.ToggleSelection.OpenDevice; the cast to char keeps only the low 16
                // bits of the index.
                int id = OptionsLayout.ToggleSelection.OpenDevice((char)index);
                OtfEncodingRecordTable tTable10 = m_cmapTable.FreeSelection(PlatformMacintosh, EncodingMacRoman);

                if (tTable10 != null)
                {
                    if (tTable10.EncodingMap.ContainsKey(id))
                    {
                        glyphCode = tTable10.EncodingMap[id];
                    }
                }
            }

            if (glyphCode == -1)
            {
                // As a last resort PrintSolution receives the five platform and encoding pairs
                // flattened as platform, encoding, platform, encoding and so on; whatever record
                // it returns is queried with the raw code.
                ushort[] tTables = new ushort[]
                {
                    PlatformWindows, EncodingWindowsUnicodeBmp,
                    PlatformWindows, EncodingWindowsSymbol,
                    PlatformMacintosh, EncodingMacRoman,
                    PlatformUnicode, EncodingUnicodeBmp,
                    PlatformWindows, EncodingWindowsUcs4
                };

                OtfEncodingRecordTable tAnyTable = m_cmapTable.PrintSolution(tTables);

                if (tAnyTable != null)
                {
                    if (tAnyTable.EncodingMap.ContainsKey(index))
                    {
                        glyphCode = tAnyTable.EncodingMap[index];
                    }
                }
            }

            if ((glyphCode != -1) && (attachment != null))
            {
                // Only the first enabled option in this chain is applied, so vertical glyphs take
                // precedence over small caps, which take precedence over old-style figures;
                // nothing is applied when no glyph was found or the substitution object is null.
                if (attachment.EnableVerticalGlyphs == true && m_vertexSubstitutionFeature != null)
                {
                    glyphCode = m_vertexSubstitutionFeature.RebuildPath(glyphCode);
                }
                else if (attachment.EnableSmallCapsForUppercase == true && m_vertexSubstitutionFeature != null)
                {
                    glyphCode = m_vertexSubstitutionFeature.Build(glyphCode);
                }
                else if (attachment.EnableSmallCapsForLowercase == true && m_vertexSubstitutionFeature != null)
                {
                    glyphCode = m_vertexSubstitutionFeature.EditStore(glyphCode);
                }
                else if (attachment.EnableOldStyleFigures == true && m_vertexSubstitutionFeature != null)
                {
                    glyphCode = m_vertexSubstitutionFeature.AllocateToolbar(glyphCode);
                }
            }

            return glyphCode;
        }

        internal int[] ShowProcess(int[] index, PdfTrueTypeFontFeatures attachment)
        {
            // Every code point is mapped independently first, so a missing one stays -1 in the
            // result.
            int[] value = new int[index.Length];

            for (int id = 0; id < index.Length; id++)
            {
                value[id] = QuoteSymbol(index[id], attachment);
            }

            if (attachment != null)
            {
                if (attachment.EnableStandardLigatures == true && m_vertexSubstitutionFeature != null)
                {
                    // Standard ligatures run over the whole sequence at once because one ligature
                    // can replace several glyphs; the cast to ushort turns a -1 miss into 65535.
                    ushort[] glyphIds = new ushort[value.Length];

                    for (int id = 0; id < value.Length; id++)
                    {
                        glyphIds[id] = (ushort)value[id];
                    }

                    glyphIds = m_vertexSubstitutionFeature.DeployTreeNode(glyphIds);

                    // When DeployTreeNode returns a different number of glyphs, the result array
                    // is rebuilt from the returned glyph IDs.
                    if (glyphIds.Length != value.Length)
                    {
                        value = new int[glyphIds.Length];

                        for (int id = 0; id < value.Length; id++)
                        {
                            value[id] = glyphIds[id];
                        }
                    }
                }
            }

            return value;
        }

        internal void ViewCommand(int index)
        {
            // Stores the fixed value 0x002a for the glyph, replacing any Unicode values already
            // stored for it.
            m_cmap[index] = new int[] { 0x002a };
        }

        internal void ViewCommand(int[] index)
        {
            for (int id = 0; id < index.Length; id++)
            {
                // Applies the same replacement to each glyph in the array; a repeated glyph simply
                // gets the same entry again.
                m_cmap[index[id]] = new int[] { 0x002a };
            }
        }

        internal void ViewCommand(string value, PdfTrueTypeFontFeatures attachment)
        {
            // The string is turned into an int array by TextFileCollection.GenerateIcon, and each
            // entry is mapped to a glyph with the given features.
            int[] index = TextFileCollection.GenerateIcon(value);

            for (int id = 0; id < index.Length; id++)
            {
                int glyphCode = QuoteSymbol(index[id], attachment);

                // Codes with no glyph are skipped; when several codes reach the same glyph, the
                // last one written wins.
                if (glyphCode >= 0)
                {
                    int[] unicode;
                    // Codes 0x80 to 0x9F are stored as the first char
                    // DirectoryTable.ToggleSelection.OpenToolbar gives for them, the same
                    // conversion QuoteSymbol applies to low codes; any other code is stored as it
                    // is.
                    if ((index[id] >= 0x80) && (index[id] < 0xA0))
                    {
                        unicode = new int[] { DirectoryTable.ToggleSelection.OpenToolbar(index[id])[0] };
                    }
                    else
                    {
                        unicode = new int[] { index[id] };
                    }

                    m_cmap[glyphCode] = unicode;
                }
            }
        }

        internal void ToggleActivity(int index, int[] glyphCode)
        {
            // Sets a glyph's Unicode values directly, replacing an earlier entry; the dictionary
            // keeps a reference to the caller's array.
            m_cmap[index] = glyphCode;
        }

        internal PdfBlockStream ToggleStream(PdfBlockStream target)
        {
            // The resolver works on this font and on the live m_cmap dictionary, so entries added
            // before this call are included.
            SelectionResolver tRemove = new SelectionResolver(this, m_cmap);
            // m_generated is handed in before UnregisterTreeNode runs and read back after it, so
            // the resolver can change it for later calls.
            tRemove.SaveQueue = m_generated;
            PdfBlockStream tBlockStream = tRemove.UnregisterTreeNode();

            // ToggleAspect may be null; when present it is written to target in addition to the
            // returned block stream.
            if (tRemove.ToggleAspect != null)
            {
                tRemove.ToggleAspect.WriteTo(target);
            }

            m_generated = tRemove.SaveQueue;

            return tBlockStream;
        }

        internal PdfPath EditAssistant(int index)
        {
            PdfPath path = null;
            // Outlines need both glyf and loca; with either missing the result is null.
            OtfGlyfTable tGlyf = GetFontTable(GlyfTableTag) as OtfGlyfTable;
            OtfLocaTable tLoca = GetFontTable(LocaTableTag) as OtfLocaTable;

            if (tLoca != null)
            {
                if (tGlyf != null)
                {
                    uint[] offsets = tLoca.Offsets;

                    try
                    {
                        // loca holds one offset more than there are glyphs, so index must be below
                        // offsets.Length - 1 to read the glyph's end offset from the next entry.
                        if (index >= 0 && offsets != null && index < offsets.Length - 1)
                        {
                            uint tOffset = offsets[index];
                            // A glyph of 10 bytes or fewer holds at most the contour count and
                            // bounding box, with no points, so no path is made; an empty glyph has
                            // equal offsets and a length of 0.
                            if (offsets[index + 1] - tOffset > 10u)
                            {
                                path = new PdfPath();
                                // The stream wraps the whole glyf table so loca offsets can be
                                // used as absolute positions.
                                MemoryStream stm = new MemoryStream(tGlyf.TableData);
                                long tPosition = stm.Seek(offsets[index], SeekOrigin.Begin);

                                // A positive contour count goes to the simple reader; zero or
                                // negative goes to the composite reader, which continues from the
                                // position just after this count.
                                short numberOfContours = PdfNumberReader.ReadShort(stm, m_readData);

                                PdfMatrix offsetMatrix = new PdfMatrix();

                                if (numberOfContours > 0)
                                {
                                    FormatOptions(stm, offsets, index, path, null);
                                }
                                else
                                {
                                    RemoveServer(stm, offsets, path);
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }

            // A caught exception leaves the path as far as it got, possibly empty; null is
            // returned only when one of the checks above fails.
            return path;
        }

        private void FormatOptions(Stream stm, uint[] offsets, int index, PdfPath path, PdfMatrix offsetMatrix)
        {
            // The index is checked again because composite components pass glyph indexes read from
            // the font data.
            if (index < 0 || index >= offsets.Length)
            {
                return;
            }

            // Seeks to the glyph's own start, so the composite reader can call this after the
            // stream position has moved.
            long tPosition = stm.Seek(offsets[index], SeekOrigin.Begin);
            short numberOfContours = PdfNumberReader.ReadShort(stm, m_readData);

            // Counts outside 1 to 128 are ignored, which also means a component that is itself
            // composite is not drawn.
            if (numberOfContours <= 0 || numberOfContours > 128)
            {
                return;
            }

            short xMin = PdfNumberReader.ReadShort(stm, m_readData);
            short yMin = PdfNumberReader.ReadShort(stm, m_readData);
            short xMax = PdfNumberReader.ReadShort(stm, m_readData);
            short yMax = PdfNumberReader.ReadShort(stm, m_readData);
            PdfPoint[] phantomPoints = new PdfPoint[4] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };

            int i = 0;
            // Each entry is the index of a contour's last point; the final entry plus 1 gives the
            // total point count.
            ushort[] endPtsOfContours = new ushort[numberOfContours];

            for (i = 0; i < numberOfContours; i++)
            {
                endPtsOfContours[i] = PdfNumberReader.ReadUShort(stm, m_readData);
            }

            int instructionLength = PdfNumberReader.ReadUShort(stm, m_readData);
            // instructionLength counts bytes of hinting instructions, which are skipped because
            // the outline does not use them.
            tPosition = stm.Seek(instructionLength, SeekOrigin.Current);
            int numberOfPoints = endPtsOfContours[endPtsOfContours.Length - 1] + 1;
            // Four extra slots hold the phantom points appended after the real ones.
            PdfPoint[] points = new PdfPoint[numberOfPoints + 4];
            byte[] flags = new byte[numberOfPoints + 4];

            for (i = 0; i < numberOfPoints; i++)
            {
                // Bit 0 of each flag marks an on-curve point and bit 3 says the next byte is a
                // repeat count.
                byte tFlag = (byte)PdfNumberReader.ReadByte(stm);
                flags[i] = tFlag;
                points[i] = new PdfPoint();

                if ((flags[i] & 8) == 8)
                {
                    // A repeat count copies the flag to that many following points, so flag F with
                    // count 2 fills three entries; entries past numberOfPoints are not written,
                    // though the count byte is still consumed.
                    for (byte repeatCount = (byte)PdfNumberReader.ReadByte(stm); repeatCount > 0; repeatCount--)
                    {
                        i++;

                        if (i < numberOfPoints)
                        {
                            flags[i] = tFlag;
                            points[i] = new PdfPoint();
                        }
                    }
                }
            }

            int sValue = 0;
            int tValue = 0;

            // X deltas: bit 1 means a one-byte magnitude whose sign comes from bit 4 (set means
            // positive); without bit 1, a set bit 4 means a delta of 0 and a clear bit 4 means a
            // signed 16-bit delta.
            for (i = 0; i < numberOfPoints; i++)
            {
                sValue = 0;

                if ((flags[i] & 2) != 0)
                {
                    sValue = PdfNumberReader.ReadByte(stm);

                    if ((flags[i] & 16) == 0)
                    {
                        sValue = -sValue;
                    }
                }
                else
                {
                    if ((flags[i] & 16) == 0)
                    {
                        sValue = PdfNumberReader.ReadShort(stm, m_readData);
                    }
                }

                // Deltas are summed into absolute coordinates: deltas 100, -30 and 0 give x = 100,
                // 70 and 70.
                tValue = tValue + sValue;
                points[i].X = tValue;
                // Masking with 0xED clears bits 1 and 4, the x-size bits, leaving the on-curve bit
                // in place for OrderView.
                flags[i] = (byte)(flags[i] & 0xED);
            }

            sValue = 0;
            tValue = 0;

            // Y deltas are decoded the same way from bits 2 and 5, reading on in the stream after
            // all the X data.
            for (i = 0; i < numberOfPoints; i++)
            {
                sValue = 0;

                if ((flags[i] & 4) != 0)
                {
                    sValue = PdfNumberReader.ReadByte(stm);

                    if ((flags[i] & 32) == 0)
                    {
                        sValue = -sValue;
                    }
                }
                else
                {
                    if ((flags[i] & 32) == 0)
                    {
                        sValue = PdfNumberReader.ReadShort(stm, m_readData);
                    }
                }

                tValue = tValue + sValue;
                points[i].Y = tValue;
                flags[i] = (byte)(flags[i] & 0xED);
            }

            Array.Copy(phantomPoints, 0, points, numberOfPoints, 4);
            numberOfPoints = numberOfPoints + 4;

            if (phantomPoints[0].X != 0.0d)
            {
                double difference = phantomPoints[0].X;

                for (i = 0; i < numberOfPoints; i++)
                {
                    points[i].X = points[i].X - difference;
                }
            }

            // Composite components arrive with a matrix built from their scale and offset; a
            // simple glyph passes null and stays in font units.
            if (offsetMatrix != null)
            {
                offsetMatrix.TransformPoints(points);
            }

            try
            {
                // The contours are converted to a scaled path and appended to the caller's path,
                // so all components of a composite accumulate in one PdfPath; an error here drops
                // only this glyph's contours.
                PdfPath subpath = OrderView(endPtsOfContours, points, flags);
                path.AddPath(subpath);
            }
            catch
            {
            }
        }

        private void RemoveServer(Stream stm, uint[] offsets, PdfPath path)
        {
            // Reads every component record before drawing any of them, because drawing a component
            // seeks the shared stream to another glyph.
            OtfCompositeGlyph composite = null;
            ushort flag = 0;
            List<OtfCompositeGlyph> composites = new List<OtfCompositeGlyph>();

            // Reading the four bounding-box values advances the stream to the first component
            // record.
            short xMin = PdfNumberReader.ReadShort(stm, m_readData);
            short yMin = PdfNumberReader.ReadShort(stm, m_readData);
            short xMax = PdfNumberReader.ReadShort(stm, m_readData);
            short yMax = PdfNumberReader.ReadShort(stm, m_readData);

            // Records are read while bit 0x20 of the previous record's flags is set, so the last
            // record has it clear.
            do
            {
                composite = new OtfCompositeGlyph();
                composites.Add(composite);

                // Each record starts with its flags and the component's glyph index; both scales
                // default to 1 when no scale field follows.
                flag = PdfNumberReader.ReadUShort(stm, m_readData);
                composite.Flags = flag;
                composite.GlyphIndex = PdfNumberReader.ReadUShort(stm, m_readData);
                composite.XScale = 1.0d;
                composite.YScale = 1.0d;

                // Bit 0x1 selects 16-bit arguments; otherwise each argument is one signed byte,
                // hence the sbyte cast, under which 0xFF becomes -1.
                if ((flag & 0x1) == 0x1)
                {
                    composite.Argument1 = PdfNumberReader.ReadShort(stm, m_readData);
                    composite.Argument2 = PdfNumberReader.ReadShort(stm, m_readData);
                }
                else
                {
                    composite.Argument1 = (sbyte)PdfNumberReader.ReadByte(stm);
                    composite.Argument2 = (sbyte)PdfNumberReader.ReadByte(stm);
                }

                // 0x8 gives one F2Dot14 scale for both axes, 0x40 separate x and y scales, and
                // 0x80, or a flags value of exactly 4367, a full 2x2 matrix read as xscale,
                // scale01, scale10 and yscale.
                if ((flag & 0x8) == 0x8)
                {
                    composite.XScale = PdfNumberReader.ReadF2Dot14(stm, m_readData);
                    composite.YScale = composite.XScale;
                }
                else if ((flag & 0x40) == 0x40)
                {
                    composite.XScale = PdfNumberReader.ReadF2Dot14(stm, m_readData);
                    composite.YScale = PdfNumberReader.ReadF2Dot14(stm, m_readData);
                }
                else if (((flag & 0x80) == 0x80) || (flag == 4367))
                {
                    composite.XScale = PdfNumberReader.ReadF2Dot14(stm, m_readData);
                    composite.Scale01 = PdfNumberReader.ReadF2Dot14(stm, m_readData);
                    composite.Scale10 = PdfNumberReader.ReadF2Dot14(stm, m_readData);
                    composite.YScale = PdfNumberReader.ReadF2Dot14(stm, m_readData);
                }
            }
            while ((flag & 0x20) != 0);

            double mM11 = 1.0d;
            double mM12 = 0.0d;
            double mM21 = 0.0d;
            double mM22 = 1.0d;
            double oDx = 0.0d;
            double oDy = 0.0d;

            // The matrix values are reset for each component, so a component that sets no scale
            // or offset uses the identity.
            for (int id = 0; id < composites.Count; id++)
            {
                composite = composites[id];
                mM11 = 1.0d; mM12 = 0.0d; mM21 = 0.0d; mM22 = 1.0d; oDx = 0.0d; oDy = 0.0d;

                // Bit 0x2 makes the two arguments an x,y offset in font units; without it, only
                // the 2x2 case below sets an offset.
                if ((composite.Flags & 0x2) == 0x2)
                {
                    oDx = composite.Argument1;
                    oDy = composite.Argument2;
                }

                if (((composite.Flags & 0x8) == 0x8) || ((composite.Flags & 0x40) == 0x40))
                {
                    mM11 = composite.XScale;
                    mM22 = composite.YScale;
                }

                // The 2x2 case overrides everything set above and always takes its offset from the
                // arguments.
                if (((composite.Flags & 0x80) == 0x80) || (composite.Flags == 4367))
                {
                    oDx = composite.Argument1;
                    oDy = composite.Argument2;
                    mM11 = composite.XScale;
                    mM12 = composite.Scale01;
                    mM21 = composite.Scale10;
                    mM22 = composite.YScale;
                }

                PdfMatrix offsetMatrix = new PdfMatrix(mM11, mM12, mM21, mM22, oDx, oDy);

                // Each component is drawn into the same path with its own transform; FormatOptions
                // seeks to the component's loca offset itself.
                FormatOptions(stm, offsets, composite.GlyphIndex, path, offsetMatrix);
            }
        }

        private PdfPath OrderView(ushort[] endPtsOfContours, PdfPoint[] points, byte[] flags)
        {
            // Builds one path from all contours of a simple glyph, scaling font units to a
            // 1000-unit em.
            PdfPath path = new PdfPath();
            int startPointIndex = 0;
            double unitsPerEm = m_headTable.UnitsPerEm;

            for (int id = 0; id < endPtsOfContours.Length; id++)
            {
                bool mClose = true;
                // endPointIndex is the contour's inclusive last point index taken from
                // endPtsOfContours.
                int endPointIndex = endPtsOfContours[id];
                double startX = points[startPointIndex].X;
                double startY = points[startPointIndex].Y;
                double endX = points[endPointIndex].X;
                double endY = points[endPointIndex].Y;
                // moveToX and moveToY hold the current quadratic control point while a run of
                // curves is emitted.
                double moveToX = startX;
                double moveToY = startY;
                // In the cases handled below, mFlag 1 is an on-curve point and 0 an off-curve
                // quadratic control point.
                byte mFlag = (byte)(flags[startPointIndex] & 0x3);

                if (mFlag == 0x2)
                {
                    return null;
                }
                else if (mFlag == 0x0)
                {
                    // A contour that starts off-curve needs an on-curve start: the last point is
                    // used when it is on-curve and is dropped from the loop range, otherwise the
                    // midpoint of the first and last points, so (0,0) and (100,200) give (50,100).
                    if ((flags[endPointIndex] & 0x3) == 0x1)
                    {
                        startX = endX;
                        startY = endY;
                        endPointIndex--;
                    }
                    else
                    {
                        startX = (startX + endX) / 2.0d;
                        startY = (startY + endY) / 2.0d;
                        endX = startX;
                        endY = startY;
                    }

                    // Stepping back one makes the loop below revisit the original first point as
                    // an off-curve control.
                    startPointIndex--;
                }

                // Glyph coordinates are scaled by 1000 over the head table's UnitsPerEm. For
                // example, with 2048 units a point at x = 1024 becomes 500.
                path.StartSubpath((startX * 1000) / unitsPerEm, (startY * 1000) / unitsPerEm);

                // Walks the remaining points of the contour; startPointIndex is advanced before
                // each read.
                while (startPointIndex < endPointIndex)
                {
                    startPointIndex++;
                    mFlag = (byte)(flags[startPointIndex] & 0x3);

                    // An on-curve point is joined by a straight segment.
                    if (mFlag == 0x1)
                    {
                        path.AddLineTo((points[startPointIndex].X * 1000) / unitsPerEm, (points[startPointIndex].Y * 1000) / unitsPerEm);
                    }
                    else if (mFlag == 0x0)
                    {
                        // An off-curve point starts a run of quadratic segments, each emitted
                        // through SaveQueue with a control point and an end point in em-scaled
                        // units.
                        bool lineTo = false;
                        moveToX = points[startPointIndex].X;
                        moveToY = points[startPointIndex].Y;

                        // Consumes points until an on-curve one ends the run or the contour runs
                        // out.
                        while (startPointIndex < endPointIndex)
                        {
                            startPointIndex++;
                            mFlag = (byte)(flags[startPointIndex] & 0x3);
                            double nX = points[startPointIndex].X;
                            double nY = points[startPointIndex].Y;

                            // An on-curve point ends the run with a curve to it.
                            if (mFlag == 0x1)
                            {
                                path.SaveQueue((moveToX * 1000) / unitsPerEm, (moveToY * 1000) / unitsPerEm, (nX * 1000) / unitsPerEm, (nY * 1000) / unitsPerEm);
                                lineTo = true;
                                break;
                            }
                            else if (mFlag != 0x0)
                            {
                                return null;
                            }

                            // Two off-curve points in a row imply an on-curve point at their
                            // midpoint: controls (0,0) and (100,40) put the end at (50,20), and
                            // the later control becomes the next one.
                            double qdX = (moveToX + nX) / 2.0d;
                            double qdY = (moveToY + nY) / 2.0d;
                            path.SaveQueue((moveToX * 1000) / unitsPerEm, (moveToY * 1000) / unitsPerEm, (qdX * 1000) / unitsPerEm, (qdY * 1000) / unitsPerEm);

                            moveToX = nX;
                            moveToY = nY;
                        }

                        // If the contour ends while still off-curve, the last curve returns to the
                        // start point, so the closing line below is skipped.
                        if (lineTo == false)
                        {
                            path.SaveQueue((moveToX * 1000) / unitsPerEm, (moveToY * 1000) / unitsPerEm, (startX * 1000) / unitsPerEm, (startY * 1000) / unitsPerEm);

                            mClose = false;
                            break;
                        }
                    }
                    else
                    {
                        if ((startPointIndex + 1 > endPointIndex) || ((flags[startPointIndex + 1] & 0x3) != 0x2))
                        {
                            return null;
                        }

                        startPointIndex = startPointIndex + 2;
                        double cx0d = points[startPointIndex - 2].X;
                        double cy0d = points[startPointIndex - 2].Y;
                        double cx1d = points[startPointIndex - 1].X;
                        double cy1d = points[startPointIndex - 1].Y;

                        if (startPointIndex <= endPointIndex)
                        {
                            double cx2d = points[startPointIndex].X;
                            double cy2d = points[startPointIndex].Y;
                            path.AddBezierTo((cx0d * 1000) / unitsPerEm, (cy0d * 1000) / unitsPerEm, (cx1d * 1000) / unitsPerEm, (cy1d * 1000) / unitsPerEm, (cx2d * 1000) / unitsPerEm, (cy2d * 1000) / unitsPerEm);
                        }
                        else
                        {
                            path.AddBezierTo((cx0d * 1000) / unitsPerEm, (cy0d * 1000) / unitsPerEm, (cx1d * 1000) / unitsPerEm, (cy1d * 1000) / unitsPerEm, (startX * 1000) / unitsPerEm, (startY * 1000) / unitsPerEm);

                            mClose = false;
                            break;
                        }
                    }
                }

                // A contour that did not already end at its start gets an explicit line back to
                // it.
                if (mClose == true)
                {
                    path.AddLineTo((startX * 1000) / unitsPerEm, (startY * 1000) / unitsPerEm);
                }

                // Reset from endPtsOfContours rather than continuing, because the indexes may have
                // been shifted for an off-curve start.
                startPointIndex = endPtsOfContours[id] + 1;
            }

            // CloseSubpath runs once, after all contours have been added.
            path.CloseSubpath();

            return path;
        }

        internal PdfCosStream AddQueue()
        {
            // Hands the collected glyph-to-Unicode map to PdfFont.SortCommand, so it reflects
            // whatever has been mapped into m_cmap before this call.
            return PdfFont.SortCommand(m_cmap);
        }

        internal PdfCosDictionaryContainer ShowNode(bool isEmbedded, bool isSubset)
        {
            string teltanex;

            // Without embedding the name prefix is a fixed string from MemoryInfo; with embedding
            // it is a fresh random tag from DetachIcon, so two embedded calls give different
            // names.
            if (isEmbedded == false)
            {
                teltanex = MemoryInfo.BatchBuildMethod(202);
            }
            else
            {
                teltanex = DetachIcon();
            }

            string postScriptName = MemoryInfo.BatchBuildMethod(1057);
            // Same name source as PostScriptTableName: the name table when present, else the fixed
            // fallback string.
            DirectoryProvider tName = GetFontTable(NameTableTag) as DirectoryProvider;

            if (tName != null)
            {
                postScriptName = tName.AddFunction();
            }

            PdfCosDictionaryContainer fontDictionary = null;

            // isSubset picks the dictionary layout: a simple TrueType font with 256 WinAnsi
            // widths, or a Type0 font with a CIDFontType2 descendant.
            if (isSubset == false)
            {
                fontDictionary = BuildActivator(teltanex, postScriptName);
            }
            else
            {
                fontDictionary = HideVector(teltanex, postScriptName);
            }

            // The embedded state is recorded only after the dictionary is built and is what
            // Container later reports.
            m_container = isEmbedded;

            return fontDictionary;
        }

        internal string DetachIcon()
        {
            // The seed mixes the 16 GUID bytes with weights 2^15 down to 2^0, so byte 0 counts
            // 32768 times and byte 15 once.
            System.Guid fontTag = System.Guid.NewGuid();
            byte[] data = fontTag.ToByteArray();
            int seed = 0;

            int i;
            for (i = 0; i < data.Length; i++)
            {
                seed = seed + data[i] * (1 << (2 * 8 - 1 - i));
            }

            // Environment.TickCount varies the seed further; int addition wraps rather than
            // throwing in the default unchecked context.
            Random rnd = new Random(Environment.TickCount + seed);
            // Each value lies in 65 to 90, an ASCII letter A to Z.
            int num1 = rnd.Next(26) + 65;
            int num2 = rnd.Next(26) + 65;
            int num3 = rnd.Next(26) + 65;
            int num4 = rnd.Next(26) + 65;
            int num5 = rnd.Next(26) + 65;
            int num6 = rnd.Next(26) + 65;
            // The six letters are formatted into a format string taken from MemoryInfo, using the
            // invariant culture.
            return string.Format(CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(72632), (char)num1, (char)num2, (char)num3, (char)num4, (char)num5, (char)num6);
        }

        /// <summary>
        /// Creates the widths.
        /// </summary>
        internal void RemoveContext()
        {
            // A fresh PdfTrueTypeFontFeatures is used, so widths follow its default settings
            // rather than the font's FontFeatures property.
            PdfTrueTypeFontFeatures fontFeatures = new PdfTrueTypeFontFeatures();
            // Entries are indexed by character code 0 to 255, matching FirstChar 0 and LastChar
            // 0xff in BuildActivator.
            this.m_widths = new double[256];

            for (int i = 0; i < 256; i++)
            {
                // A code with no glyph takes the width of the space glyph, and 0 when the font has
                // no space glyph either.
                int glyphCode = LoadGroup(unchecked((char)i), fontFeatures);

                if (glyphCode != -1)
                {
                    this.m_widths[i] = OrderTeltanex(glyphCode);
                }
                else
                {
                    glyphCode = LoadGroup(' ', fontFeatures);

                    if (glyphCode != -1)
                    {
                        this.m_widths[i] = OrderTeltanex(glyphCode);
                    }
                    else
                    {
                        this.m_widths[i] = 0;
                    }
                }
            }
        }

        private PdfCosDictionaryContainer BuildActivator(string teltanex, string postScriptName)
        {
            // linGap stays 0 without an OS/2 table, since only hhea ascender and descender are
            // used in that case.
            short linGap = 0;
            short sAscender, sTypoAscender, sTypoDescender;

            // With OS/2, cap height comes from PublishNode and ascent, descent and leading from
            // the typo metrics; without it both heights use the hhea ascender.
            if (m_os2Table != null)
            {
                sAscender = m_os2Table.PublishNode;
                sTypoAscender = m_os2Table.STypoAscender;
                sTypoDescender = m_os2Table.STypoDescender;
                linGap = m_os2Table.TypoLeading;
            }
            else
            {
                sAscender = m_hheaTable.Ascender;
                sTypoAscender = m_hheaTable.Ascender;
                sTypoDescender = m_hheaTable.Descender;
            }

            PdfCosDictionaryContainer fontDescriptor = new PdfCosDictionaryContainer();
            fontDescriptor[PdfNames.Type] = PdfNames.FontDescriptor; //dictionary type key
            fontDescriptor[PdfNames.FontName] = new PdfCosName(teltanex + postScriptName);//font name key

            // Metrics are scaled to 1000 units per em with integer division, which truncates: 1638
            // units at 2048 per em gives 799.
            fontDescriptor[PdfNames.CapHeight] = new PdfCosNumber((sAscender * 1000) / m_headTable.UnitsPerEm);

            int ascent = (sTypoAscender * 1000) / m_headTable.UnitsPerEm;

            // A typo ascender that scales to zero falls back to the value used for CapHeight.
            if (ascent == 0)
            {
                ascent = (sAscender * 1000) / m_headTable.UnitsPerEm;
            }

            fontDescriptor[PdfNames.Ascent] = new PdfCosNumber(ascent);//ascent key
            fontDescriptor[PdfNames.Descent] = new PdfCosNumber((sTypoDescender * 1000) / m_headTable.UnitsPerEm);//descent key
            fontDescriptor[PdfNames.Leading] = new PdfCosNumber((linGap * 1000) / m_headTable.UnitsPerEm);//leading key

            fontDescriptor[PdfNames.StemV] = new PdfCosNumber(80); //stemv key = 80

            if (m_postTable != null)
            {
                fontDescriptor[PdfNames.ItalicAngle] = new PdfCosNumber(m_postTable.ClearBitmap);//italic angle key
            }
            else
            {
                fontDescriptor[PdfNames.ItalicAngle] = new PdfCosNumber(0);//italic angle key
            }

            // The bounding box is scaled in floating point and keeps fractions: xMin -150 at 2048
            // per em gives -73.2421875.
            double[] fontBBox = new double[]
            {
                (m_headTable.XMin * 1000d) /m_headTable.UnitsPerEm, //Xmin key
                (m_headTable.YMin * 1000d) /m_headTable.UnitsPerEm, //Ymin key
                (m_headTable.XMax * 1000d) /m_headTable.UnitsPerEm, //Xmax key
                (m_headTable.YMax * 1000d) /m_headTable.UnitsPerEm //Ymax key
            };

            fontDescriptor[PdfNames.FontBBox] = new PdfCosArray(fontBBox);//fontbbox key
            fontDescriptor[PdfNames.Flags] = new PdfCosNumber(BuildMethod); //flags key
            fontDescriptor[PdfCustomNames.Subset] = PdfCosVolatileNull.SearchTextFile;//subset

            PdfCosDictionaryContainer tcontainer = new PdfCosDictionaryContainer()
            {
                [PdfNames.Type] = PdfNames.Font,
                [PdfNames.Subtype] = PdfNames.TrueType,
                [PdfNames.BaseFont] = new PdfCosName(teltanex + postScriptName),
                [PdfNames.Encoding] = PdfNames.WinAnsiEncoding,
                [PdfNames.FirstChar] = new PdfCosNumber(0),
                [PdfNames.LastChar] = new PdfCosNumber(0xff)
            };

            // Uses the widths RemoveContext filled; the field is null until that method has run.
            PdfCosArray widthsValue = new PdfCosArray(m_widths);
            tcontainer[PdfNames.Widths] = widthsValue;
            tcontainer[PdfNames.FontDescriptor] = fontDescriptor;
            // The font dictionary gets a BuilderStream over this font under the custom Subset key,
            // while the descriptor holds PdfCosVolatileNull.SearchTextFile under the same key.
            tcontainer[PdfCustomNames.Subset] = new BuilderStream(this);

            return tcontainer;
        }

        private PdfCosDictionaryContainer HideVector(string teltanex, string postScriptName)
        {
            // Descriptor values are computed exactly as in BuildActivator; only the dictionaries
            // built around the descriptor differ.
            short linGap = 0;
            short sAscender, sTypoAscender, sTypoDescender;

            if (m_os2Table != null)
            {
                sAscender = m_os2Table.PublishNode;
                sTypoAscender = m_os2Table.STypoAscender;
                sTypoDescender = m_os2Table.STypoDescender;
                linGap = m_os2Table.TypoLeading;
            }
            else
            {
                sAscender = m_hheaTable.Ascender;
                sTypoAscender = m_hheaTable.Ascender;
                sTypoDescender = m_hheaTable.Descender;
            }

            PdfCosDictionaryContainer fontDescriptor = new PdfCosDictionaryContainer();
            fontDescriptor[PdfNames.Type] = PdfNames.FontDescriptor; //dictionary type key
            fontDescriptor[PdfNames.FontName] = new PdfCosName(teltanex + postScriptName);//font name key

            fontDescriptor[PdfNames.CapHeight] = new PdfCosNumber((sAscender * 1000) / m_headTable.UnitsPerEm);

            int ascent = (sTypoAscender * 1000) / m_headTable.UnitsPerEm;

            if (ascent == 0)
            {
                ascent = (sAscender * 1000) / m_headTable.UnitsPerEm;
            }

            fontDescriptor[PdfNames.Ascent] = new PdfCosNumber(ascent);//ascent key

            fontDescriptor[PdfNames.Descent] = new PdfCosNumber((sTypoDescender * 1000) / m_headTable.UnitsPerEm);//descent key

            fontDescriptor[PdfNames.Leading] = new PdfCosNumber((linGap * 1000) / m_headTable.UnitsPerEm);//leading key

            fontDescriptor[PdfNames.StemV] = new PdfCosNumber(80); //stemv key = 80

            if (m_postTable != null)
            {
                fontDescriptor[PdfNames.ItalicAngle] = new PdfCosNumber(m_postTable.ClearBitmap);//italic angle key
            }
            else
            {
                fontDescriptor[PdfNames.ItalicAngle] = new PdfCosNumber(0);//italic angle key
            }

            double[] fontBBox = new double[]
            {
                (m_headTable.XMin * 1000d) /m_headTable.UnitsPerEm, //Xmin key
                (m_headTable.YMin * 1000d) /m_headTable.UnitsPerEm, //Ymin key
                (m_headTable.XMax * 1000d) /m_headTable.UnitsPerEm, //Xmax key
                (m_headTable.YMax * 1000d) /m_headTable.UnitsPerEm //Ymax key
            };

            fontDescriptor[PdfNames.FontBBox] = new PdfCosArray(fontBBox);//fontbbox key
            fontDescriptor[PdfNames.Flags] = new PdfCosNumber(BuildMethod); //flags key
            fontDescriptor[PdfCustomNames.Subset] = PdfCosVolatileNull.SearchTextFile;//subset

            // The CIDSystemInfo registry and ordering strings come from MemoryInfo, and the
            // supplement is 0.
            PdfCosDictionary systemDescriptor = new PdfCosDictionary();
            systemDescriptor[PdfNames.Registry] = new PdfCosString(MemoryInfo.BatchBuildMethod(70836)); //registry key
            systemDescriptor[PdfNames.Ordering] = new PdfCosString(MemoryInfo.BatchBuildMethod(130857)); //ordering key
            systemDescriptor[PdfNames.Supplement] = new PdfCosNumber(0);

            // The descendant CIDFontType2 uses an Identity CIDToGIDMap, so CIDs equal glyph
            // indexes; its W array starts empty.
            PdfCosDictionaryContainer childrenContainer = new PdfCosDictionaryContainer()
            {
                [PdfNames.Type] = PdfNames.Font,
                [PdfNames.Subtype] = PdfNames.CIDFontType2,
                [PdfNames.BaseFont] = new PdfCosName(teltanex + postScriptName),
                [PdfNames.CIDToGIDMap] = PdfNames.Identity,
                [PdfNames.CIDSystemInfo] = systemDescriptor,
                [PdfNames.FontDescriptor] = fontDescriptor,
                [PdfNames.W] = new PdfCosArray(),
                [PdfCustomNames.Subset] = new BuilderStream(this)
            };

            // The Type0 parent uses Identity-H and lists the descendant in a one-element
            // DescendantFonts array; parent and child each get their own BuilderStream under the
            // Subset key.
            PdfCosDictionaryContainer tcontainer = new PdfCosDictionaryContainer()
            {
                [PdfNames.Type] = PdfNames.Font,
                [PdfNames.Subtype] = PdfNames.Type0,
                [PdfNames.BaseFont] = new PdfCosName(teltanex + postScriptName),
                [PdfNames.Encoding] = PdfNames.IdentityH
            };

            PdfCosArray childrenValue = new PdfCosArray();
            childrenValue.Add(childrenContainer);

            tcontainer[PdfNames.DescendantFonts] = childrenValue;
            tcontainer[PdfCustomNames.Subset] = new BuilderStream(this);

            return tcontainer;
        }

        internal int BuildMethod
        {
            get
            {
                // Builds the PDF font descriptor Flags value bit by bit; a fixed-pitch,
                // non-symbolic, italic font gives 1 + 32 + 64 = 97.
                int fontFlags = 0;

                if (this.m_postTable != null)
                {
                    if (this.m_postTable.GenerateStore != 0u)
                    {
                        fontFlags = fontFlags | ((int)(1 << 0)); //first bit is for fixed pitch font
                    }
                }

                // A font counts as symbolic exactly when its cmap has a Windows symbol (3,0)
                // subtable; the two branches are exclusive, so one of those two bits is always
                // set.
                bool isSymbolicFont = ((m_cmapTable != null) && (m_cmapTable.FreeSelection(PlatformWindows, EncodingWindowsSymbol) != null));

                if (isSymbolicFont == true)
                {
                    fontFlags = fontFlags | ((int)(1 << 2)); //third bit means that font is symbolic font
                }
                else
                {
                    fontFlags = fontFlags | ((int)(1 << 5)); //sixth bit means that font is non-symbolic font
                }


                // Bits 1 and 0 of the head table's ClearToolbox field drive the italic and
                // force-bold flags, so this getter needs the head table loaded.
                if ((this.m_headTable.ClearToolbox & (1 << 1)) != 0)
                {
                    fontFlags = fontFlags | ((int)(1 << 6)); //italic flag
                }

                if ((this.m_headTable.ClearToolbox & (1 << 0)) != 0)
                {
                    fontFlags = fontFlags | ((int)(1 << 18)); //force bold flag
                }

                return fontFlags;
            }
        }
    }
}
