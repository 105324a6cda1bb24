/*
 * Read-only stream presenting two byte ranges of an underlying stream as one contiguous sequence.
 * Ranges are given as {offset0, length0, offset1, length1}, so Length is length0 plus length1.
 * Reading moves the underlying stream's position. Position always reports 0 and seeking is
 * unsupported, so OrderMenuItem is the only way to restart.
 */
using System;
using System.IO;
using System.Linq;
using MivaFen.DigitalSignatures;
using MivaFen.DigitalSignatures.Asn1;
using MivaFen.DigitalSignatures.X509;
namespace MivaFen.Xamarin.Android
{
internal class QueueDictionary : Stream
{
  private Stream baseStream;

  private long[] byteRanges;

  private int rangeIndex;

  internal QueueDictionary(Stream source, long[] offsets)
  {
    if (offsets == null)
    {
      throw new ArgumentNullException(FunctionResolver.OpenNode(141760));
    }

    // Exactly two offset/length pairs are required.
    if (offsets.Length != 4)
    {
      throw new ArgumentOutOfRangeException(FunctionResolver.OpenNode(141819));
    }

    baseStream = source;
    byteRanges = offsets;
    rangeIndex = 0;
    source.Position = offsets[rangeIndex];
  }

  /// <summary>
  /// Rewinds to the start of the first range so the data can be read again.
  /// </summary>
  internal void OrderMenuItem()
  {
    rangeIndex = 0;
    baseStream.Position = byteRanges[rangeIndex];
  }

  public override bool CanRead => true;

  public override bool CanSeek => false;

  public override bool CanWrite => false;

    public override long Length => byteRanges[1] + byteRanges[3];

   public override long Position
   {
    get => 0;
    set { }
  }

  /// <summary>
  /// A call can cross at most one range boundary. For example, with ranges {0,100,200,50} and count
  /// 120 from position 0, it reads 100 bytes, jumps to 200 and reads 20 more, returning 120.
  /// </summary>
  public override int Read(byte[] buffer, int offset, int count)
  {
    // All ranges have been consumed.
    if (rangeIndex >= byteRanges.Length / 2)
    {
      return 0;
    }

    long rangeEnd = byteRanges[2 * rangeIndex] + byteRanges[2 * rangeIndex + 1];
    int bytesToRead = (int)Math.Min(rangeEnd - baseStream.Position, count);
    baseStream.Read(buffer, offset, bytesToRead);
    offset += bytesToRead;
    int result = bytesToRead;
    if (bytesToRead < count)
    {
      rangeIndex++;
      if (rangeIndex < byteRanges.Length / 2)
      {
        baseStream.Position = byteRanges[2 * rangeIndex];
        rangeEnd = byteRanges[2 * rangeIndex] + byteRanges[2 * rangeIndex + 1];
        bytesToRead = (int)Math.Min(rangeEnd - baseStream.Position, count - bytesToRead);
        baseStream.Read(buffer, offset, bytesToRead);
        result += bytesToRead;
      }
    }

    return result;
  }

  /// <summary>
  /// Returns both ranges joined in one array, reading the first range from the start of the
  /// underlying stream.
  /// </summary>
  internal byte[] QuoteSolution()
  {
    var array = new byte[byteRanges[1] + byteRanges[3]];
    baseStream.Seek(0L, SeekOrigin.Begin);
    baseStream.Read(array, 0, (int)byteRanges[1]);
    baseStream.Seek(byteRanges[2], SeekOrigin.Begin);
    baseStream.Read(array, (int)byteRanges[1], (int)byteRanges[3]);
    return array;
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
}
