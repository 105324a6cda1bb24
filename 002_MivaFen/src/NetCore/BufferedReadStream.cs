/*
 * Reads a base stream through a 64 KiB window and refills the window when a read or seek leaves
 * it. Three fields describe the window: bufferStart is the base offset of its first byte,
 * bufferLength is the number of bytes filled, and bufferPosition is the next byte. Position is
 * bufferStart plus bufferPosition. Writes, SetLength and Flush go straight to the base stream and
 * leave the window unchanged.
 */
namespace MivaFen.NetCore;

using MivaFen.Core;

using System;
using System.IO;

#pragma warning disable 1591, 0612, 3021

/// <summary>
/// Read-ahead wrapper over another stream: holds up to 64 KiB starting at the base stream offset
/// bufferStart, so that Peek and single-byte reads seldom touch the base stream.
/// </summary>
internal class BufferedReadStream : PdfStream {
#region Fields
    System.IO.Stream baseStream;
    byte[] readBuffer;
    /// <summary>
    /// This is below 65536 when the base stream ran short, and 0 at end of stream, where ReadByte
    /// returns -1.
    /// </summary>
    int bufferLength;
    int bufferPosition;
    long bufferStart;
#endregion // Fields
#region Constructors

    internal BufferedReadStream (System.IO.Stream stream) {
        this.baseStream = stream;
        bufferPosition = 0;
        bufferStart = stream.Position;
        readBuffer = new byte[65536];
        // Filling the window leaves the base stream at bufferStart + bufferLength, and Read and
        // Peek continue reading from there.
        bufferLength = stream.Read (readBuffer, 0, readBuffer.Length);
    }
#endregion // constructors
#region Methods and Properties

    public override long Length {
        get {
            return baseStream.Length;
        }
    }

    public override long Position {
        get {
            return bufferStart + bufferPosition;
        }

        set {
            if (value == Position)
                return;

            if (value == bufferStart) {
                bufferPosition = 0;
                return;
            }

            // A target before the window, or at or past its end, reseeks the base stream and
            // refills from that target. A target inside the window only moves bufferPosition.
            if (value < bufferStart) {
                baseStream.Position = value;
                bufferStart = baseStream.Position;
                bufferPosition = 0;
                bufferLength = baseStream.Read (readBuffer, 0, readBuffer.Length);
                return;
            }

            if (value - bufferStart < bufferLength) {
                bufferPosition = (int) (value - bufferStart);
            } else {
                baseStream.Position = value;
                bufferStart = baseStream.Position;
                bufferPosition = 0;
                bufferLength = baseStream.Read (readBuffer, 0, readBuffer.Length);
            }
        }
    }

    public override bool CanRead {
        get {
            return baseStream.CanRead;
        }
    }

    public override bool CanWrite {
        get {
            return baseStream.CanWrite;
        }
    }

    public override bool CanSeek {
        get {
            return baseStream.CanSeek;
        }
    }

    public override int Read (byte[] buffer, int offset, int count) {
        // Copies what the window still holds, reads any rest straight from the base stream, then
        // refills the window from where that read stopped. For example, with 536 bytes left and
        // count 1000, it copies 536 bytes and reads 464 from the base stream.
        int read = count < (bufferLength - bufferPosition) ? count : (bufferLength - bufferPosition);
        System.Array.Copy (readBuffer, bufferPosition, buffer, offset, read);
        bufferPosition += read;
        count -= read;
        offset += read;
        bool positionSet = false;
        if (count > 0) {
            read += baseStream.Read (buffer, offset, count);
            positionSet = true;
        } else if (bufferPosition == bufferLength) {
            baseStream.Position = bufferStart + bufferLength;
            positionSet = true;
        }
        if (positionSet) {
            bufferStart = baseStream.Position;
            bufferPosition = 0;
            bufferLength = baseStream.Read (readBuffer, 0, readBuffer.Length);
        }
        return read;
    }

    public override int ReadByte () {
        if (bufferPosition == bufferLength) {
            // Moves the window forward by the block just consumed. This relies on the base stream
            // offset matching bufferStart.
            bufferStart += bufferLength;
            baseStream.Position = bufferStart;
            bufferPosition = 0;
            bufferLength = baseStream.Read (readBuffer, 0, readBuffer.Length);
        }
        // After a refill at end of stream, bufferLength is 0.
        if (bufferPosition < bufferLength)
            return readBuffer[bufferPosition++];
        return -1;
    }

    public override void Write (byte[] buffer, int offset, int count) {
        baseStream.Write (buffer, offset, count);
    }

    public override void WriteByte (byte value) {
        baseStream.WriteByte (value);
    }

    public override void SetLength (long value) {
        baseStream.SetLength (value);
    }

    public override void Flush () {
        baseStream.Flush ();
    }

    /// <summary>
    /// Every origin goes through the Position setter, so a seek inside the window needs no base
    /// stream access. End is measured from the base stream's Length.
    /// </summary>
    public override long Seek (long offset, System.IO.SeekOrigin origin) {
        switch (origin) {
        case System.IO.SeekOrigin.Begin:
            Position = offset;
            break;
        case System.IO.SeekOrigin.Current:
            Position += offset;
            break;
        case System.IO.SeekOrigin.End:
            Position = baseStream.Length + offset;
            break;
        }
        return Position;
    }

    /// <summary>
    /// Stores one line with its terminator. It stops after LF, after CR (also taking a following LF
    /// if it fits), at end of stream, or when buffer is full. For example, "ab\r\ncd" stores 4
    /// bytes.
    /// </summary>
    internal int ReadLine (byte[] buffer) {
        int bytesRead = 0;

        while (bytesRead < buffer.Length) {

            int data = ReadByte ();
            if (data == -1)
                break;
            buffer[bytesRead] = (byte) data;
            bytesRead++;

            if (data == 13) {
                //PeekChar
                data = Peek ();
                if (data == 10 && bytesRead < buffer.Length) {
                    data = ReadByte ();
                    buffer[bytesRead] = (byte) data;
                    bytesRead++;
                } else {
                    // A lone CR, or a CR whose LF does not fit, ends the line, and that LF is left
                    // for the next call.
                    data = 10;
                }
            }

            if (data == 10) {
                break;
            }
        }
        return bytesRead;
    }

    public override int Peek () {
        int chr = -1;
        if (bufferPosition < bufferLength) {
            chr = readBuffer[bufferPosition];
        } else {
            // With the window drained, the base stream is at Position, so one byte is read there
            // and the offset restored.
            long position = baseStream.Position;
            chr = baseStream.ReadByte ();
            if (chr != -1)
                baseStream.Position = position;
        }
        return chr;
    }
#endregion // Methods and Properties
}
