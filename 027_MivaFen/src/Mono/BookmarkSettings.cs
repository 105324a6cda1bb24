/*
 * Resolves how a font's string bytes become Unicode text, then decodes byte strings with that
 * choice. The constructor runs DisposeSelection, which picks a PdfEncoding from the font
 * dictionary's Encoding entry (a name, or a dictionary with BaseEncoding and Differences) and
 * falls back to the predefined collection. When a ToUnicode stream applies, it wraps the result in
 * a DomainStack filled by parsing that stream. The choice is kept in _encoding, which every later
 * step reads and the parsing helpers write into through BatchBuildTemplate. SplitImage and
 * PublishTeltanex branch on the runtime type of _encoding to cut bytes into one- or two-byte
 * codes, returning glyph records or a plain string.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Content;
using System.Globalization;


namespace MivaFen.Mono
{
    /// <summary>
    /// Represents encoding for text show operations of a font.
    /// </summary>
    internal class BookmarkSettings
    {
        /// <summary>
        /// Set once during construction; the private helpers both assign it and write mappings into
        /// it, so its concrete type decides how SplitImage and PublishTeltanex cut byte strings
        /// into codes.
        /// </summary>
        private PdfEncoding _encoding;

        /// <summary>
        /// Creates encoding from encoding dictionary or encoding name and FontDescriptor from the specified dictionary.
        /// </summary>
        /// <param name="encodingDictionary">The encoding dictionary.</param>
        /// <param name="predefinedEncodings">The predefined encodings collection.</param>
        internal BookmarkSettings(PdfCosDictionary encodingDictionary, PdfEncodingCollection predefinedEncodings)
        {
            // DisposeSelection already stores its result in _encoding as it works; this assignment
            // keeps the field equal to the value it returns, including any DescendantFonts
            // override made at its end.
            _encoding = this.DisposeSelection(encodingDictionary, predefinedEncodings);            
        }

        /// <summary>
        /// Exposes the encoding picked in the constructor, which may be the DomainStack wrapper
        /// built from a ToUnicode stream.
        /// </summary>
        internal PdfEncoding ProcessBookmark
        {
            get
            {
                return _encoding;
            }
        }

        /// <summary>
        /// Turns a string's bytes into one PdfTextGlyph per character code, with SearchToolbox
        /// holding the code and Text the decoded characters. The order of the type tests matters
        /// because they pick the code width: single bytes, a delegate call, a mixed one- or
        /// two-byte scan, or fixed two-byte pairs. An empty array yields an empty list in every
        /// branch.
        /// </summary>
        internal List<PdfTextGlyph> SplitImage(byte[] bytes)
        {
            List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();

            if (_encoding is TextFileTable)
            {
                for (int i = 0; i < bytes.Length; i++)
                {                    
                    PdfTextGlyph g = new PdfTextGlyph();
                    g.SearchToolbox = (int)bytes[i];
                    g.Text = new string(_encoding.RemoveDatabase(bytes[i]));                                     
                    glyphs.Add(g);
                } //for

            } //TextFileTable
            else if (_encoding is DockingPaneService)
            {
                // DockingPaneService does its own splitting, so the whole array goes to
                // CloneAspect and its glyphs are taken as returned.
                DockingPaneService de = _encoding as DockingPaneService;
                glyphs.AddRange(de.CloneAspect(bytes));                
            }//DockingPaneService
            else if (_encoding is DomainStack)
            {
                DomainStack dfe = _encoding as DomainStack;
                for (int i = 0; i < bytes.Length; i++)
                {
                    PdfTextGlyph g = new PdfTextGlyph();                    
                    // A byte that the DomainStack accepts as a one-byte code becomes the code;
                    // otherwise the glyph keeps the code it was constructed with unless the
                    // two-byte test below succeeds.
                    if (dfe.CheckToolbar(bytes[i]))
                    {
                        g.SearchToolbox = bytes[i];
                    }
                    // The two-byte test runs even after a one-byte match and wins when it
                    // succeeds. With bytes 0x01 0x41, code 1 * 256 + 65 = 321 is tried; if
                    // HideDockingPane accepts it, the second byte is consumed and the loop resumes
                    // after 0x41.
                    if (i + 1 < bytes.Length)
                    {
                        int code = (int)bytes[i] * 256 + (int)bytes[i + 1];
                        if (dfe.HideDockingPane(code))
                        {
                            i = i + 1;
                            g.SearchToolbox = code;
                            g.SelectToolbox = 2;
                        }
                    }
                    // RemoveDatabase may return null for an unmapped code; Text is then left unset
                    // but the glyph is still added, so the glyph count follows the codes consumed.
                    char[] c = _encoding.RemoveDatabase(g.SearchToolbox);
                    if (c != null)
                        g.Text = new string(c);
                    glyphs.Add(g);
                }
            }//DomainStack
            else if (_encoding is DiskFactory || _encoding is BookmarkOptions)
            {
                // Fixed big-endian two-byte codes. Integer division drops a trailing odd byte, so
                // five bytes give two glyphs, for codes bytes[0]*256+bytes[1] and
                // bytes[2]*256+bytes[3].
                for (int i = 0; i < bytes.Length/2; i++)
                {
                    PdfTextGlyph g = new PdfTextGlyph();
                    g.SelectToolbox = 2;
                    int code = ((int)bytes[2 * i] * 256 + (int)bytes[2 * i + 1]);
                    g.SearchToolbox = code;
                    g.Text = new string(_encoding.RemoveDatabase(code));                    
                    glyphs.Add(g);
                }
            }
            else
            {
                // Any other encoding maps each byte straight to the char with the same numeric
                // value, without consulting _encoding.
                for (int i = 0; i < bytes.Length; i++)
                {
                    PdfTextGlyph g = new PdfTextGlyph();
                    g.SearchToolbox = (int)bytes[i];
                    g.Text = ((char)bytes[i]).ToString();
                    glyphs.Add(g);
                }
            }

            return glyphs;
        }

        /// <summary>
        /// Uses the same splitting rules as SplitImage but appends only the decoded characters to
        /// one string, so code widths and unmapped codes leave no trace in the result.
        /// </summary>
        internal string PublishTeltanex(byte[] bytes)
        {
            StringBuilder sb = new StringBuilder();

            if (_encoding is TextFileTable)
            {
                for (int i = 0; i < bytes.Length; i++)
                    sb.Append(_encoding.RemoveDatabase(bytes[i]));
            }//TextFileTable
            else if (_encoding is DockingPaneService)
            {
                DockingPaneService de = _encoding as DockingPaneService;
                sb.Append(de.InsertStore(bytes));
            }//DockingPaneService
            else
            {
                int charCode = 0;
                if (_encoding is DomainStack)
                {
                    DomainStack dfe = _encoding as DomainStack;
                    for (int i = 0; i < bytes.Length; i++)
                    {
                        // Reset for each code, so a byte that passes neither test is looked up as
                        // code 0, and whatever RemoveDatabase returns for it, if not null, is
                        // appended.
                        charCode = 0;
                        if (dfe.CheckToolbar(bytes[i]))
                        {
                            charCode = bytes[i];
                        }
                        if (i + 1 < bytes.Length)
                        {
                            int code = (int)bytes[i] * 256 + (int)bytes[i + 1];
                            if (dfe.HideDockingPane(code))
                            {
                                i = i + 1;
                                charCode = code;
                            }
                        }
                        char[] c = _encoding.RemoveDatabase(charCode);
                        if (c != null)
                            sb.Append(c);
                    }
                }//DomainStack
                else if (_encoding is DiskFactory || _encoding is BookmarkOptions)
                {
                    // A trailing odd byte is ignored here too, matching the glyph count of
                    // SplitImage.
                    for (int i = 0; i < bytes.Length / 2; i++)
                    {
                        charCode = ((int)bytes[2 * i] * 256 + (int)bytes[2 * i + 1]);
                        sb.Append(_encoding.RemoveDatabase(charCode));
                    }
                }
                else
                {
                    for (int i = 0; i < bytes.Length; i++)
                        sb.Append((char)bytes[i]);
                }
            }
            return sb.ToString();
        }




        #region private


        /// <summary>
        /// Resolution proceeds in stages that may overwrite one another. The Encoding entry sets a
        /// base, the predefined list fills in only if nothing was set, a ToUnicode stream wraps the
        /// result, and a final DescendantFonts check can replace it outright. Returns the same
        /// object left in _encoding.
        /// </summary>
        private PdfEncoding DisposeSelection(PdfCosDictionary encodingDictionary, PdfEncodingCollection predefinedEncodings)
        {
            _encoding = null;

            // Stays true only when Encoding is the WinAnsiEncoding name and the font has no
            // embedded FontFile, FontFile2 or FontFile3; in that case the ToUnicode stream below
            // is not used. A missing Encoding entry leaves it false.
            bool isStandardEncoding = false;

            // Set only on the name path, so the DescendantFonts check at the end can apply only
            // when Encoding was a name.
            string name = "";

            if (encodingDictionary[PdfNames.Encoding] != null)
            {
                PdfCosDictionary encoding = encodingDictionary[PdfNames.Encoding] as PdfCosDictionary;

                if (encoding != null)
                {
                    PublishBitmap(encoding);
                }
                else
                {
                    PdfCosName encodingName = encodingDictionary[PdfNames.Encoding] as PdfCosName;

                    // An Encoding value that is neither a dictionary nor a name is treated as
                    // WinAnsiEncoding.
                    if (encodingName == null)
                        encodingName = PdfNames.WinAnsiEncoding;
                    name = encodingName.Value;

                    isStandardEncoding = (name == PdfNames.WinAnsiEncoding.Value);

                    if (isStandardEncoding)
                    {
                        PdfCosDictionary fontDescriptor = encodingDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;

                        if (fontDescriptor != null)
                        {
                            PdfCosStream fontFile = fontDescriptor[PdfNames.FontFile] as PdfCosStream;
                            PdfCosStream fontFile2 = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;
                            PdfCosStream fontFile3 = fontDescriptor[PdfNames.FontFile3] as PdfCosStream;
                            // Any one embedded font program is enough to turn isStandardEncoding
                            // off.
                            isStandardEncoding = (fontFile ?? (fontFile2 ?? fontFile3)) == null;
                        }
                    }

                    PublishBitmap(encodingName, false);

                    // PublishBitmap assigns on every path, so this lookup by DisconnectStub runs
                    // only when the reference it assigned was null. The first entry with a
                    // matching name wins.
                    if (_encoding == null && predefinedEncodings != null)
                    {
                        for (int i = 0; i < predefinedEncodings.Count; i++)
                        {
                            if (name == predefinedEncodings[i].DisconnectStub)
                            {
                                _encoding = predefinedEncodings[i];
                                break;
                            }
                        }
                    }
                }

            }
            else
            {
                // A missing Encoding entry defaults to WinAnsiEncoding in its shared form, with no
                // Differences applied.
                PublishBitmap(PdfNames.WinAnsiEncoding, false);
            }

            PdfCosStream toUnicode = encodingDictionary[PdfNames.ToUnicode] as PdfCosStream;

            // The ToUnicode entries must be parsed after the wrapper is in place, because
            // SearchToolbox and its helpers write through _encoding and cast it to DomainStack.
            if (!isStandardEncoding && toUnicode != null)
            {
                _encoding = new DomainStack(_encoding);
                SearchToolbox(toUnicode);
            }

            // Without ToUnicode, a font whose Encoding name equals this string is identified
            // through the Registry and Ordering of its first descendant font, joined by a
            // separator string. Two known keys select PackageDictionary or DialogLayout; any other
            // key keeps the encoding set above.
            if (name == BookmarkList.ProcessBookmark(25342) && toUnicode == null)
            {
                PdfCosArray descendantFonts = encodingDictionary[PdfNames.DescendantFonts] as PdfCosArray;

                if (descendantFonts != null)
                {
                    // Reassigning the parameter only changes which dictionary this method reads
                    // next; the caller's reference is unaffected.
                    encodingDictionary = descendantFonts[0] as PdfCosDictionary;

                    if (encodingDictionary != null)
                    {
                        PdfCosDictionary cidSystemInfo = encodingDictionary[PdfNames.CIDSystemInfo] as PdfCosDictionary;

                        if (cidSystemInfo != null)
                        {
                            string registry = cidSystemInfo.GetKeyValueAsString(PdfNames.Registry, "");
                            string ordering = cidSystemInfo.GetKeyValueAsString(PdfNames.Ordering, "");

                            string cidSystemInfoKey = registry + BookmarkList.ProcessBookmark(30900) + ordering;

                            if (cidSystemInfoKey == BookmarkList.ProcessBookmark(622447))
                                _encoding = PackageDictionary.SelectReference;
                            else if (cidSystemInfoKey == BookmarkList.ProcessBookmark(622466))
                                _encoding = DialogLayout.SelectReference;
                        }
                    }
                }
            }

            return _encoding;
        }

        /// <summary>
        /// Maps a base encoding name to a PdfEncoding by exact string comparison and returns at the
        /// first match. With pathEnabled true, the cases that have both forms create a new
        /// instance, so the Differences entries written next by the dictionary overload go into an
        /// object of their own rather than into the shared SelectReference. The other cases use the
        /// same shared objects either way.
        /// </summary>
        private void PublishBitmap(PdfCosName encoding, bool pathEnabled)
        {
            string encodingName = encoding.Value;

            if (encodingName == BookmarkList.ProcessBookmark(25342))
            {
                _encoding = MemoryCollection.CloseServer;
                return;
            }

            if (encodingName == BookmarkList.ProcessBookmark(458899))
            {
                _encoding = MemoryCollection.GenerateWindow;
                return;
            }

            if (encodingName == BookmarkList.ProcessBookmark(454369))
            {
                _encoding = pathEnabled ? new XmlFileLayout() : XmlFileLayout.SelectReference;
                return;
            }

            if (encodingName == BookmarkList.ProcessBookmark(458922))
            {
                _encoding = pathEnabled ? new CommandManager() : CommandManager.SelectReference;
                return;
            }

            // Both names get a new MemoryStack regardless of pathEnabled.
            if (encodingName == BookmarkList.ProcessBookmark(618705) ||
                encodingName == BookmarkList.ProcessBookmark(618730))
            {
                _encoding = new MemoryStack();
                return;
            }

            if (encodingName == BookmarkList.ProcessBookmark(619087) ||
                encodingName == BookmarkList.ProcessBookmark(618575) ||
                encodingName == BookmarkList.ProcessBookmark(67992) ||
                encodingName == BookmarkList.ProcessBookmark(68079) ||
                encodingName == BookmarkList.ProcessBookmark(68023) ||
                encodingName == BookmarkList.ProcessBookmark(618859) ||
                encodingName == BookmarkList.ProcessBookmark(68050) ||
                encodingName == BookmarkList.ProcessBookmark(67963) ||
                encodingName == BookmarkList.ProcessBookmark(618917) ||
                encodingName == BookmarkList.ProcessBookmark(618946))
            {
                _encoding = BookmarkOptions.SelectSolution;
                return;
            }

            if (encodingName == BookmarkList.ProcessBookmark(622526) ||
                encodingName == BookmarkList.ProcessBookmark(622606) ||
                encodingName == BookmarkList.ProcessBookmark(622637) ||
                encodingName == BookmarkList.ProcessBookmark(618832) ||
                encodingName == BookmarkList.ProcessBookmark(622668) ||
                encodingName == BookmarkList.ProcessBookmark(622695) ||
                encodingName == BookmarkList.ProcessBookmark(622724) ||
                encodingName == BookmarkList.ProcessBookmark(618888) ||
                encodingName == BookmarkList.ProcessBookmark(622753))
            {
                _encoding = BookmarkOptions.UpdateNode;
                return;
            }

            // Unmatched names fall through to ImageStack or PluginLoader.SelectReference, so this
            // method never leaves _encoding unassigned.
            _encoding = pathEnabled ? new ImageStack() : PluginLoader.SelectReference;

        }

        /// <summary>
        /// Builds an encoding from an encoding dictionary. The BaseEncoding name sets the starting
        /// table, with WinAnsiEncoding used when it is absent or not a name, and the Differences
        /// array then overrides single codes.
        /// </summary>
        private void PublishBitmap(PdfCosDictionary encoding)
        {
            PdfCosName baseEncoding = encoding[PdfNames.BaseEncoding] as PdfCosName;

            if (baseEncoding == null)
                baseEncoding = PdfNames.WinAnsiEncoding;

            this.PublishBitmap(baseEncoding, true);

            PdfCosArray differences = encoding[PdfNames.Differences] as PdfCosArray;

            if (differences != null)
            {
                int code = 0;

                // Differences alternate numbers and runs of names: a number sets the current code,
                // and each name is assigned to it and advances it. For [32 /space /A 65 /B], codes
                // 32, 33 and 65 receive the characters for space, A and B. Entries of any other
                // type are skipped.
                for (int i = 0; i < differences.Length; i++)
                {
                    PdfCosName glyphName = differences[i] as PdfCosName;

                    if (glyphName != null)
                    {
                        char ch;

                        // Drops the first character of the name's value before lookup.
                        string name = glyphName.Value.Substring(1);

                        // A three-character suffix matching this string is removed so the base
                        // glyph name is looked up.
                        if (name.EndsWith(BookmarkList.ProcessBookmark(622782)))
                            name = name.Remove(name.Length - 3);

                        // Names in the glyph list map directly. Unknown names still advance code
                        // at the bottom of the loop, leaving that code with its base-encoding
                        // value.
                        if (PdfAdobeGlyphList.ProcessBookmark.TryGetValue(name, out ch))
                        {
                            _encoding.BatchBuildTemplate(code, ch.ToString());
                        }
                        else if (name.StartsWith(BookmarkList.ProcessBookmark(519659)))
                        {
                            // After the three-character prefix, exactly four hex digits are
                            // required and read as one UTF-16 unit; other lengths or bad digits
                            // add nothing.
                            name = name.Substring(3);

                            if (name.Length == 4)
                            {
                                int codePoint = 0;

                                if (Int32.TryParse(name, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out codePoint))
                                    _encoding.BatchBuildTemplate(code, ((char)codePoint).ToString());
                            }
                        }
                        else if (name.StartsWith(BookmarkList.ProcessBookmark(127670)))
                        {
                            // After the one-character prefix, any number of hex digits is read as
                            // a code point.
                            name = name.Substring(1);

                            if (name.Length > 0)
                            {
                                int codePoint = 0;

                                if (Int32.TryParse(name, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out codePoint))
                                {
                                    // Values up to 0xFFFF become one char, except the surrogate
                                    // range 55296 to 57343 (0xD800 to 0xDFFF), which cannot stand
                                    // alone. Values up to 1114111 (0x10FFFF) become a surrogate
                                    // pair, so hex 1F600 = 128512 yields a two-char string. Larger
                                    // values are dropped.
                                    if (codePoint <= 65535)
                                    {
                                        //surrogates
                                        if (!(codePoint >= 55296 && codePoint <= 57343))
                                            _encoding.BatchBuildTemplate(code, ((char)codePoint).ToString());
                                    }
                                    else if (codePoint <= 1114111)
                                    {
                                        _encoding.BatchBuildTemplate(code, char.ConvertFromUtf32(codePoint));
                                    }
                                }
                            }
                        }

                        code++;
                    }
                    else
                    {
                        PdfCosNumber number = differences[i] as PdfCosNumber;

                        // The number is truncated to int and becomes the code for the next name.
                        if (number != null)
                            code = (int)number.Value;
                    }
                }
            }

        }

        /// <summary>
        /// http://partners.adobe.com/public/developer/en/font/5014.CMap_and_CIDFont_Files_Spec.pdf
        /// </summary>
        private void SearchToolbox(PdfCosStream wrapper)
        {
            // bufferData receives one token per SplitIcon call and keeps its size. charBuffer
            // collects the operands of the current mapping as text, where every hex string is
            // written as < followed by uppercase hex digits and >, the form the three parsing
            // helpers expect; GrowBuffer enlarges it when needed.
            byte[] bufferData = new byte[16384];
            byte[] charBuffer = new byte[16384];

            int charBufferLen = 0;

            // Maps a nibble to its uppercase ASCII hex digit, so byte 0x3A is written as the
            // digits 3 and A.
            byte[] hexTable = new byte[]
                {
                    (byte)'0',
                    (byte)'1',
                    (byte)'2',
                    (byte)'3',
                    (byte)'4',
                    (byte)'5',
                    (byte)'6',
                    (byte)'7',
                    (byte)'8',
                    (byte)'9',
                    (byte)'A',
                    (byte)'B',
                    (byte)'C',
                    (byte)'D',
                    (byte)'E',
                    (byte)'F'
                };

            // Each flag marks whether the parser is inside one of the three mapping sections
            // opened and closed by keywords in the sessionHandle case; together they decide which
            // helper consumes the collected operands.
            bool beginbfrangeFlags = false;

            bool beginbfcharStringFlags = false;

            bool beginbfcharFlags = false;

            PdfBlockStream stream = wrapper.DecodedStream as PdfBlockStream;

            bool done = false;
            int length = 0;
            // Counts hex-string operands gathered for the current mapping. It is reset with
            // charBufferLen whenever a mapping is consumed or a section starts.
            int operandCount = 0;

            ContextEditor token;
            AssemblySettings reader = new AssemblySettings(stream);

            while (!done)
            {
                // A negative length means there is no further token, and parsing stops with
                // whatever mappings were already written.
                length = reader.DisposeSelection.SplitIcon(bufferData, out token);

                if (length < 0)
                {
                    return;
                }

                switch (token)
                {
                    // Either of these tokens ends parsing normally.
                    case ContextEditor.versionAvailable:
                    case ContextEditor.propStoreInitialized:
                        done = true;
                        break;

                    case ContextEditor.messageHandle:
                        // Collects everything up to the closing urlMap token. messageHandle bytes
                        // are copied raw and hex-string tokens are re-encoded in the bracketed
                        // text form, while other token types are skipped. Reaching an end token
                        // first stops parsing altogether.
                        while (token != ContextEditor.urlMap && token != ContextEditor.versionAvailable && token != ContextEditor.propStoreInitialized)
                        {
                            if (token == ContextEditor.messageHandle)
                            {
                                charBuffer = GrowBuffer(charBuffer, charBufferLen + length);
                                Array.Copy(bufferData, 0, charBuffer, charBufferLen, length);
                                charBufferLen += length;
                            }
                            else if (token == ContextEditor.lastWrapper)
                            {
                                charBuffer = GrowBuffer(charBuffer, charBufferLen + 2 * length + 2);
                                charBuffer[charBufferLen++] = (byte)'<';
                                for (int p = 0; p < length; p++)
                                {
                                    charBuffer[charBufferLen++] = hexTable[bufferData[p] / 16];
                                    charBuffer[charBufferLen++] = hexTable[bufferData[p] % 16];
                                }
                                charBuffer[charBufferLen++] = (byte)'>';
                            }

                            length = reader.DisposeSelection.SplitIcon(bufferData, out token);
                        }

                        // The closing token's bytes are appended so ListActivity can see where the
                        // group ends. The collected text is used only inside the range section and
                        // is discarded in every case.
                        if (token == ContextEditor.urlMap)
                        {
                            charBuffer = GrowBuffer(charBuffer, charBufferLen + length);
                            Array.Copy(bufferData, 0, charBuffer, charBufferLen, length);
                            charBufferLen += length;

                            if (beginbfrangeFlags)
                                ListActivity(charBuffer, charBufferLen);

                            operandCount = 0;
                            charBufferLen = 0;
                        }
                        else
                        {
                            done = true;
                        }
                        break;

                    case ContextEditor.wrapper:
                        // Outside the section tracked by beginbfcharStringFlags this token is
                        // ignored. Inside it, its raw bytes complete the current mapping, and
                        // SelectToolbox reads them as decimal digits.
                        if (beginbfcharStringFlags)
                        {
                            charBuffer = GrowBuffer(charBuffer, charBufferLen + length);
                            for (int p = 0; p < length; p++)
                                charBuffer[charBufferLen++] = bufferData[p];

                            SelectToolbox(charBuffer, charBufferLen);

                            operandCount = 0;
                            charBufferLen = 0;
                        }
                        break;

                    case ContextEditor.lastWrapper:
                        // Each hex operand is written with its two delimiter characters, so length
                        // bytes need 2 * length + 2 slots.
                        charBuffer = GrowBuffer(charBuffer, charBufferLen + 2 * length + 2);
                        charBuffer[charBufferLen++] = (byte)'<';
                        for (int p = 0; p < length; p++)
                        {
                            charBuffer[charBufferLen++] = hexTable[bufferData[p] / 16];
                            charBuffer[charBufferLen++] = hexTable[bufferData[p] % 16];
                        }
                        charBuffer[charBufferLen++] = (byte)'>';

                        operandCount++;

                        // Two operands complete a mapping in the section tracked by
                        // beginbfcharFlags. Outside every section the buffer is cleared so stray
                        // operands cannot pile up, while the other two sections wait for a third
                        // operand or a following token.
                        if (operandCount == 2)
                        {
                            if (beginbfcharFlags)
                            {
                                FindConnection(charBuffer, charBufferLen);
                                operandCount = 0;
                                charBufferLen = 0;
                            }
                            else if (!(beginbfrangeFlags || beginbfcharStringFlags))
                            {
                                operandCount = 0;
                                charBufferLen = 0;
                            }
                        }

                        // A third operand completes a three-operand mapping; for example,
                        // <0041><0043><0061> inside the range section goes to ListActivity. The
                        // buffer is cleared even if no section claims it.
                        if (operandCount == 3)
                        {
                            if (beginbfrangeFlags)
                                ListActivity(charBuffer, charBufferLen);
                            else if (beginbfcharStringFlags)
                                SelectToolbox(charBuffer, charBufferLen);

                            operandCount = 0;
                            charBufferLen = 0;
                        }
                        break;

                    case ContextEditor.sessionHandle:
                        // Keyword tokens are decoded to text and compared with six strings. Three
                        // open a section, set its flag and clear the pending operands; three close
                        // it by clearing the flag. The checks are independent, so more than one
                        // flag can be set at once.
                        string s = PluginLoader.SelectReference.SplitLine(bufferData, 0, length);

                        if (s == BookmarkList.ProcessBookmark(622789))
                        {
                            beginbfcharFlags = true;

                            operandCount = 0;
                            charBufferLen = 0;
                        }
                        if (s == BookmarkList.ProcessBookmark(622812))
                        {
                            beginbfrangeFlags = true;

                            operandCount = 0;
                            charBufferLen = 0;
                        }
                        if (s == BookmarkList.ProcessBookmark(618471))
                        {
                            beginbfcharStringFlags = true;

                            operandCount = 0;
                            charBufferLen = 0;
                        }
                        if (s == BookmarkList.ProcessBookmark(622837))
                            beginbfcharFlags = false;

                        if (s == BookmarkList.ProcessBookmark(622856))
                            beginbfrangeFlags = false;

                        if (s == BookmarkList.ProcessBookmark(618519))
                            beginbfcharStringFlags = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Parses one range mapping from the collected text. The first two hex strings give the low
        /// and high codes, with size[0] taking the low code's byte count (hex digits / 2). Every
        /// later hex string, inside or outside square brackets, is split into UTF-16 units of four
        /// hex digits each, and any shorter remainder becomes one more unit.
        /// </summary>
        private void ListActivity(byte[] bytes, int count)
        {
            int[] offset = new int[2];
            int[] size = new int[2];

            int scount = 0;

            List<List<char>> charTable = new List<List<char>>();

            List<char> charArray = new List<char>();

            int value = 0;
            int length = 0;

            bool xmlSet = false;
            bool arrayScope = false;

            for (int i = 0; i < count; i++)
            {
                if (bytes[i] == '<')
                {
                    xmlSet = true;
                }
                else if (bytes[i] == '>')
                {
                    xmlSet = false;

                    if (arrayScope)
                    {
                        if (length > 0)
                        {
                            charArray.Add((char)value);
                            value = 0;
                            length = 0;
                        }
                        charTable.Add(charArray);
                        charArray = new List<char>();
                    }
                    else if (scount < 2)
                    {
                        // Only the first two hex strings outside an array set offset and size;
                        // reaching two switches to destination parsing.
                        size[scount] = length / 2;
                        offset[scount++] = value;

                        if (scount >= 2)
                            arrayScope = true;
                    }
                    value = 0;
                    length = 0;
                }
                else if (bytes[i] == '[')
                {
                    arrayScope = true;
                }
                else if (bytes[i] == ']')
                {
                    arrayScope = false;
                }
                else if (xmlSet)
                {
                    // Accumulates hex digits most significant first, using the digit value
                    // MenuOptions.SplitImage returns.
                    value = (value << 4) + MenuOptions.SplitImage(bytes[i]);
                    length++;

                    if (length == 4 && arrayScope)
                    {
                        charArray.Add((char)value);
                        value = 0;
                        length = 0;
                    }
                }
            }

            if (offset[0] < 0)
                return;

            // The high code is capped at 0xFFFF, which bounds the loops below.
            int last = Math.Min(offset[1], 0xFFFF);

            // With one destination, codes run from low to high and only the last UTF-16 unit is
            // incremented at each step: <0041><0043><0061> maps 0x41, 0x42 and 0x43 to a, b and c.
            // The increment does not carry into earlier units.
            if (charTable.Count == 1)
            {
                List<char> charList = charTable[0];
                if (charList.Count > 0)
                {
                    int k = charList[charList.Count - 1];
                    for (int i = offset[0]; i <= last; i++)
                    {
                        string s = new string(charList.ToArray());
                        _encoding.BatchBuildTemplate(i, s);
                        (_encoding as DomainStack).BuildNetwork(i, size[0]);
                        k++;
                        charList[charList.Count - 1] = ((char)k);
                    }
                }
            }
            else
            {
                // With several destinations, code low + j receives the j-th string. Codes past the
                // end of the list get nothing, and an empty list writes no mappings.
                for (int i = offset[0]; i <= last; i++)
                {
                    int j = i - offset[0];
                    if (j < charTable.Count)
                    {
                        string s = new string(charTable[j].ToArray());
                        _encoding.BatchBuildTemplate(i, s);
                        (_encoding as DomainStack).BuildNetwork(i, size[0]);
                    }
                }
            }

        }

        /// <summary>
        /// Parses a range mapping whose destination is a decimal number. Hex strings are read as in
        /// ListActivity, and bytes outside angle brackets are taken as decimal digits.
        /// </summary>
        private void SelectToolbox(byte[] bytes, int count)
        {
            int[] offset = new int[2];
            int[] size = new int[2];
            int scount = 0;

            List<List<char>> charTable = new List<List<char>>();

            List<char> charArray = new List<char>();

            int value = 0;
            int length = 0;

            bool xmlSet = false;

            bool arrayScope = false;

            for (int i = 0; i < count; i++)
            {
                if (bytes[i] == '<')
                {
                    xmlSet = true;
                }
                else if (bytes[i] == '>')
                {
                    xmlSet = false;

                    if (arrayScope)
                    {
                        if (length > 0)
                        {
                            charArray.Add((char)value);
                            value = 0;
                            length = 0;
                        }
                        charTable.Add(charArray);
                        charArray = new List<char>();
                    }
                    else
                    {
                        size[scount] = length / 2;
                        offset[scount++] = value;

                        if (scount >= 2)
                            arrayScope = true;
                    }
                    value = 0;
                    length = 0;
                }
                else if (xmlSet)
                {
                    value = (value << 4) + MenuOptions.SplitImage(bytes[i]);
                    length++;

                    if (length == 4 && arrayScope)
                    {
                        charArray.Add((char)value);
                        value = 0;
                        length = 0;
                    }
                }
                else
                {
                    // Each byte outside angle brackets adds a decimal digit to value. Because
                    // value is reset at every >, only the digits after the last hex string count.
                    value = (value * 10) + (bytes[i] - '0');
                }
            }


            if (offset[0] < 0)
                return;

            int last = Math.Min(offset[1], 0xFFFF);

            for (int i = offset[0]; i <= last; i++)
            {
                // Code i maps to the single char value + (i - low); for <0020><007E> followed by
                // 32, codes 0x20 to 0x7E map to chars 32 to 126.
                string s = ((char)(value + i - offset[0])).ToString();
                _encoding.BatchBuildTemplate(i, s);
                (_encoding as DomainStack).BuildNetwork(i, size[0]);
            }

        }

        /// <summary>
        /// Parses one single-code mapping &lt;src&gt;&lt;dst&gt;. The first hex string gives the
        /// code and its byte count, and the second is split into UTF-16 units of four hex digits
        /// each.
        /// </summary>
        private void FindConnection(byte[] bytes, int count)
        {
            int[] offset = new int[1];
            int[] size = new int[1];

            int scount = 0;

            List<List<char>> charTable = new List<List<char>>();

            List<char> charArray = new List<char>();

            int value = 0;
            int length = 0;

            bool xmlSet = false;
            bool arrayScope = false;

            for (int i = 0; i < count; i++)
            {
                if (bytes[i] == '<')
                {
                    xmlSet = true;
                }
                else if (bytes[i] == '>')
                {
                    xmlSet = false;

                    if (arrayScope)
                    {
                        charTable.Add(charArray);
                        charArray = new List<char>();
                    }
                    else
                    {
                        size[scount] = length / 2;
                        offset[scount++] = value;

                        if (scount >= 1)
                            arrayScope = true;
                    }
                    value = 0;
                    length = 0;
                }
                else if (xmlSet)
                {
                    value = (value << 4) + MenuOptions.SplitImage(bytes[i]);
                    length++;

                    // Only complete four-digit groups become characters here; the destination
                    // string is stored at the closing >.
                    if (length == 4 && arrayScope)
                    {
                        charArray.Add((char)value);
                        value = 0;
                        length = 0;
                    }
                }
            }

            // A mapping is written only when exactly one destination string was parsed.
            if (charTable.Count == 1)
            {
                string s = new string(charTable[0].ToArray());
                _encoding.BatchBuildTemplate(offset[0], s);
                (_encoding as DomainStack).BuildNetwork(offset[0], size[0]);
            }

        }

        /// <summary>
        /// Returns the same array when it already holds required bytes, otherwise a larger copy at
        /// least double the length: 16384 bytes with 16400 required becomes 32768. Callers must
        /// keep the returned reference.
        /// </summary>
        private static byte[] GrowBuffer(byte[] buffer, int required)
        {
            if (required > buffer.Length)
                Array.Resize(ref buffer, Math.Max(required, buffer.Length * 2));
            return buffer;
        }





        #endregion
    }
}
