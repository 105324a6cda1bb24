namespace MivaFen.Core;

using System;
using System.IO;
using System.ComponentModel;

/// <summary>
/// Represents <see cref="System.IO.Stream" /> used to read and write images.
/// </summary>
[EditorBrowsable (EditorBrowsableState.Never)]
public class PdfImageStream : PdfStream {

#region Fields
    private int stripSize;
    private int height;
    private byte[][] strips;

    private long length;
    private long position;
#endregion // Fields

#region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="PdfImageStream" /> class.
    /// </summary>
    /// <param name="stride">The stride.</param>
    /// <param name="height">The height.</param>
    public PdfImageStream (int stride, int height) {
        // stripSize is the whole image size, so this constructor creates a single strip holding
        // stride * height bytes.
        this.stripSize = stride * height;
        this.height = height;
        strips = new byte[1][];
        for (int i = 0; i < 1; ++i) {
            strips[i] = new byte[stripSize];
        }
        position = 0;
        length = stripSize;
    }

    /// <summary>
    /// The clone shares the strip arrays with the source, so writes through either stream are seen
    /// by both. Only the position is independent.
    /// </summary>
    internal PdfImageStream (PdfImageStream stream) {
        // The strip size is taken from the source so the offset arithmetic matches its strips.
        this.stripSize = stream.stripSize;
        this.height = stream.height;
        strips = stream.strips;
        position = 0;
        length = stream.Length;
    }

#endregion // constructors

#region Methods and Properties

    /// <summary>
    /// Returns the strips of this stream.
    /// </summary>
    [EditorBrowsable (EditorBrowsableState.Never)]
    public byte[][] Strips { get { return strips; } }

    /// <summary>
    /// Gets the length in bytes of the stream.
    /// </summary>
    public override long Length {
        get {
            return length;
        }
    }

    /// <summary>
    /// Sets the strips.
    /// </summary>
    /// <param name="stride">The stride.</param>
    /// <param name="height">The height.</param>
    /// <param name="strips">The strips.</param>
    [EditorBrowsable (EditorBrowsableState.Never)]
    public void SetStrips (int stride, int height, byte[][] strips) {
        // The strip size is stride * height. Every strip except possibly the last must be that
        // size, or the offset arithmetic reads the wrong strip.
        this.stripSize = stride * height;
        this.height = height;
        this.strips = strips;
        position = 0;
        // Length is the sum of the strip lengths, so it may be shorter than strips.Length *
        // stripSize.
        length = 0;
        foreach (byte[] strip in strips) {
            length += strip.Length;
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
            // Setting the position is ignored while the stream is empty. Otherwise the position is
            // clamped to length but not to zero.
            if (length > 0)
                position = (value > length) ? length : value;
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
        if (length == 0 || position == length)
            return 0;

        // For example, with stripSize 1000 and position 2500, this gives strip 2 and offset 500.
        int indexStride = (int) (position / stripSize);
        int indexStrideOffset = (int) (position - indexStride * stripSize);

        int readCount = (int) Math.Min ((length - position), count);

        if (readCount <= (stripSize - indexStrideOffset)) {
            System.Array.Copy (strips[indexStride], indexStrideOffset, buffer, offset, readCount);
        } else {
            // The copy crosses a strip boundary: it finishes the current strip, then copies whole
            // strips until readCount bytes are done.
            System.Array.Copy (strips[indexStride], indexStrideOffset, buffer, offset, stripSize - indexStrideOffset);
            offset += (stripSize - indexStrideOffset);
            indexStride++;
            int left = readCount - (stripSize - indexStrideOffset);
            while (left > 0) {
                int c = Math.Min (left, stripSize);
                System.Array.Copy (strips[indexStride], 0, buffer, offset, c);
                offset += c;
                indexStride++;
                left -= c;
            }
        }

        position += readCount;

        return readCount;
    }

    /// <summary>
    /// Reads the byte from the current stream.
    /// </summary>
    /// <returns>Returns the byte from the current stream.</returns>
    public override int ReadByte () {
        if (position == length)
            return -1;

        int indexStride = (int) (position / stripSize);
        int indexStrideOffset = (int) (position - indexStride * stripSize);

        position++;

        return strips[indexStride][indexStrideOffset];
    }

    /// <summary>
    /// Writes a sequence of bytes to the current stream and advances the current position within this stream by the number of bytes written.
    /// </summary>
    /// <param name="buffer">An array of bytes. This method copies count bytes from buffer to the current stream.</param>
    /// <param name="offset">The zero-based byte offset in buffer at which to begin copying bytes to the current stream.</param>
    /// <param name="count">The number of bytes to be written to the current stream.</param>
    public override void Write (byte[] buffer, int offset, int count) {
        // Writes are limited by strip capacity, not by length; writing past the length extends
        // it.
        if ((position + count) > StripCapacity ()) {
            count = (int) (StripCapacity () - position);
        }

        if (count <= 0)
            return;

        int indexStride = (int) (position / stripSize);
        int indexStrideOffset = (int) (position - indexStride * stripSize);

        if (count <= (stripSize - indexStrideOffset)) {
            System.Array.Copy (buffer, offset, strips[indexStride], indexStrideOffset, count);
        } else {
            // Same strip-crossing split as in Read.
            System.Array.Copy (buffer, offset, strips[indexStride], indexStrideOffset, stripSize - indexStrideOffset);
            offset += (stripSize - indexStrideOffset);
            indexStride++;
            int left = count - (stripSize - indexStrideOffset);
            while (left > 0) {
                int c = Math.Min (left, stripSize);
                System.Array.Copy (buffer, offset, strips[indexStride], 0, c);
                offset += c;
                indexStride++;
                left -= c;
            }
        }

        position += count;
        if (position > length)
            length = position;
    }

    private long StripCapacity () {
        long capacity = 0;
        foreach (byte[] strip in strips) {
            capacity += strip.Length;
        }
        return capacity;
    }

    /// <summary>
    /// Writes the byte to the current stream.
    /// </summary>
    /// <param name="value">The byte to be written to the current stream.</param>
    public override void WriteByte (byte value) {
        // Past capacity the byte is dropped, and the position does not advance.
        if (position < StripCapacity ()) {
            int index = (int) (position / stripSize);
            int indexStrideOffset = (int) (position - index * stripSize);
            strips[index][indexStrideOffset] = value;
            position++;
            if (position > length)
                length = position;
        }
    }

    /// <summary>
    /// Sets the length of the stream.
    /// </summary>
    /// <param name="value">The new length of the stream.</param>
    public override void SetLength (long value) {
        // Changes only the logical length. The strips are neither resized nor cleared.
        length = value;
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
            position = length + offset;
            break;
        }

        // Seek clamps to the range from 0 to length, unlike the Position setter.
        if (position < 0) {
            position = 0;
        }

        if (position > length) {
            position = length;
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
        if (position == length)
            return -1;

        int indexStride = (int) (position / stripSize);
        int indexStrideOffset = (int) (position - indexStride * stripSize);

        return strips[indexStride][indexStrideOffset];
    }

    /// <summary>
    /// Writes all the strips of the current stream to another stream.
    /// </summary>
    /// <param name="stream">A <see cref="T:System.IO.Stream"/> object. </param>
    public override void WriteTo (Stream stream) {
        // Writes every strip in full, regardless of length or position.
        foreach (byte[] strip in strips) {
            stream.Write (strip, 0, strip.Length);
        }
    }

    /// <summary>
    /// Creates a copy of the stream.
    /// </summary>
    /// <returns>The cloned stream.</returns>
    public override PdfStream Clone () {
        return new PdfImageStream (this);
    }

    /// <summary>
    /// Copies the source from its current position to its end in 64 KiB chunks. Write drops
    /// anything beyond strip capacity without reporting it.
    /// </summary>
    internal void LoadFromStream (Stream source) {
        byte[] chunk = new byte[65536];
        int bytesRead = source.Read (chunk, 0, chunk.Length);
        while (bytesRead > 0) {
            Write (chunk, 0, bytesRead);
            bytesRead = source.Read (chunk, 0, chunk.Length);
        }
    }

    /// <summary>
    /// Writes the stream contents to a byte array, regardless of the <see cref="P:System.IO.Stream.Position" /> property.
    /// </summary>
    /// <returns>A new byte array.</returns>
    public override byte[] ToArray () {
        byte[] data = new byte[length];
        int pos = 0;
        int indexStride = 0;
        long left = length;
        while (left > 0) {
            int c = (int) Math.Min (left, stripSize);
            System.Array.Copy (strips[indexStride], 0, data, pos, c);
            pos += c;
            left -= c;
            indexStride++;
        }
        return data;
    }

    internal void CopyToArray (byte[] buffer) {
        int bufferPos = 0;
        int indexStride = 0;
        // Fills at most buffer.Length bytes from the start of the data, ignoring the current
        // position.
        long left = Math.Min (length, buffer.Length);
        while (left > 0) {
            int c = (int) Math.Min (left, stripSize);
            System.Array.Copy (strips[indexStride], 0, buffer, bufferPos, c);
            bufferPos += c;
            left -= c;
            indexStride++;
        }
    }

    /// <summary>
    /// Reads one line, ending at LF, CRLF or a lone CR, with the terminator included. At end of
    /// stream nothing is stored for -1, so buffer must hold the whole line.
    /// </summary>
    internal int ReadLineBytes (byte[] buffer) {
        int bytesRead = 0;
        while (true) {
            int data = ReadByte ();
            if (data == -1)
                break;
            buffer[bytesRead++] = ((byte) data);
            if (data == 13) {
                //PeekChar
                data = Peek ();
                if (data == 10) {
                    data = ReadByte ();
                    buffer[bytesRead++] = ((byte) data);
                }
                // Forces the loop to end after any CR, whether or not an LF followed it.
                data = 10;
            }
            if (data == 10) {
                break;
            }
        }
        return bytesRead;
    }
#endregion // Methods and Properties
}
#pragma warning restore 1591
