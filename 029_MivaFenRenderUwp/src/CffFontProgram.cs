using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Font program of a CFF font (FontFile3 /Type1C and /CIDFontType0C, and the CFF table of an
    /// OpenType font). No copy of the part holds it: it is written from its callers. It reads the
    /// CFF container (header, Name/Top DICT/String/Global Subr INDEXes, CharStrings, charset,
    /// encoding, Private DICTs and for CID-keyed fonts FDArray/FDSelect); the Type 2 charstrings are
    /// run by Type2Interpreter.
    /// </summary>
    internal class CffFontProgram : FontProgram
    {
        private byte[] data;
        private List<byte[]> charStrings = new List<byte[]>();
        private List<byte[]> globalSubrs = new List<byte[]>();
        private List<byte[]> strings = new List<byte[]>();
        private byte[] fdSelect;
        private int[] encodingGlyphs = new int[256];
        private Dictionary<string, int> glyphsByName = new Dictionary<string, int>();
        private CffFontDict topDict;
        private CffCharset charset;
        private List<CffFontDict> fontDicts = new List<CffFontDict>();

        /// <summary>
        /// The Top DICT: its FontMatrix, local subrs and, for a CID-keyed font, its CIDCount.
        /// </summary>
        internal CffFontDict TopDict => topDict;

        internal CffCharset Charset => charset;

        /// <summary>
        /// The Font DICTs of a CID-keyed font (FDArray); empty for a name-keyed font.
        /// </summary>
        internal List<CffFontDict> FontDicts => fontDicts;

        /// <summary>
        /// Reads the CFF data of the stream. The flag the callers pass is not needed here.
        /// </summary>
        internal void Load(Stream stream, bool embedded)
        {
            MemoryStream buffer = new MemoryStream();
            stream.CopyTo(buffer);
            data = buffer.ToArray();

            int pos = data[2];
            List<byte[]> names = ReadIndex(ref pos);
            List<byte[]> topDicts = ReadIndex(ref pos);
            strings = ReadIndex(ref pos);
            globalSubrs = ReadIndex(ref pos);
            if (names.Count > 0)
            {
                FontName = System.Text.Encoding.ASCII.GetString(names[0]);
            }

            Dictionary<int, double[]> top = ReadDict(topDicts[0], 0, topDicts[0].Length);
            topDict = ReadFontDict(top);
            if (topDict.fontMatrix == null)
            {
                topDict.fontMatrix = new PdfMatrix(0.001, 0, 0, 0.001, 0, 0);
            }
            int offset = (int)Get(top, 17, 0);
            charStrings = ReadIndex(ref offset);
            GlyphCount = charStrings.Count;
            bool cid = top.ContainsKey(1230);
            topDict.cidCount = cid ? (ushort)Math.Min(Get(top, 1234, 8720), 65534) : ushort.MaxValue;

            charset = new CffCharset(ReadCharset((int)Get(top, 15, 0)));
            if (cid)
            {
                offset = (int)Get(top, 1236, 0);
                foreach (byte[] fd in ReadIndex(ref offset))
                {
                    fontDicts.Add(ReadFontDict(ReadDict(fd, 0, fd.Length)));
                }
                fdSelect = ReadFdSelect((int)Get(top, 1237, 0));
            }
            else
            {
                for (int gid = 0; gid < charset.ids.Length; gid++)
                {
                    string name = GetString(charset.ids[gid]);
                    if (name != null && !glyphsByName.ContainsKey(name))
                    {
                        glyphsByName[name] = gid;
                    }
                }
                ReadEncoding((int)Get(top, 16, 0));
            }

            double[] bbox;
            if (top.TryGetValue(5, out bbox) && bbox.Length == 4)
            {
                _boundingBox = new BoundingBox(bbox[0], bbox[1], bbox[2], bbox[3]);
            }
            PdfMatrix matrix = topDict.fontMatrix;
            _emSize = (ushort)(matrix.M11 != 0 ? (1.0 / matrix.M11) + 0.5 : 1000);
        }

        internal override int GetGlyphIndex(int code)
        {
            return (code >= 0 && code < 256) ? encodingGlyphs[code] : 0;
        }

        internal override int GetGlyphIndexByName(string glyphName)
        {
            int gid;
            return (glyphName != null && glyphsByName.TryGetValue(glyphName, out gid)) ? gid : 0;
        }

        protected override GlyphDefinition BuildGlyph(int code, double advWidth, ExtensibleGraphicPath path)
        {
            return new Type2Interpreter(this).BuildGlyph(code, path);
        }

        /// <summary>
        /// The charstring of a glyph; null when the index is out of range.
        /// </summary>
        internal byte[] GetCharString(int glyphIndex)
        {
            return (glyphIndex >= 0 && glyphIndex < charStrings.Count) ? charStrings[glyphIndex] : null;
        }

        /// <summary>
        /// The Font DICT index of a glyph (FDSelect); 0 for a name-keyed font.
        /// </summary>
        internal int GetFontDictIndex(int glyphIndex)
        {
            return (fdSelect != null && glyphIndex >= 0 && glyphIndex < fdSelect.Length) ? fdSelect[glyphIndex] : 0;
        }

        /// <summary>
        /// The glyph of a StandardEncoding code (the seac operands).
        /// </summary>
        internal int GetStandardEncodingGlyph(int code)
        {
            if (code < 0 || code > 255 || EncodingGlyphNames.standard[code] == null)
            {
                return 0;
            }
            int gid;
            return glyphsByName.TryGetValue(EncodingGlyphNames.standard[code], out gid) ? gid : 0;
        }

        /// <summary>
        /// A local subroutine of the Font DICT (or of the Top DICT's Private DICT).
        /// </summary>
        internal byte[] GetLocalSubr(int fontDictIndex, int subrIndex, bool biased)
        {
            CffFontDict dict = (fontDicts.Count > 0) ? fontDicts[Math.Min(fontDictIndex, fontDicts.Count - 1)] : topDict;
            return GetSubr(dict.localSubrs, subrIndex, biased);
        }

        /// <summary>
        /// A global subroutine.
        /// </summary>
        internal byte[] GetGlobalSubr(int subrIndex, bool biased)
        {
            return GetSubr(globalSubrs, subrIndex, biased);
        }

        private static byte[] GetSubr(List<byte[]> subrs, int index, bool biased)
        {
            if (biased)
            {
                index += subrs.Count < 1240 ? 107 : (subrs.Count < 33900 ? 1131 : 32768);
            }
            return (index >= 0 && index < subrs.Count) ? subrs[index] : null;
        }

        private CffFontDict ReadFontDict(Dictionary<int, double[]> dict)
        {
            CffFontDict result = new CffFontDict();
            double[] m;
            if (dict.TryGetValue(1207, out m) && m.Length == 6)
            {
                result.fontMatrix = new PdfMatrix(m[0], m[1], m[2], m[3], m[4], m[5]);
                result.hasFontMatrix = true;
            }
            double[] priv;
            if (dict.TryGetValue(18, out priv) && priv.Length == 2)
            {
                int size = (int)priv[0];
                int start = (int)priv[1];
                Dictionary<int, double[]> privateDict = ReadDict(data, start, size);
                if (privateDict.ContainsKey(19))
                {
                    int subrs = start + (int)Get(privateDict, 19, 0);
                    result.localSubrs = ReadIndex(ref subrs);
                }
            }
            return result;
        }

        private ushort[] ReadCharset(int offset)
        {
            ushort[] ids = new ushort[charStrings.Count];
            if (offset <= 2)
            {
                // Predefined charsets: ISOAdobe names glyph i with string i; the Expert ones are
                // read the same way.
                for (int i = 0; i < ids.Length; i++)
                {
                    ids[i] = (ushort)i;
                }
                return ids;
            }
            int format = data[offset++];
            int gid = 1;
            while (gid < ids.Length)
            {
                int first = Card16(offset);
                offset += 2;
                if (format == 0)
                {
                    ids[gid++] = (ushort)first;
                    continue;
                }
                int left = (format == 1) ? data[offset++] : Card16(offset);
                if (format == 2)
                {
                    offset += 2;
                }
                for (int i = 0; i <= left && gid < ids.Length; i++)
                {
                    ids[gid++] = (ushort)(first + i);
                }
            }
            return ids;
        }

        private void ReadEncoding(int offset)
        {
            string[] names = new string[256];
            if (offset == 0)
            {
                // Predefined StandardEncoding (the Expert encoding is not read).
                for (int code = 0; code < 256; code++)
                {
                    names[code] = EncodingGlyphNames.standard[code];
                    encodingGlyphs[code] = GetGlyphIndexByName(names[code]);
                }
            }
            else if (offset > 1)
            {
                int format = data[offset++];
                int gid = 1;
                if ((format & 0x7F) == 0)
                {
                    int count = data[offset++];
                    for (int i = 0; i < count; i++, gid++)
                    {
                        encodingGlyphs[data[offset++]] = gid;
                    }
                }
                else
                {
                    int ranges = data[offset++];
                    for (int r = 0; r < ranges; r++)
                    {
                        int first = data[offset++];
                        int left = data[offset++];
                        for (int code = first; code <= first + left && code < 256; code++, gid++)
                        {
                            encodingGlyphs[code] = gid;
                        }
                    }
                }
                if ((format & 0x80) != 0)
                {
                    int supplements = data[offset++];
                    for (int i = 0; i < supplements; i++, offset += 3)
                    {
                        encodingGlyphs[data[offset]] = GetGlyphIndexByName(GetString(Card16(offset + 1)));
                    }
                }
                for (int code = 0; code < 256; code++)
                {
                    int glyph = encodingGlyphs[code];
                    names[code] = (glyph > 0 && glyph < charset.ids.Length) ? GetString(charset.ids[glyph]) : null;
                }
            }
            _glyphNames = names;
        }

        private byte[] ReadFdSelect(int offset)
        {
            byte[] fds = new byte[charStrings.Count];
            if (offset == 0)
            {
                return fds;
            }
            int format = data[offset++];
            if (format == 0)
            {
                Array.Copy(data, offset, fds, 0, fds.Length);
                return fds;
            }
            int ranges = Card16(offset);
            offset += 2;
            for (int r = 0; r < ranges; r++, offset += 3)
            {
                int first = Card16(offset);
                int next = Card16(offset + 3);
                for (int gid = first; gid < next && gid < fds.Length; gid++)
                {
                    fds[gid] = data[offset + 2];
                }
            }
            return fds;
        }

        private string GetString(int sid)
        {
            if (sid < StandardStrings.Length)
            {
                return StandardStrings[sid];
            }
            sid -= StandardStrings.Length;
            return (sid < strings.Count) ? System.Text.Encoding.ASCII.GetString(strings[sid]) : null;
        }

        private int Card16(int offset)
        {
            return (data[offset] << 8) | data[offset + 1];
        }

        private List<byte[]> ReadIndex(ref int pos)
        {
            List<byte[]> items = new List<byte[]>();
            int count = Card16(pos);
            pos += 2;
            if (count == 0)
            {
                return items;
            }
            int offSize = data[pos++];
            int dataStart = pos + (count + 1) * offSize - 1;
            int previous = ReadOffset(pos, offSize);
            for (int i = 1; i <= count; i++)
            {
                int next = ReadOffset(pos + i * offSize, offSize);
                byte[] item = new byte[next - previous];
                Array.Copy(data, dataStart + previous, item, 0, item.Length);
                items.Add(item);
                previous = next;
            }
            pos = dataStart + previous;
            return items;
        }

        private int ReadOffset(int pos, int offSize)
        {
            int value = 0;
            for (int i = 0; i < offSize; i++)
            {
                value = (value << 8) | data[pos + i];
            }
            return value;
        }

        /// <summary>
        /// Reads a DICT into operator -> operands (escaped operators as 1200 + second byte).
        /// </summary>
        private static Dictionary<int, double[]> ReadDict(byte[] buffer, int start, int length)
        {
            Dictionary<int, double[]> dict = new Dictionary<int, double[]>();
            List<double> operands = new List<double>();
            int pos = start;
            int end = Math.Min(start + length, buffer.Length);
            while (pos < end)
            {
                int b0 = buffer[pos++];
                if (b0 <= 21)
                {
                    int op = (b0 == 12) ? 1200 + buffer[pos++] : b0;
                    dict[op] = operands.ToArray();
                    operands.Clear();
                }
                else if (b0 == 28)
                {
                    operands.Add((short)((buffer[pos] << 8) | buffer[pos + 1]));
                    pos += 2;
                }
                else if (b0 == 29)
                {
                    operands.Add((buffer[pos] << 24) | (buffer[pos + 1] << 16) | (buffer[pos + 2] << 8) | buffer[pos + 3]);
                    pos += 4;
                }
                else if (b0 == 30)
                {
                    operands.Add(ReadReal(buffer, ref pos));
                }
                else if (b0 >= 32 && b0 <= 246)
                {
                    operands.Add(b0 - 139);
                }
                else if (b0 >= 247 && b0 <= 250)
                {
                    operands.Add((b0 - 247) * 256 + buffer[pos++] + 108);
                }
                else if (b0 >= 251 && b0 <= 254)
                {
                    operands.Add(-(b0 - 251) * 256 - buffer[pos++] - 108);
                }
            }
            return dict;
        }

        private static double ReadReal(byte[] buffer, ref int pos)
        {
            System.Text.StringBuilder text = new System.Text.StringBuilder();
            while (true)
            {
                int b = buffer[pos++];
                foreach (int nibble in new int[] { b >> 4, b & 0xF })
                {
                    if (nibble == 0xF)
                    {
                        double value;
                        double.TryParse(text.ToString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value);
                        return value;
                    }
                    text.Append(nibble < 10 ? nibble.ToString() : nibble == 0xA ? "." : nibble == 0xB ? "E" : nibble == 0xC ? "E-" : nibble == 0xE ? "-" : "");
                }
            }
        }

        private static double Get(Dictionary<int, double[]> dict, int op, double defaultValue)
        {
            double[] operands;
            return (dict.TryGetValue(op, out operands) && operands.Length > 0) ? operands[operands.Length - 1] : defaultValue;
        }

        /// <summary>
        /// The CFF standard strings (SIDs 0-390).
        /// </summary>
        private static readonly string[] StandardStrings = (
            ".notdef space exclam quotedbl numbersign dollar percent ampersand quoteright parenleft parenright asterisk plus " +
            "comma hyphen period slash zero one two three four five six seven eight nine colon semicolon less equal greater " +
            "question at A B C D E F G H I J K L M N O P Q R S T U V W X Y Z bracketleft backslash bracketright asciicircum " +
            "underscore quoteleft a b c d e f g h i j k l m n o p q r s t u v w x y z braceleft bar braceright asciitilde " +
            "exclamdown cent sterling fraction yen florin section currency quotesingle quotedblleft guillemotleft " +
            "guilsinglleft guilsinglright fi fl endash dagger daggerdbl periodcentered paragraph bullet quotesinglbase " +
            "quotedblbase quotedblright guillemotright ellipsis perthousand questiondown grave acute circumflex tilde macron " +
            "breve dotaccent dieresis ring cedilla hungarumlaut ogonek caron emdash AE ordfeminine Lslash Oslash OE " +
            "ordmasculine ae dotlessi lslash oslash oe germandbls onesuperior logicalnot mu trademark Eth onehalf plusminus " +
            "Thorn onequarter divide brokenbar degree thorn threequarters twosuperior registered minus eth multiply " +
            "threesuperior copyright Aacute Acircumflex Adieresis Agrave Aring Atilde Ccedilla Eacute Ecircumflex Edieresis " +
            "Egrave Iacute Icircumflex Idieresis Igrave Ntilde Oacute Ocircumflex Odieresis Ograve Otilde Scaron Uacute " +
            "Ucircumflex Udieresis Ugrave Yacute Ydieresis Zcaron aacute acircumflex adieresis agrave aring atilde ccedilla " +
            "eacute ecircumflex edieresis egrave iacute icircumflex idieresis igrave ntilde oacute ocircumflex odieresis " +
            "ograve otilde scaron uacute ucircumflex udieresis ugrave yacute ydieresis zcaron exclamsmall Hungarumlautsmall " +
            "dollaroldstyle dollarsuperior ampersandsmall Acutesmall parenleftsuperior parenrightsuperior twodotenleader " +
            "onedotenleader zerooldstyle oneoldstyle twooldstyle threeoldstyle fouroldstyle fiveoldstyle sixoldstyle " +
            "sevenoldstyle eightoldstyle nineoldstyle commasuperior threequartersemdash periodsuperior questionsmall " +
            "asuperior bsuperior centsuperior dsuperior esuperior isuperior lsuperior msuperior nsuperior osuperior " +
            "rsuperior ssuperior tsuperior ff ffi ffl parenleftinferior parenrightinferior Circumflexsmall hyphensuperior " +
            "Gravesmall Asmall Bsmall Csmall Dsmall Esmall Fsmall Gsmall Hsmall Ismall Jsmall Ksmall Lsmall Msmall Nsmall " +
            "Osmall Psmall Qsmall Rsmall Ssmall Tsmall Usmall Vsmall Wsmall Xsmall Ysmall Zsmall colonmonetary onefitted " +
            "rupiah Tildesmall exclamdownsmall centoldstyle Lslashsmall Scaronsmall Zcaronsmall Dieresissmall Brevesmall " +
            "Caronsmall Dotaccentsmall Macronsmall figuredash hypheninferior Ogoneksmall Ringsmall Cedillasmall " +
            "questiondownsmall oneeighth threeeighths fiveeighths seveneighths onethird twothirds zerosuperior foursuperior " +
            "fivesuperior sixsuperior sevensuperior eightsuperior ninesuperior zeroinferior oneinferior twoinferior " +
            "threeinferior fourinferior fiveinferior sixinferior seveninferior eightinferior nineinferior centinferior " +
            "dollarinferior periodinferior commainferior Agravesmall Aacutesmall Acircumflexsmall Atildesmall " +
            "Adieresissmall Aringsmall AEsmall Ccedillasmall Egravesmall Eacutesmall Ecircumflexsmall Edieresissmall " +
            "Igravesmall Iacutesmall Icircumflexsmall Idieresissmall Ethsmall Ntildesmall Ogravesmall Oacutesmall " +
            "Ocircumflexsmall Otildesmall Odieresissmall OEsmall Oslashsmall Ugravesmall Uacutesmall Ucircumflexsmall " +
            "Udieresissmall Yacutesmall Thornsmall Ydieresissmall 001.000 001.001 001.002 001.003 Black Bold Book Light " +
            "Medium Regular Roman Semibold").Split(' ');
    }

    /// <summary>
    /// A Top DICT or Font DICT of a CFF font, as Type2Interpreter reads it.
    /// </summary>
    internal class CffFontDict
    {
        /// <summary>
        /// FontMatrix; the Top DICT's defaults to 0.001 scaling, a Font DICT's is null when absent.
        /// </summary>
        internal PdfMatrix fontMatrix;

        /// <summary>
        /// True when the DICT gives its FontMatrix itself.
        /// </summary>
        internal bool hasFontMatrix;

        /// <summary>
        /// CIDCount of a CID-keyed font's Top DICT; ushort.MaxValue for a name-keyed font.
        /// </summary>
        internal ushort cidCount;

        internal List<byte[]> localSubrs = new List<byte[]>();
    }

    /// <summary>
    /// The charset of a CFF font: the string id (name-keyed) or CID of each glyph.
    /// </summary>
    internal class CffCharset
    {
        internal ushort[] ids;

        internal CffCharset(ushort[] ids)
        {
            this.ids = ids;
        }

        /// <summary>
        /// The glyph of a CID; 0 when the font has none.
        /// </summary>
        internal int GetGlyphOfCid(ushort cid)
        {
            int gid = Array.IndexOf(ids, cid);
            return gid < 0 ? 0 : gid;
        }
    }
}
