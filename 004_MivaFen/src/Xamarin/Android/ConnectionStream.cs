/*
 * Maps the character codes in a PDF font's strings to Unicode text. The constructor runs
 * ConnectServer once. It reads the font dictionary's Encoding, FontDescriptor, ToUnicode and
 * DescendantFonts entries and settles on one PdfEncoding, which it keeps in builder. ChangePage
 * picks a base encoding by name and can lay a Differences array over it. EditComponent parses a
 * ToUnicode CMap stream into a ToolboxManager wrapper through PrintDockingPane, UpdateQueue and
 * FindCommand. JoinImage and ReduceOutline then decode byte strings with that encoding: JoinImage
 * gives per-glyph records and ReduceOutline a flat string, and both pick one-byte, two-byte or
 * mixed code widths by builder's concrete type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.Android
{
    internal class ConnectionStream
    {
        /// <summary>
        /// The encoding chosen during construction; ConnectServer, both ChangePage overloads and
        /// the CMap parsers write it, and the two decode methods only read it.
        /// </summary>
        PdfEncoding builder;

        internal ConnectionStream (PdfCosDictionary region,PdfEncodingCollection currentSelection)
        {
            // ConnectServer assigns builder itself and also returns it, so this assignment stores
            // the same reference again.
            this.builder = ConnectServer(region, currentSelection);
        }

        internal PdfEncoding ShowDomain
        {
            get { return this.builder; }
        }

        /// <summary>
        /// Splits a string's bytes into glyph records holding the code in PrintDockingPane, the
        /// decoded Text and, for two-byte codes, a FindCommand of 2; the width rule follows
        /// builder's type.
        /// </summary>
        internal List<PdfTextGlyph> JoinImage(byte[] region) {
            List<PdfTextGlyph> tempState = new List<PdfTextGlyph>();

            if (this.builder is ActivityType)
            {
                for (int i = 0; i < region.Length; i++)
                {
                    PdfTextGlyph item = new PdfTextGlyph();
                    item.PrintDockingPane = region[i];
                    // Every byte is a one-byte code looked up through SplitXmlFile.
                    item.Text = new string(this.builder.SplitXmlFile(region[i]));
                    tempState.Add(item);
                }
            }
            else if (this.builder is ProjectManager)
            {
                ProjectManager cidFCmap = this.builder as ProjectManager;
                // ProjectManager splits and decodes the whole array itself through CleanMethod.
                tempState.AddRange(cidFCmap.CleanMethod(region));
            }
            else if (this.builder is ToolboxManager)
            {
                var uniPCMap = this.builder as ToolboxManager;

                for (int i = 0; i < region.Length; i++)
                {
                    var item = new PdfTextGlyph();
                    // A byte accepted by DisposeActivity is first taken as a one-byte code.
                    if (uniPCMap.DisposeActivity(region[i]))
                    {
                        item.PrintDockingPane = region[i];
                    }
                    if ((i + 1) < region.Length)
                    {
                        //2 byte code
                        var code = region[i] * 256 + region[i + 1];
                        // When the byte pair is accepted as well, it replaces the one-byte
                        // reading: bytes 0x01 0x41 give 1 * 256 + 65 = 321, and i is advanced so
                        // the second byte is not decoded again.
                        if (uniPCMap.UncheckActivator(code))
                        {
                            i++;
                            item.PrintDockingPane = code;
                            item.FindCommand = 2;
                        }
                    }
                    var text = this.builder.SplitXmlFile(item.PrintDockingPane);
                    // SplitXmlFile may return null for an unmapped code; the glyph is still added,
                    // only without Text.
                    if (text != null)
                    {
                        item.Text = new string(text);
                    }
                    tempState.Add(item);
                }
            }
            else if (this.builder is StoreScope || this.builder is DomainHelper)
            {
                //double byte encoding
                for (int i = 0; i < region.Length / 2; i++)
                {
                    var item = new PdfTextGlyph();
                    item.FindCommand = 2;
                    // Codes are big-endian byte pairs; the loop runs Length / 2 times, so an odd
                    // trailing byte is dropped and 5 bytes yield 2 glyphs.
                    item.PrintDockingPane = region[2 * i] * 256 + region[2 * i + 1];

                    item.Text = new string(this.builder.SplitXmlFile(item.PrintDockingPane));
                    tempState.Add(item);
                }
            }
            else
            {
                for (int i = 0; i < region.Length; i++)
                {
                    var item = new PdfTextGlyph();
                    item.PrintDockingPane = region[i];
                    // With no recognised encoding type, each byte value is used directly as the
                    // character, so 0xE9 becomes U+00E9.
                    item.Text = ((char)region[i]).ToString();
                    tempState.Add(item);
                }
            }

            return tempState;
        }

        /// <summary>
        /// Decodes exactly as JoinImage does but only concatenates the text, so codes and byte
        /// widths are lost; callers that need them must use JoinImage.
        /// </summary>
        internal string ReduceOutline(byte[] region)
        {
            StringBuilder builder = new StringBuilder();
            if (this.builder is ActivityType)
            {
                for (int i = 0; i < region.Length; i++)
                {
                    builder.Append(this.builder.SplitXmlFile(region[i]));
                }
            }
            else if (this.builder is ProjectManager)
            {
                ProjectManager cidFCmap = this.builder as ProjectManager;
                builder.Append(cidFCmap.ViewLine(region));
            }
            else if (this.builder is ToolboxManager)
            {
                var uniPCMap = this.builder as ToolboxManager;
                // code lives outside the loop: when a byte passes neither DisposeActivity nor
                // UncheckActivator, the code from the previous step, or 0 on the first byte, is
                // decoded again.
                int code = 0;
                for (int i = 0; i < region.Length; i++)
                {
                    if (uniPCMap.DisposeActivity(region[i]))
                    {
                        code = region[i];
                    }
                    if ((i + 1) < region.Length)
                    {
                        //2 byte code
                        int tempCode = region[i] * 256 + region[i + 1];
                        // A matching pair wins over the single byte and consumes both bytes.
                        if (uniPCMap.UncheckActivator(tempCode))
                        {
                            i++;
                            code = tempCode;
                        }
                    }
                    var text = this.builder.SplitXmlFile(code);
                    if (text != null)
                    {
                        builder.Append(text);
                    }
                }
            }
            else if (this.builder is StoreScope || this.builder is DomainHelper)
            {
                //double byte encoding
                for (int i = 0; i < region.Length / 2; i++)
                {
                    // Same big-endian pairing as in JoinImage; an odd last byte is ignored.
                    int code = region[2 * i] * 256 + region[2 * i + 1];

                    builder.Append(this.builder.SplitXmlFile(code));
                }
            }
            else
            {
                for (int i = 0; i < region.Length; i++)
                {
                    // Each byte is cast straight to a char.
                    builder.Append((char)region[i]);
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Chooses the encoding in three steps whose order matters: the Encoding entry (dictionary,
        /// name or default), then an optional ToUnicode wrapper, then a CID collection check for
        /// fonts without ToUnicode; each later step may replace what the earlier ones chose.
        /// </summary>
        PdfEncoding ConnectServer(PdfCosDictionary region, PdfEncodingCollection currentSelection)
        {
            this.builder = null;
            // Ends up true only for a named WinAnsiEncoding whose font has no embedded font file;
            // when true it keeps the ToUnicode stream from being applied below.
            bool useStandardEncoding = false;
            // Stays empty unless Encoding is a name, so the descendant-font check further down
            // only runs for named encodings.
            string encodingType = "";

            //evaluate  differences
            if (region[PdfNames.Encoding] != null)
            {
                var encodingDictionary = region[PdfNames.Encoding] as PdfCosDictionary;
                if (encodingDictionary != null)
                {
                    // A dictionary Encoding carries a base encoding plus Differences, and the
                    // dictionary overload handles both.
                    ChangePage(encodingDictionary);
                }
                else
                {
                    var encodingName = region[PdfNames.Encoding] as PdfCosName;

                    // An Encoding value of any other object type is treated as WinAnsiEncoding.
                    if (encodingName == null)
                    {
                        //asume WinAnsiEncoding by default
                        encodingName = PdfNames.WinAnsiEncoding;
                    }

                    encodingType = encodingName.Value;
                    useStandardEncoding = encodingType == PdfNames.WinAnsiEncoding.Value;

                    if (useStandardEncoding)
                    {
                        // Finding any one of FontFile, FontFile2 or FontFile3 turns
                        // useStandardEncoding back off, which lets a ToUnicode map apply.
                        var fontDescriptorDictionary = region[PdfNames.FontDescriptor] as PdfCosDictionary;
                        if (fontDescriptorDictionary != null)
                        {
                            var fontFile = fontDescriptorDictionary[PdfNames.FontFile] as PdfCosStream;
                            var fontFile2 = fontDescriptorDictionary[PdfNames.FontFile2] as PdfCosStream;
                            var fontFile3 = fontDescriptorDictionary[PdfNames.FontFile3] as PdfCosStream;

                            PdfCosStream fontFileStream = fontFile ?? (fontFile2 ?? fontFile3);

                            useStandardEncoding = fontFileStream == null;
                        }
                    }

                    if (currentSelection != null)
                    {
                        // An encoding in currentSelection whose ExitSolution equals the name is
                        // reused as it is, and the first match wins.
                        for (int i = 0; i < currentSelection.Count; i++)
                        {
                            if (encodingType == currentSelection[i].ExitSolution)
                            {
                                this.builder = currentSelection[i];
                                break;
                            }
                        }
                    }

                    if (this.builder == null)
                    {
                        // Passing false gives the shared instances, since no Differences are
                        // written into the encoding on this path.
                        ChangePage(encodingName, false);
                    }
                }
            }
            else
            {
                // A font with no Encoding entry gets WinAnsiEncoding, while useStandardEncoding
                // stays false.
                ChangePage(PdfNames.WinAnsiEncoding, false);
            }

            //check for unicode mapping
            var toUnicode = region[PdfNames.ToUnicode] as PdfCosStream;
            if (!useStandardEncoding && toUnicode != null)
            {
                // The chosen encoding is wrapped first, and EditComponent then adds the CMap
                // mappings to the wrapper; the parsers cast builder to ToolboxManager when
                // recording byte widths.
                this.builder = new ToolboxManager(this.builder);
                EditComponent(toUnicode);
            }

            // Runs only for the encoding named by ShowDomain(24831) when there is no ToUnicode
            // stream. Registry and Ordering from the first descendant font's CIDSystemInfo, joined
            // by ShowDomain(31031), select one of two predefined encodings; any other collection
            // leaves builder as it was.
            if (encodingType == TextFileStack.ShowDomain(24831) && toUnicode == null)
            {
                var descendantFonts = region[PdfNames.DescendantFonts] as PdfCosArray;
                if (descendantFonts != null)
                {
                    // region is reused to hold the descendant font dictionary; only element 0 of
                    // the array is examined.
                    region = descendantFonts[0] as PdfCosDictionary;
                    if (region != null)
                    {
                        var cidSysInfo = region[PdfNames.CIDSystemInfo] as PdfCosDictionary;
                        if (cidSysInfo != null)
                        {
                            string registry = cidSysInfo.GetKeyValueAsString(PdfNames.Registry, "");
                            string ordering = cidSysInfo.GetKeyValueAsString(PdfNames.Ordering, "");
                            string cidCollection = registry + TextFileStack.ShowDomain(31031) + ordering;
                            if (cidCollection == TextFileStack.ShowDomain(622685))
                            {
                                this.builder = ComponentQueue.PublishActivity;
                            }
                            else if (cidCollection == TextFileStack.ShowDomain(622704))
                            {
                                this.builder = NetworkResolver.PublishActivity;
                            }
                        }
                    }
                }
            }

            return this.builder;
        }

        /// <summary>
        /// Maps an encoding name to a base PdfEncoding. For the first three groups, and for unknown
        /// names, true gives a new instance so Differences edits do not reach the shared
        /// PublishActivity objects; the remaining groups ignore the flag.
        /// </summary>
        void ChangePage(PdfCosName region, bool currentSelection)
        {
            string name = region.Value;

            if (name == TextFileStack.ShowDomain(622729) ||
                name == TextFileStack.ShowDomain(622799) ||
                name == TextFileStack.ShowDomain(70421))
            {
                this.builder = currentSelection ? new ComponentProvider() : DatabaseAttribute.PublishActivity;
                return;
            }
            if (name == TextFileStack.ShowDomain(459229))
            {
                this.builder = currentSelection ? new PaneCollection() : PaneCollection.PublishActivity;
                return;
            }
            if (name == TextFileStack.ShowDomain(454676))
            {
                this.builder = currentSelection ? new EmulatorConverter() : EmulatorConverter.PublishActivity;
                return;
            }
            // These ten names share DomainHelper.PrintTreeNode, and the nine in the next group
            // share DomainHelper.RebuildToolbox.
            if (name == TextFileStack.ShowDomain(619394) ||
                name == TextFileStack.ShowDomain(618882) ||
                name == TextFileStack.ShowDomain(68123) ||
                name == TextFileStack.ShowDomain(68210) ||
                name == TextFileStack.ShowDomain(68154) ||
                name == TextFileStack.ShowDomain(68181) ||
                name == TextFileStack.ShowDomain(619166) ||
                name == TextFileStack.ShowDomain(68094) ||
                name == TextFileStack.ShowDomain(619224) ||
                name == TextFileStack.ShowDomain(619253))
            {
                this.builder = DomainHelper.PrintTreeNode;
                return;
            }
            if (name == TextFileStack.ShowDomain(622764) ||
                name == TextFileStack.ShowDomain(622844) ||
                name == TextFileStack.ShowDomain(622875) ||
                name == TextFileStack.ShowDomain(619139) ||
                name == TextFileStack.ShowDomain(622906) ||
                name == TextFileStack.ShowDomain(622962) ||
                name == TextFileStack.ShowDomain(622933) ||
                name == TextFileStack.ShowDomain(619195) ||
                name == TextFileStack.ShowDomain(622991))
            {
                this.builder = DomainHelper.RebuildToolbox;
                return;
            }
            if (name == TextFileStack.ShowDomain(619012) ||
                name == TextFileStack.ShowDomain(619037))
            {
                this.builder = new MenuItemService();
                return;
            }
            if (name == TextFileStack.ShowDomain(24831))
            {
                this.builder = StoreToken.RegisterWindow;
                return;
            }
            if (name == TextFileStack.ShowDomain(459206))
            {
                this.builder = StoreToken.RegisterContext;
                return;
            }
            // Unknown names fall back to the same result as the first group.
            this.builder = currentSelection ? new ComponentProvider() : DatabaseAttribute.PublishActivity;
        }

        /// <summary>
        /// Builds a fresh base encoding from BaseEncoding, or from WinAnsiEncoding when that is
        /// missing, and then overlays Differences. In that array a number sets the code for the
        /// next name, and each name maps to the current code and then advances it.
        /// </summary>
        void ChangePage(PdfCosDictionary region)
        {

            PdfCosName baseEncodingName = region[PdfNames.BaseEncoding] as PdfCosName;
            if (baseEncodingName == null)
            {
                baseEncodingName = PdfNames.WinAnsiEncoding;
            }
            ChangePage(baseEncodingName, true);

            var differences = region[PdfNames.Differences] as PdfCosArray;

            if (differences != null)
            {
                // Example: for [65 /A /B], A found in the glyph list maps to code 65 and B to code
                // 66.
                int code = 0;
                for (int i = 0;i < differences.Length; i++)
                {
                    var item = differences[i] as PdfCosName;
                    if (item != null) 
                    {
                        char decodedChar;
                        // The first character of the stored name value is dropped before the
                        // lookup.
                        string glyphName = item.Value.Substring(1);

                        // A name ending in ShowDomain(623020) loses its last three characters
                        // before the lookup.
                        if (glyphName.EndsWith(TextFileStack.ShowDomain(623020)))
                        {
                            glyphName = glyphName.Remove(glyphName.Length - 3);
                        }

                        //lookup name in adobe glyph list
                        if (PdfAdobeGlyphList.ShowDomain.TryGetValue(glyphName, out decodedChar))
                        {
                            // A name found in PdfAdobeGlyphList maps to that single character.
                            this.builder.ReduceIcon(code, decodedChar.ToString());
                        }
                        else if (glyphName.StartsWith(TextFileStack.ShowDomain(519966)))
                        {
                            // After this prefix the first three characters are removed, and
                            // exactly four hex digits must remain: a tail of 0041 gives U+0041,
                            // and any other length is ignored.
                            glyphName = glyphName.Substring(3);
                            if (glyphName.Length == 4)
                            {
                                int charCode = 0;
                                if (int.TryParse(glyphName, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out charCode))
                                {
                                    this.builder.ReduceIcon(code, ((char)charCode).ToString());
                                }
                            }
                        }
                        else if (glyphName.StartsWith(TextFileStack.ShowDomain(127740)))
                        {
                            // For this prefix only one character is removed, and the rest is
                            // parsed as hex of any length.
                            glyphName = glyphName.Substring(1);
                            int charCode = 0;
                            if (glyphName.Length > 0)
                            {
                                if (int.TryParse(glyphName, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out charCode))
                                {
                                    // Values up to 0xFFFF become one char, except the surrogate
                                    // range 0xD800 to 0xDFFF, which is skipped. A value such as
                                    // 0x1F600 is at most 0x10FFFF and becomes a surrogate pair
                                    // through ConvertFromUtf32. Larger values are dropped.
                                    if (charCode <= 0xFFFF)
                                    {
                                        if (!(charCode >= 0xD800 && charCode <= 0xDFFF))
                                        {
                                            this.builder.ReduceIcon(code, ((char)charCode).ToString());
                                        }
                                    }
                                    else if (charCode <= 0x10FFFF)
                                    {
                                        this.builder.ReduceIcon(code, char.ConvertFromUtf32(charCode));
                                    }
                                }
                            }
                        }

                        // Every name advances the code, whether it was resolved or not, so later
                        // names stay at their own positions.
                        code++;
                    }
                    else
                    {
                        //update code
                        var position = differences[i] as PdfCosNumber;
                        if (position != null)
                        {
                            // The number is truncated to int and becomes the code of the next
                            // name.
                            code = (int)position.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tokenizes a ToUnicode CMap stream with OutlineEventArgs and re-serializes the tokens of
        /// one entry into tempState, writing hex strings back as &lt;HEX&gt;. Once an entry is
        /// complete, its bytes go to FindCommand, PrintDockingPane or UpdateQueue, depending on
        /// which reading flag is set.
        /// </summary>
        void EditComponent(PdfCosStream region)
        {
            // Both scratch arrays start at 16384 bytes; tempState grows through Reserve, while
            // buffer receives each token from PrintImage.
            byte[] buffer = new byte[1 << 14];
            byte[] tempState = new byte[1 << 14];
            // Number of bytes in tempState that belong to the current entry.
            int count = 0;
            // Upper-case hex digits, used to write a hex string's raw bytes back out as text.
            byte[] hexTable = { (byte)'0', (byte)'1', (byte)'2', (byte)'3', (byte)'4', (byte)'5', (byte)'6', (byte)'7', (byte)'8', (byte)'9', (byte)'A', (byte)'B', (byte)'C', (byte)'D', (byte)'E', (byte)'F' };

            bool readingbfrange = false;
            bool readingbfcdrange = false;
            bool readingbfchar = false;

            PdfBlockStream stream = region.DecodedStream as PdfBlockStream;
            bool endOfStream = false;

            int readBytes = 0;
            CommandAttribute command;
            OutlineEventArgs reader = new OutlineEventArgs(stream);


            // Number of hex strings collected so far for the current entry.
            int itemsCount = 0;
            while (!endOfStream)
            {
                readBytes = reader.ConnectServer.PrintImage(buffer, out command);
                // A negative count from PrintImage ends parsing at once.
                if (readBytes < 0)
                {
                    endOfStream = true;
                    return;
                }

                switch (command)
                {
                    // Either of these commands stops the loop.
                    case CommandAttribute.rootCancel:
                    case CommandAttribute.idPosition:
                        endOfStream = true;
                        continue;
                    // Collects a whole group: the opening token's bytes and then every hex string
                    // up to the pathToken that closes it, or until the stream ends.
                    case CommandAttribute.optionsDisposed:
                        {
                            while (true)
                            {
                                if (command == CommandAttribute.optionsDisposed)
                                {
                                    tempState = Reserve(tempState, count, readBytes);
                                    Array.Copy(buffer, 0, tempState, count, readBytes);
                                    count += readBytes;
                                }
                                else if (command == CommandAttribute.childOutput)
                                {
                                    // Room is reserved for two hex digits per byte plus the two
                                    // brackets.
                                    tempState = Reserve(tempState, count, 2 * readBytes + 2);
                                    tempState[count++] = (byte)'<';

                                    for (int i = 0; i < readBytes; i++)
                                    {
                                        tempState[count++] = hexTable[buffer[i] / 16];
                                        tempState[count++] = hexTable[buffer[i] % 16];
                                    }

                                    tempState[count++] = (byte)'>';
                                }

                                readBytes = reader.ConnectServer.PrintImage(buffer, out command);

                                // Other commands inside the group are skipped; only the closing
                                // pathToken or an end command leaves this inner loop.
                                if (command == CommandAttribute.pathToken || command == CommandAttribute.rootCancel || command == CommandAttribute.idPosition)
                                    break;
                            }

                            // The closing bytes are appended so the parser sees them. The group is
                            // parsed only while readingbfrange is set; otherwise it is discarded
                            // together with the rest of the entry.
                            if (command == CommandAttribute.pathToken)
                            {
                                tempState = Reserve(tempState, count, readBytes);
                                Array.Copy(buffer, 0, tempState, count, readBytes);
                                count += readBytes;

                                if (readingbfrange)
                                {
                                    PrintDockingPane(tempState, count);
                                }

                                itemsCount = 0;
                                count = 0;
                                continue;
                            }
                            else
                            {
                                // The stream ended inside a group, so the outer loop stops as
                                // well.
                                endOfStream = true;
                            }

                            continue;
                        }
                    case CommandAttribute.previousTimer:
                        {
                            // Keyword tokens are turned into a string and compared with six
                            // ShowDomain values that set or clear readingbfchar, readingbfrange
                            // and readingbfcdrange. Setting a flag also discards any partial
                            // entry, while clearing one does not.
                            string token = DatabaseAttribute.PublishActivity.SortResource(buffer, 0, readBytes);

                            if (token == TextFileStack.ShowDomain(623027))
                            {
                                readingbfchar = true;
                                itemsCount = 0;
                                count = 0;
                            }

                            if (token == TextFileStack.ShowDomain(623050))
                            {
                                readingbfrange = true;
                                itemsCount = 0;
                                count = 0;
                            }

                            if (token == TextFileStack.ShowDomain(618778))
                            {
                                readingbfcdrange = true;
                                itemsCount = 0;
                                count = 0;
                            }


                            if (token == TextFileStack.ShowDomain(623075))
                            {
                                readingbfchar = false;
                            }

                            if (token == TextFileStack.ShowDomain(623094))
                            {
                                readingbfrange = false;
                            }

                            if (token == TextFileStack.ShowDomain(618826))
                            {
                                readingbfcdrange = false;
                            }
                            continue;
                        }
                    case CommandAttribute.versionCache:
                        {
                            // These tokens are ignored unless readingbfcdrange is set.
                            if (readingbfcdrange == false)
                                continue;

                            // The token's raw bytes are appended after the two hex strings and the
                            // entry is parsed at once; UpdateQueue reads those bytes as a decimal
                            // number.
                            tempState = Reserve(tempState, count, readBytes);
                            for (int i = 0; i < readBytes; i++)
                            {
                                tempState[count++] = buffer[i];
                            }

                            UpdateQueue(tempState, count);
                            itemsCount = 0;
                            count = 0;
                            continue;
                        }
                    case CommandAttribute.childOutput:
                        // Example: the raw bytes 0x00 0x20 are written as <0020>, and a byte 0x5F
                        // becomes the digits 5 and F, from 0x5F / 16 and 0x5F % 16.
                        tempState = Reserve(tempState, count, 2 * readBytes + 2);
                        tempState[count++] = (byte)'<';

                        for (int i = 0; i < readBytes; i++)
                        {
                            tempState[count++] = hexTable[buffer[i] / 16];
                            tempState[count++] = hexTable[buffer[i] % 16];
                        }

                        tempState[count++] = (byte)'>';

                        itemsCount++;

                        // Two hex strings complete an entry while readingbfchar is set. With no
                        // flag set the pair is dropped, and in the two range states the entry
                        // waits for its third item.
                        if (itemsCount == 2)
                        {
                            if (readingbfchar)
                            {
                                FindCommand(tempState, count);

                                itemsCount = 0;
                                count = 0;
                            }
                            else if (!readingbfrange && !readingbfcdrange)
                            {
                                itemsCount = 0;
                                count = 0;
                            }
                        }

                        // A third hex string completes a range entry whose destination is a single
                        // hex string.
                        if (itemsCount == 3)
                        {
                            if (readingbfrange)
                            {
                                PrintDockingPane(tempState, count);
                            }
                            else if (readingbfcdrange)
                            {
                                UpdateQueue(tempState, count);
                            }

                            itemsCount = 0;
                            count = 0;
                        }
                        continue;
                    default:
                        continue;
                }
            }
        }

        /// <summary>
        /// Grows data so it holds used + extra bytes, at least doubling it: with 16384 bytes, used
        /// 16380 and extra 10, it needs 16390 and resizes to 32768. Callers must keep the returned
        /// array.
        /// </summary>
        private static byte[] Reserve(byte[] data, int used, int extra)
        {
            int required = used + extra;
            if (required > data.Length)
            {
                Array.Resize(ref data, Math.Max(required, data.Length * 2));
            }
            return data;
        }

        //support for  <0020><007e> <5f3e>
        void PrintDockingPane(byte[] region, int commandItemIndex)
        {
            // Parses one serialized range entry. The first two hex strings are the start and end
            // codes, and lengths holds their byte widths. Every later hex string, whether inside
            // brackets or simply after the second, is cut into 4-digit UTF-16 units that make up
            // one destination string.
            int[] ranges = new int[2];
            int[] lengths = new int[2];
            int rangeCount = 0;

            List<List<char>> unicodeBytes = new List<List<char>>();
            List<char> tempState = new List<char>();

            int value = 0;
            int length = 0;
            bool hexMode = false;
            bool arrayMode = false;

            for (int i = 0; i < commandItemIndex; i++)
            {
                if (region[i] == '<')
                {
                    //begin hex
                    hexMode = true;
                }
                else if(region[i] == '>')
                {
                    //end hex
                    hexMode = false;

                    // A leftover group shorter than four digits is still added as one unit before
                    // the destination is stored.
                    if (arrayMode)
                    {
                        if (length > 0)
                        {
                            tempState.Add((char)value);
                            value = 0;
                            length = 0;
                        }
                        unicodeBytes.Add(tempState);
                        tempState = new List<char>();
                    }
                    else
                    {
                        // length counts hex digits, so <0020> records a width of 2 bytes.
                        lengths[rangeCount] = length / 2;
                        ranges[rangeCount++] = value;

                        if (rangeCount >= 2)
                        {
                            arrayMode = true;
                        }
                    }

                    value = 0;
                    length = 0;
                }
                else if (region[i] == '[')
                {
                    //begin array
                    arrayMode = true;
                }
                else if (region[i] == ']')
                {
                    //end array
                    arrayMode = false;
                }
                else if (hexMode)
                {
                    // Each digit shifts value left by 4 bits; inside destinations every fourth
                    // digit closes one unit, so <00660066> yields two units of 0x0066.
                    value = (value << 4) + NetworkFactory.JoinImage(region[i]);
                    length++;

                    if ((length == 4) & (arrayMode))
                    {
                        tempState.Add((char)value);
                        value = 0;
                        length = 0;
                    }
                }
            }

            if (ranges[0] < 0)
            {
                return;
            }
            // The end code is capped at 0xFFFF.
            ranges[1] = Math.Min(ranges[1], 0xFFFF);

            // Example from the entry <0020><007e> <5f3e>: there is one destination, so codes 0x20
            // to 0x7E, 95 in all, get 0x5F3E, 0x5F3F and so on, because the last unit is
            // incremented after each code.
            if (unicodeBytes.Count == 1)
            {
                //only first element in list
                var chars = unicodeBytes[0];
                if (chars.Count > 0)
                {
                    int lastChar = chars[chars.Count - 1];

                    for (int i = ranges[0]; i <= ranges[1]; i++)
                    {
                        // The string is built before the increment, so the start code gets the
                        // destination unchanged.
                        string text = new string(chars.ToArray());
                        this.builder.ReduceIcon(i, text);
                        //unicode characters can be more than 2 bytes
                        (this.builder as ToolboxManager).FreeTreeNode(i, lengths[0]);

                        lastChar++;
                        chars[chars.Count - 1] = (char)lastChar;
                    }
                }
            }
            else
            {
                // With several destinations, code start + n takes destination n; codes past the
                // end of the list get no mapping.
                List<char> chars = null;

                for (int i = ranges[0]; i <= ranges[1]; i++)
                {
                    var index = i - ranges[0];

                    if (index < unicodeBytes.Count)
                    {
                        chars = unicodeBytes[index];
                        string text = new string(chars.ToArray());

                        this.builder.ReduceIcon(i, text);
                        //unicode characters can be more than 2 bytes
                        (this.builder as ToolboxManager).FreeTreeNode(i, lengths[0]);
                    }
                }
            }
        }

        /// <summary>
        /// Parses a range entry whose destination is a decimal number. The two hex strings give the
        /// code range, and the digits that follow give the first character value, so code start + n
        /// maps to that value + n.
        /// </summary>
        void UpdateQueue(byte[] region, int commandItemIndex)
        {
            int[] ranges = new int[2];
            int[] lengths = new int[2];
            int rangeCount = 0;

            List<List<char>> unicodeBytes = new List<List<char>>();
            List<char> tempState = new List<char>();

            int value = 0;
            int length = 0;
            bool hexMode = false;
            bool arrayMode = false;

            for (int i = 0; i < commandItemIndex; i++)
            {
                if (region[i] == '<')
                {
                    //begin hex
                    hexMode = true;
                }
                else if (region[i] == '>')
                {
                    //end hex
                    hexMode = false;

                    if (arrayMode)
                    {
                        if (length > 0)
                        {
                            tempState.Add((char)value);
                            value = 0;
                            length = 0;
                        }
                        unicodeBytes.Add(tempState);
                        tempState = new List<char>();
                    }
                    else
                    {
                        lengths[rangeCount] = length / 2;
                        ranges[rangeCount++] = value;

                        if (rangeCount >= 2)
                        {
                            arrayMode = true;
                        }
                    }

                    value = 0;
                    length = 0;
                }
                else if (hexMode)
                {
                    value = (value << 4) + NetworkFactory.JoinImage(region[i]);
                    length++;

                    if ((length == 4) & (arrayMode))
                    {
                        tempState.Add((char)value);
                        value = 0;
                        length = 0;
                    }
                }
                else
                {
                    // Every byte outside brackets is taken as a decimal digit, so <0010><0012>
                    // followed by 100 maps codes 16, 17 and 18 to characters 100, 101 and 102.
                    value = value * 10 + (region[i] - '0');
                    continue;
                }
            }

            if (ranges[0] < 0)
            {
                return;
            }
            ranges[1] = Math.Min(ranges[1], 0xFFFF);

            // value was reset at the last '>', so here it holds only the trailing number.
            for (int i = ranges[0]; i <= ranges[1]; i++)
            {
                string newText = ((char)(value + i - ranges[0])).ToString();
                this.builder.ReduceIcon(i, newText);

                //unicode characters can be more than 2 bytes
                (this.builder as ToolboxManager).FreeTreeNode(i, lengths[0]);
            }
        }

        /// <summary>
        /// Parses a single-code entry made of one hex source and one hex destination. For example,
        /// &lt;01&gt;&lt;0041&gt; maps code 1 to A with a width of 1 byte. The mapping is recorded
        /// only when exactly one destination was read.
        /// </summary>
        void FindCommand(byte[] region, int commandItemIndex)
        {
            int[] ranges = new int[1];
            int[] lengths = new int[1];
            int rangeCount = 0;

            List<List<char>> unicodeBytes = new List<List<char>>();
            List<char> tempState = new List<char>();

            int value = 0;
            int length = 0;
            bool hexMode = false;
            bool arrayMode = false;

            for (int i = 0; i < commandItemIndex; i++)
            {
                if (region[i] == '<')
                {
                    //begin hex
                    hexMode = true;
                }
                else if (region[i] == '>')
                {
                    //end hex
                    hexMode = false;

                    if (arrayMode)
                    {
                        unicodeBytes.Add(tempState);
                        tempState = new List<char>();
                    }
                    else
                    {
                        lengths[rangeCount] = length / 2;
                        ranges[rangeCount++] = value;

                        // After the source, every later hex string is read as destination units.
                        if (rangeCount >= 1)
                        {
                            arrayMode = true;
                        }
                    }

                    value = 0;
                    length = 0;
                }
                else if (hexMode)
                {
                    value = (value << 4) + NetworkFactory.JoinImage(region[i]);
                    length++;

                    // Only complete groups of four digits become units here.
                    if ((length == 4) & (arrayMode))
                    {
                        tempState.Add((char)value);
                        value = 0;
                        length = 0;
                    }
                }
            }

            if (unicodeBytes.Count == 1)
            {
                string text = new string(unicodeBytes[0].ToArray());

                this.builder.ReduceIcon(ranges[0], text);
                //unicode characters can be more than 2 bytes
                (this.builder as ToolboxManager).FreeTreeNode(ranges[0], lengths[0]);
            }
        }
    }
}
