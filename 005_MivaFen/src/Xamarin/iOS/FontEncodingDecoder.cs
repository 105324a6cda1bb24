/*
 * Turns the raw bytes of a PDF text string into codes and Unicode text for one font. The
 * constructor picks a PdfEncoding from the font dictionary once, through GetEncoding, and GetCodes
 * and GetString then both branch on its runtime type. Encodings can be a builtin one adjusted by a
 * Differences array, a shared CID or Type0 encoding, or a PdfToUnicodeEncoding that SetUnicodeMap
 * fills by parsing the font's ToUnicode CMap stream. The parsing helpers SetUnicodeChar,
 * SetUnicodeRange and SetCidRange all write into that single _encoding field, so they only work
 * after it has been wrapped as PdfToUnicodeEncoding.
 */
using System;
using System.Collections.Generic;
using System.Text;

#region Using directives


using System.Globalization;

using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;

#endregion

namespace MivaFen.Xamarin.iOS
{
    /// <summary>
    /// Decodes text bytes for a single font; one instance is built per font dictionary and keeps
    /// the chosen encoding for its whole life.
    /// </summary>
    internal class FontEncodingDecoder
    {
        /// <summary>
        /// Active encoding; GetEncoding and its helpers replace and mutate it while the constructor
        /// runs, and the decoding methods only read it afterwards.
        /// </summary>
        PdfEncoding _encoding;

        /// <summary>
        /// GetEncoding already stores its result in _encoding, so this assignment writes back the
        /// same object it returns.
        /// </summary>
        internal FontEncodingDecoder(PdfCosDictionary fontDict, PdfEncodingCollection encodings)
        {
            _encoding = GetEncoding(fontDict, encodings);
        }

        internal PdfEncoding Encoding
        {
            get { return _encoding; }
        }

        /// <summary>
        /// Splits bytes into glyphs carrying code, code length and text, following the same
        /// per-encoding rules as GetString so both stay aligned for the same input.
        /// </summary>
        internal List<PdfTextGlyph> GetCodes(byte[] bytes)
        {
            List<PdfTextGlyph> codes = new List<PdfTextGlyph>();

            // Symbol encodings map every single byte to its own code, so the output has one glyph
            // per input byte.
            if (_encoding is PdfSymbolEncoding)
            {
                for (int i = 0; i < bytes.Length; i++)
                {
                    PdfTextGlyph c = new PdfTextGlyph();
                    c.Code = bytes[i];
                    c.Text = new string(_encoding.GetChars((int)bytes[i]));

                    codes.Add(c);
                }
            }
            else if (_encoding is PdfMultiByteEncoding)
            {
                // Multi-byte encodings do their own splitting and build the glyphs themselves.
                PdfMultiByteEncoding encoding = _encoding as PdfMultiByteEncoding;

                codes.AddRange(encoding.GetCodes(bytes));
            }
            else if (_encoding is PdfToUnicodeEncoding)
            {
                // ToUnicode codes can be one or two bytes long, so each position is tested both
                // ways and a two-byte match is preferred over a one-byte match.
                PdfToUnicodeEncoding encoding = _encoding as PdfToUnicodeEncoding;

                for (int i = 0; i < bytes.Length; i++)
                {
                    PdfTextGlyph code = new PdfTextGlyph();

                    // If the byte is not a one-byte code and no two-byte code matches either, Code
                    // keeps whatever a new PdfTextGlyph starts with.
                    if (encoding.IsOneBytesCode((int)bytes[i]))
                    {
                        code.Code = (int)bytes[i];
                    }

                    if (i < bytes.Length - 1)
                    {
                        // Big-endian pair value; for bytes 0x01 0x02 this is 1 * 256 + 2 = 258,
                        // and if 258 is a known two-byte code both bytes are consumed by skipping
                        // i forward.
                        int tmp = (int)bytes[i] * 256 + bytes[i + 1];

                        if (encoding.IsTwoBytesCode(tmp))
                        {
                            i++;
                            code.Code = tmp;
                            code.CodeLength = 2;
                        }
                    }

                    // Lookup uses whichever code won above; a null result leaves Text unset rather
                    // than failing.
                    char[] chars = _encoding.GetChars((int)code.Code);

                    if (chars != null)
                    {
                        code.Text = new string(chars);
                    }

                    codes.Add(code);
                }
            }
            else if (_encoding is PdfCMapEncoding || _encoding is PdfType0Encoding)
            {
                // Fixed two-byte codes: an odd trailing byte is ignored, so bytes 0x00 0x41 0x01
                // give a single glyph with code 0x0041 = 65.
                for (int i = 0; i < bytes.Length / 2; i++)
                {
                    PdfTextGlyph code = new PdfTextGlyph();
                    code.CodeLength = 2;

                    code.Code = (int)bytes[2 * i] * 256 + bytes[2 * i + 1];
                    code.Text = new string(_encoding.GetChars((int)code.Code));

                    codes.Add(code);
                }
            }
            else
            {
                // Fallback with no mapping table: each byte becomes the char with the same numeric
                // value, from U+0000 to U+00FF.
                for (int i = 0; i < bytes.Length; i++)
                {
                    PdfTextGlyph c = new PdfTextGlyph();
                    c.Code = bytes[i];
                    c.Text = ((char)bytes[i]).ToString();
                    codes.Add(c);
                }
            }

            return codes;
        }

        /// <summary>
        /// Returns only the decoded text, using the same branch order and code-splitting rules as
        /// GetCodes.
        /// </summary>
        internal string GetString(byte[] bytes)
        {
            StringBuilder s = new StringBuilder();

            // One character lookup per byte; GetChars output is appended as is.
            if (_encoding is PdfSymbolEncoding)
            {
                for (int i = 0; i < bytes.Length; i++)
                {
                    s.Append(_encoding.GetChars((int)bytes[i]));
                }
            }
            else if (_encoding is PdfMultiByteEncoding)
            {
                // The multi-byte encoding decodes the whole array by itself.
                PdfMultiByteEncoding encoding = _encoding as PdfMultiByteEncoding;

                s.Append(encoding.GetString(bytes));
            }
            else
            {
                int code = 0;

                // Same greedy rule as in GetCodes: a matching two-byte code beats a one-byte code
                // at the same position.
                if (_encoding is PdfToUnicodeEncoding)
                {
                    PdfToUnicodeEncoding encoding = _encoding as PdfToUnicodeEncoding;

                    for (int i = 0; i < bytes.Length; i++)
                    {
                        // Reset per position so a byte that is neither a one-byte nor the start of
                        // a two-byte code is looked up as code 0.
                        code = 0;

                        if (encoding.IsOneBytesCode((int)bytes[i]))
                        {
                            code = (int)bytes[i];
                        }

                        // The pair check only runs when a following byte exists, so the last byte
                        // can only ever be a one-byte code.
                        if (i < bytes.Length - 1)
                        {
                            int tmp = (int)bytes[i] * 256 + bytes[i + 1];

                            if (encoding.IsTwoBytesCode(tmp))
                            {
                                i++;
                                code = tmp;
                            }
                        }

                        // Unmapped codes yield null and add nothing to the result.
                        char[] chars = _encoding.GetChars(code);

                        if (chars != null)
                        {
                            s.Append(chars);
                        }
                    }
                }
                else if (_encoding is PdfCMapEncoding || _encoding is PdfType0Encoding)
                {
                    // Two bytes per code, high byte first; a trailing odd byte is dropped, as in
                    // GetCodes.
                    for (int i = 0; i < bytes.Length / 2; i++)
                    {
                        code = (int)bytes[2 * i] * 256 + bytes[2 * i + 1];

                        s.Append(_encoding.GetChars(code));
                    }
                }
                else
                {
                    // Each byte is appended as the char with the same value.
                    for (int i = 0; i < bytes.Length; i++)
                    {
                        s.Append((char)bytes[i]);
                    }
                }
            }

            return s.ToString();
        }

        /// <summary>
        /// Chooses the encoding in stages: the Encoding entry (dictionary with Differences, or a
        /// name), then an optional ToUnicode override, then a CID system lookup for descendant
        /// fonts. Every stage writes _encoding, and the value left at the end is returned.
        /// </summary>
        PdfEncoding GetEncoding(PdfCosDictionary fontDict, PdfEncodingCollection encodings)
        {
            // Cleared first because the helpers below signal their choice only by assigning this
            // field.
            _encoding = null;

            bool standardEncoding = false;
            // Stays empty when the Encoding entry is a dictionary or missing, so the
            // descendant-font check further down can only fire for a named encoding.
            string encodingName = "";

            if (fontDict[PdfNames.Encoding] != null)
            {
                // A dictionary means a base encoding plus a Differences array, both handled by
                // GetBaseEncoding.
                PdfCosDictionary encoding = fontDict[PdfNames.Encoding] as PdfCosDictionary;

                if (encoding != null)
                {
                    // custom encodings
                    GetBaseEncoding(encoding);
                }
                else
                {
                    PdfCosName encodingType = fontDict[PdfNames.Encoding] as PdfCosName;

                    // An Encoding entry that is neither a dictionary nor a name is treated as the
                    // WinAnsi name.
                    if (encodingType == null)
                    {
                        encodingType = PdfNames.WinAnsiEncoding;
                    }

                    encodingName = encodingType.Value;

                    // Only the WinAnsi name can be flagged as standard; when it stays true, the
                    // ToUnicode stream is ignored below.
                    standardEncoding = encodingName == PdfNames.WinAnsiEncoding.Value;

                    if (standardEncoding)
                    {
                        // standard encoding is kept only when the font is not embedded
                        PdfCosDictionary fontDescriptor = fontDict[PdfNames.FontDescriptor] as PdfCosDictionary;

                        // With no font descriptor the flag stays true; with one, it depends on the
                        // font file entries.
                        if (fontDescriptor != null)
                        {
                            PdfCosStream fontFile = fontDescriptor[PdfNames.FontFile] as PdfCosStream;
                            PdfCosStream fontFile2 = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;
                            PdfCosStream fontFile3 = fontDescriptor[PdfNames.FontFile3] as PdfCosStream;

                            // Any embedded font program (FontFile, FontFile2 or FontFile3) clears
                            // the flag, so ToUnicode is then honoured.
                            standardEncoding = fontFile == null && fontFile2 == null && fontFile3 == null;
                        }
                    }

                    // false asks for the shared instance where one exists, because no Differences
                    // will be written into it.
                    GetBuiltinEncoding(encodingType, false);

                    if (_encoding == null && encodings != null)
                    {
                        for (int i = 0; i < encodings.Count; i++)
                        {
                            if (encodingName == encodings[i].Name)
                            {
                                _encoding = encodings[i];
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                GetBuiltinEncoding(PdfNames.WinAnsiEncoding, false);
            }

            // default encoding is chosen; if there is unicode map, use it to create new unicode encoding and set
            // it as active encoding
            PdfCosStream unicodeMap = fontDict[PdfNames.ToUnicode] as PdfCosStream;

            // Wraps whatever was chosen so far, keeping it as the base of the new
            // PdfToUnicodeEncoding. This must come before SetUnicodeMap, because the range helpers
            // cast _encoding to PdfToUnicodeEncoding.
            if (!standardEncoding && unicodeMap != null)
            {
                _encoding = new PdfToUnicodeEncoding(_encoding);
                SetUnicodeMap(unicodeMap);
            }

            // Compares with the same resource string that GetBuiltinEncoding maps to
            // PdfIdentityEncoding.Default, and only runs when no ToUnicode stream was found.
            if (encodingName == StringResources.GetString(25484) && unicodeMap == null)
            {
                PdfCosArray cidFonts = fontDict[PdfNames.DescendantFonts] as PdfCosArray;

                if (cidFonts != null)
                {
                    // Only the first descendant font is examined; if it is not a dictionary, the
                    // encoding chosen earlier stays.
                    fontDict = cidFonts[0] as PdfCosDictionary;

                    if (fontDict != null)
                    {
                        PdfCosDictionary ros = fontDict[PdfNames.CIDSystemInfo] as PdfCosDictionary;

                        if (ros != null)
                        {
                            // Missing Registry or Ordering entries read as empty strings, so the
                            // joined value then matches neither known string.
                            string registry = ros.GetKeyValueAsString(PdfNames.Registry, "");
                            string order = ros.GetKeyValueAsString(PdfNames.Ordering, "");

                            // Registry and ordering joined with a separator resource string, then
                            // matched against two fixed values that select one of the two shared
                            // CID encodings.
                            string ros1 = registry + StringResources.GetString(31031) + order;

                            if (ros1 == StringResources.GetString(622706))
                            {
                                _encoding = PdfCidEncoding.Global;
                            }
                            else if (ros1 == StringResources.GetString(622725))
                            {
                                _encoding = PdfAlternateCidEncoding.Global;
                            }
                        }
                    }
                }
            }

            return _encoding;
        }

        /// <summary>
        /// Maps an encoding name to a PdfEncoding by comparing it with resource strings. When
        /// differences is true, the Latin-style branches return a fresh instance, so later
        /// SetGlyphIndex calls change that object and not the Global one returned otherwise.
        /// </summary>
        void GetBuiltinEncoding(PdfCosName standardEncodingName, bool differences)
        {
            string encodingName = standardEncodingName.Value;

            // Several names resolve to WinAnsi; the fallback at the end also resolves to it.
            if (IsAnyOf(encodingName, 622750, 622785, 70421))
            {
                _encoding = differences ? new PdfAnsiEncoding() : PdfWinAnsiEncoding.Global;
            }
            else if (IsAnyOf(encodingName, 459229))
            {
                _encoding = differences ? new PdfMacRomanEncoding() : PdfMacRomanEncoding.Global;
            }
            else if (IsAnyOf(encodingName, 454676))
            {
                _encoding = differences ? new PdfStandardEncoding() : PdfStandardEncoding.Global;
            }
            else if (IsAnyOf(encodingName, 619145, 68210, 619116, 68181, 619058, 68094, 619294, 68123, 68154, 619400))
            {
                // Horizontal and vertical Type0 encodings are shared objects, and the differences
                // flag plays no part here or in the branches below.
                _encoding = PdfType0Encoding.Horizontal;
            }
            else if (IsAnyOf(encodingName, 619089, 622830, 622859, 622888, 619265, 622919, 622954, 622985, 623012))
            {
                _encoding = PdfType0Encoding.Vertical;
            }
            else if (IsAnyOf(encodingName, 618981, 619006))
            {
                // A new object is created on every call here, whatever the differences flag says.
                _encoding = new PdfFontSpecificEncoding();
            }
            else if (IsAnyOf(encodingName, 25484))
            {
                _encoding = PdfIdentityEncoding.Default;
            }
            else if (IsAnyOf(encodingName, 459206))
            {
                _encoding = PdfIdentityEncoding.Alternate;
            }
            else
            {
                // Any name that is not recognised falls back to WinAnsi, so _encoding is never
                // null after this method returns.
                _encoding = differences ? new PdfAnsiEncoding() : PdfWinAnsiEncoding.Global;
            }
        }

        /// <summary>
        /// Returns true when value equals the resource string for any listed id; an empty id list
        /// returns false.
        /// </summary>
        static bool IsAnyOf(string value, params int[] stringIds)
        {
            for (int i = 0; i < stringIds.Length; i++)
            {
                if (value == StringResources.GetString(stringIds[i]))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Builds the encoding for an Encoding dictionary: it starts from BaseEncoding, WinAnsi if
        /// absent, then applies Differences. Differences is a mixed array where a number sets the
        /// current code and each following name fills that code and moves on to the next.
        /// </summary>
        void GetBaseEncoding(PdfCosDictionary fontEncoding)
        {
            //  builtin encoding
            PdfCosName standardEncodingName = fontEncoding[PdfNames.BaseEncoding] as PdfCosName;

            if (standardEncodingName == null)
            {
                standardEncodingName = PdfNames.WinAnsiEncoding;
            }

            // true requests a private instance, because the Differences entries below call
            // SetGlyphIndex on it.
            GetBuiltinEncoding(standardEncodingName, true);

            PdfCosArray diffsArray = fontEncoding[PdfNames.Differences] as PdfCosArray;

            if (diffsArray != null)
            {
                // Current code position; it stays 0 until the first number in the array, so names
                // placed before any number fill codes 0, 1, 2 and so on.
                int encodingIndex = 0;

                for (int i = 0; i < diffsArray.Length; i++)
                {
                    // For example [32 /a /b 65 /c] assigns codes 32 and 33, then jumps to 65.
                    PdfCosName characterName = diffsArray[i] as PdfCosName;

                    if (characterName != null)
                    {
                        // get character string by name and set index
                        //  remove / at the beginning
                        string charName = characterName.Value.Substring(1);

                        // A name ending in this resource suffix has its last three characters
                        // stripped before lookup.
                        if (charName.EndsWith(StringResources.GetString(623041)))
                        {
                            charName = charName.Remove(charName.Length - 3);
                        }

                        char ch;

                        // The glyph-list lookup comes first; the two prefix forms below are only
                        // tried for names it does not know.
                        if (PdfAdobeGlyphList.Instance.TryGetValue(charName, out ch))
                        {
                            _encoding.SetGlyphIndex(encodingIndex, ch.ToString());
                        }
                        else if (charName.StartsWith(StringResources.GetString(519966)))
                        {
                            // Drops a three-character prefix; only exactly four hex digits are
                            // then accepted, e.g. a remainder of 20AC sets the code to U+20AC.
                            charName = charName.Substring(3);

                            if (charName.Length == 4)
                            {
                                int unicodeValue;

                                if (int.TryParse(charName, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out unicodeValue))
                                {
                                    _encoding.SetGlyphIndex(encodingIndex, ((char)unicodeValue).ToString());
                                }
                            }
                        }
                        else if (charName.StartsWith(StringResources.GetString(127740)))
                        {
                            // This prefix form drops one character and accepts hex digits of any
                            // length.
                            charName = charName.Substring(1);

                            if (charName.Length > 0)
                            {
                                int unicodeValue;

                                if (int.TryParse(charName, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out unicodeValue))
                                {
                                    if (unicodeValue <= 0xFFFF)
                                    {
                                        // Values in the surrogate range 0xD800 to 0xDFFF are
                                        // skipped, since a lone surrogate is not a valid character
                                        // on its own.
                                        if (unicodeValue < 0xD800 || unicodeValue > 0xDFFF)
                                        {
                                            _encoding.SetGlyphIndex(encodingIndex, ((char)unicodeValue).ToString());
                                        }
                                    }
                                    else if (unicodeValue <= 0x10FFFF)
                                    {
                                        // Values above 0xFFFF become a two-char surrogate pair;
                                        // values above 0x10FFFF are ignored.
                                        _encoding.SetGlyphIndex(encodingIndex, char.ConvertFromUtf32(unicodeValue));
                                    }
                                }
                            }
                        }

                        // Advances even when the name could not be resolved, so the following
                        // names keep their intended codes.
                        encodingIndex++;
                    }
                    else
                    {
                        PdfCosNumber code = diffsArray[i] as PdfCosNumber;

                        if (code != null)
                        {
                            // The number replaces the position and does not consume a code itself.
                            encodingIndex = (int)code.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Parses a decoded ToUnicode CMap stream token by token. Hex strings and array or number
        /// tokens are gathered into hexBuffer as text, and once a complete entry is present it is
        /// handed to SetUnicodeChar, SetUnicodeRange or SetCidRange, depending on which section
        /// keyword is active.
        /// </summary>
        void SetUnicodeMap(PdfCosStream unicodeMap)
        {
            // buffers
            byte[] buffer = new byte[16 * 1024];
            // Collects one CMap entry as text: hex strings delimited and digit-encoded, plus raw
            // array and number token bytes. It is capped at 16 * 1024 = 16384 bytes.
            byte[] hexBuffer = new byte[16 * 1024];

            // count of bytes in hex buffer
            int hexCount = 0;

            // constant hex array
            byte[] hex = new byte[] { 0x30, 0x31, 0x32, 0x33, 0x34, 0x35, 0x36, 0x37, 0x38, 0x39, 0x41, 0x42, 0x43, 0x44, 0x45, 0x46 };

            // Section flags set and cleared by the begin and end keywords below; they decide how a
            // group of hex strings is interpreted.
            bool beginbfrangeFound = false;
            bool begincidrangeFound = false;
            bool beginbfcharFound = false;

            // Reads the decoded form of the stream, so any stream filters are already undone.
            PdfBlockStream decodedUnicodeMapStream = unicodeMap.DecodedStream as PdfBlockStream;

            bool end = false;
            int count = 0;
            // Number of hex strings gathered for the current entry: two form a bfchar pair, three
            // a range.
            int hexIndex = 0;

            CMapTokenType tokenType;

            PdfCosStreamReader reader = new PdfCosStreamReader(decodedUnicodeMapStream);

            // Stops on a negative count from the lexer, or on an End or Invalid token.
            while (!end)
            {
                // read token
                count = reader.Lexer.ReadToken(buffer, out tokenType);

                // stream is ended
                if (count < 0)
                {
                    return;
                }

                // Other token types fall through without changing any state.
                switch (tokenType)
                {
                    case CMapTokenType.End:
                    case CMapTokenType.Invalid:
                        {
                            end = true;
                            break;
                        }

                    // A bfrange destination can be an array: the loop copies the array-start token
                    // and every hex string inside up to the closing token, while earlier source
                    // hex strings stay in hexBuffer in front of it.
                    case CMapTokenType.ArrayStart:
                        {
                            bool overflow = false;

                            // collect the array content up to the closing bracket
                            do
                            {
                                if (overflow)
                                {
                                }
                                else if (tokenType == CMapTokenType.ArrayStart)
                                {
                                    // Once anything fails to fit, overflow stays set and the
                                    // remaining tokens are only read through to the end of the
                                    // array.
                                    if (count >= 0 && hexCount + count <= hexBuffer.Length)
                                    {
                                        Array.Copy(buffer, 0, hexBuffer, hexCount, count);
                                        hexCount += count;
                                    }
                                    else
                                    {
                                        overflow = true;
                                    }
                                }
                                else if (tokenType == CMapTokenType.HexString)
                                {
                                    if (!AppendHexString(hexBuffer, ref hexCount, buffer, count, hex))
                                    {
                                        overflow = true;
                                    }
                                }

                                // Reads the next token here so the loop condition sees it; the
                                // closing token ends up in buffer when the loop exits.
                                count = reader.Lexer.ReadToken(buffer, out tokenType);
                            }
                            while (tokenType != CMapTokenType.ArrayEnd && tokenType != CMapTokenType.End && tokenType != CMapTokenType.Invalid);

                            // Reaching End or Invalid inside an array stops the whole parse.
                            if (tokenType == CMapTokenType.ArrayEnd)
                            {
                                // The closing token's bytes are appended so SetUnicodeRange sees
                                // both array delimiters; the entry is only applied inside a
                                // bfrange section and when nothing overflowed.
                                if (!overflow && count >= 0 && hexCount + count <= hexBuffer.Length)
                                {
                                    Array.Copy(buffer, 0, hexBuffer, hexCount, count);
                                    hexCount += count;

                                    if (beginbfrangeFound)
                                    {
                                        SetUnicodeRange(hexBuffer, hexCount);
                                    }
                                }

                                // Reset after every array, applied or not, so the next entry
                                // starts empty.
                                hexIndex = 0;
                                hexCount = 0;
                            }
                            else
                            {
                                end = true;
                            }

                            break;
                        }

                    case CMapTokenType.Number:
                        {
                            // Inside a cidrange section the destination is a decimal number
                            // following two hex strings; its raw digits are appended and the entry
                            // is applied at once.
                            if (begincidrangeFound)
                            {
                                if (count >= 0 && hexCount + count <= hexBuffer.Length)
                                {
                                    for (int i = 0; i < count; i++)
                                    {
                                        hexBuffer[hexCount++] = buffer[i];
                                    }

                                    // SetCidRange reads bytes outside hex strings as decimal
                                    // digits, which is why the number is copied verbatim.
                                    SetCidRange(hexBuffer, hexCount);
                                }

                                hexIndex = 0;
                                hexCount = 0;
                            }

                            break;
                        }

                    case CMapTokenType.HexString:
                        {
                            // If the string does not fit, the partly gathered entry is dropped and
                            // collection starts over.
                            if (!AppendHexString(hexBuffer, ref hexCount, buffer, count, hex))
                            {
                                hexIndex = 0;
                                hexCount = 0;
                                break;
                            }

                            // increment hex index; 
                            // if hex index is 2, new pair of hex strings is detected: <src> <dst>
                            hexIndex++;

                            // At two strings a bfchar pair is complete. Inside range sections the
                            // strings are kept and the third one, a number or an array, completes
                            // the entry.
                            if (hexIndex == 2)
                            {
                                if (beginbfcharFound)
                                {
                                    SetUnicodeChar(hexBuffer, hexCount);

                                    hexIndex = 0;
                                    hexCount = 0;
                                }
                                else if (!(beginbfrangeFound | begincidrangeFound))
                                {
                                    // outside of token group, reset index
                                    hexIndex = 0;
                                    hexCount = 0;
                                }
                            }

                            // when index is 3, 3 hex strings detected: first cid in range,
                            // last cid in range and unicode is mapped to first cid
                            if (hexIndex == 3)
                            {
                                // Three hex strings form source start, source end and destination.
                                if (beginbfrangeFound)
                                {
                                    SetUnicodeRange(hexBuffer, hexCount);
                                }
                                else if (begincidrangeFound)
                                {
                                    // In a cidrange section three hex strings are also passed on;
                                    // SetCidRange then ignores the third.
                                    SetCidRange(hexBuffer, hexCount);
                                }

                                // reset index
                                hexIndex = 0;
                                hexCount = 0;
                            }

                            break;
                        }

                    case CMapTokenType.Keyword:
                        {
                            // Keyword bytes are turned into a string through WinAnsi before being
                            // compared with the section keyword resource strings.
                            string keyword = PdfWinAnsiEncoding.Global.GetString(buffer, 0, count);

                            // Each begin keyword also clears any partly gathered entry. The end
                            // keywords below only clear the flag.
                            if (keyword == StringResources.GetString(623048))
                            {
                                beginbfcharFound = true;
                                hexIndex = 0;
                                hexCount = 0;
                            }

                            if (keyword == StringResources.GetString(623071))
                            {
                                beginbfrangeFound = true;
                                hexIndex = 0;
                                hexCount = 0;
                            }

                            if (keyword == StringResources.GetString(618778))
                            {
                                begincidrangeFound = true;
                                hexIndex = 0;
                                hexCount = 0;
                            }

                            if (keyword == StringResources.GetString(623096))
                            {
                                beginbfcharFound = false;
                            }

                            if (keyword == StringResources.GetString(623115))
                            {
                                beginbfrangeFound = false;
                            }

                            if (keyword == StringResources.GetString(618826))
                            {
                                begincidrangeFound = false;
                            }

                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Appends count bytes from buffer as text: an opening delimiter, two hex digit bytes per
        /// source byte (high nibble, then low nibble, looked up in hex), and a closing delimiter.
        /// Returns false without writing when the 2 * count + 2 bytes would not fit; for example
        /// count 2 needs 6 bytes.
        /// </summary>
        private static bool AppendHexString(byte[] hexBuffer, ref int hexCount, byte[] buffer, int count, byte[] hex)
        {
            if (count < 0 || hexCount + 2 * count + 2 > hexBuffer.Length)
            {
                return false;
            }

            // These delimiter bytes are what the Set* parsers use to mark the start and end of a
            // hex string.
            hexBuffer[hexCount++] = 0x3C;

            for (int i = 0; i < count; i++)
            {
                hexBuffer[hexCount++] = hex[buffer[i] / 0x10];
                hexBuffer[hexCount++] = hex[buffer[i] % 0x10];
            }

            hexBuffer[hexCount++] = 0x3E;

            return true;
        }

        /// <summary>
        /// Parses one bfrange entry from hexBuffer text and writes the mappings. The first two hex
        /// strings are the code range; what follows is either one destination, incremented for each
        /// code, or an array with one destination per code.
        /// </summary>
        private void SetUnicodeRange(byte[] data, int length)
        {
            // first and last code in range
            int[] code = new int[2];
            // Byte length of each source code, taken as digit count / 2; only the first is used
            // for all codes in the range.
            int[] codeLen = new int[2];

            // local
            int codeCounter = 0;

            // for each destination hex string there is a list of characters
            List<List<char>> characters = new List<List<char>>();

            // Characters of the destination currently being read; each destination becomes one
            // list in characters.
            List<char> dictionary = new List<char>();

            int value = 0;
            int digitCount = 0;

            bool isHexString = false;
            // canDrop becomes true once both range codes are read, or inside brackets, and from
            // then on hex digits are destination characters rather than code digits.
            bool canDrop = false;

            for (int i = 0; i < length; i++)
            {
                // Bytes are compared with literal delimiter characters, matching what
                // AppendHexString and the copied array tokens wrote.
                if (data[i] == '<')
                {
                    // begin hex string
                    isHexString = true;
                }
                else if (data[i] == '>')
                {
                    // end hex string
                    isHexString = false;

                    // A destination is closed here: a trailing group of fewer than four digits is
                    // still added as one char, then the list is stored.
                    if (canDrop)
                    {
                        if (digitCount > 0)
                        {
                            dictionary.Add((char)value);

                            value = 0;
                            digitCount = 0;
                        }

                        characters.Add(dictionary);

                        dictionary = new List<char>();
                    }
                    else
                    {
                        // For example <0003> gives 4 digits and codeLen 2, with code 3.
                        codeLen[codeCounter] = digitCount / 2;

                        code[codeCounter++] = value;

                        if (codeCounter >= 2)
                        {
                            canDrop = true;
                        }
                    }

                    value = 0;
                    digitCount = 0;
                }
                else if (data[i] == '[')
                {
                    // Array contents are always destinations, even before two codes have been
                    // read.
                    canDrop = true;
                }
                else if (data[i] == ']')
                {
                    canDrop = false;
                }
                else if (isHexString)
                {
                    // decode hex string to int value
                    value = (value << 4) + HexConverter.DecodeHexCharacter(data[i]);

                    digitCount++;

                    // Every four hex digits of a destination form one UTF-16 char, so <00420043>
                    // yields "BC".
                    if (digitCount == 4 & canDrop)
                    {
                        dictionary.Add((char)value);

                        value = 0;
                        digitCount = 0;
                    }
                }
            }

            // codes are read from content as one or two bytes
            if (code[0] < 0)
            {
                return;
            }

            // Codes above 0xFFFF are not mapped; the range is clamped to end at 0xFFFF.
            int lastCode = Math.Min(code[1], 0xFFFF);

            // A single destination counts as the incremented form; with none or several, each code
            // takes the destination at its offset.
            if (characters.Count == 1)
            {
                // single destination: the last character is incremented for each code in range
                List<char> destination = characters[0];

                if (destination.Count > 0)
                {
                    // Only the last char is incremented. For example <0003><0005><0041> maps 3 to
                    // "A", 4 to "B" and 5 to "C".
                    int lastChar = destination[destination.Count - 1];

                    for (int i = code[0]; i <= lastCode; i++)
                    {
                        string s = new string(destination.ToArray());

                        _encoding.SetGlyphIndex(i, s);

                        (_encoding as PdfToUnicodeEncoding).SetCodeLength(i, codeLen[0]);

                        // The list is changed in place, so the string for the next code is built
                        // from the updated last char.
                        lastChar++;
                        destination[destination.Count - 1] = (char)lastChar;
                    }
                }
            }
            else
            {
                // array of destinations: one destination for each code in range
                for (int i = code[0]; i <= lastCode; i++)
                {
                    // For example <0003><0004>[<0041><00420043>] maps 3 to "A" and 4 to "BC";
                    // codes past the end of the array are left unmapped.
                    int index = i - code[0];

                    if (index < characters.Count)
                    {
                        string s = new string(characters[index].ToArray());

                        _encoding.SetGlyphIndex(i, s);

                        (_encoding as PdfToUnicodeEncoding).SetCodeLength(i, codeLen[0]);
                    }
                }
            }
        }

        /// <summary>
        /// Parses one cidrange entry: two hex strings give the code range, and bytes outside hex
        /// strings are read as a decimal start value. Each code in the range maps to the char with
        /// that value plus its offset from the first code.
        /// </summary>
        private void SetCidRange(byte[] data, int length)
        {
            // first and last code in range
            int[] code = new int[2];
            int[] codeLen = new int[2];

            // local
            int codeCounter = 0;

            int value = 0;
            int digitCount = 0;

            bool isHexString = false;
            // After two codes, further hex strings are read and thrown away; their digits never
            // reach value.
            bool canDrop = false;

            for (int i = 0; i < length; i++)
            {
                if (data[i] == '<')
                {
                    // begin hex string

                    isHexString = true;
                }
                else if (data[i] == '>')
                {
                    // end hex string

                    isHexString = false;

                    // A hex string after the two range codes is discarded.
                    if (canDrop)
                    {
                        if (digitCount > 0)
                        {
                            value = 0;
                            digitCount = 0;
                        }
                    }
                    else
                    {
                        // Byte length of each source code is digit count / 2, as in
                        // SetUnicodeRange.
                        codeLen[codeCounter] = digitCount / 2;

                        code[codeCounter++] = value;

                        if (codeCounter >= 2)
                        {
                            canDrop = true;
                        }
                    }

                    value = 0;
                    digitCount = 0;
                }
                else if (isHexString)
                {
                    // decode hex string to int value
                    value = (value << 4) + HexConverter.DecodeHexCharacter(data[i]);

                    digitCount++;

                    // Extra hex digits are discarded in groups of four.
                    if (digitCount == 4 & canDrop)
                    {
                        value = 0;
                        digitCount = 0;
                    }
                }
                else
                {
                    // decimal destination value
                    value = value * 10 + (data[i] - 0x30);
                }
            }

            // codes are read from content as one or two bytes
            if (code[0] < 0)
            {
                return;
            }

            // Clamped as in SetUnicodeRange, so no code above 0xFFFF is written.
            int lastCode = Math.Min(code[1], 0xFFFF);

            // map each code in range to consecutive values starting at the destination value
            for (int i = code[0]; i <= lastCode; i++)
            {
                // For example <0010><0012> 100 maps 16, 17 and 18 to the chars with values 100,
                // 101 and 102.
                string s = ((char)(value + i - code[0])).ToString();

                _encoding.SetGlyphIndex(i, s);

                (_encoding as PdfToUnicodeEncoding).SetCodeLength(i, codeLen[0]);
            }
        }

        /// <summary>
        /// Parses one bfchar pair: the first hex string is the source code and the second gives its
        /// destination characters. Nothing is written unless exactly one destination is found.
        /// </summary>
        private void SetUnicodeChar(byte[] data, int length)
        {
            // source code
            int[] code = new int[1];
            int[] codeLen = new int[1];

            // local
            int codeCounter = 0;

            // for each destination hex string there is a list of characters
            List<List<char>> characters = new List<List<char>>();

            List<char> dictionary = new List<char>();

            int value = 0;
            int digitCount = 0;

            bool isHexString = false;
            bool canDrop = false;

            for (int i = 0; i < length; i++)
            {
                if (data[i] == '<')
                {
                    // begin hex string
                    isHexString = true;
                }
                else if (data[i] == '>')
                {
                    // end hex string
                    isHexString = false;

                    // Every hex string after the first counts as a destination, even one with no
                    // complete four-digit group.
                    if (canDrop)
                    {
                        characters.Add(dictionary);

                        dictionary = new List<char>();
                    }
                    else
                    {
                        // Code length in bytes comes from the digit count, so <01> gives 1 and
                        // <0001> gives 2.
                        codeLen[codeCounter] = digitCount / 2;

                        code[codeCounter++] = value;

                        if (codeCounter >= 1)
                        {
                            canDrop = true;
                        }
                    }

                    value = 0;
                    digitCount = 0;
                }
                else if (isHexString)
                {
                    // decode hex string to int value
                    value = (value << 4) + HexConverter.DecodeHexCharacter(data[i]);

                    digitCount++;

                    // Destination chars come only from complete four-digit groups; any leftover
                    // digits are dropped when the string closes.
                    if (digitCount == 4 & canDrop)
                    {
                        dictionary.Add((char)value);

                        value = 0;
                        digitCount = 0;
                    }
                }
            }

            // For example <01><0041> maps code 1, one byte long, to "A".
            if (characters.Count == 1)
            {
                string s = new string(characters[0].ToArray());

                _encoding.SetGlyphIndex(code[0], s);

                (_encoding as PdfToUnicodeEncoding).SetCodeLength(code[0], codeLen[0]);
            }
        }
    }
}
