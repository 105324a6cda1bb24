/*
 * Builds per-font text decoders for PDF content and holds them with other per-resource state.
 * AddinTable picks a PdfEncoding from a font dictionary's Encoding entry, its Differences array,
 * whether a font program is embedded, and an optional ToUnicode stream, then turns raw string
 * bytes into glyph lists or plain text. When a ToUnicode stream applies, the chosen encoding is
 * wrapped in a PartitionScope, and the stream is tokenized into operand groups that ParseBfChar,
 * ParseBfRange and ParseCidRange turn into code-to-text mappings and code byte lengths.
 * OutlineType keeps a dictionary plus decoder and font-metrics caches keyed by font dictionary,
 * and ConditionSettings adds two flags to it.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace MivaFen.Xamarin.Mac
{
    #region Supporting Types

    /// <summary>
    /// Per-dictionary holder: the two caches let a font dictionary seen again reuse its AddinTable
    /// and PdfFontMetrics instead of rebuilding them.
    /// </summary>
    internal class OutlineType
    {
        private PdfCosDictionary dictionary;
        private Dictionary<PdfCosDictionary, AddinTable> decoders;
        private Dictionary<PdfCosDictionary, PdfFontMetrics> fontMetrics;
        /// <summary>
        /// Not set by the constructor, so BatchBuildDatabase returns null until its setter is
        /// called.
        /// </summary>
        private PdfEncodingCollection encodings;
        private PdfTextExtractionContext extractionContext;

        /// <summary>
        /// Starts with empty caches and a fresh extraction context, while encodings stays null.
        /// </summary>
        internal OutlineType(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
            decoders = new Dictionary<PdfCosDictionary, AddinTable>();
            fontMetrics = new Dictionary<PdfCosDictionary, PdfFontMetrics>();
            extractionContext = new PdfTextExtractionContext();
        }

        internal PdfCosDictionary PublishVector
        {
            get
            {
                return dictionary;
            }
            set
            {
                dictionary = value;
            }
        }

        internal Dictionary<PdfCosDictionary, AddinTable> ListTeltanex
        {
            get
            {
                return decoders;
            }
        }

        internal Dictionary<PdfCosDictionary, PdfFontMetrics> DisableMethod
        {
            get
            {
                return fontMetrics;
            }
        }

        internal PdfEncodingCollection BatchBuildDatabase
        {
            get
            {
                return encodings;
            }
            set
            {
                encodings = value;
            }
        }

        internal PdfTextExtractionContext TestCondition
        {
            get
            {
                return extractionContext;
            }
            set
            {
                extractionContext = value;
            }
        }

        /// <summary>
        /// Empties both caches and drops the dictionary, so PublishVector returns null until it is
        /// set again. The encoding collection and extraction context are kept.
        /// </summary>
        internal void PrintMemory()
        {
            decoders.Clear();
            fontMetrics.Clear();
            dictionary = null;
        }
    }

    /// <summary>
    /// Decodes string bytes for one font. All parsing happens in the constructor, so PrintTextFile
    /// and OpenDrive only dispatch on the encoding object that was chosen there.
    /// </summary>
    internal class AddinTable
    {
        private PdfEncoding encoding;

        internal AddinTable(PdfCosDictionary fontDictionary, PdfEncodingCollection customEncodings)
        {
            // CreateEncoding already assigns this.encoding itself and returns the same object, so
            // this assignment stores the value it already holds.
            this.encoding = CreateEncoding(fontDictionary, customEncodings);
        }

        internal PdfEncoding RegisterOutline
        {
            get
            {
                return encoding;
            }
        }

        /// <summary>
        /// Returns one PdfTextGlyph per decoded code. The first branch whose type test matches the
        /// runtime type of the encoding decides how the bytes are split into codes.
        /// </summary>
        internal List<PdfTextGlyph> PrintTextFile(byte[] data)
        {
            List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();

            if (this.encoding is AspectSerializer)
            {
                // Single-byte codes: each byte is its own code, and its text comes from the
                // encoding's ListTemplate lookup.
                for (int index = 0; index < data.Length; index++)
                {
                    PdfTextGlyph glyph = new PdfTextGlyph();
                    glyph.ReplaceDockingPane = data[index];
                    glyph.Text = new string(this.encoding.ListTemplate(data[index]));
                    glyphs.Add(glyph);
                }
            }
            else if (this.encoding is SelectionCollection)
            {
                SelectionCollection selection = this.encoding as SelectionCollection;
                // This encoding type splits and decodes the bytes itself, and its glyphs are
                // appended unchanged.
                glyphs.AddRange(selection.DisableMethod(data));
            }
            else if (this.encoding is PartitionScope)
            {
                PartitionScope partition = this.encoding as PartitionScope;
                // Codes of mixed width from a ToUnicode map: a one-byte code is taken when
                // AddPackage accepts the byte, and a two-byte code replaces it when SplitMemory
                // accepts the pair. For example, bytes 0x01 0x41 form 0x01*256+0x41 = 321, which
                // consumes both bytes and marks the glyph as two bytes wide.
                for (int index = 0; index < data.Length; index++)
                {
                    PdfTextGlyph glyph = new PdfTextGlyph();

                    if (partition.AddPackage(data[index]))
                    {
                        glyph.ReplaceDockingPane = data[index];
                    }

                    // The last byte has no partner, so only the single-byte test applies to it.
                    if ((index + 1) < data.Length) // Two bytes input.
                    {
                        int code = data[index] * 256 + data[index + 1];
                        if (partition.SplitMemory(code))
                        {
                            index++;
                            glyph.ReplaceDockingPane = code;
                            glyph.DeleteProcess = 2;
                        }
                    }

                    // When the lookup returns null, the glyph is still added but its Text is left
                    // unset.
                    char[] text = this.encoding.ListTemplate(glyph.ReplaceDockingPane);
                    if (text != null)
                    {
                        glyph.Text = new string(text);
                    }
                    glyphs.Add(glyph);
                }
            }
            else if (this.encoding is DeploymentList || this.encoding is ActivityStream)
            {
                // Fixed two-byte big-endian codes. The loop runs data.Length / 2 times, so a
                // trailing odd byte is ignored: 5 bytes give 2 glyphs.
                for (int index = 0; index < (data.Length / 2); index++)
                {
                    PdfTextGlyph glyph = new PdfTextGlyph();
                    glyph.DeleteProcess = 2;
                    glyph.ReplaceDockingPane = data[2 * index] * 256 + data[2 * index + 1];
                    glyph.Text = new string(this.encoding.ListTemplate(glyph.ReplaceDockingPane));
                    glyphs.Add(glyph);
                }
            }
            else
            {
                // With no encoding type matched, each byte value becomes the char with the same
                // number.
                for (int index = 0; index < data.Length; index++)
                {
                    PdfTextGlyph glyph = new PdfTextGlyph();
                    glyph.ReplaceDockingPane = data[index];
                    glyph.Text = ((char)data[index]).ToString();
                    glyphs.Add(glyph);
                }
            }

            return glyphs;
        }

        /// <summary>
        /// Text-only counterpart of PrintTextFile. It uses the same type dispatch and the same ways
        /// of splitting codes, but appends the decoded characters to one string.
        /// </summary>
        internal string OpenDrive(byte[] data)
        {
            StringBuilder text = new StringBuilder();
            if (this.encoding is AspectSerializer)
            {
                for (int index = 0; index < data.Length; index++)
                {
                    text.Append(this.encoding.ListTemplate(data[index]));
                }
            }
            else if (this.encoding is SelectionCollection)
            {
                SelectionCollection selection = this.encoding as SelectionCollection;
                text.Append(selection.TestCondition(data));
            }
            else
            {
                int code = 0;
                if (this.encoding is PartitionScope)
                {
                    PartitionScope partition = this.encoding as PartitionScope;
                    for (int index = 0; index < data.Length; index++)
                    {
                        if (partition.AddPackage(data[index]))
                        {
                            code = data[index];
                        }
                        if ((index + 1) < data.Length)  // Two bytes input.
                        {
                            int twoByteCode = data[index] * 256 + data[index + 1];
                            if (partition.SplitMemory(twoByteCode))
                            {
                                index++;
                                code = twoByteCode;
                            }
                        }
                        char[] characters = this.encoding.ListTemplate(code);
                        if (characters != null)
                        {
                            text.Append(characters);
                        }
                    }
                }
                else if (this.encoding is DeploymentList || this.encoding is ActivityStream)
                {
                    // Same big-endian pairing as in PrintTextFile, with an odd last byte dropped.
                    for (int index = 0; index < (data.Length / 2); index++)
                    {
                        code = (data[2 * index] * 256) + data[(2 * index) + 1];
                        text.Append(this.encoding.ListTemplate(code));
                    }
                }
                else
                {
                    // Fallback in which each byte value becomes the char with that number.
                    for (int index = 0; index < data.Length; index++)
                    {
                        text.Append((char)data[index]);
                    }
                }
            }
            return text.ToString();
        }

        /// <summary>
        /// Chooses the encoding in three stages. First the Encoding entry is read: a dictionary
        /// goes through the Differences path, a name is checked against the custom encodings and
        /// then the built-in ones, and an absent entry falls back to WinAnsiEncoding. Next, a
        /// ToUnicode stream can wrap the result in a PartitionScope. Last, one named encoding with
        /// no ToUnicode stream may be replaced according to the descendant font's CIDSystemInfo.
        /// </summary>
        private PdfEncoding CreateEncoding(PdfCosDictionary fontDictionary, PdfEncodingCollection customEncodings)
        {
            // Cleared so that the custom-encoding search can test for null to see whether anything
            // matched.
            this.encoding = null;
            bool useStandardEncoding = false;
            string encodingName = "";

            if (fontDictionary[PdfNames.Encoding] != null)
            {
                PdfCosDictionary encodingDictionary = fontDictionary[PdfNames.Encoding] as PdfCosDictionary;
                if (encodingDictionary != null)
                {
                    LoadEncoding(encodingDictionary);
                }
                else
                {
                    // An Encoding value that is neither a dictionary nor a name is treated as the
                    // WinAnsiEncoding name.
                    PdfCosName name = fontDictionary[PdfNames.Encoding] as PdfCosName;
                    if (name == null)
                    {
                        name = PdfNames.WinAnsiEncoding;
                    }
                    encodingName = name.Value;

                    // Stays true only for the WinAnsiEncoding name when the font descriptor has
                    // none of FontFile, FontFile2 or FontFile3. A missing descriptor also leaves
                    // it true. The dictionary and absent-entry paths never set it, so a ToUnicode
                    // stream is always used there.
                    useStandardEncoding = (encodingName == PdfNames.WinAnsiEncoding.Value);
                    if (useStandardEncoding)
                    {
                        PdfCosDictionary fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
                        if (fontDescriptor != null)
                        {
                            PdfCosStream fontFile = fontDescriptor[PdfNames.FontFile] as PdfCosStream;
                            PdfCosStream fontFile2 = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;
                            PdfCosStream fontFile3 = fontDescriptor[PdfNames.FontFile3] as PdfCosStream;
                            useStandardEncoding = (fontFile != null || fontFile2 != null || fontFile3 != null) ? false : true;
                        }
                    }

                    // Custom encodings are looked at first. The first one with a matching name
                    // wins, and LoadEncoding is used only when none matches.
                    if (customEncodings != null)
                    {
                        for (int index = 0; index < customEncodings.Count; index++)
                        {
                            if (encodingName == customEncodings[index].CheckOutline)
                            {
                                this.encoding = customEncodings[index];
                                break;
                            }
                        }
                    }
                    if (this.encoding == null)
                    {
                        // false asks for the shared encoding objects, because no Differences array
                        // will write into the result on this path.
                        LoadEncoding(name, false);
                    }
                }
            }
            else
            {
                LoadEncoding(PdfNames.WinAnsiEncoding, false);
            }

            // When useStandardEncoding is true, a ToUnicode stream is ignored even if the font has
            // one.
            PdfCosStream toUnicode = fontDictionary[PdfNames.ToUnicode] as PdfCosStream;
            if (useStandardEncoding == false && toUnicode != null)
            {
                // The encoding chosen so far is passed to the new PartitionScope. ParseToUnicode
                // and its helpers then write into this wrapper, and their casts to PartitionScope
                // depend on this step running first.
                this.encoding = new PartitionScope(this.encoding);
                ParseToUnicode(toUnicode);
            }

            // encodingName is assigned only in the name branch, so fonts whose Encoding entry is a
            // dictionary never take this path.
            if (encodingName == BookmarkSet.RegisterOutline(25484) && toUnicode == null)
            {
                PdfCosArray descendantFonts = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;
                if (descendantFonts != null)
                {
                    // Only the first descendant font is examined.
                    fontDictionary = descendantFonts[0] as PdfCosDictionary;
                    if (fontDictionary != null)
                    {
                        PdfCosDictionary systemInfo = fontDictionary[PdfNames.CIDSystemInfo] as PdfCosDictionary;
                        if (systemInfo != null)
                        {

                            string registry = systemInfo.GetKeyValueAsString(PdfNames.Registry, "");
                            string ordering = systemInfo.GetKeyValueAsString(PdfNames.Ordering, "");
                            // Registry and Ordering are joined with a separator string and
                            // compared with two fixed collection strings. Any other collection
                            // keeps the encoding chosen above.
                            string collection = registry + BookmarkSet.RegisterOutline(31031) + ordering;
                            if (collection == BookmarkSet.RegisterOutline(622706))
                            {
                                this.encoding = ToolbarList.AddDockingPane;
                            }
                            else if (collection == BookmarkSet.RegisterOutline(622725))
                            {
                                this.encoding = AssemblyAttribute.AddDockingPane;
                            }
                        }
                    }
                }
            }
            return this.encoding;
        }

        /// <summary>
        /// Maps an encoding name to a PdfEncoding. createInstance is true only on the Differences
        /// path, which writes into the result afterwards. Of the branches, only the first three and
        /// the final fallback honour it, returning a new object instead of the one from the
        /// AddDockingPane property. The other branches return the same choice whatever
        /// createInstance is.
        /// </summary>
        private void LoadEncoding(PdfCosName name, bool createInstance)
        {
            string encodingName = name.Value;

            if (encodingName == BookmarkSet.RegisterOutline(622750) ||
                encodingName == BookmarkSet.RegisterOutline(622785) ||
                encodingName == BookmarkSet.RegisterOutline(70421))
            {
                this.encoding = createInstance ? (PdfEncoding)new RegistryEditor() : Server.AddDockingPane;
            }
            else if (encodingName == BookmarkSet.RegisterOutline(459229))
            {
                this.encoding = createInstance ? (PdfEncoding)new EditorInfo() : EditorInfo.AddDockingPane;
            }
            else if (encodingName == BookmarkSet.RegisterOutline(454676))
            {
                this.encoding = createInstance ? (PdfEncoding)new QueueConverter() : QueueConverter.AddDockingPane;
            }
            else if (encodingName == BookmarkSet.RegisterOutline(619145) ||
                encodingName == BookmarkSet.RegisterOutline(68210) ||
                encodingName == BookmarkSet.RegisterOutline(619116) ||
                encodingName == BookmarkSet.RegisterOutline(68181) ||
                encodingName == BookmarkSet.RegisterOutline(619058) ||
                encodingName == BookmarkSet.RegisterOutline(68094) ||
                encodingName == BookmarkSet.RegisterOutline(619294) ||
                encodingName == BookmarkSet.RegisterOutline(68123) ||
                encodingName == BookmarkSet.RegisterOutline(68154) ||
                encodingName == BookmarkSet.RegisterOutline(619400))
            {
                this.encoding = ActivityStream.ReduceMemory;
            }
            else if (encodingName == BookmarkSet.RegisterOutline(619089) ||
                encodingName == BookmarkSet.RegisterOutline(622830) ||
                encodingName == BookmarkSet.RegisterOutline(622859) ||
                encodingName == BookmarkSet.RegisterOutline(622888) ||
                encodingName == BookmarkSet.RegisterOutline(619265) ||
                encodingName == BookmarkSet.RegisterOutline(622919) ||
                encodingName == BookmarkSet.RegisterOutline(622954) ||
                encodingName == BookmarkSet.RegisterOutline(622985) ||
                encodingName == BookmarkSet.RegisterOutline(623012))
            {
                this.encoding = ActivityStream.OpenDatabase;
            }
            else if (encodingName == BookmarkSet.RegisterOutline(618981) ||
                encodingName == BookmarkSet.RegisterOutline(619006))
            {
                // These two names always get a new ServerManager, whatever createInstance is.
                this.encoding = new ServerManager();
            }
            else if (encodingName == BookmarkSet.RegisterOutline(25484))
            {
                this.encoding = AddinStream.ToggleTreeNode;
            }
            else if (encodingName == BookmarkSet.RegisterOutline(459206))
            {
                this.encoding = AddinStream.SplitToolbar;
            }
            else
            {
                // An unrecognised name gets the same encoding as the first group of names.
                this.encoding = createInstance ? (PdfEncoding)new RegistryEditor() : Server.AddDockingPane;
            }
        }

        /// <summary>
        /// Starts from BaseEncoding, or WinAnsiEncoding when it is missing, as a new instance, and
        /// then applies the Differences array. In that array a number sets the current code and
        /// each name maps the current code and then moves it on by one. For example, [32 /a /b 65
        /// /c] maps 32 to a, 33 to b and 65 to c.
        /// </summary>
        private void LoadEncoding(PdfCosDictionary encodingDictionary)
        {
            PdfCosName baseEncoding = encodingDictionary[PdfNames.BaseEncoding] as PdfCosName;
            if (baseEncoding == null)
            {
                baseEncoding = PdfNames.WinAnsiEncoding;
            }
            LoadEncoding(baseEncoding, true);

            PdfCosArray differences = encodingDictionary[PdfNames.Differences] as PdfCosArray;
            if (differences != null)
            {
                // Starts at 0, so names that come before any number map from code 0 upward.
                int code = 0;
                for (int index = 0; index < differences.Length; index++)
                {
                    PdfCosName glyphName = differences[index] as PdfCosName;
                    if (glyphName != null)
                    {
                        char unicode;
                        // Drops the first character of the name's value before any lookup.
                        string name = glyphName.Value.Substring(1);

                        // The suffix is cut off as three characters, so the glyph-list lookup uses
                        // the shortened name.
                        if (name.EndsWith(BookmarkSet.RegisterOutline(623041)))
                        {
                            name = name.Remove(name.Length - 3);
                        }

                        // The glyph list is tried first. The two prefix forms below are used only
                        // for names it does not know.
                        if (PdfAdobeGlyphList.RegisterOutline.TryGetValue(name, out unicode))
                        {
                            this.encoding.BatchBuildDatabase(code, unicode.ToString());
                        }
                        else if (name.StartsWith(BookmarkSet.RegisterOutline(519966)))  // Unicode with 4 hex digits.
                        {
                            // Three leading characters are dropped and exactly four hex digits
                            // must remain. For example, 0041 gives code value 0x41.
                            name = name.Substring(3);
                            if (name.Length == 4)
                            {
                                int value = 0;
                                if (int.TryParse(name, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowHexSpecifier,
                                    CultureInfo.InvariantCulture, out value))
                                {
                                    this.encoding.BatchBuildDatabase(code, ((char)value).ToString());
                                }
                            }
                        }
                        else if (name.StartsWith(BookmarkSet.RegisterOutline(127740))) // Unicode with hex digits.
                        {
                            // One leading character is dropped, and what remains can be any number
                            // of hex digits. Values up to 0xFFFF outside the surrogate block
                            // 0xD800 to 0xDFFF become one char. Values from 0x10000 to 0x10FFFF
                            // become a surrogate pair, so 0x1F600 gives two chars. Larger values
                            // are skipped.
                            name = name.Substring(1);
                            if (name.Length > 0)
                            {
                                int value = 0;
                                if (int.TryParse(name, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowHexSpecifier,
                                    CultureInfo.InvariantCulture, out value))
                                {
                                    if (value <= char.MaxValue)
                                    {
                                        if ((value < 0xD800) || (value > 0xDFFF)) // Not a surrogate.
                                        {
                                            this.encoding.BatchBuildDatabase(code, ((char)value).ToString());
                                        }
                                    }
                                    else if (value <= 0x10FFFF)
                                    {
                                        this.encoding.BatchBuildDatabase(code, char.ConvertFromUtf32(value));
                                    }
                                }
                            }
                        }
                        // The code advances even when a name could not be resolved, so later names
                        // keep their positions.
                        code++;
                    }
                    else
                    {
                        // Array elements that are neither names nor numbers are skipped without
                        // changing the code.
                        PdfCosNumber number = differences[index] as PdfCosNumber;
                        if (number != null)
                        {
                            code = (int)number.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the ToUnicode stream token by token. Keyword tokens turn three section flags on
        /// and off, and operand tokens are gathered in buffer as text and passed to the parser for
        /// the current section. Parsing stops at either end token, on a negative token length, or
        /// as soon as buffer would overflow, and the mappings added up to that point are kept.
        /// </summary>
        private void ParseToUnicode(PdfCosStream toUnicode)
        {
            // Both arrays have a fixed size. HasRoom guards every write into buffer, and count is
            // the number of bytes it holds.
            byte[] token = new byte[16384];
            byte[] buffer = new byte[16384];
            int count = 0;
            // Indexed by a nibble 0 to 15. Each byte of a hex-string token is written as two
            // entries from this table between angle brackets, so the section parsers read a single
            // text layout.
            byte[] hexDigits = new byte[] { 48, 49, 50, 51, 52, 53, 54, 55, 56, 57, 65, 66, 67, 68, 69, 70 };
            bool inBfRange = false;
            bool inCidRange = false;
            bool inBfChar = false;

            PdfBlockStream stream = toUnicode.DecodedStream as PdfBlockStream;
            bool done = false;
            int length = 0;
            int operandCount = 0;
            DirectoryTree tokenType;
            TextFileStack parser = new TextFileStack(stream);
            while (!done)
            {
                // A negative length ends the parse without error.
                length = parser.RebuildRegistry.ToggleNode(token, out tokenType);
                if (length < 0)
                {
                    return;
                }

                switch (tokenType)
                {
                    case DirectoryTree.lineToken:
                    case DirectoryTree.categoryAvailable:
                        done = true;
                        break;

                    // Copies a bracketed group into buffer: the opening token, hex-string tokens
                    // in encoded form, and finally the closing token. Other tokens inside the
                    // group are dropped. Reaching an end token before the group closes stops
                    // parsing.
                    case DirectoryTree.rootOptions:
                        while (tokenType != DirectoryTree.namesInitialized &&
                            tokenType != DirectoryTree.lineToken &&
                            tokenType != DirectoryTree.categoryAvailable)
                        {
                            if (tokenType == DirectoryTree.rootOptions)
                            {
                                if (!HasRoom(buffer, count, length))
                                {
                                    return;
                                }
                                Array.Copy(token, 0, buffer, count, length);
                                count += length;
                            }
                            else if (tokenType == DirectoryTree.nextReason)
                            {
                                if (!HasRoom(buffer, count, (2 * length) + 2))
                                {
                                    return;
                                }
                                buffer[count++] = (byte)'<';
                                for (int index = 0; index < length; index++)
                                {
                                    buffer[count++] = hexDigits[token[index] / 16];
                                    buffer[count++] = hexDigits[token[index] % 16];
                                }
                                buffer[count++] = (byte)'>';
                            }

                            length = parser.RebuildRegistry.ToggleNode(token, out tokenType);
                        }

                        if (tokenType == DirectoryTree.namesInitialized)
                        {
                            if (!HasRoom(buffer, count, length))
                            {
                                return;
                            }
                            Array.Copy(token, 0, buffer, count, length);
                            count += length;
                            // A closed group is parsed here only in a range section, where it
                            // holds the value array of a range. The buffer is then emptied in
                            // every case.
                            if (inBfRange)
                            {
                                ParseBfRange(buffer, count);
                            }
                            operandCount = 0;
                            count = 0;
                        }
                        else
                        {
                            done = true;
                        }
                        break;

                    // In a CID range section, this token is appended raw as the third operand and
                    // completes a range. In other sections it is ignored.
                    case DirectoryTree.firstGenerator:
                        if (inCidRange)
                        {
                            if (!HasRoom(buffer, count, length))
                            {
                                return;
                            }
                            for (int index = 0; index < length; index++)
                            {
                                buffer[count++] = token[index];
                            }
                            ParseCidRange(buffer, count);
                            operandCount = 0;
                            count = 0;
                        }
                        break;

                    case DirectoryTree.nextReason:
                        if (!HasRoom(buffer, count, (2 * length) + 2))
                        {
                            return;
                        }
                        buffer[count++] = (byte)'<';
                        for (int index = 0; index < length; index++)
                        {
                            buffer[count++] = hexDigits[token[index] / 16];
                            buffer[count++] = hexDigits[token[index] % 16];
                        }
                        buffer[count++] = (byte)'>';
                        // Counts operands since the last flush. In a char section two operands, a
                        // code and its text, make one mapping. Outside any section, pairs are
                        // thrown away. Range sections wait for a third operand.
                        operandCount++;

                        if (operandCount == 2)
                        {
                            if (inBfChar)
                            {
                                ParseBfChar(buffer, count);
                                operandCount = 0;
                                count = 0;
                            }
                            else if (!(inBfRange || inCidRange))
                            {
                                operandCount = 0;
                                count = 0;
                            }
                        }

                        if (operandCount == 3)
                        {
                            if (inBfRange)
                            {
                                ParseBfRange(buffer, count);
                            }
                            else if (inCidRange)
                            {
                                ParseCidRange(buffer, count);
                            }
                            operandCount = 0;
                            count = 0;
                        }
                        break;

                    // The keyword text is compared with six fixed strings. The three that switch a
                    // section on also empty the buffer. The flags are independent, so more than
                    // one can be set at the same time.
                    case DirectoryTree.rootSession:
                        string keyword = Server.AddDockingPane.ListTeltanex(token, 0, length);
                        if (keyword == BookmarkSet.RegisterOutline(623048))
                        {
                            inBfChar = true;
                            operandCount = 0;
                            count = 0;
                        }
                        if (keyword == BookmarkSet.RegisterOutline(623071))
                        {
                            inBfRange = true;
                            operandCount = 0;
                            count = 0;
                        }
                        if (keyword == BookmarkSet.RegisterOutline(618778))
                        {
                            inCidRange = true;
                            operandCount = 0;
                            count = 0;
                        }
                        if (keyword == BookmarkSet.RegisterOutline(623096))
                        {
                            inBfChar = false;
                        }
                        if (keyword == BookmarkSet.RegisterOutline(623115))
                        {
                            inBfRange = false;
                        }
                        if (keyword == BookmarkSet.RegisterOutline(618826))
                        {
                            inCidRange = false;
                        }
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// True when needed is non-negative and count + needed is at most the buffer length. The
        /// test is written as a subtraction so the sum cannot overflow. For example, with a length
        /// of 16384, count 16380 and needed 6 fail, because 16380 &gt; 16378.
        /// </summary>
        private static bool HasRoom(byte[] buffer, int count, int needed)
        {
            return needed >= 0 && count <= buffer.Length - needed;
        }

        /// <summary>
        /// Parses one range of the form start, end, values. The first two bracketed groups outside
        /// values give range[0] and range[1], and each one's digit count divided by 2 gives the
        /// source code's byte length. Later hex digits are cut into 4-digit UTF-16 units, and each
        /// closing bracket completes one value string.
        /// </summary>
        private void ParseBfRange(byte[] data, int length)
        {
            int[] range = new int[2]; // We have two numbers <from-to>  <#> <#>
            int[] codeLengths = new int[2];
            int rangeCount = 0;

            List<List<char>> values = new List<List<char>>();
            List<char> value = new List<char>();

            int number = 0;
            int digitCount = 0;

            bool inHex = false;
            bool inValues = false;

            for (int index = 0; index < length; index++)
            {
                if (data[index] == '<')
                {
                    inHex = true;
                }
                else if (data[index] == '>')
                {
                    inHex = false;
                    if (inValues == true)
                    {
                        if (digitCount > 0)
                        {
                            // Leftover digits shorter than four still form a unit, so a value
                            // written as <41> gives unit 0x41.
                            value.Add((char)number);
                            number = 0;
                            digitCount = 0;
                        }
                        values.Add(value);
                        value = new List<char>();
                    }
                    else
                    {
                        codeLengths[rangeCount] = digitCount / 2;
                        range[rangeCount++] = number;
                        if (rangeCount >= 2)
                        {
                            inValues = true;
                        }
                    }
                    number = 0;
                    digitCount = 0;
                }
                else if (data[index] == '[')
                {
                    inValues = true;
                }
                else if (data[index] == ']')
                {
                    inValues = false;
                }
                else if (inHex)
                {
                    number = (number << 4) + FileScope.PrintTextFile(data[index]);
                    digitCount++;
                    if (digitCount == 4 && inValues == true)
                    {
                        value.Add((char)number);
                        number = 0;
                        digitCount = 0;
                    }
                }
            }

            // One value string means consecutive codes get consecutive last characters. For
            // example, start 0x20, end 0x22 and value <0041> map 0x20, 0x21 and 0x22 to units
            // 0x41, 0x42 and 0x43.
            if (values.Count == 1)
            {
                // <start> - <end>[u v ..]
                List<char> first = values[0];
                if (first.Count > 0)
                {
                    // The range is clamped to 0 through 0xFFFF, and last is moved forward by the
                    // amount start was raised, so mappings keep their offsets. An end of 0x1FFFF
                    // stops at 0xFFFF.
                    int start = Math.Max(range[0], 0);
                    int end = Math.Min(range[1], 0xFFFF);
                    int last = first[first.Count - 1] + (start - range[0]);
                    first[first.Count - 1] = (char)last;
                    for (int code = start; code <= end; code++)
                    {
                        string text = new string(first.ToArray());
                        this.encoding.BatchBuildDatabase(code, text);

                        // Record the code byte length:
                        (this.encoding as PartitionScope).EditIcon(code, codeLengths[0]);

                        last++;
                        first[first.Count - 1] = (char)last;
                    }
                }
            }
            else
            {
                // <start><end>[<unicode><unicode>..] [..] [..] ..
                // in this case we have the same number of arrays as the number of characters in the range
                int start = Math.Max(range[0], 0);
                int end = Math.Min(range[1], 0xFFFF);
                for (int code = start; code <= end; code++)
                {
                    // With several value strings, the n-th code from range[0] takes the n-th
                    // string. Codes beyond the number of strings get no mapping.
                    int offset = code - range[0];
                    if (offset < values.Count)
                    {
                        string text = new string(values[offset].ToArray());
                        this.encoding.BatchBuildDatabase(code, text);

                        // Record the code byte length:
                        (this.encoding as PartitionScope).EditIcon(code, codeLengths[0]);
                    }
                }
            }
        }

        /// <summary>
        /// Parses a CID range: two bracketed codes followed by a start value. Bytes outside angle
        /// brackets build number as decimal digits, and each code maps to the single char number +
        /// (code - range[0]). For example, &lt;0010&gt; &lt;0012&gt; 100 maps 0x10, 0x11 and 0x12
        /// to chars 100, 101 and 102.
        /// </summary>
        private void ParseCidRange(byte[] data, int length)
        {
            int[] range = new int[2]; // We have two numbers <from-to>  <#>
            int[] codeLengths = new int[2];
            int rangeCount = 0;

            List<List<char>> values = new List<List<char>>();
            List<char> value = new List<char>();

            int number = 0;
            int digitCount = 0;

            bool inHex = false;
            bool inValues = false;

            for (int index = 0; index < length; index++)
            {
                if (data[index] == (byte)'<')
                {
                    inHex = true;
                }
                else if (data[index] == (byte)'>')
                {
                    inHex = false;
                    if (inValues == true)
                    {
                        if (digitCount > 0)
                        {
                            value.Add((char)number);
                            number = 0;
                            digitCount = 0;
                        }
                        values.Add(value);
                        value = new List<char>();
                    }
                    else
                    {
                        codeLengths[rangeCount] = digitCount / 2;
                        range[rangeCount++] = number;
                        if (rangeCount >= 2)
                        {
                            inValues = true;
                        }
                    }
                    number = 0;
                    digitCount = 0;
                }
                else if (inHex)
                {
                    number = (number << 4) + FileScope.PrintTextFile(data[index]);
                    digitCount++;
                    if (digitCount == 4 && inValues == true)
                    {
                        value.Add((char)number);
                        number = 0;
                        digitCount = 0;
                    }
                }
                else
                {
                    number = (number * 10) + (data[index] - (byte)'0');
                }
            }

            // Clamped to 0 through 0xFFFF as in ParseBfRange. Every code is recorded with the byte
            // length of the start code.
            int start = Math.Max(range[0], 0);
            int end = Math.Min(range[1], 0xFFFF);
            for (int code = start; code <= end; code++)
            {
                string text = ((char)(number + code - range[0])).ToString();
                this.encoding.BatchBuildDatabase(code, text);
                (this.encoding as PartitionScope).EditIcon(code, codeLengths[0]);
            }
        }

        /// <summary>
        /// Parses one char mapping: the first bracketed group is the source code and its length in
        /// bytes, and the groups after it are value strings cut into 4-digit UTF-16 units. For
        /// example, &lt;03&gt; &lt;0041&gt; maps code 3, one byte long, to unit 0x41.
        /// </summary>
        private void ParseBfChar(byte[] data, int length)
        {
            int[] codes = new int[1]; // One source code <#> followed by its value.
            int[] codeLengths = new int[1];
            int codeCount = 0;

            List<List<char>> values = new List<List<char>>();
            List<char> value = new List<char>();

            int number = 0;
            int digitCount = 0;

            bool inHex = false;
            bool inValues = false;

            for (int index = 0; index < length; index++)
            {
                if (data[index] == (byte)'<')
                {
                    inHex = true;
                }
                else if (data[index] == (byte)'>')
                {
                    inHex = false;
                    if (inValues == true)
                    {
                        values.Add(value);
                        value = new List<char>();
                    }
                    else
                    {
                        codeLengths[codeCount] = digitCount / 2;
                        codes[codeCount++] = number;
                        if (codeCount >= 1)
                        {
                            inValues = true;
                        }
                    }
                    number = 0;
                    digitCount = 0;
                }
                else if (inHex)
                {
                    number = (number << 4) + FileScope.PrintTextFile(data[index]);
                    digitCount++;
                    if (digitCount == 4 && inValues == true)
                    {
                        value.Add((char)number);
                        number = 0;
                        digitCount = 0;
                    }
                }
            }

            // A mapping is recorded only when exactly one value string was found, and otherwise
            // the operands are discarded.
            if (values.Count == 1)
            {
                string text = new string(values[0].ToArray());
                this.encoding.BatchBuildDatabase(codes[0], text);
                (this.encoding as PartitionScope).EditIcon(codes[0], codeLengths[0]);
            }
        }
    }

    #endregion

    /// <summary>
    /// OutlineType extended with two boolean flags, both false after construction. They are exposed
    /// by ReduceMemory and OpenDatabase, and nothing in this class reads them.
    /// </summary>
    internal class ConditionSettings : OutlineType
    {
        private bool primaryFlag;
        private bool secondaryFlag;

        internal ConditionSettings(PdfCosDictionary dictionary)
            : base(dictionary)
        {
        }

        internal bool ReduceMemory
        {
            get
            {
                return primaryFlag;
            }
            set
            {
                primaryFlag = value;
            }
        }

        internal bool OpenDatabase
        {
            get
            {
                return secondaryFlag;
            }
            set
            {
                secondaryFlag = value;
            }
        }
    }
}
