/*
 * Turns raw PDF string bytes into Unicode text for one font. It first picks a decoding scheme from
 * the font dictionary, then applies it per byte or per byte pair. The constructor runs
 * getActiveEncoding once, and it and its helpers getPdfEncodingByName, ParseCustomEncoding and
 * parseToUnicode all write the shared m_Encoding field, each step refining what the previous one
 * left there. A named or default encoding is picked first, a Differences array edits a fresh copy
 * of its base, and a ToUnicode CMap wraps the result in a PdfCustomEncoding that the range and
 * char parsers fill. GetChars and GetString then branch on the runtime type of that encoding to
 * split the bytes into codes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using System.Globalization;

namespace MivaFen.Xamarin.iOS
{
    /// <summary>
    /// Holds the encoding chosen for one font; it is set during construction and both decoding
    /// methods only read it.
    /// </summary>
    internal class FontEncodingResolver
    {
        /// <summary>
        /// customEncodings is consulted only when the name-based lookup leaves m_Encoding null.
        /// </summary>
        internal FontEncodingResolver(PdfCosDictionary fontDictionary, PdfEncodingCollection customEncodings)
        {
            // getActiveEncoding already stores its result in m_Encoding while it works, so this
            // assignment writes back the same object it returns.
            m_Encoding = getActiveEncoding(fontDictionary, customEncodings);
        }

        /// <summary>
        /// Shared working slot for the resolution helpers; they assign it directly rather than
        /// returning values, so their call order within getActiveEncoding decides the final
        /// encoding.
        /// </summary>
        private PdfEncoding m_Encoding;

        internal PdfEncoding Encoding
        {
            get { return m_Encoding; }
        }

        /// <summary>
        /// Splits customerdata into glyphs, each with its character code, code length and decoded
        /// text, choosing the split rule by the encoding's runtime type; the first matching type
        /// test wins.
        /// </summary>
        internal List<PdfTextGlyph> GetChars(byte[] customerdata)
        {
            List<PdfTextGlyph> result = new List<PdfTextGlyph>();
            // Single-byte encodings give exactly one glyph per input byte.
            if (m_Encoding is PdfSingleByteEncoding)
            {
                for (int i = 0; i < customerdata.Length; i++)
                {
                    PdfTextGlyph tg = new PdfTextGlyph();
                    tg.CharCode = customerdata[i];
                    tg.Text = new string(m_Encoding.ConvertToChar(customerdata[i]));
                    result.Add(tg);
                }
            }
            else if (m_Encoding is PdfCMapEncodingAdobeCIDFontType0)
            {
                // The Adobe CID font type 0 CMap encoding does its own splitting, so the bytes are
                // handed over whole.
                PdfCMapEncodingAdobeCIDFontType0 adobeidencoding = m_Encoding as PdfCMapEncodingAdobeCIDFontType0;
                result.AddRange(adobeidencoding.GetChars(customerdata));
            }
            else if (m_Encoding is PdfCustomEncoding)
            {
                // For a ToUnicode-based encoding the code width is found greedily: a two-byte code
                // is preferred whenever the encoding knows it, otherwise the single byte is used.
                PdfCustomEncoding customEncoding = m_Encoding as PdfCustomEncoding;
                for (int i = 0; i < customerdata.Length; i++)
                {
                    PdfTextGlyph tg = new PdfTextGlyph();
                    if (customEncoding.CanConvertToCharByte(customerdata[i]))
                    {
                        tg.CharCode = customerdata[i];
                    }
                    if (i + 1 < customerdata.Length)
                    {
                        // Big-endian pair: bytes 0x12, 0x34 give 0x12 * 256 + 0x34 = 0x1234
                        // (4660); if that code is registered the glyph takes CharLength 2 and i++
                        // skips the second byte.
                        int charcode = customerdata[i] * 256 + customerdata[i + 1];
                        if (customEncoding.CanConvertToCharUshort(charcode))
                        {
                            i++;
                            tg.CharCode = charcode;
                            tg.CharLength = 2;
                        }
                    }
                    // ConvertToChar can yield null for an unmapped code, in which case Text is
                    // left unset instead of building a string from null.
                    char[] c = m_Encoding.ConvertToChar(tg.CharCode);
                    if (c != null)
                    {
                        tg.Text = new string(c);
                    }
                    result.Add(tg);
                }
            }
            else if (m_Encoding is PdfCIDEncoding || m_Encoding is PdfUnicodeEncoding)
            {
                // CID and Unicode encodings read fixed two-byte big-endian codes; integer division
                // drops an odd trailing byte, so 5 input bytes give 2 glyphs.
                for (int i = 0; i < customerdata.Length / 2; i++)
                {
                    PdfTextGlyph tg = new PdfTextGlyph();
                    tg.CharLength = 2;
                    tg.CharCode = customerdata[2 * i] * 256 + customerdata[2 * i + 1];
                    tg.Text = new string(m_Encoding.ConvertToChar(tg.CharCode));
                    result.Add(tg);
                }
            }
            else
            {
                for (int i = 0; i < customerdata.Length; i++)
                {
                    // With no recognized encoding type each byte becomes the character of the same
                    // value, U+0000 to U+00FF.
                    PdfTextGlyph tg = new PdfTextGlyph();
                    tg.CharCode = customerdata[i];
                    tg.Text = ((char)customerdata[i]).ToString();
                    result.Add(tg);
                }
            }
            return result;
        }

        /// <summary>
        /// Follows the same per-type splitting as GetChars but only appends the decoded characters
        /// to one string.
        /// </summary>
        internal string GetString(byte[] customerdata)
        {
            StringBuilder result = new StringBuilder();
            if (m_Encoding is PdfSingleByteEncoding)
            {
                for (int i = 0; i < customerdata.Length; i++)
                {
                    result.Append(m_Encoding.ConvertToChar(customerdata[i]));
                }
            }
            else if (m_Encoding is PdfCMapEncodingAdobeCIDFontType0)
            {
                PdfCMapEncodingAdobeCIDFontType0 cmapencoding = m_Encoding as PdfCMapEncodingAdobeCIDFontType0;
                result.Append(cmapencoding.GetString(customerdata));
            }
            else
            {
                // charCode is shared by the custom and two-byte branches below; each branch
                // overwrites it before use.
                int charCode = 0;
                if (m_Encoding is PdfCustomEncoding)
                {
                    PdfCustomEncoding customEncoding = m_Encoding as PdfCustomEncoding;
                    for (int i = 0; i < customerdata.Length; i++)
                    {
                        // Reset each step, so a byte the encoding does not accept as a one-byte
                        // code is looked up as code 0 unless a two-byte match replaces it.
                        charCode = 0;
                        if (customEncoding.CanConvertToCharByte(customerdata[i]))
                        {
                            charCode = customerdata[i];
                        }
                        if (i + 1 < customerdata.Length)
                        {
                            // Same greedy two-byte preference as GetChars: 0x00 0x41 becomes code
                            // 0x0041 and consumes both bytes when that code is registered.
                            int compositeCode = customerdata[i] * 256 + customerdata[i + 1];
                            if (customEncoding.CanConvertToCharUshort(compositeCode))
                            {
                                i++;
                                charCode = compositeCode;
                            }
                        }
                        // Codes that convert to null are skipped and add nothing to the result.
                        char[] c = m_Encoding.ConvertToChar(charCode);
                        if (c != null)
                        {
                            result.Append(c);
                        }
                    }
                }
                else if (m_Encoding is PdfCIDEncoding || m_Encoding is PdfUnicodeEncoding)
                {
                    for (int i = 0; i < customerdata.Length / 2; i++)
                    {
                        // Two bytes per code, big-endian; an odd last byte is ignored.
                        charCode = customerdata[2 * i] * 256 + customerdata[2 * i + 1];
                        result.Append(m_Encoding.ConvertToChar(charCode));
                    }
                }
                else
                {
                    for (int i = 0; i < customerdata.Length; i++)
                    {
                        // Fallback maps each byte to the character with the same numeric value.
                        result.Append((char)customerdata[i]);
                    }
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// Resolution runs in three stages: the Encoding entry (dictionary, name or absent), then
        /// an optional ToUnicode CMap layered on top, then a CIDSystemInfo override for one
        /// identity case. Each stage works on m_Encoding in place, so the result depends on the
        /// stages running in this order.
        /// </summary>
        private PdfEncoding getActiveEncoding(PdfCosDictionary fontDictionary, PdfEncodingCollection customEncodings)
        {
            // Cleared so no earlier encoding carries into the checks below.
            m_Encoding = null;
            // Stays true only for a WinAnsi name on a font with no embedded font file; such fonts
            // skip ToUnicode below.
            bool isUnicodePdfWinAnsiEncoding = false;
            // Remains empty when the Encoding entry is a dictionary or missing, so the identity
            // check near the end cannot match in those cases.
            string encodingName = "";
            if (fontDictionary[PdfNames.Encoding] != null)
            {
                PdfCosDictionary customEncoding = fontDictionary[PdfNames.Encoding] as PdfCosDictionary;
                if (customEncoding != null)
                {
                    // A dictionary means a base encoding plus a Differences array;
                    // ParseCustomEncoding sets m_Encoding to an editable copy of the base and
                    // applies the edits.
                    ParseCustomEncoding(customEncoding);
                }
                else
                {
                    PdfCosName cosEncodingName = fontDictionary[PdfNames.Encoding] as PdfCosName;
                    if (cosEncodingName == null)
                    {
                        // An Encoding value that is neither a dictionary nor a name is treated as
                        // WinAnsi.
                        cosEncodingName = PdfNames.WinAnsiEncoding;
                    }
                    encodingName = cosEncodingName.Value;
                    isUnicodePdfWinAnsiEncoding = encodingName == PdfNames.WinAnsiEncoding.Value;
                    if (isUnicodePdfWinAnsiEncoding)
                    {
                        // The WinAnsi flag is cleared when the font descriptor points at any
                        // embedded font program, so embedded fonts still honor ToUnicode; with no
                        // descriptor at all the flag stays true.
                        PdfCosDictionary fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
                        if (fontDescriptor != null)
                        {
                            PdfCosStream fontFile = fontDescriptor[PdfNames.FontFile] as PdfCosStream;
                            PdfCosStream fontFile2 = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;
                            PdfCosStream fontFile3 = fontDescriptor[PdfNames.FontFile3] as PdfCosStream;
                            // The ?? chain is null only when all three FontFile entries are
                            // missing or not streams.
                            isUnicodePdfWinAnsiEncoding = (fontFile ?? fontFile2 ?? fontFile3) == null;
                        }
                    }
                    // false asks for the shared instances, since this encoding is not edited
                    // unless ToUnicode later wraps it.
                    getPdfEncodingByName(cosEncodingName, false);
                    if (m_Encoding == null && customEncodings != null)
                    {
                        for (int i = 0; i < customEncodings.Count; i++)
                        {
                            // Exact, case-sensitive comparison against each entry's Name; the
                            // first match is taken.
                            if (encodingName == customEncodings[i].Name)
                            {
                                m_Encoding = customEncodings[i];
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                // Without an Encoding entry the font defaults to WinAnsi.
                getPdfEncodingByName(PdfNames.WinAnsiEncoding, false);
            }

            // Read before the branch because the identity check below also depends on whether a
            // ToUnicode stream exists.
            PdfCosStream toUnicode = fontDictionary[PdfNames.ToUnicode] as PdfCosStream;
            if (!isUnicodePdfWinAnsiEncoding)
            {
                // если есть таблица ToUnicode пытаемся ее прочитать
                if (toUnicode != null)
                {
                    // The current encoding is wrapped before parsing because ParseBfRange,
                    // ParseCidRange and ParseBfChar cast m_Encoding to PdfCustomEncoding, so this
                    // wrap must come first.
                    m_Encoding = new PdfCustomEncoding(m_Encoding);
                    parseToUnicode(toUnicode);
                }
            }
            // This is the same name that getPdfEncodingByName maps to IdentityH; only in that
            // case, and only without ToUnicode, can the first descendant font's CIDSystemInfo
            // replace the encoding.
            if (encodingName == PdfStrings.Get(25484))
            {
                if (toUnicode == null)
                {
                    PdfCosArray descendantFonts = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;
                    if (descendantFonts != null)
                    {
                        // Only the first descendant font is examined; the parameter is reused to
                        // point at it.
                        fontDictionary = descendantFonts[0] as PdfCosDictionary;
                        if (fontDictionary != null)
                        {
                            PdfCosDictionary cidSysInfo = fontDictionary[PdfNames.CIDSystemInfo] as PdfCosDictionary;
                            if (cidSysInfo != null)
                            {
                                string registry = cidSysInfo.GetKeyValueAsString(PdfNames.Registry, "");
                                string ordering = cidSysInfo.GetKeyValueAsString(PdfNames.Ordering, "");
                                // Registry and Ordering are joined with a hyphen and compared
                                // against two pairs; any other pair keeps the encoding chosen
                                // earlier.
                                string registryOrdering = registry + '-' + ordering;
                                if (registryOrdering == PdfStrings.Get(622706))
                                {
                                    m_Encoding = PdfAdobeJapan1Encoding.Instance;
                                }
                                else if (registryOrdering == PdfStrings.Get(622725))
                                {
                                    m_Encoding = PdfAdobeIdentityEncoding.Instance;
                                }
                            }
                        }
                    }
                }
            }
            return m_Encoding;
        }

        /// <summary>
        /// Maps an encoding name to an encoding object and stores it in m_Encoding; every name
        /// produces a result, with unknown ones falling back to WinAnsi. createCustom matters only
        /// for the WinAnsi, Standard and MacRoman branches, where it yields a fresh instance that
        /// ParseCustomEncoding may edit instead of the shared one.
        /// </summary>
        private void getPdfEncodingByName(PdfCosName encodingName, bool createCustom)
        {
            string name = encodingName.Value;
            if (name == PdfStrings.Get(622750) || name == PdfStrings.Get(622785) || name == PdfStrings.Get(70421))
            {
                m_Encoding = createCustom ? new PdfEditableWinAnsiEncoding() : PdfWinAnsiEncoding.Instance;
            }
            else if (name == PdfStrings.Get(459229))
            {
                m_Encoding = createCustom ? new PdfStandardEncoding() : PdfStandardEncoding.Instance;
            }
            else if (name == PdfStrings.Get(454676))
            {
                m_Encoding = createCustom ? new PdfMacRomanEncoding() : PdfMacRomanEncoding.Instance;
            }
            else if (name == PdfStrings.Get(619145) || name == PdfStrings.Get(68210) ||
                name == PdfStrings.Get(619116) || name == PdfStrings.Get(68181) ||
                name == PdfStrings.Get(619058) || name == PdfStrings.Get(68094) ||
                name == PdfStrings.Get(619294) || name == PdfStrings.Get(68123) ||
                name == PdfStrings.Get(68154) || name == PdfStrings.Get(619400))
            {
                // Every name in this group shares the horizontal Unicode encoding; the next group
                // shares the vertical one.
                m_Encoding = PdfUnicodeEncoding.Horizontal;
            }
            else if (name == PdfStrings.Get(619089) || name == PdfStrings.Get(622830) ||
                name == PdfStrings.Get(622859) || name == PdfStrings.Get(622888) ||
                name == PdfStrings.Get(619265) || name == PdfStrings.Get(622919) ||
                name == PdfStrings.Get(622954) || name == PdfStrings.Get(622985) ||
                name == PdfStrings.Get(623012))
            {
                m_Encoding = PdfUnicodeEncoding.Vertical;
            }
            else if (name == PdfStrings.Get(618981) || name == PdfStrings.Get(619006))
            {
                // Always a new object, whatever createCustom says.
                m_Encoding = new PdfSymbolEncoding();
            }
            else if (name == PdfStrings.Get(25484))
            {
                m_Encoding = PdfIdentityEncoding.IdentityH;
            }
            else if (name == PdfStrings.Get(459206))
            {
                m_Encoding = PdfIdentityEncoding.IdentityV;
            }
            else
            {
                // Unrecognized names are treated exactly like the WinAnsi branch above.
                m_Encoding = createCustom ? new PdfEditableWinAnsiEncoding() : PdfWinAnsiEncoding.Instance;
            }
        }

        /// <summary>
        /// Applies an Encoding dictionary: start from BaseEncoding (WinAnsi when absent) as an
        /// editable copy, then walk Differences. In that array a number sets the current code, and
        /// each following name assigns a character to that code and advances it, so [32 /space
        /// /exclam] maps codes 32 and 33.
        /// </summary>
        private void ParseCustomEncoding(PdfCosDictionary encoding)
        {
            PdfCosName basedEncoding = encoding[PdfNames.BaseEncoding] as PdfCosName;
            if (basedEncoding == null)
            {
                basedEncoding = PdfNames.WinAnsiEncoding;
            }

            // true so the Differences edits below change a private instance and not a shared one.
            getPdfEncodingByName(basedEncoding, true);

            PdfCosArray differences = encoding[PdfNames.Differences] as PdfCosArray;
            if (differences != null)
            {
                int currentCode = 0;
                for (int i = 0; i < differences.Length; i++)
                {
                    PdfCosName differenceItem = differences[i] as PdfCosName;
                    if (differenceItem != null)
                    {
                        char codePoint = '\0';
                        // Drops the first character of the name value before lookup.
                        string glyphName = differenceItem.Value.Substring(1);

                        if (glyphName.EndsWith(PdfStrings.Get(623041)))
                        {
                            // A name ending in that suffix loses its last three characters,
                            // leaving the shorter name for the lookup.
                            glyphName = glyphName.Remove(glyphName.Length - 3);
                        }
                        // The glyph list is tried first, so a listed name never reaches the uni/u
                        // parsing below.
                        if (PdfAdobeGlyphList.GlyphToUnicode.TryGetValue(glyphName, out codePoint))
                        {
                            m_Encoding.AddOrReplaceCharByte(currentCode, codePoint.ToString());
                        }
                        else if (glyphName.StartsWith("uni"))
                        {
                            glyphName = glyphName.Substring(3);
                            // The uni form is honored only with exactly four hex digits: uni0041
                            // gives 'A', while uni00410042 is ignored.
                            if (glyphName.Length == 4)
                            {
                                int code = 0;
                                if (int.TryParse(glyphName, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
                                {
                                    m_Encoding.AddOrReplaceCharByte(currentCode, ((char)code).ToString());
                                }
                            }
                        }
                        else if (glyphName.StartsWith("u"))
                        {
                            // The u form takes any number of hex digits, so u41 and u0041 both
                            // give 'A'.
                            glyphName = glyphName.Substring(1);
                            if (glyphName.Length > 0)
                            {
                                int code = 0;
                                if (int.TryParse(glyphName, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
                                {
                                    if (code <= 0xFFFF) // UTF16 кодовая точка в пределах Basic Multilingual Plane
                                    {
                                        // скипаем суррогаты кодовых точек если они случайно попали
                                        if (!(code >= 0xD800 && code <= 0xDFFF))
                                        {
                                            m_Encoding.AddOrReplaceCharByte(currentCode, ((char)code).ToString());
                                        }

                                    }
                                    else if (code <= 0x10FFFF)
                                    {
                                        // Above the BMP the code point becomes a surrogate pair:
                                        // u1F600 yields two UTF-16 chars.
                                        m_Encoding.AddOrReplaceCharByte(currentCode, char.ConvertFromUtf32(code));
                                    }
                                }
                            }
                        }
                        // Advances even when the name could not be resolved, so later names still
                        // land on the right codes.
                        currentCode++;
                    }
                    else
                    {
                        PdfCosNumber charIndex = differences[i] as PdfCosNumber;
                        if (charIndex != null)
                        {
                            // A number in the array restarts the counter; the cast truncates any
                            // fraction.
                            currentCode = (int)charIndex.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads a ToUnicode CMap stream token by token and feeds each complete mapping entry to
        /// ParseBfChar, ParseBfRange or ParseCidRange. Hex string tokens arrive as decoded bytes
        /// and are rewritten as uppercase hex text between angle brackets into insertDataHolder,
        /// which is what the three parsers read back. part_len counts the hex strings gathered for
        /// the current entry. Operator tokens switch the three section flags, and opening a section
        /// discards any half-built entry. Parsing stops at End, Error or a negative read length,
        /// and every mapping added so far is kept.
        /// </summary>
        private void parseToUnicode(PdfCosStream toUnicode)
        {
            // tokenHolder receives one token at a time; insertDataHolder accumulates the text of
            // the pending entry and grows through ensureCapacity.
            byte[] tokenHolder = new byte[16384];
            byte[] insertDataHolder = new byte[16384];
            int insertOffset = 0;

            // Lookup table for rewriting token bytes as hex digits, high nibble first, then low
            // nibble.
            byte[] hexDigits = new byte[] { (byte)'0', (byte)'1', (byte)'2', (byte)'3', (byte)'4', (byte)'5', (byte)'6', (byte)'7', (byte)'8', (byte)'9', (byte)'A', (byte)'B', (byte)'C', (byte)'D', (byte)'E', (byte)'F' };

            bool foundbfrange = false;
            bool foundCidRange = false;
            bool foundbfchar = false;

            PdfBlockStream toUnicodeStream = toUnicode.DecodedStream as PdfBlockStream;
            bool isend = false;
            int len = 0;
            int part_len = 0;
            PdfTokenType tokentype;
            PdfContentStreamReader rdr = new PdfContentStreamReader(toUnicodeStream);
            while (!isend)
            {
                len = rdr.Tokenizer.Read(tokenHolder, out tokentype);
                if (len < 0)
                {
                    // ошибка парсинга
                    return;
                }
                switch (tokentype)
                {
                    case PdfTokenType.End:
                    case PdfTokenType.Error:
                        isend = true;
                        break;
                    case PdfTokenType.ArrayOpen:
                        // An array in a range entry: its bracket and hex string tokens are
                        // appended after the two codes already buffered until the closing bracket
                        // arrives.
                        while (tokentype != PdfTokenType.ArrayClose && tokentype != PdfTokenType.End && tokentype != PdfTokenType.Error)
                        {
                            if (tokentype == PdfTokenType.ArrayOpen)
                            {
                                insertDataHolder = ensureCapacity(insertDataHolder, insertOffset + len);
                                Array.Copy(tokenHolder, 0, insertDataHolder, insertOffset, len);
                                insertOffset += len;
                            }
                            else if (tokentype == PdfTokenType.HexString)
                            {
                                // Each byte needs two digits, plus two angle brackets: 2 bytes
                                // become the 6 characters of <0041>.
                                insertDataHolder = ensureCapacity(insertDataHolder, insertOffset + 2 * len + 2);
                                insertDataHolder[insertOffset++] = (byte)'<';
                                for (int n = 0; n < len; n++)
                                {
                                    insertDataHolder[insertOffset++] = hexDigits[tokenHolder[n] / 16];
                                    insertDataHolder[insertOffset++] = hexDigits[tokenHolder[n] % 16];
                                }
                                insertDataHolder[insertOffset++] = (byte)'>';
                            }
                            len = rdr.Tokenizer.Read(tokenHolder, out tokentype);
                        }
                        // The closing bracket completes the entry, which is handed to ParseBfRange
                        // only inside a range section; the buffer is reset either way.
                        if (tokentype == PdfTokenType.ArrayClose)
                        {
                            insertDataHolder = ensureCapacity(insertDataHolder, insertOffset + len);
                            Array.Copy(tokenHolder, 0, insertDataHolder, insertOffset, len);
                            insertOffset += len;
                            if (foundbfrange)
                            {
                                ParseBfRange(insertDataHolder, insertOffset);
                            }
                            part_len = 0;
                            insertOffset = 0;
                        }
                        else
                        {
                            // An array cut off by End or Error ends the whole parse.
                            isend = true;
                        }
                        break;
                    case PdfTokenType.Number:
                        // A number ends a CID range entry. The two hex codes buffered earlier are
                        // still there, because the HexString case does not reset after two strings
                        // while a CID range section is open. The number's digits are appended for
                        // ParseCidRange to read as a decimal start value.
                        if (foundCidRange)
                        {
                            insertDataHolder = ensureCapacity(insertDataHolder, insertOffset + len);
                            Array.Copy(tokenHolder, 0, insertDataHolder, insertOffset, len);
                            insertOffset += len;
                            ParseCidRange(insertDataHolder, insertOffset);
                            part_len = 0;
                            insertOffset = 0;
                        }
                        break;
                    case PdfTokenType.HexString:
                        // Hex strings outside arrays are rewritten the same way, so token bytes
                        // 0x00 0x41 become <0041>.
                        insertDataHolder = ensureCapacity(insertDataHolder, insertOffset + 2 * len + 2);
                        insertDataHolder[insertOffset++] = (byte)'<';
                        for (int n = 0; n < len; n++)
                        {
                            insertDataHolder[insertOffset++] = hexDigits[tokenHolder[n] / 16];
                            insertDataHolder[insertOffset++] = hexDigits[tokenHolder[n] % 16];
                        }
                        insertDataHolder[insertOffset++] = (byte)'>';
                        part_len++;
                        // Two strings complete a char entry (code, then destination); outside all
                        // sections the pair is dropped so stray strings do not accumulate.
                        if (part_len == 2)
                        {
                            if (foundbfchar)
                            {
                                ParseBfChar(insertDataHolder, insertOffset);
                                part_len = 0;
                                insertOffset = 0;
                            }
                            else if (!(foundbfrange || foundCidRange))
                            {
                                part_len = 0;
                                insertOffset = 0;
                            }
                        }
                        // Three strings complete a range entry written as start, end and
                        // destination.
                        if (part_len == 3)
                        {
                            if (foundbfrange)
                            {
                                ParseBfRange(insertDataHolder, insertOffset);
                            }
                            else if (foundCidRange)
                            {
                                ParseCidRange(insertDataHolder, insertOffset);
                            }
                            part_len = 0;
                            insertOffset = 0;
                        }
                        break;
                    case PdfTokenType.Operator:
                        // Operator bytes are turned into a string with WinAnsi only to compare
                        // them against the six section keywords.
                        string token = PdfWinAnsiEncoding.Instance.GetString(tokenHolder, 0, len);
                        // Section openers set their flag and clear the buffer; the matching
                        // closers only clear the flag.
                        if (token == PdfStrings.Get(623048))
                        {
                            foundbfchar = true;
                            part_len = 0;
                            insertOffset = 0;
                        }
                        if (token == PdfStrings.Get(623071))
                        {
                            foundbfrange = true;
                            part_len = 0;
                            insertOffset = 0;
                        }
                        if (token == PdfStrings.Get(618778))
                        {
                            foundCidRange = true;
                            part_len = 0;
                            insertOffset = 0;
                        }
                        if (token == PdfStrings.Get(623096))
                        {
                            foundbfchar = false;
                        }
                        if (token == PdfStrings.Get(623115))
                        {
                            foundbfrange = false;
                        }
                        if (token == PdfStrings.Get(618826))
                        {
                            foundCidRange = false;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Grows buffer to at least required, or to double its size when that is larger, and
        /// returns the possibly new array, which callers must store back: a 16384-byte buffer asked
        /// to hold 16400 grows to 32768.
        /// </summary>
        private static byte[] ensureCapacity(byte[] buffer, int required)
        {
            if (required > buffer.Length)
            {
                Array.Resize(ref buffer, Math.Max(required, buffer.Length * 2));
            }
            return buffer;
        }

        /// <summary>
        /// Parses one range entry from the hex text built by parseToUnicode. The first two hex
        /// strings give the start and end codes in b, and e[0] holds the start code's byte count
        /// (digits / 2). After them every four hex digits form one UTF-16 unit of a destination
        /// string, and square brackets allow a list of destinations.
        /// </summary>
        private void ParseBfRange(byte[] data, int count)
        {
            int[] b = new int[2];
            int[] e = new int[2];

            int idx = 0;

            List<List<char>> strings = new List<List<char>>();
            List<char> v = new List<char>();

            int val = 0;
            int len = 0;
            bool IsReading = false;
            bool details = false;

            for (int i = 0; i < count; i++)
            {
                if (data[i] == 0x3c)
                {
                    IsReading = true;
                }
                else if (data[i] == 0x3e)
                {
                    // A closing angle bracket ends either a code (until two codes are seen) or a
                    // destination string, whose leftover digits under four are flushed as a final
                    // unit.
                    IsReading = false;
                    if (details)
                    {
                        if (len > 0)
                        {
                            v.Add((char)val);
                            val = 0;
                            len = 0;
                        }
                        strings.Add(v);
                        v = new List<char>();
                    }
                    else
                    {
                        // Byte count is hex digits over two: <0041> has 4 digits, so the code is 2
                        // bytes long.
                        e[idx] = len / 2;
                        b[idx++] = val;
                        if (idx >= 2)
                        {
                            details = true;
                        }
                    }
                    val = 0;
                    len = 0;
                }
                else if (data[i] == 0x5b)
                {
                    // An opening square bracket starts the destination list, and the closing one
                    // ends it.
                    details = true;
                }
                else if (data[i] == 0x5d)
                {
                    details = false;
                }
                else if (IsReading)
                {
                    val = (val << 4) + PdfHexHelper.GetHexValue(data[i]);
                    len++;
                    if (len == 4 && details)
                    {
                        v.Add((char)val);
                        val = 0;
                        len = 0;
                    }
                }
            }
            // Codes are clamped to 0..0xFFFF before mapping.
            int first = Math.Max(b[0], 0);
            int last = Math.Min(b[1], 0xFFFF);
            // A single destination is the start of a sequence whose last UTF-16 unit is bumped by
            // one per code. So <0041><0043><0061> maps 0x41, 0x42, 0x43 to a, b, c, and a
            // destination <00660066> would give ff, fg, fh.
            if (strings.Count == 1)
            {
                List<char> us = strings[0];
                if (us.Count > 0)
                {
                    int uch = us[us.Count - 1];
                    // If the start was clamped up to 0, the destination is advanced by the same
                    // number of codes so each code keeps its intended character.
                    if (first > b[0])
                    {
                        uch += first - b[0];
                        us[us.Count - 1] = (char)uch;
                    }
                    for (int i = first; i <= last; i++)
                    {
                        string str = new string(us.ToArray());
                        m_Encoding.AddOrReplaceCharByte(i, str);
                        (m_Encoding as PdfCustomEncoding).AddCharCode(i, e[0]);
                        uch++;
                        us[us.Count - 1] = (char)uch;
                    }
                }
            }
            else
            {
                // With a destination list each code takes the entry at its offset from the start;
                // codes beyond the end of the list stay unmapped.
                for (int i = first; i <= last; i++)
                {
                    int it = i - b[0];
                    if (it < strings.Count)
                    {
                        string str = new string(strings[it].ToArray());
                        m_Encoding.AddOrReplaceCharByte(i, str);
                        (m_Encoding as PdfCustomEncoding).AddCharCode(i, e[0]);
                    }
                }
            }
        }

        /// <summary>
        /// Parses one CID range entry: two hex codes for start and end, then a decimal number
        /// outside the angle brackets. Each code in the range maps to the single character whose
        /// value is that number plus the code's offset, so &lt;0020&gt;&lt;0022&gt; 5 maps 0x20,
        /// 0x21, 0x22 to characters 5, 6, 7.
        /// </summary>
        private void ParseCidRange(byte[] data, int count)
        {
            int[] b = new int[2];
            int[] e = new int[2];

            int idx = 0;

            List<List<char>> strings = new List<List<char>>();
            List<char> v = new List<char>();

            int val = 0;
            int len = 0;
            bool IsReading = false;
            bool details = false;

            for (int i = 0; i < count; i++)
            {
                if (data[i] == 0x3c)
                {
                    IsReading = true;
                }
                else if (data[i] == 0x3e)
                {
                    IsReading = false;
                    if (details)
                    {
                        if (len > 0)
                        {
                            v.Add((char)val);
                            val = 0;
                            len = 0;
                        }
                        strings.Add(v);
                        v = new List<char>();
                    }
                    else
                    {
                        e[idx] = len / 2;
                        b[idx++] = val;
                        if (idx >= 2)
                        {
                            details = true;
                        }
                    }
                    // val is cleared after each hex string, so only the digits that follow the
                    // last one become the decimal start value.
                    val = 0;
                    len = 0;
                }
                else if (IsReading)
                {
                    val = (val << 4) + PdfHexHelper.GetHexValue(data[i]);
                    len++;
                    if (len == 4 && details)
                    {
                        v.Add((char)val);
                        val = 0;
                        len = 0;
                    }
                }
                else
                {
                    // Bytes outside angle brackets are read as decimal digits.
                    val = val * 10 + (data[i] - '0');
                }
            }

            int first = Math.Max(b[0], 0);
            int last = Math.Min(b[1], 0xFFFF);
            for (int i = first; i <= last; i++)
            {
                string str = ((char)(val + i - b[0])).ToString();
                m_Encoding.AddOrReplaceCharByte(i, str);
                (m_Encoding as PdfCustomEncoding).AddCharCode(i, e[0]);
            }
        }
        /// <summary>
        /// Parses one char entry: a source code, then a destination string. For example,
        /// &lt;0041&gt;&lt;0061&gt; maps code 0x41 to "a" and records a 2-byte code length. The
        /// destination is read in groups of four hex digits, so &lt;00660069&gt; yields the
        /// two-character string "fi".
        /// </summary>
        private void ParseBfChar(byte[] data, int count)
        {
            int[] e = new int[1];
            int[] b = new int[1];

            int idx = 0;

            List<List<char>> strings = new List<List<char>>();
            List<char> v = new List<char>();

            int val = 0;
            int len = 0;
            bool IsReading = false;
            bool details = false;

            for (int i = 0; i < count; i++)
            {
                if (data[i] == 0x3c)
                {
                    IsReading = true;
                }
                else if (data[i] == 0x3e)
                {
                    IsReading = false;
                    if (details)
                    {
                        strings.Add(v);
                        v = new List<char>();
                    }
                    else
                    {
                        e[idx] = len / 2;
                        b[idx++] = val;
                        // One code completes the header, so everything after it is destination.
                        if (idx >= 1)
                        {
                            details = true;
                        }
                    }
                    val = 0;
                    len = 0;
                }
                else if (IsReading)
                {
                    val = (val << 4) + PdfHexHelper.GetHexValue(data[i]);
                    len++;
                    if (len == 4 && details)
                    {
                        v.Add((char)val);
                        val = 0;
                        len = 0;
                    }
                }
            }

            // The mapping is added only when exactly one destination string was read.
            if (strings.Count == 1)
            {
                string str = new string(strings[0].ToArray());
                m_Encoding.AddOrReplaceCharByte(b[0], str);
                (m_Encoding as PdfCustomEncoding).AddCharCode(b[0], e[0]);
            }
        }
    }
}
