/*
 * Reads an OpenType or TrueType font, or one font from a collection, into an OtfFont. LoadFont
 * drives the work. The stream subclass's ReadFontDirectory reads the header and table records into
 * a tag-keyed directory, then ParseTables walks the requested tags in order. For each tag it seeks
 * to the table through PrepareOtfTableRead, hands the stream to that table's parser, and stores
 * the parsed table and its raw bytes on the font. Parsers for hhea, hmtx, loca, OS/2, kern and
 * post read tables parsed earlier, so head, maxp and hhea must come before them in the tag list.
 * OpenDefaultFontStream separately resolves a fallback system font stream through WPF.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.ComponentModel;
using MivaFen.Core.Encodings;
using MivaFen.Wpf;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace MivaFen.Graphics.Fonts.Otf
{
    /// <summary>
    /// Opentype font table tag.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OtfTableTag
    {
        /// <summary>
        /// TrueType collection.
        /// </summary>
        public const Int32 Ttcf = 0x74746366;

        /// <summary>
        /// OpenType CFF font.
        /// </summary>
        public const Int32 Otto = 0x4F54544F;

        /// <summary>
        /// OpenType TrueType font.
        /// </summary>
        public const Int32 True = 0x74727565;

        /// <summary>
        /// Type1 PostScript font.
        /// </summary>
        public const Int32 Typ1 = 0x74797031;

        /// <summary>
        /// Axis variations table.
        /// </summary>
        public const Int32 Avar = 0x61766172;

        /// <summary>
        /// Font header table.
        /// </summary>
        public const Int32 Head = 0x68656164;
        
        /// <summary>
        /// Maximum profile table.
        /// </summary>
        public const Int32 Maxp = 0x6D617870;
        
        /// <summary>
        /// Character to glyph mapping table.
        /// </summary>
        public const Int32 Cmap = 0x636D6170;

        /// <summary>
        /// Color table.
        /// </summary>
        public const Int32 Colr = 0x434F4C52;

        /// <summary>
        /// Color palette table.
        /// </summary>
        public const Int32 Cpal = 0x4350414C;

        /// <summary>
        /// Color bitmap location table.
        /// </summary>
        public const Int32 Cblc = 0x43424C43;

        /// <summary>
        /// Color bitmap table.
        /// </summary>
        public const Int32 Cbdt = 0x43424454;

        /// <summary>
        /// Digital signature table.
        /// </summary>
        public const Int32 Dsig = 0x44534947;

        /// <summary>
        /// Naming table.
        /// </summary>
        public const Int32 Name = 0x6E616D65;

        /// <summary>
        /// Postscript table.
        /// </summary>
        public const Int32 Post = 0x706F7374;

        /// <summary>
        /// Horizontal Header table.
        /// </summary>
        public const Int32 Hhea = 0x68686561;

        /// <summary>
        /// Horizontal Metrics table.
        /// </summary>
        public const Int32 Hmtx = 0x686D7478;

        /// <summary>
        /// OS/2 and Windows Metrics table.
        /// </summary>
        public const Int32 Os2 = 0x4F532F32;

        /// <summary>
        /// Index to location table.
        /// </summary>
        public const Int32 Loca = 0x6C6F6361;

        /// <summary>
        /// Glyph data table.
        /// </summary>
        public const Int32 Glyf = 0x676C7966;
        
        /// <summary>
        /// CFF table.
        /// </summary>
        public const Int32 Cff = 0x43464620;

        /// <summary>
        /// Control values table.
        /// </summary>
        public const Int32 Cvt = 0x63767420;

        /// <summary>
        /// Kerning table.
        /// </summary>
        public const Int32 Kern = 0x6B65726E;

        /// <summary>
        /// Glyph Definition table.
        /// </summary>
        public const Int32 Gdef = 0x47444546;

        /// <summary>
        /// Glyphh Substituion table.
        /// </summary>
        public const Int32 Gsub = 0x47535542;

        /// <summary>
        /// Glyph Position table.
        /// </summary>
        public const Int32 Gpos = 0x47504F53;

        /// <summary>
        /// CV program table.
        /// </summary>
        public const Int32 Prep = 0x70726570;

        /// <summary>
        /// Font program table.
        /// </summary>
        public const Int32 Fpgm = 0x6670676D;

        /// <summary>
        /// Scalable Vector Graphics table.
        /// </summary>
        public const Int32 Svg = 0x53564720;
    }

    /// <summary>
    /// Parses OpenType font into OtfFont object.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OtfParser
    {
        /// <summary>
        /// Basic OpenType and TrueType font tables used by PDF.
        /// </summary>
        internal static Int32[] DirectorySelection = new Int32[] {
            OtfTableTag.Cmap, 
            OtfTableTag.Head,
            OtfTableTag.Hhea,
            OtfTableTag.Maxp,
            OtfTableTag.Os2,
            OtfTableTag.Loca,
            OtfTableTag.Post,
            OtfTableTag.Hmtx,
            OtfTableTag.Name,
            OtfTableTag.Glyf,
            OtfTableTag.Cff,
            OtfTableTag.Cvt,
            OtfTableTag.Fpgm,
            OtfTableTag.Prep
        };

        /// <summary>
        /// OpenType fonts tables to parse.
        /// </summary>
        protected Int32[] tableTags;

        /// <summary>
        /// OpenType font stream.
        /// </summary>
        protected Stream otfStream;

        /// <summary>
        /// OpenType font data.
        /// </summary>
        protected OtfFont otfFont;

        /// <summary>
        /// Initializes new instance of OtfParser class with specified OpenType font tables to parse.
        /// </summary>
        /// <param name="tableTags">OpenType font tables to process.</param>
        protected OtfParser(params Int32[] tableTags)
        {
            // The order of these tags is the order ParseTables reads them in; a null array makes
            // OtfStreamParser.ReadFontDirectory build the list from the font's own directory.
            this.tableTags = tableTags;

            // The font object is created once here and filled by every later parse step; LoadFont
            // returns this same instance.
            this.otfFont = new OtfFont();
        }

        /// <summary>
        /// Call this function before read method.
        /// </summary>
        internal virtual void ReadFontDirectory(PdfTrueTypeFontFeatures features)
        {
            
        }

        /// <summary>
        /// Parses OpenType font and loads into OtfFont object.
        /// </summary>
        /// <returns>OpenTypeFont object.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public OtfFont LoadFont()
        {
            // Uses a fresh default feature set and passes false, so the font's context is removed
            // before it is returned.
            return LoadFont(new PdfTrueTypeFontFeatures(), false);
        }

        internal OtfFont LoadFont(PdfTrueTypeFontFeatures features, bool cachedContext)
        {
            // Subclasses read the directory and call ParseTables here; the base version does
            // nothing, so a plain OtfParser returns an empty OtfFont.
            ReadFontDirectory(features);

            this.otfFont.EnableContext = features;

            // Only a caller that keeps the font in a cached context skips RemoveContext.
            if (!cachedContext)
            {
                this.otfFont.RemoveContext();
            }

            return this.otfFont;
        }

        /// <summary>
        /// Prepares stream to read the font table.
        /// </summary>
        /// <param name="tableTag">The font table tag being parsed.</param>
        /// <returns>The length of the specified font table.</returns>
        protected virtual UInt32 PrepareOtfTableRead(Int32 tableTag)
        {
            // Base default reports no length; a subclass seeks the stream to the table start and
            // returns the table's length.
            return 0;
        }

        /// <summary>
        /// Indicates whether specified font table is available in the font.
        /// </summary>
        /// <param name="tableTag">The font table tag to check.</param>
        /// <returns>True if table is avaliable, othwewise - false.</returns>
        protected virtual Boolean IsOtfTableAvailable(Int32 tableTag)
        {
            // With this default every tag counts as missing, so ParseTables reads nothing unless a
            // subclass overrides it.
            return false;
        }

        internal void ParseTables(PdfTrueTypeFontFeatures features)
        {
            // Tags are processed strictly in array order because several parsers below read tables
            // stored on otfFont by earlier iterations.
            for (var k = 0; k < this.tableTags.Length; k++)
            {
                if (this.IsOtfTableAvailable(this.tableTags[k]))
                {
                    // tableOffset is taken after the seek, so it is the table's start in the
                    // stream, needed later to reread its raw bytes.
                    UInt32 tableLength = PrepareOtfTableRead(this.tableTags[k]);
                    Int64 tableOffset = this.otfStream.Position;

                    OtfTable table = null;

                    // A tag without a case leaves table null and is dropped; most cases also
                    // publish the table in a typed property of otfFont for direct access.
                    switch (this.tableTags[k])
                    {
                        case OtfTableTag.Avar:
                            table = DatabaseResolver.ViewDrive(this.otfStream, tableLength);
                            break;
                        case OtfTableTag.Cff:
                            table = OtfCffTable.ViewDrive(this.otfStream, tableLength);
                            break;
                        case OtfTableTag.Cvt:
                            table = OtfTable.ViewDrive(this.otfStream, tableLength);
                            break;
                        case OtfTableTag.Cbdt:
                            table = DiskProvider.ViewDrive(this.otfStream, tableLength);
                            break;
                        case OtfTableTag.Cblc:
                            table = DomainQueue.ViewDrive(this.otfStream, tableLength);
                            break;
                        case OtfTableTag.Cmap:
                            table = OtfCmapTable.ViewDrive(this.otfStream, tableLength);
                            // CmapTable is set at once because the fallback after the loop tests
                            // it.
                            this.otfFont.CmapTable = table as OtfCmapTable;
                            break;
                        case OtfTableTag.Colr:
                            table = XmlFileInfo.ViewDrive(this.otfStream, tableLength);
                            break;
                        case OtfTableTag.Cpal:
                            table = AssistantOptions.ViewDrive(this.otfStream, tableLength);
                            break;
                        case OtfTableTag.Dsig:
                            table = DeviceDictionary.ViewDrive(this.otfStream, tableLength);
                            break;
                        case OtfTableTag.Fpgm:
                            table = OtfTable.ViewDrive(this.otfStream, tableLength);
                            break;
                        case OtfTableTag.Glyf:
                            table = OtfGlyfTable.ViewDrive(this.otfStream, tableLength);
                            break;
                        case OtfTableTag.Gdef:
                            table = ComponentSite.ViewDrive(this.otfStream, tableLength);
                            this.otfFont.ChangeEditor = table as ComponentSite;
                            break;
                        case OtfTableTag.Gsub:
                            // Only the GSUB and GPOS parsers receive the requested features.
                            table = WindowFactory.ViewDrive(this.otfStream, tableLength, features);
                            this.otfFont.ToggleSelection = table as WindowFactory;
                            break;
                        case OtfTableTag.Gpos:
                            table = TextFile.ViewDrive(this.otfStream, tableLength, features);
                            this.otfFont.ReduceDisk = table as TextFile;
                            break;
                        case OtfTableTag.Head:
                            table = OtfHeadTable.ViewDrive(this.otfStream, tableLength);
                            this.otfFont.HeadTable = table as OtfHeadTable;
                            break;
                        case OtfTableTag.Hhea:
                            // Reads HeadTable.UnitsPerEm, so head must already be parsed when hhea
                            // is reached.
                            table = OtfHheaTable.ViewDrive(this.otfStream, tableLength, otfFont.HeadTable.UnitsPerEm);
                            this.otfFont.HheaTable = table as OtfHheaTable;
                            break;
                        case OtfTableTag.Hmtx:
                            // hmtx is read with a value from the hhea table parsed earlier plus
                            // units per em from head, so both must precede it.
                            OtfHheaTable hheaTable = this.otfFont.GetFontTable(OtfTableTag.Hhea) as OtfHheaTable;
                            table = OtfHmtxTable.ViewDrive(this.otfStream, tableLength, hheaTable.ResolveOutline, otfFont.HeadTable.UnitsPerEm);
                            this.otfFont.HmtxTable = table as OtfHmtxTable;
                            break;
                        case OtfTableTag.Kern:
                            table = CommandToken.ViewDrive(this.otfStream, tableLength, otfFont.HeadTable.UnitsPerEm);
                            this.otfFont.ResolveSolution = table as CommandToken;
                            break;
                        case OtfTableTag.Loca:
                            OtfMaxpTable maxpTable = this.otfFont.GetFontTable(OtfTableTag.Maxp) as OtfMaxpTable;
                            // loca needs head's SplitConfig and maxp's glyph count, so both must
                            // come before it in the tag list.
                            table = OtfLocaTable.ViewDrive(this.otfStream, tableLength, otfFont.HeadTable.SplitConfig, maxpTable.NumGlyphs);
                            break;
                        case OtfTableTag.Maxp:
                            table = OtfMaxpTable.ViewDrive(this.otfStream, tableLength);
                            this.otfFont.MaxpTable = table as OtfMaxpTable;
                            break;
                        case OtfTableTag.Name:
                            table = DirectoryProvider.ViewDrive(this.otfStream, tableLength);
                            break;
                        case OtfTableTag.Os2:
                            table = OtfOS2Table.ViewDrive(this.otfStream, tableLength, otfFont.HeadTable.UnitsPerEm);
                            this.otfFont.Os2Table = table as OtfOS2Table;
                            break;
                        case OtfTableTag.Post:
                            OtfMaxpTable maxpPostTable = this.otfFont.GetFontTable(OtfTableTag.Maxp) as OtfMaxpTable;
                            // post is read with maxp's glyph count, so maxp must come first.
                            table = OtfPostTable.ViewDrive(this.otfStream, tableLength, maxpPostTable.NumGlyphs);
                            this.otfFont.PostTable = table as OtfPostTable;
                            break;
                        case OtfTableTag.Prep:
                            table = OtfTable.ViewDrive(this.otfStream, tableLength);
                            break;
                        case OtfTableTag.Svg:
                            table = ActivatorDesigner.ViewDrive(this.otfStream, tableLength);
                            break;
                    }

                    if (table != null)
                    { 
                        // Rest stream in order to be able to read table data located at tableOffset position.
                        this.otfStream.Position = tableOffset;

                        // The copy is clipped to the bytes actually in the stream: a table
                        // claiming 100 bytes at offset 950 of a 1000-byte stream yields 50 bytes,
                        // and an offset past the end yields an empty array.
                        var tableData = new Byte[Math.Min((Int64)tableLength, Math.Max(0L, this.otfStream.Length - tableOffset))];
                        otfStream.Read(tableData, 0, tableData.Length);
                        table.TableData = tableData;

                        // Stored by tag, so a tag repeated in tableTags replaces the earlier
                        // table.
                        this.otfFont.BatchBuildXmlFile[this.tableTags[k]] = table;
                    }
                }
            }

            // If cmap is unavailable or it has no encoding tables generate it from post table.
            if (this.otfFont.CmapTable == null || this.otfFont.CmapTable.EncodingRecords == null || this.otfFont.CmapTable.EncodingRecords.Length == 0)
            {
                // Without a post table no fallback is built and CmapTable stays as it was.
                if (this.otfFont.PostTable != null)
                {
                    var defaultTable = new OtfEncodingRecordTable();
                    OtfPostTable post = this.otfFont.PostTable;

                    // Glyph names become code points through the Adobe Glyph List; null names and
                    // names with no code (lookup result 0) are skipped. If two glyphs map to the
                    // same code point the higher glyph index wins, since later writes overwrite
                    // earlier ones.
                    for (Int32 k = 0; k < post.GlyphNames.Length; k++)
                    {
                        if (post.GlyphNames[k] != null)
                        {
                            Int32 unicode = PdfAdobeGlyphList.LookupGlyphCode(post.GlyphNames[k]);
                            if (unicode != 0)
                            {
                                defaultTable.EncodingMap[unicode] = k;
                            }
                        }
                    }

                    // An empty map is never installed, so an existing cmap with no records is left
                    // in place rather than replaced by an empty one.
                    if (defaultTable.EncodingMap.Count > 0)
                    {
                        this.otfFont.CmapTable = new OtfCmapTable();
                        this.otfFont.CmapTable.EncodingRecords = new OtfEncodingRecordTable[1];
                        this.otfFont.CmapTable.EncodingRecords[0] = defaultTable;
                    }
                }
            }
        }

        /// <summary>
        /// Opens default font stream.
        /// </summary>
        /// <param name="fontFamilyName">Font family name.</param>
        /// <param name="option">Font flags.</param>
        /// <returns>Font stream.</returns>
        internal static Stream OpenDefaultFontStream(string fontFamilyName, Int32 option)
        {
            // These rewrites only feed the suffix checks below, because the family name is
            // overwritten with a fixed family afterwards; they therefore decide weight and style
            // only. For example, "Times New Roman" becomes ",Bold" and yields bold weight.
            if (fontFamilyName.IndexOf("Arial") != -1)
            {
                fontFamilyName = fontFamilyName.Replace("Arial", "");
            }

            if (fontFamilyName.IndexOf("Courier New") != -1)
            {
                fontFamilyName = fontFamilyName.Replace("Courier New", ",BoldItalic");
            }

            if (fontFamilyName.IndexOf("Times New Roman") != -1)
            {
                fontFamilyName = fontFamilyName.Replace("Times New Roman", ",Bold");
            }

            if (fontFamilyName.IndexOf("Arimo,Bold") != -1)
            {
                fontFamilyName = fontFamilyName.Replace("Arimo,Bold", ",Bold");
            }

            if (fontFamilyName.IndexOf(MemoryInfo.BatchBuildMethod(130623)) != -1)
            {
                fontFamilyName = fontFamilyName.Replace(MemoryInfo.BatchBuildMethod(130623), ",BoldItalic");
            }

            FontWeight fontWeight = FontWeights.Normal;
            FontStyle fontStyle = FontStyles.Normal;

            // Suffixes are stripped longest first: ",BoldItalic" (11 characters) sets bold and
            // italic, ",Bold" (5) and ",Italic" (7) set one each, so "Foo,BoldItalic" ends as
            // "Foo" in bold italic.
            if (fontFamilyName.EndsWith(",BoldItalic"))
            {
                fontStyle = FontStyles.Italic;
                fontWeight = FontWeights.Bold;
                fontFamilyName = fontFamilyName.Remove(fontFamilyName.Length - 11, 11);
            }

            if (fontFamilyName.EndsWith(",Bold"))
            {
                fontWeight = FontWeights.Bold;
                fontFamilyName = fontFamilyName.Remove(fontFamilyName.Length - 5, 5);
            }

            if (fontFamilyName.EndsWith(",Italic"))
            {
                fontStyle = FontStyles.Italic;
                fontFamilyName = fontFamilyName.Remove(fontFamilyName.Length - 7, 7);
            }

            // A hyphenated bold or semibold ending sets bold weight but stays on the name.
            if (fontFamilyName.EndsWith("-Bold") || fontFamilyName.EndsWith("-SemiBold"))
            {
                fontWeight = FontWeights.Bold;
            }

            // The family always comes from the option bits: 0x1 selects Cousine, 0x2 selects Tinos
            // and wins when both are set because it is checked later, otherwise Arimo; bit 0x40
            // forces italic.
            fontFamilyName = "Arimo";

            if ((option & 0x1) == 1)
            {
                fontFamilyName = "Cousine";
            }

            if ((option & 0x2) == 2)
            {
                fontFamilyName = "Tinos";
            }

            if ((option & 0x40) == 64)
            {
                fontStyle = FontStyles.Italic;
            }

            var typeface = new Typeface(new FontFamily(fontFamilyName), fontStyle, fontWeight, FontStretches.Medium);

            GlyphTypeface glyphTypeface = null;
            // Returns null when WPF cannot resolve the typeface to a glyph typeface, so callers
            // must handle a missing stream.
            if (!typeface.TryGetGlyphTypeface(out glyphTypeface))
            {
                return null;
            }

            return glyphTypeface.GetFontStream();
        }
    }

    /// <summary>
    /// Parses OpenType font from stream to OtfFont object.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OtfStreamParser : OtfParser
    {
        /// <summary>
        /// Zero-based index of the font to read when the stream is a TrueType collection; not used
        /// for a single font.
        /// </summary>
        private Int32 fontIndex;
        /// <summary>
        /// Maps each table tag to its directory record; filled by ReadFontDirectory and read by
        /// PrepareOtfTableRead and IsOtfTableAvailable.
        /// </summary>
        private Dictionary<Int32, TableRecord> tableDirectory;

        /// <summary>
        /// One 16-byte entry of the font's table directory: tag, checksum, offset from the start of
        /// the stream, and length.
        /// </summary>
        private class TableRecord
        {
            internal Int32 tag;
            internal UInt32 checkSum;
            internal UInt32 offset;
            internal UInt32 length;

            internal String StringTag
            {
                get
                {
                    // Unpacks the big-endian tag into four characters, high byte first; the head
                    // tag 0x68656164 gives "head".
                    return string.Format("{0}{1}{2}{3}", (char)((this.tag >> 24) & 0xFF), (char)((this.tag >> 16) & 0xFF), (char)((this.tag >> 8) & 0xFF), (char)((this.tag) & 0xFF));
                }
            }

            public override string ToString()
            {
                return String.Format(CultureInfo.InvariantCulture, "Tag {0} {1} Offset {2} Length {3}", this.StringTag, this.tag, this.offset, this.length);
            }
        }

        /// <summary>
        /// Reads the first font with the default selection of tables used for PDF.
        /// </summary>
        internal OtfStreamParser(Stream otfStream)
            : this(otfStream, 0, DirectorySelection)
        {
        }

        internal OtfStreamParser(Stream otfStream, Int32 fontIndex)
            : this(otfStream, fontIndex, DirectorySelection)
        { 
        }

        /// <summary>
        /// Initializes new instance of OtfStreamParser class with specified settings.
        /// </summary>
        /// <param name="otfStream">OpenTypeFont stream</param>
        /// <param name="fontIndex"></param>
        /// <param name="tableTags"></param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public OtfStreamParser(Stream otfStream, Int32 fontIndex, params Int32[] tableTags)
            : base(tableTags)
        {
            // ReadFontDirectory reads the header from the stream's current position, so the stream
            // must sit at the start of the font data when LoadFont is called.
            this.otfStream = otfStream;
            this.fontIndex = fontIndex;

            this.tableDirectory = new Dictionary<Int32, TableRecord>();
        }

        /// <summary>
        /// Parses header to find table entries.
        /// </summary>
        internal override void ReadFontDirectory(PdfTrueTypeFontFeatures features)
        {
            // isValid travels by reference through every header read; tables are parsed only if it
            // is still true after the directory is read.
            Boolean isValid = true;

            UInt32 fontVersion = OtfTable.LoadSolution(otfStream, ref isValid);

            // A collection header holds a version, a font count and one offset per font; the
            // chosen font's offset table is reached by seeking to its offset and rereading the
            // version there.
            if (fontVersion == OtfTableTag.Ttcf)
            {
                UInt32 minorVersion = OtfTable.LoadSolution(otfStream, ref isValid);
                UInt32 tableRecords = OtfTable.LoadSolution(otfStream, ref isValid);

                // Example: with 3 fonts in the collection, indexes 0 to 2 are accepted and 3
                // throws before any offset is read.
                if (this.fontIndex < 0 || this.fontIndex >= tableRecords) throw new ArgumentOutOfRangeException("fontIndex", "Font index should be greated or equal to 0 and less than number of fonts in collection");

                UInt32[] locations = new UInt32[tableRecords];

                for (Int32 k = 0; k < tableRecords; k++)
                {
                    locations[k] = OtfTable.LoadSolution(otfStream, ref isValid);
                }

                otfStream.Seek(locations[fontIndex], SeekOrigin.Begin);

                fontVersion = OtfTable.LoadSolution(otfStream, ref isValid);
            }

            // Accepts a version whose high 16 bits are 1 (0x00010000 >> 16 = 1), or the true or
            // OTTO tags; anything else marks the font invalid and skips table parsing.
            if ((fontVersion >> 16) == 1 || fontVersion == OtfTableTag.True || fontVersion == OtfTableTag.Otto)
            {
                UInt16 numTables = OtfTable.IncreaseCommand(otfStream, ref isValid);
                // Skips the three binary-search fields that follow numTables in the offset table.
                OtfTable.IncreaseCommand(otfStream, ref isValid);
                OtfTable.IncreaseCommand(otfStream, ref isValid);
                OtfTable.IncreaseCommand(otfStream, ref isValid);

                Int32 j = 0;
                Boolean tableTagsSpecified = true;

                // When no tags were given, the parse list is built from the directory itself, with
                // head, maxp and hhea forced first because other table parsers read values from
                // them.
                if (this.tableTags == null)
                {
                    this.tableTags = new Int32[numTables];
                    this.tableTags[0] = OtfTableTag.Head;
                    this.tableTags[1] = OtfTableTag.Maxp;
                    this.tableTags[2] = OtfTableTag.Hhea;
                    j = 3;
                    tableTagsSpecified = false;
                }

                // Each record is read in the order tag, checksum, offset, length; a tag listed
                // twice keeps the last record.
                for (Int32 k = 0; k < numTables; k++)
                {
                    var record = new TableRecord();

                    record.tag = (Int32)OtfTable.LoadSolution(otfStream, ref isValid);
                    record.checkSum = OtfTable.LoadSolution(otfStream, ref isValid);
                    record.offset = OtfTable.LoadSolution(otfStream, ref isValid);
                    record.length = OtfTable.LoadSolution(otfStream, ref isValid);

                    this.tableDirectory[record.tag] = record;

                    // j stays 0 when tags were specified, so a caller's list is never altered;
                    // only the self-built list is appended to, and unfilled trailing slots stay 0.
                    if (j > 0)
                    {         
                        if (record.tag != OtfTableTag.Head && record.tag != OtfTableTag.Hhea && record.tag != OtfTableTag.Maxp)
                        {
                            // The self-built list leaves out GPOS and GSUB; they are parsed only
                            // when a caller names them.
                            if (tableTagsSpecified || (record.tag != OtfTableTag.Gpos && record.tag != OtfTableTag.Gsub))
                            {
                                this.tableTags[j] = record.tag;
                                ++j;
                            }
                        }
                    }
                }
            }
            else
            {
                isValid = false;
            }

            if (isValid)
            {
                this.ParseTables(features);
            }

            // Copies each directory checksum onto the matching parsed table; tags that were not
            // parsed, and all tags when the header was invalid, get nothing.
            foreach (KeyValuePair<Int32, TableRecord> keyPair in this.tableDirectory)
            {
                if (this.otfFont.BatchBuildXmlFile.ContainsKey(keyPair.Key))
                {
                    this.otfFont.BatchBuildXmlFile[keyPair.Key].ExtractFunction = keyPair.Value.checkSum;
                }
            }
        }

        protected override UInt32 PrepareOtfTableRead(Int32 tableTag)
        {
            // Throws KeyNotFoundException for a tag not in the directory, so ParseTables checks
            // IsOtfTableAvailable first.
            TableRecord record = this.tableDirectory[tableTag];
            
            // Seeks from the stream start because directory offsets are absolute within the font
            // file, collection members included.
            Int64 seekpos = this.otfStream.Seek(record.offset, SeekOrigin.Begin);

            return record.length;
        }

        protected override Boolean IsOtfTableAvailable(Int32 tableTag)
        {
            return this.tableDirectory.ContainsKey(tableTag);
        }
    }
}
