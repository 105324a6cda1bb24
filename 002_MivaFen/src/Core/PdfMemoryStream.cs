namespace MivaFen.Core;

using System;
using System.IO;
using System.ComponentModel;

/// <summary>
/// Represents <see cref="System.IO.Stream" /> used to read and write data held in memory.
/// </summary>
[EditorBrowsable (EditorBrowsableState.Never)]
public class PdfMemoryStream : PdfStream {

#region Fields
    private byte[] buffer;

    private long position;
#endregion // Fields

#region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="PdfMemoryStream" /> class.
    /// </summary>
    /// <param name="size">The size.</param>
    public PdfMemoryStream (int size) {
        buffer = new byte[size];
        position = 0;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PdfMemoryStream"/> class.
    /// </summary>
    /// <param name="data">The data.</param>
    public PdfMemoryStream (byte[] data) {
        // The array is used directly, not copied, so changes through the stream appear in data.
        buffer = data;
        position = 0;
    }

#endregion // constructors

#region Methods and Properties

    /// <summary>
    /// Returns the buffer of this stream.
    /// </summary>
    [EditorBrowsable (EditorBrowsableState.Never)]
    public byte[] Buffer { get { return buffer; } }

    /// <summary>
    /// Gets the length in bytes of the stream.
    /// </summary>
    public override long Length {
        get {
            return buffer.Length;
        }
    }

    /// <summary>
    /// Gets or sets the position within the current stream.
    /// </summary>
    public override long Position {
        get {
            return position;
        }

        set {
            // Only upper-bounded. A negative value is stored as given, unlike Seek.
            this.position = (value > buffer.Length) ? buffer.Length : value;
        }
    }

    /// <summary>
    /// When overridden in a derived class, gets a value indicating whether the current stream supports reading.
    /// </summary>
    public override bool CanRead {
        get {
            return true;
        }
    }

    /// <summary>
    /// When overridden in a derived class, gets a value indicating whether the current stream supports writing.
    /// </summary>
    public override bool CanWrite {
        get {
            return true;
        }
    }

    /// <summary>
    /// When overridden in a derived class, gets a value indicating whether the current stream supports seeking.
    /// </summary>
    public override bool CanSeek {
        get {
            return true;
        }
    }

    /// <summary>
    /// Reads a sequence of bytes from the current stream and advances the position within the stream by the number of bytes read.
    /// </summary>
    /// <param name="buffer">An array of bytes. When this method returns, the buffer contains the specified byte array with the values between offset and (offset + count - 1) replaced by the bytes read from the current source.</param>
    /// <param name="offset">The zero-based byte offset in buffer at which to begin storing the data read from the current stream.</param>
    /// <param name="count">The maximum number of bytes to be read from the current stream.</param>
/// <returns>
/// The total number of bytes read into the buffer. This can be less than the number of bytes requested if that number of bytes are not currently available, or zero if the end of the stream is reached.
/// </returns>
    public override int Read (byte[] buffer, int offset, int count) {
        if (this.buffer.Length == 0 || position == this.buffer.Length)
            return 0;

        int readCount = (int) Math.Min ((this.buffer.Length - position), count);

        System.Buffer.BlockCopy (this.buffer, (int) position, buffer, offset, readCount);

        position += readCount;

        return readCount;
    }

    /// <summary>
    /// Reads the byte from the current stream.
    /// </summary>
    /// <returns>Returns the byte from the current stream.</returns>
    public override int ReadByte () {
        if (position == buffer.Length)
            return -1;

        return buffer[position++];
    }

    /// <summary>
    /// Writes a sequence of bytes to the current stream and advances the current position within this stream by the number of bytes written.
    /// </summary>
    /// <param name="buffer">An array of bytes. This method copies count bytes from buffer to the current stream.</param>
    /// <param name="offset">The zero-based byte offset in buffer at which to begin copying bytes to the current stream.</param>
    /// <param name="count">The number of bytes to be written to the current stream.</param>
    public override void Write (byte[] buffer, int offset, int count) {
        // Writes are truncated at the array end.
        int bytesToCopy = (int) Math.Min (this.buffer.Length - position, count);

        if (bytesToCopy > 0) {
            System.Buffer.BlockCopy (buffer, offset, this.buffer, (int) position, bytesToCopy);
            // This advances by bytesToCopy, so a write truncated at the end leaves position at Length.
            position += bytesToCopy;
        }
    }

    /// <summary>
    /// Writes the byte to the current stream.
    /// </summary>
    /// <param name="value">The byte to be written to the current stream.</param>
    public override void WriteByte (byte value) {
        if (position < buffer.Length) {
            buffer[position++] = value;
        }
    }

    /// <summary>
    /// Sets the length of the stream.
    /// </summary>
    /// <param name="value">The new length of the stream.</param>
    public override void SetLength (long value) {
        // Resizing reallocates and keeps the common prefix. A larger size is zero-filled.
        // Shrinking moves a position past the new end back to it.
        if (value != buffer.Length) {
            byte[] newBuffer = new byte[value];
            int len = Math.Min (buffer.Length, newBuffer.Length);
            System.Buffer.BlockCopy (buffer, 0, newBuffer, 0, len);
            buffer = newBuffer;
            if (position > buffer.Length)
                position = buffer.Length;
        }
    }

    /// <summary>
    /// When overridden in a derived class, clears all buffers for this stream and causes any buffered data to be written to the underlying device.
    /// </summary>
    public override void Flush () {
    }

    /// <summary>
    /// Sets the position within the current stream.
    /// </summary>
    /// <param name="offset">A byte offset relative to the origin parameter.</param>
    /// <param name="origin">A value of type <see cref="System.IO.SeekOrigin" /> indicating the reference point used to obtain the new position.</param>
    /// <returns>
    /// The new position within the current stream.
    /// </returns>
    public override long Seek (long offset, SeekOrigin origin) {
        switch (origin) {
        case System.IO.SeekOrigin.Begin:
            position = offset;
            break;
        case System.IO.SeekOrigin.Current:
            position += offset;
            break;
        case System.IO.SeekOrigin.End:
            position = buffer.Length + offset;
            break;
        }

        if (position < 0) {
            position = 0;
        }

        if (position > buffer.Length) {
            position = buffer.Length;
        }

        return position;
    }

    /// <summary>
    /// Returns the next available byte but does not consume it.
    /// </summary>
    /// <returns>
    /// An integer representing the next byte to be read, or -1 if the end of the stream is reached.
    /// </returns>
    public override int Peek () {
        if (position == buffer.Length)
            return -1;

        return buffer[position];
    }

    /// <summary>
    /// Writes a portion of the current <see cref="T:MivaFen.Core.PdfStream"/> to another stream.
    /// </summary>
    /// <param name="stream">A <see cref="T:System.IO.Stream"/> object. </param>
    public override void WriteTo (Stream stream) {
        stream.Write (buffer, 0, buffer.Length);
    }

    /// <summary>
    /// Creates a copy of the stream.
    /// </summary>
    /// <returns>The cloned stream.</returns>
    public override PdfStream Clone () {
        // Shares the same array. The clone is a second cursor over the same bytes, not a copy.
        return new PdfMemoryStream (buffer) { position = 0 };
    }

    /// <summary>
    /// Writes the stream contents to a byte array, regardless of the <see cref="P:System.IO.Stream.Position" /> property.
    /// </summary>
    /// <returns>A new byte array.</returns>
    public override byte[] ToArray () {
        // Returns the backing array itself, so callers changing it change the stream.
        return buffer;
    }
#endregion // Methods and Properties
}
#pragma warning restore 1591
