/*
 * Provides zlib-style compression and decompression for streams. ZlibCodec holds the buffer
 * cursors (next position, bytes available, running totals) and the Adler-32 checksum. It owns
 * either a DeflateManager or an InflateManager, never both at once. ZlibBaseStream wraps an
 * underlying Stream, creates the codec lazily for one direction, and moves data between a 16 KB
 * working buffer, the caller's array and the stream. Read pulls from the stream into the caller's
 * array, Write pushes the caller's array out through the working buffer, and Finish flushes what
 * remains. Codec calls return zlib's codes, where 0 is OK, 1 is stream end and -5 is a buffer
 * error.
 */
using System;
using System.IO;

namespace MivaFen.Win
{
    /// <summary>
    /// Compression codec state for deflate and inflate operations.
    /// </summary>
    internal sealed class ZlibCodec
    {
        /// <summary>
        /// Input bytes are consumed from InputBuffer starting at NextIn, AvailableBytesIn are left,
        /// and TotalBytesIn counts all consumed bytes; the output fields below work the same way
        /// for produced bytes.
        /// </summary>
        internal byte[] InputBuffer;
        internal int NextIn;
        internal int AvailableBytesIn;
        internal long TotalBytesIn;
        internal byte[] OutputBuffer;
        internal int NextOut;
        internal int AvailableBytesOut;
        internal long TotalBytesOut;
        internal string Message;
        internal DeflateManager DeflateState;
        internal InflateManager InflateState;
        /// <summary>
        /// Running Adler-32 of the input, updated by ReadBuffer only when a zlib header and trailer
        /// are wanted.
        /// </summary>
        internal uint Adler32Value;
        internal CompressionStrategy Strategy;
        internal CompressionLevel CompressLevel = CompressionLevel.Default;
        /// <summary>
        /// 15 is the largest deflate window size, 2^15 = 32 KB.
        /// </summary>
        internal int WindowBits = 15;

        internal ZlibCodec()
        {
        }

        /// <summary>
        /// Sets up one direction at once, and throws when initialisation returns nonzero or the
        /// mode is neither compress nor decompress.
        /// </summary>
        internal ZlibCodec(CompressionMode mode)
        {
            if (mode == CompressionMode.Compress)
            {
                if (InitializeDeflate() != 0)
                {
                    throw new ZlibException(ResourceStrings.Get(541049));
                }
            }
            else if (mode == CompressionMode.Decompress)
            {
                if (InitializeInflate() != 0)
                {
                    throw new ZlibException(ResourceStrings.Get(541110));
                }
            }
            else
            {
                throw new ZlibException(ResourceStrings.Get(541171));
            }
        }

        /// <summary>
        /// Gets the Adler-32 checksum of the processed data.
        /// </summary>
        internal int Adler32
        {
            get
            {
                return (int)Adler32Value;
            }
        }

        internal int InitializeInflate()
        {
            return InitializeInflate(WindowBits);
        }

        internal int InitializeInflate(bool expectRfc1950Header)
        {
            return InitializeInflate(WindowBits, expectRfc1950Header);
        }

        internal int InitializeInflate(int windowBits)
        {
            WindowBits = windowBits;
            return InitializeInflate(windowBits, true);
        }

        /// <summary>
        /// Inflate and deflate exclude each other on one codec: asking for inflate while a deflate
        /// state exists throws rather than replacing it.
        /// </summary>
        internal int InitializeInflate(int windowBits, bool expectRfc1950Header)
        {
            WindowBits = windowBits;
            if (DeflateState != null)
            {
                throw new ZlibException(ResourceStrings.Get(540527));
            }
            // expectRfc1950Header tells the inflater whether a two-byte zlib header and an
            // Adler-32 trailer wrap the raw deflate data.
            InflateState = new InflateManager(expectRfc1950Header);
            return InflateState.Initialize(this, windowBits);
        }

        /// <summary>
        /// This and the operations below throw when their state was never initialised or has
        /// already been ended.
        /// </summary>
        internal int Inflate(FlushType flush)
        {
            if (InflateState == null)
            {
                throw new ZlibException(ResourceStrings.Get(540671));
            }
            return InflateState.Inflate(flush);
        }

        internal int EndInflate()
        {
            if (InflateState == null)
            {
                throw new ZlibException(ResourceStrings.Get(540671));
            }
            int result = InflateState.End();
            // The inflater is dropped after End, so later Inflate calls throw until
            // InitializeInflate runs again.
            InflateState = null;
            return result;
        }

        internal int SyncInflate()
        {
            if (InflateState == null)
            {
                throw new ZlibException(ResourceStrings.Get(540671));
            }
            return InflateState.Sync();
        }

        /// <summary>
        /// The overloads store level and window size in fields and then share
        /// InternalInitializeDeflate, so the stored values also apply to a later call without
        /// arguments.
        /// </summary>
        internal int InitializeDeflate()
        {
            return InternalInitializeDeflate(true);
        }

        internal int InitializeDeflate(CompressionLevel level)
        {
            CompressLevel = level;
            return InternalInitializeDeflate(true);
        }

        internal int InitializeDeflate(CompressionLevel level, bool wantRfc1950Header)
        {
            CompressLevel = level;
            return InternalInitializeDeflate(wantRfc1950Header);
        }

        internal int InitializeDeflate(CompressionLevel level, int bits)
        {
            CompressLevel = level;
            WindowBits = bits;
            return InternalInitializeDeflate(true);
        }

        internal int InitializeDeflate(CompressionLevel level, int bits, bool wantRfc1950Header)
        {
            CompressLevel = level;
            WindowBits = bits;
            return InternalInitializeDeflate(wantRfc1950Header);
        }

        private int InternalInitializeDeflate(bool wantRfc1950Header)
        {
            if (InflateState != null)
            {
                throw new ZlibException(ResourceStrings.Get(540706));
            }
            // Strategy is read from its field at this moment, so it must be set before
            // initialising.
            DeflateState = new DeflateManager();
            DeflateState.WantRfc1950HeaderBytes = wantRfc1950Header;
            return DeflateState.Initialize(this, CompressLevel, WindowBits, Strategy);
        }

        internal int Deflate(FlushType flush)
        {
            if (DeflateState == null)
            {
                throw new ZlibException(ResourceStrings.Get(540850));
            }
            return DeflateState.Deflate(flush);
        }

        internal int EndDeflate()
        {
            if (DeflateState == null)
            {
                throw new ZlibException(ResourceStrings.Get(540850));
            }
            // Ending only drops the state and writes nothing, so a Deflate with FlushType.Finish
            // must run first to emit the remaining output.
            DeflateState = null;
            return 0;
        }

        internal void ResetDeflate()
        {
            if (DeflateState == null)
            {
                throw new ZlibException(ResourceStrings.Get(540850));
            }
            DeflateState.Reset();
        }

        internal int SetDeflateParams(CompressionLevel level, CompressionStrategy strategy)
        {
            if (DeflateState == null)
            {
                throw new ZlibException(ResourceStrings.Get(540850));
            }
            return DeflateState.SetParams(level, strategy);
        }

        /// <summary>
        /// Routes to whichever direction is active, preferring inflate, and throws when neither is.
        /// </summary>
        internal int SetDictionary(byte[] dictionary)
        {
            if (InflateState != null)
            {
                return InflateState.SetDictionary(dictionary);
            }
            if (DeflateState != null)
            {
                return DeflateState.SetDictionary(dictionary);
            }
            throw new ZlibException(ResourceStrings.Get(540885));
        }

        /// <summary>
        /// Copies as much pending output as possible to the output buffer.
        /// </summary>
        internal void FlushPending()
        {
            // Copies min(PendingCount, AvailableBytesOut): with 100 pending and 40 bytes of room,
            // 40 are copied, NextPending moves 40 ahead and 60 stay pending.
            int length = DeflateState.PendingCount;
            if (length > AvailableBytesOut)
            {
                length = AvailableBytesOut;
            }
            if (length == 0)
            {
                return;
            }
            // Throws instead of copying when either cursor, or the end of the copy, falls outside
            // its array.
            if (DeflateState.Pending.Length <= DeflateState.NextPending || OutputBuffer.Length <= NextOut || DeflateState.Pending.Length < DeflateState.NextPending + length || OutputBuffer.Length < NextOut + length)
            {
                throw new ZlibException(string.Format(ResourceStrings.Get(540942), DeflateState.Pending.Length, DeflateState.PendingCount));
            }
            Array.Copy(DeflateState.Pending, DeflateState.NextPending, OutputBuffer, NextOut, length);
            NextOut += length;
            DeflateState.NextPending += length;
            TotalBytesOut += length;
            AvailableBytesOut -= length;
            DeflateState.PendingCount -= length;
            // Once drained, the pending area restarts at index 0 so it is refilled from the
            // beginning.
            if (DeflateState.PendingCount == 0)
            {
                DeflateState.NextPending = 0;
            }
        }

        /// <summary>
        /// Reads input data into the specified buffer and updates the checksum.
        /// </summary>
        internal int ReadBuffer(byte[] buffer, int start, int size)
        {
            // Takes at most size bytes of available input, and returns 0 when input is exhausted;
            // it reads DeflateState, so it is only usable while deflating.
            int length = AvailableBytesIn;
            if (length > size)
            {
                length = size;
            }
            if (length == 0)
            {
                return 0;
            }
            AvailableBytesIn -= length;
            if (DeflateState.WantRfc1950HeaderBytes)
            {
                // The checksum covers exactly the bytes handed to the compressor in this call.
                Adler32Value = Adler.Adler32(Adler32Value, InputBuffer, NextIn, length);
            }
            Array.Copy(InputBuffer, NextIn, buffer, start, length);
            NextIn += length;
            TotalBytesIn += length;
            return length;
        }
    }

    /// <summary>
    /// Compresses or decompresses data read from or written to an underlying stream.
    /// </summary>
    internal class ZlibBaseStream
    {
        /// <summary>
        /// Created on first use of the Codec property; the constructor touches Codec, so this field
        /// is already set when Read uses it directly.
        /// </summary>
        private ZlibCodec codec;
        private bool noMoreInput;
        private FlushType flushMode;
        private CompressionMode compressionMode;
        private CompressionLevel level;
        private byte[] workingBuffer;
        private Stream stream;
        private CompressionStrategy strategy;
        /// <summary>
        /// Size of the working buffer, which stages input in Read and output in Write and Finish.
        /// </summary>
        private int bufferSize = 16384;

        internal ZlibBaseStream(Stream stream, CompressionMode compressionMode, CompressionLevel level)
        {
            this.flushMode = FlushType.None;
            this.stream = stream;
            this.compressionMode = compressionMode;
            this.level = level;
            // Touching Codec here forces the codec to be created and initialised for the chosen
            // direction.
            Codec.AvailableBytesIn = 0;
        }

        private ZlibCodec Codec
        {
            get
            {
                if (codec == null)
                {
                    codec = new ZlibCodec();
                    // Decompress uses an inflater expecting a zlib header; otherwise a deflater is
                    // set up with the stored level and strategy and a zlib header.
                    if (compressionMode == CompressionMode.Decompress)
                    {
                        codec.InitializeInflate(true);
                    }
                    else
                    {
                        codec.Strategy = strategy;
                        codec.InitializeDeflate(level, true);
                    }
                }
                return codec;
            }
        }

        private byte[] WorkingBuffer
        {
            get
            {
                if (workingBuffer == null)
                {
                    workingBuffer = new byte[bufferSize];
                }
                return workingBuffer;
            }
        }

        /// <summary>
        /// Reads and processes data from the underlying stream.
        /// </summary>
        internal int Read(byte[] buffer, int offset, int count)
        {
            if (count == 0)
            {
                return 0;
            }
            // Once input has run out, a compressing Read returns 0 at once, while decompressing
            // continues to drain output the codec still holds.
            if (noMoreInput)
            {
                if (compressionMode == CompressionMode.Compress)
                {
                    return 0;
                }
            }
            if (buffer == null)
            {
                throw new ArgumentNullException(ResourceStrings.Get(76667));
            }
            if (count < 0)
            {
                throw new ArgumentOutOfRangeException(ResourceStrings.Get(541222));
            }
            if (offset < buffer.GetLowerBound(0))
            {
                throw new ArgumentOutOfRangeException(ResourceStrings.Get(85234));
            }
            if (offset + count > buffer.GetLength(0))
            {
                throw new ArgumentOutOfRangeException(ResourceStrings.Get(541222));
            }
            int result = 0;
            // Output goes straight into the caller's array, while input is staged in the working
            // buffer.
            codec.OutputBuffer = buffer;
            codec.NextOut = offset;
            codec.AvailableBytesOut = count;
            codec.InputBuffer = WorkingBuffer;
            do
            {
                // Refills the working buffer only after the codec has consumed all staged input; a
                // zero-byte read marks the end of the underlying stream.
                if (codec.AvailableBytesIn == 0 && !noMoreInput)
                {
                    codec.NextIn = 0;
                    codec.AvailableBytesIn = stream.Read(workingBuffer, 0, workingBuffer.Length);
                    if (codec.AvailableBytesIn == 0)
                    {
                        noMoreInput = true;
                    }
                }
                result = compressionMode == CompressionMode.Compress ? codec.Deflate(flushMode) : codec.Inflate(flushMode);
                // A buffer error after the end of input means nothing more can be produced, so
                // Read reports 0 bytes.
                if (noMoreInput && result == -5)
                {
                    return 0;
                }
                if (result != 0 && result != 1)
                {
                    return 0;
                }
                // Stops when no byte was produced and either the input is over or the codec
                // reported stream end.
                if ((noMoreInput || result == 1) && codec.AvailableBytesOut == count)
                {
                    break;
                }
            } while (codec.AvailableBytesOut > 0 && !noMoreInput && result == 0);
            if (codec.AvailableBytesOut > 0)
            {
                // When compressing with input exhausted, a Finish pass fills the remaining room
                // with the final compressed bytes.
                if (noMoreInput && compressionMode == CompressionMode.Compress)
                {
                    result = codec.Deflate(FlushType.Finish);
                    if (result != 0 && result != 1)
                    {
                        return 0;
                    }
                }
            }
            // Bytes produced: asking for 4096 with 1000 left unfilled returns 3096.
            result = count - codec.AvailableBytesOut;
            return result;
        }

        /// <summary>
        /// Processes the specified data and writes the result to the underlying stream.
        /// </summary>
        internal int Write(byte[] buffer, int offset, int count)
        {
            if (count == 0)
            {
                return 0;
            }
            // The caller's array is used directly as input, so it must not change while Write
            // runs; Codec is touched first so the codec exists.
            Codec.InputBuffer = buffer;
            codec.NextIn = offset;
            codec.AvailableBytesIn = count;
            bool done = false;
            do
            {
                codec.OutputBuffer = WorkingBuffer;
                codec.NextOut = 0;
                codec.AvailableBytesOut = workingBuffer.Length;
                int result = compressionMode == CompressionMode.Compress ? codec.Deflate(flushMode) : codec.Inflate(flushMode);
                if (result != 0 && result != 1)
                {
                    return 0;
                }
                stream.Write(workingBuffer, 0, workingBuffer.Length - codec.AvailableBytesOut);
                // Stops once all input is consumed and the last pass left room in the working
                // buffer, or when a pass produced nothing; a full buffer means the codec may still
                // hold output.
                done = codec.AvailableBytesIn == 0 && codec.AvailableBytesOut != 0 || workingBuffer.Length - codec.AvailableBytesOut == 0;
            } while (!done);
            // Returns the input bytes left unconsumed, which is 0 when every byte was accepted.
            return codec.AvailableBytesIn;
        }

        /// <summary>
        /// Flushes the remaining processed data to the underlying stream.
        /// </summary>
        internal void Finish()
        {
            // There is nothing to flush if the codec was never created.
            if (codec == null)
            {
                return;
            }
            bool done = false;
            do
            {
                codec.OutputBuffer = WorkingBuffer;
                codec.NextOut = 0;
                codec.AvailableBytesOut = workingBuffer.Length;
                // Repeats Finish passes, writing each non-empty chunk, until a pass leaves room
                // with no input left or produces nothing.
                int result = compressionMode == CompressionMode.Compress ? codec.Deflate(FlushType.Finish) : codec.Inflate(FlushType.Finish);
                if (result != 1 && result != 0)
                {
                    return;
                }
                if (workingBuffer.Length - codec.AvailableBytesOut > 0)
                {
                    stream.Write(workingBuffer, 0, workingBuffer.Length - codec.AvailableBytesOut);
                }
                done = codec.AvailableBytesIn == 0 && codec.AvailableBytesOut != 0 || workingBuffer.Length - codec.AvailableBytesOut == 0;
            } while (!done);
        }

        /// <summary>
        /// Releases the codec.
        /// </summary>
        internal void End()
        {
            if (Codec == null)
            {
                return;
            }
            // Ends the active direction and drops the codec, so the next access through Codec
            // creates and initialises a new one.
            if (compressionMode == CompressionMode.Compress)
            {
                codec.EndDeflate();
            }
            else
            {
                codec.EndInflate();
            }
            codec = null;
        }
    }
}
