/*
 * Builds a text decoder for a PDF font and uses it to turn string bytes into plain text or
 * per-glyph records. CheckNode runs once from the constructor and picks a PdfEncoding from three
 * sources: the font dictionary's Encoding entry (a name, or a dictionary with a base encoding and
 * Differences), an optional ToUnicode CMap stream, and the first descendant font's CIDSystemInfo.
 * The ToUnicode stream is parsed by Read, which tokenizes it, collects each bfchar, bfrange or
 * cidrange entry into a byte store and passes complete entries to the Process methods. Those
 * methods add code-to-text mappings and block starts to the PdfCMapEncoding wrapper.
 * m_activeEncoding is the shared state that ReadItem, Read and the Process methods write in turn;
 * UpdateSelection and GetString only read it.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Content;

using System;
using System.Collections.Generic;
using System.Text;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// Each instance is bound to one font dictionary; the encoding is fixed after construction and
    /// is not rebuilt.
    /// </summary>
    internal class WindowFactory
    {
        /// <summary>
        /// Written several times during CheckNode, possibly replaced by a wrapper or an identity
        /// encoding. The Process methods cast it to PdfCMapEncoding, so they are only reached after
        /// CheckNode has wrapped it.
        /// </summary>
        private PdfEncoding m_activeEncoding;

        /// <summary>
        /// CheckNode also assigns m_activeEncoding itself, so this assignment stores the same
        /// object it returns.
        /// </summary>
        internal WindowFactory(PdfCosDictionary fontDictionary, PdfEncodingCollection encodings)
        {
            m_activeEncoding = CheckNode(fontDictionary, encodings);
        }

        internal PdfEncoding Encoding
        {
            get
            {
                return m_activeEncoding;
            }
        }

        /// <summary>
        /// Splits an encoded string into glyphs using the same branch order as GetString, so both
        /// methods read bytes identically. An empty array yields an empty list.
        /// </summary>
        internal List<PdfTextGlyph> UpdateSelection(byte[] encoded)
        {
            List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();

            // Custom encodings are treated as single-byte: one glyph per byte, with its text taken
            // from GetChars.
            if (m_activeEncoding is PdfCustomEncoding)
            {
                // process single byte custom encoding.
                for (int i = 0; i < encoded.Length; i++)
                {
                    PdfTextGlyph glyph = new PdfTextGlyph();
                    glyph.CharCode = encoded[i];
                    glyph.Text = new string(m_activeEncoding.GetChars(encoded[i]));
                    glyphs.Add(glyph);
                }
            }
            else if (m_activeEncoding is PdfCompositeEncoding)
            {
                // Composite encodings do their own splitting, so the whole byte array is handed
                // over.
                PdfCompositeEncoding encoding = (m_activeEncoding as PdfCompositeEncoding);

                glyphs.AddRange(encoding.UpdateSelection(encoded));
            }
            else if (m_activeEncoding is PdfCMapEncoding)
            {
                // CMap decoding decides per position whether to consume one byte or two, based on
                // the block starts registered by the Process methods.
                PdfCMapEncoding cmap = (m_activeEncoding as PdfCMapEncoding);

                for (int i = 0; i < encoded.Length; i++)
                {
                    PdfTextGlyph glyph = new PdfTextGlyph();

                    // A one-byte code is used only if it was registered as a block start;
                    // otherwise CharCode is not set here.
                    if (cmap.IsBlockStart(encoded[i]))
                    {
                        glyph.CharCode = encoded[i];
                    }

                    if (i + 1 < encoded.Length)
                    {
                        // Big-endian pair, e.g. bytes 0x12 and 0x34 give 0x12 * 256 + 0x34 =
                        // 0x1234. A registered two-byte code overrides the one-byte code.
                        int charCode = (encoded[i]) * 256 + encoded[i + 1];

                        if (cmap.IsTwoByteBlockStart(charCode))
                        {
                            // Skips the second byte so the loop's increment moves past the whole
                            // two-byte code.
                            ++i;
                            glyph.CharCode = charCode;
                            glyph.ByteCount = 2;
                        }
                    }

                    // GetChars may return null for an unmapped code; the glyph is still added,
                    // only without text.
                    char[] chars = m_activeEncoding.GetChars(glyph.CharCode);

                    if (chars != null)
                    {
                        glyph.Text = new string(chars);
                    }

                    glyphs.Add(glyph);
                }
            }
            else if (m_activeEncoding is PdfUnicodeEncoding || m_activeEncoding is PdfUnicodeEncoding2)
            {
                // Two bytes per glyph, big-endian. Integer division drops a trailing odd byte,
                // e.g. 5 bytes give 2 glyphs.
                for (int i = 0; i < (encoded.Length / 2); i++)
                {
                    PdfTextGlyph glyph = new PdfTextGlyph();
                    glyph.ByteCount = 2;
                    glyph.CharCode = encoded[2 * i] * 256 + encoded[2 * i + 1];
                    glyph.Text = new string(m_activeEncoding.GetChars(glyph.CharCode));
                    glyphs.Add(glyph);
                }
            }
            else
            {
                // Fallback for all other encodings: each byte becomes the char with the same
                // numeric value, and GetChars is not consulted.
                for (int i = 0; i < encoded.Length; i++)
                {
                    PdfTextGlyph glyph = new PdfTextGlyph();
                    glyph.CharCode = encoded[i];
                    glyph.Text = ((char)encoded[i]).ToString();
                    glyphs.Add(glyph);
                }
            }

            return glyphs;
        }

        /// <summary>
        /// Produces the same text as joining the Text of the glyphs from UpdateSelection, but
        /// without building glyph objects.
        /// </summary>
        internal string GetString(byte[] encoded)
        {
            StringBuilder builder = new StringBuilder();

            if (m_activeEncoding is PdfCustomEncoding)
            {
                for (int i = 0; i < encoded.Length; i++)
                {
                    builder.Append(m_activeEncoding.GetChars(encoded[i]));
                }
            }
            else if (m_activeEncoding is PdfCompositeEncoding)
            {
                PdfCompositeEncoding encoding = (m_activeEncoding as PdfCompositeEncoding);

                builder.Append(encoding.GetString(encoded));
            }
            else if (m_activeEncoding is PdfCMapEncoding)
            {
                PdfCMapEncoding cmap = (m_activeEncoding as PdfCMapEncoding);

                int charCode = 0;

                for (int i = 0; i < encoded.Length; i++)
                {
                    // Reset on every position so that a byte that is neither a block start nor
                    // part of a two-byte code looks up code 0.
                    charCode = 0;

                    if (cmap.IsBlockStart(encoded[i]))
                    {
                        charCode = encoded[i];
                    }

                    if (i + 1 < encoded.Length)
                    {
                        int word = (encoded[i]) * 256 + encoded[i + 1];

                        // A registered two-byte code wins over the one-byte code and consumes the
                        // next byte too.
                        if (cmap.IsTwoByteBlockStart(word))
                        {
                            ++i;
                            charCode = word;
                        }
                    }

                    char[] chars = m_activeEncoding.GetChars(charCode);

                    if (chars != null)
                    {
                        builder.Append(chars);
                    }
                }
            }
            else if (m_activeEncoding is PdfUnicodeEncoding || m_activeEncoding is PdfUnicodeEncoding2)
            {
                // A trailing odd byte is ignored, as in UpdateSelection.
                for (int i = 0; i < (encoded.Length / 2); i++)
                {
                    int word = encoded[2 * i] * 256 + encoded[2 * i + 1];
                    builder.Append(m_activeEncoding.GetChars(word));
                }
            }
            else
            {
                for (int i = 0; i < encoded.Length; i++)
                {
                    // Direct byte-to-char cast, so values 0 to 255 map to the same code points.
                    builder.Append((char)encoded[i]);
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Chooses the encoding in three stages. First comes the Encoding entry, then the ToUnicode
        /// CMap, and last, for the name in StringTable.Get(25484) with no ToUnicode, the descendant
        /// font's registry and ordering. Later stages override earlier ones.
        /// </summary>
        private PdfEncoding CheckNode(PdfCosDictionary fontDictionary, PdfEncodingCollection encodings)
        {
            m_activeEncoding = null;

            bool isEmbedded = false;
            // Stays empty when Encoding is missing or is a dictionary, so the descendant-font
            // check below only runs for a name entry.
            string encoding = "";

            if (fontDictionary[PdfNames.Encoding] != null)
            {
                PdfCosDictionary dictionary = fontDictionary[PdfNames.Encoding] as PdfCosDictionary;

                if (dictionary != null)
                {
                    // Dictionary form: a base encoding plus Differences, applied by the dictionary
                    // overload of ReadItem.
                    ReadItem(dictionary);
                }
                else
                {
                    PdfCosName name = fontDictionary[PdfNames.Encoding] as PdfCosName;

                    if (name == null)
                    {
                        // An Encoding value that is neither dictionary nor name is treated as
                        // WinAnsiEncoding.
                        name = PdfNames.WinAnsiEncoding;
                    }

                    encoding = name.Value;
                    // isEmbedded ends true only when the name is WinAnsiEncoding and either there
                    // is no font descriptor or the descriptor has none of FontFile, FontFile2 or
                    // FontFile3. Only in that case is ToUnicode skipped below.
                    isEmbedded = encoding == PdfNames.WinAnsiEncoding.Value;

                    if (isEmbedded)
                    {
                        PdfCosDictionary descriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;

                        if (descriptor != null)
                        {
                            PdfCosStream fontFile = descriptor[PdfNames.FontFile] as PdfCosStream;
                            PdfCosStream fontFile2 = descriptor[PdfNames.FontFile2] as PdfCosStream;
                            PdfCosStream fontFile3 = descriptor[PdfNames.FontFile3] as PdfCosStream;
                            isEmbedded = (fontFile != null || fontFile2 != null || fontFile3 != null) == false;
                        }
                    }

                    // addAsParent is false because no Differences follow, so shared instances are
                    // acceptable.
                    ReadItem(name, false);

                    // ReadItem never leaves m_activeEncoding null, so this search of the supplied
                    // collection is not reached after it.
                    if (m_activeEncoding == null && encodings != null)
                    {
                        for (int i = 0; i < encodings.Count; i++)
                        {
                            if (encoding == encodings[i].EncodingName)
                            {
                                m_activeEncoding = encodings[i];
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                ReadItem(PdfNames.WinAnsiEncoding, false);
            }

            PdfCosStream toUnicode = fontDictionary[PdfNames.ToUnicode] as PdfCosStream;

            // The current encoding becomes the parent of a new PdfCMapEncoding before Read runs.
            // Read's Process methods cast m_activeEncoding to that type, so this order must be
            // kept.
            if (!isEmbedded && toUnicode != null)
            {
                m_activeEncoding = new PdfCMapEncoding(m_activeEncoding);
                Read(toUnicode);
            }

            // Applies only to the name that ReadItem maps to PdfIdentityCMapEncoding.Horizontal,
            // and only without a ToUnicode stream.
            if (encoding == StringTable.Get(25484) && toUnicode == null)
            {
                PdfCosArray descendantFonts = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;

                if (descendantFonts != null)
                {
                    // Only the first descendant font is examined.
                    PdfCosDictionary fontDescendants = descendantFonts[0] as PdfCosDictionary;

                    if (fontDescendants != null)
                    {
                        PdfCosDictionary CIDSystemInfo = fontDescendants[PdfNames.CIDSystemInfo] as PdfCosDictionary;

                        if (CIDSystemInfo != null)
                        {
                            string registry = CIDSystemInfo.GetKeyValueAsString(PdfNames.Registry, "");
                            string ordering = CIDSystemInfo.GetKeyValueAsString(PdfNames.Ordering, "");
                            // Registry and ordering are joined with the separator string and
                            // compared with two known combinations; any other combination keeps
                            // the current encoding.
                            string registryOrdering = registry + StringTable.Get(31031) + ordering;

                            if (registryOrdering == StringTable.Get(622706))
                            {
                                m_activeEncoding = PdfIdentityEncoding.Instance;
                            }
                            else if (registryOrdering == StringTable.Get(622725))
                            {
                                m_activeEncoding = PdfUcsEncoding.Instance;
                            }
                        }
                    }
                }
            }
            return m_activeEncoding;
        }

        /// <summary>
        /// Maps an encoding name to a PdfEncoding. For the standard, Mac Roman and WinAnsi cases,
        /// addAsParent selects a new object instead of the shared Instance, so that later
        /// AddEncoding calls from Differences change only this font's encoding. The other cases
        /// ignore addAsParent.
        /// </summary>
        private void ReadItem(PdfCosName encoding, bool addAsParent)
        {
            string name = encoding.Value;

            if (name == StringTable.Get(459229))
            {
                m_activeEncoding = addAsParent ? new PdfStandardEncoding() : PdfStandardEncoding.Instance;
            }
            else if (name == StringTable.Get(454676))
            {
                m_activeEncoding = addAsParent ? new PdfMacRomanEncoding() : PdfMacRomanEncoding.Instance;
            }
            else if (name == StringTable.Get(619145) || name == StringTable.Get(68210) ||
                name == StringTable.Get(619116) || name == StringTable.Get(68181) ||
                name == StringTable.Get(619058) || name == StringTable.Get(68094) ||
                name == StringTable.Get(619294) || name == StringTable.Get(68123) ||
                name == StringTable.Get(68154) || name == StringTable.Get(619400))
            {
                // Every name in this group shares one horizontal two-byte encoding object.
                m_activeEncoding = PdfUnicodeEncoding2.Horizontal;
            }
            else if (name == StringTable.Get(619089) || name == StringTable.Get(622830) ||
                name == StringTable.Get(622859) || name == StringTable.Get(622888) ||
                name == StringTable.Get(619265) || name == StringTable.Get(622919) ||
                name == StringTable.Get(622954) || name == StringTable.Get(622985) ||
                name == StringTable.Get(623012))
            {
                // Every name in this group shares the vertical two-byte encoding object.
                m_activeEncoding = PdfUnicodeEncoding2.Vertical;
            }
            else if (name == StringTable.Get(618981) || name == StringTable.Get(619006))
            {
                // A new symbol encoding is created each time, whatever addAsParent is.
                m_activeEncoding = new PdfSymbolEncoding();
            }
            else if (name == StringTable.Get(25484))
            {
                m_activeEncoding = PdfIdentityCMapEncoding.Horizontal;
            }
            else if (name == StringTable.Get(459206))
            {
                m_activeEncoding = PdfIdentityCMapEncoding.Vertical;
            }
            else
            {
                // Unrecognized names, including WinAnsiEncoding, fall through to WinAnsi. When
                // Differences will follow, a PdfWinAnsiDifferencesEncoding is used so entries can
                // be added.
                m_activeEncoding = addAsParent ? new PdfWinAnsiDifferencesEncoding() : (PdfEncoding)PdfWinAnsiEncoding.Instance;
            }
        }

        /// <summary>
        /// Applies an encoding dictionary: the base encoding (WinAnsi if absent) is created as a
        /// private copy, then each Differences entry overrides one code.
        /// </summary>
        private void ReadItem(PdfCosDictionary encoding)
        {
            PdfCosName baseEncoding = encoding[PdfNames.BaseEncoding] as PdfCosName;

            if (baseEncoding == null)
            {
                baseEncoding = PdfNames.WinAnsiEncoding;
            }

            // Must run before the Differences loop, because that loop calls AddEncoding on the
            // object created here.
            ReadItem(baseEncoding, true);

            PdfCosArray differences = encoding[PdfNames.Differences] as PdfCosArray;

            if (differences != null)
            {
                // Running code for the Differences array. A number sets it and every name uses it
                // and then advances it, e.g. [32 /a /b 40 /c] maps 32, 33 and 40.
                int charCode = 0;

                for (int i = 0; i < differences.Length; i++)
                {
                    PdfCosName glyphName = differences[i] as PdfCosName;

                    if (glyphName != null)
                    {
                        char glyphChar;
                        // Drops the first character of the name's value before any lookup.
                        string name = glyphName.Value.Substring(1);

                        if (name.EndsWith(StringTable.Get(623041)))
                        {
                            // Removes the three-character suffix matched above, so the base glyph
                            // name can be looked up.
                            name = name.Remove(name.Length - 3);
                        }

                        // Known glyph names map through the glyph list; otherwise two prefix forms
                        // with hexadecimal digits are tried.
                        if (PdfAdobeGlyphList.Instance.TryGetValue(name, out glyphChar))
                        {
                            m_activeEncoding.AddEncoding(charCode, glyphChar.ToString());
                        }
                        else if (name.StartsWith(StringTable.Get(519966)))
                        {
                            // Requires exactly four hex digits after the three-character prefix,
                            // e.g. 0041 gives 0x41; other lengths are skipped.
                            name = name.Substring(3);

                            if (name.Length == 4)
                            {
                                int glyphIndex = 0;

                                if (int.TryParse(name, System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite | System.Globalization.NumberStyles.AllowHexSpecifier, System.Globalization.CultureInfo.InvariantCulture, out glyphIndex))
                                {
                                    m_activeEncoding.AddEncoding(charCode, ((char)glyphIndex).ToString());
                                }
                            }
                        }
                        else if (name.StartsWith(StringTable.Get(127740)))
                        {
                            // After the one-character prefix, any non-empty hex value is accepted
                            // and then range-checked below.
                            name = name.Substring(1);

                            if (name.Length > 0)
                            {
                                int glyphIndex = 0;

                                if (int.TryParse(name, System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite | System.Globalization.NumberStyles.AllowHexSpecifier, System.Globalization.CultureInfo.InvariantCulture, out glyphIndex))
                                {
                                    if (glyphIndex <= 0xFFFF)
                                    {
                                        // BMP values outside the surrogate range D800 to DFFF
                                        // become one char; surrogate values are skipped.
                                        if (glyphIndex < 0xD800 || glyphIndex > 0xDFFF)
                                        {
                                            m_activeEncoding.AddEncoding(charCode, ((char)glyphIndex).ToString());
                                        }
                                    }
                                    else if (glyphIndex <= 0x10FFFF)
                                    {
                                        // Values above 0xFFFF up to 0x10FFFF become a surrogate
                                        // pair, e.g. 0x10000 gives a two-char string. Larger
                                        // values add nothing.
                                        m_activeEncoding.AddEncoding(charCode, char.ConvertFromUtf32(glyphIndex));
                                    }
                                }
                            }
                        }

                        // Advances even when the name added no mapping, so the following names
                        // keep their positions.
                        ++charCode;
                    }
                    else
                    {
                        PdfCosNumber integer = differences[i] as PdfCosNumber;

                        if (integer != null)
                        {
                            // A number restarts the running code at its value, truncated to int.
                            charCode = (int)integer.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Scans a ToUnicode CMap stream token by token. Hex strings and numbers are copied into
        /// store in the delimiter form that the Process methods parse, and each complete entry is
        /// processed once enough tokens have arrived. Three flags track which section the operators
        /// have opened.
        /// </summary>
        private void Read(PdfCosStream toUnicode)
        {
            // buffer receives one token from the lexer; store accumulates the tokens of the
            // current entry and grows through EnsureCapacity.
            byte[] buffer = new byte[0x4000];
            byte[] store = new byte[0x4000];
            int storeIndex = 0;

            // Lookup table indexed by each four-bit half of a byte, used to write hex-string bytes
            // back out as digits in store.
            byte[] hex = new byte[] { 48, 49, 50, 51, 52, 53, 54, 55, 56, 57, 65, 66, 67, 68, 69, 70 };

            bool bfRangeBegan = false;
            bool cIdRangeBegan = false;
            bool bfCharBegan = false;

            PdfBlockStream stream = toUnicode.DecodedStream as PdfBlockStream;
            bool finished = false;
            int readCount = 0;
            // Number of hex strings in store for the current entry. Two complete a bfchar entry
            // and three complete a range entry.
            int encodedTokenCount = 0;
            PdfCMapTextTokenType tokenType;

            PdfCMapTextStream textStream = new PdfCMapTextStream(stream);

            while (!finished)
            {
                readCount = textStream.Lexer.GetToken(buffer, out tokenType);

                // A negative count from the lexer stops parsing at once; mappings added so far are
                // kept.
                if (readCount < 0)
                {
                    return;
                }

                // process stored tokens and current token.
                switch (tokenType)
                {
                    case PdfCMapTextTokenType.EndOfStream:
                    case PdfCMapTextTokenType.Invalid:
                        {
                            finished = true;
                            break;
                        }
                    // Array form of a bfrange target. Tokens are consumed here until the array
                    // closes, so the outer switch never sees them.
                    case PdfCMapTextTokenType.ArrayStart:
                        {
                            while (tokenType != PdfCMapTextTokenType.ArrayEnd && tokenType != PdfCMapTextTokenType.EndOfStream && tokenType != PdfCMapTextTokenType.Invalid)
                            {
                                if (tokenType == PdfCMapTextTokenType.ArrayStart)
                                {
                                    // The array-opening token's own bytes are copied unchanged,
                                    // ahead of the hex strings inside the array.
                                    store = EnsureCapacity(store, storeIndex + readCount);
                                    Array.Copy(buffer, 0, store, storeIndex, readCount);
                                    storeIndex += readCount;
                                }
                                else if (tokenType == PdfCMapTextTokenType.HexString)
                                {
                                    // Room for 2 digits per byte plus the 0x3C and 0x3E bytes that
                                    // wrap them.
                                    store = EnsureCapacity(store, storeIndex + 2 * readCount + 2);
                                    store[storeIndex++] = 0x3C;

                                    for (int i = 0; i < readCount; i++)
                                    {
                                        store[storeIndex++] = hex[buffer[i] / 0x10];
                                        store[storeIndex++] = hex[buffer[i] % 0x10];
                                    }

                                    store[storeIndex++] = 0x3E;
                                }

                                readCount = textStream.Lexer.GetToken(buffer, out tokenType);
                            }

                            // The closing token is appended too, and only a bfrange section
                            // processes the entry. The store is cleared in every case, so an array
                            // outside bfrange is discarded.
                            if (tokenType == PdfCMapTextTokenType.ArrayEnd)
                            {
                                store = EnsureCapacity(store, storeIndex + readCount);
                                Array.Copy(buffer, 0, store, storeIndex, readCount);
                                storeIndex += readCount;

                                if (bfRangeBegan)
                                {
                                    ProcessBfRangeEncoding(store, storeIndex);
                                }

                                encodedTokenCount = 0;
                                storeIndex = 0;
                            }
                            else
                            {
                                // The stream ended or failed inside an array, so parsing stops
                                // without processing the partial entry.
                                finished = true;
                            }

                            break;
                        }
                    case PdfCMapTextTokenType.Number:
                        {
                            // In a cidrange entry the number follows the two source hex strings
                            // and completes it. Its digits are stored unchanged for
                            // ProcessCIdRangeEncoding to read as decimal.
                            if (cIdRangeBegan)
                            {
                                store = EnsureCapacity(store, storeIndex + readCount);

                                for (int i = 0; i < readCount; i++)
                                {
                                    store[storeIndex++] = buffer[i];
                                }

                                ProcessCIdRangeEncoding(store, storeIndex);

                                encodedTokenCount = 0;
                                storeIndex = 0;
                            }

                            break;
                        }
                    case PdfCMapTextTokenType.HexString:
                        {
                            // Same encoding of the hex string into store as inside arrays.
                            store = EnsureCapacity(store, storeIndex + 2 * readCount + 2);
                            store[storeIndex++] = 0x3C;

                            for (int i = 0; i < readCount; i++)
                            {
                                store[storeIndex++] = hex[buffer[i] / 0x10];
                                store[storeIndex++] = hex[buffer[i] % 0x10];
                            }

                            store[storeIndex++] = 0x3E;

                            ++encodedTokenCount;

                            // Two hex strings complete a bfchar entry. Outside any section the
                            // pair is discarded. In a range section the store keeps growing toward
                            // the third token or the array.
                            if (encodedTokenCount == 2)
                            {
                                if (bfCharBegan)
                                {
                                    ProcessBfCharEncoding(store, storeIndex);
                                    encodedTokenCount = 0;
                                    storeIndex = 0;
                                }
                                else if (bfRangeBegan == false && cIdRangeBegan == false)
                                {
                                    encodedTokenCount = 0;
                                    storeIndex = 0;
                                }
                            }

                            // A three-string bfrange entry, or a cidrange entry whose target was a
                            // hex string, is handed to the matching Process method.
                            if (encodedTokenCount == 3)
                            {
                                if (bfRangeBegan)
                                {
                                    ProcessBfRangeEncoding(store, storeIndex);
                                }
                                else if (cIdRangeBegan)
                                {
                                    ProcessCIdRangeEncoding(store, storeIndex);
                                }

                                encodedTokenCount = 0;
                                storeIndex = 0;
                            }

                            break;
                        }
                    case PdfCMapTextTokenType.Operator:
                        {
                            // Operator bytes are read as WinAnsi text and compared with the
                            // section begin and end strings.
                            string operatorString = PdfWinAnsiEncoding.Instance.GetString(buffer, 0, readCount);

                            if (operatorString == StringTable.Get(623048))
                            {
                                // A begin operator clears the store so that leftovers from earlier
                                // tokens cannot merge into the section's first entry.
                                bfCharBegan = true;
                                encodedTokenCount = 0;
                                storeIndex = 0;
                            }

                            if (operatorString == StringTable.Get(623071))
                            {
                                bfRangeBegan = true;
                                encodedTokenCount = 0;
                                storeIndex = 0;
                            }

                            if (operatorString == StringTable.Get(618778))
                            {
                                cIdRangeBegan = true;
                                encodedTokenCount = 0;
                                storeIndex = 0;
                            }

                            // End operators only clear their flag; the store is reset by the next
                            // begin or the next processed entry.
                            if (operatorString == StringTable.Get(623096))
                            {
                                bfCharBegan = false;
                            }

                            if (operatorString == StringTable.Get(623115))
                            {
                                bfRangeBegan = false;
                            }

                            if (operatorString == StringTable.Get(618826))
                            {
                                cIdRangeBegan = false;
                            }

                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Grows to at least twice the current size so repeated appends stay cheap. E.g. length
        /// 16384 with 16390 required gives 32768. Callers must use the returned array.
        /// </summary>
        private static byte[] EnsureCapacity(byte[] store, int required)
        {
            if (required > store.Length)
            {
                Array.Resize(ref store, Math.Max(required, store.Length * 2));
            }

            return store;
        }

        /// <summary>
        /// Parses one bfrange entry from store: two source codes, then a single target string or
        /// several. It adds one mapping and one block start per source code.
        /// </summary>
        private void ProcessBfRangeEncoding(byte[] buffer, int length)
        {
            int[] sourceRanges = new int[2];
            int[] sourceByteCounts = new int[2];
            int rangeIndex = 0;

            List<List<char>> targetChars = new List<List<char>>();
            List<char> targetBytes = new List<char>();
            int entry = 0;
            int readCount = 0;
            bool isTargetByte = false;
            bool isTargetString = false;

            for (int i = 0; i < length; i++)
            {
                // The 0x3C and 0x3E bytes that Read writes around hex strings delimit each value;
                // digits between them build entry.
                if (buffer[i] == '<')
                {
                    isTargetByte = true;
                }
                else if (buffer[i] == '>')
                {
                    isTargetByte = false;

                    // For targets, digits left over after the last complete group of four are kept
                    // as one more char before the string is stored.
                    if (isTargetString)
                    {
                        if (readCount > 0)
                        {
                            targetBytes.Add((char)entry);

                            entry = 0;
                            readCount = 0;
                        }
                        targetChars.Add(targetBytes);

                        targetBytes = new List<char>();
                    }
                    else
                    {
                        // The number of hex digits divided by 2 gives the byte length of the
                        // source code, e.g. 4 digits give 2 bytes. This length is passed to
                        // AddBlockStart.
                        sourceByteCounts[rangeIndex] = readCount / 2;
                        sourceRanges[rangeIndex++] = entry;

                        if (rangeIndex >= 2)
                        {
                            // After the low and high source codes, every further hex string is
                            // treated as a target.
                            isTargetString = true;
                        }
                    }
                    entry = 0;
                    readCount = 0;
                }
                else if (buffer[i] == '[')
                {
                    isTargetString = true;
                }
                else if (buffer[i] == ']')
                {
                    // Closing the array switches target mode off again; bytes after it are
                    // ignored.
                    isTargetString = false;
                }
                else if (isTargetByte)
                {
                    entry = entry * 0x10 + PdfLexicalAnalyzer.GetHexadecimalValue(buffer[i]);

                    ++readCount;

                    // Target strings are read as UTF-16 units, one char per four hex digits.
                    if (readCount == 4)
                    {
                        if (isTargetString)
                        {
                            targetBytes.Add((char)entry);

                            entry = 0;
                            readCount = 0;
                        }
                    }
                }
            }

            if (sourceRanges[0] < 0)
            {
                return;
            }

            // The upper bound is capped at 0xFFFF so the loops below stay within two-byte codes.
            int lastSourceCode = Math.Min(sourceRanges[1], 0xFFFF);

            // A single target means consecutive codes map to consecutive text. The last char is
            // incremented in place after each code, e.g. <0020> <0022> <0041> maps 0x20, 0x21 and
            // 0x22 to 0x41, 0x42 and 0x43.
            if (targetChars.Count == 1)
            {
                List<char> target = targetChars[0];

                if (target.Count > 0)
                {
                    int lastCharCode = target[target.Count - 1];

                    for (int i = sourceRanges[0]; i <= lastSourceCode; i++)
                    {
                        string s = new string(target.ToArray());
                        m_activeEncoding.AddEncoding(i, s);
                        (m_activeEncoding as PdfCMapEncoding).AddBlockStart(i, sourceByteCounts[0]);

                        ++lastCharCode;

                        target[target.Count - 1] = (char)lastCharCode;
                    }
                }
            }
            else
            {
                // Array form: the n-th code in the range gets the n-th target string. Codes beyond
                // the array's length get no mapping.
                for (int i = sourceRanges[0]; i <= lastSourceCode; i++)
                {
                    int targetIndex = i - sourceRanges[0];

                    if (targetIndex < targetChars.Count)
                    {
                        string s = new string(targetChars[targetIndex].ToArray());
                        m_activeEncoding.AddEncoding(i, s);
                        (m_activeEncoding as PdfCMapEncoding).AddBlockStart(i, sourceByteCounts[0]);
                    }
                }
            }
        }

        /// <summary>
        /// Parses one cidrange entry: two hex source codes followed by a decimal start value. Each
        /// code in the range then maps to a single char counting up from that value.
        /// </summary>
        private void ProcessCIdRangeEncoding(byte[] buffer, int length)
        {
            int[] sourceRanges = new int[2];
            int[] sourceByteCounts = new int[2];
            int rangeIndex = 0;

            int entry = 0;
            int readCount = 0;
            bool isTargetByte = false;
            bool isTargetString = false;

            for (int i = 0; i < length; i++)
            {
                if (buffer[i] == '<')
                {
                    isTargetByte = true;
                }
                else if (buffer[i] == '>')
                {
                    isTargetByte = false;

                    if (!isTargetString)
                    {
                        sourceByteCounts[rangeIndex] = readCount / 2;
                        sourceRanges[rangeIndex++] = entry;

                        if (rangeIndex >= 2)
                        {
                            isTargetString = true;
                        }
                    }

                    entry = 0;
                    readCount = 0;
                }
                else if (isTargetByte)
                {
                    entry = entry * 0x10 + PdfLexicalAnalyzer.GetHexadecimalValue(buffer[i]);

                    ++readCount;

                    if (readCount == 4 && isTargetString)
                    {
                        // Not reached by entries built in Read, since the start value there is
                        // decimal and never inside a hex string.
                        entry = 0;
                        readCount = 0;
                    }
                }
                else
                {
                    // Bytes outside hex strings build a decimal value. The last '>' reset entry to
                    // 0, so after the loop entry holds only the start value.
                    entry = entry * 10 + (buffer[i] - 48);
                }
            }

            if (sourceRanges[0] < 0)
            {
                return;
            }

            int lastSourceCode = Math.Min(sourceRanges[1], 0xFFFF);

            // E.g. <0100> <0102> 500 maps 0x100, 0x101 and 0x102 to chars 500, 501 and 502, each
            // registered as a block start.
            for (int i = sourceRanges[0]; i <= lastSourceCode; i++)
            {
                string s = ((char)(entry + i - sourceRanges[0])).ToString();
                m_activeEncoding.AddEncoding(i, s);
                (m_activeEncoding as PdfCMapEncoding).AddBlockStart(i, sourceByteCounts[0]);
            }
        }

        /// <summary>
        /// Parses one bfchar entry: a single source code and its target string, added as one
        /// mapping plus a block start.
        /// </summary>
        private void ProcessBfCharEncoding(byte[] buffer, int length)
        {
            int[] sourceRanges = new int[1];
            int[] sourceByteCounts = new int[1];

            int rangeIndex = 0;
            int entry = 0;
            int readCount = 0;
            bool isTargetByte = false;
            bool isTargetString = false;
            List<List<char>> targetChars = new List<List<char>>();
            List<char> targetBytes = new List<char>();

            for (int i = 0; i < length; i++)
            {
                if (buffer[i] == '<')
                {
                    isTargetByte = true;
                }
                else if (buffer[i] == '>')
                {
                    isTargetByte = false;

                    if (isTargetString)
                    {
                        targetChars.Add(targetBytes);

                        targetBytes = new List<char>();
                    }
                    else
                    {
                        sourceByteCounts[rangeIndex] = readCount / 2;
                        sourceRanges[rangeIndex++] = entry;

                        // After the one source code, every further hex string is a target.
                        if (rangeIndex >= 1)
                        {
                            isTargetString = true;
                        }
                    }

                    entry = 0;
                    readCount = 0;
                }
                else if (isTargetByte)
                {
                    entry = entry * 0x10 + PdfLexicalAnalyzer.GetHexadecimalValue(buffer[i]);

                    ++readCount;

                    // Target chars are built from each complete group of four hex digits.
                    if (readCount == 4 && isTargetString)
                    {
                        targetBytes.Add((char)entry);

                        entry = 0;
                        readCount = 0;
                    }
                }
            }

            // A mapping is added only when exactly one target string was found.
            if (targetChars.Count == 1)
            {
                string s = new string(targetChars[0].ToArray());
                m_activeEncoding.AddEncoding(sourceRanges[0], s);
                (m_activeEncoding as PdfCMapEncoding).AddBlockStart(sourceRanges[0], sourceByteCounts[0]);
            }
        }
    }
}
