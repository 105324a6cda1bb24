/*
 * Translates byte-encoded character codes from PDF text into numbers through a table of code
 * ranges. The table is built either from a parsed cmap stream (OpenResource), as an identity map
 * (CheckIcon), or by name through LoadActivity. Ranges are collected with SaveConnection and then
 * compacted by SelectSymbol, which sorts and merges them, and they are indexed into the shared
 * values list. Lookup then runs in two steps: RemoveSymbol cuts one code of one to four bytes out
 * of a buffer by testing the code space ranges, and ShowWindow or AttachNode binary-search the map
 * ranges for it, falling back to the parent cmap when no range covers the code.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Uwp
{
    /// <summary>
    /// Represents a PDF font encoding cmap.
    /// </summary>
    internal partial class PathSet
    {
        private string name;
        /// <summary>
        /// Lookups that find no covering range are retried on this object, recursively, so a chain
        /// of parents is searched until one matches or the chain ends.
        /// </summary>
        private PathSet parent;
        private bool isHorizontal;
        /// <summary>
        /// Each entry gives a byte count and an inclusive low and high code; RemoveSymbol accepts a
        /// code only when its length and value fall in one entry.
        /// </summary>
        private List<VectorStack> codeSpaceRanges;
        /// <summary>
        /// Must be sorted and merged by SelectSymbol before ShowWindow or AttachNode run, because
        /// both binary-search it by code.
        /// </summary>
        private List<DatabaseLayout> mapRanges;
        /// <summary>
        /// Shared pool for ranges that do not map to consecutive values; a valuesMap range stores
        /// an index into this list in its FreePane member instead of a value.
        /// </summary>
        private List<ushort> values;

        /// <summary>
        /// Initializes new instance of the CMap class.
        /// </summary>
        internal PathSet()
        {
            codeSpaceRanges = new List<VectorStack>();
            mapRanges = new List<DatabaseLayout>();
            values = new List<ushort>();
        }

        /// <summary>
        /// Gets and sets PDF font encoding cmap name.
        /// </summary>
        internal string AllocateTreeNode
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Gets and sets parent cmap object.
        /// </summary>
        internal PathSet InsertAssembly
        {
            get { return parent; }
            set { parent = value; }
        }

        /// <summary>
        /// Gets and sets whether the cmap is horizontal.
        /// </summary>
        internal bool FreePane
        {
            get { return isHorizontal; }
            set { isHorizontal = value; }
        }

        /// <summary>
        /// Gets list of code space ranges.
        /// </summary>
        internal List<VectorStack> ReduceCommand
        {
            // Returns the live list, so callers such as CheckIcon and OpenResource add code space
            // ranges to it directly.
            get { return codeSpaceRanges; }
        }

        /// <summary>
        /// Gets map ranges.
        /// </summary>
        internal List<DatabaseLayout> SearchMenuItem
        {
            // Returns the live list; any entries added here bypass the splitting in SaveConnection
            // and should still be followed by a call to SelectSymbol.
            get { return mapRanges; }
        }

        /// <summary>
        /// Gets values for multi byte character codes.
        /// </summary>
        internal List<ushort> QuoteIcon
        {
            // Index positions in this list are referenced by valuesMap and captionEnabled ranges,
            // so entries must only ever be appended, never removed or reordered.
            get { return values; }
        }

        /// <summary>
        /// Add unicode value to values list.
        /// </summary>
        /// <param name="value">Value to add</param>
        /// <returns>True if the value was added, false if the values list is full.</returns>
        private bool ShowDockingPane(ushort value)
        {
            // The cap keeps every index small enough to store in a ushort, because SelectSymbol
            // writes values.Count - 2 into a ushort range field; callers treat false as "keep the
            // range separate".
            if (values.Count >= 65536) return false;
            values.Add(value);
            return true;
        }

        /// <summary>
        /// Add character map range.
        /// </summary>
        /// <param name="startCode">Start character code.</param>
        /// <param name="endCode">Target character code.</param>
        /// <param name="rangeType">Map range type.</param>
        /// <param name="startValue">Start map character code.</param>
        internal void SaveConnection(ushort startCode, ushort endCode, ViewStream rangeType, ushort startValue)
        {
            // An inverted range is dropped silently rather than stored with a wrapped length.
            if (startCode > endCode)
            {
                return;
            }

            // No stored range may span more than 16384 codes. A longer request is split into a
            // first piece of 16384 codes, plus a recursive call for the rest that starts at
            // startCode + 16383 with startValue advanced by the same amount.
            if (endCode - startCode > (16384 - 1))
            {
                SaveConnection(startCode, (ushort)(startCode + (16384 - 1)), rangeType, startValue);
                SaveConnection((ushort)(startCode + (16384 - 1)), endCode, rangeType, (ushort)(startValue + (16384 - 1)));
                return;
            }

            DatabaseLayout pair = new DatabaseLayout();
            pair.AllocateSymbol = startCode;
            // The pair stores the span minus one, so a single code is stored as 0 and the largest
            // piece as 16383; the difference always fits a ushort here.
            pair.ExtractAssembly = (ushort)(endCode - startCode);
            pair.InsertAssembly = rangeType;
            // For timer and nextContainer ranges this is the first mapped value; SelectSymbol may
            // later turn it into an index into values.
            pair.FreePane = startValue;

            mapRanges.Add(pair);
        }

        /// <summary>
        /// Adds a direct character code range.
        /// </summary>
        /// <param name="startCode">Start character code.</param>
        /// <param name="endCode">Target character code.</param>
        /// <param name="startValue">Start mapped value.</param>
        internal void ProcessSelection(ushort startCode, ushort endCode, ushort startValue)
        {
            ushort sourceCode = startCode;
            ushort targetCode = endCode;
            // A one-code span is recorded as a single mapping (timer) and a longer span as a
            // consecutive run (nextContainer), so SelectSymbol can treat single codes as merge
            // candidates.
            ViewStream rangeType = ((endCode - startCode) == 0) ? ViewStream.timer : ViewStream.nextContainer;
            SaveConnection(sourceCode, targetCode, rangeType, startValue);
        }

        /// <summary>
        /// Sorts, merges and compress character mapping.
        /// </summary>
        internal void SelectSymbol()
        {
            // With zero or one range there is nothing to sort or merge.
            if (mapRanges.Count <= 1)
            {
                return;
            }

            // Sorting puts the ranges in the code order that the binary searches in ShowWindow and
            // AttachNode depend on, and it makes code-adjacent ranges neighbours so the loop below
            // can merge them.
            mapRanges.Sort(new Comparison<DatabaseLayout>(DatabaseLayout.ReduceCommand));

            // The list is compacted in place: j is the last kept (possibly grown) range and i
            // scans forward. Each range at i is either absorbed into j or copied to the next slot,
            // ++j.
            int j = 0;
            int i = 1;
            DatabaseLayout pair_i = mapRanges[i];

            while (i < mapRanges.Count)
            {
                if (pair_i.InsertAssembly == ViewStream.captionEnabled)
                {
                    mapRanges[++j] = mapRanges[i];
                }
                else if (mapRanges[j].AllocateTreeNode + 1 == mapRanges[i].AllocateSymbol)
                {
                    // The values also continue: the next range's start value equals the kept
                    // range's first value plus its code span plus one.
                    if ((mapRanges[j].AllocateTreeNode - mapRanges[j].AllocateSymbol + mapRanges[j].FreePane + 1) == mapRanges[i].FreePane)
                    {
                        // Two consecutive runs, or singles, become one nextContainer run, provided
                        // the result stays within 16384 codes. For example, 0x41 mapped to 5 and
                        // 0x42 mapped to 6 become one range 0x41 to 0x42 that starts at 5.
                        if ((mapRanges[j].InsertAssembly == ViewStream.timer || mapRanges[j].InsertAssembly == ViewStream.nextContainer) && (mapRanges[i].AllocateTreeNode - mapRanges[j].AllocateSymbol <= (16384 - 1)))
                        {
                            mapRanges[j].InsertAssembly = ViewStream.nextContainer;
                            mapRanges[j].ExtractAssembly = (ushort)(mapRanges[i].AllocateTreeNode - mapRanges[j].AllocateSymbol);
                        }
                        else if (mapRanges[j].InsertAssembly == ViewStream.valuesMap && mapRanges[i].InsertAssembly == ViewStream.timer && mapRanges[i].AllocateTreeNode - mapRanges[j].AllocateSymbol <= (16384 - 1))
                        {
                            // A single code appended to a valuesMap range has its value pushed
                            // onto values, so it lands right after the range's existing entries;
                            // when values is full, the single code is kept as its own range
                            // instead.
                            if (ShowDockingPane(mapRanges[i].FreePane))
                            {
                                mapRanges[j].ExtractAssembly = (ushort)(mapRanges[i].AllocateTreeNode - mapRanges[j].AllocateSymbol);
                            }
                            else
                            {
                                mapRanges[++j] = mapRanges[i];
                            }
                        }
                        else if (mapRanges[j].InsertAssembly == ViewStream.valuesMap && mapRanges[i].InsertAssembly == ViewStream.nextContainer)
                        {
                            mapRanges[++j] = mapRanges[i];
                        }
                        else
                        {
                            mapRanges[++j] = mapRanges[i];
                        }
                    }
                    else
                    {
                        // Two adjacent singles with unrelated values become one valuesMap range.
                        // Both values are appended to values, and FreePane is set to the index of
                        // the first one.
                        if (mapRanges[j].InsertAssembly == ViewStream.timer && mapRanges[i].InsertAssembly == ViewStream.timer)
                        {
                            if (ShowDockingPane(mapRanges[j].FreePane) && ShowDockingPane(mapRanges[i].FreePane))
                            {
                                mapRanges[j].InsertAssembly = ViewStream.valuesMap;
                                mapRanges[j].ExtractAssembly = (ushort)(mapRanges[i].AllocateTreeNode - mapRanges[j].AllocateSymbol);
                                // Example: if values held 10 entries, it now holds 12, and
                                // FreePane becomes 10, so code start+0 reads values[10] and
                                // start+1 reads values[11].
                                mapRanges[j].FreePane = (ushort)(values.Count - 2);
                            }
                            else
                            {
                                mapRanges[++j] = mapRanges[i];
                            }
                        }
                        else if (mapRanges[j].InsertAssembly == ViewStream.valuesMap && mapRanges[i].InsertAssembly == ViewStream.timer && mapRanges[i].AllocateTreeNode - mapRanges[j].AllocateSymbol <= (16384 - 1))
                        {
                            // Same append as above, for the case where the values are not
                            // consecutive; it is bounded by the same 16384-code span limit.
                            if (ShowDockingPane(mapRanges[i].FreePane))
                            {
                                mapRanges[j].ExtractAssembly = (ushort)(mapRanges[i].AllocateTreeNode - mapRanges[j].AllocateSymbol);
                            }
                            else
                            {
                                mapRanges[++j] = mapRanges[i];
                            }
                        }
                        else
                        {
                            mapRanges[++j] = mapRanges[i];
                        }
                    }
                }
                else
                {
                    mapRanges[++j] = mapRanges[i];
                }
                i++;
            }

            // Drops the slots left over after compaction, so the list holds exactly the j + 1 kept
            // ranges.
            mapRanges.RemoveRange(j + 1, mapRanges.Count - j - 1);
        }

        /// <summary>
        /// Retrieve code using one to four bytes.
        /// </summary>
        /// <param name="codeBuffer">Character code buffer.</param>
        /// <param name="bufferOffset">Buffer offset.</param>
        /// <param name="codeLength">[Out] Character code length.</param>
        /// <returns>Character code.</returns>
        internal int RemoveSymbol(byte[] codeBuffer, int bufferOffset, out int codeLength)
        {
            int sourceCode = 0;

            // Reads at most four bytes and never past the end of the buffer; the code grows one
            // byte at a time, big-endian.
            for (int j = 0, n = Math.Min(codeBuffer.Length - bufferOffset, 4); j < n; j++)
            {
                // Example: bytes 0x81 0x40 give 0x81 after the first step and 0x8140 after the
                // second.
                sourceCode = (sourceCode << 8) | codeBuffer[j + bufferOffset];

                for (int i = 0; i < codeSpaceRanges.Count; i++)
                {
                    // A code space range matches only codes of exactly its byte count, so a
                    // one-byte range cannot accept a two-byte prefix.
                    if (codeSpaceRanges[i].HideBookmark == (j + 1))
                    {
                        if (sourceCode >= codeSpaceRanges[i].AllocateSymbol && sourceCode <= codeSpaceRanges[i].ExtractAssembly)
                        {
                            // The shortest byte length that falls inside some code space range
                            // wins; the caller advances its offset by codeLength.
                            codeLength = j + 1;
                            return sourceCode;
                        }
                    }
                }
            }

            // When no length matches, the result is 0 with a length of 1, so a caller that
            // advances by codeLength always moves forward by at least one byte.
            codeLength = 1;
            return 0;
        }

        /// <summary>
        /// Maps a character code into a unicode value.
        /// </summary>
        /// <param name="cid">Character code.</param>
        /// <returns>Unicode value.</returns>
        internal int ShowWindow(int cid)
        {
            int min = 0;
            int max = mapRanges.Count - 1;

            while (min <= max)
            {
                // Standard binary search over the sorted ranges, using AllocateSymbol and
                // AllocateTreeNode as inclusive bounds.
                int mid = (min + max) >> 1;

                if (cid < mapRanges[mid].AllocateSymbol)
                {
                    max = mid - 1;
                }
                else if (cid > mapRanges[mid].AllocateTreeNode)
                {
                    min = mid + 1;
                }
                else
                {
                    // The offset into the range is added to FreePane. Example: a direct range 0x20
                    // to 0x7E with FreePane 1 maps 0x41 to 0x41 - 0x20 + 1 = 34. For valuesMap
                    // ranges the same sum is an index into values.
                    int v = cid - mapRanges[mid].AllocateSymbol + mapRanges[mid].FreePane;

                    if (mapRanges[mid].InsertAssembly == ViewStream.valuesMap)
                    {
                        return values[v];
                    }
                    // Ranges whose entries may expand to several values cannot give a single
                    // result here and report -1; AttachNode handles them.
                    if (mapRanges[mid].InsertAssembly == ViewStream.captionEnabled)
                    {
                        return -1;
                    }
                    return v;
                }
            }

            // No range covers the code, so the parent cmap is tried; -1 means the code is unmapped
            // anywhere in the chain.
            if (parent != null)
            {
                return parent.ShowWindow(cid);
            }
            return -1;
        }

        /// <summary>
        /// Maps a character code into an unicode value.
        /// </summary>
        /// <param name="cid">Character code.</param>
        /// <param name="value">Values array 1:1 or ligatures.</param>
        /// <returns>Values length.</returns>

        internal int AttachNode(int cid, int[] value)
        {
            int min = 0;
            int max = mapRanges.Count - 1;

            while (min <= max)
            {
                int mid = (min + max) >> 1;

                if (cid < mapRanges[mid].AllocateSymbol)
                {
                    max = mid - 1;
                }
                else if (cid > mapRanges[mid].AllocateTreeNode)
                {
                    min = mid + 1;
                }
                else
                {
                    int index = cid - mapRanges[mid].AllocateSymbol + mapRanges[mid].FreePane;

                    if (mapRanges[mid].InsertAssembly == ViewStream.valuesMap)
                    {
                        value[0] = values[index];
                        return 1;
                    }
                    else if (mapRanges[mid].InsertAssembly == ViewStream.captionEnabled)
                    {
                        // For captionEnabled ranges FreePane points at a count stored in values,
                        // and that many values follow it. Example: values[20] = 2 with values[21]
                        // = 5 and values[22] = 9 writes 5 and 9 and returns 2.
                        int uniCount = mapRanges[mid].FreePane;

                        // Every code in such a range yields the same sequence, because the index
                        // depends only on FreePane and not on the code's offset within the range.
                        for (int i = 0; i < values[uniCount]; i++)
                        {
                            value[i] = values[uniCount + i + 1];
                        }

                        return values[uniCount];
                    }
                    else
                    {
                        // Direct ranges yield the computed number itself, just as ShowWindow does.
                        value[0] = index;
                        return 1;
                    }
                }
            }

            if (parent != null)
            {
                return parent.AttachNode(cid, value);
            }
            return 0;
        }

        /// <summary>
        /// Creates an identity cmap.
        /// </summary>
        /// <param name="horizontal">Whether the cmap is horizontal.</param>
        /// <param name="codeLength">Character code length in bytes.</param>
        /// <returns>Identity cmap.</returns>
        internal static PathSet CheckIcon(bool horizontal, int codeLength)
        {
            // Builds a cmap in which every code maps to itself, with one code space range of the
            // given byte count over 0 to 65535.
            PathSet cmap = new PathSet();
            cmap.AllocateTreeNode = "Identity-" + (horizontal ? "H" : "V");
            cmap.FreePane = horizontal;
            cmap.ReduceCommand.Add(new VectorStack((ushort)codeLength, 0, 65535));
            // The 65536-code span goes through SaveConnection, which splits it into pieces of at
            // most 16384 codes; SelectSymbol then sorts them for lookup.
            cmap.ProcessSelection(0, 65535, 0);
            cmap.SelectSymbol();
            return cmap;
        }

        /// <summary>
        /// Inititalizes a new instance of cmap from stream.
        /// </summary>
        /// <param name="cmapStream">Cmap stream object.</param>
        internal static PathSet OpenResource(PdfCosStream cmapStream)
        {
            PathSet cmap = new PathSet();
            // Streams are always treated as horizontal here; the cmap name stays unset.
            cmap.FreePane = true;

            // Receives the bytes of each token; a token is never allowed to outgrow this buffer.
            byte[] prevToken = new byte[16384];
            bool isInCidChar = false;
            bool isInCidRange = false;
            bool isInCodeRange = false;

            PdfBlockStream decodedStream = cmapStream.DecodedStream as PdfBlockStream;
            bool done = false;
            int tokenLength = 0;
            int tokenIndex = 0;
            // Values collected inside a section, stored as (number, token length) pairs; the index
            // is reset after each complete entry, so at most six slots are in use at once.
            ushort[] tokens = new ushort[128];

            StreamTable tokenEnumerator = new StreamTable(decodedStream);
            BitmapDesigner token = BitmapDesigner.uriList;

            while (!done)
            {
                tokenLength = tokenEnumerator.SearchMenuItem(prevToken, out token);
                // A negative length or the uriList token kind ends parsing, and whatever ranges
                // were collected are kept.
                if (tokenLength < 0 || token == BitmapDesigner.uriList)
                {
                    done = true;
                    break;
                }

                // Keywords are recognised by text comparison after trimming, and each keyword
                // resets the pair counter, so an entry cut short by a section change is discarded.
                String tokenString = System.Text.Encoding.UTF8.GetString(prevToken, 0, tokenLength).Trim();

                if (tokenString == "begincodespacerange")
                {
                    isInCodeRange = true;
                    tokenIndex = 0;
                    continue;
                }

                if (tokenString == "endcodespacerange")
                {
                    isInCodeRange = false;
                    continue;
                }

                if (tokenString == "begincidchar")
                {
                    isInCidChar = true;
                    tokenIndex = 0;
                    continue;
                }

                if (tokenString == "begincidrange")
                {
                    isInCidRange = true;
                    tokenIndex = 0;
                    continue;
                }

                if (tokenString == "endcidchar")
                {
                    isInCidChar = false;
                    continue;
                }

                if (tokenString == "endcidrange")
                {
                    isInCidRange = false;
                    continue;
                }

                if (isInCodeRange)
                {
                    // Code space entries are low code then high code; each is followed by its
                    // token length, which becomes the byte count of the range.
                    tokens[tokenIndex++] = UnregisterConnection(prevToken, tokenLength);
                    tokens[tokenIndex++] = (ushort)tokenLength;

                    if (tokenIndex == 4)
                    {
                        // tokens[0] is the low code, tokens[1] is its length and tokens[2] is the
                        // high code.
                        cmap.ReduceCommand.Add(new VectorStack(tokens[1], tokens[0], tokens[2]));
                        tokenIndex = 0;
                    }
                    continue;
                }

                if (isInCidChar || isInCidRange)
                {
                    // pathHeader tokens hold raw code bytes and are read as one or two byte codes;
                    // any other token is read as a decimal number.
                    if (token == BitmapDesigner.pathHeader)
                    {
                        tokens[tokenIndex++] = UnregisterConnection(prevToken, tokenLength);
                    }
                    else
                    {
                        tokens[tokenIndex++] = (ushort)ConnectDirectory(prevToken, tokenLength);
                    }
                    tokens[tokenIndex++] = (ushort)tokenLength;

                    if (tokenIndex == 4)
                    {
                        if (isInCidChar)
                        {
                            // A cidchar entry is a code followed by its value, so tokens[0] maps
                            // to tokens[2] as a single-code range.
                            cmap.SaveConnection(tokens[0], tokens[0], ViewStream.timer, tokens[2]);
                            tokenIndex = 0;
                        }
                        else if (!isInCidRange)
                        {
                            tokenIndex = 0;
                        }
                    }
                    // A cidrange entry needs three items (low code, high code and first value), so
                    // it completes at six slots; a cidrange entry is left untouched at four.
                    if (tokenIndex == 6)
                    {
                        if (isInCidRange)
                        {
                            cmap.SaveConnection(tokens[0], tokens[2], ViewStream.nextContainer, tokens[4]);
                        }
                        tokenIndex = 0;
                    }
                }
            }

            // Ranges arrive in stream order, so sorting and merging here is required before any
            // lookup.
            cmap.SelectSymbol();
            return cmap;
        }

        /// <summary>
        /// Reads the next whitespace separated token from the stream.
        /// </summary>
        /// <param name="stream">Stream to read token from.</param>
        /// <param name="token">Buffer to receive token.</param>
        /// <returns>Token length.</returns>
        private static int FindBuilder(Stream stream, byte[] token)
        {
            int tokenBytesRead = 0;
            int currentByte = 0;
            bool readToken = false;

            // Stops once the buffer is full, even in the middle of a token, so a longer token
            // continues on the next call.
            while (tokenBytesRead < token.Length)
            {
                currentByte = stream.ReadByte();

                if (currentByte == -1)
                {
                    break;
                }

                // Space, line feed, carriage return and tab separate tokens; they are skipped
                // before a token starts and end it once bytes have been read.
                if (currentByte == 32 || currentByte == 10 || currentByte == 13 || currentByte == 9)
                {
                    if (readToken)
                    {
                        break;
                    }
                    else
                    {
                        continue;
                    }
                }

                token[tokenBytesRead++] = (byte)currentByte;
                readToken = true;
            }

            // Returns 0 only when the stream ends before any non-whitespace byte is found.
            return tokenBytesRead;
        }

        /// <summary>
        /// Converts a one or two byte character code token to a number.
        /// </summary>
        /// <param name="keyBuffer">Token string buffer.</param>
        /// <param name="keyLength">Token string length.</param>
        /// <returns>Character code.</returns>
        private static ushort UnregisterConnection(byte[] keyBuffer, int keyLength)
        {
            ushort sourceCode = 0;

            // Only one and two byte tokens are converted; any other length yields 0.
            if (keyLength == 1)
            {
                sourceCode = keyBuffer[0];
            }
            else if (keyLength == 2)
            {
                // The two bytes are combined big-endian, so 0x12 0x34 becomes 0x1234.
                sourceCode = (ushort)(256 * keyBuffer[0] + keyBuffer[1]);
            }

            return sourceCode;
        }

        /// <summary>
        /// Converts a decimal number token to an integer.
        /// </summary>
        /// <param name="keyBuffer">Token string buffer.</param>
        /// <param name="keyLength">Token string length.</param>
        /// <returns>Converted number.</returns>
        private static int ConnectDirectory(byte[] keyBuffer, int keyLength)
        {
            int cid = 0;
            int pwr = 1;

            // Digits are read from the rightmost one, each multiplied by a growing power of ten.
            // Example: "123" gives 3 + 20 + 100 = 123. The bytes are not checked to be digits, and
            // no sign is handled.
            for (int i = keyLength - 1; i >= 0; i--)
            {
                cid += (keyBuffer[i] - 48) * pwr;
                pwr *= 10;
            }

            return cid;
        }

        /// <summary>
        /// Initializes a new instance of the CMap class from embedded resources.
        /// </summary>
        /// <param name="cmapName">Embedded cmap resource name, example: /UniGB-UCS2-H.</param>
        internal static PathSet LoadActivity(string cmapName)
        {
            PathSet cmap = null;

            // Each supported name selects one builder method, and several names share a builder. A
            // name is matched exactly, including its leading slash.
            switch (cmapName)
            {
                case "/Adobe-Japan1-UCS2":
                case "/Adobe-Japan2-UCS2":
                    {
                        cmap = FormatMemory();
                    }
                    break;
                case "/Adobe-CNS1-UCS2":
                    {
                        cmap = CheckMethod();
                    }
                    break;
                case "/Adobe-GB1-UCS2":
                    {
                        cmap = ConnectControl();
                    }
                    break;
                case "/Adobe-Korea1-UCS2":
                    {
                        cmap = RemoveVector();
                    }
                    break;
                case "/UniJIS-UTF16-H":
                case "/UniJIS-UCS2-H":
                    {
                        cmap = CleanAssembly();
                    }
                    break;
                case "/UniJIS-UCS2-V":
                    {
                        cmap = ReduceSelection();
                    }
                    break;
                case "/UniCNS-UTF16-H":
                    {
                        cmap = FreeReference();
                    }
                    break;
                case "/UniCNS-UCS2-H":
                    {
                        cmap = ExitBookmark();
                    }
                    break;
                case "/UniGB-UTF16-H":
                    {
                        cmap = TestProject();
                    }
                    break;
                case "/UniGB-UCS2-H":
                    {
                        cmap = DetachProcess();
                    }
                    break;
                case "/UniGB-UCS2-V":
                    {
                        cmap = FreeOutline();
                    }
                    break;
                case "/UniKS-UTF16-H":
                    {
                        cmap = RebuildBitmap();
                    }
                    break;
                case "/UniKS-UCS2-H":
                    {
                        cmap = EnableLine();
                    }
                    break;
                case "/83pv-RKSJ-H":
                    {
                        cmap = CloseDatabase();
                    }
                    break;
                case "/90ms-RKSJ-H":
                case "/90ms-RKSJ-V":
                    {
                        cmap = InsertBookmark();
                    }
                    break;
                case "/90msp-RKSJ-H":
                    {
                        cmap = BatchBuildForm();
                    }
                    break;
                case "/GBK-EUC-H":
                case "/GBKp-EUC-H":
                    {
                        cmap = DeployStub();
                    }
                    break;
                case "/GBK2K-H":
                case "/GBK2K-V":
                    {
                        cmap = RebuildProject();
                    }
                    break;
                case "/KSC-EUC-H":
                    {
                        cmap = ResolveIcon();
                    }
                    break;
                case "/KSCms-UHC-H":
                    {
                        cmap = UncheckAssistant();
                    }
                    break;
                case "/KSCpc-EUC-H":
                    {
                        cmap = AttachFile();
                    }
                    break;
                case "/ETen-B5-H":
                    {
                        cmap = DetachDeployment();
                    }
                    break;
                case "/ETen-B5-V":
                    {
                        cmap = FindCommand();
                    }
                    break;
                case "/UniJIS-UCS2-HW-H":
                    {
                        cmap = HideComponent();
                    }
                    break;
                default:
                    // An unknown name throws instead of returning null, so callers never receive a
                    // missing cmap from this method.
                    throw new NotSupportedException("Encoding " + cmapName + " is not supported");
            }

            return cmap;
        }
    }
}
