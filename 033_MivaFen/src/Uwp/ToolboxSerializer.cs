/*
 * Wraps a base stream with a 64 KiB read-ahead buffer so that byte-by-byte parsing does not go to
 * the base stream for each byte. bufferStart holds the absolute base-stream offset of
 * readBuffer[0] and bufferPosition the index of the next byte, so Position is their sum. Paths
 * that leave the buffer reload it from the base stream. Read, ReadByte, Peek and the line reader
 * InsertStub take bytes from the buffer first, while writes go straight to the base stream.
 */
using System;
using System.IO;
using MivaFen.Core;

namespace MivaFen.Uwp
{
    internal class ToolboxSerializer : PdfStream
    {
        private Stream baseStream;
        private byte[] readBuffer;
        private int bufferLength;
        private int bufferPosition;
        private long bufferStart;
        internal ToolboxSerializer(Stream stream)
        {
            baseStream = stream;
            bufferPosition = 0;
            bufferStart = stream.Position;
            readBuffer = new byte[65536];
            // Filling at once leaves the base stream bufferLength bytes past bufferStart; a short
            // or empty stream gives a smaller or zero bufferLength.
            bufferLength = stream.Read(readBuffer, 0, readBuffer.Length);
        }
        public override long Length
        {
            get { return baseStream.Length; }
        }
        public override long Position
        {
            get
            {
                return bufferStart + bufferPosition;
            }
            set
            {
                if (value != Position)
                {
                    if (value == bufferStart)
                    {
                        //begining of current buffer
                        bufferPosition = 0;
                    }
                    else if (value < bufferStart)
                    {
                        baseStream.Position = value;
                        bufferStart = baseStream.Position;
                        bufferPosition = 0;
                        bufferLength = baseStream.Read(readBuffer, 0, readBuffer.Length);
                    }
                    else
                    {
                        //current buffer contains the required position
                        if (value - bufferStart < bufferLength)
                        {
                            // Targets inside the filled part only move the index: with bufferStart
                            // 1000 and bufferLength 65536, position 1200 sets bufferPosition to
                            // 200.
                            bufferPosition = (int)(value - bufferStart);
                        }
                        else
                        {
                            baseStream.Position = value;
                            bufferStart = baseStream.Position;
                            bufferPosition = 0;
                            bufferLength = baseStream.Read(readBuffer, 0, readBuffer.Length);
                        }
                    }
                }
            }
        }

        public override bool CanRead
        {
            get { return baseStream.CanRead; }
        }
        public override bool CanWrite
        {
            get { return baseStream.CanWrite; }
        }
        public override bool CanSeek
        {
            get { return baseStream.CanSeek; }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Serves what it can from the buffer, reads any remainder straight from the base
            // stream into the caller's array, then refills the buffer from wherever the base
            // stream ends up. With 6 bytes left and count 10, 6 are copied, up to 4 come directly,
            // and the return is their sum.
            int c = count < bufferLength - bufferPosition ? count : bufferLength - bufferPosition;
            Array.Copy(readBuffer, bufferPosition, buffer, offset, c);
            bufferPosition += c;
            count -= c;
            offset += c;
            bool needsRefill = false;
            if (count > 0)
            {
                c += baseStream.Read(buffer, offset, count);
                needsRefill = true;
            }
            else if (bufferPosition == bufferLength)
            {
                //set begining of next buffer
                baseStream.Position = bufferStart + bufferLength;
                needsRefill = true;
            }
            // Taking bufferStart from the base stream before the fill keeps Position equal to
            // bufferStart + bufferPosition after the refill.
            if (needsRefill)
            {
                bufferStart = baseStream.Position;
                bufferPosition = 0;
                //fill buffer
                bufferLength = baseStream.Read(readBuffer, 0, readBuffer.Length);
            }
            return c;
        }

        public override int ReadByte()
        {
            // An exhausted buffer is reloaded from the byte just after it; if that fill yields no
            // bytes, the method returns -1.
            if (bufferPosition == bufferLength)
            {
                bufferStart += bufferLength;
                baseStream.Position = bufferStart;
                bufferPosition = 0;
                //fill buffer
                bufferLength = baseStream.Read(readBuffer, 0, readBuffer.Length);
            }
            if (bufferPosition < bufferLength)
            {
                return readBuffer[bufferPosition++];
            }
            return -1;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            baseStream.Write(buffer, offset, count);
        }

        public override void WriteByte(byte value)
        {
            baseStream.WriteByte(value);
        }

        public override void SetLength(long value)
        {
            baseStream.SetLength(value);
        }

        public override void Flush()
        {
            baseStream.Flush();
        }
        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin:
                    Position = offset;
                    break;
                case SeekOrigin.Current:
                    Position = Position + offset;
                    break;
                case SeekOrigin.End:
                    // The offset is added to the length, so a negative offset moves back
                    // from the end.
                    Position = baseStream.Length + offset;
                    break;
            }
            return Position;
        }

        internal int InsertStub(byte[] line)
        {
            //read until end of line
            int i = 0;

            int b = 0;
            // Stops after LF, after CR LF, after a CR not followed by LF, or when line is full;
            // terminator bytes are stored and counted in the returned length.
            while (i < line.Length && b != -1)
            {
                b = ReadByte();
                line[i] = (byte)b;
                i++;
                if (b == 0x0d)
                {
                    // Peek leaves a byte after a lone CR unread, so it begins the next line.
                    b = Peek();
                    if (b == 0x0A && i < line.Length)
                    {
                        b = ReadByte();
                        // The LF is taken only when line still has room for it.
                        line[i] = (byte)b;
                        i++;
                    }
                    else
                    {
                        // Setting b to LF makes the check below end the line, also when a CR fills
                        // the last slot and the LF after it stays for the next call.
                        b = 0x0A;//treat as eol
                    }
                }
                if (b == 0x0A)
                {
                    break;
                }
            }
            return i;
        }

        public override int Peek()
        {
            int value = -1;
            // Returns the next byte without moving Position: from the buffer when it has one, else
            // by reading one base-stream byte and seeking back.
            if (bufferPosition < bufferLength)
            {
                value = readBuffer[bufferPosition];
            }
            else
            {
                long position = baseStream.Position;
                value = baseStream.ReadByte();
                if (value != -1)
                {
                    baseStream.Position = position;
                }
            }
            return value;
        }
    }
}
