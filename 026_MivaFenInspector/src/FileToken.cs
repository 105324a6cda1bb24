/*
 * Exposes an int array as a byte stream through the TeltanexManager base. Bytes are read straight
 * from the array's memory with Buffer.BlockCopy and Buffer.GetByte, so they come out in the
 * platform's byte order, and the position counts bytes, not elements. Write, WriteByte, SetLength,
 * Flush and WriteTo ignore their input. SelectProcess hands out another reader over the same array
 * with its own position.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace MivaFen.Inspector
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class FileToken : TeltanexManager
    {
        private const int ValueSize = 4;

        /// <summary>
        /// Held by reference, not copied. The array-taking constructor, ResolveNetwork and
        /// SelectProcess all share it, so element changes show through every stream built over it.
        /// </summary>
        private int[] values;
        /// <summary>
        /// Byte offset into values. Seek keeps it between a lower bound and Length, but the
        /// Position setter clamps only the upper side.
        /// </summary>
        private long position;

        public FileToken(int length)
        {
            values = new int[length];
            position = PaneManagerContextEditor.SaveLine(1670076);
        }

        public FileToken(int[] values)
        {
            this.values = values;
            position = PaneManagerContextEditor.SaveLine(1670080);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int[] ResolveNetwork
        {
            get { return values; }
        }

        public override long Length
        {
            get
            {
                // Element count times a per-element byte size.
                return values.Length * PaneManagerContextEditor.SaveLine(1669996);
            }
        }

        public override long Position
        {
            get
            {
                return position;
            }
            set
            {
                position = (value > values.Length * PaneManagerContextEditor.SaveLine(1670000)) ? values.Length * PaneManagerContextEditor.SaveLine(1670004) : value;
            }
        }

        public override bool CanRead
        {
            get { return PaneManagerContextEditor.SaveLine(1670008) != 0; }
        }

        public override bool CanWrite
        {
            get { return PaneManagerContextEditor.SaveLine(1670012) != 0; }
        }

        public override bool CanSeek
        {
            get { return PaneManagerContextEditor.SaveLine(1670016) != 0; }
        }

        /// <summary>
        /// Copies up to count bytes from the current position and advances it. Returns a fixed
        /// value when the array is empty or the position is at the end. The caller's buffer must
        /// hold count bytes from offset.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            if (values.Length == 0 || position == values.Length * PaneManagerContextEditor.SaveLine(1670020))
            {
                return PaneManagerContextEditor.SaveLine(1670028);
            }

            int copied = (int)Math.Min(values.Length * PaneManagerContextEditor.SaveLine(1670032) - position, count);

            // BlockCopy takes a byte offset into the int array, which is why position can be
            // passed directly.
            Buffer.BlockCopy(values, (int)position, buffer, offset, copied);

            position += copied;

            return copied;
        }

        public override int ReadByte()
        {
            if (position == values.Length * PaneManagerContextEditor.SaveLine(1670040))
            {
                return PaneManagerContextEditor.SaveLine(1670044);
            }
            else
            {
                // Reads one byte and advances the position by one.
                return Buffer.GetByte(values, (int)position++);
            }
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
        }

        public override void WriteByte(byte value)
        {
        }

        public override void SetLength(long value)
        {
        }

        public override void Flush()
        {
        }

        /// <summary>
        /// Applies the origin, then clamps the result, so seeking before the start or past the end
        /// stops at the nearest bound. The clamped position is returned.
        /// </summary>
        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin:
                    {
                        position = offset;
                        break;
                    }
                case SeekOrigin.Current:
                    {
                        position = position + offset;
                        break;
                    }
                case SeekOrigin.End:
                    {
                        position = values.Length * PaneManagerContextEditor.SaveLine(1670052) + offset;
                        break;
                    }
            }

            if (position < PaneManagerContextEditor.SaveLine(1670056))
            {
                position = PaneManagerContextEditor.SaveLine(1670060);
            }

            if (position > values.Length * PaneManagerContextEditor.SaveLine(1670064))
            {
                position = Length;
            }

            return position;
        }

        /// <summary>
        /// Like ReadByte, but the position is left unchanged.
        /// </summary>
        public override int Peek()
        {
            if (position == Length)
            {
                return PaneManagerContextEditor.SaveLine(1670068);
            }

            return Buffer.GetByte(values, (int)position);
        }

        public override void WriteTo(Stream stream)
        {
        }

        /// <summary>
        /// The clone shares values; only its position is separate, set to a fixed start.
        /// </summary>
        public override TeltanexManager SelectProcess()
        {
            FileToken clone = new FileToken(values);
            clone.position = PaneManagerContextEditor.SaveLine(1670072);

            return clone;
        }
    }
}
