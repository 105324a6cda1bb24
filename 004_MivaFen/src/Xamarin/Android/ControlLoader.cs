/*
 * Reads big-endian values from a Stream through an in-memory buffer that grows and never discards
 * bytes, so earlier positions can be revisited. When a request lies beyond length, a read calls
 * FillBuffer, which pulls everything the stream reports as remaining. The buffer grows in
 * growthSize steps up to maxSize, and endOfStream is set once a read returns nothing. Multi-byte
 * readers use a direct path when enough bytes are buffered and otherwise assemble bytes through
 * EnableNode. Every write member throws IOException.
 */
using System;
using System.IO;

namespace MivaFen.Xamarin.Android
{
    internal class ControlLoader : AssemblySet
    {
        internal const int keywordsInstance = 0;
        internal const int valuesID = 1;
        private byte[] buffer;
        private bool endOfStream;
        private readonly int growthSize;
        private Stream stream;
        private int length;
        private readonly int maxSize;
        private int position;

        /// <summary>
        /// Each size gets one extra byte unless it is already int.MaxValue, where adding would
        /// overflow. A negative initial size, a non-positive growth or max size, or a null stream
        /// throws ArgumentException.
        /// </summary>
        internal ControlLoader(Stream stream, int initialSize, int growthSize, int maxSize)
        {
            if (initialSize < 0 || growthSize <= 0 || maxSize <= 0 || stream == null)
            {
                throw new ArgumentException();
            }

            this.stream = stream;
            if (initialSize < int.MaxValue)
            {
                initialSize += 1;
            }

            buffer = new byte[initialSize];
            this.growthSize = growthSize;
            if (maxSize < int.MaxValue)
            {
                maxSize += 1;
            }

            this.maxSize = maxSize;
            position = 0;
            length = 0;
            endOfStream = false;
        }

        /// <summary>
        /// Starts at 262144 bytes and grows in 262144-byte steps, capped only by int.MaxValue.
        /// </summary>
        internal ControlLoader(Stream stream)
            : this(stream, 262144, 262144, int.MaxValue)
        {
        }

        /// <summary>
        /// The explicit interface members below only forward to the virtual members of the same
        /// name, so subclasses change behavior by overriding those.
        /// </summary>
        int AssemblySet.InsertBitmap
        {
            get { return InsertBitmap; }
        }

        int AssemblySet.AttachOutline
        {
            get { return AttachOutline; }
        }

        byte AssemblySet.SelectTextFile()
        {
            return SelectTextFile();
        }

        byte AssemblySet.LoadActivity()
        {
            return LoadActivity();
        }

        short AssemblySet.ExitReference()
        {
            return ExitReference();
        }

        int AssemblySet.DisablePage()
        {
            return DisablePage();
        }

        int AssemblySet.ShowResource()
        {
            return ShowResource();
        }

        long AssemblySet.JoinStore()
        {
            return JoinStore();
        }

        long AssemblySet.ToggleActivity()
        {
            return ToggleActivity();
        }

        double AssemblySet.SaveEmulator()
        {
            return SaveEmulator();
        }

        double AssemblySet.ClearClient()
        {
            return ClearClient();
        }

        int AssemblySet.DeleteDisk(int count)
        {
            return DeleteDisk(count);
        }

        void AssemblySet.DetachLine(int value)
        {
            DetachLine(value);
        }

        void AssemblySet.CleanProcess(int value)
        {
            CleanProcess(value);
        }

        void AssemblySet.CloneMenu(int value)
        {
            CloneMenu(value);
        }

        void AssemblySet.RebuildGroup(long value)
        {
            RebuildGroup(value);
        }

        void AssemblySet.DisableImage(double value)
        {
            DisableImage(value);
        }

        void AssemblySet.ShowConnection(double value)
        {
            ShowConnection(value);
        }

        void AssemblySet.OrderMemory()
        {
            OrderMemory();
        }

        void AssemblySet.FindEditor()
        {
            FindEditor();
        }

        int AssemblySet.RemoveOptions()
        {
            return RemoveOptions();
        }

        void AssemblySet.ViewOptions(int newPosition)
        {
            ViewOptions(newPosition);
        }

        byte AssemblySet.EnableNode()
        {
            return EnableNode();
        }

        void AssemblySet.ConnectPage(byte[] data, int offset, int count)
        {
            ConnectPage(data, offset, count);
        }

        void AssemblySet.EnableLine(byte value)
        {
            EnableLine(value);
        }

        internal virtual int AttachOutline
        {
            get { return position; }
        }

        internal virtual int InsertBitmap
        {
            get { return 0; }
        }

        /// <summary>
        /// Drops the buffer. The stream is cleared here only before end of stream, because
        /// FillBuffer already clears it when the end is reached.
        /// </summary>
        internal virtual void FindEditor()
        {
            buffer = null;
            if (!endOfStream)
            {
                stream = null;
            }
        }

        /// <summary>
        /// Before end of stream any position is accepted, even past the buffered data, because
        /// later reads fill until they reach it. After end of stream, a position beyond length
        /// throws.
        /// </summary>
        internal virtual void ViewOptions(int newPosition)
        {
            if (endOfStream && newPosition > length)
            {
                throw new IOException();
            }

            position = newPosition;
        }

        /// <summary>
        /// Buffers the whole remaining stream so that the total length is known.
        /// </summary>
        internal virtual int RemoveOptions()
        {
            while (!endOfStream)
            {
                FillBuffer();
            }

            return length;
        }

        internal virtual byte SelectTextFile()
        {
            return EnableNode();
        }

        /// <summary>
        /// Fills until position is buffered or the stream ends. Landing exactly on length means no
        /// more data. A position past length, set earlier by ViewOptions or DeleteDisk, throws with
        /// a different message.
        /// </summary>
        internal virtual byte EnableNode()
        {
            while (position >= length && !endOfStream)
            {
                FillBuffer();
            }

            if (position == length)
            {
                throw new IOException();
            }

            if (position > length)
            {
                throw new IOException(PluginStack.ListDevice(515778));
            }

            return buffer[position++];
        }

        /// <summary>
        /// All count bytes must be available. If the stream ends first, it throws without copying
        /// anything or moving position.
        /// </summary>
        internal virtual void ConnectPage(byte[] data, int offset, int count)
        {
            while (position + count > length && !endOfStream)
            {
                FillBuffer();
            }

            if (position + count > length)
            {
                throw new IOException();
            }

            Array.Copy(buffer, position, data, offset, count);
            position += count;
        }

        internal virtual byte LoadActivity()
        {
            if (position >= length)
            {
                return EnableNode();
            }

            return buffer[position++];
        }

        /// <summary>
        /// The direct path needs two buffered bytes (position + 1 &lt; length). Bytes 0xFF, 0xFE
        /// form 0xFFFE, and the cast to short gives -2.
        /// </summary>
        internal virtual short ExitReference()
        {
            if (position + 1 >= length)
            {
                return (short) (EnableNode() << 8 | EnableNode());
            }

            var value = (short) (buffer[position++] << 8 | 255 & buffer[position++]);
            return value;
        }

        /// <summary>
        /// Same layout as ExitReference but kept as an int, so 0xFF, 0xFE gives 65534.
        /// </summary>
        internal virtual int DisablePage()
        {
            if (position + 1 >= length)
            {
                return EnableNode() << 8 | EnableNode();
            }

            var value = (255 & buffer[position++]) << 8 | 255 & buffer[position++];
            return value;
        }

        /// <summary>
        /// C# evaluates the EnableNode calls left to right, so on both paths the first byte read
        /// lands in the top bits. Shifting it by 24 can set the sign bit: 0x80, 0, 0, 0 gives
        /// int.MinValue.
        /// </summary>
        internal virtual int ShowResource()
        {
            if (position + 3 >= length)
            {
                return EnableNode() << 24 | EnableNode() << 16 | EnableNode() << 8 | EnableNode();
            }

            var value = buffer[position++] << 24 | (255 & buffer[position++]) << 16 |
                        (255 & buffer[position++]) << 8 | 255 & buffer[position++];
            return value;
        }

        /// <summary>
        /// Masking with 0xFFFFFFFF turns the signed int into its unsigned value: four 0xFF bytes
        /// give -1, which becomes 4294967295.
        /// </summary>
        internal virtual long JoinStore()
        {
            if (position + 3 >= length)
            {
                return 0xFFFFFFFFL & (EnableNode() << 24 | EnableNode() << 16 | EnableNode() << 8 | EnableNode());
            }

            long value = buffer[position++] << 24 | (255 & buffer[position++]) << 16 |
                         (255 & buffer[position++]) << 8 | 255 & buffer[position++];
            return 0xFFFFFFFFL & value;
        }

        /// <summary>
        /// Eight bytes, most significant first. The last byte is ORed in after the cast and adds
        /// only its value, since a byte is never negative.
        /// </summary>
        internal virtual long ToggleActivity()
        {
            if (position + 7 >= length)
            {
                return (long) ((ulong) EnableNode() << 56 | (ulong) EnableNode() << 48 | (ulong) EnableNode() << 40 |
                               (ulong) EnableNode() << 32 | (ulong) EnableNode() << 24 | (ulong) EnableNode() << 16 |
                               (ulong) EnableNode() << 8) | EnableNode();
            }

            var value = (long) ((ulong) buffer[position++] << 56 | (ulong) buffer[position++] << 48 |
                                (ulong) buffer[position++] << 40 | (ulong) buffer[position++] << 32 |
                                (ulong) buffer[position++] << 24 | (ulong) buffer[position++] << 16 |
                                (ulong) buffer[position++] << 8) | buffer[position++];
            return value;
        }

        /// <summary>
        /// Reads four bytes as ShowResource does and reinterprets their bits as a float. GetBytes
        /// and ToSingle use the same machine byte order, so the bit pattern passes through
        /// unchanged before the value is widened to double.
        /// </summary>
        internal virtual double SaveEmulator()
        {
            int bits;
            if (position + 3 >= length)
            {
                bits = EnableNode() << 24 | EnableNode() << 16 | EnableNode() << 8 | EnableNode();
            }
            else
            {
                bits = buffer[position++] << 24 | (255 & buffer[position++]) << 16 |
                       (255 & buffer[position++]) << 8 | 255 & buffer[position++];
            }

            return BitConverter.ToSingle(BitConverter.GetBytes(bits), 0);
        }

        /// <summary>
        /// Same as SaveEmulator, with eight bytes reinterpreted as a double.
        /// </summary>
        internal virtual double ClearClient()
        {
            long bits;
            if (position + 7 >= length)
            {
                bits = (long) ((ulong) EnableNode() << 56 | (ulong) EnableNode() << 48 | (ulong) EnableNode() << 40 |
                               (ulong) EnableNode() << 32 | (ulong) EnableNode() << 24 | (ulong) EnableNode() << 16 |
                               (ulong) EnableNode() << 8) | EnableNode();
            }
            else
            {
                bits = (long) ((ulong) buffer[position++] << 56 | (ulong) buffer[position++] << 48 |
                               (ulong) buffer[position++] << 40 | (ulong) buffer[position++] << 32 |
                               (ulong) buffer[position++] << 24 | (ulong) buffer[position++] << 16 |
                               (ulong) buffer[position++] << 8) | buffer[position++];
            }

            return BitConverter.ToDouble(BitConverter.GetBytes(bits), 0);
        }

        /// <summary>
        /// Skips count bytes. The bound is checked only after end of stream; before that, a later
        /// read fills toward the new position or throws.
        /// </summary>
        internal virtual int DeleteDisk(int count)
        {
            if (endOfStream)
            {
                if (position + count > length)
                {
                    throw new IOException();
                }
            }

            position += count;
            return count;
        }

        internal virtual void OrderMemory()
        {
        }

        /// <summary>
        /// Every write member throws IOException, which makes this reader read-only.
        /// </summary>
        internal virtual void EnableLine(byte value)
        {
            throw new IOException(PluginStack.ListDevice(515817));
        }

        internal virtual void DetachLine(int value)
        {
            throw new IOException(PluginStack.ListDevice(515817));
        }

        internal virtual void CleanProcess(int value)
        {
            throw new IOException(PluginStack.ListDevice(515817));
        }

        internal virtual void CloneMenu(int value)
        {
            throw new IOException(PluginStack.ListDevice(515817));
        }

        internal virtual void RebuildGroup(long value)
        {
            throw new IOException(PluginStack.ListDevice(515817));
        }

        internal virtual void DisableImage(double value)
        {
            throw new IOException(PluginStack.ListDevice(515817));
        }

        internal virtual void ShowConnection(double value)
        {
            throw new IOException(PluginStack.ListDevice(515817));
        }

        /// <summary>
        /// Growth is clamped so the buffer never exceeds maxSize. If no room remains, or the
        /// allocation throws OutOfMemoryException, an IOException is thrown instead. Only the first
        /// length bytes are copied, since those are the only valid data.
        /// </summary>
        private void GrowBuffer()
        {
            byte[] newBuffer;
            int growth = growthSize;
            if (buffer.Length + growth > maxSize)
            {
                growth = maxSize - buffer.Length;
            }

            if (growth <= 0)
            {
                throw new IOException(PluginStack.ListDevice(515836) + maxSize + PluginStack.ListDevice(30350));
            }

            try
            {
                newBuffer = new byte[buffer.Length + growth];
            }
            catch (OutOfMemoryException)
            {
                throw new IOException(PluginStack.ListDevice(515893));
            }

            Array.Copy(buffer, 0, newBuffer, 0, length);
            buffer = newBuffer;
        }

        /// <summary>
        /// Throws if called after end of stream, so callers loop only while endOfStream is false.
        /// </summary>
        private void FillBuffer()
        {
            if (endOfStream)
            {
                throw new ArgumentException(PluginStack.ListDevice(515960));
            }

            // Requests everything the stream reports as remaining, which depends on Length and
            // Position and therefore on a seekable Stream. With nothing left it asks for one byte,
            // so the read returns 0 and the end is recorded. For example, a 10-byte stream asks
            // for 10 on the first fill and 1 on the next, which reads 0.
            int count = (int) (stream.Length - stream.Position);
            if (count == 0)
            {
                count = 1;
            }

            while (length + count > buffer.Length)
            {
                GrowBuffer();
            }

            int read;
            // Read may return fewer bytes than requested, so this loops until count is met or a
            // read returns 0.
            do
            {
                read = stream.Read(buffer, length, count);
                if (read > 0)
                {
                    length += read;
                    count -= read;
                }
            } while (count > 0 && read > 0);

            // A positive last read means the request was met and the end not yet seen. Only a zero
            // read marks end of stream and releases the stream.
            if (read > 0)
            {
                return;
            }

            endOfStream = true;
            stream = null;
        }
    }
}
