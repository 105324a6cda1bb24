/*
 * Turns a PDF font dictionary into a PdfEncoding, then uses that encoding to decode byte strings
 * from content streams into glyph lists or plain text. The constructor runs InitializeEncoding.
 * That method picks a base encoding through the two CheckTemplate overloads and applies any
 * Differences array. When a ToUnicode stream is present, it wraps the result in a RegistryTree and
 * fills it through ParseCid. ParseCid tokenizes the stream, rebuilds operands as text in a scratch
 * buffer, and hands complete entries to three small parsers that write mappings with DeleteConfig
 * and SortFile. ProcessText and ProcessString then branch on the encoding's runtime type in the
 * same order, so a change to one branch must be mirrored in the other.
 */
using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;

namespace MivaFen.Mono
{
    /// <summary>
    /// Holds one encoding per font dictionary, fixed at construction; the decoding methods only
    /// read it afterwards.
    /// </summary>
    internal class ConfigFactory
    {
        /// <summary>
        /// Written as a side effect by InitializeEncoding, by both CheckTemplate overloads and by
        /// the ToUnicode wrapping, and mutated by the Differences and ToUnicode parsers through
        /// DeleteConfig.
        /// </summary>
        private PdfEncoding _pdfEncoding;
        internal ConfigFactory(PdfCosDictionary cosDictionary, PdfEncodingCollection encodingCollection)
        {
            // InitializeEncoding already stores its result in the field and returns that same
            // reference, so this assignment leaves the value unchanged.
            _pdfEncoding = InitializeEncoding(cosDictionary, encodingCollection);
        }

        internal PdfEncoding PdfEncoding
        {
            get { return _pdfEncoding; }
        }

        /// <summary>
        /// Produces one PdfTextGlyph per character code, with CloneView holding the code and Text
        /// its mapped characters; how bytes are grouped into codes depends on which encoding type
        /// InitializeEncoding chose.
        /// </summary>
        internal List<PdfTextGlyph> ProcessText(byte[] pdfEncodingBytes)
        {
            var list = new List<PdfTextGlyph>();
            // Single-byte codes: each byte is looked up on its own through ReduceReference.
            if (_pdfEncoding is ConnectionType)
            {
                for (int i = 0; i < pdfEncodingBytes.Length; i++)
                {
                    PdfTextGlyph glyph = new PdfTextGlyph();
                    glyph.CloneView = pdfEncodingBytes[i];
                    glyph.Text = new string(_pdfEncoding.ReduceReference(pdfEncodingBytes[i]));
                    list.Add(glyph);
                }
            }
            else if (_pdfEncoding is DeviceList)
            {

                DeviceList standardEncoding = _pdfEncoding as DeviceList;
                // DeviceList converts the whole byte array itself instead of going byte by byte.
                list.AddRange(standardEncoding.InsertTeltanex(pdfEncodingBytes));

            }
            else if (_pdfEncoding is RegistryTree)
            {
                RegistryTree cmapEncoding = _pdfEncoding as RegistryTree;
                for (int i = 0; i < pdfEncodingBytes.Length; i++)
                {
                    PdfTextGlyph glyph = new PdfTextGlyph();
                    // A one-byte match is recorded first, but a two-byte match on the same
                    // position replaces it; a byte matching neither leaves CloneView at the value
                    // a new PdfTextGlyph starts with.
                    if (cmapEncoding.AllocateTreeNode(pdfEncodingBytes[i]))
                    {
                        glyph.CloneView = pdfEncodingBytes[i];
                    }

                    int code;
                    if ((i + 1 < pdfEncodingBytes.Length))
                    {
                        // Big-endian pairing: bytes 0x12 and 0x34 give (0x12 << 8) + 0x34 =
                        // 0x1234; on a match i++ skips the second byte, so the loop consumes two
                        // bytes for this glyph.
                        code = (pdfEncodingBytes[i] << 8) + pdfEncodingBytes[i + 1];
                        if (cmapEncoding.SplitProcess(code))
                        {
                            i++;
                            glyph.CloneView = code;
                            glyph.SearchBitmap = 0x02;
                        }
                    }
                    var chars = _pdfEncoding.ReduceReference(glyph.CloneView);
                    // With no mapping the glyph is still added with Text unset, so the list keeps
                    // one entry per consumed code.
                    if (chars != null)
                    {
                        glyph.Text = new string(chars);
                    }

                    list.Add(glyph);
                }
            }
            else if ((_pdfEncoding is ComponentContext) || (_pdfEncoding is TeltanexDesigner))
            {
                // Fixed two-byte codes; the integer division drops an odd trailing byte, e.g. 5
                // bytes give 2 glyphs and the last byte is ignored.
                for (int i = 0; i < pdfEncodingBytes.Length / 2; i++)
                {
                    PdfTextGlyph glyph = new PdfTextGlyph();
                    glyph.SearchBitmap = 0x02;
                    glyph.CloneView = (pdfEncodingBytes[2 * i] << 8) + pdfEncodingBytes[2 * i + 1];
                    glyph.Text = new string(_pdfEncoding.ReduceReference(glyph.CloneView));

                    list.Add(glyph);
                }
            }
            else
            {
                // Fallback: each byte becomes the char with the same numeric value, e.g. 0xE9
                // becomes U+00E9.
                for (int i = 0; i < pdfEncodingBytes.Length; i++)
                {
                    var glyph = new PdfTextGlyph();
                    glyph.CloneView = pdfEncodingBytes[i];
                    glyph.Text = ((char)pdfEncodingBytes[i]).ToString();
                    list.Add(glyph);
                }
            }

            return list;
        }

        /// <summary>
        /// Same code grouping as ProcessText, but it only concatenates the mapped characters into
        /// one string and keeps no per-code data.
        /// </summary>
        internal string ProcessString(byte[] pdfEncodingBytes)
        {
            var sb = new System.Text.StringBuilder();
            if (_pdfEncoding is ConnectionType)
            {
                for (int i = 0; i < pdfEncodingBytes.Length; i++)
                {
                    sb.Append(_pdfEncoding.ReduceReference(pdfEncodingBytes[i]));
                }
            }
            else if (_pdfEncoding is DeviceList)
            {
                DeviceList standardEncoding = _pdfEncoding as DeviceList;
                sb.Append(standardEncoding.FormatSymbol(pdfEncodingBytes));
            }
            else if (_pdfEncoding is RegistryTree)
            {
                var cmapEncoding = _pdfEncoding as RegistryTree;
                // charCode is declared outside the loop and reset at each step. A byte that matches
                // neither a one-byte nor a two-byte code uses code 0, as in ProcessText.
                int charCode = 0;
                for (int i = 0; i < pdfEncodingBytes.Length; i++)
                {
                    charCode = 0;
                    if (cmapEncoding.AllocateTreeNode(pdfEncodingBytes[i]))
                    {
                        charCode = pdfEncodingBytes[i];
                    }

                    // As in ProcessText, a two-byte code that SplitProcess accepts takes
                    // precedence over the one-byte code and consumes the following byte.
                    if ((i + 1 < pdfEncodingBytes.Length))
                    {
                        int code = (pdfEncodingBytes[i] << 8) + pdfEncodingBytes[i + 1];
                        if (cmapEncoding.SplitProcess(code))
                        {
                            i++;
                            charCode = code;
                        }
                    }

                    var chars = _pdfEncoding.ReduceReference(charCode);
                    if (chars != null)
                    {
                        sb.Append(chars);
                    }
                }
            }
            else if ((_pdfEncoding is ComponentContext) || (_pdfEncoding is TeltanexDesigner))
            {
                // Assigned fresh on each pass; a final odd byte is skipped by the Length / 2
                // bound.
                int charCode = 0;
                for (int i = 0; i < pdfEncodingBytes.Length / 2; i++)
                {
                    charCode = (pdfEncodingBytes[2 * i] << 8) + pdfEncodingBytes[2 * i + 1];
                    sb.Append(_pdfEncoding.ReduceReference(charCode));
                }
            }
            else
            {
                for (int i = 0; i < pdfEncodingBytes.Length; i++)
                {
                    // Same byte-to-char fallback as in ProcessText.
                    sb.Append(((char)pdfEncodingBytes[i]));
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Handles three shapes of /Encoding: a dictionary (base encoding plus Differences), a name
        /// (or any other object, which falls back to WinAnsiEncoding), or no entry at all. A
        /// ToUnicode stream and some CID font settings can then override the result.
        /// </summary>
        private PdfEncoding InitializeEncoding(PdfCosDictionary fontDictionary, PdfEncodingCollection encodingCollection)
        {
            // Cleared so that the collection lookup below runs only when CheckTemplate leaves no
            // encoding set.
            _pdfEncoding = null;
            bool isStandardEncoding = false;

            //build font encoding
            string baseEncodingName = "";

            // An /Encoding dictionary goes through CheckTemplate(dictionary), which builds fresh
            // instances so its Differences can be applied; a name goes through the name overload
            // with freeze false.
            if (fontDictionary[PdfNames.Encoding] != null)
            {

                PdfCosDictionary _encodingDictionary = fontDictionary[PdfNames.Encoding] as PdfCosDictionary;
                if (_encodingDictionary != null)
                {
                    CheckTemplate(_encodingDictionary);
                }
                else
                {
                    // An /Encoding that is neither a dictionary nor a name is treated as
                    // WinAnsiEncoding.
                    PdfCosName baseEncodingNameObj = fontDictionary[PdfNames.Encoding] as PdfCosName;
                    if (baseEncodingNameObj == null)
                    {
                        baseEncodingNameObj = PdfNames.WinAnsiEncoding;
                    }

                    baseEncodingName = baseEncodingNameObj.Value;

                    //special case - detect WinAnsiEncoding with builtin encoding font
                    isStandardEncoding = baseEncodingName == PdfNames.WinAnsiEncoding.Value;
                    // isStandardEncoding ends up true only for the WinAnsiEncoding name when there
                    // is no descriptor, or when the descriptor has none of the three font file
                    // streams; when true, the ToUnicode stream below is ignored.
                    if (isStandardEncoding)
                    {
                        //embedded font files may carry their own encoding, so standard encoding is used only without them
                        PdfCosDictionary fontDescriptorDict = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
                        if (fontDescriptorDict != null)
                        {
                            PdfCosStream fontFile1 = fontDescriptorDict[PdfNames.FontFile] as PdfCosStream;
                            PdfCosStream fontFile2 = fontDescriptorDict[PdfNames.FontFile2] as PdfCosStream;
                            PdfCosStream fontFile3 = fontDescriptorDict[PdfNames.FontFile3] as PdfCosStream;

                            // Equivalent to "none of FontFile, FontFile2, FontFile3 is a stream";
                            // e.g. a descriptor carrying FontFile2 sets the flag back to false.
                            isStandardEncoding = fontFile1 != null ? false :
                                                    fontFile2 != null ? false :
                                                        fontFile3 != null ? false : true;
                        }
                    }

                    //find encoding
                    CheckTemplate(baseEncodingNameObj, false);

                    // The caller-supplied collection is consulted only if the name produced no
                    // encoding; the first entry whose OpenQueue equals the name wins.
                    if ((_pdfEncoding == null) && encodingCollection != null)
                    {
                        for (int i = 0; i < encodingCollection.Count; i++)
                        {
                            if (baseEncodingName == encodingCollection[i].OpenQueue)
                            {
                                _pdfEncoding = encodingCollection[i];
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                // No /Encoding entry: the WinAnsiEncoding mapping is selected with freeze false.
                CheckTemplate(PdfNames.WinAnsiEncoding, false);
            }

            //check to unicode stream
            PdfCosStream unicodeStream = fontDictionary[PdfNames.ToUnicode] as PdfCosStream;
            // The wrap must happen before ParseCid, because the ToUnicode parsers cast
            // _pdfEncoding to RegistryTree to call SortFile; the previous encoding is passed into
            // the new RegistryTree.
            if (!isStandardEncoding && unicodeStream != null)
            {
                _pdfEncoding = new RegistryTree(_pdfEncoding);
                ParseCid(unicodeStream);
            }


            // baseEncodingName is set only in the name branch, so this check can match only when
            // /Encoding is a name. With no ToUnicode stream, the first descendant font's
            // CIDSystemInfo may then replace the encoding.
            if ((baseEncodingName == ResourceList.FindBuilder(25342)) && (unicodeStream == null))
            {
                var descendantFonts = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;
                if (descendantFonts != null)
                {

                    fontDictionary = descendantFonts[0] as PdfCosDictionary;
                    if (fontDictionary != null)
                    {
                        var system = fontDictionary[PdfNames.CIDSystemInfo] as PdfCosDictionary;
                        if (system != null)
                        {
                            // Missing Registry or Ordering entries become empty strings, so the
                            // concatenation below still runs.
                            string registry = system.GetKeyValueAsString(PdfNames.Registry, "");
                            string ordering = system.GetKeyValueAsString(PdfNames.Ordering, "");


                            // Registry and Ordering are joined with a separator string and
                            // compared with two names; if neither matches, the encoding chosen
                            // earlier stays.
                            string cidSystemName = registry + ResourceList.FindBuilder(30900) + ordering;
                            if (cidSystemName == ResourceList.FindBuilder(622447))
                            {
                                _pdfEncoding = PageResolver.DisconnectPartition;
                            }
                            else if (cidSystemName == ResourceList.FindBuilder(622466))
                            {
                                _pdfEncoding = VectorHelper.DisconnectPartition;
                            }
                        }
                    }
                }
            }

            return _pdfEncoding;
        }


        /// <summary>
        /// Maps an encoding name to a PdfEncoding, testing the branches in order so the first match
        /// wins; an unmatched name gets the same default as the first branch.
        /// </summary>
        private void CheckTemplate(PdfCosName baseEncodingName, bool freeze)
        {
            string itemName = baseEncodingName.Value;
            if (itemName == ResourceList.FindBuilder(622491) ||
                itemName == ResourceList.FindBuilder(622561) ||
                itemName == ResourceList.FindBuilder(70290))
            {
                // With freeze true a new instance is constructed, which Differences can then
                // change through DeleteConfig; with freeze false the instance exposed by
                // DisconnectPartition is used.
                _pdfEncoding = freeze ? (PdfEncoding)new TeltanexFactory() : (PdfEncoding)QueueProvider.DisconnectPartition;
            }
            else if (itemName == ResourceList.FindBuilder(458922))
            {
                _pdfEncoding = freeze ? (PdfEncoding)new SelectionLoader() : (PdfEncoding)SelectionLoader.DisconnectPartition;
            }
            else if (itemName == ResourceList.FindBuilder(454369))
            {
                _pdfEncoding = freeze ? (PdfEncoding)new RegistryAttribute() : (PdfEncoding)RegistryAttribute.DisconnectPartition;
            }
            else if (itemName == ResourceList.FindBuilder(619087) ||
                     itemName == ResourceList.FindBuilder(618575) ||
                     itemName == ResourceList.FindBuilder(67992) ||
                     itemName == ResourceList.FindBuilder(68079) ||
                     itemName == ResourceList.FindBuilder(68023) ||
                     itemName == ResourceList.FindBuilder(618859) ||
                     itemName == ResourceList.FindBuilder(68050) ||
                     itemName == ResourceList.FindBuilder(67963) ||
                     itemName == ResourceList.FindBuilder(618917) ||
                     itemName == ResourceList.FindBuilder(618946))
            {
                // This branch and the two BitmapStream branches below assign the same predefined
                // object whatever freeze is.
                _pdfEncoding = TeltanexDesigner.CleanIcon; //always use predefined
            }
            else if (itemName == ResourceList.FindBuilder(622526) ||
                     itemName == ResourceList.FindBuilder(622606) ||
                     itemName == ResourceList.FindBuilder(622637) ||
                     itemName == ResourceList.FindBuilder(618832) ||
                     itemName == ResourceList.FindBuilder(622668) ||
                     itemName == ResourceList.FindBuilder(622695) ||
                     itemName == ResourceList.FindBuilder(622724) ||
                     itemName == ResourceList.FindBuilder(618888) ||
                     itemName == ResourceList.FindBuilder(622753))
            {
                _pdfEncoding = TeltanexDesigner.PrintQueue; //always use predefined
            }
            else if (itemName == ResourceList.FindBuilder(618705) ||
                     itemName == ResourceList.FindBuilder(618730))
            {
                // Always a new instance, regardless of freeze.
                _pdfEncoding = new ActivatorAttribute();
            }
            else if (itemName == ResourceList.FindBuilder(25342))
            {
                _pdfEncoding = BitmapStream.IncreaseToolbox; //always use predefined
            }
            else if (itemName == ResourceList.FindBuilder(458899))
            {
                _pdfEncoding = BitmapStream.ProcessSymbol; //always use predefined
            }
            else
            {
                _pdfEncoding = freeze ? (PdfEncoding)new TeltanexFactory() : (PdfEncoding)QueueProvider.DisconnectPartition; //default
            }
        }

        /// <summary>
        /// Applies an /Encoding dictionary. It first selects the base encoding (default
        /// WinAnsiEncoding) with freeze true, then walks Differences, where a number sets the
        /// current code and each following name maps to that code and advances it by one.
        /// </summary>
        private void CheckTemplate(PdfCosDictionary cosDictionary)
        {
            //set base encoding
            PdfCosName baseEncodingName = cosDictionary[PdfNames.BaseEncoding] as PdfCosName;
            if (baseEncodingName == null)
            {
                baseEncodingName = PdfNames.WinAnsiEncoding;
            }

            // Must run before the Differences loop, because that loop writes into whatever
            // _pdfEncoding now holds.
            CheckTemplate(baseEncodingName, true);

            //apply differences to encoding
            PdfCosArray differencesArray = cosDictionary[PdfNames.Differences] as PdfCosArray;
            if (differencesArray != null)
            {
                // Starts at 0, so names that appear before any number map from code 0 upward; e.g.
                // [32 /space /exclam 65 /A] maps 32, 33 and 65.
                int charCode = 0;
                for (int i = 0; i < differencesArray.Length; i++)
                {
                    var nameObj = differencesArray[i] as PdfCosName;
                    if (nameObj != null)
                    {
                        char character = char.MinValue;
                        // Drops the first character of the name value before lookup.
                        string charName = nameObj.Value.Substring(1); //Remove '/';


                        // When the name ends with the tested suffix, the last three characters are
                        // removed so the remainder can be looked up.
                        if (charName.EndsWith(ResourceList.FindBuilder(622782)))
                        {
                            //special case, remove suffix
                            charName = charName.Remove(charName.Length - 3);
                        }

                        // Resolution order is the glyph list first, then the three-character
                        // prefix form, then the one-character prefix form; only the first form
                        // that applies is tried.
                        if (PdfAdobeGlyphList.FindBuilder.TryGetValue(charName, out character))
                        {
                            _pdfEncoding.DeleteConfig(charCode, character.ToString());
                        }
                        else if (charName.StartsWith(ResourceList.FindBuilder(519659)))  //'uni' prefix
                        {
                            //uniXXXX
                            charName = charName.Substring(3); //remove uni

                            // Exactly four hex digits must remain, e.g. "0041" gives 0x41 = 'A';
                            // any other length or non-hex text is skipped, but charCode still
                            // advances below.
                            if (charName.Length == 4)
                            {
                                int charValue = 0;
                                if (int.TryParse(charName, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out charValue))
                                {
                                    _pdfEncoding.DeleteConfig(charCode, ((char)charValue).ToString());
                                }
                            }
                        }
                        else if (charName.StartsWith(ResourceList.FindBuilder(127670)))  //'u' prefix
                        {
                            charName = charName.Substring(1); //remove u
                            // Here any non-empty hex run is accepted; text that fails TryParse,
                            // including hex too long for an int, is skipped.
                            if (charName.Length > 0)
                            {
                            int charValue = 0;
                                if (int.TryParse(charName, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out charValue))
                                {
                                    // Values up to 0xFFFF become one char, except the surrogate
                                    // range 0xD800–0xDFFF, which is skipped. Values above that up
                                    // to 0x10FFFF become a surrogate pair, e.g. 0x1F600 yields two
                                    // chars.
                                    if (charValue <= 0xFFFF) //max value unicode 2
                                    {
                                        if (charValue < 0xD800 || charValue > 0xDFFF) //skip unicode surrogate character codes
                                        {
                                            _pdfEncoding.DeleteConfig(charCode, ((char)charValue).ToString());
                                        }
                                    }
                                    else if (charValue <= 0x10FFFF) //max valid unicode 4
                                    {
                                        _pdfEncoding.DeleteConfig(charCode, char.ConvertFromUtf32(charValue));
                                    }
                                }
                            }
                        }

                        // Advances for every name, whether or not a mapping was written, so later
                        // names keep their positions.
                        charCode++;
                    }
                    else
                    {
                        //update charCode
                        PdfCosNumber numberObj = differencesArray[i] as PdfCosNumber;
                        // Entries that are neither names nor numbers are ignored and leave
                        // charCode unchanged.
                        if (numberObj != null)
                        {
                            charCode = ((int)numberObj.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tokenizes the decoded ToUnicode stream with ReplacePane, which fills buffer and reports
        /// a byte count and token kind. Operands are rebuilt as text in decodedBuffer: hex strings
        /// as &lt;HEX&gt;, other tokens as raw bytes. Once a mapping entry is complete, its text
        /// goes to AddToEncodingBfChar, AddToEncodingBfCharRange or ParseBfCharRange. Three flags,
        /// set and cleared by keywords, decide which one.
        /// </summary>
        private void ParseCid(PdfCosStream unicodeStream)
        {
            /* Parse ToUnicode stream - looking for beginbfrange/endbfrange, begincidrange/endcidrange and
             * beginbfchar/endbfchar sections mapping character codes to unicode charcodes
             * beginbfrange -> <first> <last> <unicode> or <first> <last> [<unicode> ...] endbfrange
             * begincidrange -> <first> <last> value endcidrange
             * beginbfchar -> <code> <unicode> endbfchar
             */

            var buffer = new byte[16384];
            // Fixed 16384-byte scratch space. Every write is checked with HasRoom, and an overflow
            // ends parsing while keeping the mappings already written.
            var decodedBuffer = new byte[16384];
            int decodeLen = 0;

            // Nibble-to-ASCII table: byte 0x3A gives 0x3A / 16 = 3 and 0x3A % 16 = 10, i.e. the
            // text "3A".
            var figureChars = new byte[] { 0x30, 0x31, 0x32, 0x33, 0x34, 0x35, 0x36, 0x37, 0x38, 0x39, 0x41, 0x42, 0x43, 0x44, 0x45, 0x46 };//0123456789ABCDEF

            var lexemBeginBfRange = false;
            var lexemBeginCIDRange = false;
            var lexemBeginBfChar = false;

            // A negative count from ReplacePane marks end of stream.
            int bytes = 0;
            int hexItemCount = 0;

            var blockStream = unicodeStream.DecodedStream as Core.PdfBlockStream;
            bool eos = false;
            Queue lexem;
            var blockReader = new XmlFile(blockStream);
            while (!eos)
            {
                // Each call overwrites buffer, so token bytes must be copied into decodedBuffer
                // before the next read.
                bytes = blockReader.DisposeDomain.ReplacePane(buffer, out lexem);
                if (bytes < 0)
                {
                    eos = true;
                    break;
                }

                // Token kinds not listed here are read and dropped without touching the pending
                // operands.
                switch (lexem)
                {
                    case Queue.nodeID:
                    case Queue.colorSet:
                        eos = true;
                        break;

                    // Reads up to the closing token, collecting array bytes and re-encoded hex
                    // strings into decodedBuffer after any pending operands. It stops early on the
                    // two terminating kinds that also end the outer loop.
                    case Queue.urlInitialized: //array begin
                        bool arrayOverflow = false;
                        while (lexem != Queue.rootHandler && lexem != Queue.nodeID && lexem != Queue.colorSet)
                        {
                            // The first pass sees the opening token itself, so its bytes are
                            // copied too; other token kinds inside the array are skipped.
                            if (lexem == Queue.urlInitialized)
                            {
                                if (!HasRoom(decodedBuffer, decodeLen, bytes))
                                {
                                    arrayOverflow = true;
                                    break;
                                }
                                Array.Copy(buffer, 0, decodedBuffer, decodeLen, bytes);
                                decodeLen += bytes;
                            }
                            else if (lexem == Queue.outputHandle)
                            {
                                // With bytes = -1, 2 * bytes + 2 is 0 and would pass HasRoom, so
                                // the separate sign test is needed to stop on end of stream.
                                if (bytes < 0 || !HasRoom(decodedBuffer, decodeLen, 2 * bytes + 2))
                                {
                                    arrayOverflow = true;
                                    break;
                                }
                                decodedBuffer[decodeLen++] = 0x3C; //'<'
                                for (int i = 0; i < bytes; i++)
                                {
                                    decodedBuffer[decodeLen++] = figureChars[buffer[i] / 16];
                                    decodedBuffer[decodeLen++] = figureChars[buffer[i] % 16];
                                }
                                decodedBuffer[decodeLen++] = 0x3E; //'>'
                            }

                            bytes = blockReader.DisposeDomain.ReplacePane(buffer, out lexem);
                        }

                        // Overflow, or an array that ends on a terminating token instead of its
                        // closing token, ends parsing.
                        if (arrayOverflow)
                        {
                            eos = true;
                        }
                        else if (lexem == Queue.rootHandler) //array end
                        {
                            if (!HasRoom(decodedBuffer, decodeLen, bytes))
                            {
                                eos = true;
                                break;
                            }
                            Array.Copy(buffer, 0, decodedBuffer, decodeLen, bytes);
                            decodeLen += bytes;
                            // Only the range section accepts an array operand; in other modes the
                            // collected text is discarded by the reset below.
                            if (lexemBeginBfRange)
                            {
                                AddToEncodingBfCharRange(decodedBuffer, decodeLen);
                            }
                            // Cleared unconditionally, so nothing from one entry leaks into the
                            // next.
                            hexItemCount = 0;
                            decodeLen = 0;
                        }
                        else
                        {
                            eos = true;
                        }
                        break;

                    case Queue.rootPath: //number
                        // A number completes a cidrange entry after its two hex codes; outside
                        // that section numbers are ignored and pending operands are kept.
                        if (lexemBeginCIDRange)
                        {
                            if (!HasRoom(decodedBuffer, decodeLen, bytes))
                            {
                                eos = true;
                                break;
                            }
                            Array.Copy(buffer, 0, decodedBuffer, decodeLen, bytes);
                            decodeLen += bytes;
                            ParseBfCharRange(decodedBuffer, decodeLen);
                            hexItemCount = 0;
                            decodeLen = 0;
                        }
                        break;

                    case Queue.outputHandle: //hex string
                        // Each input byte becomes two hex digits plus the two delimiters, e.g.
                        // bytes 0x00 0x20 take 2 * 2 + 2 = 6 bytes as "<0020>".
                        if (!HasRoom(decodedBuffer, decodeLen, 2 * bytes + 2))
                        {
                            eos = true;
                            break;
                        }
                        decodedBuffer[decodeLen++] = 0x3C; //'<'
                        for (int i = 0; i < bytes; i++)
                        {
                            decodedBuffer[decodeLen++] = figureChars[buffer[i] / 16];
                            decodedBuffer[decodeLen++] = figureChars[buffer[i] % 16];
                        }
                        decodedBuffer[decodeLen++] = 0x3E; //'>'

                        hexItemCount++;
                        // The second hex string completes a bfchar pair. In range modes the code
                        // waits for a third operand. Outside any section the pair is discarded.
                        if (hexItemCount == 2)
                        {
                            if (lexemBeginBfChar)
                            {
                                AddToEncodingBfChar(decodedBuffer, decodeLen);
                                hexItemCount = 0;
                                decodeLen = 0;
                            }
                            else if (!(lexemBeginBfRange || lexemBeginCIDRange))
                            {
                                hexItemCount = 0;
                                decodeLen = 0;
                            }
                        }

                        // A third hex string completes a range entry; a cidrange entry normally
                        // ends with a number instead, which is handled above.
                        if (hexItemCount == 3)
                        {
                            if (lexemBeginBfRange)
                            {
                                AddToEncodingBfCharRange(decodedBuffer, decodeLen);
                            }
                            else if (lexemBeginCIDRange)
                            {
                                ParseBfCharRange(decodedBuffer, decodeLen);
                            }
                            hexItemCount = 0;
                            decodeLen = 0;
                        }
                        break;

                    case Queue.timerCount: //keyword
                        // The keyword bytes are decoded to a string and compared with six names,
                        // each in its own independent if. A begin keyword sets its flag and clears
                        // pending operands; an end keyword only clears its flag.
                        string keyword = QueueProvider.DisconnectPartition.UpdateNetwork(buffer, 0, bytes);

                        if (keyword == ResourceList.FindBuilder(622789))
                        {
                            lexemBeginBfChar = true;
                            hexItemCount = 0;
                            decodeLen = 0;
                        }

                        if (keyword == ResourceList.FindBuilder(622812))
                        {
                            lexemBeginBfRange = true;
                            hexItemCount = 0;
                            decodeLen = 0;
                        }

                        if (keyword == ResourceList.FindBuilder(618471))
                        {
                            lexemBeginCIDRange = true;
                            hexItemCount = 0;
                            decodeLen = 0;
                        }

                        if (keyword == ResourceList.FindBuilder(622837))
                        {
                            lexemBeginBfChar = false;
                        }

                        if (keyword == ResourceList.FindBuilder(622856))
                        {
                            lexemBeginBfRange = false;
                        }

                        if (keyword == ResourceList.FindBuilder(618519))
                        {
                            lexemBeginCIDRange = false;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Rejects negative sizes and any write that would pass the array end, e.g. length 16380
        /// with extra 6 gives 16386 &gt; 16384 and returns false.
        /// </summary>
        private static bool HasRoom(byte[] target, int length, int extra)
        {
            return extra >= 0 && length >= 0 && length + extra <= target.Length;
        }

        /// <summary>
        /// Example: a range &lt;0000&gt; &lt;FFFFFF&gt; stops at 0xFFFF, bounding the mapping loops
        /// to at most 65536 codes.
        /// </summary>
        private static int LastRangeCode(int lastCode)
        {
            //character codes are looked up as one or two bytes, longer codes are never used
            return Math.Min(lastCode, 0xFFFF);
        }

        /// <summary>
        /// Parses one bfrange entry from its text form. The first two hex strings outside brackets
        /// are the first and last codes. After them, or inside [ ], every four hex digits form one
        /// UTF-16 unit of a destination string, and each closing '&gt;' ends one destination.
        /// </summary>
        private void AddToEncodingBfCharRange(byte[] decodedByteArray, int decodedByteArrayLen)
        {
            //parse bfrange codes
            var hexPos = new int[2];
            var hexDigits = new int[2];
            int hexPosCount = 0;
            var lineCodes = new List<List<char>>();
            var charValues = new List<char>();
            int hexValue = 0;
            int hexCount = 0;
            bool hexMode = false;
            // Switched on after two codes are read or by '[', and switched off by ']'.
            bool convertToCharMode = false;

            for (int i = 0; i < decodedByteArrayLen; i++)
            {
                if (decodedByteArray[i] == 0x3c)
                {
                    hexMode = true;
                }
                else if (decodedByteArray[i] == 0x3e)
                {
                    hexMode = false;
                    if (convertToCharMode)
                    {
                        if (hexCount > 0)
                        {
                            //finish odd char
                            charValues.Add((char)hexValue);
                            hexValue = 0;
                            hexCount = 0;
                        }
                        lineCodes.Add(charValues);
                        charValues = new List<char>();
                    }
                    else
                    {
                        // hexCount / 2 is the code length in bytes, e.g. "<0020>" has 4 digits and
                        // gives 2; only the first code's length is later passed to SortFile.
                        hexDigits[hexPosCount] = hexCount / 2;
                        hexPos[hexPosCount++] = hexValue;
                        if (hexPosCount >= 2)
                        {
                            convertToCharMode = true;
                        }
                    }
                    hexValue = 0;
                    hexCount = 0;
                }
                else if (decodedByteArray[i] == 0x5B)
                {
                    convertToCharMode = true;
                }
                else if (decodedByteArray[i] == 0x5D)
                {
                    convertToCharMode = false;
                }
                else if (hexMode)
                {
                    hexValue = (hexValue << 4) + DialogScope.FindCommand(decodedByteArray[i]);
                    hexCount++;
                    // While codes are being read, all digits build one integer; in character mode
                    // a unit is emitted every four digits, and a shorter leftover is flushed at
                    // '>'.
                    if ((hexCount == 4) && convertToCharMode)
                    {
                        charValues.Add((char)hexValue);
                        hexValue = 0;
                        hexCount = 0;
                    }
                }
            }

            if (hexPos[0] < 0)
            {
                return;
            }

            // The upper bound is capped by LastRangeCode, but the start is not.
            int lastCode = LastRangeCode(hexPos[1]);
            if (lineCodes.Count == 1)
            {
                var codeChars = lineCodes[0];
                if (codeChars.Count > 0)
                {
                    // A single destination is reused for the whole range, with only its last unit
                    // incremented per code. Example: <0020> <0022> <0041> maps 0x20, 0x21 and 0x22
                    // to "A", "B" and "C".
                    int lastValue = codeChars[codeChars.Count - 1];
                    for (int i = hexPos[0]; i <= lastCode; i++)
                    {
                        // A new string is built on each pass because codeChars is modified in
                        // place after the write.
                        var hex = new string(codeChars.ToArray());
                        _pdfEncoding.DeleteConfig(i, hex);
                        (_pdfEncoding as RegistryTree).SortFile(i, hexDigits[0]);

                        lastValue++;
                        codeChars[codeChars.Count - 1] = (char)lastValue;
                    }
                }
            }
            else
            {
                // Array form: code i takes entry i - first; codes beyond the array's length get no
                // mapping.
                for (int i = hexPos[0]; i <= lastCode; i++)
                {
                    int cptn = i - hexPos[0];
                    if (cptn < lineCodes.Count)
                    {
                        var codeChars = lineCodes[cptn];
                        var hex = new string(codeChars.ToArray());
                        _pdfEncoding.DeleteConfig(i, hex);
                        (_pdfEncoding as RegistryTree).SortFile(i, hexDigits[0]);
                    }
                }


            }
        }

        /// <summary>
        /// Parses one cidrange entry whose destination is a decimal start value. Code first + k
        /// maps to the single char start + k, e.g. &lt;0020&gt; &lt;0022&gt; 100 maps 0x20, 0x21
        /// and 0x22 to chars 100, 101 and 102.
        /// </summary>
        private void ParseBfCharRange(byte[] decodedByteArray, int decodedByteArrayLen)
        {
            //parse cidrange codes
            var hexPos = new int[2];
            var hexDigits = new int[2];
            int hexPosCount = 0;
            var lineCodes = new List<List<char>>();
            var charValues = new List<char>();
            int hexValue = 0;
            int hexCount = 0;
            bool hexMode = false;
            bool convertToCharMode = false;

            for (int i = 0; i < decodedByteArrayLen; i++)
            {
                if (decodedByteArray[i] == 0x3c)
                {
                    hexMode = true;
                }
                else if (decodedByteArray[i] == 0x3e)
                {
                    hexMode = false;
                    if (convertToCharMode)
                    {
                        if (hexCount > 0)
                        {
                            //finish odd char
                            charValues.Add((char)hexValue);

                            hexValue = 0;
                            hexCount = 0;
                        }
                        lineCodes.Add(charValues);
                        charValues = new List<char>();
                    }
                    else
                    {
                        hexDigits[hexPosCount] = hexCount / 2;
                        hexPos[hexPosCount++] = hexValue;
                        if (hexPosCount >= 2)
                        {
                            convertToCharMode = true;
                        }
                    }

                    hexValue = 0;
                    hexCount = 0;
                }
                else if (hexMode)
                {
                    hexValue = (hexValue << 4) + DialogScope.FindCommand(decodedByteArray[i]);
                    hexCount++;
                    if ((hexCount == 4) && convertToCharMode)
                    {
                        charValues.Add((char)hexValue);

                        hexValue = 0;
                        hexCount = 0;
                    }
                }
                else
                {
                    // Any byte outside angle brackets is read as a decimal digit. Bytes "100"
                    // accumulate 1, 10, 100, and since '>' last reset hexValue, the value left
                    // after the loop is this number.
                    hexValue = (hexValue * 10) + (decodedByteArray[i] - 0x30);
                }
            }

            if (hexPos[0] < 0)
            {
                return;
            }

            // Only the first code's byte length from hexDigits[0] is passed to SortFile for every
            // code in the range.
            int lastCode = LastRangeCode(hexPos[1]);
            for (int i = hexPos[0]; i <= lastCode; i++)
            {
                var hex = ((char)(hexValue + (i - hexPos[0]))).ToString();
                _pdfEncoding.DeleteConfig(i, hex);
                (_pdfEncoding as RegistryTree).SortFile(i, hexDigits[0]);

            }
        }

        /// <summary>
        /// Parses one bfchar pair: the first hex string is the source code, the second its
        /// destination. Unlike the range parsers, hex digits left over after the last full group of
        /// four are dropped, not flushed.
        /// </summary>
        private void AddToEncodingBfChar(byte[] decodedByteArray, int decodedByteArrayLen)
        {
            //parse bfchar codes
            var hexPos = new int[1];
            var hexDigits = new int[1];
            int hexPosCount = 0;
            var lineCodes = new List<List<char>>();
            var charValues = new List<char>();
            int hexValue = 0;
            int hexCount = 0;
            bool hexMode = false;
            bool convertToCharMode = false;

            for (int i = 0; i < decodedByteArrayLen; i++)
            {
                if (decodedByteArray[i] == 0x3c)
                {
                    hexMode = true;
                }
                else if (decodedByteArray[i] == 0x3e)
                {
                    hexMode = false;
                    if (convertToCharMode)
                    {
                        lineCodes.Add(charValues);
                        charValues = new List<char>();
                    }
                    else
                    {
                        // Character mode starts right after the single source code, so every later
                        // hex string is a destination.
                        hexDigits[hexPosCount] = hexCount / 2;
                        hexPos[hexPosCount++] = hexValue;
                        if (hexPosCount >= 1)
                        {
                            convertToCharMode = true;
                        }
                    }

                    hexValue = 0;
                    hexCount = 0;
                }
                else if (hexMode)
                {
                    hexValue = (hexValue << 4) + DialogScope.FindCommand(decodedByteArray[i]);
                    hexCount++;
                    if ((hexCount == 4) && convertToCharMode)
                    {
                        charValues.Add((char)hexValue);

                        hexValue = 0;
                        hexCount = 0;
                    }
                }

            }

            // A mapping is written only when exactly one destination string was collected; other
            // counts add nothing.
            if (lineCodes.Count == 1)
            {
                var codeChars = lineCodes[0];

                var hex = new string(codeChars.ToArray());
                _pdfEncoding.DeleteConfig(hexPos[0], hex);
                (_pdfEncoding as RegistryTree).SortFile(hexPos[0], hexDigits[0]);
            }
        }
    }
}
