/*
 * Writes image data as a little-endian TIFF: an optional file header, one image file directory
 * (IFD), resolution rationals, an optional 16-bit color map, then the pixel data, which is stored
 * raw, zlib-wrapped deflate or LZW. EncodeFrame writes the IFD with provisional values, and
 * WriteImageDataAndOffsets then seeks back to patch the StripByteCounts entry and the next-IFD
 * offset once the compressed size is known. The pixels come from either the base input stream or
 * an image data provider, and every branch checks imageDataProvider first. Multi-frame output
 * relies on each frame predicting the next IFD position as the data start plus the data size.
 */
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Uwp;

namespace MivaFen.Imaging.Tiff
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class TiffEncoder : ImageEncoder
  {
    /// <summary>
    /// Byte length of the provider's image data, used as the uncompressed strip size only when an
    /// imageDataProvider is set.
    /// </summary>
    long m_ImageDataLength;

    int m_DpiX;

    int m_DpiY;

    /// <summary>
    /// Palette as RGB byte triplets, three bytes per color, that EncodeFrame expands into a TIFF
    /// ColorMap.
    /// </summary>
    byte[] m_Palette;

    bool m_IncludeAlphaChannel;

    /// <summary>
    /// TIFF PhotometricInterpretation value; it also selects the samples per pixel in
    /// GetSamplesPerPixel.
    /// </summary>
    short m_PhotometricInterpretation;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public TiffEncoder(int width, int height, PdfStream input)
      : base(width, height, input)
    {
      m_DpiX = 96;
      m_DpiY = 96;
      m_PhotometricInterpretation = (short)0;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public TiffEncoder(int width, int height, IImageDataProvider imageDataProvider, long imageDataLength)
      : base(width, height, imageDataProvider)
    {
      m_DpiX = 96;
      m_DpiY = 96;
      m_PhotometricInterpretation = (short)0;

      m_ImageDataLength = imageDataLength;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int DpiX
    {
      get { return m_DpiX; }
      set { m_DpiX = value; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int DpiY
    {
      get { return m_DpiY; }
      set { m_DpiY = value; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public byte[] Palette
    {
      get { return m_Palette; }
      set { m_Palette = value; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool IncludeAlphaChannel
    {
      get { return m_IncludeAlphaChannel; }
      set { m_IncludeAlphaChannel = value; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public short PhotometricInterpretation
    {
      get { return m_PhotometricInterpretation; }
      set { m_PhotometricInterpretation = value; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void Encode(Stream outputStream)
    {
      // frameType 0x3 writes the file header and marks this as the last frame, and compression 1
      // selects Zip.
      EncodeFrame(outputStream, 0x3, 1, 0);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void EncodeFrame(Stream outputStream, int frameType, int compression, int frameNumber)
    {
      TiffCompression tiffCompression;
      if (compression == 0)
      {
        tiffCompression = TiffCompression.Uncompressed;
      }
      else if (compression == 1)
      {
        tiffCompression = TiffCompression.Zip;
      }
      else
      {
        tiffCompression = TiffCompression.LZW;
      }

      BinaryWriter tw = new BinaryWriter(outputStream);
      // Bit 0x2 writes the "II", 42 header, whose first-IFD offset of 8 holds only if the header
      // starts at stream offset 0.
      if ((frameType & 0x2) == 0x2)
      {
        tw.Write((short)0x4949);
        tw.Write((short)0x2A);
        tw.Write(8);
      }
      long pos = outputStream.Position;

      // Counts the IFD entries written below: 15 base tags, plus ColorMap and ExtraSamples when
      // used; a wrong count corrupts the directory.
      short entriesCount = m_Palette != null ? (short)16 : (short)15;
      if (IncludeAlphaChannel)
      {
        entriesCount++;
      }

      int rowsPerStrip = GetRowsPerStrip();
      // Rounds up, e.g. height 50 with 16 rows per strip gives (50 + 15) / 16 = 4 strips;
      // rowsPerStrip must be positive.
      int stripCount = (height + rowsPerStrip - 1) / rowsPerStrip;

      tw.Write(entriesCount);

      WriteIFDEntry(tw, (short)256, (short)4, width);
      WriteIFDEntry(tw, (short)257, (short)4, height);
      WriteIFDEntry(tw, (short)258, (short)3, bitsPerComponent);
      // For photometric 0 or 1 at 1 bit per component, the Compression tag is set to 4 whatever
      // tiffCompression is.
      if (m_PhotometricInterpretation == 0 || m_PhotometricInterpretation == 1)
      {
        if (bitsPerComponent == 1)
          WriteIFDEntry(tw, (short)259, (short)3, 4);
        else
          WriteIFDEntry(tw, (short)259, (short)3, (int)tiffCompression);
      }
      else
        WriteIFDEntry(tw, (short)259, (short)3, (int)tiffCompression);


      WriteIFDEntry(tw, (short)0x106, (short)3, (int)m_PhotometricInterpretation);
      WriteIFDEntry(tw, (short)0x10A, (short)3, 1);

      int paletteSize = m_Palette != null ? (m_Palette.Length) * 2 : 0;
      // The data start follows the entry count (2), the entries (12 each), the next-IFD offset
      // (4), the X and Y rationals (8 each) and the color map; e.g. pos 8 with 15 entries and no
      // palette gives 8 + 2 + 180 + 4 + 16 = 210.
      long offsetToStripOffsets = pos + 2 + entriesCount * 12 + 4 + 8 + 8 + paletteSize;

      WriteIFDEntry(tw, (short)0x111, (short)4, (uint)offsetToStripOffsets, stripCount);

      int samplesPerPixel = GetSamplesPerPixel();

      WriteIFDEntry(tw, (short)277, (short)3, samplesPerPixel);

      if (IncludeAlphaChannel)
      {
        WriteIFDEntry(tw, (short)0x152, (short)3, 1);
      }

      WriteIFDEntry(tw, (short)(278), (short)4, rowsPerStrip);

      tw.Flush();
      // Records where the StripByteCounts entry starts so that WriteImageDataAndOffsets can
      // rewrite it after compression.
      long offsetToStripByteCounts = tw.BaseStream.Position;
      if (stripCount == 1)
      {
        // With one strip the count is stored inline, so it starts as the uncompressed length and
        // is replaced when the data is compressed.
        WriteIFDEntry(tw, (short)0x117, (short)4, GetStripByteCounts(), 1);
      }
      else
      {
        WriteIFDEntry(tw, (short)0x117, (short)4, (int)(offsetToStripOffsets + stripCount * 4), stripCount);
      }
      // The resolution rationals sit 16 and 8 bytes before the color map, matching the writes at
      // the dpi lines below.
      WriteIFDEntry(tw, (short)0x11A, (short)5, (int)offsetToStripOffsets - paletteSize - 16);
      WriteIFDEntry(tw, (short)0x11B, (short)5, (int)offsetToStripOffsets - paletteSize - 8);
      WriteIFDEntry(tw, (short)0x124, (short)4, 0);
      WriteIFDEntry(tw, (short)0x125, (short)4, 0);
      WriteIFDEntry(tw, (short)0x128, (short)3, 2);

      if (m_Palette != null)
      {
        WriteIFDEntry(tw, (short)(320), (short)3, (int)offsetToStripOffsets - paletteSize, m_Palette.Length);
      }

      tw.Flush();
      long offsetToNextIFD = 0;
      bool exceed4GB = false;

      // Bit 0x1 marks the last frame, which gets a zero next-IFD offset.
      if ((frameType & 0x1) == 0x1)
      {
        tw.Write(0);
      }
      else
      {
        offsetToNextIFD = tw.BaseStream.Position;
        // An uncompressed frame whose end would not fit in a 32-bit offset gets a zero offset and
        // throws only after its data is written.
        if (((offsetToStripOffsets + GetStripByteCounts()) >= 4294967295U) && tiffCompression == TiffCompression.Uncompressed)
        {
          tw.Write(0);
          exceed4GB = true;
        }
        else
        {
          // Predicts the next IFD directly after this frame's data; compressed frames patch this
          // value later.
          tw.Write((uint)offsetToStripOffsets + GetStripByteCounts());
        }
      }

      // Each rational is dpi over 1, and ResolutionUnit 2 above gives inches.
      tw.Write(m_DpiX);
      tw.Write(1);
      tw.Write(m_DpiY);
      tw.Write(1);

      tw.Flush();

      if (m_Palette != null)
      {
        // Widens each 8-bit channel to 16 bits by repeating the byte (0xAB becomes 0xABAB, 255
        // becomes 65535) and groups all reds, then all greens, then all blues, e.g. with two
        // colors the reds fill bytes 0 to 3 and the greens fill bytes 4 to 7.
        byte[] tableBytes = new byte[paletteSize];
        int i = 0;
        int l = m_Palette.Length / 3;
        int n = 0;
        while (n < l)
        {
          tableBytes[2 * i] = m_Palette[3 * i];
          tableBytes[2 * i + 1] = m_Palette[3 * i];
          tableBytes[2 * (i + l)] = m_Palette[3 * i + 1];
          tableBytes[2 * (i + l) + 1] = m_Palette[3 * i + 1];
          tableBytes[2 * (i + 2 * l)] = m_Palette[3 * i + 2];
          tableBytes[2 * (i + 2 * l) + 1] = m_Palette[3 * i + 2];
          n = n + 1;
          i = i + 1;
        }
        outputStream.Write(tableBytes, 0, paletteSize);
      }

      // Reserves zeroed room for the strip offset and byte count arrays, written only when there
      // is more than one strip.
      byte[] bytes = new byte[stripCount * 4 * 2];
      if (stripCount > 1)
      {
        tw.Write(bytes);
      }
      tw.Flush();
      WriteImageDataAndOffsets(tw, tiffCompression, (uint)offsetToStripOffsets, (uint)offsetToStripByteCounts, (uint)offsetToNextIFD, stripCount, frameNumber);
      // Raised only after the whole frame has been written; Close also closes outputStream.
      if (exceed4GB)
      {
        tw.Close();
        throw new TiffEncodeException("Tiff image is larger than 4GB.", frameNumber + 1);
      }
    }

    protected void WriteIFDEntry(BinaryWriter tiffWriter, short tag, short type, int entryValue)
    {
      WriteIFDEntry(tiffWriter, tag, type, entryValue, 1);
    }

    /// <summary>
    /// Writes one 12-byte IFD entry: tag, type, count and a 4-byte value. Little-endian output
    /// leaves a SHORT value in the field's first two bytes.
    /// </summary>
    protected void WriteIFDEntry(BinaryWriter tiffWriter, short tag, short type, int entryValue, int valueCount)
    {
      tiffWriter.Write(tag);
      tiffWriter.Write(type);
      tiffWriter.Write(valueCount);
      tiffWriter.Write(entryValue);
    }

    protected void WriteIFDEntry(BinaryWriter tiffWriter, short tag, short type, uint entryValue, int valueCount)
    {
      tiffWriter.Write(tag);
      tiffWriter.Write(type);
      tiffWriter.Write(valueCount);
      tiffWriter.Write(entryValue);
    }

    /// <summary>
    /// Returning the full height keeps each frame to a single strip unless a subclass overrides
    /// this.
    /// </summary>
    protected virtual int GetRowsPerStrip()
    {
      return height;
    }

    /// <summary>
    /// The uint cast truncates lengths above 4 GB.
    /// </summary>
    protected virtual uint GetStripByteCounts()
    {
      if (imageDataProvider != null)
      {
        return (uint)m_ImageDataLength;
      }
      else
      {
        return (uint)input.Length;
      }
    }

    /// <summary>
    /// Photometric 0, 1 and 3 use one sample, 2 uses three or four with alpha, 5 uses four, and any
    /// other value falls back to one.
    /// </summary>
    int GetSamplesPerPixel()
    {
      int samplesPerPixel = 1;
      if (m_PhotometricInterpretation == 0 || m_PhotometricInterpretation == 1 || m_PhotometricInterpretation == 3)
      {
        samplesPerPixel = 1;
      }
      else if (m_PhotometricInterpretation == 2)
      {
        samplesPerPixel = 3;
        if (IncludeAlphaChannel)
        {
          samplesPerPixel++;
        }
      }
      else if (m_PhotometricInterpretation == 5)
      {
        samplesPerPixel = 4;
      }

      return samplesPerPixel;
    }

    /// <summary>
    /// Compresses the whole input stream at once, then patches the byte count and next-IFD offset
    /// using int offsets; uncompressed input is copied as is.
    /// </summary>
    protected virtual void WriteImageDataAndOffsetsOld(BinaryWriter tw, TiffCompression tiffCompression, int stripOffsets, int offsetToStripByteCount, int offsetToNextIFD, int stripCount)
    {

      if (tiffCompression != TiffCompression.Uncompressed)
      {
        long pos = tw.BaseStream.Position;
        long size = 0;
        if (tiffCompression == TiffCompression.Zip)
        {
          size = Filter.FlateEncode(input, tw.BaseStream);
        }
        else
        {
          LzwFilter lzwFilter = new LzwFilter(new PdfCosDictionary());
          lzwFilter.Encode(input, tw.BaseStream);
          size = tw.BaseStream.Position - pos;
        }

        tw.Flush();

        pos += size;
        tw.Seek(offsetToStripByteCount, SeekOrigin.Begin);
        WriteIFDEntry(tw, (short)0x117, (short)4, (int)size);
        if (offsetToNextIFD > 0)
        {
          long offset = tw.Seek(offsetToNextIFD, SeekOrigin.Begin);
          tw.Write((int)(stripOffsets + size));
        }
        tw.Seek((int)pos, SeekOrigin.Begin);
      }
      else
      {
        input.WriteTo(tw.BaseStream);
      }
    }

    protected virtual void WriteImageDataAndOffsets(BinaryWriter tw, TiffCompression tiffCompression, uint stripOffsets, uint offsetToStripByteCount, uint offsetToNextIFD, int stripCount, int frameNumber)
    {
      if (tiffCompression != TiffCompression.Uncompressed)
      {
        long pos = tw.BaseStream.Position;

        // One packed row, e.g. width 10, one sample, 1 bit: (10 + 7) / 8 = 2 bytes.
        byte[] lineBuffer = new byte[(width * GetSamplesPerPixel() * bitsPerComponent + 7) / 8];

        long size = 0;
        if (tiffCompression == TiffCompression.Zip)
        {
          // A fixed 262144-byte buffer that the deflate output is drained from after every row.
          byte[] outBuffer = new byte[(new byte[65536].Length) * 4];
          MemoryStream outStream = new MemoryStream(outBuffer);
          // Writes a zlib stream by hand: the 0x78 0x9C header, raw deflate from DeflateStream,
          // then an Adler-32 trailer.
          byte[] hdr = new byte[2];
          hdr[0] = 0x78;
          hdr[1] = 0x9C;
          tw.BaseStream.Write(hdr, 0, 2);
          // adler and status are the two Adler-32 running sums, which start at 1 and 0.
          uint adler = 1;
          uint status = 0;

          if (imageDataProvider != null)
          {
            size = CompressProviderRows(tw.BaseStream, lineBuffer, outBuffer, outStream, ref adler, ref status);
          }
          else
          {
            size = CompressInputRows(tw.BaseStream, lineBuffer, outBuffer, outStream, ref adler, ref status);
          }

          // Counts the two header bytes, then the deflate bytes still held in outBuffer after the
          // DeflateStream was disposed.
          size += 2;
          tw.BaseStream.Write(outBuffer, 0, (int)outStream.Position);
          size += outStream.Position;

          // The trailer is big-endian, status then adler; each is below 65521, so it fits in two
          // bytes.
          byte[] b = new byte[4];
          b[0] = (byte)(status >> 8);
          b[1] = (byte)status;
          b[2] = (byte)(adler >> 8);
          b[3] = (byte)adler;
          tw.BaseStream.Write(b, 0, 4);
          size += 4;

        }
        else
        {
          if (imageDataProvider != null)
          {
            // Provider rows are passed in order to RemoveDomain after EditView and AddTextFile,
            // and ChangeComponent runs after the last row; the size is the change in stream
            // position.
            MethodToken lzwEncoder = new MethodToken(new ActionAttribute(tw.BaseStream), "");
            lzwEncoder.EditView();
            lzwEncoder.AddTextFile();
            for (int i = 0; i < height; i++)
            {
              imageDataProvider.ReadProcessedImageLine(i, lineBuffer, 0, lineBuffer.Length);
              lzwEncoder.RemoveDomain(lineBuffer, 0, lineBuffer.Length);
            }
            lzwEncoder.ChangeComponent();
          }
          else
          {
            LzwFilter lzwFilter = new LzwFilter(new PdfCosDictionary());
            lzwFilter.Encode(input, tw.BaseStream);
          }
          size = tw.BaseStream.Position - pos;
        }

        tw.Flush();

        pos += size;
        // Rewrites the whole StripByteCounts entry with the real size; this is correct only while
        // there is a single strip.
        tw.BaseStream.Seek(offsetToStripByteCount, SeekOrigin.Begin);
        WriteIFDEntry(tw, (short)0x117, (short)4, (int)size);
        if (offsetToNextIFD > 0)
        {
          tw.Flush();
          tw.BaseStream.Seek(offsetToNextIFD, SeekOrigin.Begin);
          // Like the uncompressed check, a frame ending beyond 32-bit offsets zeroes the link,
          // closes the stream and throws.
          if ((((ulong)stripOffsets + (ulong)(size)) >= 4294967295U))
          {
            tw.Write(0);
            tw.Flush();
            tw.Close();
            throw new TiffEncodeException("Tiff image is larger than 4GB.", frameNumber + 1);
          }
          else
          {
            tw.Write((uint)(stripOffsets + size));
          }
        }
        // Returns to the end of the data so the next frame is written after it.
        tw.BaseStream.Seek(pos, SeekOrigin.Begin);
      }
      else
      {
        if (imageDataProvider != null)
        {
          // Each uncompressed provider row takes one byte per sample, width times the sample
          // count.
          int count = GetSamplesPerPixel();
          byte[] imageRowBuffer = new byte[width * count];
          for (int i = 0; i < height; i++)
          {
            imageDataProvider.ReadProcessedImageLine(i, imageRowBuffer, 0, imageRowBuffer.Length);
            tw.BaseStream.Write(imageRowBuffer, 0, imageRowBuffer.Length);
          }
        }
        else
        {
          input.WriteTo(tw.BaseStream);
        }
      }
    }

    /// <summary>
    /// Deflates height rows read from input, draining outStream into s after each row so the fixed
    /// buffer never has to hold the whole image, and it updates the Adler-32 sums with the
    /// uncompressed bytes.
    /// </summary>
    long CompressInputRows(Stream s, byte[] buf, byte[] outBuffer, MemoryStream outStream, ref uint adler, ref uint status)
    {
      long size = 0;
      // leaveOpen keeps outStream usable after disposal, which flushes the final deflate bytes
      // that the caller writes.
      using (DeflateStream compressionStream = new DeflateStream(outStream, CompressionMode.Compress, true))
      {
        for (int i = 0; i < height; i++)
        {
          input.Read(buf, 0, buf.Length);
          compressionStream.Write(buf, 0, buf.Length);

          s.Write(outBuffer, 0, (int)outStream.Position);
          size += outStream.Position;
          outStream.Position = 0;

          for (int j = 0; j < buf.Length; j++)
          {
            adler = (adler + buf[j]) % 65521;
            status = (status + adler) % 65521;
          }
        }
      }

      return size;
    }

    /// <summary>
    /// Same as CompressInputRows, but it takes each row from imageDataProvider by its index.
    /// </summary>
    long CompressProviderRows(Stream s, byte[] buf, byte[] outBuffer, MemoryStream outStream, ref uint adler, ref uint status)
    {
      long size = 0;
      using (DeflateStream compressionStream = new DeflateStream(outStream, CompressionMode.Compress, true))
      {
        for (int i = 0; i < height; i++)
        {
          imageDataProvider.ReadProcessedImageLine(i, buf, 0, buf.Length);
          compressionStream.Write(buf, 0, buf.Length);

          s.Write(outBuffer, 0, (int)outStream.Position);
          size += outStream.Position;
          outStream.Position = 0;

          for (int j = 0; j < buf.Length; j++)
          {
            adler = (adler + buf[j]) % 65521;
            status = (status + adler) % 65521;
          }
        }
      }

      return size;
    }
  }
}
