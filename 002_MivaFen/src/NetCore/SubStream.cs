namespace MivaFen.NetCore;

using MivaFen.Core;

using System.IO;

#pragma warning disable 1591, 0612, 3021

/// <summary>
///  This class represents a subset of a Stream.  Very useful when your
///  source stream is, say, a file that contains other embedded documents
///  alongside your document of interest.
/// </summary>
internal class SubStream : PdfStream {
#region Fields
    System.IO.Stream baseStream;
    long position;
    long origin;
    long length;
#endregion // Fields
#region Constructors

    ///<summary>
    /// Creates a subset of the input stream starting at the current position with desired length.
    ///</summary>
    internal SubStream (System.IO.Stream stream, long length) {
        this.baseStream = stream;
        this.length = length;
        this.position = 0;
        // The window origin is captured here. Later reads assume the base stream is still
        // positioned at origin + position.
        this.origin = stream.Position;
    }
#endregion // constructors
#region Methods and Properties

    public override long Length {
        get { return length; }
    }

    public override long Position {
        get { return position; }
        set {
            // Moves to values below Length only. Setting it to Length or beyond is ignored without
            // a signal.
            if (value != Position && value < length) {
                position = value;
                long s = baseStream.Seek (origin + position, System.IO.SeekOrigin.Begin);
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
        // Limits count so a read never crosses the window end.
        if ((position + count) > length) {
            count = (int) (length - position);
        }
        int read = baseStream.Read (buffer, offset, count);
        position += read;
        return read;
    }

    public override int ReadByte () {
        if (position < length) {
            // The position advances even if the base stream returns -1.
            position++;
            return baseStream.ReadByte ();
        }
        return -1;
    }

    /// <summary>
    /// Writes go straight to the base stream and do not move position, so the window position goes
    /// out of step with it.
    /// </summary>
    public override void Write (byte[] buffer, int offset, int count) {
        baseStream.Write (buffer, offset, count);
    }

    public override void WriteByte (byte value) {
        baseStream.WriteByte (value);
    }

    /// <summary>
    /// Only changes the window size. The base stream is left untouched.
    /// </summary>
    public override void SetLength (long value) {
        length = value;
    }

    public override void Flush () {
        baseStream.Flush ();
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
            Position = length + offset;
            break;
        }
        return Position;
    }
#endregion // Methods and Properties
}
#pragma warning restore 1591
