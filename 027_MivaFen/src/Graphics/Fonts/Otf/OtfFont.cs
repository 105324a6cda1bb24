/*
 * Holds the parsed tables of one OpenType/TrueType font and turns them into what a PDF writer
 * needs. It maps characters to glyphs through a chain of cmap subtables with optional
 * substitutions, reads widths, metrics and kerning pairs, decodes glyph outlines from the glyf and
 * loca tables into PdfPath objects, and builds either a simple TrueType font dictionary or a Type0
 * font with an Identity-H CID descendant. Tables arrive through the setters and the Tables
 * dictionary, which is keyed by four-character tags packed into an int. Callers record glyphs into
 * usedGlyphs through UpdateGlyphSet or RemoveGlyphSet, and Subset and GetContentStream pass that
 * map on. CalculateGlyphWidths must run before the TrueType dictionary is built, and both
 * dictionary builders read the head table without a null check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Mono;
using MivaFen.Services;

namespace MivaFen.Graphics.Fonts.Otf
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public partial class OtfFont
    {
        /// <summary>
        /// Set by GetCosObject to its isEmbedName argument after the font dictionary is built, and
        /// read back through EmbedSubset.
        /// </summary>
        private bool embeddingSubset;
        private object fontObject;
        private PdfTrueTypeFontFeatures _pdfTrueTypeFontFeatures;

        /// <summary>
        /// Every table of the font, keyed by its tag packed big-endian into an int, so 'name'
        /// becomes ('n'&lt;&lt;24)+('a'&lt;&lt;16)+('m'&lt;&lt;8)+'e'. GetFontTable reads this map,
        /// so a table missing from it comes back as null.
        /// </summary>
        private Dictionary<int, OtfTable> _otfTables;
        /// <summary>
        /// Scratch buffer handed to each PdfNumberReader short read in the outline walkers, so all
        /// reads on this instance share it.
        /// </summary>
        private byte[] readBuffer;
        private OtfMaxpTable _maxpTable;
        private OtfHmtxTable _hmtxTable;
        private OtfCmapTable _cmapTable;
        private OtfHeadTable _headTable;
        private OtfHheaTable _hheaTable;
        private OtfOS2Table _os2Table;
        private OtfPostTable _postTable;
        private DirectorySet directorySet;
        private BitmapAttribute substitutionTable;
        private PluginInfo pluginInfo;
        private AddinEventArgs kernTable;
        /// <summary>
        /// Starts true. Subset passes it into the subsetter and overwrites it with the subsetter's
        /// final value afterwards.
        /// </summary>
        private bool useScaler;
        /// <summary>
        /// One width per code 0–255, filled by CalculateGlyphWidths and emitted as the Widths array
        /// of the simple TrueType dictionary.
        /// </summary>
        private double[] glyphWidths;
        /// <summary>
        /// Maps a glyph index to the character codes recorded for it. Subset and GetContentStream
        /// hand the whole map on.
        /// </summary>
        private Dictionary<int, int[]> usedGlyphs;
        /// <summary>
        /// Scale factors in 16.16 fixed point for ScaleX and ScaleY.
        /// </summary>
        private long yScale;
        private long xScale;

        internal OtfFont()
        {
            _otfTables = new Dictionary<int, OtfTable>();
            readBuffer = new byte[32];
            // 65536 is 1.0 in 16.16 fixed point, so ScaleX and ScaleY return their input unchanged
            // until these values change.
            yScale = xScale = 65536L;
            useScaler = true;
            usedGlyphs = new Dictionary<int, int[]>();
            // Seeds the map with glyph 0 and the single code 0, so that glyph is present even if
            // no character is ever recorded.
            usedGlyphs[0] = new int[1];
        }

        internal bool EmbedSubset
        {
            get { return embeddingSubset; }
        }

        internal object Font
        {
            get { return fontObject; }
            set { fontObject = value; }
        }

        internal PdfTrueTypeFontFeatures FontFeatures
        {
            get { return _pdfTrueTypeFontFeatures; }
            set { _pdfTrueTypeFontFeatures = value; }
        }

        /// <summary>
        /// Replacing this dictionary changes what GetFontTable, PostScriptName, GetKerning and
        /// GetGlyphOutline see.
        /// </summary>
        internal Dictionary<int, OtfTable> Tables
        {
            get { return _otfTables; }
            set { _otfTables = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public OtfMaxpTable MaxpTable
        {
            get { return _maxpTable; }
            internal set { _maxpTable = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public OtfHmtxTable HmtxTable
        {
            get { return _hmtxTable; }
            internal set { _hmtxTable = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public OtfCmapTable CmapTable
        {
            get { return _cmapTable; }
            internal set { _cmapTable = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public OtfHeadTable HeadTable
        {
            get { return _headTable; }
            internal set { _headTable = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public OtfHheaTable HheaTable
        {
            get { return _hheaTable; }
            internal set { _hheaTable = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public OtfOS2Table Os2Table
        {
            get { return _os2Table; }
            internal set { _os2Table = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public OtfPostTable PostTable
        {
            get { return _postTable; }
            internal set { _postTable = value; }
        }

        internal DirectorySet DirectorySetData
        {
            get { return directorySet; }
            set { directorySet = value; }
        }

        internal BitmapAttribute SubstitutionTable
        {
            get { return substitutionTable; }
            set { substitutionTable = value; }
        }

        internal PluginInfo PluginInfoData
        {
            get { return pluginInfo; }
            set { pluginInfo = value; }
        }

        internal AddinEventArgs KernTable
        {
            get { return kernTable; }
            set { kernTable = value; }
        }

        internal string PostScriptName
        {
            get
            {
                // The 'name' tag packed into an int. When that table is absent or is not a
                // TemplateTree, the literal "Unknown" is returned.
                const int tag = ('n' << 24) + ('a' << 16) + ('m' << 8) + 'e';
                object table = GetFontTable(tag);
                TemplateTree nameTable = table as TemplateTree;
                if (nameTable != null)
                    return nameTable.GenerateRegistry();
                return "Unknown";
            }
        }

        internal bool AutoHintingEnabled
        {
            get { return useScaler; }
            set { useScaler = value; }
        }

        internal int UnitsPerEm
        {
            get { return _headTable.UnitsPerEm; }
        }

        /// <summary>
        /// Returns the same head-table value as UnitsPerEm. Both need the head table to be set.
        /// </summary>
        internal int EmSquareSize
        {
            get { return _headTable.UnitsPerEm; }
        }

        internal double UnderlineThickness
        {
            get { return 0; }
        }

        internal double UnderlinePosition
        {
            get { return 0; }
        }

        internal bool FixedPitch
        {
            get { return false; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public OtfTable GetFontTable(int tableTag)
        {
            OtfTable table = null;
            // TryGetValue leaves table null when the tag is missing, so a missing table gives null
            // instead of an exception.
            bool result = _otfTables.TryGetValue(tableTag, out table);
            return table;
        }

        internal short GetKerning(int leftGlyphIndex, int rightGlyphIndex)
        {
            short kerning = 0;
            // The pair key puts the left glyph in the high 16 bits: left 3 and right 5 give 3 *
            // 65536 + 5 = 196613.
            int key = (leftGlyphIndex << 16) + rightGlyphIndex;
            object table = GetFontTable(('k' << 24) + ('e' << 16) + ('r' << 8) + 'n');
            AddinEventArgs kern = table as AddinEventArgs;
            if (kern == null)
                return 0;
            // The entries of PublishRegistry are searched in order, and the first one that holds
            // the pair wins. A missing kern table or a missing pair gives 0.
            for (int index = 0; index < kern.PublishRegistry.Length; index++)
                if (kern.PublishRegistry[index].SearchNode.TryGetValue(key, out kerning))
                    return kerning;
            return 0;
        }

        internal int GetCharWidth(int glyphIndex)
        {
            int width = 0;
            // Indexes outside BatchBuildOutline, negatives included, give width 0 instead of
            // throwing.
            if (glyphIndex >= 0)
                if (glyphIndex < _hmtxTable.BatchBuildOutline.Length)
                {
                    width = _hmtxTable.BatchBuildOutline[glyphIndex];
                }

            return width;
        }

        internal void GetCharWidths(int[] charWidths)
        {
            // Converts the array in place: each element goes in as a glyph index and comes out as
            // that glyph's BatchBuildOutline value, or as 0 when the index is negative or past the
            // end. With a 10-entry table, {2, -1, 500} becomes {entry 2, 0, 0}.
            for (int index = 0; index < charWidths.Length; index++)
                if (charWidths[index] >= 0)
                {
                    if (charWidths[index] < _hmtxTable.BatchBuildOutline.Length)
                        charWidths[index] = _hmtxTable.BatchBuildOutline[charWidths[index]];
                    else
                        charWidths[index] = 0;
                }
                else
                    charWidths[index] = 0;
        }

        internal void GetGlyphMetrics(int charCode, ref int advanceWidth, ref int leftSideBearing)
        {
            // dx and dy start at zero and MapCharToGlyph fills them, so the offsets are added to
            // the caller's values instead of replacing them. The Pad variant does the same through
            // MapCharToGlyphPad.
            var dx = 0;
            var dy = 0;
            MapCharToGlyph(charCode, ref dx, ref dy);
            advanceWidth = advanceWidth + dx;
            leftSideBearing = leftSideBearing + dy;
        }

        internal void GetGlyphMetricsPad(int charCode, ref int advanceWidthPad, ref int leftSideBearingPad)
        {
            var dx = 0;
            var dy = 0;
            MapCharToGlyphPad(charCode, ref dx, ref dy);
            advanceWidthPad = advanceWidthPad + dx;
            leftSideBearingPad = leftSideBearingPad + dy;
        }

        internal void SubtractGlyphMetrics(int charCode, ref int advanceWidth, ref int leftSideBearing)
        {
            // Takes the same offsets as GetGlyphMetrics but subtracts them from the caller's
            // values.
            var dx = 0;
            var dy = 0;
            MapCharToGlyph(charCode, ref dx, ref dy);
            advanceWidth = advanceWidth - dx;
            leftSideBearing = leftSideBearing - dy;
        }

        internal void SubtractGlyphMetricsPad(int charCode, ref int advanceWidthPad, ref int leftSideBearingPad)
        {
            var dx = 0;
            var dy = 0;
            MapCharToGlyphPad(charCode, ref dx, ref dy);
            advanceWidthPad = advanceWidthPad - dx;
            leftSideBearingPad = leftSideBearingPad - dy;
        }

        internal void MapCharToGlyph(int charCode, ref int advanceWidth, ref int leftSideBearing)
        {
            // CopyTreeNode is tried first. EnableToolbox is tried only when CopyTreeNode returns
            // false, and only an EnableToolbox success triggers the correction, which subtracts
            // MapCharWidth's half width and ascent from the values it wrote.
            if (!CopyTreeNode(charCode, ref advanceWidth, ref leftSideBearing))
                if (EnableToolbox(charCode, ref advanceWidth, ref leftSideBearing))
                {
                    int dx = 0, dy = 0;
                    MapCharWidth(charCode, ref dx, ref dy);
                    advanceWidth = advanceWidth - dx;
                    leftSideBearing = leftSideBearing - dy;
                }
        }

        internal void MapCharToGlyphPad(int charCode, ref int advanceWidth, ref int leftSideBearing)
        {
            // Uses the same two helpers in the opposite order: EnableToolbox first, then
            // CopyTreeNode. A CopyTreeNode success adds the half width and ascent instead of
            // subtracting them.
            if (!EnableToolbox(charCode, ref advanceWidth, ref leftSideBearing))
                if (CopyTreeNode(charCode, ref advanceWidth, ref leftSideBearing))
                {
                    int dx = 0, dy = 0;
                    MapCharWidth(charCode, ref dx, ref dy);
                    advanceWidth = advanceWidth + dx;
                    leftSideBearing = leftSideBearing + dy;
                }
        }

        internal void MapCharWidth(int glyphIndex, ref int x, ref int y)
        {
            // Integer division truncates, so a width of 1229 gives x = 614. An out-of-range index
            // gives a width of 0 and so x = 0.
            x = GetCharWidth(glyphIndex)/2;
            y = GetDefaultAscent();
        }

        internal int GetDefaultAscent()
        {
            // Without an OS/2 table the ascent is 80% of the em, truncated: 2048 units per em
            // gives 1638.
            if (_os2Table == null)
                return (int) (EmSquareSize*0.8);
            return _os2Table.STypoAscender;
        }

        internal int GetGlyphWidth(int glyphIndex)
        {
            // -1 (no glyph) and an empty width table both give 750. An index past the end reuses
            // the last width, so a font that lists fewer widths than glyphs still returns a width.
            if (glyphIndex == -1)
                return 750;
            if (glyphIndex >= _hmtxTable.Widths.Length)
            {
                if (_hmtxTable.Widths.Length != 0)
                    return _hmtxTable.Widths[_hmtxTable.Widths.Length - 1];
                return 750;
            }
            return _hmtxTable.Widths[glyphIndex];
        }

        internal ushort GetAdvanceWidth(int glyphIndex)
        {
            // Uses the same fallback scheme as GetGlyphWidth, but over BatchBuildOutline and with
            // 1536 as the default.
            if (glyphIndex == -1)
                return 1536;
            if (glyphIndex >= _hmtxTable.BatchBuildOutline.Length)
            {
                if (_hmtxTable.BatchBuildOutline.Length != 0)
                    return _hmtxTable.BatchBuildOutline[_hmtxTable.BatchBuildOutline.Length - 1];
                return 1536;
            }
            return _hmtxTable.BatchBuildOutline[glyphIndex];
        }

        internal int ScaleX(short value)
        {
            return Scale(value, xScale);
        }

        internal int ScaleY(short value)
        {
            return Scale(value, yScale);
        }

        private int Scale(short value, long scale)
        {
            // Multiplies by a 16.16 factor, adds half a unit and shifts out the fraction, so the
            // result is rounded with halves going up. Value 3 at scale 98304 (1.5) gives (294912 +
            // 32768) >> 16 = 5, and at scale 65536 every value stays as it is.
            return (int) ((value*scale + 32768L) >> 16);
        }

        private double Scale(short value, double scale)
        {
            return value*scale;
        }

        internal bool HasGlyph(int charCode)
        {
            // No feature set is passed, so no substitution is applied and the answer depends only
            // on the cmap lookup chain.
            return MapCharToGlyph(charCode, null) != -1;
        }

        internal int MapCharToGlyph(char charCode, PdfTrueTypeFontFeatures theFontProperties)
        {
            return MapCharToGlyph((int) charCode, theFontProperties);
        }

        internal int MapCharToGlyph(int charCode, PdfTrueTypeFontFeatures theFontProperties)
        {
            // -1 means not found throughout this method. Without a cmap table the method stops
            // here.
            int glyphIndex = -1;
            if (_cmapTable == null)
                return glyphIndex;

            // The (3,1) subtable is tried first by direct lookup. For a code below 256 that this
            // subtable lacks, the code is swapped for the first char of the array FindPlugin
            // returns and looked up again in the same subtable.
            OtfEncodingRecordTable encodingTable = _cmapTable.AllocateWindow(3, 1);
            if (encodingTable != null)  //if Unicode exists
            {
                if (encodingTable.EncodingMap.ContainsKey(charCode))
                    glyphIndex = encodingTable.EncodingMap[charCode];
                else if (charCode < 256)
                {
                    char[] newCode = DatabaseSerializer.AttachConfig.FindPlugin(charCode);
                    int symCode = newCode[0];
                    if (encodingTable.EncodingMap.ContainsKey(symCode))
                        glyphIndex = encodingTable.EncodingMap[symCode];
                }
            }

            // Each later block runs only while nothing has been found, so the first subtable that
            // holds the code decides the glyph. The order is (3,1), (3,10), (3,0), (0,3), (1,0),
            // and last whatever AllocateDrive picks from the listed pairs.
            if (glyphIndex == -1)
            {
                encodingTable = _cmapTable.AllocateWindow(3, 10);
                if (encodingTable != null)
                    if (encodingTable.EncodingMap.ContainsKey(charCode))
                        glyphIndex = encodingTable.EncodingMap[charCode];
            }

            if (glyphIndex == -1)
            {
                encodingTable = _cmapTable.AllocateWindow(3, 0);
                if (encodingTable != null)
                    if (encodingTable.EncodingMap.ContainsKey(charCode))
                        glyphIndex = encodingTable.EncodingMap[charCode];
            }

            if (glyphIndex == -1)
            {
                encodingTable = _cmapTable.AllocateWindow(0, 3);
                if (encodingTable != null)
                    if (encodingTable.EncodingMap.ContainsKey(charCode))
                        glyphIndex = encodingTable.EncodingMap[charCode];
            }

            if (glyphIndex == -1)
            {
                // The (1,0) subtable is searched with the code as returned by UncheckGroup, not
                // with the raw code. The cast to char keeps only the low 16 bits, so 0x1F600 is
                // passed as 0xF600.
                int newCode = ResourceDictionary.AttachConfig.UncheckGroup((char) charCode);
                encodingTable = _cmapTable.AllocateWindow(1, 0);
                if (encodingTable != null && encodingTable.EncodingMap.ContainsKey(newCode))
                    glyphIndex = encodingTable.EncodingMap[newCode];
            }

            if (glyphIndex == -1)
            {
                ushort[] tables =
                {
                    3, 1 /*Unicode*/, 3, 0 /*Symbol*/, 1, 0 /*macRoman*/, 0, 3 /*Unicode other*/,
                    3, 10 /*windows unicode*/
                };
                // AllocateDrive receives the pairs as one flat array, five pairs in this order,
                // and is asked for the raw code.
                encodingTable = _cmapTable.AllocateDrive(tables);
                if (encodingTable != null)
                    if (encodingTable.EncodingMap.ContainsKey(charCode))
                        glyphIndex = encodingTable.EncodingMap[charCode];
            }

            // Only the first enabled feature in this chain is applied, even when several are set.
            // Vertical glyphs take precedence over small caps for uppercase, then small caps for
            // lowercase, then old-style figures. Nothing changes when there is no substitution
            // table or no glyph was found.
            if (glyphIndex != -1 && theFontProperties != null)
            {
                if (theFontProperties.EnableVerticalGlyphs && substitutionTable != null)
                    glyphIndex = substitutionTable.CloneDialog(glyphIndex);
                else if (theFontProperties.EnableSmallCapsForUppercase && substitutionTable != null)
                    glyphIndex = substitutionTable.CloneAddin(glyphIndex);
                else if (theFontProperties.EnableSmallCapsForLowercase && substitutionTable != null)
                    glyphIndex = substitutionTable.RemoveIcon(glyphIndex);
                else if (theFontProperties.EnableOldStyleFigures && substitutionTable != null)
                    glyphIndex = substitutionTable.EditEditor(glyphIndex);
            }

            return glyphIndex;
        }

        internal int[] MapCharToGlyph(int[] charCodes, PdfTrueTypeFontFeatures theFontProperties)
        {
            // Each code is mapped on its own first, with single-glyph substitutions applied.
            // Ligatures run afterwards over the whole sequence because they can merge several
            // glyphs.
            var glyphIndexes = new int[charCodes.Length];
            for (int index = 0; index < charCodes.Length; index++)
                glyphIndexes[index] = MapCharToGlyph(charCodes[index], theFontProperties);
            if (theFontProperties != null)
                if (theFontProperties.EnableStandardLigatures && substitutionTable != null)
                {
                    // Glyph indexes are narrowed to ushort for InsertView. When the returned
                    // array's length differs from the input, it is widened back to int and becomes
                    // the result; for example, three glyphs merged into one give a one-element
                    // result.
                    var array = new ushort[glyphIndexes.Length];
                    for (int i = 0; i < glyphIndexes.Length; i++)
                        array[i] = (ushort) glyphIndexes[i];
                    array = substitutionTable.InsertView(array);
                    if (array.Length != glyphIndexes.Length)
                    {
                        glyphIndexes = new int[array.Length];
                        for (int i = 0; i < glyphIndexes.Length; i++)
                            glyphIndexes[i] = array[i];
                    }
                }

            return glyphIndexes;
        }

        internal void UpdateGlyphSet(int charCode)
        {
            // Stores the single value 42 under the given key, replacing any entry already held for
            // that key.
            usedGlyphs[charCode] = new[] {42};
        }

        internal void UpdateGlyphSet(int[] charCodes)
        {
            for (var i = 0; i < charCodes.Length; i++) usedGlyphs[charCodes[i]] = new[] {42};
        }

        internal void UpdateGlyphSet(string charCodesString, PdfTrueTypeFontFeatures theFontProperties)
        {
            // ControlContext.Register turns the string into codes. Each code is mapped with the
            // given features, and a code that maps to no glyph is skipped.
            var charCodesArray = ControlContext.Register(charCodesString);
            for (int index = 0; index < charCodesArray.Length; index++)
            {
                int glyphIndex = MapCharToGlyph(charCodesArray[index], theFontProperties);
                if (glyphIndex >= 0)
                {
                    int[] symCodes;
                    // Codes 128 to 159 are recorded as the first char FindPlugin returns for them,
                    // and other codes are recorded as they are. A later code that maps to the same
                    // glyph replaces the earlier entry.
                    if (charCodesArray[index] >= 128 && charCodesArray[index] < 160)
                        symCodes = new int[]
                        {
                            DatabaseSerializer.AttachConfig.FindPlugin(charCodesArray[index])[0]
                        };
                    else
                        symCodes = new[]
                        {
                            charCodesArray[index]
                        };
                    usedGlyphs[glyphIndex] = symCodes;
                }
            }
        }

        internal void RemoveGlyphSet(int glyphIndex, int[] symCodes)
        {
            // Replaces whatever codes were recorded for the glyph with the given array.
            usedGlyphs[glyphIndex] = symCodes;
        }

        internal PdfBlockStream Subset(PdfBlockStream buffer)
        {
            // The subsetter works from this font and the usedGlyphs map, so every glyph recorded
            // so far goes in. The auto-hinting flag travels in through FindPlugin and is copied
            // back after Enable.
            var scaler = new AspectManager(this, usedGlyphs);
            scaler.FindPlugin = useScaler;
            var result = scaler.Enable();
            // When the subsetter exposes a DisableDevice, it is written into the caller's buffer.
            // The returned stream is Enable's result in either case.
            if (scaler.DisableDevice != null)
            {
                scaler.DisableDevice.WriteTo(buffer);
            }

            useScaler = scaler.FindPlugin;
            return result;
        }

        internal PdfPath GetGlyphOutline(int glyphIndex)
        {
            PdfPath elements = null;
            // Both the loca and glyf tables must be present, since the loca offsets bound each
            // glyph's bytes inside glyf. On any exception the catch returns whatever path exists
            // at that point, which may be empty or null.
            const int locaTag = ('l' << 24) + ('o' << 16) + ('c' << 8) + 'a';
            const int glyfTag = ('g' << 24) + ('l' << 16) + ('y' << 8) + 'f';
            var glyfTable = GetFontTable(glyfTag) as OtfGlyfTable;
            var locaTable = GetFontTable(locaTag) as OtfLocaTable;
            if (locaTable != null && glyfTable != null)
            {
                var loca = locaTable.Offsets;
                try
                {
                    // The last loca entry only marks the end of the final glyph, hence the bound
                    // glyphIndex < loca.Length - 1.
                    if (glyphIndex >= 0 && loca != null)
                        if (glyphIndex < loca.Length - 1)
                        {
                            uint nextLoca = loca[glyphIndex];
                            // Glyph data of 10 bytes or fewer holds at most the contour count and
                            // the bounding box, so no outline is read and null is returned. Equal
                            // offsets such as 400 and 400 mean an empty glyph.
                            if (loca[glyphIndex + 1] - nextLoca > 10)
                            {
                                elements = new PdfPath();
                                var strmGlyfTable = new MemoryStream(glyfTable.TableData);

                                long offset = strmGlyfTable.Seek(loca[glyphIndex], SeekOrigin.Begin);

                                // Reading the contour count leaves the stream at the bounding box,
                                // which WalkCompositeGlyph reads first. WalkSimpleGlyph seeks back
                                // to the glyph start by itself.
                                short numberOfContours = PdfNumberReader.ReadShort(strmGlyfTable, readBuffer);

                                // A positive contour count marks a simple glyph. A count of zero
                                // or less goes to the composite walk.
                                if (numberOfContours > 0)
                                    WalkSimpleGlyph(strmGlyfTable, loca, glyphIndex, elements, null);
                                else
                                    WalkCompositeGlyph(strmGlyfTable, loca, elements);
                            }
                        }
                }
                catch
                {
                }
            }

            return elements;
        }

        private void WalkSimpleGlyph(Stream source, uint[] lca, int glyphIndex, PdfPath drawer, PdfMatrix matrix)
        {
            // Rejects indexes outside the loca array, which also drops composite components that
            // point at bad glyph numbers.
            if (glyphIndex < 0 || glyphIndex >= lca.Length)
                return;

            long offset = source.Seek(lca[glyphIndex], SeekOrigin.Begin);

            short numberOfContours = PdfNumberReader.ReadShort(source, readBuffer);
            // A count of zero, a negative count (a nested composite) or a count above 128 is
            // skipped, so a component that is itself composite adds nothing.
            if (numberOfContours <= 0 || numberOfContours > 128)
                return;

            // Skips the four bounding-box shorts.
            PdfNumberReader.ReadShort(source, readBuffer);
            PdfNumberReader.ReadShort(source, readBuffer);
            PdfNumberReader.ReadShort(source, readBuffer);
            PdfNumberReader.ReadShort(source, readBuffer);

            // Four extra points are appended after the glyph's own points. They start as new
            // PdfPoint values, and no contour end index refers to them, so CreateGlyphPath never
            // draws them.
            var childs = new PdfPoint[4];
            childs[0] = new PdfPoint();
            childs[1] = new PdfPoint();
            childs[2] = new PdfPoint();
            childs[3] = new PdfPoint();
            int i = 0;
            var endPtsOfCountours = new ushort[numberOfContours];

            for (i = 0; i < numberOfContours; i++)
                endPtsOfCountours[i] = PdfNumberReader.ReadUShort(source, readBuffer);

            // Hinting instructions are skipped by their byte length, and the flags follow them.
            int instructionLength = PdfNumberReader.ReadUShort(source, readBuffer);

            long seek = source.Seek(instructionLength, SeekOrigin.Current);

            // The point count is the last contour end index plus one, so ends {3, 9} give 10
            // points. The arrays get 4 extra slots for the appended points.
            int count = endPtsOfCountours[endPtsOfCountours.Length - 1] + 1;
            var childs2 = new PdfPoint[count + 4];
            var childs3 = new byte[count + 4];
            for (i = 0; i < count; i++)
            {
                byte flag = (byte) PdfNumberReader.ReadByte(source);
                childs3[i] = flag;

                childs2[i] = new PdfPoint();
                // Flag bit 3 means the next byte is a repeat count. A flag of 0x09 followed by 3
                // gives 0x09 to the current point and the next three, so with 5 points the next
                // flag byte read belongs to point 4. Repeats beyond the point count are read but
                // not stored.
                if ((childs3[i] & 8) == 8)
                {
                    for (byte j = (byte) PdfNumberReader.ReadByte(source); j > 0; j--)
                    {
                        i++;
                        if (i < count)
                        {
                            childs3[i] = flag;

                            childs2[i] = new PdfPoint();
                        }
                    }
                }
            }

            // X coordinates are deltas from the previous point. With bit 1 set, a one-byte delta
            // follows and is positive only if bit 4 is set, so flag 0x02 with byte 5 gives -5.
            // With bit 1 clear, bit 4 set means a delta of 0; otherwise a signed short follows.
            int value = 0;
            int index = 0;
            for (i = 0; i < count; i++)
            {
                value = 0;
                if ((childs3[i] & 2) != 0)
                {
                    value = PdfNumberReader.ReadByte(source);
                    if ((childs3[i] & 16) == 0)
                        value = -value;
                }

                else if ((childs3[i] & 16) == 0)
                    value = PdfNumberReader.ReadShort(source, readBuffer);

                index += value;
                childs2[i].X = index;
                // Clearing bits 1 and 4 leaves the on-curve bit 0 as the only bit
                // CreateGlyphPath's mask of bits 0 and 1 can see, so its flag values become 1 (on
                // curve) or 0 (off curve).
                childs3[i] = (byte) (childs3[i] & ~((1 << 1) | (1 << 4)));
            }

            // Y coordinates use the same delta scheme with bits 2 and 5 in place of bits 1 and 4,
            // and the running total starts again from zero.
            value = 0;
            index = 0;
            for (i = 0; i < count; i++)
            {
                value = 0;
                if ((childs3[i] & 4) != 0)
                {
                    value = PdfNumberReader.ReadByte(source);
                    if ((childs3[i] & 32) == 0)
                        value = -value;
                }
                else if ((childs3[i] & 32) == 0)
                    value = PdfNumberReader.ReadShort(source, readBuffer);

                index += value;
                childs2[i].Y = index;
                childs3[i] = (byte) (childs3[i] & ~((1 << 1) | (1 << 4)));
            }

            // The four extra points are copied after the glyph's points before any transform, so a
            // component matrix moves them along with the outline.
            Array.Copy(childs, 0, childs2, count, 4);
            count += 4;
            if (childs[0].X != 0)
            {
                double offsetX = childs[0].X;
                for (i = 0; i < count; i++)
                    childs2[i].X = childs2[i].X - offsetX;
            }

            // Composite components pass their placement matrix here. A simple glyph drawn directly
            // passes null and keeps its font units.
            if (matrix != null)
                matrix.TransformPoints(childs2);
            // A failure while building the path is swallowed, so this glyph adds nothing to drawer
            // and the rest of the outline still goes ahead.
            try
            {
                var glyphPath = CreateGlyphPath(endPtsOfCountours, childs2, childs3);
                drawer.AddPath(glyphPath);
            }
            catch
            {
            }
        }

        private void WalkCompositeGlyph(Stream source, uint[] lca, PdfPath drawer)
        {
            // Reads every component record first and draws them afterwards, because each
            // WalkSimpleGlyph call seeks the shared stream to its own glyph and would lose the
            // position in this record list.
            OtfCompositeGlyph component = null;
            ushort flags = 0;
            var glyphs = new List<OtfCompositeGlyph>();

            // The stream must stand right after the contour count, because these four reads
            // consume the composite's bounding box.
            short xMin = PdfNumberReader.ReadShort(source, readBuffer);
            short yMin = PdfNumberReader.ReadShort(source, readBuffer);
            short xMax = PdfNumberReader.ReadShort(source, readBuffer);
            PdfNumberReader.ReadShort(source, readBuffer);
            // Component records repeat while bit 5 of the flags just read is set.
            do
            {
                component = new OtfCompositeGlyph();
                glyphs.Add(component);
                flags = PdfNumberReader.ReadUShort(source, readBuffer);
                component.Flags = flags;
                component.GlyphIndex = PdfNumberReader.ReadUShort(source, readBuffer);
                component.XScale = 1;
                component.YScale = 1;
                // Bit 0 selects two signed shorts for the arguments, otherwise two signed bytes;
                // for example, byte 0xFB read as sbyte gives -5.
                if ((flags & (1 << 0)) == 1)
                {
                    component.Argument1 = PdfNumberReader.ReadShort(source, readBuffer);
                    component.Argument2 = PdfNumberReader.ReadShort(source, readBuffer);
                }
                else
                {
                    component.Argument1 = (sbyte) PdfNumberReader.ReadByte(source);
                    component.Argument2 = (sbyte) PdfNumberReader.ReadByte(source);
                }

                // Scale data follows the TrueType layout. Bit 3 means one F2Dot14 scale for both
                // axes, bit 6 separate x and y scales, and bit 7 a 2×2 matrix read as xscale,
                // scale01, scale10, yscale. The chain checks bit 3 first, so only one layout is
                // read per component.
                if ((flags & (1 << 3)) == (1 << 3))
                {
                    component.XScale = PdfNumberReader.ReadF2Dot14(source, readBuffer);
                    component.YScale = component.XScale;
                }
                else if ((flags & (1 << 6)) == (1 << 6))
                {
                    component.XScale = PdfNumberReader.ReadF2Dot14(source, readBuffer);
                    component.YScale = PdfNumberReader.ReadF2Dot14(source, readBuffer);
                }
                else if ((flags & (1 << 7)) == (1 << 7) ||
                         flags == ((1 << 12) + (1 << 8) + (1 << 3) + (1 << 2) + (1 << 1) + (1 << 0)))
                {
                    component.XScale = PdfNumberReader.ReadF2Dot14(source, readBuffer);
                    component.Scale01 = PdfNumberReader.ReadF2Dot14(source, readBuffer);
                    component.Scale10 = PdfNumberReader.ReadF2Dot14(source, readBuffer);
                    component.YScale = PdfNumberReader.ReadF2Dot14(source, readBuffer);
                }
            } while ((flags & (1 << 5)) != 0);

            double scaleX = 1, scaleXY = 0, scaleYX = 0, scaleY = 1, dx = 0, dy = 0;
            int i = 0;
            // dx, dy and the scale values are declared outside the loop and reset for each
            // component, so a component that sets none of them uses the identity.
            while (i < glyphs.Count)
            {
                component = glyphs[i];
                scaleX = 1; scaleXY = 0; scaleYX = 0; scaleY = 1; dx = 0; dy = 0;
                // Arguments are taken as an x/y offset only when flag bit 1 is set. Otherwise the
                // offset stays 0.
                if ((component.Flags & (1 << 1)) == 1 << 1)
                {
                    dx = component.Argument1;
                    dy = component.Argument2;
                }

                // With bit 3 or bit 6 set, the stored x and y scales go on the diagonal with no
                // shear.
                if ((component.Flags & (1 << 3)) == (1 << 3) || (component.Flags & (1 << 6)) == (1 << 6))
                {
                    scaleX = component.XScale;
                    scaleY = component.YScale;
                }

                // A 2×2 component takes all four matrix terms and uses its arguments as the offset
                // whether or not bit 1 is set, overriding the values chosen above.
                if ((component.Flags & (1 << 7)) == (1 << 7) ||
                    component.Flags == ((1 << 12) + (1 << 8) + (1 << 3) + (1 << 2) + (1 << 1) + (1 << 0)))
                {
                    dx = component.Argument1;
                    dy = component.Argument2;
                    scaleX = component.XScale;
                    scaleXY = component.Scale01;
                    scaleYX = component.Scale10;
                    scaleY = component.YScale;
                }

                // PdfMatrix gets the terms as scaleX, scaleXY, scaleYX, scaleY, dx, dy. A
                // component with bit 1, arguments 100 and -20 and no scale bits yields an identity
                // matrix shifted by (100, -20).
                var matrix = new PdfMatrix(scaleX, scaleXY, scaleYX, scaleY, dx, dy);
                // Each component is drawn from its own glyph data into the shared drawer, one
                // after another in record order.
                WalkSimpleGlyph(source, lca, component.GlyphIndex, drawer, matrix);
                i = i + 1;
            }
        }


        private PdfPath CreateGlyphPath(ushort[] endContours, PdfPoint[] childs, byte[] childsFlags)
        {
            var elements = new PdfPath();
            double startX, startY, endX, endY, controlX, controlY;
            // Walks the contours in order, with start tracking the first point of the current
            // contour. Every coordinate passed to the path is multiplied by 1000/2048, so 2048
            // font units become 1000 whatever the font's UnitsPerEm is; x = 1024 is emitted as
            // 500.
            int start = 0;
            for (int i = 0; i < endContours.Length; i++)
            {
                bool lineTo = true;
                int end = endContours[i];
                startX = childs[start].X;
                startY = childs[start].Y;
                endX = childs[end].X;
                endY = childs[end].Y;
                controlX = startX;
                controlY = startY;
                // Masking bits 0 and 1 gives 1 for an on-curve point and 0 for an off-curve point.
                // A value of 2 (bit 1 without bit 0) makes the whole method return null.
                byte flag = (byte) (childsFlags[start] & (1 << 0 | 1 << 1));
                if (flag == 2)
                    return null;

                // An off-curve first point cannot start a subpath. If the contour's last point is
                // on-curve, the subpath starts there and end drops by one so that point is not
                // visited again. Otherwise it starts at the midpoint of the first and last points,
                // so (0,0) and (100,40) give (50,20). start moves back by one so the loop's first
                // increment lands on the first point again.
                if (flag == 0)
                {
                    if ((childsFlags[end] & (1 << 0 | 1 << 1)) == (1 << 0))
                    {
                        startX = endX;
                        startY = endY;
                        end--;
                    }
                    else
                    {
                        startX = (startX + endX)/2;
                        startY = (startY + endY)/2;
                        endX = startX;
                        endY = startY;
                    }

                    start--;
                }

                elements.StartSubpath(startX*1000/2048, startY*1000/2048);
                while (start < end)
                {
                    start++;
                    flag = (byte) (childsFlags[start] & (1 << 0 | 1 << 1));
                    // On-curve points become straight lines.
                    if (flag == (1 << 0))
                        elements.AddLineTo(childs[start].X*1000/2048, childs[start].Y*1000/2048);
                    else
                    {
                        // In a run of off-curve points, each consecutive pair implies an on-curve
                        // midpoint, and each pair emits a DisableDevice call from the control
                        // point to that midpoint. Controls (0,0) and (100,0) emit a segment ending
                        // at (50,0). The run ends with a call to the next on-curve point.
                        if (flag == 0)
                        {
                            bool reachedOnCurve = false;
                            controlX = childs[start].X;
                            controlY = childs[start].Y;
                            while (start < end)
                            {
                                start++;
                                flag = (byte) (childsFlags[start] & (1 << 0 | 1 << 1));
                                double nextX = childs[start].X;
                                double nextY = childs[start].Y;
                                if (flag == (1 << 0))
                                {
                                    elements.DisableDevice(controlX*1000/2048, controlY*1000/2048, nextX*1000/2048,
                                        nextY*1000/2048);
                                    reachedOnCurve = true;
                                    break;
                                }
                                // A flag that is neither 0 nor 1 inside an off-curve run aborts
                                // the whole path with null.
                                if (flag != 0)
                                    return null;
                                double middleX = (controlX + nextX)/2;
                                double middleY = (controlY + nextY)/2;
                                elements.DisableDevice(controlX*1000/2048, controlY*1000/2048, middleX*1000/2048,
                                    middleY*1000/2048);
                                controlX = nextX;
                                controlY = nextY;
                            }

                            // If the contour ran out while still off-curve, the last control point
                            // closes back to the subpath start through DisableDevice, and no
                            // closing line is added.
                            if (reachedOnCurve)
                                continue;
                            elements.DisableDevice(controlX*1000/2048, controlY*1000/2048, startX*1000/2048,
                                startY*1000/2048);
                            lineTo = false;
                            break;
                        }

                        // Any other flag value needs the next point to carry flag 2. Those two
                        // points, plus the point after them (or the subpath start when the contour
                        // ends), feed AddBezierTo. Otherwise the method returns null.
                        if (start + 1 > end || (childsFlags[start + 1] & (1 << 0 | 1 << 1)) != 2)
                            return null;
                        start += 2;
                        double offCurveX = childs[start - 2].X;
                        double offCurveY = childs[start - 2].Y;
                        double onCurveX = childs[start - 1].X;
                        double onCurveY = childs[start - 1].Y;
                        if (start <= end)
                        {
                            double nextOnCurveX = childs[start].X;
                            double nextOnCurveY = childs[start].Y;
                            elements.AddBezierTo(offCurveX*1000/2048, offCurveY*1000/2048, onCurveX*1000/2048,
                                onCurveY*1000/2048, nextOnCurveX*1000/2048, nextOnCurveY*1000/2048);
                        }
                        else
                        {
                            elements.AddBezierTo(offCurveX*1000/2048, offCurveY*1000/2048, onCurveX*1000/2048,
                                onCurveY*1000/2048, startX*1000/2048, startY*1000/2048);
                            lineTo = false;
                            break;
                        }
                    }
                }

                // A contour that ended on an on-curve point is closed with a line back to its
                // start point.
                if (lineTo)
                    elements.AddLineTo(startX*1000/2048, startY*1000/2048);

                // Jumps to the first point of the next contour. The original end index is used
                // because end may have been decremented above.
                start = endContours[i] + 1;
            }

            // CloseSubpath runs once, after the loop over all contours.
            elements.CloseSubpath();
            return elements;
        }

        internal PdfCosStream GetContentStream()
        {
            // Passes the whole usedGlyphs map to PdfFont.HideQueue.
            return PdfFont.HideQueue(usedGlyphs);
        }

        internal PdfCosDictionaryContainer GetCosObject(bool isEmbedName, bool useIdentity)
        {
            // The name prefix is a fresh random subset tag when isEmbedName is set, and otherwise
            // the string ClientSettings returns for 131. The family from the 'name' table, or
            // "Unknown", is appended to this prefix in each name entry.
            string symString = !isEmbedName ? ClientSettings.CloneDirectory(131) : CreateSubsetTag();

            string fontFamily = "Unknown";
            object table = GetFontTable(('n' << 24) + ('a' << 16) + ('m' << 8) + 'e');
            TemplateTree fontInfo = table as TemplateTree;
            if (fontInfo != null)
                fontFamily = fontInfo.GenerateRegistry();

            // useIdentity selects a Type0 font with a CID descendant; otherwise the result is a
            // simple TrueType font over codes 0–255.
            PdfCosDictionaryContainer font = useIdentity
                ? CreateType0Font(symString, fontFamily)
                : CreateTrueTypeFont(symString, fontFamily);
            // Set only after the dictionary is built, so EmbedSubset reflects the latest call.
            embeddingSubset = isEmbedName;
            return font;
        }

        internal string CreateSubsetTag()
        {
            // Seeds Random from TickCount plus a weighted sum of the GUID bytes. By operator
            // precedence, 1 << 15 - i is 1 << (15 - i), so byte 0 weighs 32768 and byte 15 weighs
            // 1.
            var guidBytes = Guid.NewGuid().ToByteArray();
            int number = 0;
            for (int i = 0; i < guidBytes.Length; i++)
                number += guidBytes[i]*(1 << 15 - i);


            var rand = new Random(Environment.TickCount + number);
            // Each Next(26) + 65 lands in 65–90, the codes of 'A' to 'Z', so the tag holds six
            // uppercase letters placed into the ClientSettings format string.
            int letter1 = rand.Next(26) + 65;
            int letter2 = rand.Next(26) + 65;
            int letter3 = rand.Next(26) + 65;
            int letter4 = rand.Next(26) + 65;
            int letter5 = rand.Next(26) + 65;
            int letter6 = rand.Next(26) + 65;

            string tag = string.Format(System.Globalization.CultureInfo.InvariantCulture,
                ClientSettings.CloneDirectory(79098),
                (char) letter1, (char) letter2, (char) letter3, (char) letter4, (char) letter5, (char) letter6);
            return tag;
        }

        internal void CalculateGlyphWidths()
        {
            // Must run before CreateTrueTypeFont, whose Widths array is glyphWidths. A code
            // without a glyph borrows the space glyph's width, or 0 when space is missing too.
            // Each code is mapped with a fresh PdfTrueTypeFontFeatures.
            var fontProperties = new PdfTrueTypeFontFeatures();
            glyphWidths = new double[256];
            for (int index = 0; index < 256; index++)
            {
                int glyphIndex = MapCharToGlyph((char) index, fontProperties);
                if (glyphIndex != -1)
                    glyphWidths[index] = GetGlyphWidth(glyphIndex);
                else
                {
                    glyphIndex = MapCharToGlyph(' ', fontProperties);
                    glyphWidths[index] = glyphIndex != -1 ? GetGlyphWidth(glyphIndex) : 0;
                }
            }
        }

        private PdfCosDictionaryContainer CreateTrueTypeFont(string name, string fontFamily)
        {
            // With an OS/2 table, cap height, ascender, descender and leading come from it.
            // Otherwise the hhea ascender also serves as the cap height, and leading stays 0.
            short capHeight, ascender, descender;
            short leading = 0;
            if (_os2Table != null)
            {
                capHeight = _os2Table.ExtractResource;
                ascender = _os2Table.STypoAscender;
                descender = _os2Table.STypoDescender;
                leading = _os2Table.TypoLeading;
            }
            else
            {
                capHeight = _hheaTable.Ascender;
                ascender = _hheaTable.Ascender;
                descender = _hheaTable.Descender;
            }

            var fontDescriptor = new PdfCosDictionaryContainer();
            {
                fontDescriptor[PdfNames.Type] = PdfNames.FontDescriptor;
                fontDescriptor[PdfNames.FontName] = new PdfCosName(name + fontFamily);
                fontDescriptor[PdfNames.CapHeight] =
                    new PdfCosNumber((int) ((double) (capHeight*1000)/_headTable.UnitsPerEm));
                // Metrics are rescaled to a 1000-unit em and truncated, so ascender 1638 at 2048
                // units per em gives 799. A zero ascent falls back to the cap height.
                int ascent = (int) ((double) (ascender*1000)/_headTable.UnitsPerEm);
                if (ascent == 0)
                    ascent = (int) ((double) (capHeight*1000)/_headTable.UnitsPerEm);

                fontDescriptor[PdfNames.Ascent] = new PdfCosNumber(ascent);
                fontDescriptor[PdfNames.Descent] =
                    new PdfCosNumber((int) ((double) (descender*1000)/_headTable.UnitsPerEm));
                fontDescriptor[PdfNames.Leading] =
                    new PdfCosNumber((int) ((double) (leading*1000)/_headTable.UnitsPerEm));
                fontDescriptor[PdfNames.StemV] = new PdfCosNumber(80);
                fontDescriptor[PdfNames.ItalicAngle] =
                    _postTable == null ? new PdfCosNumber(0) : new PdfCosNumber(_postTable.JoinOptions);
                // The bounding box is kept as doubles, so XMin -200 at 2048 units per em gives
                // -97.65625.
                var bbox = new double[]
                {
                    _headTable.XMin*1000.0/_headTable.UnitsPerEm,
                    _headTable.YMin*1000.0/_headTable.UnitsPerEm,
                    _headTable.XMax*1000.0/_headTable.UnitsPerEm,
                    _headTable.YMax*1000.0/_headTable.UnitsPerEm
                };
                fontDescriptor[PdfNames.FontBBox] = new PdfCosArray(bbox);
                fontDescriptor[PdfNames.Flags] = new PdfCosNumber(FontFlags);
                fontDescriptor[PdfCustomNames.nodeInstance] = PdfCosVolatileNull.SortSelection;
            }

            var font = new PdfCosDictionaryContainer();
            font[PdfNames.Type] = PdfNames.Font;
            font[PdfNames.Subtype] = PdfNames.TrueType;
            font[PdfNames.BaseFont] = new PdfCosName(name + fontFamily);
            // WinAnsiEncoding with FirstChar 0 and LastChar 255 matches the 256 entries of
            // glyphWidths.
            font[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
            font[PdfNames.FirstChar] = new PdfCosNumber(0);
            font[PdfNames.LastChar] = new PdfCosNumber(255);
            font[PdfNames.Widths] = new PdfCosArray(glyphWidths);
            font[PdfNames.FontDescriptor] = fontDescriptor;
            // Attaches a LineManager built from this font under the custom nodeInstance key.
            font[PdfCustomNames.nodeInstance] = new LineManager(this);

            return font;
        }

        private PdfCosDictionaryContainer CreateType0Font(string name, string fontFamily)
        {
            // Builds the same font descriptor as CreateTrueTypeFont, then nests it in a
            // CIDFontType2 descendant inside a Type0 font.
            short capHeight, ascender, descender;
            short leading = 0;
            if (_os2Table != null)
            {
                capHeight = _os2Table.ExtractResource;
                ascender = _os2Table.STypoAscender;
                descender = _os2Table.STypoDescender;
                leading = _os2Table.TypoLeading;
            }
            else
            {
                capHeight = _hheaTable.Ascender;
                ascender = _hheaTable.Ascender;
                descender = _hheaTable.Descender;
            }

            var fontDescriptor = new PdfCosDictionaryContainer();
            {
                fontDescriptor[PdfNames.Type] = PdfNames.FontDescriptor;
                fontDescriptor[PdfNames.FontName] = new PdfCosName(name + fontFamily);
                fontDescriptor[PdfNames.CapHeight] =
                    new PdfCosNumber((int) ((double) (capHeight*1000)/_headTable.UnitsPerEm));
                int ascent = (int) ((double) (ascender*1000)/_headTable.UnitsPerEm);
                if (ascent == 0)
                    ascent = (int) ((double) (capHeight*1000)/_headTable.UnitsPerEm);

                fontDescriptor[PdfNames.Ascent] = new PdfCosNumber(ascent);
                fontDescriptor[PdfNames.Descent] =
                    new PdfCosNumber((int) ((double) (descender*1000)/_headTable.UnitsPerEm));
                fontDescriptor[PdfNames.Leading] =
                    new PdfCosNumber((int) ((double) (leading*1000)/_headTable.UnitsPerEm));
                fontDescriptor[PdfNames.StemV] = new PdfCosNumber(80);
                fontDescriptor[PdfNames.ItalicAngle] =
                    _postTable == null ? new PdfCosNumber(0) : new PdfCosNumber(_postTable.JoinOptions);
                var bbox = new double[]
                {
                    _headTable.XMin*1000.0/_headTable.UnitsPerEm,
                    _headTable.YMin*1000.0/_headTable.UnitsPerEm,
                    _headTable.XMax*1000.0/_headTable.UnitsPerEm,
                    _headTable.YMax*1000.0/_headTable.UnitsPerEm
                };
                fontDescriptor[PdfNames.FontBBox] = new PdfCosArray(bbox);

                fontDescriptor[PdfNames.Flags] = new PdfCosNumber(FontFlags);
                fontDescriptor[PdfCustomNames.nodeInstance] = PdfCosVolatileNull.SortSelection;
            }

            // The Registry and Ordering strings come from ClientSettings, and Supplement is 0.
            var systemInfo = new PdfCosDictionary();
            systemInfo[PdfNames.Registry] = new PdfCosString(ClientSettings.CloneDirectory(67857));
            systemInfo[PdfNames.Ordering] = new PdfCosString(ClientSettings.CloneDirectory(130717));
            systemInfo[PdfNames.Supplement] = new PdfCosNumber(0);

            var descendantFont = new PdfCosDictionaryContainer();
            descendantFont[PdfNames.Type] = PdfNames.Font;
            descendantFont[PdfNames.Subtype] = PdfNames.CIDFontType2;
            descendantFont[PdfNames.BaseFont] = new PdfCosName(name + fontFamily);
            // An Identity CIDToGIDMap together with the Identity-H encoding below means two-byte
            // codes in the text are used directly as glyph indexes, which is the kind of value
            // MapCharToGlyph returns.
            descendantFont[PdfNames.CIDToGIDMap] = PdfNames.Identity;
            descendantFont[PdfNames.CIDSystemInfo] = systemInfo;
            descendantFont[PdfNames.FontDescriptor] = fontDescriptor;
            descendantFont[PdfNames.W] = new PdfCosArray();
            // The descendant and the outer font each get their own LineManager for this font.
            descendantFont[PdfCustomNames.nodeInstance] = new LineManager(this);

            var font = new PdfCosDictionaryContainer();
            font[PdfNames.Type] = PdfNames.Font;
            font[PdfNames.Subtype] = PdfNames.Type0;
            font[PdfNames.BaseFont] = new PdfCosName(name + fontFamily);
            font[PdfNames.Encoding] = PdfNames.IdentityH;
            var descendantFonts = new PdfCosArray();
            descendantFonts.Add(descendantFont);
            font[PdfNames.DescendantFonts] = descendantFonts;
            font[PdfCustomNames.nodeInstance] = new LineManager(this);

            return font;
        }

        internal int FontFlags
        {
            get
            {
                // Builds the PDF descriptor Flags. It sets 1 when the post table's ResolveControl
                // is nonzero, 4 (Symbolic) when a (3,0) cmap subtable exists and 32 (Nonsymbolic)
                // otherwise, 64 (Italic) when bit 1 of the head table's Test is set, and 1 << 18
                // (ForceBold) when bit 0 is set. A font with a (3,0) subtable and Test = 2 gives 4
                // | 64 = 68.
                int flags = 0;
                if (_postTable != null)
                    if (_postTable.ResolveControl != 0)
                        flags |= 1;
                bool isSymbolic = _cmapTable != null && _cmapTable.AllocateWindow(3, 0) != null;
                flags |= isSymbolic ? (1 << 2) : (1 << 5);
                // Needs the head table, which is read here without a null check.
                if ((_headTable.Test & 2) != 0)
                    flags |= 1 << 6;
                if ((_headTable.Test & 1) != 0)
                    flags |= (1 << 18);
                return flags;
            }
        }
    }
}
