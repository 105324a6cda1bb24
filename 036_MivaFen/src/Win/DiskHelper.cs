/*
 * Turns the raw bytes of PDF text strings into Unicode text by choosing one PdfEncoding when a
 * font is loaded and then decoding byte arrays with it. The constructor runs CreateEncoding, which
 * reads the font dictionary's Encoding entry (a dictionary with a base encoding and Differences, a
 * name, or nothing). A matching entry from the supplied collection may replace that encoding, and
 * when a ToUnicode CMap stream is present the encoding is wrapped in an AspectManager filled from
 * it. LoadAspect returns one PdfTextGlyph per decoded code, while UpdatePage returns only the
 * joined text. Both branch on the runtime type of the encoding in the same order, so a change to
 * how codes are split in one should be made in the other.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;

namespace MivaFen.Win
{
    /// <summary>
    /// One instance is bound to one font dictionary; the encoding it uses is settled during
    /// construction and only read afterwards.
    /// </summary>
    internal class DiskHelper
    {
        /// <summary>
        /// Written directly by CreateEncoding, LoadPredefinedEncoding and LoadEncodingDictionary
        /// while they run, so those helpers depend on each other's assignments in call order.
        /// </summary>
        private PdfEncoding encoding;
        
        internal DiskHelper(PdfCosDictionary fontDictionary, PdfEncodingCollection encodings)
        {
            // CreateEncoding already assigns the field as it goes; this assignment stores its
            // return value, which is that same final object.
            this.encoding = CreateEncoding(fontDictionary, encodings);
        }

        internal PdfEncoding OpenNode
        {
            get
            {
                return encoding;
            }
        }

        /// <summary>
        /// Splits data into character codes according to the encoding kind and returns one glyph
        /// per code. DeploySelection holds the code, AddView is set to 2 for codes built from two
        /// bytes, and Text holds the mapped characters. An empty array yields an empty list.
        /// </summary>
        internal List<PdfTextGlyph> LoadAspect(byte[] data)
        {
            List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();

            // Every byte is one code, and the HideRegistry result for it becomes the glyph text.
            if (this.encoding is FunctionResolver)
            {
                for (int index = 0; index < data.Length; index++)
                {
                    PdfTextGlyph glyph = new PdfTextGlyph();
                    glyph.DeploySelection = data[index];
                    glyph.Text = new string(this.encoding.HideRegistry(data[index]));
                    glyphs.Add(glyph);
                }
            }
            else if (this.encoding is DeviceSerializer)
            {
                DeviceSerializer serializer = this.encoding as DeviceSerializer;
                // This encoding kind splits the bytes and builds the glyphs itself.
                glyphs.AddRange(serializer.DisableTextFile(data));
            }
            else if (this.encoding is AspectManager)
            {
                AspectManager mappedEncoding = this.encoding as AspectManager;
                // Each position is first tried as a single byte, then as a big-endian two-byte
                // code with the next byte. For example, bytes 0x01 0x41 form 1*256+65 = 321. When
                // QuoteLine accepts the pair it takes precedence, and index is advanced so the
                // second byte is not read again.
                for (int index = 0; index < data.Length; index++)
                {
                    PdfTextGlyph glyph = new PdfTextGlyph();
                    if (mappedEncoding.ToggleView(data[index]))
                    {
                        // If ToggleView rejects the byte, DeploySelection keeps the value a new
                        // PdfTextGlyph starts with, and that value is what gets looked up below
                        // unless the two-byte test succeeds.
                        glyph.DeploySelection = data[index];
                    }

                    if ((index + 1) < data.Length)
                    {
                        int code = ((data[index] * 256) + data[index + 1]);
                        if (mappedEncoding.QuoteLine(code))
                        {
                            index++;
                            glyph.DeploySelection = code;
                            glyph.AddView = 2;
                        }
                    }

                    // A null result leaves Text unset, but the glyph is still added, so the list
                    // length follows the number of codes consumed.
                    char[] chars = this.encoding.HideRegistry(glyph.DeploySelection);
                    if (chars != null)
                    {
                        glyph.Text = new string(chars);
                    }
                    glyphs.Add(glyph);
                }
            }
            else if ((this.encoding is ActivatorManager) || (this.encoding is DeploymentToken))
            {
                // Codes are always two bytes here; with an odd length the last byte is dropped, so
                // 5 bytes give 2 glyphs.
                for (int index = 0; index < (data.Length / 2); index++)
                {
                    PdfTextGlyph glyph = new PdfTextGlyph();
                    glyph.AddView = 2;
                    glyph.DeploySelection = ((data[2 * index] * 256) + data[(2 * index) + 1]);
                    glyph.Text = new string(this.encoding.HideRegistry(glyph.DeploySelection));
                    glyphs.Add(glyph);
                }
            }
            else
            {
                // With no recognised encoding kind, each byte becomes the char with the same
                // numeric value, e.g. 0xE9 becomes U+00E9.
                for (int index = 0; index < data.Length; index++)
                {
                    PdfTextGlyph glyph = new PdfTextGlyph();
                    glyph.DeploySelection = data[index];
                    glyph.Text = ((char)data[index]).ToString();
                    glyphs.Add(glyph);
                }
            }

            return glyphs;
        }

        /// <summary>
        /// Decodes data with the same splitting rules as LoadAspect but keeps only the text, so
        /// codes that map to nothing add no characters.
        /// </summary>
        internal string UpdatePage(byte[] data)
        {
            StringBuilder text = new StringBuilder();

            if (this.encoding is FunctionResolver)
            {
                for (int index = 0; index < data.Length; index++)
                {
                    text.Append(this.encoding.HideRegistry(data[index]));
                }
            }
            else if (this.encoding is DeviceSerializer)
            {
                DeviceSerializer serializer = this.encoding as DeviceSerializer;
                text.Append(serializer.HideConnection(data));
            }
            else
            {
                int code = 0;

                if (this.encoding is AspectManager)
                {
                    AspectManager mappedEncoding = this.encoding as AspectManager;
                    for (int index = 0; index < data.Length; index++)
                    {
                        // Reset for every position, so a byte rejected by ToggleView whose pair is
                        // also rejected by QuoteLine is looked up as code 0.
                        code = 0;
                        if (mappedEncoding.ToggleView(data[index]))
                        {
                            code = data[index];
                        }

                        if ((index + 1) < data.Length)
                        {
                            int twoByteCode = ((data[index] * 256) + data[index + 1]);
                            if (mappedEncoding.QuoteLine(twoByteCode))
                            {
                                // Skips the second byte of an accepted pair, so the next iteration
                                // starts after it.
                                index++;
                                code = twoByteCode;
                            }
                        }

                        char[] chars = this.encoding.HideRegistry(code);
                        if (chars != null)
                        {
                            text.Append(chars);
                        }
                    }
                }
                else if ((this.encoding is ActivatorManager) || (this.encoding is DeploymentToken))
                {
                    // Fixed two-byte big-endian codes; a trailing odd byte is ignored.
                    for (int index = 0; index < (data.Length / 2); index++)
                    {
                        code = ((data[2 * index] * 256) + data[(2 * index) + 1]);
                        text.Append(this.encoding.HideRegistry(code));
                    }
                }
                else
                {
                    for (int index = 0; index < data.Length; index++)
                    {
                        // Fallback: each byte is appended as the char with the same value.
                        text.Append((char)data[index]);
                    }
                }
            }

            return text.ToString();
        }

        /// <summary>
        /// Chooses the encoding in a fixed order: the font's Encoding entry or a default, then an
        /// optional override from encodings by name, then a ToUnicode wrapper, and finally a CID
        /// collection check that can replace everything chosen before it. Each step writes
        /// this.encoding, and the last value is returned.
        /// </summary>
        private PdfEncoding CreateEncoding(PdfCosDictionary fontDictionary, PdfEncodingCollection encodings)
        {
            this.encoding = null;
            bool isPlainWinAnsi = false;
            string encodingName = "";
            // The Encoding entry may be a dictionary, a name, or another object; a non-name object
            // falls back to the WinAnsiEncoding name.
            if (fontDictionary[PdfNames.Encoding] != null)
            {
                PdfCosDictionary encodingDictionary = fontDictionary[PdfNames.Encoding] as PdfCosDictionary;
                
                if (encodingDictionary != null)
                {
                    LoadEncodingDictionary(encodingDictionary);
                }
                else
                {
                    PdfCosName name = fontDictionary[PdfNames.Encoding] as PdfCosName;
                    
                    if (name == null)
                    {
                        name = PdfNames.WinAnsiEncoding;
                    }

                    encodingName = name.Value;
                    // isPlainWinAnsi is true only for WinAnsiEncoding with no embedded font file,
                    // and in that case a ToUnicode stream is ignored further down.
                    isPlainWinAnsi = (encodingName == PdfNames.WinAnsiEncoding.Value);
                    
                    if (isPlainWinAnsi)
                    {
                        PdfCosDictionary fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
                        
                        if (fontDescriptor != null)
                        {
                            PdfCosStream fontFile = fontDescriptor[PdfNames.FontFile] as PdfCosStream;
                            PdfCosStream fontFile2 = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;
                            PdfCosStream fontFile3 = fontDescriptor[PdfNames.FontFile3] as PdfCosStream;
                            // Takes the first non-null of FontFile, FontFile2 and FontFile3; any
                            // embedded font program clears the flag.
                            isPlainWinAnsi = ((fontFile != null) ? fontFile : ((fontFile2 != null) ? fontFile2 : fontFile3)) == null;
                        }
                    }

                    // Passing false makes the shared instance be used, since nothing here modifies
                    // it.
                    LoadPredefinedEncoding(name, false);
                    if (encodings != null)
                    {
                        for (int index = 0; index < encodings.Count; index++)
                        {
                            // The first collection entry whose RemoveLine equals the encoding name
                            // replaces the predefined encoding; with no match the predefined one
                            // stays.
                            if (encodingName == encodings[index].RemoveLine)
                            {
                                this.encoding = encodings[index];
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                // With no Encoding entry, isPlainWinAnsi stays false, so a ToUnicode stream is
                // still applied.
                LoadPredefinedEncoding(PdfNames.WinAnsiEncoding, false);
            }

            PdfCosStream toUnicode = fontDictionary[PdfNames.ToUnicode] as PdfCosStream;
            if ((!isPlainWinAnsi) && (toUnicode != null))
            {
                // The wrap must come before ParseToUnicode, because the parse methods cast
                // this.encoding to AspectManager when they record source code lengths. The earlier
                // encoding is passed into the new wrapper.
                this.encoding = new AspectManager(this.encoding);
                ParseToUnicode(toUnicode);
            }

            // Runs only for one specific encoding name and only when there is no ToUnicode stream.
            // Registry and Ordering from the first descendant font's CIDSystemInfo are joined with
            // a separator and compared with two collection strings. A match selects the
            // corresponding shared encoding; otherwise the earlier choice is kept.
            if ((encodingName == BitmapSet.OpenNode(26006)) && (toUnicode == null))
            {
                PdfCosArray descendantFonts = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;
                if (descendantFonts != null)
                {
                    fontDictionary = descendantFonts[0] as PdfCosDictionary;
                    if (fontDictionary != null)
                    {
                        PdfCosDictionary systemInfo = fontDictionary[PdfNames.CIDSystemInfo] as PdfCosDictionary;
                        if (systemInfo != null)
                        {
                            string registry = systemInfo.GetKeyValueAsString(PdfNames.Registry, "");
                            string ordering = systemInfo.GetKeyValueAsString(PdfNames.Ordering, "");

                            string collection = registry + BitmapSet.OpenNode(33983) + ordering;
                            
                            if (collection == BitmapSet.OpenNode(644484))
                            {
                                this.encoding = DatabaseEventArgs.ListDisk;
                            }
                            else if (collection == BitmapSet.OpenNode(644503))
                            {
                                this.encoding = ToolboxContext.ListDisk;
                            }
                        }
                    }
                }
            }

            return this.encoding;
        }

        /// <summary>
        /// Maps a predefined encoding name to an encoding and stores it in this.encoding. createNew
        /// only matters for the first three groups and the fallback, where it yields a fresh
        /// instance instead of the static one. LoadEncodingDictionary passes true because it then
        /// changes the result with UpdateClient. The other groups ignore the flag.
        /// </summary>
        private void LoadPredefinedEncoding(PdfCosName encodingName, bool createNew)
        {
            string name = encodingName.Value;

            if ((name == BitmapSet.OpenNode(644598)) || (name == BitmapSet.OpenNode(73142)) ||
                (name == BitmapSet.OpenNode(644528)))
            {
                this.encoding = createNew ? new IconTree() : BuilderInvoker.ListDisk;
            }
            else if (name == BitmapSet.OpenNode(493056))
            {
                this.encoding = createNew ? new ImageEventArgs() : ImageEventArgs.ListDisk;
            }
            else if (name == BitmapSet.OpenNode(488809))
            {
                this.encoding = createNew ? new DiskEventArgs() : DiskEventArgs.ListDisk;
            }
            else if ((name == BitmapSet.OpenNode(541975)) || (name == BitmapSet.OpenNode(542116)) ||
                (name == BitmapSet.OpenNode(541604)) || (name == BitmapSet.OpenNode(70871)) ||
                (name == BitmapSet.OpenNode(70958)) || (name == BitmapSet.OpenNode(70902)) ||
                (name == BitmapSet.OpenNode(541888)) || (name == BitmapSet.OpenNode(70929)) ||
                (name == BitmapSet.OpenNode(70842)) || (name == BitmapSet.OpenNode(541946)))
            {
                // Any of these names selects DeploymentToken.OrderSymbol.
                this.encoding = DeploymentToken.OrderSymbol;
            }
            else if ((name == BitmapSet.OpenNode(644563)) || (name == BitmapSet.OpenNode(644643)) ||
                (name == BitmapSet.OpenNode(644674)) || (name == BitmapSet.OpenNode(541861)) ||
                (name == BitmapSet.OpenNode(644705)) || (name == BitmapSet.OpenNode(644732)) ||
                (name == BitmapSet.OpenNode(644761)) || (name == BitmapSet.OpenNode(541917)) ||
                (name == BitmapSet.OpenNode(644790)))
            {
                // Any of these names selects DeploymentToken.RegisterNetwork.
                this.encoding = DeploymentToken.RegisterNetwork;
            }
            else if ((name == BitmapSet.OpenNode(541734)) || (name == BitmapSet.OpenNode(541759)))
            {
                // A new PluginSet is created on every call, whatever createNew is.
                this.encoding = new PluginSet();
            }
            else if (name == BitmapSet.OpenNode(26006))
            {
                this.encoding = ReferenceTable.RemoveIcon;
            }
            else if (name == BitmapSet.OpenNode(493033))
            {
                this.encoding = ReferenceTable.SelectPackage;
            }
            else
            {
                // Unrecognised names get the same encoding as the first group.
                this.encoding = createNew ? new IconTree() : BuilderInvoker.ListDisk;
            }
        }

        /// <summary>
        /// Loads the base encoding as a fresh instance, then applies the Differences array. A
        /// number sets the current code, and each following name is mapped to that code before the
        /// code is advanced. For example, [32 /space /exclam 65 /A] maps 32, 33 and 65.
        /// </summary>
        private void LoadEncodingDictionary(PdfCosDictionary encodingDictionary)
        {
            PdfCosName baseEncoding = encodingDictionary[PdfNames.BaseEncoding] as PdfCosName;
            if (baseEncoding == null)
            {
                // A missing or non-name BaseEncoding defaults to WinAnsiEncoding.
                baseEncoding = PdfNames.WinAnsiEncoding;
            }
            LoadPredefinedEncoding(baseEncoding, true);

            PdfCosArray differences = encodingDictionary[PdfNames.Differences] as PdfCosArray;
            if (differences != null)
            {
                int code = 0;

                for (int index = 0; index < differences.Length; index++)
                {
                    PdfCosName glyphName = differences[index] as PdfCosName;
                    if (glyphName != null)
                    {
                        // Drops the first character of the stored name value before any lookup.
                        string name = glyphName.Value.Substring(1);

                        // A fixed three-character suffix is removed so the base name can be looked
                        // up.
                        if (name.EndsWith(BitmapSet.OpenNode(644819)))
                        {
                            name = name.Remove(name.Length - 3);
                        }

                        char glyphChar;
                        // Resolution order: the glyph list first, then a prefix followed by
                        // exactly four hex digits, then a one-character prefix followed by a hex
                        // code point of any length. Names matching none of these leave the code
                        // unchanged.
                        if (PdfAdobeGlyphList.OpenNode.TryGetValue(name, out glyphChar))
                        {
                            this.encoding.UpdateClient(code, glyphChar.ToString());
                        }
                        else if (name.StartsWith(BitmapSet.OpenNode(542844)))
                        {
                            // After the three-character prefix, exactly four hex digits are
                            // required; a remainder of "0041" maps the code to 0x41.
                            name = name.Substring(3);
                            if (name.Length == 4)
                            {
                                int value = 0;
                                if (Int32.TryParse(name, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
                                {
                                    this.encoding.UpdateClient(code, ((char)value).ToString());
                                }
                            }
                        }
                        else if (name.StartsWith(BitmapSet.OpenNode(160307)))
                        {
                            name = name.Substring(1);
                            if (name.Length > 0)
                            {
                                int codePoint = 0;
                                if (Int32.TryParse(name, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out codePoint))
                                {
                                    // Values up to 0xFFFF become one char unless they fall in the
                                    // surrogate range 0xD800–0xDFFF, which is skipped. Values up
                                    // to 0x10FFFF become a surrogate pair, so 1F600 yields two
                                    // chars. Larger values are ignored.
                                    if (codePoint <= 0xFFFF)
                                    {
                                        if ((codePoint < 0xD800) || (codePoint > 0xDFFF))
                                        {
                                            this.encoding.UpdateClient(code, ((char)codePoint).ToString());
                                        }
                                    }
                                    else if (codePoint <= 0x10FFFF)
                                    {
                                        this.encoding.UpdateClient(code, Char.ConvertFromUtf32(codePoint));
                                    }
                                }
                            }
                        }

                        // Advances even when the name could not be resolved, so later names keep
                        // their positions in the array.
                        code++;
                    }
                    else
                    {
                        PdfCosNumber number = differences[index] as PdfCosNumber;
                        if (number != null)
                        {
                            // A number restarts the running code; the cast truncates any fraction.
                            code = (int)number.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the decoded CMap stream token by token and feeds its mapping sections into the
        /// AspectManager. Operands are collected in entry as text, with binary hex strings
        /// rewritten as angle-bracketed hex digits. Keyword tokens switch the bfchar, bfrange and
        /// cidrange flags. Two operands complete a bfchar entry; three complete a range, which is
        /// then passed to the matching Parse method.
        /// </summary>
        private void ParseToUnicode(PdfCosStream toUnicodeStream)
        {
            byte[] token = new byte[16384];
            byte[] entry = new byte[16384];
            int entryLength = 0;
            // Indexed by the high and low four bits of a byte to write it back as two hex digit
            // characters.
            byte[] hexDigits = new byte[] { 48, 49, 50, 51, 52, 53, 54, 55, 56, 57, 65, 66, 67, 68, 69, 70 };
            bool inBfRange = false;
            bool inCidRange = false;
            bool inBfChar = false;

            PdfBlockStream stream = toUnicodeStream.DecodedStream as PdfBlockStream;
            bool done = false;
            int tokenLength = 0;
            int operandCount = 0;
            ToolbarTable reader = new ToolbarTable(stream);
            while (!done)
            {
                PluginTree tokenType;
                // A negative length ends parsing at once; the mappings recorded so far are kept.
                tokenLength = reader.ExitSolution.FreeConfig(token, out tokenType);
                if (tokenLength < 0)
                {
                    done = true;
                    return;
                }

                switch (tokenType)
                {
                    case PluginTree.cancelID:
                    case PluginTree.rootCaption:
                        done = true;
                        break;
                    // Starts a group that is gathered until a firstMessage token. Raw tokens of
                    // this type are copied unchanged and query tokens are rewritten in
                    // angle-bracket hex, so one buffer holds a bfrange destination array for
                    // ParseBfRange to read.
                    case PluginTree.filterAvailable:
                        while ((tokenType != PluginTree.firstMessage) && (tokenType != PluginTree.cancelID) && (tokenType != PluginTree.rootCaption))
                        {
                            if (tokenType == PluginTree.filterAvailable)
                            {
                                // EnsureCapacity may return a new array, so the result must be
                                // stored back into entry before writing to it.
                                entry = EnsureCapacity(entry, entryLength + tokenLength);
                                Array.Copy(token, 0, entry, entryLength, tokenLength);
                                entryLength += tokenLength;
                            }
                            else if (tokenType == PluginTree.query)
                            {
                                entry = EnsureCapacity(entry, entryLength + (2 * tokenLength) + 2);
                                entry[entryLength++] = (byte)'<';

                                for (int index = 0; index < tokenLength; index++)
                                {
                                    entry[entryLength++] = hexDigits[token[index] / 16];
                                    entry[entryLength++] = hexDigits[token[index] % 16];
                                }

                                entry[entryLength++] = (byte)'>';
                            }

                            tokenLength = reader.ExitSolution.FreeConfig(token, out tokenType);
                        }

                        // The closing token is appended and the group is parsed only inside a
                        // bfrange section; the buffer and operand count are cleared either way. If
                        // the stream ends before the group closes, parsing stops.
                        if (tokenType == PluginTree.firstMessage)
                        {
                            entry = EnsureCapacity(entry, entryLength + tokenLength);
                            Array.Copy(token, 0, entry, entryLength, tokenLength);
                            entryLength += tokenLength;
                            if (inBfRange)
                            {
                                ParseBfRange(entry, entryLength);
                            }
                            operandCount = 0;
                            entryLength = 0;
                        }
                        else
                        {
                            done = true;
                        }
                        break;
                    case PluginTree.nextWrapper:
                        // Only meaningful inside cidrange: the raw token bytes become the third
                        // operand, which ParseCidRange reads as decimal digits, and the entry is
                        // parsed at once.
                        if (inCidRange)
                        {
                            entry = EnsureCapacity(entry, entryLength + tokenLength);
                            for (int index = 0; index < tokenLength; index++)
                            {
                                entry[entryLength++] = token[index];
                            }
                            ParseCidRange(entry, entryLength);
                            operandCount = 0;
                            entryLength = 0;
                        }
                        break;
                    case PluginTree.query:
                        entry = EnsureCapacity(entry, entryLength + (2 * tokenLength) + 2);
                        entry[entryLength++] = (byte)'<';

                        for (int index = 0; index < tokenLength; index++)
                        {
                            entry[entryLength++] = hexDigits[token[index] / 16];
                            entry[entryLength++] = hexDigits[token[index] % 16];
                        }

                        entry[entryLength++] = (byte)'>';
                        operandCount++;

                        // Two operands complete a bfchar entry; outside any section they are
                        // discarded, and inside a range section they wait for a third operand.
                        if (operandCount == 2)
                        {
                            if (inBfChar)
                            {
                                ParseBfChar(entry, entryLength);
                                operandCount = 0;
                                entryLength = 0;
                            }
                            else if (!(inBfRange | inCidRange))
                            {
                                operandCount = 0;
                                entryLength = 0;
                            }
                        }

                        // Three operands complete a range entry, including a cidrange whose third
                        // operand arrived as a hex string.
                        if (operandCount == 3)
                        {
                            if (inBfRange)
                            {
                                ParseBfRange(entry, entryLength);
                            }

                            else if (inCidRange)
                            {
                                ParseCidRange(entry, entryLength);
                            }

                            operandCount = 0;
                            entryLength = 0;
                        }
                        break;
                    case PluginTree.propStore:
                        break;
                }

                if (tokenType == PluginTree.propStore)
                {
                    // Keyword tokens are turned into a string with the shared encoding so they can
                    // be compared against the section keywords.
                    string keyword = BuilderInvoker.ListDisk.ExtractOptions(token, 0, tokenLength);
                    if (keyword == BitmapSet.OpenNode(644826))
                    {
                        // A begin keyword sets its flag and clears any partial entry; the matching
                        // end keywords further down clear only the flag.
                        inBfChar = true;
                        operandCount = 0;
                        entryLength = 0;
                    }

                    if (keyword == BitmapSet.OpenNode(644849))
                    {
                        inBfRange = true;
                        operandCount = 0;
                        entryLength = 0;
                    }

                    if (keyword == BitmapSet.OpenNode(541500))
                    {
                        inCidRange = true;
                        operandCount = 0;
                        entryLength = 0;
                    }

                    if (keyword == BitmapSet.OpenNode(644874))
                    {
                        inBfChar = false;
                    }

                    if (keyword == BitmapSet.OpenNode(644893))
                    {
                        inBfRange = false;
                    }

                    if (keyword == BitmapSet.OpenNode(541548))
                    {
                        inCidRange = false;
                    }
                }
            }
        }

        /// <summary>
        /// Returns a buffer holding at least required bytes, doubling when growing: a length of
        /// 16384 with 16390 required becomes 32768. The same array is returned when it already has
        /// room, so callers must always use the return value.
        /// </summary>
        private static byte[] EnsureCapacity(byte[] buffer, int required)
        {
            if (required > buffer.Length)
            {
                Array.Resize(ref buffer, Math.Max(required, buffer.Length * 2));
            }
            return buffer;
        }

        /// <summary>
        /// Parses "&lt;lo&gt; &lt;hi&gt; destination", where the destination is one hex string or a
        /// bracketed array of them. Hex digits are accumulated into value. The first two closing
        /// brackets outside a destination give the bounds, with byte lengths taken as digit counts
        /// halved.
        /// </summary>
        private void ParseBfRange(byte[] entry, int length)
        {
            int[] bounds = new int[2];
            int[] codeLengths = new int[2];
            int boundCount = 0;

            List<List<char>> destinations = new List<List<char>>();
            List<char> destination = new List<char>();

            int value = 0;
            int digitCount = 0;
            bool inHex = false;
            bool inDestination = false;

            for (int index = 0; index < length; index++)
            {
                if (entry[index] == '<')
                {
                    inHex = true;
                }
                else if (entry[index] == '>')
                {
                    inHex = false;

                    if (inDestination)
                    {
                        if (digitCount > 0)
                        {
                            destination.Add((char)value);
                            value = 0;
                            digitCount = 0;
                        }
                        destinations.Add(destination);
                        destination = new List<char>();
                    }
                    else
                    {
                        codeLengths[boundCount] = digitCount / 2;
                        bounds[boundCount++] = value;
                        if (boundCount >= 2)
                        {
                            inDestination = true;
                        }
                    }

                    value = 0;
                    digitCount = 0;
                }
                else if (entry[index] == '[')
                {
                    inDestination = true;
                }
                else if (entry[index] == ']')
                {
                    inDestination = false;
                }
                else if (inHex)
                {
                    value = (value << 4) + ActivityDictionary.LoadAspect(entry[index]);
                    digitCount++;

                    // Destination digits are split into UTF-16 units of four hex digits, so
                    // <00410042> yields 'A','B'. A shorter leftover group is added when its string
                    // closes.
                    if ((digitCount == 4) & inDestination)
                    {
                        destination.Add((char)value);
                        value = 0;
                        digitCount = 0;
                    }
                }
            }

            // With one destination, the last char is incremented for each code. For example,
            // <0020> <0022> <0041> maps 0x20, 0x21 and 0x22 to A, B and C.
            if (destinations.Count == 1)
            {
                List<char> chars = destinations[0];
                if (chars.Count > 0)
                {
                    int lastChar = chars[chars.Count - 1];

                    // Codes above 0xFFFF are never assigned; the code >= 0 test stops the loop if
                    // a bound is negative.
                    for (int code = bounds[0]; (code >= 0) && (code <= Math.Min(bounds[1], 0xFFFF)); code++)
                    {
                        // Built before incrementing, so the low bound gets the destination exactly
                        // as written.
                        string text = new string(chars.ToArray());

                        this.encoding.UpdateClient(code, text);
                        (this.encoding as AspectManager).CleanToolbox(code, codeLengths[0]);

                        lastChar++;
                        chars[chars.Count - 1] = (char)lastChar;
                    }
                }
            }
            else
            {
                // Array form: each code takes the destination at its offset from the low bound,
                // and codes beyond the array's length get no mapping.
                for (int code = bounds[0]; (code >= 0) && (code <= Math.Min(bounds[1], 0xFFFF)); code++)
                {
                    int offset = code - bounds[0];
                    if (offset < destinations.Count)
                    {
                        string text = new string(destinations[offset].ToArray());

                        this.encoding.UpdateClient(code, text);
                        (this.encoding as AspectManager).CleanToolbox(code, codeLengths[0]);
                    }
                }
            }
        }

        /// <summary>
        /// Parses "&lt;lo&gt; &lt;hi&gt; start", where start is decimal text, and maps consecutive
        /// codes to consecutive chars. For example, &lt;0020&gt; &lt;0022&gt; 100 maps 0x20..0x22
        /// to chars 100..102.
        /// </summary>
        private void ParseCidRange(byte[] entry, int length)
        {
            int[] bounds = new int[2];
            int[] codeLengths = new int[2];

            int boundCount = 0;

            List<List<char>> destinations = new List<List<char>>();
            List<char> destination = new List<char>();

            int value = 0;
            int digitCount = 0;
            bool inHex = false;
            bool inDestination = false;
            for (int index = 0; index < length; index++)
            {
                if (entry[index] == '<')
                {
                    inHex = true;
                }
                else if (entry[index] == '>')
                {
                    inHex = false;

                    if (inDestination)
                    {
                        if (digitCount > 0)
                        {
                            destination.Add((char)value);
                            value = 0;
                            digitCount = 0;
                        }
                        destinations.Add(destination);
                        destination = new List<char>();
                    }
                    else
                    {
                        codeLengths[boundCount] = digitCount / 2;
                        bounds[boundCount++] = value;
                        if (boundCount >= 2)
                        {
                            inDestination = true;
                        }
                    }

                    value = 0;
                    digitCount = 0;
                }
                else if (inHex)
                {
                    value = (value << 4) + ActivityDictionary.LoadAspect(entry[index]);
                    digitCount++;

                    if ((digitCount == 4) & inDestination)
                    {
                        destination.Add((char)value);
                        value = 0;
                        digitCount = 0;
                    }
                }
                else
                {
                    // Bytes outside angle brackets are read as decimal digits. value was cleared
                    // at the last closing bracket, so it ends up holding only the start number.
                    value = (value * 10) + (entry[index] - 48);
                }
            }

            for (int code = bounds[0]; (code >= 0) && (code <= Math.Min(bounds[1], 0xFFFF)); code++)
            {
                // The offset from the low bound is added to the start value, so each code steps
                // one char further.
                char mappedChar = (char)(value + code - bounds[0]);
                string text = mappedChar.ToString();

                this.encoding.UpdateClient(code, text);
                (this.encoding as AspectManager).CleanToolbox(code, codeLengths[0]);
            }
        }

        /// <summary>
        /// Parses "&lt;src&gt; &lt;dst&gt;" and records one mapping. The destination is split into
        /// four-hex-digit UTF-16 units, and digits left over after the last full group are not
        /// added.
        /// </summary>
        private void ParseBfChar(byte[] entry, int length)
        {
            int[] codes = new int[1];
            int[] codeLengths = new int[1];

            int codeCount = 0;

            List<List<char>> destinations = new List<List<char>>();
            List<char> destination = new List<char>();

            int value = 0;
            int digitCount = 0;
            bool inHex = false;
            bool inDestination = false;
            for (int index = 0; index < length; index++)
            {
                if (entry[index] == '<')
                {
                    inHex = true;
                }
                else if (entry[index] == '>')
                {
                    inHex = false;

                    if (inDestination)
                    {
                        destinations.Add(destination);
                        destination = new List<char>();
                    }
                    else
                    {
                        codeLengths[codeCount] = digitCount / 2;
                        codes[codeCount++] = value;
                        // The first closing bracket completes the source code; every later
                        // bracketed string counts as a destination.
                        if (codeCount >= 1)
                        {
                            inDestination = true;
                        }
                    }

                    value = 0;
                    digitCount = 0;
                }
                else if (inHex)
                {
                    value = (value << 4) + ActivityDictionary.LoadAspect(entry[index]);
                    digitCount++;

                    if ((digitCount == 4) & inDestination)
                    {
                        destination.Add((char)value);
                        value = 0;
                        digitCount = 0;
                    }
                }
            }

            // A mapping is recorded only when exactly one destination string was parsed; otherwise
            // the entry is dropped.
            if (destinations.Count == 1)
            {
                string text = new string(destinations[0].ToArray());
                this.encoding.UpdateClient(codes[0], text);
                (this.encoding as AspectManager).CleanToolbox(codes[0], codeLengths[0]);
            }
        }
    }
}
