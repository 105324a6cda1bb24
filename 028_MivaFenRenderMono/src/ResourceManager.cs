/*
 * Builds and queries character-code-to-index maps for PDF text decoding, either as a generated
 * identity map or by parsing a decoded CMap stream line by line. Parsed ranges go through
 * AddCodeAndUnicode into the entry list, and FindPlugin then sorts and merges them. After that,
 * LoadContext cuts one code out of a byte string using the code-space ranges, and EvaluateProcess
 * or ReadIdentifiers binary-search the sorted entries to resolve it. Alt and Multiple entries
 * point into a shared ushort pool instead of holding their targets directly. A lookup that finds
 * no entry falls through to the linked EncodingFile, so FindPlugin must run after the last
 * addition and before any lookup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Provides method to work with character encodings loaded from resources.
    /// </summary>
    internal partial class ResourceManager
    {
        /// <summary>
        /// Directory string that CloneReference builds for generated maps; nothing else in this
        /// class reads it.
        /// </summary>
        private string _cmapDirectory;
        /// <summary>
        /// Fallback map: EvaluateProcess and ReadIdentifiers forward a code here when no local
        /// entry covers it, so maps can be chained.
        /// </summary>
        private ResourceManager _encodingFile;
        private bool _isUnicode;
        /// <summary>
        /// Code-space ranges that LoadContext checks to decide how many bytes make up one character
        /// code.
        /// </summary>
        private List<DatabaseSettings> _codes = new List<DatabaseSettings>();
        /// <summary>
        /// Mapping ranges. After FindPlugin they are sorted by code, and the binary searches assume
        /// the ranges do not overlap.
        /// </summary>
        private List<StreamList> _entries = new List<StreamList>();
        /// <summary>
        /// Shared pool of target values. Alt entries index it one value per code. A Multiple
        /// entry's Index points at a count slot that is followed by that many values.
        /// </summary>
        private List<ushort> _unicodes = new List<ushort>();

        /// <summary>
        /// Initializes new instance of the resource manager.
        /// </summary>
        internal ResourceManager()
        {
            _codes = new List<DatabaseSettings>();
            _entries = new List<StreamList>();
            _unicodes = new List<ushort>();
        }

        /// <summary>
        /// Gets or sets the resource name of the encoding.
        /// </summary>
        internal string CmapDirectory
        {
            get
            {
                return _cmapDirectory;
            }
            set
            {
                _cmapDirectory = value;
            }
        }

        /// <summary>
        /// Gets or sets the encoding file.
        /// </summary>
        internal ResourceManager EncodingFile
        {
            get
            {
                return _encodingFile;
            }
            set
            {
                _encodingFile = value;
            }
        }

        /// <summary>
        /// Gets or sets whether encoding is multibyte unicode.
        /// </summary>
        internal bool IsUnicode
        {
            get
            {
                return _isUnicode;
            }
            set
            {
                _isUnicode = value;
            }
        }

        /// <summary>
        /// Gets list of code space entries.
        /// </summary>
        internal List<DatabaseSettings> CodeSpaceEntries
        {
            get
            {
                return _codes;
            }
        }

        /// <summary>
        /// Gets list of character mapping entries.
        /// </summary>
        internal List<StreamList> Entries
        {
            get
            {
                return _entries;
            }
        }

        /// <summary>
        /// Gets list of unicode characters.
        /// </summary>
        internal List<ushort> Unicodes
        {
            get
            {
                return _unicodes;
            }
        }

        /// <summary>
        /// Adds unicode character to encoding resource.
        /// </summary>
        /// <param name="unicode">The unicode character.</param>
        /// <returns>True if character has been added.</returns>
        private bool AddUnicode(ushort unicode)
        {
            // Caps the pool at 0x10000 values so every pool position still fits in the ushort
            // Index of an entry.
            if (_unicodes.Count >= 0x10000)
            {
                return false;
            }
            _unicodes.Add(unicode);
            return true;
        }

        /// <summary>
        /// Adds character code and character code unicode to encoding resource.
        /// </summary>
        /// <param name="code">The character code.</param>
        /// <param name="unicode">The character code unicode.</param>
        /// <param name="span">The mapping type.</param>
        /// <param name="index">The character code unicode position.</param>
        internal void AddCodeAndUnicode(ushort code, ushort unicode, TeltanexQueue span, ushort index)
        {
            // Treats code as the range start and unicode as the inclusive range end. A reversed
            // range adds nothing.
            if (code > unicode)
            {
                return;
            }

            // Splits spans wider than 0x3FFF and gives the upper piece an index shifted by the
            // same 0x3FFF. For example, 0..0x9000 becomes 0..0x3FFF plus 0x3FFF..0x9000, and the
            // second piece is split again because its width is 0x5001.
            if (unicode - code > 0x3FFF)
            {
                AddCodeAndUnicode(code, (ushort)(code + 0x3FFF), span, index);
                AddCodeAndUnicode((ushort)(code + 0x3FFF), unicode, span, (ushort)(index + 0x3FFF));
                return;
            }

            StreamList entry = new StreamList();
            entry.Code = code;
            // Count holds the width minus one, so a single code has Count 0.
            entry.Count = (ushort)(unicode - code);
            entry.Type = span;
            entry.Index = index;
            _entries.Add(entry);
        }

        /// <summary>
        /// Adds character code and character code unicode preview to encoding resource.
        /// </summary>
        /// <param name="code">The character code.</param>
        /// <param name="unicode">The character code unicode.</param>
        /// <param name="index">The character code unicode position.</param>
        internal void AddCodeAndUnicodePreview(ushort code, ushort unicode, ushort index)
        {
            // A one-code pair becomes a Same entry and any wider pair becomes a Range entry, so
            // callers need not choose the type.
            AddCodeAndUnicode(code, unicode, (code == unicode) ? TeltanexQueue.Same : TeltanexQueue.Range, index);
        }

        /// <summary>
        /// Sorts the character mapping entries and merges adjacent entries where possible.
        /// </summary>
        internal void FindPlugin()
        {
            if (_entries.Count <= 1)
            {
                return;
            }

            // Sorting first puts adjacent candidates next to each other. The rest of the method
            // compacts the list in place: last marks the newest kept entry, and each later entry
            // is either folded into it or copied down to the slot after it.
            _entries.Sort(new Comparison<StreamList>(StreamList.UncheckNode));

            int last = 0;
            StreamList secondEntry = _entries[1];
            for (int current = 1; current < _entries.Count; current++)
            {
                StreamList previous = _entries[last];
                StreamList next = _entries[current];
                bool merged = false;

                // Merging is only tried when the next entry's code directly follows the end of the
                // kept entry's range.
                if (secondEntry.Type != TeltanexQueue.Multiple && previous.Unicode + 1 == next.Code)
                {
                    // The targets continue without a gap. For example, a kept entry at 0x41 with
                    // Index 5 and a next entry at 0x42 with Index 6 can fold into one Range
                    // covering 0x41..0x42 from index 5.
                    if (previous.Unicode - previous.Code + previous.Index + 1 == next.Index)
                    {
                        // The 0x3FFF width cap matches the limit that AddCodeAndUnicode enforces.
                        if ((previous.Type == TeltanexQueue.Same || previous.Type == TeltanexQueue.Range) &&
                            next.Unicode - previous.Code <= 0x3FFF)
                        {
                            previous.Type = TeltanexQueue.Range;
                            previous.Count = (ushort)(next.Unicode - previous.Code);
                            merged = true;
                        }
                        else if (previous.Type == TeltanexQueue.Alt && next.Type == TeltanexQueue.Same &&
                            next.Unicode - previous.Code <= 0x3FFF)
                        {
                            // An Alt entry stores each code's target in the pool, so the next
                            // code's target is appended before the range grows. If the pool is
                            // full the entries stay separate.
                            if (AddUnicode(next.Index))
                            {
                                previous.Count = (ushort)(next.Unicode - previous.Code);
                                merged = true;
                            }
                        }
                    }
                    else
                    {
                        // Two single codes with unrelated targets become an Alt entry. Both
                        // targets are copied into the pool, and Index is set to the first of them.
                        if (previous.Type == TeltanexQueue.Same && next.Type == TeltanexQueue.Same)
                        {
                            // Checking for two free slots first stops the pair from being
                            // half-added when only one slot remains.
                            if (_unicodes.Count <= 0x10000 - 2 && AddUnicode(previous.Index) && AddUnicode(next.Index))
                            {
                                previous.Type = TeltanexQueue.Alt;
                                previous.Count = (ushort)(next.Unicode - previous.Code);
                                previous.Index = (ushort)(_unicodes.Count - 2);
                                merged = true;
                            }
                        }
                        else if (previous.Type == TeltanexQueue.Alt && next.Type == TeltanexQueue.Same &&
                            next.Unicode - previous.Code <= 0x3FFF)
                        {
                            if (AddUnicode(next.Index))
                            {
                                previous.Count = (ushort)(next.Unicode - previous.Code);
                                merged = true;
                            }
                        }
                    }
                }

                if (!merged)
                {
                    last++;
                    // Copies an unmerged entry down over slots that earlier merges freed.
                    _entries[last] = next;
                }
            }

            // Drops the stale tail that remains after compaction.
            _entries.RemoveRange(last + 1, _entries.Count - last - 1);
        }

        /// <summary>
        /// Reads the character code from the byte array.
        /// </summary>
        /// <param name="codeChars">The byte array of character code.</param>
        /// <param name="codeBytes">The position of the character code in the byte array.</param>
        /// <param name="span">The number of bytes in the character code.</param>
        /// <returns>Character code.</returns>
        internal int LoadContext(byte[] codeChars, int codeBytes, out int span)
        {
            int code = 0;
            // Builds the code one byte at a time, big-endian, for at most 4 bytes or until the
            // input ends. After each byte it looks for a code space of exactly that length whose
            // bounds contain the value. For example, with a 1-byte space 0x00..0x80 and a 2-byte
            // space 0x8140..0x9FFC, the bytes 81 40 fail at length 1 and match 0x8140 at length 2.
            for (int byteIndex = 0, byteLen = Math.Min(codeChars.Length - codeBytes, 4); byteIndex < byteLen; byteIndex++)
            {
                code = (code << 8) | codeChars[byteIndex + codeBytes];

                for (int codeSpaceIndex = 0; codeSpaceIndex < _codes.Count; codeSpaceIndex++)
                {
                    if (_codes[codeSpaceIndex].ByteLength == (byteIndex + 1))
                    {
                        if (code >= _codes[codeSpaceIndex].Low)
                        {
                            if (code <= _codes[codeSpaceIndex].High)
                            {
                                span = byteIndex + 1;
                                return code;
                            }
                        }
                    }
                }
            }

            // When no code space matches, the caller advances by one byte and gets code 0.
            span = 1;

            return 0;
        }

        /// <summary>
        /// Resolves character code position in unicode or other caharcter encoding.
        /// </summary>
        /// <param name="code">The character code.</param>
        /// <returns>Character code position in unicode or other encoding.</returns>
        internal int EvaluateProcess(int code)
        {
            // Binary search over the sorted entries, with each entry's Unicode value used as the
            // inclusive upper bound of its code range.
            int low = 0;
            int high = _entries.Count - 1;

            while (low <= high)
            {
                int middle = (low + high) >> 1;

                if (code < _entries[middle].Code)
                {
                    high = middle - 1;
                }
                else if (code > _entries[middle].Unicode)
                {
                    low = middle + 1;
                }
                else
                {
                    // Offsets the code into the entry's targets. For a Range entry with Code 0x20
                    // and Index 1, code 0x41 gives 0x21 + 1 = 0x22.
                    int index = code - _entries[middle].Code + _entries[middle].Index;

                    if (_entries[middle].Type == TeltanexQueue.Alt)
                    {
                        // For Alt entries that offset is a pool position, and the stored value is
                        // the result.
                        return _unicodes[index];
                    }
                    else if (_entries[middle].Type == TeltanexQueue.Multiple)
                    {
                        // Multiple entries map to several targets, so this single-value lookup
                        // reports -1, the same as an unmapped code. ReadIdentifiers returns the
                        // full list.
                        return -1;
                    }

                    return index;
                }
            }

            if (_encodingFile != null)
            {
                // Only codes that no local entry covers reach the fallback map.
                return _encodingFile.EvaluateProcess(code);
            }

            return -1;
        }

        /// <summary>
        /// Resolves unicodes and unicode positions collection of the character code or character code range.
        /// </summary>
        /// <param name="code">The character code or range start.</param>
        /// <param name="unicodes">The character code or range unicodes or unicode positions.</param>
        /// <returns>Number of unicodes or unicode positions.</returns>
        internal int ReadIdentifiers(int code, int[] unicodes)
        {
            // Uses the same search and offset rules as EvaluateProcess, but writes results into
            // the caller's array and returns how many were written. A miss with no fallback
            // returns 0.
            int low = 0;
            int high = _entries.Count - 1;

            while (low <= high)
            {
                int middle = (low + high) >> 1;

                if (code < _entries[middle].Code)
                {
                    high = middle - 1;
                }
                else if (code > _entries[middle].Unicode)
                {
                    low = middle + 1;
                }
                else
                {
                    int index = code - _entries[middle].Code + _entries[middle].Index;

                    if (_entries[middle].Type == TeltanexQueue.Alt)
                    {
                        unicodes[0] = _unicodes[index];
                        return 1;
                    }
                    else if (_entries[middle].Type == TeltanexQueue.Multiple)
                    {
                        // The pool slot at Index holds the count, and the values follow it. The
                        // caller's array must be long enough to hold that many values.
                        int unicodesIndex = _entries[middle].Index;
                        int unicodesCount = _unicodes[unicodesIndex];
                        for (int i = 0; i < unicodesCount; i++)
                        {
                            unicodes[i] = _unicodes[unicodesIndex + i + 1];
                        }
                        return _unicodes[unicodesIndex];
                    }

                    unicodes[0] = index;
                    return 1;
                }
            }

            if (_encodingFile != null)
            {
                return _encodingFile.ReadIdentifiers(code, unicodes);
            }

            return 0;
        }

        /// <summary>
        /// Creates the new instance of the encoding resource.
        /// </summary>
        /// <param name="predefined">The indicating whether encoding is predefined.</param>
        /// <param name="codeBytes">The number of bytes in a character code.</param>
        /// <returns>Resolved encoding.</returns>
        internal static ResourceManager CloneReference(bool predefined, int codeBytes)
        {
            ResourceManager encoding = new ResourceManager();
            // The directory string is joined from two resource strings, and the second one depends
            // on predefined.
            encoding.CmapDirectory = PaneStack.CloneDirectory(43435) +
                (predefined ? PaneStack.CloneDirectory(29542) : PaneStack.CloneDirectory(29584));

            encoding.IsUnicode = predefined;
            // A single code space of codeBytes bytes covering 0..0xFFFF.
            encoding.CodeSpaceEntries.Add(new DatabaseSettings((ushort)codeBytes, (ushort)0, (ushort)0xFFFF));
            // Maps every code to itself. The 0..0xFFFF span is cut into 0x3FFF-wide Range entries,
            // and FindPlugin cannot rejoin them because a joined range would exceed the width cap.
            encoding.AddCodeAndUnicodePreview((ushort)0, (ushort)0xFFFF, (ushort)0);
            encoding.FindPlugin();

            return encoding;
        }

        /// <summary>
        /// Creates the new instance of the encoding resource.
        /// </summary>
        /// <param name="encodingStream">A PDF stream of encoding.</param>
        /// <returns>Resolved encoding.</returns>
        internal static ResourceManager TestAction(PdfCosStream encodingStream)
        {
            ResourceManager encoding = new ResourceManager();
            encoding.IsUnicode = true;
            // Each token is read into this buffer. numberArray holds (value, byte length) pairs
            // for the current line group, and tokenPosition counts the slots filled.
            byte[] lineBuffer = new byte[0x4000];
            bool beginCodeSpaceRange = false;
            bool beginChar = false;
            bool beginRange = false;
            PdfBlockStream cmapStream = encodingStream.DecodedStream as PdfBlockStream;
            bool eof = false;
            int lineBufferCount = 0;
            int tokenPosition = 0;
            ushort[] numberArray = new ushort[128];
            FileConverter lineReader = new FileConverter(cmapStream);

            ReadLineToken lineToken = ReadLineToken.None;
            while (!eof)
            {
                // DeleteNode fills the buffer and reports the token kind. A negative count or a
                // None token ends parsing.
                lineBufferCount = lineReader.DeleteNode(lineBuffer, out lineToken);
                if (lineBufferCount < 0 || lineToken == ReadLineToken.None)
                {
                    eof = true;
                    break;
                }

                // Decodes and trims the token text so it can be compared with the marker strings
                // that switch parsing modes.
                string lineString = (System.Text.Encoding.UTF8.GetString(lineBuffer, 0, lineBufferCount)).Trim();

                // Each opening marker turns on a mode and resets tokenPosition, so a group left
                // unfinished by an earlier block cannot leak into the next one.
                if (lineString == PaneStack.CloneDirectory(43454))
                {
                    beginCodeSpaceRange = true;
                    tokenPosition = 0;
                }
                else if (lineString == PaneStack.CloneDirectory(43493))
                {
                    beginCodeSpaceRange = false;
                }
                else if (lineString == PaneStack.CloneDirectory(43528))
                {
                    beginChar = true;
                    tokenPosition = 0;
                }
                else if (lineString == PaneStack.CloneDirectory(43553))
                {
                    beginRange = true;
                    tokenPosition = 0;
                }
                else if (lineString == PaneStack.CloneDirectory(43580))
                {
                    beginChar = false;
                }
                else if (lineString == PaneStack.CloneDirectory(43601))
                {
                    beginRange = false;
                }
                else if (beginCodeSpaceRange)
                {
                    // Code-space tokens are read as raw bytes through SortTree. After two tokens
                    // (four slots) the low bound's byte length, the low bound and the high bound
                    // form a new code space.
                    numberArray[tokenPosition++] = SortTree(lineBuffer, lineBufferCount);
                    numberArray[tokenPosition++] = (ushort)lineBufferCount;
                    if (tokenPosition == 4)
                    {
                        encoding.CodeSpaceEntries.Add(new DatabaseSettings(numberArray[1], numberArray[0], numberArray[2]));
                        tokenPosition = 0;
                    }
                }
                else if (beginChar | beginRange)
                {
                    // Name tokens are read as raw bytes, and any other token is read as decimal
                    // text through BatchFile. Each value is followed by its token length in the
                    // next slot.
                    if (lineToken == ReadLineToken.Name)
                    {
                        numberArray[tokenPosition++] = SortTree(lineBuffer, lineBufferCount);
                    }
                    else
                    {
                        numberArray[tokenPosition++] = (ushort)BatchFile(lineBuffer, lineBufferCount);
                    }
                    numberArray[tokenPosition++] = (ushort)lineBufferCount;
                    if (tokenPosition == 4)
                    {
                        // In char mode two tokens make one mapping: the source code and its target
                        // index become a one-code Same entry.
                        if (beginChar)
                        {
                            encoding.AddCodeAndUnicode(numberArray[0], numberArray[0], TeltanexQueue.Same, numberArray[2]);
                            tokenPosition = 0;
                        }
                        else if (!beginRange)
                        {
                            tokenPosition = 0;
                        }
                    }
                    // In range mode three tokens (low, high, target) fill six slots before one
                    // Range entry is added. The slot-4 check above leaves tokenPosition alone
                    // while beginRange is set.
                    if (tokenPosition == 6)
                    {
                        if (beginRange)
                        {
                            encoding.AddCodeAndUnicode(numberArray[0], numberArray[2], TeltanexQueue.Range, numberArray[4]);
                        }
                        tokenPosition = 0;
                    }
                }
            }

            // Sorting and merging here prepare the entry list for the binary-search lookups.
            encoding.FindPlugin();

            return encoding;
        }

        /// <summary>
        /// Reads characters from a stream until space character is read, but no more than buffer length.
        /// </summary>
        /// <param name="stream">The stream to read characters from.</param>
        /// <param name="resourceName">The character buffer.</param>
        /// <returns>Number of characters read.</returns>
        private static int ListBuilder(System.IO.Stream stream, byte[] resourceName)
        {
            int charsRead = 0;
            int chValue = 0;
            bool nonWhitespaceCharRead = false;
            // Skips leading spaces, line feeds, carriage returns and tabs. It then copies bytes
            // until the next such byte, end of stream, or a full buffer, and returns the count
            // copied.
            while (charsRead < resourceName.Length)
            {
                chValue = stream.ReadByte();
                if (chValue == -1)
                {
                    break;
                }
                else if (chValue == 0x20 || chValue == 0xA || chValue == 0xD || chValue == 0x9)
                {
                    if (!nonWhitespaceCharRead)
                    {
                        continue;
                    }
                    break;
                }
                resourceName[charsRead++] = (byte)chValue;
                nonWhitespaceCharRead = true;
            }
            return charsRead;
        }

        /// <summary>
        /// Converts the byte array of character code to character code.
        /// </summary>
        /// <param name="codeChars">The byte array of character code.</param>
        /// <param name="codeSize">Number of bytes in a character code.</param>
        /// <returns>Character code.</returns>
        private static ushort SortTree(byte[] codeChars, int codeSize)
        {
            ushort code = 0;

            // Reads one byte, or two bytes big-endian (bytes 12 34 give 0x1234). Any other length
            // yields 0.
            if (codeSize == 1)
            {
                code = codeChars[0];
            }
            else if (codeSize == 2)
            {
                code = (ushort)(0x100 * codeChars[0] + codeChars[1]);
            }

            return code;
        }

        /// <summary>
        /// Converts the byte array of character code to code.
        /// </summary>
        /// <param name="codeChars">The byte array of character code.</param>
        /// <param name="codeSize">Number of bytes in a character code.</param>
        /// <returns>Character code.</returns>
        private static int BatchFile(byte[] codeChars, int codeSize)
        {
            int code = 0;
            int weight = 1;

            // Reads the bytes as decimal digit characters, subtracting 0x30 from each and
            // weighting by powers of ten from the right. For example, "123" gives 3 + 20 + 100 =
            // 123.
            for (int i = codeSize - 1; i >= 0; i--)
            {
                code += (codeChars[i] - 0x30) * weight;
                weight *= 10;
            }

            return code;
        }

        /// <summary>
        /// Creates the predefined encoding with the specified name.
        /// </summary>
        /// <param name="encodingName">The name of the predefined encoding.</param>
        /// <returns>Resolved encoding.</returns>
        internal static ResourceManager SortBuilder(string encodingName)
        {
            // Compares the name against resource strings and calls the builder that matches. Some
            // builders accept two names. An unknown name throws NotSupportedException with the
            // name inside the message.
            ResourceManager encoding = null;

            if (encodingName == PaneStack.CloneDirectory(40546))
            {
                encoding = ClearServer();
            }
            else if (encodingName == PaneStack.CloneDirectory(40579))
            {
                encoding = AttachConfig();
            }
            else if (encodingName == PaneStack.CloneDirectory(40610) || encodingName == PaneStack.CloneDirectory(40647))
            {
                encoding = ReduceResource();
            }
            else if (encodingName == PaneStack.CloneDirectory(40684))
            {
                encoding = Enable();
            }
            else if (encodingName == PaneStack.CloneDirectory(43686))
            {
                encoding = ResolveAspect();
            }
            else if (encodingName == PaneStack.CloneDirectory(43711) || encodingName == PaneStack.CloneDirectory(43736))
            {
                encoding = CloseDockingPane();
            }
            else if (encodingName == PaneStack.CloneDirectory(43811))
            {
                encoding = HideTeltanex();
            }
            else if (encodingName == PaneStack.CloneDirectory(43919))
            {
                encoding = AllocateMethod();
            }
            else if (encodingName == PaneStack.CloneDirectory(43624))
            {
                encoding = EnableAssembly();
            }
            else if (encodingName == PaneStack.CloneDirectory(43838))
            {
                encoding = GenerateImage();
            }
            else if (encodingName == PaneStack.CloneDirectory(43865))
            {
                encoding = AllocateCondition();
            }
            else if (encodingName == PaneStack.CloneDirectory(43948))
            {
                encoding = CleanDockingPane();
            }
            else if (encodingName == PaneStack.CloneDirectory(44127) || encodingName == PaneStack.CloneDirectory(40389))
            {
                encoding = ResolveEmulator();
            }
            else if (encodingName == PaneStack.CloneDirectory(44150) || encodingName == PaneStack.CloneDirectory(44167))
            {
                encoding = SortTemplate();
            }
            else if (encodingName == PaneStack.CloneDirectory(44064))
            {
                encoding = ConnectSymbol();
            }
            else if (encodingName == PaneStack.CloneDirectory(44085))
            {
                encoding = ConnectIcon();
            }
            else if (encodingName == PaneStack.CloneDirectory(43977) || encodingName == PaneStack.CloneDirectory(43655))
            {
                encoding = OpenMenuItem();
            }
            else if (encodingName == PaneStack.CloneDirectory(44006))
            {
                encoding = HideGroup();
            }
            else if (encodingName == PaneStack.CloneDirectory(44184))
            {
                encoding = ResolveDisk();
            }
            else if (encodingName == PaneStack.CloneDirectory(43761))
            {
                encoding = FreeServer();
            }
            else if (encodingName == PaneStack.CloneDirectory(44106))
            {
                encoding = CopyTreeNode();
            }
            else if (encodingName == PaneStack.CloneDirectory(43786))
            {
                encoding = EnableToolbox();
            }
            else if (encodingName == PaneStack.CloneDirectory(44035))
            {
                encoding = SaveMenu();
            }
            else if (encodingName == PaneStack.CloneDirectory(43892))
            {
                encoding = IncreasePackage();
            }
            else
            {
                throw new NotSupportedException(PaneStack.CloneDirectory(44219) + encodingName + PaneStack.CloneDirectory(44238));
            }

            return encoding;
        }
    }
}
