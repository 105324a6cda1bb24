namespace MivaFen.NetCore;

using MivaFen.Core;

using System;
using System.IO;

#pragma warning disable 1591, 0612, 3021

/// <summary>
/// Read-ahead wrapper over another stream: holds up to 64 KiB starting at the base stream offset
/// childMessage, so that Peek and single-byte reads seldom touch the base stream.
/// </summary>
internal class ComponentHelper : PdfStream {
#region Fields
    System.IO.Stream sessionCollection;
    byte[] nodeToken;
    int previousColor;
    int valuesInstance;
    long childMessage;
#endregion // Fields
#region Constructors

    /// <summary>
    /// Buffering starts at the stream's current position, so the base stream must be positioned
    /// before construction.
    /// </summary>
    internal ComponentHelper (System.IO.Stream stream) {
        this.sessionCollection = stream;
        valuesInstance = 0;
        childMessage = stream.Position;
        nodeToken = new byte[65536];
        // The base stream's position is now past the buffered block, not at the logical Position.
        previousColor = stream.Read (nodeToken, 0, nodeToken.Length);
    }
#endregion // constructors
#region Methods and Properties

    public override long Length {
        get {
            return sessionCollection.Length;
        }
    }

    public override long Position {
        get {
            return childMessage + valuesInstance;
        }

        set {
            // Leaves the buffer alone when the position does not change, so repeated sets do no
            // I/O.
            if (value == Position)
                return;

            if (value == childMessage) {
                valuesInstance = 0;
                return;
            }

            // A backward seek before the buffer start refills from the new position rather than
            // reusing old data.
            if (value < childMessage) {
                sessionCollection.Position = value;
                childMessage = sessionCollection.Position;
                valuesInstance = 0;
                previousColor = sessionCollection.Read (nodeToken, 0, nodeToken.Length);
                return;
            }

            // Inside the filled part of the buffer only the offset moves. Past it, including
            // exactly at the end, a refill is done.
            if (value - childMessage < previousColor) {
                valuesInstance = (int) (value - childMessage);
            } else {
                sessionCollection.Position = value;
                childMessage = sessionCollection.Position;
                valuesInstance = 0;
                previousColor = sessionCollection.Read (nodeToken, 0, nodeToken.Length);
            }
        }
    }

    public override bool CanRead {
        get {
            return sessionCollection.CanRead;
        }
    }

    public override bool CanWrite {
        get {
            return sessionCollection.CanWrite;
        }
    }

    public override bool CanSeek {
        get {
            return sessionCollection.CanSeek;
        }
    }

    public override int Read (byte[] buffer, int offset, int count) {
        // Takes first from what is left in the buffer. For example, with 100 of 300 buffered bytes
        // used and count 500, 200 bytes come from the buffer and 300 from the base stream.
        int read = count < (previousColor - valuesInstance) ? count : (previousColor - valuesInstance);
        System.Array.Copy (nodeToken, valuesInstance, buffer, offset, read);
        valuesInstance += read;
        count -= read;
        offset += read;
        bool positionSet = false;
        if (count > 0) {
            read += sessionCollection.Read (buffer, offset, count);
            positionSet = true;
        } else if (valuesInstance == previousColor) {
            // The buffer was drained exactly, so the base stream is placed at its end before the
            // refill to keep Position continuous.
            sessionCollection.Position = childMessage + previousColor;
            positionSet = true;
        }
        if (positionSet) {
            childMessage = sessionCollection.Position;
            valuesInstance = 0;
            previousColor = sessionCollection.Read (nodeToken, 0, nodeToken.Length);
        }
        return read;
    }

    public override int ReadByte () {
        if (valuesInstance == previousColor) {
            // Moves the window forward by the block just consumed. This relies on the base stream
            // offset matching childMessage.
            childMessage += previousColor;
            sessionCollection.Position = childMessage;
            valuesInstance = 0;
            previousColor = sessionCollection.Read (nodeToken, 0, nodeToken.Length);
        }
        if (valuesInstance < previousColor)
            return nodeToken[valuesInstance++];
        return -1;
    }

    public override void Write (byte[] buffer, int offset, int count) {
        sessionCollection.Write (buffer, offset, count);
    }

    public override void WriteByte (byte value) {
        sessionCollection.WriteByte (value);
    }

    public override void SetLength (long value) {
        sessionCollection.SetLength (value);
    }

    public override void Flush () {
        sessionCollection.Flush ();
    }

    public override long Seek (long offset, System.IO.SeekOrigin origin) {
        switch (origin) {
        case System.IO.SeekOrigin.Begin:
            Position = offset;
            break;
        case System.IO.SeekOrigin.Current:
            Position += offset;
            break;
        case System.IO.SeekOrigin.End:
            Position = sessionCollection.Length + offset;
            break;
        }
        return Position;
    }

    /// <summary>
    /// Reads one line, ending at LF, CRLF or a lone CR, into buffer. The terminator is included and
    /// the number of bytes stored is returned.
    /// </summary>
    internal int BuildCondition (byte[] buffer) {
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
                    // A lone CR is treated as a line end, and the byte after it is left unread.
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
        if (valuesInstance < previousColor) {
            chr = nodeToken[valuesInstance];
        } else {
            long position = sessionCollection.Position;
            chr = sessionCollection.ReadByte ();
            // Restores the base position only when a byte was read. At end of stream nothing was
            // consumed.
            if (chr != -1)
                sessionCollection.Position = position;
        }
        return chr;
    }
#endregion // Methods and Properties
}
