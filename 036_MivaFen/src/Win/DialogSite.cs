/*
 * Turns the bytes of font-encoded text into Unicode text and into per-glyph records, using an
 * encoding picked from a PDF font dictionary. The constructor calls InitializeEncoding. That
 * method picks an encoding from the Encoding entry, which is either a name or a dictionary with
 * BaseEncoding and Differences. It may then wrap that encoding in a QueueSettings filled from a
 * ToUnicode CMap stream, or replace it based on the descendant font's CIDSystemInfo. The CMap
 * routines add their mappings to whatever object the encoding field holds at that moment, so the
 * field must be set before they run. RegisterClient and OrderDockingPane branch on the runtime
 * type of that object to decide how many bytes form one character code.
 */
using System.Collections.Generic;
using System.Text;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using System;
using System.Globalization;

namespace MivaFen.Win
{
    /// <summary>
    /// Represents a wrapper over simple and composite font encodings.
    /// </summary>
    internal class DialogSite
    {
        /// <summary>
        /// An encoding of the font.
        /// </summary>
        private PdfEncoding encoding = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="DialogSite"/> class.
        /// </summary>
        /// <param name="fontDictionary">A font dictionary.</param>
        /// <param name="encodings">A collection of the font encodings.</param>
        internal DialogSite(PdfCosDictionary fontDictionary, PdfEncodingCollection encodings)
        {
            // InitializeEncoding also writes the field as it works; assigning its return value
            // here leaves the field equal to its final choice.
            this.encoding = InitializeEncoding(fontDictionary, encodings);
        }

        /// <summary>
        /// Gets the encoding.
        /// </summary>
        internal PdfEncoding ConnectActivity
        {
            get
            {
                // Returns the same object the decoding methods branch on, not a copy.
                return this.encoding;
            }
        }

        /// <summary>
        /// Splits the font encoded text into glyphs.
        /// </summary>
        /// <param name="encodedText">A byte array of the font encoded text.</param>
        /// <returns>A collection of the text glyphs.</returns>
        internal List<PdfTextGlyph> RegisterClient(byte[] encodedText)
        {
            // Each branch below groups the bytes into codes in its own way and makes one
            // PdfTextGlyph per code. An empty input gives an empty list in every branch except
            // ActionSerializer, whose OrderEditor decides that case.
            List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();

            if (this.encoding is DatabaseInvoker)
            {
                // one byte per character
                for (int index = 0; index < encodedText.Length; index++)
                {
                    PdfTextGlyph glyph = new PdfTextGlyph();
                    // GenerateToolbar holds the raw byte as the code, and Text is built from the
                    // char array that ConnectMemory returns for it.
                    glyph.GenerateToolbar = encodedText[index];
                    glyph.Text = new string(this.encoding.ConnectMemory(encodedText[index]));
                    glyphs.Add(glyph);
                }
            }
            else if (this.encoding is ActionSerializer)
            {
                ActionSerializer serializer = this.encoding as ActionSerializer;
                // ActionSerializer splits the bytes itself, so its glyphs are added in the order
                // it returns them.
                glyphs.AddRange(serializer.OrderEditor(encodedText));
            }
            else if (this.encoding is QueueSettings)
            {
                // one or two bytes per character, as defined by the Unicode map
                QueueSettings unicodeEncoding = this.encoding as QueueSettings;
                for (int index = 0; index < encodedText.Length; index++)
                {
                    PdfTextGlyph glyph = new PdfTextGlyph();

                    // A byte accepted by ListComponent becomes a one-byte code; the two-byte test
                    // below can still replace it.
                    if (unicodeEncoding.ListComponent(encodedText[index]))
                    {
                        glyph.GenerateToolbar = encodedText[index];
                    }

                    if (index + 1 < encodedText.Length)
                    {
                        // The pair is read big-endian, for example bytes 0x01 and 0x41 give 1 *
                        // 256 + 65 = 321.
                        int code = encodedText[index] * 256 + encodedText[index + 1];

                        if (unicodeEncoding.AttachSolution(code))
                        {
                            // The second byte is consumed here and the loop's own increment steps
                            // past it, so the next glyph starts after the pair. SelectDisk is set
                            // to 2 only on this path.
                            index++;
                            glyph.GenerateToolbar = code;
                            glyph.SelectDisk = 2;
                        }
                    }

                    // If neither test matched, GenerateToolbar still holds the value a new
                    // PdfTextGlyph starts with, and that value is what gets looked up.
                    char[] characters = this.encoding.ConnectMemory(glyph.GenerateToolbar);

                    // A null result leaves Text unset, but the glyph is still added, so the glyph
                    // count follows the codes rather than the mapped characters.
                    if (characters != null)
                    {
                        glyph.Text = new string(characters);
                    }

                    glyphs.Add(glyph);
                }
            }
            else if (this.encoding is VectorHelper || this.encoding is BookmarkEditor)
            {
                // composite font
                for (int index = 0; index < encodedText.Length / 2; index++)
                {
                    PdfTextGlyph glyph = new PdfTextGlyph();
                    glyph.SelectDisk = 2;
                    // Every two bytes form one big-endian code. With an odd length the last byte
                    // is never read, so 5 bytes give 2 glyphs.
                    glyph.GenerateToolbar = encodedText[2 * index] * 256 + encodedText[2 * index + 1];
                    glyph.Text = new string(this.encoding.ConnectMemory(glyph.GenerateToolbar));
                    glyphs.Add(glyph);
                }
            }
            else
            {
                // no encoding available - each byte is taken as a character
                for (int index = 0; index < encodedText.Length; index++)
                {
                    PdfTextGlyph glyph = new PdfTextGlyph();
                    glyph.GenerateToolbar = encodedText[index];
                    // The byte becomes the char with the same number, in the range 0 to 255.
                    glyph.Text = ((char)encodedText[index]).ToString();
                    glyphs.Add(glyph);
                }
            }

            return glyphs;
        }

        /// <summary>
        /// Gets the text from the bytes of the font encoded text.
        /// </summary>
        /// <param name="encodedText">A byte array of the font encoded text.</param>
        /// <returns>A string containing the text.</returns>
        internal string OrderDockingPane(byte[] encodedText)
        {
            // Uses the same branches on the encoding type as RegisterClient, but appends
            // characters to one StringBuilder instead of building glyph records.
            StringBuilder text = new StringBuilder();

            if (this.encoding is DatabaseInvoker)
            {
                for (int index = 0; index < encodedText.Length; index++)
                {
                    text.Append(this.encoding.ConnectMemory(encodedText[index]));
                }
            }
            else if (this.encoding is ActionSerializer)
            {
                ActionSerializer serializer = this.encoding as ActionSerializer;
                // UpdateTemplate converts the whole byte array in one call.
                text.Append(serializer.UpdateTemplate(encodedText));
            }
            else
            {
                // Shared by the Unicode-map and composite branches below as the code passed to
                // ConnectMemory.
                int code = 0;

                if (this.encoding is QueueSettings)
                {
                    QueueSettings unicodeEncoding = this.encoding as QueueSettings;
                    for (int index = 0; index < encodedText.Length; index++)
                    {
                        // One-byte candidate first; a matching two-byte pair below takes priority
                        // over it.
                        if (unicodeEncoding.ListComponent(encodedText[index]))
                        {
                            code = encodedText[index];
                        }

                        if (index + 1 < encodedText.Length)
                        {
                            int twoByteCode = encodedText[index] * 256 + encodedText[index + 1];
                            if (unicodeEncoding.AttachSolution(twoByteCode))
                            {
                                // Consumes the second byte of the pair, exactly as RegisterClient
                                // does.
                                index++;
                                code = twoByteCode;
                            }
                        }

                        char[] characters = this.encoding.ConnectMemory(code);
                        // Codes without a mapping add nothing to the text.
                        if (characters != null)
                        {
                            text.Append(characters);
                        }
                    }
                }
                else if (this.encoding is VectorHelper || this.encoding is BookmarkEditor)
                {
                    for (int index = 0; index < encodedText.Length / 2; index++)
                    {
                        // Big-endian pairs again; an odd trailing byte is skipped, as in
                        // RegisterClient.
                        code = encodedText[2 * index] * 256 + encodedText[2 * index + 1];
                        text.Append(this.encoding.ConnectMemory(code));
                    }
                }
                else
                {
                    // no encoding available - each byte is taken as a character
                    for (int index = 0; index < encodedText.Length; index++)
                    {
                        // Each byte becomes the char with the same number.
                        text.Append((char)encodedText[index]);
                    }
                }
            }

            return text.ToString();
        }

        /// <summary>
        /// Preprocesses a font dictionary.
        /// </summary>
        /// <param name="fontDictionary">A font dictionary.</param>
        /// <param name="encodings">A collection of the font encodings.</param>
        /// <returns>The encoding of the font.</returns>
        private PdfEncoding InitializeEncoding(PdfCosDictionary fontDictionary, PdfEncodingCollection encodings)
        {
            // Cleared first, so the checks below see only what this call's ApplyEncoding steps
            // choose.
            this.encoding = null;

            bool isStandardFont = false;
            string encodingName = "";

            PdfCosObject encodingObject = fontDictionary[PdfNames.Encoding];

            if (fontDictionary[PdfNames.Encoding] != null)
            {
                PdfCosDictionary encodingDictionary = encodingObject as PdfCosDictionary;

                if (encodingDictionary != null)
                {
                    // A dictionary gets a fresh base encoding plus its Differences. encodingName
                    // stays empty and isStandardFont stays false, so any ToUnicode stream is
                    // applied below.
                    ApplyEncoding(encodingDictionary);
                }
                else
                {
                    PdfCosName name = encodingObject as PdfCosName;
                    if (name == null)
                    {
                        // An entry that is neither a dictionary nor a name is treated as
                        // WinAnsiEncoding.
                        name = PdfNames.WinAnsiEncoding;
                    }

                    encodingName = name.Value;

                    // Only the WinAnsiEncoding name can mark the font as standard, and a standard
                    // font skips its ToUnicode stream below.
                    isStandardFont = encodingName == PdfNames.WinAnsiEncoding.Value;
                    if (isStandardFont)
                    {
                        // a font with an embedded font program is not a standard font
                        PdfCosDictionary descriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
                        if (descriptor != null)
                        {
                            PdfCosStream fontFile = descriptor[PdfNames.FontFile] as PdfCosStream;
                            PdfCosStream fontFile2 = descriptor[PdfNames.FontFile2] as PdfCosStream;
                            PdfCosStream fontFile3 = descriptor[PdfNames.FontFile3] as PdfCosStream;
                            // Takes the first of FontFile, FontFile2 and FontFile3 that is a
                            // stream. The font stays standard only when none of the three is a
                            // stream, and also when there is no descriptor at all.
                            isStandardFont = (fontFile != null ? fontFile : (fontFile2 != null ? fontFile2 : fontFile3)) == null;
                        }
                    }

                    // createNew is false because no Differences will be written into this
                    // encoding.
                    ApplyEncoding(name, false);

                    if (this.encoding == null && encodings != null)
                    {
                        // Fallback to the caller's collection: the name is matched against each
                        // entry's LoadOptions and the first match wins. A null or empty collection
                        // leaves the encoding as it is.
                        for (int index = 0; index < encodings.Count; index++)
                        {
                            if (encodingName == encodings[index].LoadOptions)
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
                // default font encoding in use
                ApplyEncoding(PdfNames.WinAnsiEncoding, false);
            }

            PdfCosStream toUnicode = fontDictionary[PdfNames.ToUnicode] as PdfCosStream;

            // The QueueSettings must be in place before ParseToUnicode runs, because the CMap
            // routines cast this.encoding to QueueSettings to store code lengths. The encoding
            // chosen so far is handed to its constructor.
            if (!isStandardFont && toUnicode != null)
            {
                this.encoding = new QueueSettings(this.encoding);
                ParseToUnicode(toUnicode);
            }

            // This runs only when the Encoding name equals the string from
            // ActivatorEditor.ConnectActivity(26322) and there is no ToUnicode stream. The
            // character collection then chooses the encoding, replacing what ApplyEncoding picked
            // for that name.
            if (encodingName == ActivatorEditor.ConnectActivity(26322) && toUnicode == null)
            {
                PdfCosArray descendantFonts = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;

                if (descendantFonts != null)
                {
                    // Only the first descendant font is read; if that entry is not a dictionary,
                    // the encoding stays unchanged.
                    fontDictionary = descendantFonts[0] as PdfCosDictionary;
                    if (fontDictionary != null)
                    {
                        PdfCosDictionary systemInfo = fontDictionary[PdfNames.CIDSystemInfo] as PdfCosDictionary;
                        if (systemInfo != null)
                        {
                            string registry = systemInfo.GetKeyValueAsString(PdfNames.Registry, "");
                            string ordering = systemInfo.GetKeyValueAsString(PdfNames.Ordering, "");
                            // The key is Registry, then a separator string from ActivatorEditor,
                            // then Ordering. A missing entry counts as an empty string, and a key
                            // matching neither collection keeps the current encoding.
                            string characterCollection = registry + ActivatorEditor.ConnectActivity(34299) + ordering;

                            if (characterCollection == ActivatorEditor.ConnectActivity(644800))
                            {
                                this.encoding = WindowConverter.RemoveAssistant;
                            }
                            else if (characterCollection == ActivatorEditor.ConnectActivity(644819))
                            {
                                this.encoding = DockingPaneLayout.RemoveAssistant;
                            }
                        }
                    }
                }
            }

            return this.encoding;
        }

        /// <summary>
        /// Selects the font encoding by its name.
        /// </summary>
        /// <param name="name">An encoding name.</param>
        /// <param name="createNew">
        /// TRUE to create a new encoding instance that can be augmented;
        /// FALSE to use the shared encoding instance.</param>
        private void ApplyEncoding(PdfCosName name, bool createNew)
        {
            // Compares the name with strings from ActivatorEditor.ConnectActivity. Only the first
            // three groups and the fallback honour createNew. Four other groups assign a static
            // property whatever createNew is, and one always makes a new PaneStream.
            string value = name.Value;

            if (value == ActivatorEditor.ConnectActivity(644914) ||
                value == ActivatorEditor.ConnectActivity(73458) ||
                value == ActivatorEditor.ConnectActivity(644844))
            {
                // With createNew a fresh ToolboxQueue is made, otherwise the MemoryEditor property
                // is used. The two types differ here, while the next two groups use one type for
                // both cases.
                this.encoding = createNew ? (PdfEncoding)new ToolboxQueue() : MemoryEditor.RemoveAssistant;
            }
            else if (value == ActivatorEditor.ConnectActivity(493372))
            {
                this.encoding = createNew ? (PdfEncoding)new MemoryService() : MemoryService.RemoveAssistant;
            }
            else if (value == ActivatorEditor.ConnectActivity(489125))
            {
                this.encoding = createNew ? (PdfEncoding)new VectorSite() : VectorSite.RemoveAssistant;
            }
            else if (value == ActivatorEditor.ConnectActivity(542291) ||
                value == ActivatorEditor.ConnectActivity(542432) ||
                value == ActivatorEditor.ConnectActivity(541920) ||
                value == ActivatorEditor.ConnectActivity(71187) ||
                value == ActivatorEditor.ConnectActivity(71274) ||
                value == ActivatorEditor.ConnectActivity(71218) ||
                value == ActivatorEditor.ConnectActivity(542204) ||
                value == ActivatorEditor.ConnectActivity(71245) ||
                value == ActivatorEditor.ConnectActivity(71158) ||
                value == ActivatorEditor.ConnectActivity(542262))
            {
                // Ten names share this one property, and createNew is ignored.
                this.encoding = BookmarkEditor.RegisterGroup;
            }
            else if (value == ActivatorEditor.ConnectActivity(644879) ||
                value == ActivatorEditor.ConnectActivity(644959) ||
                value == ActivatorEditor.ConnectActivity(644990) ||
                value == ActivatorEditor.ConnectActivity(542177) ||
                value == ActivatorEditor.ConnectActivity(645021) ||
                value == ActivatorEditor.ConnectActivity(645048) ||
                value == ActivatorEditor.ConnectActivity(645077) ||
                value == ActivatorEditor.ConnectActivity(542233) ||
                value == ActivatorEditor.ConnectActivity(645106))
            {
                // Nine names share this property, and createNew is ignored.
                this.encoding = BookmarkEditor.PrintToolbar;
            }
            else if (value == ActivatorEditor.ConnectActivity(542050) ||
                value == ActivatorEditor.ConnectActivity(542075))
            {
                // A new PaneStream is created on every call, whatever createNew is.
                this.encoding = new PaneStream();
            }
            else if (value == ActivatorEditor.ConnectActivity(26322))
            {
                // Also the name that InitializeEncoding may later override by character
                // collection.
                this.encoding = ConnectionScope.SortSolution;
            }
            else if (value == ActivatorEditor.ConnectActivity(493349))
            {
                this.encoding = ConnectionScope.AttachStream;
            }
            else
            {
                // Any name not listed gets the same choice as the first group.
                this.encoding = createNew ? (PdfEncoding)new ToolboxQueue() : MemoryEditor.RemoveAssistant;
            }
        }

        /// <summary>
        /// Augments the font encoding with its differences.
        /// </summary>
        /// <param name="encodingDictionary">A font encoding.</param>
        private void ApplyEncoding(PdfCosDictionary encodingDictionary)
        {
            PdfCosName baseEncoding = encodingDictionary[PdfNames.BaseEncoding] as PdfCosName;
            if (baseEncoding == null)
            {
                // A missing BaseEncoding, or one that is not a name, defaults to WinAnsiEncoding.
                baseEncoding = PdfNames.WinAnsiEncoding;
            }

            // createNew is true, so for names that honour it the Differences below go into an
            // instance made just for this font.
            ApplyEncoding(baseEncoding, true);
            PdfCosArray differences = encodingDictionary[PdfNames.Differences] as PdfCosArray;

            if (differences != null)
            {
                // Differences mixes numbers and names: a number sets the running code, and each
                // name takes that code and then advances it by one. For example [32 /a /b 65 /c]
                // maps codes 32, 33 and 65. Names that come before any number start at code 0.
                int code = 0;

                for (int index = 0; index < differences.Length; index++)
                {
                    PdfCosName glyphName = differences[index] as PdfCosName;
                    if (glyphName != null)
                    {
                        // Drops the first character of the name value, then cuts three characters
                        // off the end when the name ends with the ActivatorEditor suffix string.
                        string name = glyphName.Value.Substring(1);
                        if (name.EndsWith(ActivatorEditor.ConnectActivity(645135)))
                        {
                            name = name.Remove(name.Length - 3);
                        }

                        char character;

                        // Names found in the glyph list map directly to their character.
                        if (PdfAdobeGlyphList.ConnectActivity.TryGetValue(name, out character))
                        {
                            this.encoding.DisposeSymbol(code, character.ToString());
                        }
                        else if (name.StartsWith(ActivatorEditor.ConnectActivity(543160)))
                        {
                            // After three characters are removed, only exactly four hex digits are
                            // used, giving one UTF-16 unit. Any other form leaves this code
                            // unmapped.
                            name = name.Substring(3);

                            if (name.Length == 4)
                            {
                                int unicode = 0;
                                if (int.TryParse(name, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out unicode))
                                {
                                    this.encoding.DisposeSymbol(code, ((char)unicode).ToString());
                                }
                            }
                        }
                        else if (name.StartsWith(ActivatorEditor.ConnectActivity(160623)))
                        {
                            // After one character is removed, hex of any length is parsed. Values
                            // up to 0xFFFF outside 0xD800 to 0xDFFF give one char, and values up
                            // to 0x10FFFF give a surrogate pair through ConvertFromUtf32. Larger
                            // or unparsable values are dropped.
                            name = name.Substring(1);

                            if (name.Length > 0)
                            {
                                int unicode = 0;

                                if (int.TryParse(name, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out unicode))
                                {
                                    if (unicode <= 0xFFFF)
                                    {
                                        if (unicode < 0xD800 || unicode > 0xDFFF)
                                        {
                                            this.encoding.DisposeSymbol(code, ((char)unicode).ToString());
                                        }
                                    }
                                    else if (unicode <= 0x10FFFF)
                                    {
                                        this.encoding.DisposeSymbol(code, char.ConvertFromUtf32(unicode));
                                    }
                                }
                            }
                        }

                        // The code advances even when the name was not mapped, so later names keep
                        // their positions.
                        code++;
                    }
                    else
                    {
                        PdfCosNumber number = differences[index] as PdfCosNumber;
                        if (number != null)
                        {
                            // A number restarts the running code at its value for the names that
                            // follow.
                            code = (int)number.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Prepares a Unicode mapping.
        /// </summary>
        /// <param name="characterMap">A character map (CMap).</param>
        private void ParseToUnicode(PdfCosStream characterMap)
        {
            // Tokens are read one at a time into a fixed 16384-byte buffer and copied into chunk.
            // Hex strings are rewritten there as hex text between the bytes 60 and 62, so the
            // Parse helpers read every entry the same way.
            byte[] token = new byte[16384];
            byte[] chunk = new byte[16384];
            int chunkLength = 0;

            byte[] hexDigits = new byte[] { 48, 49, 50, 51, 52, 53, 54, 55, 56, 57, 65, 66, 67, 68, 69, 70 }; // 0..9, A..F

            // One flag per section; each is set by its start keyword and cleared by its end
            // keyword in the versionEnabled case.
            bool inBfRange = false;
            bool inCidRange = false;
            bool inBfChar = false;

            PdfBlockStream stream = characterMap.DecodedStream as PdfBlockStream;
            bool done = false;
            int tokenLength = 0;
            // Counts hex strings in chunk since the last reset: 2 complete a single mapping and 3
            // complete a hex range.
            int hexStringCount = 0;

            ToolboxFactory parser = new ToolboxFactory(stream);

            while (!done)
            {
                ConfigStream tokenType;
                // ReduceGroup fills token and returns its length. A negative length ends parsing
                // at once, and mappings already added are kept.
                tokenLength = parser.SelectSolution.ReduceGroup(token, out tokenType);

                if (tokenLength < 0)
                {
                    return;
                }

                switch (tokenType)
                {
                    case ConfigStream.nameHandle:
                    case ConfigStream.userDataCollection:
                        // Either of these token types ends the loop.
                        done = true;
                        continue;

                    case ConfigStream.currentReason:
                        {
                            // Gathers tokens until a lineHandle token or the end. currentReason
                            // tokens are copied as they are and queryToken tokens as hex text;
                            // other types in between are read and dropped.
                            while (tokenType != ConfigStream.lineHandle &&
                                tokenType != ConfigStream.nameHandle &&
                                tokenType != ConfigStream.userDataCollection)
                            {
                                if (tokenType == ConfigStream.currentReason)
                                {
                                    if (!HasRoom(chunk, chunkLength, tokenLength, false))
                                    {
                                        // A chunk overflow stops the whole parse rather than
                                        // splitting an entry.
                                        return;
                                    }

                                    Array.Copy(token, 0, chunk, chunkLength, tokenLength);
                                    chunkLength += tokenLength;
                                }
                                else if (tokenType == ConfigStream.queryToken)
                                {
                                    if (!HasRoom(chunk, chunkLength, tokenLength, true))
                                    {
                                        return;
                                    }

                                    chunk[chunkLength++] = 60;

                                    for (int index = 0; index < tokenLength; index++)
                                    {
                                        chunk[chunkLength++] = hexDigits[token[index] / 16];
                                        chunk[chunkLength++] = hexDigits[token[index] % 16];
                                    }

                                    chunk[chunkLength++] = 62;
                                }

                                tokenLength = parser.SelectSolution.ReduceGroup(token, out tokenType);
                            }

                            // The lineHandle token's bytes close the chunk. The chunk is parsed
                            // only inside a range section, and then everything is reset.
                            if (tokenType == ConfigStream.lineHandle)
                            {
                                if (!HasRoom(chunk, chunkLength, tokenLength, false))
                                {
                                    return;
                                }

                                Array.Copy(token, 0, chunk, chunkLength, tokenLength);
                                chunkLength += tokenLength;

                                if (inBfRange)
                                {
                                    ParseBfRange(chunk, chunkLength);
                                }

                                hexStringCount = 0;
                                chunkLength = 0;
                                continue;
                            }

                            // Reaching the end inside this group stops parsing.
                            done = true;
                            continue;
                        }

                    case ConfigStream.lastFont:
                        {
                            // Outside a CID range section this token type is ignored.
                            if (!inCidRange)
                            {
                                continue;
                            }

                            if (!HasRoom(chunk, chunkLength, tokenLength, false))
                            {
                                return;
                            }

                            for (int index = 0; index < tokenLength; index++)
                            {
                                // The token bytes are added raw after the two code strings, so
                                // ParseCidRange reads them as the decimal start value.
                                chunk[chunkLength++] = token[index];
                            }

                            ParseCidRange(chunk, chunkLength);

                            hexStringCount = 0;
                            chunkLength = 0;
                            continue;
                        }

                    case ConfigStream.queryToken:
                        {
                            if (!HasRoom(chunk, chunkLength, tokenLength, true))
                            {
                                return;
                            }

                            // Each token byte becomes two uppercase hex digits, for example 0x3A
                            // gives 3 and A, wrapped in the bytes 60 and 62.
                            chunk[chunkLength++] = 60;

                            for (int index = 0; index < tokenLength; index++)
                            {
                                chunk[chunkLength++] = hexDigits[token[index] / 16];
                                chunk[chunkLength++] = hexDigits[token[index] % 16];
                            }

                            chunk[chunkLength++] = 62;

                            // In a bfchar section, source plus destination complete an entry at
                            // two strings. In a range section the count goes on to 3, and
                            // elsewhere the pair is discarded.
                            hexStringCount++;
                            if (hexStringCount == 2)
                            {
                                if (inBfChar)
                                {
                                    ParseBfChar(chunk, chunkLength);

                                    hexStringCount = 0;
                                    chunkLength = 0;
                                }
                                else
                                {
                                    if (!(inBfRange | inCidRange))
                                    {
                                        hexStringCount = 0;
                                        chunkLength = 0;
                                    }
                                }
                            }

                            // Only a third hex string completes a range here; a CID range with a
                            // numeric destination finishes in the lastFont case instead.
                            if (hexStringCount != 3)
                            {
                                continue;
                            }

                            if (inBfRange)
                            {
                                ParseBfRange(chunk, chunkLength);
                            }
                            else
                            {
                                if (inCidRange)
                                {
                                    ParseCidRange(chunk, chunkLength);
                                }
                            }

                            hexStringCount = 0;
                            chunkLength = 0;
                            continue;
                        }

                    case ConfigStream.versionEnabled:
                        {
                            // Keywords are decoded as text with the MemoryEditor encoding and
                            // compared with strings from ActivatorEditor.
                            string keyword = MemoryEditor.RemoveAssistant.EditDatabase(token, 0, tokenLength);

                            if (keyword == ActivatorEditor.ConnectActivity(645142))
                            {
                                // Start keywords clear any partial chunk, so leftovers from
                                // earlier tokens can't join the first entry of the section.
                                inBfChar = true;
                                hexStringCount = 0;
                                chunkLength = 0;
                            }

                            if (keyword == ActivatorEditor.ConnectActivity(645165))
                            {
                                inBfRange = true;
                                hexStringCount = 0;
                                chunkLength = 0;
                            }

                            if (keyword == ActivatorEditor.ConnectActivity(541816))
                            {
                                inCidRange = true;
                                hexStringCount = 0;
                                chunkLength = 0;
                            }

                            if (keyword == ActivatorEditor.ConnectActivity(645190))
                            {
                                // End keywords only clear their flag; chunk is reset by the next
                                // start keyword or the next completed entry.
                                inBfChar = false;
                            }

                            if (keyword == ActivatorEditor.ConnectActivity(645209))
                            {
                                inBfRange = false;
                            }

                            if (keyword == ActivatorEditor.ConnectActivity(541864))
                            {
                                inCidRange = false;
                            }

                            continue;
                        }

                    default:
                        {
                            // All other token types are skipped.
                            continue;
                        }
                }
            }
        }

        /// <summary>
        /// Determines whether a token fits into the remaining space of a map chunk.
        /// </summary>
        /// <param name="chunk">A map chunk.</param>
        /// <param name="chunkLength">The length of the data already in the chunk.</param>
        /// <param name="tokenLength">The length of the token.</param>
        /// <param name="hex">TRUE if the token is written as a hex string.</param>
        /// <returns>TRUE if the token fits; otherwise FALSE.</returns>
        private static bool HasRoom(byte[] chunk, int chunkLength, int tokenLength, bool hex)
        {
            if (tokenLength < 0)
            {
                // A negative length also reports no room, which makes every caller stop parsing.
                return false;
            }

            // A hex token needs two digits per byte plus the two delimiter bytes, so 10 bytes need
            // 22. The long keeps the sum from overflowing int.
            long needed = hex ? 2L * tokenLength + 2 : tokenLength;
            return chunkLength + needed <= chunk.Length;
        }

        /// <summary>
        /// Extracts a range map chunk with Unicode destinations.
        /// </summary>
        /// <param name="chunk">A map chunk.</param>
        /// <param name="length">The length of the data in the bytes.</param>
        private void ParseBfRange(byte[] chunk, int length)
        {
            // The first two hex strings are the low and high source codes. After that come the
            // destinations: hex strings between the bytes 91 and 93, or the single hex string
            // after the codes.
            int[] codes = new int[2];
            int[] codeLengths = new int[2];

            int codeCount = 0;
            List<List<char>> destinations = new List<List<char>>();
            List<char> destination = new List<char>();
            int value = 0;
            int digitCount = 0;
            bool inHexString = false;
            bool inDestination = false;

            for (int index = 0; index < length; index++)
            {
                if (chunk[index] == 60)
                {
                    inHexString = true;
                }
                else if (chunk[index] == 62)
                {
                    inHexString = false;

                    if (inDestination)
                    {
                        if (digitCount > 0)
                        {
                            // Digits left over after the last full group of four form one more
                            // char.
                            destination.Add((char)value);

                            value = 0;
                            digitCount = 0;
                        }

                        destinations.Add(destination);

                        destination = new List<char>();
                    }
                    else
                    {
                        // A code's byte length is half its hex digit count, so <0020> gives 2 and
                        // <20> gives 1. Only the low code's length is used later.
                        codeLengths[codeCount] = digitCount / 2;
                        codes[codeCount++] = value;

                        if (codeCount >= 2)
                        {
                            // Once two codes are read, every further hex string is a destination.
                            inDestination = true;
                        }
                    }

                    value = 0;
                    digitCount = 0;
                }
                else if (chunk[index] == 91)
                {
                    inDestination = true;
                }
                else if (chunk[index] == 93)
                {
                    inDestination = false;
                }
                else if (inHexString)
                {
                    // Each digit shifts four more bits into value through
                    // ClientCollection.RegisterClient.
                    value = (value << 4) + ClientCollection.RegisterClient(chunk[index]);
                    digitCount++;

                    // Destinations are split into chars of four hex digits each, so <00660066>
                    // gives two chars.
                    if (digitCount == 4 & inDestination)
                    {
                        destination.Add((char)value);

                        value = 0;
                        digitCount = 0;
                    }
                }
            }

            // codes are looked up as one or two bytes
            int lastCode = Math.Min(codes[1], 0xFFFF);
            if (codes[0] < 0)
            {
                return;
            }

            // A single destination is a start value whose last char rises by one per code. For
            // example <20> <22> <0041> maps codes 0x20, 0x21 and 0x22 to chars 0x41, 0x42 and
            // 0x43.
            if (destinations.Count == 1)
            {
                List<char> characters = destinations[0];

                if (characters.Count > 0)
                {
                    int lastCharacter = characters[characters.Count - 1];

                    // The loop stops at 0xFFFF even when the high code is larger, so 0xFFF0 to
                    // 0x1FFFF maps only 0xFFF0 to 0xFFFF.
                    for (int code = codes[0]; code <= lastCode; code++)
                    {
                        // The string is built before the increment, so the first code gets the
                        // destination unchanged. With <00660066> the codes get 0x66 0x66, then
                        // 0x66 0x67, and so on.
                        string text = new string(characters.ToArray());
                        this.encoding.DisposeSymbol(code, text);
                        (this.encoding as QueueSettings).ReplaceStream(code, codeLengths[0]);

                        lastCharacter++;

                        characters[characters.Count - 1] = (char)lastCharacter;
                    }
                }
            }
            else
            {
                // With a list, each code takes the destination at its offset from the low code.
                // Codes past the end of the list stay unmapped.
                for (int code = codes[0]; code <= lastCode; code++)
                {
                    int offset = code - codes[0];

                    if (offset < destinations.Count)
                    {
                        string text = new string(destinations[offset].ToArray());
                        this.encoding.DisposeSymbol(code, text);
                        (this.encoding as QueueSettings).ReplaceStream(code, codeLengths[0]);
                    }
                }
            }
        }

        /// <summary>
        /// Extracts a range map chunk with a numeric destination.
        /// </summary>
        /// <param name="chunk">A map chunk.</param>
        /// <param name="length">The length of the data in the bytes.</param>
        private void ParseCidRange(byte[] chunk, int length)
        {
            // Parses like ParseBfRange without destination lists. Bytes outside hex strings, which
            // follow the two codes, are read as decimal digits into value.
            int[] codes = new int[2];
            int[] codeLengths = new int[2];

            int codeCount = 0;
            List<List<char>> destinations = new List<List<char>>();
            List<char> destination = new List<char>();
            int value = 0;
            int digitCount = 0;
            bool inHexString = false;
            bool inDestination = false;

            for (int index = 0; index < length; index++)
            {
                if (chunk[index] == 60)
                {
                    inHexString = true;
                }
                else if (chunk[index] == 62)
                {
                    inHexString = false;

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
                        codeLengths[codeCount] = digitCount / 2;
                        codes[codeCount++] = value;

                        if (codeCount >= 2)
                        {
                            inDestination = true;
                        }
                    }

                    value = 0;
                    digitCount = 0;
                }
                else if (inHexString)
                {
                    value = (value << 4) + ClientCollection.RegisterClient(chunk[index]);
                    digitCount++;

                    if (digitCount == 4 & inDestination)
                    {
                        destination.Add((char)value);

                        value = 0;
                        digitCount = 0;
                    }
                }
                else
                {
                    // The digit 0 is byte 48 in the hexDigits table, so subtracting 48 gives the
                    // digit. value was reset at the last closing byte, so it holds only this
                    // number.
                    value = value * 10 + (chunk[index] - 48);
                }
            }

            // codes are looked up as one or two bytes
            int lastCode = Math.Min(codes[1], 0xFFFF);
            if (codes[0] < 0)
            {
                return;
            }

            for (int code = codes[0]; code <= lastCode; code++)
            {
                // Codes map to consecutive values from the start value, for example <10> <12> 100
                // gives chars 100, 101 and 102 for codes 0x10 to 0x12.
                char character = (char)(value + code - codes[0]);
                string text = character.ToString();

                this.encoding.DisposeSymbol(code, text);
                (this.encoding as QueueSettings).ReplaceStream(code, codeLengths[0]);
            }
        }

        /// <summary>
        /// Extracts a single character map chunk.
        /// </summary>
        /// <param name="chunk">A map chunk.</param>
        /// <param name="length">The length of the data in the bytes.</param>
        private void ParseBfChar(byte[] chunk, int length)
        {
            // Reads one source code, and every hex string after it is a destination. A mapping is
            // added only when exactly one destination was found.
            int[] codes = new int[1];
            int[] codeLengths = new int[1];

            int codeCount = 0;
            List<List<char>> destinations = new List<List<char>>();
            List<char> destination = new List<char>();
            int value = 0;
            int digitCount = 0;
            bool inHexString = false;
            bool inDestination = false;

            for (int index = 0; index < length; index++)
            {
                if (chunk[index] == 60)
                {
                    inHexString = true;
                }
                else if (chunk[index] == 62)
                {
                    inHexString = false;

                    if (inDestination)
                    {
                        // Digits left over after the last full group of four are not added to the
                        // destination.
                        destinations.Add(destination);

                        destination = new List<char>();
                    }
                    else
                    {
                        // The byte length is half the hex digit count, as in the range parsers.
                        codeLengths[codeCount] = digitCount / 2;
                        codes[codeCount++] = value;

                        if (codeCount >= 1)
                        {
                            inDestination = true;
                        }
                    }

                    value = 0;
                    digitCount = 0;
                }
                else if (inHexString)
                {
                    value = (value << 4) + ClientCollection.RegisterClient(chunk[index]);
                    digitCount++;

                    if (digitCount == 4 & inDestination)
                    {
                        destination.Add((char)value);

                        value = 0;
                        digitCount = 0;
                    }
                }
            }

            if (destinations.Count == 1)
            {
                string text = new string(destinations[0].ToArray());
                // The text and the source code's byte length are both stored for codes[0].
                this.encoding.DisposeSymbol(codes[0], text);
                (this.encoding as QueueSettings).ReplaceStream(codes[0], codeLengths[0]);
            }
        }
    }
}
