/*
 * Reads BMP pixel rows, treated as uncompressed, from a seekable stream into top-to-bottom RGB or
 * palette-index rows, plus a separate alpha plane for 32-bit pixels, and wraps that data as a PDF
 * image stream. BatchBuildAction must run before LoadDialog, since it fills the dimensions, bit
 * depth, palette and pixel buffers that LoadDialog reads. FindClient is a separate static test of
 * a stream's first eight bytes.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Imaging.Bmp;

namespace MivaFen.Xamarin.iOS
{
  internal class PageList
  {
    /// <summary>
    /// Image width in pixels, checked to be positive.
    /// </summary>
    private int sessionCount;
    /// <summary>
    /// Image height; the header value may be negative but is kept as its absolute value after
    /// decoding.
    /// </summary>
    private int activePath;
    /// <summary>
    /// Bits per pixel, which selects both the row layout and the PDF color space.
    /// </summary>
    private int filterInitialized;
    /// <summary>
    /// Palette as R,G,B triples, filled only for 1, 4 and 8 bits per pixel.
    /// </summary>
    private byte[] parentQuery;
    /// <summary>
    /// One alpha byte per pixel; created only for 32-bit images, so non-null means a soft mask is
    /// needed.
    /// </summary>
    private PdfBlockStream optionsCollection;

    /// <summary>
    /// Decoded rows, top row first, with file padding removed.
    /// </summary>
    private PdfBlockStream parentFilter;

    internal PageList()
    {
      parentFilter = new PdfBlockStream();
    }

    /// <summary>
    /// Reads header fields in sequence with a BinaryReader, so each read depends on the previous
    /// position; the stream must support Seek and Length, and bad signatures or sizes beyond the
    /// stream throw BmpDecodeException.
    /// </summary>
    internal void BatchBuildAction(Stream sessionCount)
    {
      var binaryReader = new BinaryReader(sessionCount);

      if (binaryReader.ReadInt16() != (short) 19778)
        throw new BmpDecodeException(PaneToken.SplitClient(28191));

      // Skips the file size and reserved fields; num3 is the offset of pixel data, and the
      // following int, the header size, is ignored.
      byte[] numArray = binaryReader.ReadBytes(8);
      int num3 = binaryReader.ReadInt32();
      binaryReader.ReadInt32();

      this.sessionCount = binaryReader.ReadInt32();
      activePath = binaryReader.ReadInt32();

      // Rejects non-positive width, zero height and heights larger than the stream's byte count
      // before the row table is allocated.
      if (this.sessionCount <= 0 || activePath == 0 || Math.Abs((long) activePath) > sessionCount.Length)
        throw new BmpDecodeException(PaneToken.SplitClient(28191));

      var numArray2 = new int[Math.Abs(activePath)];

      // numArray2 maps each output row to the file row read for it, so output is always top-down:
      // negative height means file rows are already top-down, positive means bottom-up, e.g.
      // height 3 gives 2, 1, 0.
      if (activePath < 0)
      {
        activePath = -activePath;

        for (int i = 0; i < activePath; ++i)
          numArray2[i] = i;
      }
      else
      {
        for (int j = 0; j < activePath; ++j)
          numArray2[j] = activePath - j - 1;
      }

      // The planes value is read and ignored.
      short num4 = binaryReader.ReadInt16();
      filterInitialized = (int) binaryReader.ReadInt16();

      // Bounds the end of pixel data by the stream length and int range before row offsets are
      // computed in int.
      long pixelDataEnd = (long) num3 + RowLength(this.sessionCount, filterInitialized) * activePath;

      if (pixelDataEnd > sessionCount.Length || pixelDataEnd > int.MaxValue || 4L * this.sessionCount > int.MaxValue)
        throw new BmpDecodeException(PaneToken.SplitClient(28191));

      // Skips the remaining 24 bytes of the info header.
      byte[] numArray3 = binaryReader.ReadBytes(24);

      switch (filterInitialized)
      {
        case 1:
        case 4:
        case 8:
          // 2^bits palette entries, each stored as B,G,R,reserved and kept as R,G,B; 8 bits reads
          // 256 entries.
          int num5 = (int) Math.Pow(2.0, filterInitialized);

          parentQuery = new byte[3 * num5];

          for (int i = 0; i < num5; ++i)
          {
            parentQuery[3 * i + 2] = binaryReader.ReadByte();
            parentQuery[3 * i + 1] = binaryReader.ReadByte();
            parentQuery[3 * i] = binaryReader.ReadByte();
            int num6 = (int) binaryReader.ReadByte();
          }

          break;
      }

      // Jumps to the pixel data, so bytes between the palette and that offset are skipped.
      long num7 = sessionCount.Seek((long) num3, SeekOrigin.Begin);

      switch (filterInitialized)
      {
        case 1:
          // File rows are padded to 4-byte multiples but only num8 bytes are kept; width 10 needs
          // 2 bytes, read as 4.
          int num1 = (this.sessionCount + 7) / 8;
          int num8 = num1;

          if (num1 % 4 != 0)
            num1 += 4 - num1 % 4;

          byte[] buffer1 = new byte[num1];

          foreach (int num9 in numArray2)
          {
            long num10 = sessionCount.Seek((long) (num3 + num9 * num1), SeekOrigin.Begin);
            int num11 = sessionCount.Read(buffer1, 0, num1);

            parentFilter.Write(buffer1, 0, num8);
          }

          break;

        case 4:
          // Two pixels per byte; width 5 needs 3 bytes, read as 4.
          int num12 = (this.sessionCount + 1) / 2;

          if (num12 % 4 != 0)
            num12 += 4 - num12 % 4;

          byte[] buffer2 = new byte[num12];
          int num13 = (this.sessionCount + 1) / 2;

          foreach (int num14 in numArray2)
          {
            long num15 = sessionCount.Seek((long) (num3 + num14 * num12), SeekOrigin.Begin);
            int num16 = sessionCount.Read(buffer2, 0, num12);

            parentFilter.Write(buffer2, 0, num13);
          }

          break;

        case 8:
          int num17 = this.sessionCount;

          if (num17 % 4 != 0)
            num17 += 4 - num17 % 4;

          byte[] buffer3 = new byte[num17];

          foreach (int num18 in numArray2)
          {
            long num19 = sessionCount.Seek((long) (num3 + num18 * num17), SeekOrigin.Begin);
            int num20 = sessionCount.Read(buffer3, 0, num17);

            parentFilter.Write(buffer3, 0, this.sessionCount);
          }

          break;

        case 16:
          // Each little-endian 16-bit pixel holds 5-bit red, green and blue from high to low bits,
          // each scaled to 0..255, so 31 gives 255 and 16 gives 131.
          int num21 = 2 * this.sessionCount;

          if (num21 % 4 != 0)
            num21 += 4 - num21 % 4;

          byte[] buffer4 = new byte[num21];
          byte[] buffer5 = new byte[3 * this.sessionCount];

          foreach (int num22 in numArray2)
          {
            sessionCount.Seek((long) (num3 + num22 * num21), SeekOrigin.Begin);
            int num23 = sessionCount.Read(buffer4, 0, num21);

            for (int i = 0; i < this.sessionCount; ++i)
            {
              int index1 = 2 * i;
              int index2 = 3 * i;
              int num24 = (int) buffer4[index1] + (int) buffer4[index1 + 1] * 256;

              buffer5[index2] = (byte) (((num24 & 31744) >> 10) / 31f * 255f);
              buffer5[index2 + 1] = (byte) (((num24 & 992) >> 5) / 31f * 255f);
              buffer5[index2 + 2] = (byte) ((num24 & 31) / 31f * 255f);
            }

            parentFilter.Write(buffer5, 0, buffer5.Length);
          }

          break;

        case 24:
          // Swaps each B,G,R triple to R,G,B; width 5 reads 15 bytes padded to 16.
          int num25 = 3 * this.sessionCount;

          if (num25 % 4 != 0)
            num25 += 4 - num25 % 4;

          byte[] buffer6 = new byte[num25];
          byte[] buffer7 = new byte[3 * this.sessionCount];

          foreach (int num26 in numArray2)
          {
            sessionCount.Seek((long) (num3 + num26 * num25), SeekOrigin.Begin);
            int num27 = sessionCount.Read(buffer6, 0, num25);

            for (int i = 0; i < this.sessionCount; ++i)
            {
              int index1 = 3 * i;
              int index2 = 3 * i;

              buffer7[index2] = buffer6[index1 + 2];
              buffer7[index2 + 1] = buffer6[index1 + 1];
              buffer7[index2 + 2] = buffer6[index1];
            }

            parentFilter.Write(buffer7, 0, buffer7.Length);
          }

          break;

        case 32:
          // 32-bit rows need no padding; each B,G,R,A pixel splits into an RGB triple and an alpha
          // byte for the separate plane.
          optionsCollection = new PdfBlockStream();

          int num28 = 4 * this.sessionCount;

          byte[] buffer8 = new byte[num28];
          byte[] buffer9 = new byte[3 * this.sessionCount];
          byte[] buffer10 = new byte[this.sessionCount];

          foreach (int num29 in numArray2)
          {
            long num30 = sessionCount.Seek((long) (num3 + num29 * num28), SeekOrigin.Begin);
            int num31 = sessionCount.Read(buffer8, 0, num28);

            for (int i = 0; i < this.sessionCount; ++i)
            {
              int index1 = 4 * i;
              int index2 = 3 * i;

              buffer9[index2] = buffer8[index1 + 2];
              buffer9[index2 + 1] = buffer8[index1 + 1];
              buffer9[index2 + 2] = buffer8[index1];
              buffer10[i] = buffer8[index1 + 3];
            }

            parentFilter.Write(buffer9, 0, buffer9.Length);
            optionsCollection.Write(buffer10, 0, buffer10.Length);
          }

          break;
      }
    }

    /// <summary>
    /// Rounds the row's bits up to a multiple of 32 and returns bytes, in long so large header
    /// values cannot overflow before the checks; width 5 at 24 bits gives 120 bits, then 4 words,
    /// 16 bytes.
    /// </summary>
    private static long RowLength(int width, int bitCount)
    {
      long bits = (long) width * bitCount;

      return (bits + 31) / 32 * 4;
    }

    /// <summary>
    /// Builds the image dictionary from the decoded fields and attaches the pixel buffer through
    /// Filter.OpenAddin.
    /// </summary>
    internal PdfCosStream LoadDialog()
    {
      var cosStream = new PdfCosStream
      {
        [PdfNames.Subtype] = PdfNames.Image,
        [PdfNames.Width] = (PdfCosObject) new PdfCosNumber(sessionCount),
        [PdfNames.Height] = (PdfCosObject) new PdfCosNumber(activePath)
      };

      PdfCosStream pdfCosStream = cosStream;
      PdfCosName bitsPerComponent = PdfNames.BitsPerComponent;
      PdfCosNumber pdfCosNumber;

      // Depths above 8 were expanded to 8 bits per channel during decoding.
      if (filterInitialized > 8)
      {
        pdfCosNumber = new PdfCosNumber(8.0);
      }
      else
      {
        pdfCosNumber = new PdfCosNumber(filterInitialized);
      }

      pdfCosStream[bitsPerComponent] = (PdfCosObject) pdfCosNumber;

      // Rewinds the buffer written during decoding so the stream built from it starts at the first
      // row.
      parentFilter.Position = 0L;

      switch (filterInitialized)
      {
        case 16:
        case 24:
        case 32:
          cosStream[PdfNames.ColorSpace] = (PdfCosObject) PdfNames.DeviceRGB;

          break;

        // 4- and 8-bit images use an indexed space over the decoded palette with 16 or 256
        // entries.
        case 4:
        case 8:
          var pdfIndexedColorSpace = new PdfIndexedColorSpace
          {
            BaseColorSpace = PdfRgbColorSpace.Instance,
            ColorCount = 1 << filterInitialized,
            ColorTable = parentQuery
          };

          cosStream[PdfNames.ColorSpace] = pdfIndexedColorSpace.CosObject;

          break;

        // 1-bit images get a literal Indexed array with highest index 1 over the two-color
        // palette.
        case 1:
          var cosArray = new PdfCosArray
          {
            (PdfCosObject) PdfNames.Indexed,
            (PdfCosObject) PdfNames.DeviceRGB,
            (PdfCosObject) new PdfCosNumber(1.0),
            (PdfCosObject) new PdfCosBinaryString(parentQuery)
          };

          cosStream[PdfNames.ColorSpace] = (PdfCosObject) cosArray;

          break;
      }

      cosStream[PdfNames.Filter] = (PdfCosObject) PdfNames.FlateDecode;

      cosStream.InternalStream = Filter.OpenAddin(parentFilter);

      // Only 32-bit decoding fills the alpha plane, which becomes an 8-bit grayscale SMask of the
      // same size.
      if (optionsCollection != null)
      {
        var cosStream1 = new PdfCosStream();

        cosStream1[PdfNames.Width] = (PdfCosObject) new PdfCosNumber(sessionCount);
        cosStream1[PdfNames.Height] = (PdfCosObject) new PdfCosNumber(activePath);
        cosStream1[PdfNames.BitsPerComponent] = (PdfCosObject) new PdfCosNumber(8.0);
        cosStream1[PdfNames.Subtype] = (PdfCosObject) PdfNames.Image;
        cosStream1[PdfNames.ColorSpace] = (PdfCosObject) PdfNames.DeviceGray;
        cosStream1[PdfNames.Filter] = (PdfCosObject) PdfNames.FlateDecode;
        optionsCollection.Position = 0L;
        cosStream1.InternalStream = Filter.OpenAddin(optionsCollection);

        cosStream[PdfNames.SMask] = (PdfCosObject) cosStream1;
      }

      return cosStream;
    }

    /// <summary>
    /// Reads up to eight bytes, advancing the stream, and compares them with a fixed signature;
    /// bytes not read stay zero, so short reads fail the comparison.
    /// </summary>
    internal static bool FindClient(Stream sessionCount)
    {
      var numArray = new byte[8];

      int num = sessionCount.Read(numArray, 0, 8);

      return numArray[0] == (byte) 137 && numArray[1] == (byte) 80 && (numArray[2] == (byte) 78 && numArray[3] == (byte) 71) && (numArray[4] == (byte) 13 && numArray[5] == (byte) 10 && numArray[6] == (byte) 26) && numArray[7] == (byte) 10;
    }
  }
}
