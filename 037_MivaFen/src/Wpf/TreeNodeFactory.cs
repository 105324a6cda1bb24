/*
 * Turns the byte strings of a PDF font's text into Unicode text, using the font dictionary to
 * choose how bytes are split into codes and looked up. The constructor resolves one PdfEncoding
 * through CloseDomain. A named or dictionary /Encoding goes through the two SelectDatabase
 * overloads, and a /ToUnicode stream wraps the result in a TreeNodeManager. PublishPartition fills
 * that TreeNodeManager by scanning the CMap and handing each entry to QuoteEmulator, ClearView or
 * AddPackage. UnregisterPane and DisposeMemory then read only the stored encoding, giving
 * per-glyph records or one string; both branch on the encoding's concrete type in the same order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;

namespace MivaFen.Wpf
{
    internal class TreeNodeFactory
    {
        /// <summary>
        /// Written repeatedly while CloseDomain runs, because its helpers read and extend the
        /// partial result: Differences and CMap entries go into whatever is stored here. After
        /// construction it is only read.
        /// </summary>
        private PdfEncoding encoding;

        internal TreeNodeFactory(PdfCosDictionary dictionary, PdfEncodingCollection encodings)
        {
            // CloseDomain already sets the field itself; storing its return value here keeps the
            // same object.
            this.encoding = this.CloseDomain(dictionary, encodings);
        }

        internal PdfEncoding RegisterTemplate
        {
            get
            {
                return this.encoding;
            }
        }

        /// <summary>
        /// Produces one PdfTextGlyph per character code, with PublishPartition holding the code and
        /// ClearView set to 2 where a code used two bytes; how many bytes form a code depends on
        /// the encoding's concrete type, tested in the order below.
        /// </summary>
        internal List<PdfTextGlyph> UnregisterPane(byte[] encodedCharacters)
        {
            List<PdfTextGlyph> glyphRefs = new List<PdfTextGlyph>();
            // Single-byte encoding: every byte is a code of its own.
            if (this.encoding is ConfigSettings)
            {
                for (int i = 0; i < encodedCharacters.Length; i++)
                {
                    PdfTextGlyph m = new PdfTextGlyph();
                    m.PublishPartition = encodedCharacters[i];
                    m.Text = new string(this.encoding.UnregisterActivator(encodedCharacters[i]));
                    glyphRefs.Add(m);
                }
            }
            else if (this.encoding is RegistryTree)
            {
                RegistryTree encoding = this.encoding as RegistryTree;
                // RegistryTree splits and decodes the bytes itself.
                glyphRefs.AddRange(encoding.UnregisterTemplate(encodedCharacters));
            }
            else if (this.encoding is TreeNodeManager)
            {
                TreeNodeManager encoding = this.encoding as TreeNodeManager;
                // Mixed widths, as set up from a ToUnicode CMap: each position is tried as a
                // one-byte code and then, if another byte follows, as a two-byte code.
                for (int i = 0; i < encodedCharacters.Length; i++)
                {
                    PdfTextGlyph m = new PdfTextGlyph();
                    if (encoding.TestReference(encodedCharacters[i]))
                    {
                        m.PublishPartition = encodedCharacters[i];
                    }
                    // The two-byte test runs second and wins. For bytes 0x12 0x34, c = 0x12*256 +
                    // 0x34 = 4660; if IncreaseCommand accepts it, the glyph takes code 4660 with
                    // width 2, and i skips the second byte.
                    if (i + 1 < encodedCharacters.Length)
                    {
                        int c = encodedCharacters[i] * 256 + encodedCharacters[i + 1];
                        if (encoding.IncreaseCommand(c))
                        {
                            i++;
                            m.PublishPartition = c;
                            m.ClearView = 2;
                        }
                    }
                    // Looks up whatever code the glyph ended with; when no text comes back, Text
                    // is left unset rather than given a placeholder.
                    char[] utfChars = this.encoding.UnregisterActivator(m.PublishPartition);
                    if (utfChars != null)
                    {
                        m.Text = new string(utfChars);
                    }
                    glyphRefs.Add(m);
                }
            }
            else if (this.encoding is NodeInvoker || this.encoding is ResourceSite)
            {
                // Fixed two-byte, big-endian codes. Length/2 rounds down, so of 5 bytes only the
                // first 4 form 2 glyphs and the last byte is dropped.
                for (int i = 0; i < encodedCharacters.Length / 2; i++)
                {
                    PdfTextGlyph m = new PdfTextGlyph();
                    m.ClearView = 2;
                    m.PublishPartition = encodedCharacters[2 * i] * 256 + encodedCharacters[2 * i + 1];
                    m.Text = new string(this.encoding.UnregisterActivator(m.PublishPartition));
                    glyphRefs.Add(m);
                }
            }
            else
            {
                // Any other encoding: each byte value is taken directly as the UTF-16 character.
                for (int i = 0; i < encodedCharacters.Length; i++)
                {
                    PdfTextGlyph m = new PdfTextGlyph();
                    m.PublishPartition = encodedCharacters[i];
                    m.Text = ((char)encodedCharacters[i]).ToString();
                    glyphRefs.Add(m);
                }
            }
            return glyphRefs;
        }

        /// <summary>
        /// Decodes with the same branches as UnregisterPane, but only appends the text to one
        /// string, with no code or width. Changes to the splitting rules have to be made in both
        /// methods.
        /// </summary>
        internal string DisposeMemory(byte[] encodedCharacters)
        {
            StringBuilder sb = new StringBuilder();
            if (this.encoding is ConfigSettings)
            {
                for (int i = 0; i < encodedCharacters.Length; i++)
                {
                    sb.Append(this.encoding.UnregisterActivator(encodedCharacters[i]));
                }
            }
            else if (this.encoding is RegistryTree)
            {
                RegistryTree encoding = this.encoding as RegistryTree;
                sb.Append(encoding.GenerateBuilder(encodedCharacters));
            }
            else
            {
                // Holds the current code for the TreeNodeManager and two-byte branches below.
                int encodedCharacter = 0;
                if (this.encoding is TreeNodeManager)
                {
                    TreeNodeManager encoding = this.encoding as TreeNodeManager;
                    for (int i = 0; i < encodedCharacters.Length; i++)
                    {
                        if (encoding.TestReference(encodedCharacters[i]))
                        {
                            encodedCharacter = encodedCharacters[i];
                        }
                        if (i + 1 < encodedCharacters.Length)
                        {
                            // Same two-byte probe as in UnregisterPane: a match replaces the
                            // one-byte code and consumes the next byte.
                            int c = encodedCharacters[i] * 256 + encodedCharacters[i + 1];
                            if (encoding.IncreaseCommand(c))
                            {
                                i++;
                                encodedCharacter = c;
                            }
                        }
                        char[] utfChars = this.encoding.UnregisterActivator(encodedCharacter);
                        if (utfChars != null)
                        {
                            sb.Append(utfChars);
                        }
                    }
                }
                else if (this.encoding is NodeInvoker || this.encoding is ResourceSite)
                {
                    for (int i = 0; i < encodedCharacters.Length / 2; i++)
                    {
                        // Big-endian pair: bytes 0x00 0x41 give 65; an odd final byte is ignored.
                        encodedCharacter = encodedCharacters[2 * i] * 256 + encodedCharacters[2 * i + 1];
                        sb.Append(this.encoding.UnregisterActivator(encodedCharacter));
                    }
                }
                else
                {
                    for (int i = 0; i < encodedCharacters.Length; i++)
                    {
                        sb.Append((char)encodedCharacters[i]);
                    }
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Resolves the font's encoding in fixed steps. The /Encoding entry (dictionary, name or
        /// absent) picks a base table, and a /ToUnicode stream may then wrap it. For one particular
        /// encoding name without /ToUnicode, the first descendant font's CIDSystemInfo may replace
        /// it. Each step reads this.encoding as left by the previous one.
        /// </summary>
        private PdfEncoding CloseDomain(PdfCosDictionary fontDict, PdfEncodingCollection encodings)
        {
            // Cleared so the collection lookup below sees only what this call has chosen.
            this.encoding = null;
            bool isNonEmbeddedStandardEncoding = false;
            string encodingName = "";
            if (fontDict[PdfNames.Encoding] != null)
            {
                PdfCosDictionary encodingDict = fontDict[PdfNames.Encoding] as PdfCosDictionary;
                if (encodingDict != null)
                {
                    this.SelectDatabase(encodingDict);
                }
                else
                {
                    // An /Encoding value that is neither a dictionary nor a name fails this cast
                    // and is treated as WinAnsiEncoding.
                    PdfCosName encodingName1 = fontDict[PdfNames.Encoding] as PdfCosName;
                    if (encodingName1 == null)
                    {
                        encodingName1 = PdfNames.WinAnsiEncoding;
                    }
                    encodingName = encodingName1.Value;
                    // The flag starts true only for WinAnsiEncoding. It becomes false if the font
                    // descriptor points at any of the three font-file streams, and stays true when
                    // there is no descriptor. While true, a /ToUnicode stream is ignored below.
                    isNonEmbeddedStandardEncoding = encodingName == PdfNames.WinAnsiEncoding.Value;
                    if (isNonEmbeddedStandardEncoding == true)
                    {
                        PdfCosDictionary fontDescriptorDict = fontDict[PdfNames.FontDescriptor] as PdfCosDictionary;
                        if (fontDescriptorDict != null)
                        {
                            PdfCosStream fontProgramStream = fontDescriptorDict[PdfNames.FontFile] as PdfCosStream;//type1 font file
                            PdfCosStream fontProgramStream2 = fontDescriptorDict[PdfNames.FontFile2] as PdfCosStream;//truetype
                            PdfCosStream fontProgramStream3 = fontDescriptorDict[PdfNames.FontFile3] as PdfCosStream;//cff(type2) font file, opentype CFF font file
                            isNonEmbeddedStandardEncoding = (fontProgramStream != null
                                ? fontProgramStream
                                : fontProgramStream2 != null ? fontProgramStream2 : fontProgramStream3) == null;
                        }
                    }
                    // Encodings supplied by the caller take precedence over the built-in tables;
                    // the first entry whose NavigateReference equals the name wins, and a null
                    // collection skips this step.
                    if (this.encoding == null && encodings != null)
                    {
                        for (int i = 0; i < encodings.Count; i++)
                        {
                            if (encodingName == encodings[i].NavigateReference)
                            {
                                this.encoding = encodings[i];
                                break;
                            }
                        }
                    }
                    if (this.encoding == null)
                    {
                        // Passing false selects the shared built-in instance where SelectDatabase
                        // offers one.
                        this.SelectDatabase(encodingName1, false);
                    }
                }
            }
            else
            {
                // No /Encoding at all: WinAnsiEncoding tables are used, but encodingName stays
                // empty and the flag stays false. A /ToUnicode stream therefore still applies, and
                // the descendant-font check below cannot match.
                this.SelectDatabase(PdfNames.WinAnsiEncoding, false);
            }

            PdfCosStream toUnicodeStream = fontDict[PdfNames.ToUnicode] as PdfCosStream;

            // The dictionary branch never sets the flag, so /ToUnicode always applies there. The
            // cast passes null to TreeNodeManager when the current encoding is not a
            // ConfigSettings.
            if (isNonEmbeddedStandardEncoding == false && toUnicodeStream != null)
            {
                this.encoding = new TreeNodeManager(this.encoding as ConfigSettings);
                // Must follow the wrap: the CMap handlers cast this.encoding to TreeNodeManager to
                // record code widths.
                this.PublishPartition(toUnicodeStream);
            }

            // This name also sits in SelectDatabase's list for ResourceSite.UncheckAssembly. That
            // result remains unless the registry and ordering below match one of two fixed values.
            if (encodingName == CommandFactory.RegisterTemplate(24554) && toUnicodeStream == null)
            {
                PdfCosArray descendantFonts = fontDict[PdfNames.DescendantFonts] as PdfCosArray;
                if (descendantFonts != null)
                {
                    // Only the first descendant font is examined; the parameter is reused to hold
                    // it.
                    fontDict = descendantFonts[0] as PdfCosDictionary;
                    if (fontDict != null)
                    {
                        PdfCosDictionary cidSystemInfo = fontDict[PdfNames.CIDSystemInfo] as PdfCosDictionary;

                        if (cidSystemInfo != null)
                        {
                            string registry = cidSystemInfo.GetKeyValueAsString(PdfNames.Registry, "");
                            string ordering = cidSystemInfo.GetKeyValueAsString(PdfNames.Ordering, "");
                            // Registry and ordering are joined with a separator into one key; a
                            // missing entry contributes the default passed above.
                            string cidFontEncoding = registry + CommandFactory.RegisterTemplate(33767) + ordering;
                            if (cidFontEncoding == CommandFactory.RegisterTemplate(610658))
                            {
                                this.encoding = MemorySettings.ShowGroup;
                            }
                            else if (cidFontEncoding == CommandFactory.RegisterTemplate(610677))
                            {
                                this.encoding = DatabaseInfo.ShowGroup;
                            }
                        }
                    }
                }
            }

            return this.encoding;
        }

        /// <summary>
        /// Maps an encoding name to a PdfEncoding. With isBasedOnBaseEncoding false, the shared
        /// ShowGroup instances are used. With true, where a choice exists, a fresh instance is
        /// made, so Differences written afterwards do not land in the shared object.
        /// </summary>
        private void SelectDatabase(PdfCosName pdfName, bool isBasedOnBaseEncoding)
        {
            string encodingName = pdfName.Value;
            if (encodingName != null)
            {
                if (encodingName == CommandFactory.RegisterTemplate(610702)
                    || encodingName == CommandFactory.RegisterTemplate(610772)
                    || encodingName == CommandFactory.RegisterTemplate(72495))
                {
                    // This is the same pair as the fallback at the end, so these three names and
                    // any unknown name behave alike.
                    this.encoding = isBasedOnBaseEncoding == false ? ContextDesigner.ShowGroup : new ConditionProvider();
                    return;
                }
                if (encodingName == CommandFactory.RegisterTemplate(459848))
                {
                    this.encoding = isBasedOnBaseEncoding == false ? PageToken.ShowGroup : new PageToken();
                    return;
                }
                if (encodingName == CommandFactory.RegisterTemplate(455459))
                {
                    this.encoding = isBasedOnBaseEncoding == false ? SolutionFactory.ShowGroup : new SolutionFactory();
                    return;
                }
                if (encodingName == CommandFactory.RegisterTemplate(606748)
                    || encodingName == CommandFactory.RegisterTemplate(606236)
                    || encodingName == CommandFactory.RegisterTemplate(70655)
                    || encodingName == CommandFactory.RegisterTemplate(70742)
                    || encodingName == CommandFactory.RegisterTemplate(70686)
                    || encodingName == CommandFactory.RegisterTemplate(70713)
                    || encodingName == CommandFactory.RegisterTemplate(606520)
                    || encodingName == CommandFactory.RegisterTemplate(70626)
                    || encodingName == CommandFactory.RegisterTemplate(606578)
                    || encodingName == CommandFactory.RegisterTemplate(24554)
                    || encodingName == CommandFactory.RegisterTemplate(606607))
                {
                    // Both ResourceSite groups return static members whatever the flag says, and
                    // the StubFactory group below always builds a new instance.
                    this.encoding = ResourceSite.UncheckAssembly;
                    return;
                }
                if (encodingName == CommandFactory.RegisterTemplate(610737)
                    || encodingName == CommandFactory.RegisterTemplate(610817)
                    || encodingName == CommandFactory.RegisterTemplate(610848)
                    || encodingName == CommandFactory.RegisterTemplate(606493)
                    || encodingName == CommandFactory.RegisterTemplate(610879)
                    || encodingName == CommandFactory.RegisterTemplate(610906)
                    || encodingName == CommandFactory.RegisterTemplate(610935)
                    || encodingName == CommandFactory.RegisterTemplate(606549)
                    || encodingName == CommandFactory.RegisterTemplate(610964)
                    || encodingName == CommandFactory.RegisterTemplate(459825))
                {
                    this.encoding = ResourceSite.DeleteFunction;
                    return;
                }
                if (encodingName == CommandFactory.RegisterTemplate(606366)
                    || encodingName == CommandFactory.RegisterTemplate(606391))
                {
                    this.encoding = new StubFactory();
                    return;
                }
            }
            // Reached for unknown names and for a null Value.
            this.encoding = isBasedOnBaseEncoding == false ? ContextDesigner.ShowGroup : new ConditionProvider();
        }

        /// <summary>
        /// Applies an encoding dictionary. The base encoding (WinAnsiEncoding when absent or not a
        /// name) is selected as a fresh instance, then each /Differences name overrides the text
        /// for one code.
        /// </summary>
        private void SelectDatabase(PdfCosDictionary encodingDict)
        {
            PdfCosName baseEncodingName = encodingDict[PdfNames.BaseEncoding] as PdfCosName;
            if (baseEncodingName == null)
            {
                baseEncodingName = PdfNames.WinAnsiEncoding;
            }
            this.SelectDatabase(baseEncodingName, true);

            PdfCosArray encodingDifferences = encodingDict[PdfNames.Differences] as PdfCosArray;

            if (encodingDifferences != null)
            {
                // pen is the code the next glyph name is assigned to. A number moves it; each name
                // takes it and advances it by one. For example, 32, name, name, 40, name fills
                // codes 32, 33 and 40.
                int pen = 0;
                for (int i = 0; i < encodingDifferences.Length; i++)
                {
                    PdfCosName glyphName = encodingDifferences[i] as PdfCosName;
                    if (glyphName != null)
                    {
                        // Drops the first character of the name's Value before matching.
                        string modiName = glyphName.Value.Substring(1);
                        // A name ending in this marker has its last three characters removed, so
                        // it matches the same entry as the bare name.
                        if (modiName.EndsWith(CommandFactory.RegisterTemplate(610993)))
                        {
                            modiName = modiName.Remove(modiName.Length - 3);
                        }

                        char mapping;
                        // The glyph list is tried first; only names not found there are parsed as
                        // hexadecimal below.
                        if (PdfAdobeGlyphList.RegisterTemplate.TryGetValue(modiName, out mapping) == true)
                        {
                            this.encoding.InsertToolbox(pen, mapping.ToString());
                        }
                        else if (modiName.StartsWith(CommandFactory.RegisterTemplate(507320)))
                        {
                            // After this three-character prefix, exactly four hex digits are
                            // accepted, giving one UTF-16 unit; any other length is skipped.
                            modiName = modiName.Substring(3);
                            if (modiName.Length == 4)
                            {
                                int unicode = 0;
                                if (int.TryParse(modiName, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out unicode) == true)
                                {
                                    this.encoding.InsertToolbox(pen, ((char)unicode).ToString());
                                }
                            }
                        }
                        else if (modiName.StartsWith(CommandFactory.RegisterTemplate(127496)))
                        {
                            // After this one-character prefix, any number of hex digits is
                            // accepted; strings that do not parse are skipped.
                            modiName = modiName.Substring(1);
                            if (modiName.Length > 0)
                            {
                                int unicode = 0;
                                if (int.TryParse(modiName, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out unicode) == true)
                                {
                                    // Values up to 0xFFFF become one char unless they fall in the
                                    // surrogate block. Larger values up to 0x10FFFF become a
                                    // surrogate pair: 1F600 is 128512, which ConvertFromUtf32
                                    // turns into two chars. Anything above that is dropped.
                                    if (unicode <= 0xFFFF)
                                    {
                                        if (unicode < 0xD800 || unicode > 0xDFFF)//surrogates area (U+D800...U+DBFF is High Surrogate U+DC00..+DFFF is Low Surrogate)
                                        {
                                            this.encoding.InsertToolbox(pen, ((char)unicode).ToString());
                                        }
                                    }
                                    else if (unicode <= 0x10FFFF)
                                    {
                                        this.encoding.InsertToolbox(pen, Char.ConvertFromUtf32(unicode));
                                    }
                                }
                            }
                        }
                        // Advances even when the name matched nothing, so later names keep their
                        // positions.
                        pen++;
                    }
                    else
                    {
                        PdfCosNumber position = encodingDifferences[i] as PdfCosNumber;
                        if (position != null)
                        {
                            // The number is truncated to int and becomes the next code assigned.
                            pen = (int)position.Value;
                        }
                    }
                }
            }
        }
        //Parse charmap, cmap
        private void PublishPartition(PdfCosStream toUnicodeStream)
        {
            // Scans the decoded ToUnicode CMap token by token and rebuilds each mapping entry as
            // bytes in content, with hex strings re-rendered between the delimiters. Complete
            // entries go to AddPackage in char mode, QuoteEmulator in range mode and ClearView in
            // CID range mode. buffer receives one token at a time, and content grows as needed.
            byte[] buffer = new byte[16384];
            byte[] content = new byte[16384];
            int cursor = 0;
            // Lookup from a four-bit value 0 to 15 to the digit byte written into content. A byte
            // b is written as hex[b/16] then hex[b%16], so 0x1F uses entries 1 and 15.
            byte[] hex = new byte[] { 0x30, 0x31, 0x32, 0x33, 0x34, 0x35, 0x36, 0x37, 0x38, 0x39, 0x41, 0x42, 0x43, 0x44, 0x45, 0x46 };
            // Modes switched on and off by keyword tokens. Each is independent, and the begin
            // keywords also discard any partial entry.
            bool isBFRange = false;
            bool isCIDRange = false;
            bool isBFChar = false;

            PdfBlockStream decodedStream = toUnicodeStream.DecodedStream as PdfBlockStream;
            bool done = false;

            int count = 0;
            // Number of hex-string tokens in the current entry; together with the mode, it decides
            // when the entry is complete.
            int tokenCount = 0;

            IconDictionary scanner = new IconDictionary(decodedStream);
            while (!done)
            {
                ActivatorScope type;
                // A negative count marks the end of the stream.
                count = scanner.CloseDomain.PublishTreeNode(buffer, out type);
                if (count < 0)
                {
                    done = true;
                    continue;
                }
                switch (type)
                {
                    // Either of these token types ends the scan.
                    case ActivatorScope.currentNames:
                    case ActivatorScope.wrapperCollection:
                        done = true;
                        break;
                    case ActivatorScope.nameAvailable:
                        // Collects a group: raw bytes of nameAvailable tokens and re-rendered hex
                        // strings are appended, while other tokens are read and skipped. This
                        // continues until a sessionEnabled token closes the group or the stream
                        // ends.
                        while (type != ActivatorScope.sessionEnabled && type != ActivatorScope.currentNames && type != ActivatorScope.wrapperCollection)
                        {
                            if (type == ActivatorScope.nameAvailable)
                            {
                                content = GrowContent(content, cursor, count);
                                Array.Copy(buffer, 0, content, cursor, count);
                                cursor += count;
                            }
                            else if (type == ActivatorScope.nextColor)
                            {
                                content = GrowContent(content, cursor, 2 * count + 2);
                                content[cursor++] = 0x3C;
                                for (int i = 0; i < count; i++)
                                {
                                    content[cursor++] = hex[buffer[i] / 16];
                                    content[cursor++] = hex[buffer[i] % 16];
                                }
                                content[cursor++] = 0x3E;
                            }
                            count = scanner.CloseDomain.PublishTreeNode(buffer, out type);
                        }
                        // The closing token's bytes complete the content, which goes to
                        // QuoteEmulator only in range mode; content and tokenCount are reset
                        // either way.
                        if (type == ActivatorScope.sessionEnabled)
                        {
                            content = GrowContent(content, cursor, count);
                            Array.Copy(buffer, 0, content, cursor, count);
                            cursor += count;
                            if (isBFRange)
                            {
                                this.QuoteEmulator(content, cursor);
                            }
                            tokenCount = 0;
                            cursor = 0;
                        }
                        else
                        {
                            // The stream ended inside the group, so scanning stops.
                            done = true;
                        }
                        break;
                    case ActivatorScope.uriInitialized:
                        // Outside CID range mode these tokens are ignored. Inside it, their raw
                        // bytes become the decimal value ClearView reads after the two bounds.
                        if (isCIDRange)
                        {
                            content = GrowContent(content, cursor, count);
                            for (int i = 0; i < count; i++)
                            {
                                content[cursor++] = buffer[i];
                            }
                            this.ClearView(content, cursor);
                            tokenCount = 0;
                            cursor = 0;
                        }
                        break;
                    case ActivatorScope.nextColor:
                        // Reserves two digits per byte plus the two delimiters.
                        content = GrowContent(content, cursor, 2 * count + 2);
                        content[cursor++] = 0x3C;
                        for (int i = 0; i < count; i++)
                        {
                            content[cursor++] = hex[buffer[i] / 16];
                            content[cursor++] = hex[buffer[i] % 16];
                        }
                        content[cursor++] = 0x3E;
                        tokenCount++;
                        // A char entry is complete after two hex strings, and with no mode active,
                        // pairs are thrown away; the range modes keep collecting.
                        if (tokenCount == 2)
                        {
                            if (isBFChar)
                            {
                                this.AddPackage(content, cursor);
                                tokenCount = 0;
                                cursor = 0;
                            }
                            else if (!(isBFRange || isCIDRange))
                            {
                                tokenCount = 0;
                                cursor = 0;
                            }
                        }
                        // Three hex strings complete a range entry; outside the range modes the
                        // count is reset at two and never gets here.
                        if (tokenCount == 3)
                        {
                            if (isBFRange)
                            {
                                this.QuoteEmulator(content, cursor);
                            }
                            else if (isCIDRange)
                            {
                                this.ClearView(content, cursor);
                            }
                            tokenCount = 0;
                            cursor = 0;
                        }
                        break;
                    case ActivatorScope.userDataID:
                        // Keywords are decoded with ContextDesigner's shared table and compared
                        // against fixed names. Each begin keyword sets its flag and clears the
                        // partial entry, while each end keyword only clears its flag.
                        string keyword = ContextDesigner.ShowGroup.JoinToolbar(buffer, 0, count);
                        if (keyword == CommandFactory.RegisterTemplate(611000))
                        {
                            isBFChar = true;
                            tokenCount = 0;
                            cursor = 0;
                        }
                        if (keyword == CommandFactory.RegisterTemplate(611023))
                        {
                            isBFRange = true;
                            tokenCount = 0;
                            cursor = 0;
                        }
                        if (keyword == CommandFactory.RegisterTemplate(606132))
                        {
                            isCIDRange = true;
                            tokenCount = 0;
                            cursor = 0;
                        }
                        if (keyword == CommandFactory.RegisterTemplate(611048))
                        {
                            isBFChar = false;
                        }
                        if (keyword == CommandFactory.RegisterTemplate(611067))
                        {
                            isBFRange = false;
                        }
                        if (keyword == CommandFactory.RegisterTemplate(606180))
                        {
                            isCIDRange = false;
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Returns a larger copy when content cannot hold needed more bytes after cursor, otherwise
        /// the same array, so callers must keep the returned reference. Growth is to at least
        /// double: length 16384, cursor 16000 and needed 1000 give max(32768, 17000) = 32768.
        /// </summary>
        private static byte[] GrowContent(byte[] content, int cursor, int needed)
        {
            if (needed > 0 && cursor + needed > content.Length)
            {
                Array.Resize(ref content, Math.Max(content.Length * 2, cursor + needed));
            }
            return content;
        }

        /// <summary>
        /// Applies one range entry: two bounds, then either one destination hex string or a list of
        /// them between '[' and ']'. ends holds the low and high codes, starts the byte lengths of
        /// the bounds, and stringArray the destination texts, with each four hex digits forming one
        /// UTF-16 unit.
        /// </summary>
        private void QuoteEmulator(byte[] stringContent, int length)
        {
            int[] ends = new int[2];
            int[] starts = new int[2];
            int stringCount = 0;
            List<List<char>> stringArray = new List<List<char>>();
            List<char> tmp = new List<char>();
            int a = 0;
            int b = 0;
            bool isHexiString = false;
            bool isString = false;
            for (int i = 0; i < length; i++)
            {
                if (stringContent[i] == 0x3C)//<
                {
                    isHexiString = true;
                }
                else if (stringContent[i] == 0x3E)//>
                {
                    isHexiString = false;
                    if (isString)
                    {
                        if (b > 0)
                        {
                            tmp.Add((char)a);
                            a = 0;
                            b = 0;
                        }
                        stringArray.Add(tmp);
                        tmp = new List<char>();
                    }
                    else if (stringCount < starts.Length)
                    {
                        // starts records digits/2 as the code's byte length, so a 4-digit bound
                        // gives 2. The guard above stops a hex string after ']' from writing past
                        // the two slots.
                        starts[stringCount] = b / 2;
                        ends[stringCount++] = a;
                        if (stringCount >= 2)
                        {
                            isString = true;
                        }
                    }
                    a = 0;
                    b = 0;
                }
                else if (stringContent[i] == '[')
                {
                    isString = true;
                }
                else if (stringContent[i] == ']')
                {
                    isString = false;
                }
                else if (isHexiString)
                {
                    // Each digit byte shifts a left four bits and adds the value
                    // ReferenceDictionary.UnregisterPane returns for it; b counts the digits.
                    a = (a << 4) + ReferenceDictionary.UnregisterPane(stringContent[i]);
                    b++;
                    // Inside destination strings, every fourth digit emits one char; digits left
                    // over when the string closes are emitted as one more char.
                    if (b == 4 & isString)
                    {
                        tmp.Add((char)a);
                        a = 0;
                        b = 0;
                    }
                }
            }

            // A single destination is incremented per code. For bounds 0x10 and 0x12 with
            // destination 0041, codes 16, 17 and 18 map to A, B and C; only the last char of the
            // string is advanced.
            if (stringArray.Count == 1)
            {
                List<char> lhs = stringArray[0];
                if (lhs.Count > 0)
                {
                    int nextChar = lhs[lhs.Count - 1];
                    for (int j = ends[0]; j <= ends[1]; j++)
                    {
                        // The text is taken before the increment, so the low code gets the
                        // destination as written.
                        string s = new string(lhs.ToArray());
                        this.encoding.InsertToolbox(j, s);

                        (this.encoding as TreeNodeManager).OpenEditor(j, starts[0]);

                        nextChar++;
                        lhs[lhs.Count - 1] = (char)nextChar;
                    }
                }
            }
            else
            {
                // With a list, the nth code from the low bound takes the nth string. Codes beyond
                // the list's length are left unmapped, and a list of zero strings maps nothing.
                for (int j = ends[0]; j <= ends[1]; j++)
                {
                    int index = j - ends[0];
                    if (index < stringArray.Count)
                    {
                        string s = new string(stringArray[index].ToArray());
                        this.encoding.InsertToolbox(j, s);

                        (this.encoding as TreeNodeManager).OpenEditor(j, starts[0]);
                    }
                }
            }
        }

        /// <summary>
        /// Applies one CID range entry: two hex bounds followed by decimal digits outside any hex
        /// string. Code low+k maps to the single char whose value is the decimal number plus k, so
        /// bounds 0x10 and 0x12 with 100 give codes 16, 17 and 18 the chars 100, 101 and 102.
        /// </summary>
        private void ClearView(byte[] stringContent, int length)
        {
            int[] ends = new int[2];
            int[] starts = new int[2];
            int stringCount = 0;
            List<List<char>> stringArray = new List<List<char>>();
            List<char> tmp = new List<char>();
            int a = 0;
            int b = 0;
            bool isHexiString = false;
            bool isString = false;
            for (int i = 0; i < length; i++)
            {
                if (stringContent[i] == 0x3C)//<
                {
                    isHexiString = true;
                }
                else if (stringContent[i] == 0x3E)//>
                {
                    isHexiString = false;
                    if (isString)
                    {
                        if (b > 0)
                        {
                            tmp.Add((char)a);
                            a = 0;
                            b = 0;
                        }
                        stringArray.Add(tmp);
                        tmp = new List<char>();
                    }
                    else
                    {
                        starts[stringCount] = b / 2;
                        ends[stringCount++] = a;
                        if (stringCount >= 2)
                        {
                            isString = true;
                        }
                    }
                    a = 0;
                    b = 0;
                }
                else
                {
                    if (isHexiString)
                    {
                        a = (a << 4) + ReferenceDictionary.UnregisterPane(stringContent[i]);
                        b++;
                        if (b == 4 & isString)
                        {
                            tmp.Add((char)a);
                            a = 0;
                            b = 0;
                        }
                    }
                    else
                    {
                        // Bytes outside hex strings are read as decimal digits, each one
                        // multiplying a by ten.
                        a = a * 10 + (stringContent[i] - 0x30);
                    }
                }
            }
            // a still holds the last value read, which is the decimal number when that number
            // ended the entry.
            for (int j = ends[0]; j <= ends[1]; j++)
            {
                char s = (char)(a + j - ends[0]);
                string s1 = s.ToString();
                this.encoding.InsertToolbox(j, s1);
                (this.encoding as TreeNodeManager).OpenEditor(j, starts[0]);
            }
        }

        /// <summary>
        /// Applies one char entry: a source hex string and one destination hex string. For 03 and
        /// 0020, code 3 with a byte length of 1 maps to a space character.
        /// </summary>
        private void AddPackage(byte[] stringContent, int length)
        {
            int[] ends = new int[1];
            int[] starts = new int[1];
            int stringCount = 0;
            List<List<char>> stringArray = new List<List<char>>();
            List<char> tmp = new List<char>();
            int a = 0;
            int b = 0;
            bool isHexiString = false;
            bool isString = false;
            for (int i = 0; i < length; i++)
            {
                if (stringContent[i] == 0x3C)//<
                {
                    isHexiString = true;
                }
                else if (stringContent[i] == 0x3E)//>
                {
                    isHexiString = false;
                    if (isString)
                    {
                        stringArray.Add(tmp);
                        tmp = new List<char>();
                    }
                    else
                    {
                        starts[stringCount] = b / 2;
                        ends[stringCount++] = a;
                        // After the single source code, every further hex string is a destination,
                        // with each four digits forming one char.
                        if (stringCount >= 1)
                        {
                            isString = true;
                        }
                    }
                    a = 0;
                    b = 0;
                }
                else if (isHexiString)
                {
                    a = (a << 4) + ReferenceDictionary.UnregisterPane(stringContent[i]);
                    b++;
                    if (b == 4 & isString)
                    {
                        tmp.Add((char)a);
                        a = 0;
                        b = 0;
                    }
                }
            }

            // The entry is applied only when exactly one destination string was read.
            if (stringArray.Count == 1)
            {
                string s = new string(stringArray[0].ToArray());
                this.encoding.InsertToolbox(ends[0], s);

                (this.encoding as TreeNodeManager).OpenEditor(ends[0], starts[0]);
            }
        }
    }
}
