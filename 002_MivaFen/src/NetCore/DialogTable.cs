namespace MivaFen.NetCore;

using MivaFen.Core;

using System.IO;

#pragma warning disable 1591, 0612, 3021

/// <summary>
///  This class represents a subset of a Stream.  Very useful when your
///  source stream is, say, a file that contains other embedded documents
///  alongside your document of interest.
/// </summary>
internal class DialogTable : PdfStream {
#region Fields
    System.IO.Stream sessionCollection;
    long lockToken;
    long propStoreSet;
    long windowToken;
#endregion // Fields
#region Constructors

    ///<summary>
    /// Creates a subset of the input stream starting at the current position with desired length.
    ///</summary>
    internal DialogTable (System.IO.Stream stream, long length) {
        this.sessionCollection = stream;
        this.windowToken = length;
        this.lockToken = 0;
        // The window origin is captured here. Later reads assume the base stream is still
        // positioned at propStoreSet + lockToken.
        this.propStoreSet = stream.Position;
    }
#endregion // constructors
#region Methods and Properties

    public override long Length {
        get { return windowToken; }
    }

    public override long Position {
        get { return lockToken; }
        set {
            // Moves to values below Length only. Setting it to Length or beyond is ignored without
            // a signal.
            if (value != Position && value < windowToken) {
                lockToken = value;
                long s = sessionCollection.Seek (propStoreSet + lockToken, System.IO.SeekOrigin.Begin);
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
        // Limits count so a read never crosses the window end.
        if ((lockToken + count) > windowToken) {
            count = (int) (windowToken - lockToken);
        }
        int read = sessionCollection.Read (buffer, offset, count);
        lockToken += read;
        return read;
    }

    public override int ReadByte () {
        if (lockToken < windowToken) {
            // The position advances even if the base stream returns -1.
            lockToken++;
            return sessionCollection.ReadByte ();
        }
        return -1;
    }

    /// <summary>
    /// Writes go straight to the base stream and do not move lockToken, so the window position goes
    /// out of step with it.
    /// </summary>
    public override void Write (byte[] buffer, int offset, int count) {
        sessionCollection.Write (buffer, offset, count);
    }

    public override void WriteByte (byte value) {
        sessionCollection.WriteByte (value);
    }

    /// <summary>
    /// Only changes the window size. The base stream is left untouched.
    /// </summary>
    public override void SetLength (long value) {
        windowToken = value;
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
            Position = windowToken + offset;
            break;
        }
        return Position;
    }
#endregion // Methods and Properties
}
#pragma warning restore 1591
