/*
 * Wraps an EmulatorHelper stream in a byte buffer that works in one direction, chosen at
 * construction, with forReading picking the read or write behaviour. Reads refill _buffer from the
 * stream and hand out slices of it. Writes collect bytes in _buffer and flush them with
 * userDataID. Skip and seek go through the _skip and _seek delegates, so callers never branch on
 * direction. _position tracks the logical offset, including bytes still held in the buffer. Stream
 * failures are sent to the caller's reporter and recorded in _flags. Static helpers copy numbers
 * into and out of byte arrays, several of them reversing byte order.
 */
using System;
#pragma warning disable 1591

namespace MivaFen.Inspector
{
    internal class ResourceEditorAspectDesigner : IDisposable
    {
        private delegate bool SeekHandler(long offset, ProcessContextAspectDesigner reporter);
        /// <summary>
        /// Equals uint.MaxValue.
        /// </summary>
        private const uint InvalidValue = 4294967295u;
        private const uint FlagBit0 = 1u;
        private const uint FlagBit1 = 2u;
        private const uint FlagBit2 = 4u;
        private const uint FlagBit3 = 8u;
        /// <summary>
        /// The underlying stream; every real read, write, skip, seek and close goes through it.
        /// </summary>
        private EmulatorHelper _stream;
        private ulong _length;
        /// <summary>
        /// Holds _bufferCount live bytes starting at _bufferPosition. In write mode,
        /// _bufferPosition is where the next byte is appended.
        /// </summary>
        private byte[] _buffer;
        private long _bufferPosition;
        private uint _bufferCount;
        /// <summary>
        /// Logical offset seen by callers; reads, writes and skips advance it even when only the
        /// buffer changed.
        /// </summary>
        private long _position;
        private uint _bufferSize;
        private uint _flags;
        /// <summary>
        /// Bound once in the constructor to the read or write variant, so handler and GenerateForm
        /// dispatch without testing the mode again.
        /// </summary>
        private SkipHandler _skip;
        private SeekHandler _seek;
        private delegate long SkipHandler(long count, ProcessContextAspectDesigner reporter);
        public ResourceEditorAspectDesigner(EmulatorHelper stream, uint bufferSize, bool forReading) {
            _stream = stream;
            // These starting values are provisional: _length is replaced at the end of the
            // constructor and _flags gains a mode bit below.
            _length = (ulong)PaneScopeAspectDesigner.HideSolution(2693766);
            _bufferCount = (uint)PaneScopeAspectDesigner.HideSolution(2693770);
            _position = PaneScopeAspectDesigner.HideSolution(2693774);
            _flags = (uint)PaneScopeAspectDesigner.HideSolution(2693778);
            _bufferSize = bufferSize;
            // The buffer is allocated once at the requested size; bufferSize also caps how much
            // each refill in previousContainer asks the stream for.
            _buffer = new byte[(int)bufferSize];
            _bufferPosition = PaneScopeAspectDesigner.HideSolution(2693782);
            if (forReading) {
                _flags |= (uint)PaneScopeAspectDesigner.HideSolution(2693786);
                _skip = SkipForRead;
                _seek = SeekForRead;
            } else {
                _flags |= (uint)PaneScopeAspectDesigner.HideSolution(2693790);
                _skip = SkipForWrite;
                _seek = SeekForWrite;
            }
            // Total length is taken from the stream after the mode is set; lastColor and
            // SkipForRead measure against it.
            _length = stream.SplitBookmark();
        }
        /// <summary>
        /// Disposing closes only the stream; buffered write data is not flushed here, so callers
        /// must flush with userDataID first.
        /// </summary>
        public void Dispose() => _stream.ReduceAspect();
        /// <summary>
        /// Factory that opens a StoreSiteAspectDesigner on path in the same direction and passes it
        /// as the stream, with a fixed buffer size.
        /// </summary>
        public static ResourceEditorAspectDesigner firstContainer(string path, bool forReading) => new ResourceEditorAspectDesigner(new StoreSiteAspectDesigner(path, forReading), (uint)PaneScopeAspectDesigner.HideSolution(2693310), forReading);
        internal static void activeAddress(byte[] data, int offset, uint value, uint size) {
            // BitConverter output follows machine byte order; the loop below copies it so that buf
            // is read from its end backwards while data fills forwards.
            byte[] buf = BitConverter.GetBytes(value);
            // ix starts size minus a step and falls while offset rises, so the low-order end of
            // buf is written last; size controls how many bytes are written.
            for (uint num = (uint)PaneScopeAspectDesigner.HideSolution(2693314), ix = size - (uint)PaneScopeAspectDesigner.HideSolution(2693318); num < size; num += (uint)PaneScopeAspectDesigner.HideSolution(2693330)) {
                data[offset] = buf[ix];
                offset += PaneScopeAspectDesigner.HideSolution(2693322);
                ix -= (uint)PaneScopeAspectDesigner.HideSolution(2693326);
            }
        }
        internal static void userDataDisposed(byte[] data, int offset, out uint value, uint size) {
            // New arrays start zeroed, so any entries of buf the loop does not reach stay zero and
            // add nothing to the uint built below.
            byte[] buf = new byte[PaneScopeAspectDesigner.HideSolution(2693334)];
            // Mirror of activeAddress: data is read forwards while buf is filled from index size
            // minus a step downwards, reversing byte order before conversion.
            for (uint num = (uint)PaneScopeAspectDesigner.HideSolution(2693338), ix = size - (uint)PaneScopeAspectDesigner.HideSolution(2693342); num < size; num += (uint)PaneScopeAspectDesigner.HideSolution(2693354)) {
                buf[ix] = data[offset];
                ix -= (uint)PaneScopeAspectDesigner.HideSolution(2693346);
                offset += PaneScopeAspectDesigner.HideSolution(2693350);
            }
            value = BitConverter.ToUInt32(buf, PaneScopeAspectDesigner.HideSolution(2693358));
        }
        internal static uint currentNode(byte[] data, int offset) {
            // Fixed-width uint read through the reversing helper.
            userDataDisposed(data, offset, out uint result, (uint)PaneScopeAspectDesigner.HideSolution(2693362));
            return result;
        }
        internal static ushort addressSet(byte[] data, int offset) {
            // Same reversing read with a different width; the cast to ushort keeps only the low 16
            // bits of the result.
            userDataDisposed(data, offset, out uint result, (uint)PaneScopeAspectDesigner.HideSolution(2693366));
            return (ushort)result;
        }
        internal static void queryHeader(byte[] data, int offset, double value) {
            byte[] array = BitConverter.GetBytes(value);
            // Copies the double's bytes in BitConverter order, with index and offset both rising,
            // so unlike the readers this writer does not reverse.
            for (uint num = (uint)PaneScopeAspectDesigner.HideSolution(2693370); num < (uint)PaneScopeAspectDesigner.HideSolution(2693382); num += (uint)PaneScopeAspectDesigner.HideSolution(2693378)) {
                data[offset] = array[num];
                offset += PaneScopeAspectDesigner.HideSolution(2693374);
            }
        }
        internal static void addressMap(byte[] data, int offset, out double value) {
            byte[] array = new byte[PaneScopeAspectDesigner.HideSolution(2693386)];
            for (int num = array.Length - PaneScopeAspectDesigner.HideSolution(2693390); num >= PaneScopeAspectDesigner.HideSolution(2693402); num -= PaneScopeAspectDesigner.HideSolution(2693398)) {
                array[num] = data[offset];
                offset += PaneScopeAspectDesigner.HideSolution(2693394);
            }
            value = BitConverter.ToDouble(array, PaneScopeAspectDesigner.HideSolution(2693406));
        }
        internal static void timer(byte[] data, int offset, out float value) {
            byte[] array = new byte[PaneScopeAspectDesigner.HideSolution(2693410)];
            // Same reversed fill as addressMap, sized for a float.
            for (int num = array.Length - PaneScopeAspectDesigner.HideSolution(2693414); num >= PaneScopeAspectDesigner.HideSolution(2693426); num -= PaneScopeAspectDesigner.HideSolution(2693422)) {
                array[num] = data[offset];
                offset += PaneScopeAspectDesigner.HideSolution(2693418);
            }
            value = BitConverter.ToSingle(array, PaneScopeAspectDesigner.HideSolution(2693430));
        }
        internal static void managerInstance(byte[] data, int offset, float value) {
            byte[] array = BitConverter.GetBytes(value);
            // Writes the float's bytes in BitConverter order, without reversal.
            for (uint num = (uint)PaneScopeAspectDesigner.HideSolution(2693434); num < (uint)PaneScopeAspectDesigner.HideSolution(2693446); num += (uint)PaneScopeAspectDesigner.HideSolution(2693442)) {
                data[offset] = array[num];
                offset += PaneScopeAspectDesigner.HideSolution(2693438);
            }
        }
        /// <summary>
        /// Reads up to count bytes into destination and returns how many were delivered. It serves
        /// from the buffer first, refills the buffer for small requests and reads straight into
        /// destination for requests of at least _bufferSize.
        /// </summary>
        internal uint previousContainer(byte[] destination, int offset, uint count, ProcessContextAspectDesigner reporter) {
            uint num = (uint)PaneScopeAspectDesigner.HideSolution(2693450);
            // Fast path: the buffer already holds enough. Example: 100 buffered, 40 asked; 40 are
            // copied and 60 stay for the next call.
            if (_bufferCount >= count) {
                System.Buffer.BlockCopy(_buffer, (int)_bufferPosition, destination, offset, (int)count);
                _bufferPosition += (long)count;
                _bufferCount -= count;
                num += count;
                _position += (long)count;
                return num;
            }
            // With this flag bit set, no further stream reads are tried; only what is left in the
            // buffer is handed out.
            if (((int)_flags & PaneScopeAspectDesigner.HideSolution(2693454)) != 0) {
                num += _bufferCount;
                System.Buffer.BlockCopy(_buffer, (int)_bufferPosition, destination, offset, (int)_bufferCount);
                _bufferPosition += _bufferCount;
                _position += _bufferCount;
                _bufferCount = (uint)PaneScopeAspectDesigner.HideSolution(2693458);
                if (num == 0)
                    return (uint)PaneScopeAspectDesigner.HideSolution(2693462);
                return num;
            }
            // Drains the partial buffer into destination first, so the bytes come out in stream
            // order before new data is fetched.
            if (_bufferCount != 0) {
                num += _bufferCount;
                System.Buffer.BlockCopy(_buffer, (int)_bufferPosition, destination, offset, (int)_bufferCount);
                _bufferPosition = PaneScopeAspectDesigner.HideSolution(2693466);
                offset += (int)_bufferCount;
                count -= _bufferCount;
                _position += (long)_bufferCount;
                _bufferCount = (uint)PaneScopeAspectDesigner.HideSolution(2693470);
            } else
                _bufferPosition = PaneScopeAspectDesigner.HideSolution(2693474);
            while (true) {
                // Small remainders go through a buffer refill so later small reads are served from
                // memory; larger ones skip the copy.
                if (count < _bufferSize) {
                    _bufferCount = _stream.firstContainer(_buffer, PaneScopeAspectDesigner.HideSolution(2693478), _bufferSize);
                    // A refill result equal to this value stops the read: the reporter is told,
                    // the condition is kept in _flags and whatever was already copied is returned.
                    if ((int)_bufferCount == PaneScopeAspectDesigner.HideSolution(2693482)) {
                        bool flag = reporter.activeAddress(ImageOptionsAspectDesigner.BuildDomain(713630), new object[PaneScopeAspectDesigner.HideSolution(2693486)]);
                        _bufferCount = (uint)PaneScopeAspectDesigner.HideSolution(2693490);
                        _flags |= (uint)PaneScopeAspectDesigner.HideSolution(2693494);
                        if (num == 0)
                            return (uint)PaneScopeAspectDesigner.HideSolution(2693498);
                        return num;
                    }
                    // The refill was shorter than the request, so it is copied whole and the loop
                    // asks the stream again for the rest.
                    if (_bufferCount < count) {
                        num += _bufferCount;
                        System.Buffer.BlockCopy(_buffer, (int)_bufferPosition, destination, offset, (int)_bufferCount);
                        _bufferPosition = PaneScopeAspectDesigner.HideSolution(2693502);
                        offset += (int)_bufferCount;
                        count -= _bufferCount;
                        _position += _bufferCount;
                        _bufferCount = (uint)PaneScopeAspectDesigner.HideSolution(2693506);
                        continue;
                    }
                    // The refill covers the request; the surplus stays buffered for the next call.
                    num += count;
                    System.Buffer.BlockCopy(_buffer, (int)_bufferPosition, destination, offset, (int)count);
                    _bufferPosition += (long)count;
                    _bufferCount -= count;
                    _position += (long)count;
                    return num;
                }
                // _bufferCount briefly holds the number of bytes read straight into destination,
                // not buffered bytes; the buffer is cleared again after the loop.
                _bufferCount = _stream.firstContainer(destination, offset, count);
                if ((int)_bufferCount == PaneScopeAspectDesigner.HideSolution(2693510)) {
                    bool flag2 = reporter.activeAddress(ImageOptionsAspectDesigner.BuildDomain(713630), new object[PaneScopeAspectDesigner.HideSolution(2693514)]);
                    _bufferCount = (uint)PaneScopeAspectDesigner.HideSolution(2693518);
                    _flags |= (uint)PaneScopeAspectDesigner.HideSolution(2693522);
                    if (num == 0)
                        return (uint)PaneScopeAspectDesigner.HideSolution(2693526);
                    return num;
                }
                // Exits once a direct read covered the remaining request; shorter direct reads
                // advance offset and loop.
                if (_bufferCount >= count)
                    break;
                num += _bufferCount;
                _bufferPosition = PaneScopeAspectDesigner.HideSolution(2693530);
                offset += (int)_bufferCount;
                count -= _bufferCount;
                _position += _bufferCount;
                _bufferCount = (uint)PaneScopeAspectDesigner.HideSolution(2693534);
            }
            // Counts the final direct read, then marks the buffer empty since destination, not
            // _buffer, received the data.
            num += _bufferCount;
            _position += _bufferCount;
            _bufferPosition = PaneScopeAspectDesigner.HideSolution(2693538);
            _bufferCount = (uint)PaneScopeAspectDesigner.HideSolution(2693542);
            return num;
        }
        /// <summary>
        /// Appends count bytes from source. Whenever the buffer fills, it flushes with userDataID
        /// and continues, and returns the accepted count.
        /// </summary>
        internal uint generatorCache(byte[] source, int offset, uint count, ProcessContextAspectDesigner reporter) {
            uint num = (uint)PaneScopeAspectDesigner.HideSolution(2693546);
            uint num2 = (uint)PaneScopeAspectDesigner.HideSolution(2693550);
            // A flag bit set earlier makes every write return at once.
            if (((int)_flags & PaneScopeAspectDesigner.HideSolution(2693554)) != 0)
                return (uint)PaneScopeAspectDesigner.HideSolution(2693558);
            bool flag;
            do {
                // Free space left in the buffer. Example: size 4096 with 4000 used leaves 96, so a
                // 200-byte write copies 96, flushes and copies the other 104.
                num = _bufferSize - _bufferCount;
                if (num >= count) {
                    System.Buffer.BlockCopy(source, offset, _buffer, (int)_bufferPosition, (int)count);
                    _bufferPosition += (long)count;
                    _bufferCount += count;
                    num2 += count;
                    _position += (long)count;
                    return num2;
                }
                // Tops up the buffer before flushing, so each flush writes a full buffer.
                if (num != 0) {
                    num2 += num;
                    System.Buffer.BlockCopy(source, offset, _buffer, (int)_bufferPosition, (int)num);
                    _bufferPosition = PaneScopeAspectDesigner.HideSolution(2693562);
                    offset += (int)num;
                    count -= num;
                    _bufferCount += num;
                    _position += (long)num;
                }
                // The loop repeats only while flushes succeed; a failed flush ends it with the
                // value below, even though bytes copied before it already advanced _position.
                flag = userDataID(reporter);
            } while (flag);
            return (uint)PaneScopeAspectDesigner.HideSolution(2693566);
        }
        /// <summary>
        /// Flushes buffered write data to the stream and returns whether it all went out. It loops
        /// because a stream write may accept fewer bytes than offered.
        /// </summary>
        internal bool userDataID(ProcessContextAspectDesigner reporter) {
            uint num = (uint)PaneScopeAspectDesigner.HideSolution(2693570);
            _bufferPosition = PaneScopeAspectDesigner.HideSolution(2693574);
            while (_bufferCount != 0) {
                num = _stream.activeAddress(_buffer, _bufferPosition, _bufferCount);
                // A write result equal to this value counts as failure: the flag is set, the
                // reporter is told and the rest of the buffer stays unsent.
                if ((int)num == PaneScopeAspectDesigner.HideSolution(2693578)) {
                    _flags |= (uint)PaneScopeAspectDesigner.HideSolution(2693582);
                    bool flag = reporter.activeAddress(ImageOptionsAspectDesigner.BuildDomain(713681), new object[PaneScopeAspectDesigner.HideSolution(2693586)]);
                    return PaneScopeAspectDesigner.HideSolution(2693590) != 0;
                }
                // Moves past the bytes the stream accepted, so the next call sends only the
                // remainder.
                _bufferPosition += num;
                _bufferCount -= num;
            }
            // After a full drain, appending starts again from the buffer's reset position.
            _bufferPosition = PaneScopeAspectDesigner.HideSolution(2693594);
            return PaneScopeAspectDesigner.HideSolution(2693598) != 0;
        }
        /// <summary>
        /// Skips count bytes using the skip routine chosen for this direction.
        /// </summary>
        internal long handler(long count, ProcessContextAspectDesigner reporter) => _skip(count, reporter);
        internal long lockAvailable() => _position;
        /// <summary>
        /// Bytes left before the recorded length. Example: length 1000 at position 250 gives 750; a
        /// zero length takes the fixed return instead.
        /// </summary>
        internal long lastColor() {
            if (_length == 0)
                return PaneScopeAspectDesigner.HideSolution(2693602);
            return (long)_length - _position;
        }
        internal bool GenerateForm(long offset, ProcessContextAspectDesigner reporter) => _seek(offset, reporter);
        internal bool QuoteReference() => _stream.Join();
        /// <summary>
        /// Buffered data must be flushed first, or it would land after the skipped gap. A failed
        /// flush marks _flags and ends the skip.
        /// </summary>
        private long SkipForWrite(long count, ProcessContextAspectDesigner reporter) {
            long num = PaneScopeAspectDesigner.HideSolution(2693606);
            long num2 = PaneScopeAspectDesigner.HideSolution(2693610);
            if (((int)_flags & PaneScopeAspectDesigner.HideSolution(2693614)) != 0)
                return (uint)PaneScopeAspectDesigner.HideSolution(2693618);
            if (!userDataID(reporter)) {
                _flags |= (uint)PaneScopeAspectDesigner.HideSolution(2693622);
                _bufferCount = (uint)PaneScopeAspectDesigner.HideSolution(2693626);
                return (uint)PaneScopeAspectDesigner.HideSolution(2693630);
            }

            // The stream may skip less than asked, so the loop keeps calling OrderPackage until
            // count is used up.
            while (count > PaneScopeAspectDesigner.HideSolution(2693650)) {
                num = _stream.OrderPackage(count);
                // On a failed skip, _position still advances by what was skipped before it,
                // keeping the logical offset consistent.
                if (num == (long)(ulong)(uint)PaneScopeAspectDesigner.HideSolution(2693634)) {
                    bool flag = reporter.activeAddress(ImageOptionsAspectDesigner.BuildDomain(713732), new object[PaneScopeAspectDesigner.HideSolution(2693638)]);
                    _flags |= (uint)PaneScopeAspectDesigner.HideSolution(2693642);
                    _position += num2;
                    if (num2 == 0L)
                        return (uint)PaneScopeAspectDesigner.HideSolution(2693646);
                    return num2;
                }
                count -= num;
                num2 += num;
            }
            _position += num2;
            return num2;
        }
        /// <summary>
        /// Skips forward in read mode by using buffered bytes first, then asking the stream to
        /// skip, without reading past _length.
        /// </summary>
        private long SkipForRead(long count, ProcessContextAspectDesigner reporter) {
            long num = PaneScopeAspectDesigner.HideSolution(2693654);
            long num2 = PaneScopeAspectDesigner.HideSolution(2693658);
            // Skip fits in the buffer: only the buffer window moves, and the stream is not
            // touched.
            if (_bufferCount >= (uint)count) {
                _bufferPosition += count;
                _bufferCount -= (uint)count;
                num += count;
                _position += num;
                return num;
            }
            // With this flag bit set, only the buffered bytes are skipped and the rest of the
            // request is dropped.
            if (((int)_flags & PaneScopeAspectDesigner.HideSolution(2693662)) != 0) {
                num += _bufferCount;
                _bufferPosition += _bufferCount;
                _bufferCount = (uint)PaneScopeAspectDesigner.HideSolution(2693666);
                _position += num;
                if (num == 0)
                    return (uint)PaneScopeAspectDesigner.HideSolution(2693670);
                return num;
            }
            // Discards the whole buffer and counts it toward the skip; _position is updated from
            // num later.
            if (_bufferCount != 0) {
                num += _bufferCount;
                _bufferPosition = PaneScopeAspectDesigner.HideSolution(2693674);
                count -= _bufferCount;
                _bufferCount = (uint)PaneScopeAspectDesigner.HideSolution(2693678);
            }
            while (count > PaneScopeAspectDesigner.HideSolution(2693710)) {
                // Stops at end of data: with nothing buffered at position 900, skipping 200
                // against a length of 1000 reports, seeks to 1000 and returns 100.
                if ((ulong)(_position + num + count) > _length) {
                    bool flag = reporter.activeAddress(ImageOptionsAspectDesigner.BuildDomain(713630), new object[PaneScopeAspectDesigner.HideSolution(2693682)]);
                    _position += num;
                    num = (long)_length - _position;
                    bool flag2 = SeekForRead((long)_length, reporter);
                    _flags |= (uint)PaneScopeAspectDesigner.HideSolution(2693686);
                    if (num == 0L)
                        return (uint)PaneScopeAspectDesigner.HideSolution(2693690);
                    return num;
                }
                // OrderPackage may skip less than requested; each pass subtracts what it did skip.
                num2 = _stream.OrderPackage(count);
                if (num2 == (long)(ulong)(uint)PaneScopeAspectDesigner.HideSolution(2693694)) {
                    bool flag3 = reporter.activeAddress(ImageOptionsAspectDesigner.BuildDomain(713630), new object[PaneScopeAspectDesigner.HideSolution(2693698)]);
                    _flags |= (uint)PaneScopeAspectDesigner.HideSolution(2693702);
                    _position += num;
                    if (num == 0L)
                        return (uint)PaneScopeAspectDesigner.HideSolution(2693706);
                    return num;
                }
                count -= num2;
                num += num2;
            }
            _position += num;
            return num;
        }
        /// <summary>
        /// Any buffered read-ahead no longer matches the new offset, so it is dropped before the
        /// stream moves.
        /// </summary>
        private bool SeekForRead(long offset, ProcessContextAspectDesigner reporter) {
            _bufferPosition = PaneScopeAspectDesigner.HideSolution(2693714);
            _bufferCount = (uint)PaneScopeAspectDesigner.HideSolution(2693718);
            if (!_stream.Publish(offset)) {
                _flags |= (uint)PaneScopeAspectDesigner.HideSolution(2693722);
                return PaneScopeAspectDesigner.HideSolution(2693726) != 0;
            }
            // A successful seek masks bits out of _flags, clearing the conditions that make later
            // reads stop early.
            _flags &= (uint)PaneScopeAspectDesigner.HideSolution(2693730);
            _position = offset;
            return PaneScopeAspectDesigner.HideSolution(2693734) != 0;
        }
        /// <summary>
        /// Flushes before moving, so pending bytes are written at the old offset; a failed flush
        /// leaves the stream where it was.
        /// </summary>
        private bool SeekForWrite(long offset, ProcessContextAspectDesigner reporter) {
            if (!userDataID(reporter)) {
                _flags |= (uint)PaneScopeAspectDesigner.HideSolution(2693738);
                return PaneScopeAspectDesigner.HideSolution(2693742) != 0;
            }
            _bufferPosition = PaneScopeAspectDesigner.HideSolution(2693746);
            _bufferCount = (uint)PaneScopeAspectDesigner.HideSolution(2693750);
            if (!_stream.Publish(offset)) {
                _flags |= (uint)PaneScopeAspectDesigner.HideSolution(2693754);
                return PaneScopeAspectDesigner.HideSolution(2693758) != 0;
            }
            // Unlike SeekForRead, no bits are cleared from _flags, so a write failure recorded
            // earlier stays in force.
            _position = offset;
            return PaneScopeAspectDesigner.HideSolution(2693762) != 0;
        }
    }
}
