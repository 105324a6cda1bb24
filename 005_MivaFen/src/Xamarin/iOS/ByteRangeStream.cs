/*
 * Presents two byte ranges of another stream as one forward-only readable stream. Read walks the
 * first range and then jumps to the second. Reset rewinds to the first range, and ToArray reads
 * both ranges straight into one array.
 */
using System;
using System.IO;

namespace MivaFen.Xamarin.iOS;

internal class ByteRangeStream : Stream
{
    private Stream baseStream;

    /// <summary>
    /// Four values: the start and length of the first range, then the start and length of the
    /// second; Length is the sum of the two lengths.
    /// </summary>
    private long[] byteRange;

    private int rangeIndex;

    public override long Length => byteRange[1] + byteRange[3];

    public override bool CanRead => true;

    public override bool CanSeek => false;

    public override bool CanWrite => false;

    /// <summary>
    /// Always reports 0 and ignores sets, and Seek returns -1, so the stream can only be rewound
    /// through Reset.
    /// </summary>
    public override long Position
    {
        get
        {
            return 0L;
        }
        set
        {
        }
    }

    internal ByteRangeStream(Stream baseStream, long[] byteRange)
    {
        if (byteRange == null)
        {
            throw new ArgumentNullException(SelectionResolver.NavigateProcess(141760));
        }
        if (byteRange.Length != 4)
        {
            throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(141819));
        }
        this.baseStream = baseStream;
        this.byteRange = byteRange;
        rangeIndex = 0;
        baseStream.Position = byteRange[rangeIndex];
    }

    internal void Reset()
    {
        rangeIndex = 0;
        baseStream.Position = byteRange[rangeIndex];
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        if (rangeIndex >= byteRange.Length / 2)
        {
            return 0;
        }
        // Reads up to the end of the current range, then moves on once: with {0, 100, 150, 50}, a
        // Read of 120 takes 100 bytes, jumps to 150 and takes 20; the next call returns 30, then
        // 0.
        int length = (int)Math.Min(byteRange[2 * rangeIndex] + byteRange[2 * rangeIndex + 1] - baseStream.Position, count);
        baseStream.Read(buffer, offset, length);
        offset += length;
        int total = length;
        if (length < count)
        {
            rangeIndex++;
            if (rangeIndex < byteRange.Length / 2)
            {
                baseStream.Position = byteRange[2 * rangeIndex];
                length = (int)Math.Min(byteRange[2 * rangeIndex] + byteRange[2 * rangeIndex + 1] - baseStream.Position, count - length);
                baseStream.Read(buffer, offset, length);
                total += length;
            }
        }
        return total;
    }

    internal byte[] ToArray()
    {
        byte[] data = new byte[byteRange[1] + byteRange[3]];
        // Reads the first range from offset 0 and moves the base stream, so call Reset before
        // using Read again.
        baseStream.Seek(0L, SeekOrigin.Begin);
        baseStream.Read(data, 0, (int)byteRange[1]);
        baseStream.Seek(byteRange[2], SeekOrigin.Begin);
        baseStream.Read(data, (int)byteRange[1], (int)byteRange[3]);
        return data;
    }

    public override void Flush()
    {
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        return -1L;
    }

    public override void SetLength(long value)
    {
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
    }
}
