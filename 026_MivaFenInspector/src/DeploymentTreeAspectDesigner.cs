/*
 * Reads and writes a sequence of bits held in a MemoryStream, most significant bit of each byte
 * first. The position is split between the stream's byte position and bitOffset, the bit index
 * inside that byte, and ar_ combines them into one absolute bit index. Reads (ReadBitsCore,
 * ToggleResource) and writes (WriteBit) leave the stream on the byte that holds the next bit,
 * stepping back one byte whenever a byte is only partly consumed, so the seek helpers and ar_ stay
 * consistent. bitLength tracks the logical length separately from the stream's byte capacity, and
 * each instance owns its stream until Dispose.
 */
using System;
using System.IO;

namespace MivaFen.Inspector {
    internal class DeploymentTreeAspectDesigner : IDisposable
    {
        /// <summary>
        /// Set by Dispose so that a second call returns at once.
        /// </summary>
        private bool disposed;
        private MemoryStream stream;
        /// <summary>
        /// Bit index inside the current byte, where 0 is the most significant bit; reads keep it
        /// reduced modulo 8, and SeekToBit sets it from position % 8.
        /// </summary>
        private int bitOffset;
        /// <summary>
        /// Logical length in bits: the full capacity for wrapped data, otherwise the largest
        /// position WriteBit has reached. aq_, End seeks, currentNode, addressSet, ToString and
        /// ToggleResource use it, while SplitBookmark and SeekBits check against the byte capacity
        /// instead.
        /// </summary>
        private int bitLength;
        public DeploymentTreeAspectDesigner()
        {
            // Starts as an empty, growable stream with bitLength 0; WriteBit appends bytes as bits
            // are written.
            stream = new MemoryStream();
        }

        public DeploymentTreeAspectDesigner(byte[] buffer) : this(buffer, 0, buffer.Length)
        {
        }

        public DeploymentTreeAspectDesigner(byte[] buffer, int offset, int count)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(96512));
            }

            // MemoryStream wraps the caller's array slice without copying and cannot grow, so
            // writes change the caller's buffer and cannot extend past count bytes.
            stream = new MemoryStream(buffer, offset, count);
            // Every bit of the slice counts as data, so a count of 3 gives a length of 24 bits.
            bitLength = CapacityInBits();
        }

        public DeploymentTreeAspectDesigner(MemoryStream source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(263));
            }

            // ToArray copies all of source's contents whatever its Position, so writes here do not
            // reach source; the copy is also a fixed-size stream.
            stream = new MemoryStream(source.ToArray());
            bitLength = CapacityInBits();
        }

        public long aq_
        {
            get
            {
                return bitLength;
            }
        }

        public long ar_
        {
            // Absolute bit position, so byte position 2 with bitOffset 5 reads as 21.
            get { return (int)stream.Position * 8 + bitOffset; }
            // Setter goes through SeekToBit, which rejects only negative values.
            set { queryHeader(value, SeekOrigin.Begin); }
        }

        private const int BitsPerByte = 1 << 3;
        private const int BitsPerInt = 32;

        /// <summary>
        /// Builds a new bit sequence from a FormConverterAspectDesigner value; every constant it
        /// tests, shifts or counts by comes from PaneScopeAspectDesigner.HideSolution.
        /// </summary>
        public static DeploymentTreeAspectDesigner firstContainer(FormConverterAspectDesigner value)
        {
            DeploymentTreeAspectDesigner result = null;
            // result is set to null before each return, so the finally block disposes the instance
            // only when an exception escapes mid-build; the caller owns the returned object.
            try
            {
                result = new DeploymentTreeAspectDesigner();
                // Works on a copy so the counting loop can keep replacing it while value stays
                // intact for the bit loop below.
                var remaining = new FormConverterAspectDesigner(value);
                // When this test on the copy succeeds, a fixed pattern is written through
                // userDataDisposed and returned without counting.
                if (FormConverterAspectDesigner.IncreaseDatabase(remaining, FormConverterAspectDesigner.Publish(PaneScopeAspectDesigner.HideSolution(2961819))))
                {
                    result.userDataDisposed(PaneScopeAspectDesigner.HideSolution(2961823), PaneScopeAspectDesigner.HideSolution(2961827));
                    var zeroBits = result;
                    result = null;
                    return zeroBits;
                }

                int bitCount = 0;
                // bitCount grows on each round while the copy passes the DeployProject test, and
                // the copy is replaced by EnablePage's result each time.
                while (FormConverterAspectDesigner.DeployProject(remaining, FormConverterAspectDesigner.Publish(PaneScopeAspectDesigner.HideSolution(2961843))))
                {
                    remaining = FormConverterAspectDesigner.EnablePage(remaining, FormConverterAspectDesigner.Publish(PaneScopeAspectDesigner.HideSolution(2961835)));
                    bitCount += PaneScopeAspectDesigner.HideSolution(2961839);
                }
                // A zero count returns the instance with no bits written.
                if (bitCount == 0)
                {
                    var noBits = result;
                    result = null;
                    return noBits;
                }

                for (int index = 0; index < bitCount; index += PaneScopeAspectDesigner.HideSolution(2961855))
                {
                    // Each bit comes from value through DetachControl with the loop index, then
                    // FormatPackage with an amount derived from bitCount, and EditStub's result is
                    // narrowed to a byte.
                    var bit = (byte)FormConverterAspectDesigner.FormatPackage(FormConverterAspectDesigner.DetachControl(value, index), bitCount - PaneScopeAspectDesigner.HideSolution(2961851)).EditStub();
                    // WriteBit returns true on every path, so the loop runs for the full bitCount.
                    if (!result.WriteBit(bit))
                    {
                        break;
                    }
                }
                var bits = result;
                result = null;
                return bits;
            }
            finally
            {
                if (result != null) result.Dispose();
            }
        }

        public void Dispose()
        {
            if (disposed) return;

            if (stream != null)
            {
                stream.Dispose();
                stream = null;

            }
            disposed = true;

            GC.SuppressFinalize(this);
        }

        public void activeAddress()
        {
            // Moves to the next byte boundary when mid-byte: bitOffset 3 advances 5 bits, and a
            // position already on a boundary stays put.
            if (bitOffset != 0)
                queryHeader(BitsPerByte - bitOffset, SeekOrigin.Current);

        }

        public virtual int SplitBookmark(int count)
        {
            // The bound is the stream's capacity, not bitLength. At position 20 of a 3-byte
            // stream, 4 bits are allowed (24 > 24 is false) but 5 throw.
            if (ar_ + count > CapacityInBits())
                throw new ArgumentOutOfRangeException(ImageOptionsAspectDesigner.BuildDomain(786748));
            return ReadBitsCore(count);
        }

        public int userDataDisposed(int value, int count)
        {
            // A zero count returns the HideSolution constant without writing.
            if (count == 0)
                return PaneScopeAspectDesigner.HideSolution(2961871);
            if (count > BitsPerInt)
                throw new ArgumentOutOfRangeException(ImageOptionsAspectDesigner.BuildDomain(786748));

            int written = 0;
            while (written < count)
            {
                // Shifts the wanted bit up to bit 31, then moves it down unsigned, so bits go out
                // most significant first: value 5 with count 3 yields 1, 0, 1.
                var bit = (byte)((uint)(value << (BitsPerInt - (count - written))) >> (BitsPerInt - 1));
                if (!WriteBit(bit))
                {
                    return written;
                }
                written += 1;
            }
            // A negative count skips the loop and is returned unchanged.
            return count;
        }

        public void currentNode(DeploymentTreeAspectDesigner other)
        {
            if (other == null)
            {
                throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(784509));
            }

            // Reads other from its start and leaves its position at its end; other.aq_, not its
            // capacity, bounds the copy.
            other.ar_ = 0;
            while (other.ar_ != other.aq_)
            {
                // Copies in chunks of at most 8 bits, so a 13-bit source goes as 8 then 5,
                // appended at this instance's current position.
                int count = Math.Min(BitsPerByte, (int)(other.aq_ - other.ar_));
                byte bits = (byte)other.SplitBookmark(count);
                userDataDisposed(bits, count);
            }
        }
        public void addressSet(Stream output)
        {
            if (output == null)
            {
                throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(263));
            }

            // Output is written from its beginning; this method does not set its length.
            output.Position = 0L;
            var savedPosition = ar_;
            ar_ = 0;
            // Rounds up to whole bytes: 13 bits gives 2 bytes, and the last one carries 3 extra
            // bits from the stream.
            var byteCount = (int)((aq_ + BitsPerByte - 1) / BitsPerByte);

            var buffer = new byte[1];
            for (int i = 0; i < byteCount; i++)
            {
                buffer[0] = (byte)SplitBookmark(BitsPerByte);
                output.Write(buffer, 0, 1);
            }
            // Restores the caller's bit position after the full pass.
            ar_ = savedPosition;
        }

        public void queryHeader(long offset, SeekOrigin origin)
        {
            // Begin and End go to SeekToBit, which checks only for negatives; Current goes through
            // SeekBits, which also checks capacity. Any other origin does not move.
            switch (origin)
            {
                case SeekOrigin.Begin:
                    SeekToBit((int)offset);
                    break;

                case SeekOrigin.Current:
                    SeekBits((int)offset);
                    break;

                case SeekOrigin.End:
                    // Relative to bitLength: offset -3 on a 16-bit sequence lands on bit 13.
                    SeekToBit((int)(aq_ + offset));
                    break;
            }
        }

        public override string ToString()
        {
            // Saves and later restores the position so printing does not disturb a read or write
            // in progress.
            long savedPosition = ar_;
            queryHeader(0, SeekOrigin.Begin);
            var text = new System.Text.StringBuilder();
            for (int i = 0; i < aq_; i += PaneScopeAspectDesigner.HideSolution(2961967))
                text.Append((byte)SplitBookmark(PaneScopeAspectDesigner.HideSolution(2961963)));
            queryHeader(savedPosition, SeekOrigin.Begin);
            return text.ToString();
        }

        public FormConverterAspectDesigner Join()
        {
            // Covers the whole sequence from bit 0; an empty sequence fails ToggleResource's start
            // check.
            return ToggleResource(0, (int)aq_);
        }

        public FormConverterAspectDesigner ToggleResource(int start, int count)
        {
            // Accepts only 0 <= start < aq_, then 0 < count <= aq_ and start + count <= aq_.
            if (start < 0 || start >= (int)aq_)
            {
                throw new ArgumentOutOfRangeException(ImageOptionsAspectDesigner.BuildDomain(786765));
            }

            if (count <= 0 || count > (int)aq_)
            {
                throw new ArgumentOutOfRangeException(ImageOptionsAspectDesigner.BuildDomain(786792));
            }

            if (count + start > (int)aq_)
            {
                throw new ArgumentOutOfRangeException(ImageOptionsAspectDesigner.BuildDomain(786792));
            }

            ar_ = start;
            int bitsRead = 0;
            var value = new FormConverterAspectDesigner();
            var buffer = new byte[1];
            // Reads bytes until the bits after the start offset cover count: start 3 with count 10
            // reads two bytes, because 16 - 3 = 13 >= 10.
            while (bitsRead == 0 || bitsRead - bitOffset < count)
            {
                stream.Read(buffer, 0, 1);
                if (bitsRead == 0)
                    buffer[0] &= (byte)(0xFF >> bitOffset);
                value = FormConverterAspectDesigner.DetachControl(value, 8);
                value = FormConverterAspectDesigner.ReduceAspect(value, FormConverterAspectDesigner.Publish(buffer[0]));
                bitsRead += 8;
            }
            // The new offset is the end position within its byte: (3 + 10) % 8 = 5.
            bitOffset += count;
            bitOffset %= BitsPerByte;

            // When the end falls mid-byte, FormatPackage gets the unused trailing bit count (8 - 5
            // = 3), and the stream steps back so the partly read byte is read again next time.
            if (bitOffset != 0)
            {
                value = FormConverterAspectDesigner.FormatPackage(value, BitsPerByte - bitOffset);
                stream.Seek(-1L, SeekOrigin.Current);
            }
            return value;
        }

        private int CapacityInBits()
        {
            // Byte length times 8, cast to int.
            return (int)stream.Length * 8;
        }

        private int ReadBitsCore(int count)
        {
            if (count < 0 || count > BitsPerInt)
            {
                throw new ArgumentOutOfRangeException(ImageOptionsAspectDesigner.BuildDomain(786792));
            }

            if (count == 0)
            {
                return 0;
            }

            var bitsRead = 0;
            int value = 0;
            var buffer = new byte[1];
            // Same loop as ToggleResource, except the first byte is not masked; the final mask
            // removes the leading bits instead.
            while (bitsRead == 0 || bitsRead - bitOffset < count)
            {
                stream.Read(buffer, 0, 1);
                value <<= 8;
                value += buffer[0];
                bitsRead += 8;
            }

            bitOffset += count;
            bitOffset %= BitsPerByte;
            if (bitOffset != 0)
            {
                // Drops the bits past the end: with 16 bits read and a new offset of 5, shifting
                // right by 3 leaves the wanted bits at the bottom.
                value >>= BitsPerByte - bitOffset & 7;
                stream.Seek(-1L, SeekOrigin.Current);
            }

            if (count < BitsPerInt)
            {
                // Keeps only the low count bits, which removes the bits before the start offset;
                // count 10 gives 0x3FF. At 32 no mask is built, because C# would turn 1 << 32 into
                // 1.
                int mask = (1 << count) - 1;
                value &= mask;
            }
            return value;
        }

        private bool WriteBit(byte bit)
        {
            // A new byte is appended with the bit in its top position (bitOffset 0) and the other
            // seven bits 0, then the stream steps back onto it.
            if (stream.Position == stream.Length)
            {
                // Callers are expected to pass 0 or 1; userDataDisposed always does.
                byte[] newByte = { (byte)(bit << 7) };
                stream.Write(newByte, 0, 1);
                stream.Seek(-1L, SeekOrigin.Current);
            }
            else
            {
                var buffer = new byte[1];
                // Read-modify-write on an existing byte, with a step back after each access so the
                // stream stays on this byte.
                stream.Read(buffer, 0, 1);
                stream.Seek(-1L, SeekOrigin.Current);
                // Bit index counted from the least significant end: bitOffset 2 gives shift 5, the
                // third bit from the top.
                int shift = (8 - bitOffset - 1) % BitsPerByte;
                var mask = (byte)(bit << (shift & 7));
                // The old bit is cleared, then the new one is ORed in.
                buffer[0] = (byte)((buffer[0] & ~(1 << (shift & 7))) | mask);
                stream.Write(buffer, 0, 1);
                stream.Seek(-1L, SeekOrigin.Current);
            }
            // Advances one bit through SeekBits; after bit 7 this moves to the next byte and
            // resets bitOffset to 0.
            queryHeader(1, SeekOrigin.Current);
            int position = (int)ar_;
            // Overwriting existing bits never shrinks the length; only passing the old end grows
            // it.
            if (position > bitLength) bitLength = position;
            return true;
        }

        private void SeekToBit(int position)
        {
            if (position < 0) throw new ArgumentOutOfRangeException(ImageOptionsAspectDesigner.BuildDomain(786811));
            // Splits an absolute index, so 13 becomes byte 1 with bitOffset 5; MemoryStream allows
            // seeking past its end.
            int byteIndex = position / BitsPerByte;
            stream.Seek(byteIndex, SeekOrigin.Begin);
            int offsetInByte = position - byteIndex * BitsPerByte;
            bitOffset = offsetInByte;
        }

        private void SeekBits(int offset)
        {
            int position = (int)ar_ + offset;
            // A position equal to the capacity is allowed; it is the append point WriteBit uses.
            if (position < 0 || position > CapacityInBits())
            {
                throw new ArgumentOutOfRangeException(ImageOptionsAspectDesigner.BuildDomain(786811));
            }

            SeekToBit(position);
        }
    }
}
