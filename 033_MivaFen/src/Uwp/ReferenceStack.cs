/*
 * Converts a PNG byte stream into a PDF image XObject. LoadImage walks the PNG chunks, collecting
 * the header fields into instance state, the palette and transparency chunks into their own
 * streams, and all image data chunks into one stream; it then reshapes that data through Filter
 * depending on interlacing. CreatePdfImageStream reads that state to build the image dictionary,
 * color space and, when transparency exists, a separate soft-mask image. LoadImage must run first,
 * and both calls should get the same decode flag, because LoadImage's choice of whether to run
 * Filter.CheckEmulator decides what CreatePdfImageStream must describe.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Png;

namespace MivaFen.Uwp
{
  /// <summary>
  /// Provides methodes for encoding PDF image streams.
  /// </summary>
  internal class ReferenceStack
  {
    /// <summary>
    /// Chunk type codes, compared against the chunk type value taken from the stream for each
    /// chunk.
    /// </summary>
    private static class PngChunk
    {
      public const int IHDR = 1229472850;
      public const int PLTE = 1347179589;
      public const int IDAT = 1229209940;
      public const int tRNS = 1951551059;
      public const int IEND = 1229278788;
    }

    /// <summary>
    /// Color type values from the IHDR chunk, as defined by the PNG format.
    /// </summary>
    private static class PngColorType
    {
      public const int Greyscale = 0;
      public const int TrueColor = 2;
      public const int Indexed = 3;
      public const int GreyscaleWithAlpha = 4;
      public const int TrueColorWithAlpha = 6;
    }

    private int width;
    private int height;
    private int bitDepth;
    /// <summary>
    /// Drives both the Colors decode parameter in LoadImage and the color space and soft-mask
    /// handling in CreatePdfImageStream.
    /// </summary>
    private int colorType;
    /// <summary>
    /// Starts empty and accumulates the data of every IDAT chunk in file order; LoadImage may then
    /// replace its contents with Filter output, and CreatePdfImageStream may swap it for a copy
    /// with alpha removed.
    /// </summary>
    private PdfBlockStream data;
    /// <summary>
    /// Stays null unless a PLTE chunk was read; the Indexed branch of CreatePdfImageStream reads
    /// it.
    /// </summary>
    private PdfBlockStream palette;
    /// <summary>
    /// Stays null unless a tRNS chunk was read; for indexed images each byte is the alpha for the
    /// palette entry at that index.
    /// </summary>
    private PdfBlockStream alpha;

    internal ReferenceStack()
    {
      this.data = new PdfBlockStream();
    }

    /// <summary>
    /// Reads the stream from its current position, so the signature check consumes the first eight
    /// bytes before chunk parsing begins.
    /// </summary>
    internal void LoadImage(Stream imageStream, bool decode)
    {
      int length = 1024;
      var buf = new byte[length];

      // check PNG signature
      if (!CheckSignature(imageStream))
      {
        throw new PngDecodeException("Invalid PNG image, unknown PNG signature.");
      }

      // initialize decode parameters
      PdfCosDictionary decodeParms = new PdfCosDictionary();
      // Predictor 15 and Colors start as defaults; the IHDR case later overwrites Colors through
      // the shared colorsEntry object, so the dictionary sees the change without reassignment.
      decodeParms[PdfNames.Predictor] = new PdfCosNumber(15);
      PdfCosNumber colorsEntry = new PdfCosNumber(3);
      decodeParms[PdfNames.Colors] = colorsEntry;

      var dataReader = new DriveToken(imageStream);

      int size = buf.Length;
      int bytesRead = 0;
      int crc = 0;
      bool read = true;

      while (read)
      {
        int len;
        int chunkType;

        // The first two values per chunk are taken as the chunk length and the chunk type.
        len = dataReader.SaveIcon();
        chunkType = dataReader.SaveIcon();
        // A type of 0 is treated as running out of chunks before IEND, and is checked before the
        // length.
        if (chunkType == 0)
        {
          throw new PngDecodeException("Invalid PNG image, missing IEND chunk.");
        }
        if (len < 0)
        {
          throw new PngDecodeException("Invalid PNG image, invalid chunk length.");
        }

        switch (chunkType)
        {
          case PngChunk.IEND:
            read = false;
            // continue skips the CRC seek at the loop end, and read = false ends the loop.
            continue;
          case PngChunk.IHDR:
            width = dataReader.SaveIcon();
            height = dataReader.SaveIcon();
            decodeParms[PdfNames.Columns] = new PdfCosNumber(width);
            bitDepth = dataReader.NavigateEditor();
            decodeParms[PdfNames.BitsPerComponent] = new PdfCosNumber(bitDepth);
            colorType = dataReader.NavigateEditor();
            // Colors is samples per pixel: indexed images carry one palette index per pixel, so
            // they count as 1 like greyscale.
            switch (colorType)
            {
              case PngColorType.Greyscale:
              case PngColorType.Indexed:
                colorsEntry.Value = 1;
                break;
              case PngColorType.TrueColor:
                colorsEntry.Value = 3;
                break;
              case PngColorType.GreyscaleWithAlpha:
                colorsEntry.Value = 2;
                break;
              case PngColorType.TrueColorWithAlpha:
                colorsEntry.Value = 4;
                break;
            }
            dataReader.NavigateEditor(); // compression
            dataReader.NavigateEditor(); // filter
            // crc holds the interlace method byte; nonzero later selects the interlaced path.
            crc = dataReader.NavigateEditor(); // interlaceMethod
            break;
          case PngChunk.PLTE:
            palette = new PdfBlockStream();
            ReadChunkData(imageStream, buf, len, palette);
            break;
          case PngChunk.IDAT:
            PdfBlockStream tmpData = new PdfBlockStream();
            // Reads in pieces of at most buf.Length (1024) bytes; a 3000-byte chunk is taken as
            // 1024, 1024, then 952.
            while (len > 0)
            {
              size = Math.Min(len, buf.Length);
              bytesRead = imageStream.Read(buf, 0, size);
              if (bytesRead != size)
              {
                throw new PngDecodeException("Invalid PNG image, missing chunk data.");
              }
              tmpData.Write(buf, 0, size);
              len -= size;
            }
            // Successive IDAT chunks are appended to data, so split image data ends up contiguous.
            tmpData.WriteTo(data);
            break;
          case PngChunk.tRNS:
            alpha = new PdfBlockStream();
            ReadChunkData(imageStream, buf, len, alpha);
            break;
          default:
            // Skips the chunk body plus its 4-byte CRC, and continue avoids skipping the CRC a
            // second time.
            imageStream.Seek(len + 4, SeekOrigin.Current);
            continue;
        }

        // skip CRC
        imageStream.Seek(4, SeekOrigin.Current);
      }

      // Rewinds so the Filter calls below read the collected data from the start.
      data.Position = 0;

      // When not interlaced and the image is TrueColor with decode set, data is left as raw IDAT
      // bytes; CreatePdfImageStream then describes them with matching DecodeParms.
      if (crc == 0)
      {
        // no interlace
        if (colorType != PngColorType.TrueColor || !decode)
        {
          PdfBlockStream tmp = Filter.JoinToolbox(data);
          data.SetLength(0, false);
          Filter.CheckEmulator(tmp, decodeParms, data, true);
        }
      }
      else
      {
        // interlaced
        PdfBlockStream tmp = Filter.JoinToolbox(data);
        data.SetLength(0, false);
        // Bytes per pixel, rounded up: 8-bit RGBA gives (8 * 4 + 7) / 8 = 4, and 1-bit greyscale
        // gives (1 + 7) / 8 = 1.
        int xsize = (bitDepth * (int)colorsEntry.Value + 7) / 8;
        Filter.SplitTemplate(tmp, width, height, bitDepth, xsize, data);
      }
    }

    /// <summary>
    /// Builds the PDF image stream from the state left by LoadImage; decode must match the value
    /// given to LoadImage.
    /// </summary>
    internal PdfCosStream CreatePdfImageStream(bool decode)
    {
      var imageDict = new PdfCosStream();
      imageDict[PdfNames.Subtype] = PdfNames.Image;
      imageDict[PdfNames.Width] = new PdfCosNumber(width);
      imageDict[PdfNames.Height] = new PdfCosNumber(height);
      imageDict[PdfNames.BitsPerComponent] = new PdfCosNumber(bitDepth);

      data.Position = 0;

      PdfBlockStream smaskData = null;

      switch (colorType)
      {
        case PngColorType.Greyscale:
          imageDict[PdfNames.ColorSpace] = (PdfCosObject)PdfNames.DeviceGray;
          break;
        case PngColorType.TrueColor:
          imageDict[PdfNames.ColorSpace] = (PdfCosObject)PdfNames.DeviceRGB;
          break;
        case PngColorType.Indexed:
          var indexData = new PdfCosStream();
          indexData.InternalStream = Filter.CopyImage(palette);
          indexData[PdfNames.Filter] = PdfNames.FlateDecode;
          var indexed = new PdfCosArray();
          indexed.Add(PdfNames.Indexed);
          indexed.Add(PdfNames.DeviceRGB);
          // The Indexed array stores the highest palette index: a 48-byte palette of RGB triples
          // gives 48 / 3 - 1 = 15.
          indexed.Add(new PdfCosNumber(palette.Length / 3 - 1));
          indexed.Add(indexData);
          imageDict[PdfNames.ColorSpace] = indexed;
          // Builds one 8-bit alpha byte per pixel by looking each palette index up in the tRNS
          // table; indices beyond the table get 255, fully opaque.
          if (this.alpha != null)
          {
            smaskData = new PdfBlockStream();
            byte[] alphaData = this.alpha.ToArray();
            switch (bitDepth)
            {
              case 4:
                // Two 4-bit indices per byte, high nibble first; for width 5, buf0 is 2 full bytes
                // and the odd fifth pixel comes from the high nibble of a third byte.
                int buf0 = width / 2;
                bool loadBuf2 = width % 2 == 1;
                for (int y = 0; y < height; ++y)
                {
                  for (int x = 0; x < buf0; ++x)
                  {
                    int b = data.ReadByte();
                    int c = (b >> 4) & 0x0f;
                    if (c >= 0 && c < alphaData.Length)
                    {
                      smaskData.WriteByte(alphaData[c]);
                    }
                    else
                    {
                      smaskData.WriteByte(0xff);
                    }
                    c = b & 0x0f;
                    if (c >= 0 && c < alphaData.Length)
                    {
                      smaskData.WriteByte(alphaData[c]);
                    }
                    else
                    {
                      smaskData.WriteByte(0xff);
                    }
                  }
                  if (loadBuf2)
                  {
                    int b = (data.ReadByte() >> 4) & 0x0f;
                    if (b >= 0 && b < alphaData.Length)
                    {
                      smaskData.WriteByte(alphaData[b]);
                    }
                    else
                    {
                      smaskData.WriteByte(0xff);
                    }
                  }
                }
                break;
              case 8:
                // At 8 bits each byte of data is one palette index, so width * height bytes are
                // read in order.
                for (int i = 0; i < width * height; i++)
                {
                  int b = data.ReadByte();
                  if (b >= 0 && b < alphaData.Length)
                  {
                    smaskData.WriteByte(alphaData[b]);
                  }
                  else
                  {
                    smaskData.WriteByte(255);
                  }
                }
                break;
            }
            // Both streams are rewound because the alpha pass consumed data, which is copied into
            // the image stream next.
            smaskData.Position = 0;
            data.Position = 0;
          }
          break;
        case PngColorType.GreyscaleWithAlpha:
          smaskData = new PdfBlockStream();
          // Splits interleaved color-plus-alpha samples into color-only data and an alpha stream;
          // data is replaced by the color-only copy.
          data = CopyImage(data, smaskData);
          imageDict[PdfNames.ColorSpace] = (PdfCosObject)PdfNames.DeviceGray;
          break;
        case PngColorType.TrueColorWithAlpha:
          smaskData = new PdfBlockStream();
          data = CopyImage(data, smaskData);
          imageDict[PdfNames.ColorSpace] = (PdfCosObject)PdfNames.DeviceRGB;
          break;
      }
      imageDict[PdfNames.Filter] = PdfNames.FlateDecode;
      // This matches the case where LoadImage skipped Filter.CheckEmulator, so the stream is given
      // directly together with the predictor parameters needed to read it.
      if (colorType == PngColorType.TrueColor && decode)
      {
        var decodeParms = new PdfCosDictionary();
        decodeParms[PdfNames.Predictor] = new PdfCosNumber(15);
        decodeParms[PdfNames.Colors] = new PdfCosNumber(3);
        decodeParms[PdfNames.Columns] = new PdfCosNumber(width);
        decodeParms[PdfNames.BitsPerComponent] = new PdfCosNumber(bitDepth);
        imageDict[PdfNames.DecodeParms] = decodeParms;
        imageDict.InternalStream = data;
      }
      else
      {
        imageDict.InternalStream = Filter.CopyImage(data);
      }

      if (smaskData != null)
      {
        // An empty smask means every alpha value was opaque, so no SMask entry is added.
        if (smaskData.Length > 0)
        {
          // load smask image
          var smaskDict = new PdfCosStream();
          smaskDict[PdfNames.Width] = new PdfCosNumber(width);
          smaskDict[PdfNames.Height] = new PdfCosNumber(height);
          smaskDict[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
          smaskDict[PdfNames.Filter] = PdfNames.FlateDecode;
          smaskDict[PdfNames.Subtype] = PdfNames.Image;
          smaskDict[PdfNames.ColorSpace] = PdfNames.DeviceGray;
          smaskDict.InternalStream = Filter.CopyImage(smaskData);
          imageDict[PdfNames.SMask] = smaskDict;
        }
      }

      return imageDict;
    }

    /// <summary>
    /// Treats each buf.Length read as one row of interleaved samples, copying the color samples to
    /// dest and, when smask is given, one alpha byte per pixel to smask.
    /// </summary>
    private PdfBlockStream CopyImage(Stream input, Stream smask)
    {
      var dest = new PdfBlockStream();
      bool hasAlpha = false;
      int components = colorType == PngColorType.GreyscaleWithAlpha ? 1 : 3;
      // For 8-bit RGBA and width 10, a source row is (3 + 1) * 10 * 8 / 8 = 40 bytes and the
      // color-only row is 30 bytes.
      int buflen = (components + 1) * width * bitDepth / 8;
      int imageWidth = components * width * bitDepth / 8;
      var buf = new byte[buflen];
      var image = new byte[imageWidth];
      byte b, b2 = 0xff;
      while (input.Read(buf, 0, buf.Length) > 0)
      {
        // copy image
        for (int i = 0; i < width; ++i)
        {
          // Copies each pixel's color samples and skips its trailing alpha sample.
          Array.Copy(buf, i * (components + 1) * bitDepth / 8, image, i * components * bitDepth / 8, components * bitDepth / 8);
        }
        // copy smask
        if (smask != null)
        {
          for (int i = 0; i < width; ++i)
          {
            switch (bitDepth)
            {
              case 8:
                b2 = buf[i * (components + 1) + components];
                break;
              case 16:
                // At 16 bits only the first byte of each two-byte alpha sample is kept, so the
                // mask stays 8 bits per pixel.
                byte m = buf[i * (components + 1) * 16 / 8 + components * 16 / 8];
                b = buf[i * (components + 1) * 16 / 8 + components * 16 / 8 + 1];
                b2 = m;
                break;
            }
            smask.WriteByte(b2);
            if (b2 != 255)
            {
              hasAlpha = true;
            }
          }
        }
        dest.Write(image, 0, image.Length);
      }
      // If every alpha byte was 255, the mask is truncated to zero length so the caller omits it.
      if (!hasAlpha)
      {
        smask.SetLength(0);
      }
      dest.Position = 0;
      return dest;
    }

    /// <summary>
    /// Copies exactly len bytes into target, looping over partial reads, and throws if the stream
    /// ends first.
    /// </summary>
    private static void ReadChunkData(Stream imageStream, byte[] buf, int len, Stream target)
    {
      while (len > 0)
      {
        int size = Math.Min(len, buf.Length);
        int bytesRead = imageStream.Read(buf, 0, size);
        if (bytesRead <= 0)
        {
          throw new PngDecodeException("Invalid PNG image, missing chunk data.");
        }
        target.Write(buf, 0, bytesRead);
        len -= bytesRead;
      }
    }

    /// <summary>
    /// Consumes eight bytes and compares them with the fixed PNG signature; a shorter read leaves
    /// zeros in the buffer, so the check fails.
    /// </summary>
    internal static bool CheckSignature(Stream imageStream)
    {
      var buffer = new byte[8];
      var pos = imageStream.Read(buffer, 0, 8);
      return (buffer[0] == 137 &&
                  buffer[1] == 80 &&
                  buffer[2] == 78 &&
                  buffer[3] == 71 &&
                  buffer[4] == 13 &&
                  buffer[5] == 10 &&
                  buffer[6] == 26 &&
                  buffer[7] == 10);
    }
  }
}
