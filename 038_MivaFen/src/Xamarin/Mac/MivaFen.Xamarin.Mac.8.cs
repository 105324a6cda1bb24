/*
 * Exposes two byte ranges of another stream as one read-only stream, defines DER-backed BOOLEAN
 * and IA5String objects, and parses BER/DER byte arrays into object trees. Parsing has two routes.
 * SplitAddin decodes straight into Asn1Object lists. BatchBuildMenu first builds a DirectoryList
 * tree down to a depth limit, and DisposeAssistant(nodes, items) then maps that tree to typed
 * Asn1Objects, creating DeviceFactory and DatabaseFactory for BOOLEAN and IA5String elements.
 * ToggleServer and QuoteDisk each decode a single identifier or length header at a given offset.
 */
using System;
using System.IO;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// Read-only, forward-only view that joins two ranges of an underlying stream so they read as
    /// one contiguous sequence of bytes. Its only state is the current range index and the
    /// underlying stream's position.
    /// </summary>
    class AspectScope : Stream
    {
        private Stream stream;
        /// <summary>
        /// Laid out as {start0, length0, start1, length1}; Read indexes it as pairs (2*i, 2*i+1).
        /// </summary>
        private long[] ranges;
        /// <summary>
        /// 0 or 1 while a range is being read; 2 (ranges.Length / 2) means both ranges are used up
        /// and Read returns 0.
        /// </summary>
        private int rangeIndex;

        /// <summary>
        /// Rejects a null or wrong-sized range array before touching the stream, then moves the
        /// underlying stream to the first range's start, so that stream must allow setting
        /// Position.
        /// </summary>
        internal AspectScope(Stream stream, long[] ranges)
        {
            if (ranges == null)
            {
                throw new ArgumentNullException(PaneInfo.ReplaceView(141760));
            }
            if (ranges.Length != 4)
            {
                throw new ArgumentOutOfRangeException(PaneInfo.ReplaceView(141819));
            }
            this.stream = stream;
            this.ranges = ranges;
            rangeIndex = 0;
            stream.Position = ranges[rangeIndex];
        }

        /// <summary>
        /// Rewinds to the start of the first range so the joined bytes can be read again; without
        /// it, a second pass returns 0 at once.
        /// </summary>
        internal void DisposeAssistant()
        {
            rangeIndex = 0;
            stream.Position = ranges[rangeIndex];
        }

        public override long Length
        {
            get
            {
                // Sum of both range lengths, e.g. ranges {0, 100, 200, 50} give 150.
                return ranges[1] + ranges[3];
            }
        }

        public override bool CanRead
        {
            get
            {
                return true;
            }
        }

        public override bool CanSeek
        {
            get
            {
                return false;
            }
        }

        public override bool CanWrite
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Always reports 0 and ignores assignment, so callers must count progress from Read's
        /// return values.
        /// </summary>
        public override long Position
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        /// <summary>
        /// Reads from the current range and, if that range runs out before count is met, moves to
        /// the next range and reads the rest there. A single call crosses at most one range
        /// boundary.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            if (rangeIndex >= ranges.Length / 2)
            {
                return 0;
            }
            // Bytes left in the current range, capped at count; e.g. ranges {0, 100, 200, 50},
            // Position 90, count 20 gives 10.
            int chunk = (int)Math.Min(ranges[2 * rangeIndex] + ranges[2 * rangeIndex + 1] - stream.Position, count);
            int read = stream.Read(buffer, offset, chunk);
            offset += chunk;
            int total = chunk;
            // A chunk smaller than count means the current range ended. Continuing the example,
            // index 1 seeks to 200 and reads min(200 + 50 - 200, 20 - 10) = 10 more, for a total
            // of 20.
            if (chunk < count)
            {
                rangeIndex++;
                if (rangeIndex < ranges.Length / 2)
                {
                    stream.Position = ranges[2 * rangeIndex];
                    // Stream.Position was just set to the range start, so this is min(range
                    // length, bytes still wanted).
                    chunk = (int)Math.Min(ranges[2 * rangeIndex] + ranges[2 * rangeIndex + 1] - stream.Position, count - chunk);
                    stream.Read(buffer, offset, chunk);
                    total += chunk;
                }
            }
            // The result is the sum of the chunk sizes computed above; the values returned by the
            // underlying Read calls are not added in.
            return total;
        }

        /// <summary>
        /// Returns both ranges in one array of length ranges[1] + ranges[3]. The first ranges[1]
        /// bytes are read from offset 0 of the underlying stream, and the next ranges[3] bytes from
        /// offset ranges[2]. Lengths are cast to int, so each part must fit in an int.
        /// </summary>
        internal byte[] ToggleServer()
        {
            byte[] data = new byte[ranges[1] + ranges[3]];
            long firstPosition = stream.Seek(0, SeekOrigin.Begin);
            stream.Read(data, 0, (int)ranges[1]);
            long secondPosition = stream.Seek(ranges[2], SeekOrigin.Begin);
            int read = stream.Read(data, (int)ranges[1], (int)ranges[3]);
            return data;
        }

        public override void Flush()
        {
        }

        /// <summary>
        /// Moves nothing and always returns -1, matching CanSeek being false.
        /// </summary>
        public override long Seek(long offset, SeekOrigin origin)
        {
            return -1;
        }

        public override void SetLength(long value)
        {
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
        }
    }

    /// <summary>
    /// ASN.1 BOOLEAN whose three-byte DER form (tag, length 1, content) is built once in the
    /// constructor, so no later encoding step is needed.
    /// </summary>
    internal class DeviceFactory : MivaFen.DigitalSignatures.Asn1.Asn1Object
    {
        private bool value;

        internal DeviceFactory(bool value)
        {
            tag = MivaFen.DigitalSignatures.Asn1.Asn1Tag.Boolean;
            this.value = value;
            byte[] encoded = new byte[3];
            encoded[0] = (byte)tag;
            encoded[1] = 1;
            // DER requires true to be 0xFF and false to be 0x00.
            encoded[2] = (byte)(value ? 255 : 0);
            derEncoded = encoded;
            isObjectEncoded = true;
        }

        /// <summary>
        /// Only data[0] is checked: exactly 255 gives true, and any other byte (0x01 included)
        /// gives false. The stored encoding is then rebuilt in canonical form, not copied from
        /// data.
        /// </summary>
        internal DeviceFactory(byte[] data)
        {
            tag = MivaFen.DigitalSignatures.Asn1.Asn1Tag.Boolean;
            this.value = data[0] == 255;
            byte[] encoded = new byte[3];
            encoded[0] = (byte)tag;
            encoded[1] = 1;
            encoded[2] = (byte)(this.value ? 255 : 0);
            derEncoded = encoded;
            isObjectEncoded = true;
        }

        public bool ShowDisk
        {
            get
            {
                return value;
            }
        }

        /// <summary>
        /// Size of the fixed three-byte encoding built in both constructors.
        /// </summary>
        internal override int DisposeAssistant()
        {
            return 3;
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }

    /// <summary>
    /// ASN.1 IA5String holding its text and a DER encoding that both constructors build through
    /// DerEncode.
    /// </summary>
    internal class DatabaseFactory : MivaFen.DigitalSignatures.Asn1.Asn1Object
    {
        private string text;

        internal DatabaseFactory(string text)
        {
            if (text == null)
            {
                throw new ArgumentNullException(PaneInfo.ReplaceView(141916));
            }
            tag = MivaFen.DigitalSignatures.Asn1.Asn1Tag.IA5String;
            this.text = text;
            DerEncode();
        }

        internal DatabaseFactory(byte[] data)
        {
            tag = MivaFen.DigitalSignatures.Asn1.Asn1Tag.IA5String;
            // A null or empty content array gives an empty string, which encodes as the tag
            // followed by the length octets for 0 and no content.
            if (data == null || data.Length == 0)
            {
                this.text = "";
            }
            else
            {
                // Decoded as ASCII, so any byte above 0x7F becomes '?', and the re-encoded form
                // then differs from the input.
                this.text = System.Text.Encoding.ASCII.GetString(data);
            }
            DerEncode();
        }

        public string ShowDisk
        {
            get
            {
                return text;
            }
        }

        /// <summary>
        /// Lays out tag, length octets from ConnectRegistry, then ASCII content. For "abc" the
        /// content is 3 bytes, so the array size is 1 + 3 + the length-octet count.
        /// </summary>
        protected override void DerEncode()
        {
            // Characters outside ASCII encode as '?', one byte each, so content.Length always
            // equals text.Length.
            byte[] content = System.Text.Encoding.ASCII.GetBytes(text);
            int size = 1 + content.Length;
            byte[] length = ConnectRegistry(content.Length);
            size += length.Length;
            derEncoded = new byte[size];
            derEncoded[0] = (byte)tag;
            Array.Copy(length, 0, derEncoded, 1, length.Length);
            Array.Copy(content, 0, derEncoded, 1 + length.Length, content.Length);
            isObjectEncoded = true;
        }

        internal override int DisposeAssistant()
        {
            // Full encoded size, tag and length octets included, as built by DerEncode.
            return derEncoded.Length;
        }

        public override string ToString()
        {
            return text;
        }
    }

    internal class DeviceSerializer
    {
        public DeviceSerializer()
        {
        }

        /// <summary>
        /// Parses data into a list of top-level DirectoryList nodes, recursing into constructed
        /// elements until maxDepth levels are filled. A maxDepth of 0 or less returns an empty
        /// list.
        /// </summary>
        internal static System.Collections.Generic.List<DirectoryList> BatchBuildMenu(byte[] data, int maxDepth)
        {
            System.Collections.Generic.List<DirectoryList> nodes = new System.Collections.Generic.List<DirectoryList>();
            BatchBuildMenu(data, nodes, 0, maxDepth);
            return nodes;
        }

        private static void BatchBuildMenu(byte[] data, System.Collections.Generic.List<DirectoryList> nodes, int depth, int maxDepth)
        {
            // Elements at this depth and below are not parsed, so their parent nodes keep their
            // children lists empty.
            if (depth >= maxDepth)
            {
                return;
            }
            int position = 0;
            int start = 0;
            while (position < data.Length)
            {
                // Bit 0x20 of the first identifier byte marks a constructed encoding, whose
                // content is itself a series of elements.
                bool constructed = (data[position] & 32) != 0;
                // Low five bits all set (0x1F) means a high tag number follows; continuation bytes
                // have bit 0x80 set, and the loop stops on the last one.
                if ((data[position] & 31) == 31)
                {
                    while ((data[++position] & 128) != 0) ;
                }
                ++position;
                // The whole identifier, read as a big-endian integer, becomes the node's tag, e.g.
                // 0x30 gives 48.
                int tag = ReadBigEndian(data, start, position - start);
                // A zero identifier byte (end-of-contents or padding) ends parsing at this level;
                // any later bytes are ignored.
                if (tag == 0)
                {
                    return;
                }
                int length = ReadLength(data, ref position, data.Length);
                // position now points just past this element's content and is where the next
                // sibling begins.
                position += length;
                byte[] encoded = new byte[position - start];
                Array.Copy(data, start, encoded, 0, position - start);
                // Arguments are the tag, the content length, the header size (identifier plus
                // length octets), and a copy of the complete element.
                DirectoryList node = new DirectoryList(tag, length, position - length - start, encoded);
                nodes.Add(node);
                if (constructed)
                {
                    // The node's DeleteView is parsed one level deeper, with the results appended
                    // to its UncheckPartition.
                    BatchBuildMenu(node.DeleteView, node.UncheckPartition, depth + 1, maxDepth);
                }
                start = position;
            }
        }

        /// <summary>
        /// Decodes the length octets at position, advances position past them, and checks that the
        /// content fits before end; any overrun throws ArgumentOutOfRangeException.
        /// </summary>
        private static int ReadLength(byte[] data, ref int position, int end)
        {
            if (position >= end)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            bool longForm = (data[position] & 128) != 0;
            // In long form the low bits of the first byte give how many length bytes follow; in
            // short form that byte is itself the length (0 to 127).
            int size = longForm ? data[position] & 31 : 0;
            if (size >= end - position)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            // e.g. bytes 0x82 0x01 0x00 give size 2 and length 256, and position advances by 3; a
            // single 0x05 gives length 5 and advances by 1.
            int length = longForm ? ReadBigEndian(data, position + 1, size) : data[position];
            position += size + 1;
            // A negative value can come from four length bytes with the top bit set; both it and
            // an over-long value are rejected.
            if (length < 0 || length > end - position)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            return length;
        }

        /// <summary>
        /// Folds count bytes into an int, most significant first; e.g. {0x01, 0x00} gives 256. With
        /// four bytes, a first byte of 0x80 or more makes the result negative.
        /// </summary>
        private static int ReadBigEndian(byte[] data, int offset, int count)
        {
            int result = 0;
            for (int i = 0; i < count; i++)
            {
                result = (result << 8) | data[offset + i];
            }
            return result;
        }

        /// <summary>
        /// Decodes the whole array into a list of Asn1Objects, recursing into sequences, sets and
        /// constructed context-specific elements.
        /// </summary>
        internal static System.Collections.Generic.List<MivaFen.DigitalSignatures.Asn1.Asn1Object> SplitAddin(byte[] data)
        {
            System.Collections.Generic.List<MivaFen.DigitalSignatures.Asn1.Asn1Object> items = new System.Collections.Generic.List<MivaFen.DigitalSignatures.Asn1.Asn1Object>();
            SplitAddin(data, 0, data.Length, items);
            return items;
        }

        /// <summary>
        /// Parses only data[offset, offset + count); every child length is checked against that
        /// end, so a child can never claim bytes past its parent.
        /// </summary>
        internal static void SplitAddin(byte[] data, int offset, int count, System.Collections.Generic.List<MivaFen.DigitalSignatures.Asn1.Asn1Object> items)
        {
            int position = offset;
            int start = offset;
            while (position < offset + count)
            {
                bool constructed = (data[position] & 32) != 0;
                if ((data[position] & 31) == 31)
                {
                    while ((data[++position] & 128) != 0) ;
                }
                ++position;
                MivaFen.DigitalSignatures.Asn1.Asn1Tag tag = (MivaFen.DigitalSignatures.Asn1.Asn1Tag)ReadBigEndian(data, start, position - start);
                if (constructed)
                {
                    // The constructed bit is cleared so the switch compares only class and tag
                    // number against the Sequence and Set values.
                    tag &= ~MivaFen.DigitalSignatures.Asn1.Asn1Tag.ConstructedFormFlag;
                }
                int length = ReadLength(data, ref position, offset + count);
                int contentStart = position;
                position += length;
                switch (tag)
                {
                    case MivaFen.DigitalSignatures.Asn1.Asn1Tag.Sequence:
                        {
                            MivaFen.DigitalSignatures.Asn1.Asn1Sequence sequence = new MivaFen.DigitalSignatures.Asn1.Asn1Sequence();
                            items.Add(sequence);
                            // A primitive encoding that carries a sequence tag still adds an empty
                            // sequence; its content bytes are skipped.
                            if (constructed)
                            {
                                SplitAddin(data, contentStart, length, sequence.BatchBuildTemplate);
                            }
                            break;
                        }
                    case MivaFen.DigitalSignatures.Asn1.Asn1Tag.Set:
                        {
                            MivaFen.DigitalSignatures.Asn1.Asn1Set set = new MivaFen.DigitalSignatures.Asn1.Asn1Set();
                            items.Add(set);
                            if (constructed)
                            {
                                SplitAddin(data, contentStart, length, set.BatchBuildTemplate);
                            }
                            break;
                        }
                    default:
                        {
                            // Constructed context-specific elements become sequences tagged with
                            // the low four bits of the tag, e.g. 0xA3 gives 3, and their contents
                            // are parsed as children.
                            if (constructed && (tag & MivaFen.DigitalSignatures.Asn1.Asn1Tag.ContextSpecific) == MivaFen.DigitalSignatures.Asn1.Asn1Tag.ContextSpecific)
                            {
                                MivaFen.DigitalSignatures.Asn1.Asn1ContextSpecificSequence contextSequence = new MivaFen.DigitalSignatures.Asn1.Asn1ContextSpecificSequence((int)tag & 0x0F, true);
                                items.Add(contextSequence);
                                SplitAddin(data, contentStart, length, contextSequence.BatchBuildTemplate);
                            }
                            else
                            {
                                // Any other element is kept as its full raw encoding, header
                                // included, so its bytes pass through unchanged.
                                byte[] encoded = new byte[position - start];
                                Array.Copy(data, start, encoded, 0, position - start);
                                MivaFen.DigitalSignatures.Asn1.Asn1EncodedData encodedData = new MivaFen.DigitalSignatures.Asn1.Asn1EncodedData(encoded);
                                items.Add(encodedData);
                            }
                            break;
                        }
                }
                start = position;
            }
        }

        /// <summary>
        /// Converts a DirectoryList tree built by BatchBuildMenu into typed Asn1Objects, appending
        /// to items. Each sequence, set or context sequence is passed back in as the target list
        /// for its children.
        /// </summary>
        internal static void DisposeAssistant(System.Collections.Generic.List<DirectoryList> nodes, System.Collections.Generic.IList<MivaFen.DigitalSignatures.Asn1.Asn1Object> items)
        {
            for (int i = 0; i < nodes.Count; i++)
            {
                int rawTag = nodes[i].QuoteDisk;
                bool constructed = (rawTag & 32) != 0;
                // Only the five tag-number bits are kept; the class bits 0xC0 are tested
                // separately below.
                MivaFen.DigitalSignatures.Asn1.Asn1Tag tag = (MivaFen.DigitalSignatures.Asn1.Asn1Tag)(rawTag & 31);
                if (constructed)
                {
                    switch (tag)
                    {
                        case MivaFen.DigitalSignatures.Asn1.Asn1Tag.Sequence:
                            {
                                MivaFen.DigitalSignatures.Asn1.Asn1Sequence sequence = new MivaFen.DigitalSignatures.Asn1.Asn1Sequence();
                                items.Add(sequence);
                                DisposeAssistant(nodes[i].UncheckPartition, sequence);
                                break;
                            }
                        case MivaFen.DigitalSignatures.Asn1.Asn1Tag.Set:
                            {
                                MivaFen.DigitalSignatures.Asn1.Asn1Set set = new MivaFen.DigitalSignatures.Asn1.Asn1Set();
                                items.Add(set);
                                DisposeAssistant(nodes[i].UncheckPartition, set);
                                break;
                            }
                        default:
                            {
                                // Every constructed tag that is not Sequence or Set lands here,
                                // whatever its class, and the raw tag value is passed unchanged.
                                MivaFen.DigitalSignatures.Asn1.Asn1ContextSpecificSequence contextSequence = new MivaFen.DigitalSignatures.Asn1.Asn1ContextSpecificSequence(rawTag, false);
                                items.Add(contextSequence);
                                DisposeAssistant(nodes[i].UncheckPartition, contextSequence);
                                break;
                            }
                    }
                }
                else
                {
                    // This if governs only the switch. Universal-class primitives with a known tag
                    // are built as typed objects, while every other primitive, including any
                    // non-universal class, falls through to the raw-data case below.
                    if ((rawTag & 192) == 0)
                    switch (tag)
                    {
                        case MivaFen.DigitalSignatures.Asn1.Asn1Tag.Null:
                            {
                                MivaFen.DigitalSignatures.Asn1.Asn1Null nullObject = new MivaFen.DigitalSignatures.Asn1.Asn1Null();
                                items.Add(nullObject);
                                // continue skips the raw-data fallback after the switch; each
                                // handled case must end this way or it would add a second item.
                                continue;
                            }
                        case MivaFen.DigitalSignatures.Asn1.Asn1Tag.ObjectIdentifier:
                            {
                                MivaFen.DigitalSignatures.Asn1.Asn1ObjectIdentifier identifier = new MivaFen.DigitalSignatures.Asn1.Asn1ObjectIdentifier(nodes[i].DeleteView);
                                items.Add(identifier);
                                continue;
                            }
                        case MivaFen.DigitalSignatures.Asn1.Asn1Tag.Integer:
                            {
                                MivaFen.DigitalSignatures.Asn1.Asn1Integer integer = new MivaFen.DigitalSignatures.Asn1.Asn1Integer(nodes[i].DeleteView);
                                items.Add(integer);
                                continue;
                            }
                        case MivaFen.DigitalSignatures.Asn1.Asn1Tag.Utf8String:
                            {
                                MivaFen.DigitalSignatures.Asn1.Asn1Utf8String utf8String = new MivaFen.DigitalSignatures.Asn1.Asn1Utf8String(nodes[i].DeleteView);
                                items.Add(utf8String);
                                continue;
                            }
                        case MivaFen.DigitalSignatures.Asn1.Asn1Tag.IA5String:
                            {
                                DatabaseFactory ia5String = new DatabaseFactory(nodes[i].DeleteView);
                                items.Add(ia5String);
                                continue;
                            }
                        case MivaFen.DigitalSignatures.Asn1.Asn1Tag.PrintableString:
                            {
                                MivaFen.DigitalSignatures.Asn1.Asn1PrintableString printableString = new MivaFen.DigitalSignatures.Asn1.Asn1PrintableString(nodes[i].DeleteView);
                                items.Add(printableString);
                                continue;
                            }
                        case MivaFen.DigitalSignatures.Asn1.Asn1Tag.Boolean:
                            {
                                // Uses the node's content bytes, so only the first content byte
                                // decides the value.
                                DeviceFactory boolean = new DeviceFactory(nodes[i].DeleteView);
                                items.Add(boolean);
                                continue;
                            }
                        case MivaFen.DigitalSignatures.Asn1.Asn1Tag.UtcTime:
                            {
                                MivaFen.DigitalSignatures.Asn1.Asn1UtcTime utcTime = new MivaFen.DigitalSignatures.Asn1.Asn1UtcTime(nodes[i].DeleteView);
                                items.Add(utcTime);
                                continue;
                            }
                        case MivaFen.DigitalSignatures.Asn1.Asn1Tag.OctetString:
                            {
                                MivaFen.DigitalSignatures.Asn1.Asn1OctetString octetString = new MivaFen.DigitalSignatures.Asn1.Asn1OctetString(nodes[i].DeleteView);
                                items.Add(octetString);
                                continue;
                            }
                        case MivaFen.DigitalSignatures.Asn1.Asn1Tag.BitString:
                            {
                                MivaFen.DigitalSignatures.Asn1.Asn1BitString bitString = new MivaFen.DigitalSignatures.Asn1.Asn1BitString(nodes[i].DeleteView);
                                items.Add(bitString);
                                continue;
                            }
                    }
                    // Fallback that keeps the node's stored encoding as opaque data.
                    MivaFen.DigitalSignatures.Asn1.Asn1EncodedData encodedData = new MivaFen.DigitalSignatures.Asn1.Asn1EncodedData(nodes[i].ShowDisk);
                    items.Add(encodedData);
                }
            }
        }

        /// <summary>
        /// Reads the identifier octets at offset and returns the tag number for low-tag form. Class
        /// bits are dropped, e.g. 0x30 gives 16 with constructed true, and 0xA0 gives 0.
        /// contentOffset receives the index just past the identifier, where the length octets
        /// begin.
        /// </summary>
        internal static MivaFen.DigitalSignatures.Asn1.Asn1Tag ToggleServer(byte[] data, int offset, int count, out int contentOffset, out bool constructed)
        {
            MivaFen.DigitalSignatures.Asn1.Asn1Tag tag = MivaFen.DigitalSignatures.Asn1.Asn1Tag.EndOfContent;
            int start = offset;
            constructed = (data[offset] & 32) != 0;
            // High-tag form is never decoded into a number: the continuation bytes are skipped
            // within count, and LongFormTag is returned only if the last byte lies inside that
            // span.
            if ((data[offset] & 31) == 31)
            {
                do
                {
                    offset++;
                } while (offset < start + count && (data[offset] & 128) != 0);
                // If the span ends before the last identifier byte, the tag stays EndOfContent and
                // contentOffset ends up at start + count + 1.
                if (offset < start + count)
                {
                    tag = MivaFen.DigitalSignatures.Asn1.Asn1Tag.LongFormTag;
                }
            }
            else
            {
                tag = (MivaFen.DigitalSignatures.Asn1.Asn1Tag)(data[offset] & 31);
            }
            contentOffset = ++offset;
            return tag;
        }

        /// <summary>
        /// Decodes the length octets at offset and sets contentOffset to the first content byte.
        /// For example, 0x05 gives 5 with contentOffset offset + 1, and 0x81 0xC8 gives 200 with
        /// contentOffset offset + 2.
        /// </summary>
        internal static uint QuoteDisk(byte[] data, int offset, int count, out int contentOffset)
        {
            bool longForm = (data[offset] & 128) != 0;
            int size = data[offset] & 127;
            contentOffset = offset;
            uint length = 0;
            if (longForm)
            {
                // More than four length bytes would not fit in a uint, so they are rejected before
                // the loop.
                if (size > 4)
                {
                    throw new ArgumentOutOfRangeException(PaneInfo.ReplaceView(142048));
                }
                // All the length bytes must lie within count bytes of offset.
                if (size >= count)
                {
                    throw new ArgumentOutOfRangeException(PaneInfo.ReplaceView(142099));
                }
                for (int i = 1; i <= size; i++)
                {
                    length = (length << 8) | data[offset + i];
                }
                contentOffset += size;
            }
            else
            {
                // In short form the low seven bits are the length. A lone 0x80 is long form with
                // zero following bytes, so it gives length 0 and contentOffset offset + 1.
                length = (uint)(size);
            }

            contentOffset++;
            return length;
        }
    }
}
