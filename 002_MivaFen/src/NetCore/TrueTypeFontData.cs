using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Fonts.TrueType;

namespace MivaFen.NetCore
{
    /// <summary>
    /// TrueType font program: reads the tables a PDF needs (head, hhea, hmtx, maxp, cmap, name,
    /// post, OS/2, loca, glyf, kern), maps characters to glyphs, gives widths in 1/1000 em and
    /// kerning, builds the Type0/CIDFontType2 font dictionary (Identity-H) and, at save, the
    /// embedded (optionally subset) font file, its CIDSet and the ToUnicode map. The subclass
    /// reads the table directory (ReadTableDirectory) and finds tables by tag (FindTable).
    /// </summary>
    internal abstract class TrueTypeFontData
    {
        protected Stream fontStream;
        protected BinaryReader reader;
        protected OffsetTable offsetTable;
        protected Dictionary<string, DirectoryEntry> tableDirectory;

        private bool loaded;
        private bool subset = true;
        private string fontName;
        private HeadTable head;
        private HheaTable hhea;
        private MaxpTable maxp;
        private OS2Table os2;
        private PostTable post;
        private int[] advances;
        private uint[] glyphOffsets;
        private Dictionary<int, int> characterGlyphs = new Dictionary<int, int>();
        private bool symbolCmap;
        private Dictionary<int, short> kerningPairs;
        private readonly SortedDictionary<int, bool> usedGlyphs = new SortedDictionary<int, bool>();
        private readonly SortedDictionary<int, char> glyphCharacters = new SortedDictionary<int, char>();

        /// <summary>Reads the offset table and the table directory, then calls ReadTables.</summary>
        protected abstract void ReadTableDirectory();

        /// <summary>Directory entry of the table with the given tag, or null.</summary>
        protected abstract DirectoryEntry FindTable(string tableName);

        protected Dictionary<string, DirectoryEntry> TableDirectory
        {
            get { return tableDirectory; }
        }

        /// <summary>Reads a big-endian 16-bit value.</summary>
        protected ushort ReadUInt16(BinaryReader reader)
        {
            byte[] b = reader.ReadBytes(2);
            if (b.Length < 2) throw new EndOfStreamException("The font file ends inside a table.");
            return (ushort)((b[0] << 8) | b[1]);
        }

        /// <summary>Reads a big-endian 32-bit value.</summary>
        protected static uint ReadUInt32(BinaryReader reader)
        {
            byte[] b = reader.ReadBytes(4);
            if (b.Length < 4) throw new EndOfStreamException("The font file ends inside a table.");
            return ((uint)b[0] << 24) | ((uint)b[1] << 16) | ((uint)b[2] << 8) | b[3];
        }

        /// <summary>Loads the font program once.</summary>
        internal void Load()
        {
            if (!loaded)
            {
                loaded = true;
                ReadTableDirectory();
            }
        }

        /// <summary>Reads every table of the directory into memory and parses the ones used here.</summary>
        protected void ReadTables()
        {
            foreach (DirectoryEntry entry in tableDirectory.Values)
            {
                reader.BaseStream.Seek(entry.Offset, SeekOrigin.Begin);
                entry.TableData = reader.ReadBytes((int)entry.Length);
            }

            byte[] data = Table("head");
            if (data == null) throw new InvalidDataException("The font has no head table.");
            head = new HeadTable();
            head.UnitsPerEm = U16(data, 18);
            head.Bounds = new double[] { S16(data, 36), S16(data, 38), S16(data, 40), S16(data, 42) };
            head.MacStyle = U16(data, 44);
            head.IndexToLocFormat = S16(data, 50);

            data = Table("maxp");
            maxp = new MaxpTable();
            maxp.NumGlyphs = data != null ? U16(data, 4) : 0u;

            data = Table("hhea");
            hhea = new HheaTable();
            if (data != null)
            {
                hhea.Ascender = S16(data, 4);
                hhea.Descender = S16(data, 6);
                hhea.LineGap = S16(data, 8);
                hhea.AdvanceWidthMax = U16(data, 10);
                hhea.NumberOfHMetrics = U16(data, 34);
            }

            advances = new int[Math.Max(1, (int)maxp.NumGlyphs)];
            data = Table("hmtx");
            if (data != null)
            {
                int last = 0;
                for (int i = 0; i < advances.Length; i++)
                {
                    if (i < hhea.NumberOfHMetrics && 4 * i + 2 <= data.Length)
                    {
                        last = U16(data, 4 * i);
                    }
                    advances[i] = last;
                }
            }

            data = Table("OS/2");
            if (data != null && data.Length >= 78)
            {
                os2 = new OS2Table();
                os2.AvgCharWidth = S16(data, 2);
                os2.WeightClass = U16(data, 4);
                os2.Type = S16(data, 8);
                os2.TypoAscender = S16(data, 68);
                os2.TypoDescender = S16(data, 70);
                os2.TypoLineGap = S16(data, 72);
                os2.WinAscent = U16(data, 74);
                os2.WinDescent = U16(data, 76);
                if (U16(data, 0) >= 2 && data.Length >= 90)
                {
                    os2.XHeight = S16(data, 86);
                    os2.CapHeight = S16(data, 88);
                }
            }

            data = Table("post");
            post = new PostTable();
            if (data != null && data.Length >= 16)
            {
                post.ItalicAngle = S16(data, 4) + U16(data, 6) / 65536.0;
                post.IsFixedPitch = U32(data, 12);
            }

            ReadCmap(Table("cmap"));
            ReadLoca(Table("loca"));
            ReadKerning(Table("kern"));
            fontName = ReadName(Table("name"));
        }

        private byte[] Table(string tag)
        {
            DirectoryEntry entry = FindTable(tag);
            return entry != null ? entry.TableData : null;
        }

        private void ReadCmap(byte[] data)
        {
            if (data == null) return;
            int count = U16(data, 2);
            int best = -1, bestRank = -1;
            for (int i = 0; i < count; i++)
            {
                int platform = U16(data, 4 + 8 * i);
                int encoding = U16(data, 6 + 8 * i);
                int offset = (int)U32(data, 8 + 8 * i);
                if (offset + 2 > data.Length) continue;
                int format = U16(data, offset);
                int rank = -1;
                if (platform == 3 && encoding == 10 && format == 12) rank = 5;
                else if (platform == 0 && format == 12) rank = 4;
                else if (platform == 3 && encoding == 1 && format == 4) rank = 3;
                else if (platform == 0 && format == 4) rank = 2;
                else if (platform == 3 && encoding == 0 && format == 4) rank = 1;
                else if (platform == 1 && encoding == 0 && (format == 0 || format == 6)) rank = 0;
                if (rank > bestRank)
                {
                    bestRank = rank;
                    best = offset;
                    symbolCmap = platform == 3 && encoding == 0;
                }
            }
            if (best < 0) return;
            int fmt = U16(data, best);
            if (fmt == 4)
            {
                int segments = U16(data, best + 6) / 2;
                int ends = best + 14, starts = ends + 2 * segments + 2, deltas = starts + 2 * segments, ranges = deltas + 2 * segments;
                for (int s = 0; s < segments; s++)
                {
                    int end = U16(data, ends + 2 * s), start = U16(data, starts + 2 * s);
                    int delta = S16(data, deltas + 2 * s), rangeOffset = U16(data, ranges + 2 * s);
                    for (int c = start; c <= end && c != 0xFFFF; c++)
                    {
                        int glyph;
                        if (rangeOffset == 0)
                        {
                            glyph = (c + delta) & 0xFFFF;
                        }
                        else
                        {
                            int at = ranges + 2 * s + rangeOffset + 2 * (c - start);
                            glyph = at + 2 <= data.Length ? U16(data, at) : 0;
                            if (glyph != 0) glyph = (glyph + delta) & 0xFFFF;
                        }
                        if (glyph != 0) characterGlyphs[c] = glyph;
                    }
                }
            }
            else if (fmt == 12)
            {
                uint groups = U32(data, best + 12);
                for (uint g = 0; g < groups; g++)
                {
                    int at = best + 16 + (int)(12 * g);
                    uint start = U32(data, at), end = U32(data, at + 4), glyph = U32(data, at + 8);
                    for (uint c = start; c <= end && c <= 0xFFFF; c++, glyph++)
                    {
                        if (glyph != 0) characterGlyphs[(int)c] = (int)glyph;
                    }
                }
            }
            else if (fmt == 0)
            {
                for (int c = 0; c < 256; c++)
                {
                    int glyph = data[best + 6 + c];
                    if (glyph != 0) characterGlyphs[c] = glyph;
                }
            }
            else if (fmt == 6)
            {
                int first = U16(data, best + 6), n = U16(data, best + 8);
                for (int i = 0; i < n; i++)
                {
                    int glyph = U16(data, best + 10 + 2 * i);
                    if (glyph != 0) characterGlyphs[first + i] = glyph;
                }
            }
        }

        private void ReadLoca(byte[] data)
        {
            if (data == null) return;
            int n = (int)maxp.NumGlyphs + 1;
            glyphOffsets = new uint[n];
            for (int i = 0; i < n; i++)
            {
                if (head.IndexToLocFormat == 0)
                    glyphOffsets[i] = 2 * i + 2 <= data.Length ? 2u * U16(data, 2 * i) : 0u;
                else
                    glyphOffsets[i] = 4 * i + 4 <= data.Length ? U32(data, 4 * i) : 0u;
            }
        }

        private void ReadKerning(byte[] data)
        {
            if (data == null || data.Length < 4 || U16(data, 0) != 0) return;
            int tables = U16(data, 2), at = 4;
            for (int t = 0; t < tables && at + 6 <= data.Length; t++)
            {
                int length = U16(data, at + 2), coverage = U16(data, at + 4);
                // format 0, horizontal, not minimum or cross-stream values
                if ((coverage >> 8) == 0 && (coverage & 0x7) == 1)
                {
                    int pairs = U16(data, at + 6);
                    if (kerningPairs == null) kerningPairs = new Dictionary<int, short>(pairs);
                    for (int p = 0; p < pairs && at + 14 + 6 * p + 6 <= data.Length; p++)
                    {
                        int q = at + 14 + 6 * p;
                        kerningPairs[(U16(data, q) << 16) | U16(data, q + 2)] = (short)S16(data, q + 4);
                    }
                }
                at += length;
            }
        }

        private static string ReadName(byte[] data)
        {
            if (data == null) return null;
            int count = U16(data, 2), strings = U16(data, 4);
            string full = null;
            for (int i = 0; i < count; i++)
            {
                int at = 6 + 12 * i;
                int platform = U16(data, at), nameId = U16(data, at + 6);
                int length = U16(data, at + 8), offset = strings + U16(data, at + 10);
                if ((nameId != 6 && nameId != 4) || offset + length > data.Length) continue;
                string text = platform == 3 || platform == 0
                    ? Encoding.BigEndianUnicode.GetString(data, offset, length)
                    : Encoding.ASCII.GetString(data, offset, length);
                if (nameId == 6 && text.Length > 0) return text.Replace(" ", "");
                if (full == null) full = text.Replace(" ", "");
            }
            return full;
        }

        /// <summary>PostScript name of the font.</summary>
        internal string FontName
        {
            get { return fontName ?? "TrueTypeFont"; }
        }

        /// <summary>Kerning pairs (first glyph in the high 16 bits), or null when the font has none.</summary>
        internal Dictionary<int, short> KerningPairs
        {
            get { return kerningPairs; }
        }

        /// <summary>Whether the embedded font is reduced to the glyphs used (the default).</summary>
        internal bool Subset
        {
            get { return subset; }
            set { subset = value; }
        }

        /// <summary>The font program is embedded when the document is saved.</summary>
        internal bool IsEmbedded
        {
            get { return head != null; }
        }

        /// <summary>Glyph index of the character, or -1 when the font has none.</summary>
        internal int GetGlyphIndex(char c)
        {
            int glyph;
            if (characterGlyphs.TryGetValue(c, out glyph)) return glyph;
            if (symbolCmap && characterGlyphs.TryGetValue(0xF000 + c, out glyph)) return glyph;
            return -1;
        }

        /// <summary>Advance width of the glyph in 1/1000 em; -1 stands for glyph 0.</summary>
        internal int GetAdvanceWidth(int glyph)
        {
            if (advances == null) return 0;
            if (glyph < 0 || glyph >= advances.Length) glyph = 0;
            return (int)Math.Round(advances[glyph] * 1000.0 / head.UnitsPerEm);
        }

        internal ushort GetGlyphEmWidth(int glyph)
        {
            return (ushort)Math.Max(0, GetAdvanceWidth(glyph));
        }

        /// <summary>Kerning between two glyphs in 1/1000 em (0 when the pair has none).</summary>
        internal short GetKerning(int first, int second)
        {
            short value;
            if (kerningPairs == null || first < 0 || second < 0 || !kerningPairs.TryGetValue((first << 16) | second, out value))
                return 0;
            return (short)Math.Round(value * 1000.0 / head.UnitsPerEm);
        }

        /// <summary>Marks glyphs as used, so the subset keeps them.</summary>
        internal void MarkGlyphsUsed(int[] glyphs)
        {
            lock (usedGlyphs)
            {
                foreach (int glyph in glyphs)
                {
                    if (glyph >= 0) usedGlyphs[glyph] = true;
                }
            }
        }

        /// <summary>Records the characters of the text for the ToUnicode map.</summary>
        internal void AddCharacters(string text)
        {
            lock (usedGlyphs)
            {
                foreach (char c in text)
                {
                    int glyph = GetGlyphIndex(c);
                    if (glyph >= 0)
                    {
                        usedGlyphs[glyph] = true;
                        if (!glyphCharacters.ContainsKey(glyph)) glyphCharacters[glyph] = c;
                    }
                }
            }
        }

        private double Scale(double value)
        {
            return Math.Round(value * 1000.0 / head.UnitsPerEm);
        }

        /// <summary>
        /// Builds the Type0 font dictionary (Identity-H) with its CIDFontType2 descendant and
        /// descriptor. With createWidths every glyph gets a width in /W, otherwise /W starts empty
        /// and the used glyphs are added as text is drawn. The font file is added at save.
        /// </summary>
        internal PdfCosDictionary CreateFontDictionary(bool disposeStream, bool createWidths)
        {
            Load();
            string name = "/" + (subset ? SubsetTag() : "") + FontName;

            double ascent = os2 != null && os2.TypoAscender != 0 ? os2.TypoAscender : hhea.Ascender;
            double descent = os2 != null && os2.TypoDescender != 0 ? os2.TypoDescender : hhea.Descender;
            double capHeight = os2 != null && os2.CapHeight != 0 ? os2.CapHeight : ascent;
            int flags = (symbolCmap ? 4 : 32) | (post.IsFixedPitch != 0 ? 1 : 0) | (post.ItalicAngle != 0 ? 64 : 0);
            int weight = os2 != null && os2.WeightClass > 0 ? os2.WeightClass : 400;

            PdfCosDictionaryContainer descriptor = new PdfCosDictionaryContainer();
            descriptor["/Type"] = new PdfCosName("/FontDescriptor");
            descriptor["/FontName"] = new PdfCosName(name);
            descriptor["/Flags"] = new PdfCosNumber(flags);
            descriptor["/FontBBox"] = new PdfCosArray(Scale(head.Bounds[0]), Scale(head.Bounds[1]), Scale(head.Bounds[2]), Scale(head.Bounds[3]));
            descriptor["/ItalicAngle"] = new PdfCosNumber(Math.Round(post.ItalicAngle, 2));
            descriptor["/Ascent"] = new PdfCosNumber(Scale(ascent));
            descriptor["/Descent"] = new PdfCosNumber(Scale(descent));
            descriptor["/CapHeight"] = new PdfCosNumber(Scale(capHeight));
            if (os2 != null && os2.XHeight != 0) descriptor["/XHeight"] = new PdfCosNumber(Scale(os2.XHeight));
            if (os2 != null && os2.AvgCharWidth > 0) descriptor["/AvgWidth"] = new PdfCosNumber(Scale(os2.AvgCharWidth));
            descriptor["/MaxWidth"] = new PdfCosNumber(Scale(hhea.AdvanceWidthMax));
            descriptor["/StemV"] = new PdfCosNumber(Math.Round(50 + Math.Pow(weight / 65.0, 2)));

            PdfCosArray widths = new PdfCosArray();
            if (createWidths)
            {
                PdfCosArray all = new PdfCosArray();
                for (int g = 0; g < advances.Length; g++) all.Add(new PdfCosNumber(GetAdvanceWidth(g)));
                widths.Add(new PdfCosNumber(0));
                widths.Add(all);
            }

            PdfCosDictionary systemInfo = new PdfCosDictionary();
            systemInfo["/Registry"] = new PdfCosString("Adobe");
            systemInfo["/Ordering"] = new PdfCosString("Identity");
            systemInfo["/Supplement"] = new PdfCosNumber(0);

            PdfCosDictionaryContainer cidFont = new PdfCosDictionaryContainer();
            cidFont["/Type"] = new PdfCosName("/Font");
            cidFont["/Subtype"] = new PdfCosName("/CIDFontType2");
            cidFont["/BaseFont"] = new PdfCosName(name);
            cidFont["/CIDSystemInfo"] = systemInfo;
            cidFont["/FontDescriptor"] = descriptor;
            cidFont["/DW"] = new PdfCosNumber(GetAdvanceWidth(0));
            cidFont["/W"] = widths;
            cidFont["/CIDToGIDMap"] = new PdfCosName("/Identity");

            PdfCosDictionaryContainer font = new PdfCosDictionaryContainer();
            font["/Type"] = new PdfCosName("/Font");
            font["/Subtype"] = new PdfCosName("/Type0");
            font["/BaseFont"] = new PdfCosName(name);
            font["/Encoding"] = new PdfCosName("/Identity-H");
            font["/DescendantFonts"] = new PdfCosArray(new PdfCosObject[] { cidFont });
            font[ReservedNames.TrueTypeParser] = new ContextInfo(this);

            return font;
        }

        private static string SubsetTag()
        {
            Random random = new Random(Guid.NewGuid().GetHashCode());
            char[] tag = new char[7];
            for (int i = 0; i < 6; i++) tag[i] = (char)('A' + random.Next(26));
            tag[6] = '+';
            return new string(tag);
        }

        /// <summary>
        /// The font file to embed: with subsetting, a TrueType file whose glyf table keeps only the
        /// used glyphs (and the glyphs composites refer to); glyph numbers stay as they are.
        /// </summary>
        internal PdfBlockStream CreateFontFile()
        {
            PdfBlockStream output = new PdfBlockStream();
            if (!subset || glyphOffsets == null || Table("glyf") == null)
            {
                byte[] whole = WholeFont();
                output.Write(whole, 0, whole.Length);
                output.Position = 0;
                return output;
            }

            byte[] glyf = Table("glyf");
            SortedDictionary<int, bool> keep = new SortedDictionary<int, bool>();
            keep[0] = true;
            lock (usedGlyphs)
            {
                foreach (int g in usedGlyphs.Keys) AddGlyph(glyf, g, keep);
            }

            int count = glyphOffsets.Length - 1;
            MemoryStream newGlyf = new MemoryStream();
            byte[] newLoca = new byte[4 * (count + 1)];
            for (int g = 0; g < count; g++)
            {
                PutU32(newLoca, 4 * g, (uint)newGlyf.Length);
                if (keep.ContainsKey(g))
                {
                    uint start = glyphOffsets[g], end = glyphOffsets[g + 1];
                    if (end > start && end <= glyf.Length)
                    {
                        newGlyf.Write(glyf, (int)start, (int)(end - start));
                        while (newGlyf.Length % 4 != 0) newGlyf.WriteByte(0);
                    }
                }
            }
            PutU32(newLoca, 4 * count, (uint)newGlyf.Length);

            byte[] newHead = (byte[])Table("head").Clone();
            newHead[50] = 0;
            newHead[51] = 1; // long loca offsets
            newHead[8] = newHead[9] = newHead[10] = newHead[11] = 0; // checkSumAdjustment

            SortedDictionary<string, byte[]> tables = new SortedDictionary<string, byte[]>(StringComparer.Ordinal);
            foreach (string tag in new[] { "cmap", "cvt ", "fpgm", "hhea", "hmtx", "maxp", "name", "OS/2", "post", "prep" })
            {
                byte[] data = Table(tag);
                if (data != null) tables[tag] = data;
            }
            tables["head"] = newHead;
            tables["glyf"] = newGlyf.ToArray();
            tables["loca"] = newLoca;

            byte[] file = WriteFont(tables);
            output.Write(file, 0, file.Length);
            output.Position = 0;
            return output;
        }

        private void AddGlyph(byte[] glyf, int glyph, SortedDictionary<int, bool> keep)
        {
            if (glyph < 0 || glyph + 1 >= glyphOffsets.Length || keep.ContainsKey(glyph)) return;
            keep[glyph] = true;
            int at = (int)glyphOffsets[glyph];
            if (glyphOffsets[glyph + 1] <= glyphOffsets[glyph] || at + 10 > glyf.Length) return;
            if (S16(glyf, at) >= 0) return; // simple glyph
            at += 10;
            while (at + 4 <= glyf.Length)
            {
                int flags = U16(glyf, at);
                AddGlyph(glyf, U16(glyf, at + 2), keep);
                at += 4 + ((flags & 1) != 0 ? 4 : 2);
                if ((flags & 8) != 0) at += 2;
                else if ((flags & 0x40) != 0) at += 4;
                else if ((flags & 0x80) != 0) at += 8;
                if ((flags & 0x20) == 0) break;
            }
        }

        private byte[] WholeFont()
        {
            SortedDictionary<string, byte[]> tables = new SortedDictionary<string, byte[]>(StringComparer.Ordinal);
            foreach (KeyValuePair<string, DirectoryEntry> pair in tableDirectory)
            {
                if (pair.Value.TableData != null) tables[pair.Key] = pair.Value.TableData;
            }
            return WriteFont(tables);
        }

        private static byte[] WriteFont(SortedDictionary<string, byte[]> tables)
        {
            int n = tables.Count, power = 1, log = 0;
            while (power * 2 <= n) { power *= 2; log++; }
            MemoryStream file = new MemoryStream();
            byte[] header = new byte[12 + 16 * n];
            PutU32(header, 0, tables.ContainsKey("CFF ") ? 0x4F54544Fu : 0x00010000u);
            header[4] = (byte)(n >> 8); header[5] = (byte)n;
            header[6] = (byte)((power * 16) >> 8); header[7] = (byte)(power * 16);
            header[8] = (byte)(log >> 8); header[9] = (byte)log;
            header[10] = (byte)((n * 16 - power * 16) >> 8); header[11] = (byte)(n * 16 - power * 16);
            uint offset = (uint)header.Length;
            int i = 0;
            foreach (KeyValuePair<string, byte[]> pair in tables)
            {
                byte[] data = pair.Value;
                int at = 12 + 16 * i++;
                for (int k = 0; k < 4; k++) header[at + k] = (byte)pair.Key[k];
                PutU32(header, at + 4, CheckSum(data));
                PutU32(header, at + 8, offset);
                PutU32(header, at + 12, (uint)data.Length);
                offset += (uint)((data.Length + 3) & ~3);
            }
            file.Write(header, 0, header.Length);
            foreach (byte[] data in tables.Values)
            {
                file.Write(data, 0, data.Length);
                while (file.Length % 4 != 0) file.WriteByte(0);
            }
            byte[] bytes = file.ToArray();
            if (tables.ContainsKey("head"))
            {
                int headAt = 12;
                while (Encoding.ASCII.GetString(bytes, headAt, 4) != "head") headAt += 16;
                int at = (int)BigEndian(bytes, headAt + 8);
                PutU32(bytes, at + 8, 0xB1B0AFBA - CheckSum(bytes));
            }
            return bytes;
        }

        /// <summary>CIDSet of the subset: one bit per glyph number kept, most significant bit first.</summary>
        internal PdfBlockStream CidSet
        {
            get
            {
                if (!subset) return null;
                int max = 0;
                lock (usedGlyphs)
                {
                    foreach (int g in usedGlyphs.Keys) max = Math.Max(max, g);
                    byte[] bits = new byte[max / 8 + 1];
                    bits[0] |= 0x80;
                    foreach (int g in usedGlyphs.Keys) bits[g / 8] |= (byte)(0x80 >> (g % 8));
                    PdfBlockStream output = new PdfBlockStream();
                    output.Write(bits, 0, bits.Length);
                    output.Position = 0;
                    return output;
                }
            }
        }

        /// <summary>ToUnicode CMap of the characters recorded with AddCharacters(string).</summary>
        internal PdfCosStream CreateToUnicode()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("/CIDInit /ProcSet findresource begin\n12 dict begin\nbegincmap\n");
            sb.Append("/CIDSystemInfo << /Registry (Adobe) /Ordering (UCS) /Supplement 0 >> def\n");
            sb.Append("/CMapName /Adobe-Identity-UCS def\n/CMapType 2 def\n");
            sb.Append("1 begincodespacerange\n<0000> <FFFF>\nendcodespacerange\n");
            List<KeyValuePair<int, char>> entries;
            lock (usedGlyphs)
            {
                entries = new List<KeyValuePair<int, char>>(glyphCharacters);
            }
            for (int i = 0; i < entries.Count; i += 100)
            {
                int n = Math.Min(100, entries.Count - i);
                sb.Append(n).Append(" beginbfchar\n");
                for (int k = i; k < i + n; k++)
                {
                    sb.AppendFormat("<{0:X4}> <{1:X4}>\n", entries[k].Key, (int)entries[k].Value);
                }
                sb.Append("endbfchar\n");
            }
            sb.Append("endcmap\nCMapName currentdict /CMap defineresource pop\nend\nend\n");

            byte[] text = Encoding.ASCII.GetBytes(sb.ToString());
            PdfBlockStream plain = new PdfBlockStream();
            plain.Write(text, 0, text.Length);
            plain.Position = 0;
            PdfCosStream stream = new PdfCosStream();
            stream.InternalStream = StreamFilters.FlateEncode(plain);
            stream["/Filter"] = new PdfCosName("/FlateDecode");
            return stream;
        }

        /// <summary>
        /// Looks for an installed font file whose PostScript or full name is the given name (a
        /// leading "/" and spaces are ignored); null when none is found.
        /// </summary>
        internal static Stream OpenInstalledFont(string name, int index)
        {
            if (string.IsNullOrEmpty(name)) return null;
            string wanted = name.TrimStart('/').Replace(" ", "");
            lock (installedFonts)
            {
                if (installedFonts.Count == 0) FindInstalledFonts();
                string path;
                if (installedFonts.TryGetValue(wanted, out path))
                {
                    return new MemoryStream(File.ReadAllBytes(path));
                }
            }
            return null;
        }

        private static readonly Dictionary<string, string> installedFonts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        private static void FindInstalledFonts()
        {
            string[] folders =
            {
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "Fonts"),
                "/usr/share/fonts", "/usr/local/share/fonts", "/Library/Fonts", "/System/Library/Fonts",
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".fonts"),
            };
            foreach (string folder in folders)
            {
                if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder)) continue;
                foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
                {
                    string extension = Path.GetExtension(file).ToLowerInvariant();
                    if (extension != ".ttf" && extension != ".otf") continue;
                    try
                    {
                        using (Stream stream = File.OpenRead(file))
                        {
                            TrueTypeFontFile font = new TrueTypeFontFile(stream);
                            font.Load();
                            if (font.fontName != null && !installedFonts.ContainsKey(font.fontName))
                            {
                                installedFonts[font.fontName] = file;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // not a readable font file: skipped
                    }
                }
            }
        }

        private static uint CheckSum(byte[] data)
        {
            uint sum = 0;
            for (int i = 0; i < data.Length; i += 4)
            {
                uint v = 0;
                for (int k = 0; k < 4; k++) v = (v << 8) | (i + k < data.Length ? data[i + k] : 0u);
                sum += v;
            }
            return sum;
        }

        private static uint BigEndian(byte[] data, int at)
        {
            return ((uint)data[at] << 24) | ((uint)data[at + 1] << 16) | ((uint)data[at + 2] << 8) | data[at + 3];
        }

        private static void PutU32(byte[] data, int at, uint value)
        {
            data[at] = (byte)(value >> 24);
            data[at + 1] = (byte)(value >> 16);
            data[at + 2] = (byte)(value >> 8);
            data[at + 3] = (byte)value;
        }

        private static ushort U16(byte[] data, int at)
        {
            return at + 2 <= data.Length ? (ushort)((data[at] << 8) | data[at + 1]) : (ushort)0;
        }

        private static short S16(byte[] data, int at)
        {
            return (short)U16(data, at);
        }

        private static uint U32(byte[] data, int at)
        {
            return at + 4 <= data.Length ? BigEndian(data, at) : 0u;
        }
    }
}
