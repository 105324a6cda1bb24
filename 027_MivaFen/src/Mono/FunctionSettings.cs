/*
 * Turns raw string bytes from a PDF font into glyph records and Unicode text. The constructor
 * picks one PdfEncoding from the font dictionary's Encoding entry, which may be a name, a
 * dictionary with BaseEncoding and Differences, or an entry in a caller-supplied collection. If
 * nothing matches it falls back to a default, wraps the result in BuilderToken when a ToUnicode
 * stream applies, and may switch to a CID table taken from the first descendant font. The result
 * lives in m_Encoding, the only state, which Register and DeployDatabase read; both branch on its
 * runtime type to decide whether codes are one byte, two bytes, or a mix resolved by the map.
 * CreateMap tokenizes the ToUnicode stream and hands each buffered entry to one of the DecodeMapTo
 * methods, which write mappings into m_Encoding through CloneReference.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Content;
using MivaFen.Core.Encodings;

namespace MivaFen.Mono
{
    /// <summary>
    /// The m_Encoding field is only assigned inside the constructor's call chain, so an instance
    /// keeps one resolved encoding for its whole life.
    /// </summary>
    internal class FunctionSettings
    {
        #region Non-public methods

        internal FunctionSettings(PdfCosDictionary fontDictionary, PdfEncodingCollection encodings)
        {
            // CreateEncoding already assigns m_Encoding as it works; this assignment stores the
            // same final value that it returns.
            m_Encoding = CreateEncoding(fontDictionary, encodings);
        }

        /// <summary>
        /// Exposes the encoding chosen at construction, including any BuilderToken wrapper, so
        /// callers can decode with it directly without resolving the font again.
        /// </summary>
        internal PdfEncoding CloneDirectory
        {
            get
            {
                return m_Encoding;
            }
        }

        /// <summary>
        /// Splits a byte string into one PdfTextGlyph per character code, with the split rule
        /// chosen by the runtime type of m_Encoding. An empty array gives an empty list.
        /// DeployDatabase uses the same splitting rules, so keep the two methods in step when
        /// changing either.
        /// </summary>
        internal List<PdfTextGlyph> Register(byte[] bytes)
        {
            List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();

            // Here every byte is its own code, and its text comes from FindPlugin.
            if (m_Encoding is TeltanexTable)
            {
                for (int i = 0; i < bytes.Length; i++)
                {
                    PdfTextGlyph glyph = new PdfTextGlyph();
                    glyph.DisconnectFile = bytes[i];
                    glyph.Text = new string(m_Encoding.FindPlugin(bytes[i]));
                    glyphs.Add(glyph);
                }
            }
            else if (m_Encoding is ServerType)
            {
                ServerType serverEncoding = m_Encoding as ServerType;
                // ServerType does the whole split itself; its glyphs are appended as returned.
                glyphs.AddRange(serverEncoding.ExitActivity(bytes));
            }
            else if (m_Encoding is BuilderToken)
            {
                BuilderToken toUnicodeMap = m_Encoding as BuilderToken;
                for (int i = 0; i < bytes.Length; i++)
                {
                    PdfTextGlyph glyph = new PdfTextGlyph();

                    // A byte that passes Enable is a one-byte code. If neither this test nor the
                    // two-byte test below matches, DisconnectFile keeps the value a new
                    // PdfTextGlyph starts with.
                    if (toUnicodeMap.Enable(bytes[i]))
                    {
                        glyph.DisconnectFile = bytes[i];
                    }

                    // A two-byte code wins over a one-byte one. For bytes 0x01, 0x23 the code is
                    // 0x01*256+0x23 = 291; if ResolveAspect(291) is true, i skips past 0x23,
                    // DisconnectFile becomes 291 and SelectTreeNode is set to 2.
                    if (i + 1 < bytes.Length)
                    {
                        int code = bytes[i] * 256 + bytes[i + 1];
                        if (toUnicodeMap.ResolveAspect(code))
                        {
                            i++;
                            glyph.DisconnectFile = code;
                            glyph.SelectTreeNode = 2;
                        }
                    }

                    char[] chars = m_Encoding.FindPlugin(glyph.DisconnectFile);
                    // A null lookup leaves Text at its initial value instead of failing.
                    if (chars != null)
                    {
                        glyph.Text = new string(chars);
                    }

                    glyphs.Add(glyph);
                }
            }
            else if (m_Encoding is ActivatorToken || m_Encoding is ViewContext)
            {
                // Codes are a fixed two bytes, high byte first, and an odd trailing byte is
                // dropped by the integer division. For example, bytes 0x00, 0x41, 0x00, 0x42 give
                // codes 65 and 66, each with SelectTreeNode 2.
                for (int i = 0; i < bytes.Length / 2; i++)
                {
                    PdfTextGlyph glyph = new PdfTextGlyph();
                    glyph.SelectTreeNode = 2;
                    glyph.DisconnectFile = bytes[2 * i] * 256 + bytes[2 * i + 1];
                    glyph.Text = new string(m_Encoding.FindPlugin(glyph.DisconnectFile));
                    glyphs.Add(glyph);
                }
            }
            else
            {
                // With no matching encoding type, each byte becomes the char of the same value,
                // U+0000 to U+00FF.
                for (int i = 0; i < bytes.Length; i++)
                {
                    PdfTextGlyph glyph = new PdfTextGlyph();
                    glyph.DisconnectFile = bytes[i];
                    glyph.Text = ((char)bytes[i]).ToString();
                    glyphs.Add(glyph);
                }
            }

            return glyphs;
        }

        /// <summary>
        /// Gives the same text that Register would spread across glyphs, but builds only the
        /// string, with no glyph records.
        /// </summary>
        internal string DeployDatabase(byte[] bytes)
        {
            StringBuilder text = new StringBuilder();

            if (m_Encoding is TeltanexTable)
            {
                for (int i = 0; i < bytes.Length; i++)
                {
                    text.Append(m_Encoding.FindPlugin(bytes[i]));
                }
            }
            else if (m_Encoding is ServerType)
            {
                ServerType serverEncoding = m_Encoding as ServerType;
                // ServerType converts the whole array in one call through TestAction.
                text.Append(serverEncoding.TestAction(bytes));
            }
            else
            {
                int code = 0;

                if (m_Encoding is BuilderToken)
                {
                    BuilderToken toUnicodeMap = m_Encoding as BuilderToken;
                    // This is the same mixed one-byte/two-byte scan as in Register: a two-byte
                    // code found by ResolveAspect takes precedence and consumes the next byte.
                    for (int i = 0; i < bytes.Length; i++)
                    {
                        if (toUnicodeMap.Enable(bytes[i]))
                        {
                            code = bytes[i];
                        }

                        if (i + 1 < bytes.Length)
                        {
                            int doubleByteCode = bytes[i] * 256 + bytes[i + 1];
                            if (toUnicodeMap.ResolveAspect(doubleByteCode))
                            {
                                i++;
                                code = doubleByteCode;
                            }
                        }

                        char[] chars = m_Encoding.FindPlugin(code);
                        // Codes with no mapping add nothing to the text.
                        if (chars != null)
                        {
                            text.Append(chars);
                        }
                    }
                }
                else if (m_Encoding is ActivatorToken || m_Encoding is ViewContext)
                {
                    // Codes are fixed at two bytes, big-endian; an odd final byte is ignored.
                    for (int i = 0; i < bytes.Length / 2; i++)
                    {
                        code = bytes[2 * i] * 256 + bytes[2 * i + 1];
                        text.Append(m_Encoding.FindPlugin(code));
                    }
                }
                else
                {
                    // Each byte is appended as the char of the same value.
                    for (int i = 0; i < bytes.Length; i++)
                    {
                        text.Append((char)bytes[i]);
                    }
                }
            }

            return text.ToString();
        }

        /// <summary>
        /// Resolves the encoding in a fixed order. An Encoding dictionary builds an editable base
        /// and applies Differences. An Encoding name tries the built-in names first, then the
        /// encodings collection. A missing entry uses WinAnsiEncoding. After that come the default
        /// fallback, the ToUnicode wrapper and the descendant-font override, each of which may
        /// replace the value set before it.
        /// </summary>
        private PdfEncoding CreateEncoding(PdfCosDictionary fontDictionary, PdfEncodingCollection encodings)
        {
            // Cleared first because the name overload signals an unknown name by leaving the field
            // null, and the checks below test for that.
            m_Encoding = null;

            // Ends up true only for a WinAnsiEncoding name on a font that has no font descriptor,
            // or whose descriptor holds none of the three font-file streams; in that case any
            // ToUnicode stream is ignored.
            bool isStandardWinAnsiEncoding = false;
            // Filled only on the branch where the Encoding entry is not a dictionary; the
            // descendant-font check further down compares against it.
            string encodingName = "";

            if (fontDictionary[PdfNames.Encoding] != null)
            {
                PdfCosDictionary encodingDictionary = fontDictionary[PdfNames.Encoding] as PdfCosDictionary;
                if (encodingDictionary != null)
                {
                    CreateEncoding(encodingDictionary);
                }
                else
                {
                    // An Encoding value that is neither a dictionary nor a name is treated as
                    // WinAnsiEncoding.
                    PdfCosName encodingName2 = fontDictionary[PdfNames.Encoding] as PdfCosName;
                    if (encodingName2 == null)
                    {
                        encodingName2 = PdfNames.WinAnsiEncoding;
                    }

                    encodingName = encodingName2.Value;

                    isStandardWinAnsiEncoding = encodingName == PdfNames.WinAnsiEncoding.Value;

                    if (isStandardWinAnsiEncoding)
                    {
                        PdfCosDictionary fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
                        if (fontDescriptor != null)
                        {
                            PdfCosStream fontFile = fontDescriptor[PdfNames.FontFile] as PdfCosStream;
                            PdfCosStream fontFile2 = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;
                            PdfCosStream fontFile3 = fontDescriptor[PdfNames.FontFile3] as PdfCosStream;

                            // Any one of FontFile, FontFile2 or FontFile3 clears the flag, so a
                            // ToUnicode stream is still applied to a font with an embedded font
                            // file.
                            isStandardWinAnsiEncoding = (fontFile ?? fontFile2 ?? fontFile3) == null;
                        }
                    }

                    // Passing false selects the static instances for known names and leaves
                    // m_Encoding null for unknown ones, which sends the name on to the collection
                    // lookup below.
                    CreateEncoding(encodingName2, false);

                    // Names that match no built-in encoding are looked up in the caller-supplied
                    // collection by name. If nothing matches, the default is applied below.
                    if (m_Encoding == null && encodings != null)
                    {
                        for (int i = 0; i < encodings.Count; i++)
                        {
                            // The first entry whose EnableAssembly equals the name wins; the
                            // comparison is ordinal and case-sensitive.
                            if (encodingName == encodings[i].EnableAssembly)
                            {
                                m_Encoding = encodings[i];
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                // This path leaves isStandardWinAnsiEncoding false, so a ToUnicode stream still
                // wraps the encoding when the Encoding entry is missing.
                CreateEncoding(PdfNames.WinAnsiEncoding, false);
            }

            if (m_Encoding == null)
            {
                // This is reached when the name matched neither a built-in encoding nor the
                // collection.
                m_Encoding = DatabaseSerializer.AttachConfig;
            }

            PdfCosStream toUnicode = fontDictionary[PdfNames.ToUnicode] as PdfCosStream;
            // The wrap must happen before CreateMap, because every DecodeMapTo method casts
            // m_Encoding to BuilderToken; the wrapped encoding serves as the base for codes the
            // map does not cover.
            if (!isStandardWinAnsiEncoding && toUnicode != null)
            {
                m_Encoding = new BuilderToken(m_Encoding);
                CreateMap(toUnicode);
            }

            // Applies only when the Encoding name equals one particular predefined name and there
            // is no ToUnicode stream. In that case the first descendant font's Registry and
            // Ordering, joined by a separator, are compared with two fixed values to pick a table;
            // any other value keeps the encoding chosen above.
            if (encodingName == ClientSettings.CloneDirectory(25342) && toUnicode == null)
            {
                PdfCosArray descendantFonts = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;

                if (descendantFonts != null)
                {
                    // The parameter is reused to hold the first descendant font; the outer font
                    // dictionary is not read again after this point.
                    fontDictionary = descendantFonts[0] as PdfCosDictionary;

                    if (fontDictionary != null)
                    {
                        PdfCosDictionary cidSystemInfo = fontDictionary[PdfNames.CIDSystemInfo] as PdfCosDictionary;

                        if (cidSystemInfo != null)
                        {
                            // Missing Registry or Ordering keys yield empty strings, which take
                            // part in the join unchanged.
                            string registry = cidSystemInfo.GetKeyValueAsString(PdfNames.Registry, "");
                            string ordering = cidSystemInfo.GetKeyValueAsString(PdfNames.Ordering, "");
                            string registryOrdering = registry + ClientSettings.CloneDirectory(30900) + ordering;

                            if (registryOrdering == ClientSettings.CloneDirectory(622447))
                            {
                                m_Encoding = RegistryDesigner.AttachConfig;
                            }
                            else if (registryOrdering == ClientSettings.CloneDirectory(622466))
                            {
                                m_Encoding = TemplateLayout.AttachConfig;
                            }
                        }
                    }
                }
            }

            return m_Encoding;
        }

        /// <summary>
        /// Maps a predefined encoding name to an encoding. With differences true, the first three
        /// groups create a new instance for Differences to edit; with false they return a static
        /// AttachConfig instance. Unknown names give DiskFactory when editing and null otherwise.
        /// </summary>
        private void CreateEncoding(PdfCosName encoding, bool differences)
        {
            string encodingName = encoding.Value;

            if (encodingName == ClientSettings.CloneDirectory(622561) ||
                encodingName == ClientSettings.CloneDirectory(70290) ||
                encodingName == ClientSettings.CloneDirectory(622491))
            {
                // Three names share the DiskFactory / DatabaseSerializer pair.
                m_Encoding = differences ? (PdfEncoding)new DiskFactory() : DatabaseSerializer.AttachConfig;
            }
            else if (encodingName == ClientSettings.CloneDirectory(458922))
            {
                m_Encoding = differences ? (PdfEncoding)new ConditionCollection() : ConditionCollection.AttachConfig;
            }
            else if (encodingName == ClientSettings.CloneDirectory(454369))
            {
                m_Encoding = differences ? (PdfEncoding)new ResourceDictionary() : ResourceDictionary.AttachConfig;
            }
            else if (encodingName == ClientSettings.CloneDirectory(619087) ||
                encodingName == ClientSettings.CloneDirectory(618575) ||
                encodingName == ClientSettings.CloneDirectory(67992) ||
                encodingName == ClientSettings.CloneDirectory(68079) ||
                encodingName == ClientSettings.CloneDirectory(68023) ||
                encodingName == ClientSettings.CloneDirectory(618859) ||
                encodingName == ClientSettings.CloneDirectory(68050) ||
                encodingName == ClientSettings.CloneDirectory(67963) ||
                encodingName == ClientSettings.CloneDirectory(618917) ||
                encodingName == ClientSettings.CloneDirectory(618946))
            {
                // This group and the next ignore the differences flag and return the same
                // ViewContext member either way.
                m_Encoding = ViewContext.NavigatePage;
            }
            else if (encodingName == ClientSettings.CloneDirectory(622526) ||
                encodingName == ClientSettings.CloneDirectory(622606) ||
                encodingName == ClientSettings.CloneDirectory(622637) ||
                encodingName == ClientSettings.CloneDirectory(618832) ||
                encodingName == ClientSettings.CloneDirectory(622668) ||
                encodingName == ClientSettings.CloneDirectory(622695) ||
                encodingName == ClientSettings.CloneDirectory(622724) ||
                encodingName == ClientSettings.CloneDirectory(618888) ||
                encodingName == ClientSettings.CloneDirectory(622753))
            {
                m_Encoding = ViewContext.CleanSolution;
            }
            else if (encodingName == ClientSettings.CloneDirectory(618705) ||
                encodingName == ClientSettings.CloneDirectory(618730))
            {
                // Two names always get a new FunctionTree, whatever the flag says.
                m_Encoding = new FunctionTree();
            }
            else if (encodingName == ClientSettings.CloneDirectory(25342))
            {
                // Like the ViewContext groups, the IconInfo members here and below are returned
                // whatever the differences flag is.
                m_Encoding = IconInfo.SortBuilder;
            }
            else if (encodingName == ClientSettings.CloneDirectory(458899))
            {
                m_Encoding = IconInfo.ClearServer;
            }
            else
            {
                // Unknown names fall back to a fresh default instance when differences will be
                // applied. Otherwise m_Encoding is left null so the caller can resolve the name.
                m_Encoding = differences ? (PdfEncoding)new DiskFactory() : null;
            }
        }

        /// <summary>
        /// Builds the base named by BaseEncoding as an editable instance, then overwrites single
        /// codes from the Differences array.
        /// </summary>
        private void CreateEncoding(PdfCosDictionary encodingDictionary)
        {
            // A BaseEncoding that is not a name is treated as absent and replaced by
            // WinAnsiEncoding.
            PdfCosName baseEncoding = encodingDictionary[PdfNames.BaseEncoding] as PdfCosName;

            if (baseEncoding == null)
            {
                baseEncoding = PdfNames.WinAnsiEncoding;
            }

            CreateEncoding(baseEncoding, true);

            PdfCosArray differences = encodingDictionary[PdfNames.Differences] as PdfCosArray;
            if (differences != null)
            {
                // A number in Differences sets the current code, and each following name is
                // assigned to that code, which then advances by one. For [32 /space /A 65 /B],
                // code 32 gets the entry for space, 33 gets A, and 65 gets B. If the array opens
                // with a name, counting starts at 0.
                int code = 0;
                for (int i = 0; i < differences.Length; i++)
                {
                    PdfCosName charName = differences[i] as PdfCosName;
                    if (charName != null)
                    {
                        char c;
                        // The leading character of Value is stripped so the rest can be looked up
                        // as a glyph name.
                        string glyphName = charName.Value.Substring(1);

                        // A name ending in a certain suffix loses its last three characters, so
                        // that its base name is looked up instead.
                        if (glyphName.EndsWith(ClientSettings.CloneDirectory(622782)))
                        {
                            glyphName = glyphName.Remove(glyphName.Length - 3);
                        }

                        // The Adobe glyph list is tried first, then two prefixed hex forms. A name
                        // that matches none of them assigns nothing, but the code still advances
                        // at the bottom of the branch.
                        if (PdfAdobeGlyphList.CloneDirectory.TryGetValue(glyphName, out c))
                        {
                            m_Encoding.CloneReference(code, c.ToString());
                        }
                        else if (glyphName.StartsWith(ClientSettings.CloneDirectory(519659)))
                        {
                            // After this prefix, exactly four hex digits are accepted. For
                            // example, "00E9" parses to 0xE9 = 233 and maps the code to U+00E9;
                            // any other length is skipped.
                            glyphName = glyphName.Substring(3);

                            if (glyphName.Length == 4)
                            {
                                int unicode = 0;
                                if (int.TryParse(glyphName, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out unicode))
                                {
                                    m_Encoding.CloneReference(code, ((char)unicode).ToString());
                                }
                            }
                        }
                        else if (glyphName.StartsWith(ClientSettings.CloneDirectory(127670)))
                        {
                            // After this one-character prefix, any number of hex digits is
                            // accepted. BMP values are stored as one char, except values in the
                            // surrogate range 0xD800 to 0xDFFF, which are skipped. Values up to
                            // 0x10FFFF become a surrogate pair, so "1F600" gives 128512 and a
                            // two-char string. Text that fails to parse as hex assigns nothing.
                            glyphName = glyphName.Substring(1);

                            if (glyphName.Length > 0)
                            {
                                int unicode = 0;
                                if (int.TryParse(glyphName, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out unicode))
                                {
                                    if (unicode <= 0xFFFF)
                                    {
                                        if (unicode < 0xD800 || unicode > 0xDFFF)
                                        {
                                            m_Encoding.CloneReference(code, ((char)unicode).ToString());
                                        }
                                    }
                                    else if (unicode <= 0x10FFFF)
                                    {
                                        m_Encoding.CloneReference(code, char.ConvertFromUtf32(unicode));
                                    }
                                }
                            }
                        }

                        // The code advances for every name, whether or not a mapping was stored.
                        code++;
                    }
                    else
                    {
                        PdfCosNumber charCode = differences[i] as PdfCosNumber;
                        if (charCode != null)
                        {
                            // A number resets the current code and does not itself advance it; the
                            // cast drops any fractional part.
                            code = (int)charCode.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the decoded ToUnicode stream token by token. Hex-string tokens are rewritten as
        /// hex text inside 0x3C...0x3E delimiters in tempBuffer, so each DecodeMapTo parser
        /// receives one textual entry. count tracks how many strings the current entry holds: two
        /// complete a bfchar entry and three complete a range. Keyword tokens switch the three mode
        /// flags on and off.
        /// </summary>
        private void CreateMap(PdfCosStream toUnicode)
        {
            // DeleteNode fills this fixed buffer with one token; tempBuffer grows through
            // EnsureCapacity as entries accumulate.
            byte[] toUnicodeBytes = new byte[0x4000];
            byte[] tempBuffer = new byte[0x4000];
            int tempLength = 0;

            byte[] hexCharacters = new byte[] { 0x30, 0x31, 0x32, 0x33, 0x34, 0x35, 0x36, 0x37, 0x38, 0x39, 0x41, 0x42, 0x43, 0x44, 0x45, 0x46 };

            bool is_beginbfrange = false;
            bool is_begincidrange = false;
            bool is_beginbfchar = false;

            PdfBlockStream stream = toUnicode.DecodedStream as PdfBlockStream;

            bool is_end = false;
            int numRead = 0;
            int count = 0;

            NodeInfo nodeInfo;
            SelectionContext pdfObject = new SelectionContext(stream);
            while (!is_end)
            {
                // A negative read count means no more tokens, and parsing stops.
                numRead = pdfObject.AddOutline.DeleteNode(toUnicodeBytes, out nodeInfo);

                if (numRead < 0)
                {
                    is_end = true;
                    break;
                }

                switch (nodeInfo)
                {
                    // These two token kinds end parsing.
                    case NodeInfo.colorCount:
                    case NodeInfo.childWrapper:
                        is_end = true;
                        break;

                    case NodeInfo.propStoreCollection:

                        // This token kind starts a run that lasts until an activeNode token.
                        // Tokens of this kind are copied raw, hex-string tokens are rewritten as
                        // delimited hex text, and other kinds in between are dropped.
                        while (nodeInfo != NodeInfo.activeNode && nodeInfo != NodeInfo.colorCount && nodeInfo != NodeInfo.childWrapper)
                        {
                            if (nodeInfo == NodeInfo.propStoreCollection)
                            {
                                tempBuffer = EnsureCapacity(tempBuffer, tempLength + numRead);
                                Array.Copy(toUnicodeBytes, 0, tempBuffer, tempLength, numRead);
                                tempLength += numRead;
                            }
                            else if (nodeInfo == NodeInfo.nextGenerator)
                            {
                                // The space needed is two hex digits per byte plus the two
                                // delimiter bytes.
                                tempBuffer = EnsureCapacity(tempBuffer, tempLength + 2 * numRead + 2);
                                tempBuffer[tempLength++] = 0x3C;

                                for (int i = 0; i < numRead; i++)
                                {
                                    tempBuffer[tempLength++] = hexCharacters[toUnicodeBytes[i] / 0x10];
                                    tempBuffer[tempLength++] = hexCharacters[toUnicodeBytes[i] % 0x10];
                                }

                                tempBuffer[tempLength++] = 0x3E;
                            }

                            numRead = pdfObject.AddOutline.DeleteNode(toUnicodeBytes, out nodeInfo);
                        }

                        // activeNode closes the run: it is appended and, in bfrange mode, the
                        // whole buffer is decoded as one range. Reaching an end token instead
                        // stops the whole parse.
                        if (nodeInfo == NodeInfo.activeNode)
                        {
                            tempBuffer = EnsureCapacity(tempBuffer, tempLength + numRead);
                            Array.Copy(toUnicodeBytes, 0, tempBuffer, tempLength, numRead);
                            tempLength += numRead;

                            if (is_beginbfrange)
                            {
                                DecodeMapToBfRange(tempBuffer, tempLength);
                            }

                            // Reset so the next entry starts with an empty buffer.
                            count = 0;
                            tempLength = 0;
                        }
                        else
                        {
                            is_end = true;
                        }

                        break;

                    case NodeInfo.syncObjectHandle:

                        // In cidrange mode this token completes the entry after two strings, and
                        // its bytes are parsed as a decimal number by DecodeMapToCidRange. In
                        // other modes it is ignored.
                        if (is_begincidrange)
                        {
                            tempBuffer = EnsureCapacity(tempBuffer, tempLength + numRead);
                            for (int i = 0; i < numRead; i++)
                            {
                                tempBuffer[tempLength++] = toUnicodeBytes[i];
                            }

                            DecodeMapToCidRange(tempBuffer, tempLength);

                            count = 0;
                            tempLength = 0;
                        }

                        break;

                    case NodeInfo.nextGenerator:

                        // The same hex rewrite as in the run above; each string adds one to count.
                        tempBuffer = EnsureCapacity(tempBuffer, tempLength + 2 * numRead + 2);
                        tempBuffer[tempLength++] = 0x3C;

                        for (int i = 0; i < numRead; i++)
                        {
                            tempBuffer[tempLength++] = hexCharacters[toUnicodeBytes[i] / 0x10];
                            tempBuffer[tempLength++] = hexCharacters[toUnicodeBytes[i] % 0x10];
                        }

                        tempBuffer[tempLength++] = 0x3E;

                        count++;

                        // In bfchar mode, two strings are the source and destination and are
                        // decoded at once. Outside every mode, the pair is discarded. In range
                        // modes the entry waits for a third part.
                        if (count == 2)
                        {
                            if (is_beginbfchar)
                            {
                                DecodeMapToBfChar(tempBuffer, tempLength);
                                count = 0;
                                tempLength = 0;
                            }
                            else if (!(is_beginbfrange || is_begincidrange))
                            {
                                count = 0;
                                tempLength = 0;
                            }
                        }

                        // A third string completes a range entry. This is reached only in the
                        // range modes, because the other modes reset count at two.
                        if (count == 3)
                        {
                            if (is_beginbfrange)
                            {
                                DecodeMapToBfRange(tempBuffer, tempLength);
                            }
                            else if (is_begincidrange)
                            {
                                DecodeMapToCidRange(tempBuffer, tempLength);
                            }

                            count = 0;
                            tempLength = 0;
                        }

                        break;

                    case NodeInfo.variableCollection:

                        // Keyword text is decoded with the default encoding and compared with six
                        // fixed names: three begin a mode and reset the entry, and three only
                        // clear their mode flag.
                        string name = DatabaseSerializer.AttachConfig.NavigateLine(toUnicodeBytes, 0, numRead);

                        if (name == ClientSettings.CloneDirectory(622789))
                        {
                            is_beginbfchar = true;
                            count = 0;
                            tempLength = 0;
                        }

                        if (name == ClientSettings.CloneDirectory(622812))
                        {
                            is_beginbfrange = true;
                            count = 0;
                            tempLength = 0;
                        }

                        if (name == ClientSettings.CloneDirectory(618471))
                        {
                            is_begincidrange = true;
                            count = 0;
                            tempLength = 0;
                        }

                        if (name == ClientSettings.CloneDirectory(622837))
                        {
                            is_beginbfchar = false;
                        }

                        if (name == ClientSettings.CloneDirectory(622856))
                        {
                            is_beginbfrange = false;
                        }

                        if (name == ClientSettings.CloneDirectory(618519))
                        {
                            is_begincidrange = false;
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Returns the same array when it is already big enough. Otherwise it allocates at least
        /// double the old size; for example, a 0x4000 buffer that needs 0x4001 bytes becomes
        /// 0x8000. Callers must keep the returned reference, since Array.Resize replaces the array.
        /// </summary>
        private static byte[] EnsureCapacity(byte[] buffer, int length)
        {
            if (length > buffer.Length)
            {
                Array.Resize(ref buffer, Math.Max(length, buffer.Length * 2));
            }

            return buffer;
        }

        /// <summary>
        /// Parses one buffered range entry. The first two delimited hex strings are the low and
        /// high codes; later strings are destinations, read as four hex digits per UTF-16 char. A
        /// single destination is incremented across the range, and several destinations are taken
        /// one per code. For &lt;0041&gt;&lt;0043&gt;&lt;0061&gt;, codes 0x41, 0x42 and 0x43 map to
        /// U+0061, U+0062 and U+0063.
        /// </summary>
        private void DecodeMapToBfRange(byte[] stringBytes, int stringBytesLength)
        {
            int[] decodedValues = new int[2];
            int[] decodedLengths = new int[2];
            int decodedValuesIndex = 0;

            List<List<char>> destinationList = new List<List<char>>();
            List<char> destinationString = new List<char>();

            int charDecodedValue = 0;
            int charStringLength = 0;

            bool is_string_started = false;
            bool is_array_started = false;

            for (int i = 0; i < stringBytesLength; i++)
            {
                if (stringBytes[i] == 0x3C)
                {
                    is_string_started = true;
                    continue;
                }

                if (stringBytes[i] == 0x3E)
                {
                    is_string_started = false;

                    if (is_array_started)
                    {
                        // Leftover digits shorter than four are flushed as one char when the
                        // destination string closes.
                        if (charStringLength > 0)
                        {
                            destinationString.Add((char)charDecodedValue);
                            charDecodedValue = 0;
                            charStringLength = 0;
                        }

                        destinationList.Add(destinationString);
                        destinationString = new List<char>();
                    }
                    else
                    {
                        // The byte width comes from the digit count: "<0041>" has 4 digits, giving
                        // 2, which CloseDockingPane later records for each code.
                        decodedLengths[decodedValuesIndex] = charStringLength / 2;
                        decodedValues[decodedValuesIndex++] = charDecodedValue;

                        // Once both bounds are read, every further string counts as a destination,
                        // even without the 0x5B array marker.
                        if (decodedValuesIndex >= 2)
                        {
                            is_array_started = true;
                        }
                    }

                    charDecodedValue = 0;
                    charStringLength = 0;

                    continue;
                }

                if (stringBytes[i] == 0x5B)
                {
                    is_array_started = true;
                    continue;
                }

                if (stringBytes[i] == 0x5D)
                {
                    is_array_started = false;
                    continue;
                }

                if (is_string_started)
                {
                    // Each digit's value from XmlFileTable.Register is shifted in four bits at a
                    // time.
                    charDecodedValue = (charDecodedValue << 4) + XmlFileTable.Register(stringBytes[i]);
                    charStringLength++;

                    // Inside destinations, every four digits complete one char, so multi-char
                    // destinations are built up in order.
                    if (charStringLength == 4 && is_array_started)
                    {
                        destinationString.Add((char)charDecodedValue);
                        charDecodedValue = 0;
                        charStringLength = 0;
                    }
                }
            }

            // A single destination makes an incrementing range, in which only its last char steps
            // by one per code; otherwise the destinations are treated as a list indexed by offset
            // from the low code.
            if (destinationList.Count == 1)
            {
                List<char> destinationBuffer = destinationList[0];

                if (destinationBuffer.Count > 0)
                {
                    // Codes are clamped to 0 through 0xFFFF. Because the last char is shifted by
                    // however far the low bound was raised, each code keeps its original offset.
                    int firstCode = Math.Max(decodedValues[0], 0);
                    int lastCode = Math.Min(decodedValues[1], 0xFFFF);
                    int character = destinationBuffer[destinationBuffer.Count - 1] + (firstCode - decodedValues[0]);
                    destinationBuffer[destinationBuffer.Count - 1] = (char)character;

                    for (int i = firstCode; i <= lastCode; i++)
                    {
                        string encoding = new string(destinationBuffer.ToArray());
                        // Every code in the range also records the low bound's byte width, so
                        // Enable and ResolveAspect can later recognise one-byte and two-byte
                        // codes.
                        m_Encoding.CloneReference(i, encoding);

                        ((BuilderToken)m_Encoding).CloseDockingPane(i, decodedLengths[0]);

                        character++;
                        destinationBuffer[destinationBuffer.Count - 1] = (char)character;
                    }
                }
            }
            else
            {
                int firstCode = Math.Max(decodedValues[0], 0);
                int lastCode = Math.Min(decodedValues[1], 0xFFFF);

                for (int i = firstCode; i <= lastCode; i++)
                {
                    // Codes beyond the end of the destination list get no mapping.
                    int destinationListIndex = i - decodedValues[0];
                    if (destinationListIndex < destinationList.Count)
                    {
                        string encoding = new string(destinationList[destinationListIndex].ToArray());
                        m_Encoding.CloneReference(i, encoding);
                        ((BuilderToken)m_Encoding).CloseDockingPane(i, decodedLengths[0]);
                    }
                }
            }
        }

        /// <summary>
        /// Works like DecodeMapToBfRange, but the destination is a decimal number written outside
        /// the delimiters. Each code maps to a single char equal to that number plus the code's
        /// offset, so &lt;0020&gt;&lt;0022&gt; 100 gives 0x20, 0x21 and 0x22 the chars 100, 101 and
        /// 102.
        /// </summary>
        private void DecodeMapToCidRange(byte[] stringBytes, int stringBytesLength)
        {
            int[] decodedValues = new int[2];
            int[] decodedLengths = new int[2];
            int decodedValuesIndex = 0;

            List<List<char>> destinationList = new List<List<char>>();
            List<char> destinationString = new List<char>();

            int charDecodedValue = 0;
            int charStringLength = 0;

            bool is_string_started = false;
            bool is_array_started = false;

            for (int i = 0; i < stringBytesLength; i++)
            {
                if (stringBytes[i] == 0x3C)
                {
                    is_string_started = true;
                    continue;
                }

                if (stringBytes[i] == 0x3E)
                {
                    is_string_started = false;

                    if (is_array_started)
                    {
                        if (charStringLength > 0)
                        {
                            destinationString.Add((char)charDecodedValue);
                            charDecodedValue = 0;
                            charStringLength = 0;
                        }

                        destinationList.Add(destinationString);
                        destinationString = new List<char>();
                    }
                    else
                    {
                        decodedLengths[decodedValuesIndex] = charStringLength / 2;
                        decodedValues[decodedValuesIndex++] = charDecodedValue;

                        if (decodedValuesIndex >= 2)
                        {
                            is_array_started = true;
                        }
                    }

                    charDecodedValue = 0;
                    charStringLength = 0;

                    continue;
                }

                if (is_string_started)
                {
                    charDecodedValue = (charDecodedValue << 4) + XmlFileTable.Register(stringBytes[i]);
                    charStringLength++;

                    if (charStringLength == 4 && is_array_started)
                    {
                        destinationString.Add((char)charDecodedValue);
                        charDecodedValue = 0;
                        charStringLength = 0;
                    }

                    continue;
                }

                // Every byte outside the delimiters is read as a decimal digit. The value was
                // reset at the last closing delimiter, so for example bytes 0x31, 0x30, 0x30 give
                // 1*100 + 0*10 + 0 = 100.
                charDecodedValue = charDecodedValue * 10 + (stringBytes[i] - 0x30);
            }

            int firstCode = Math.Max(decodedValues[0], 0);
            int lastCode = Math.Min(decodedValues[1], 0xFFFF);

            for (int i = firstCode; i <= lastCode; i++)
            {
                // The char value is the start number plus the distance from the low code,
                // truncated to 16 bits by the cast.
                string encoding = ((char)(charDecodedValue + i - decodedValues[0])).ToString();
                m_Encoding.CloneReference(i, encoding);

                ((BuilderToken)m_Encoding).CloseDockingPane(i, decodedLengths[0]);
            }
        }

        /// <summary>
        /// Parses one source/destination pair. The first delimited hex string is the code and sets
        /// the byte width; the second is read four hex digits per char. For
        /// &lt;0041&gt;&lt;0062&gt;, code 0x41 maps to U+0062. A mapping is stored only when
        /// exactly one destination was closed.
        /// </summary>
        private void DecodeMapToBfChar(byte[] stringBytes, int stringBytesLength)
        {
            int[] decodedValues = new int[1];
            int[] decodedLengths = new int[1];
            int decodedValuesIndex = 0;

            List<List<char>> destinationList = new List<List<char>>();
            List<char> destinationString = new List<char>();

            int charDecodedValue = 0;
            int charStringLength = 0;

            bool is_string_started = false;
            bool is_array_started = false;

            for (int i = 0; i < stringBytesLength; i++)
            {
                if (stringBytes[i] == 0x3C)
                {
                    is_string_started = true;
                    continue;
                }

                if (stringBytes[i] == 0x3E)
                {
                    is_string_started = false;

                    if (is_array_started)
                    {
                        destinationList.Add(destinationString);
                        destinationString = new List<char>();
                    }
                    else
                    {
                        decodedLengths[decodedValuesIndex] = charStringLength / 2;
                        decodedValues[decodedValuesIndex++] = charDecodedValue;

                        if (decodedValuesIndex >= 1)
                        {
                            is_array_started = true;
                        }
                    }

                    charDecodedValue = 0;
                    charStringLength = 0;

                    continue;
                }

                if (is_string_started)
                {
                    charDecodedValue = (charDecodedValue << 4) + XmlFileTable.Register(stringBytes[i]);
                    charStringLength++;

                    if (charStringLength == 4 && is_array_started)
                    {
                        destinationString.Add((char)charDecodedValue);
                        charDecodedValue = 0;
                        charStringLength = 0;
                    }
                }
            }

            if (destinationList.Count == 1)
            {
                string encoding = new string(destinationList[0].ToArray());
                m_Encoding.CloneReference(decodedValues[0], encoding);

                ((BuilderToken)m_Encoding).CloseDockingPane(decodedValues[0], decodedLengths[0]);
            }
        }

        #endregion

        #region Non-public members

        /// <summary>
        /// Set only during construction. It may be a BuilderToken wrapping another encoding, and
        /// its runtime type selects the branch in Register and DeployDatabase.
        /// </summary>
        private PdfEncoding m_Encoding;
        #endregion
    }
}
