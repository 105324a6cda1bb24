/*
 * Decodes an uncompressed BMP into pixel rows ordered top to bottom, then wraps them as a PDF
 * image stream. DisconnectBookmark fills width, height, bpp, palette, iData and, for 32-bit
 * images, alphaData. AddConfig reads those fields, so it must follow a decode. CleanDatabase is a
 * separate static check of the PNG file signature.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
namespace MivaFen.Xamarin.Android {
class TextFileConverter {
  int width;
  int height;
  int bpp;
  byte[] palette;
  /// <summary>
  /// Created only for 32-bit images; null means there is no soft mask.
  /// </summary>
  PdfBlockStream alphaData;
  PdfBlockStream iData;
  internal TextFileConverter () {
    iData = new PdfBlockStream();
  }
  /// <summary>
  /// Read-bmp-file.
  /// </summary>
  internal void DisconnectBookmark (Stream bmpStream) {
    BinaryReader reader = new BinaryReader(bmpStream);
    int bitMapHeader = reader.ReadInt16();
    // The first two bytes, read as a little-endian short, must be 'B' then 'M'.
    if (bitMapHeader != (77 * 256 + 66))
      throw new Imaging.Bmp.BmpDecodeException (ViewQueue.UnregisterIcon(27875));
    // Skips the file-size and reserved fields that come before the pixel-data offset.
    reader.ReadBytes(8);
    int imageOffset = reader.ReadInt32();
    int bmpHeaderLen = reader.ReadInt32();
    width = reader.ReadInt32();
    height = reader.ReadInt32();
    // A negative height means rows are stored top-down; otherwise the first stored row is the
    // bottom one.
    bool topDown = height < 0;
    if (topDown) {
      height = - height;
    };
    // iArr maps each output row to the stored row to read, so output always starts with the top
    // row. For a bottom-up image of height 3 it is [2, 1, 0].
    int[] iArr = new int[height];
    if (topDown) {
      for (int irow = 0; irow < height; irow++) {
        iArr [irow] = irow;
      };
    } else {
      for (int irow = 0; irow < height; irow++) {
        iArr [irow] = height - irow - 1;
      }
    };
    int numPlanes = reader.ReadInt16();
    bpp = reader.ReadInt16();
    // Skips the rest of the info header; 16 of its bytes (length, width, height, planes, bpp) have
    // already been read.
    byte[] otherInfo = reader.ReadBytes (bmpHeaderLen - 16);
    // ---------------------- now we find the conversion chart
    if (bpp == 8 || bpp == 4 || bpp == 1) {
      // Palette entries are stored as blue, green, red, reserved and are kept as RGB triples.
      // 2^bpp entries are read whatever the image actually uses.
      int numiBytes = (int)Math.Pow(2, (double)bpp);
      palette = new byte[3*numiBytes];
      for (int i = 0; i < numiBytes; i++) {
        palette[3*i+2] = reader.ReadByte();
        palette[3*i+1] = reader.ReadByte();
        palette[3*i+0] = reader.ReadByte();
        byte skip = reader.ReadByte();
      };
    };
    bmpStream.Seek ((long)imageOffset, SeekOrigin.Begin);
    int cBLen;
    byte[] cB;
    int ic0, ic1;
    int itest;
    byte[] alphaRow;
    // For an unsupported depth, the method returns with iData empty.
    switch (bpp){
      default: {
        return ;
      }
      case 24:{
        cBLen = 3*width;
        // Stored rows are padded to a multiple of four bytes: width 5 at 24 bits gives 15 bytes,
        // padded to 16. Only the unpadded part is copied out.
        if (cBLen % 4 != 0) {
          cBLen += 4 - cBLen % 4;
        };
        cB = new byte[cBLen];
        byte[] imageRow = new byte [3*width];
        for (int ir0 = 0; ir0 < height; ir0++) {
          int ir = iArr [ir0];
          // Each row is read by seeking to its stored position, which is how iArr reverses
          // bottom-up images.
          bmpStream.Seek ((long)(imageOffset + ir * cBLen), SeekOrigin.Begin);
          int rb1 = bmpStream.Read (cB, 0, cBLen);
          for (int ic = 0; ic < width; ic++) {
            ic0 = 3*ic;
            ic1 = 3*ic;
            // Pixels are stored as BGR and are reordered to RGB.
            imageRow [ic1] = cB [ic0 + 2];
            imageRow [ic1+1] = cB [ic0 + 1];
            imageRow [ic1+2] = cB [ic0 + 0];
          };
          iData.Write (imageRow, 0, imageRow.Length);
        };
        break;
      };
      case 16: {
        cBLen = 2*width;
        if (cBLen % 4 != 0) {
          cBLen += 4 - cBLen % 4;
        };
        cB = new byte[cBLen];
        byte[] imageRow = new byte[3*width];
        for (int ir0 = 0; ir0 < height; ir0++) {
          int ir = iArr [ir0];
          long seekVal = bmpStream.Seek ((long)(imageOffset + ir * cBLen), SeekOrigin.Begin);
          int readResult = bmpStream.Read (cB, 0, cBLen);
          for (int ic = 0; ic < width; ic++) {
            ic0 = 2*ic;
            ic1 = 3*ic;
            // Pixels are little-endian with five bits per channel. Each channel is scaled to 0–255
            // and truncated, so 31 gives 255 and 16 gives 131.
            int rgbCode = (int)cB[ic0] + (int)cB[ic0 + 1] * 256;
            // 16 bits / pixel,
            // 5 bits: red component, 
            // 5 bits
            // 5 bits : blue component
            // we multiply by constant = 255/31 to have a range of
            // byte values [0,255]
            imageRow [ic1] = (byte)((((rgbCode & (int)0X7C00) >> 10))/31.0F*255);
            imageRow [ic1 + 1] = (byte)((((rgbCode & (int)0X3E0) >> 5))/31.0F*255);
            imageRow [ic1 + 2] = (byte)(((rgbCode & (int)0X1F))/31.0F*255); 
          };
          iData.Write (imageRow, 0, imageRow.Length);
        };
        break;
      };
      case 32:{
        alphaData = new PdfBlockStream ();
        // Four bytes per pixel already keep rows aligned, so no padding is added. The fourth byte
        // of each pixel goes to alphaData.
        cBLen = 4*width;
        cB = new byte[cBLen];
        byte[] imageRow = new byte[3*width];
        alphaRow = new byte[width];
        for (int ir0 = 0; ir0 < height; ir0++) {
          int ir = iArr [ir0];
          bmpStream.Seek ((long)(imageOffset + ir * cBLen), SeekOrigin.Begin);
          int rb1 = bmpStream.Read (cB, 0, cBLen);
          for (int ic = 0; ic < width; ic++) {
            ic0 = 4 * ic;
            ic1 = 3 * ic;
            imageRow [ic1] = cB [ic0 + 2];
            imageRow [ic1 + 1] = cB [ic0 + 1];
            imageRow [ic1 + 2] = cB [ic0];
            alphaRow [ic] = cB [ic0 + 3];
					}
          iData.Write (imageRow, 0, imageRow.Length);
          alphaData.Write (alphaRow, 0, alphaRow.Length);
        };
        break;
      };
      case 8: {
        cBLen = width;
        if (cBLen % 4 != 0) {
          cBLen += 4 - cBLen % 4;
        };
        cB = new byte[cBLen];
        for (int ir0 = 0; ir0 < height; ir0++) {
          int ir = iArr [ir0];
          long seekVal = bmpStream.Seek ((long)(imageOffset + ir * cBLen), SeekOrigin.Begin);
          int readResult = bmpStream.Read (cB, 0, cBLen);
          // Palette indices are copied unchanged, one byte per pixel, without the row padding.
          iData.Write (cB, 0, width);
        };
        break;
      };
      case 4: {
        // Two pixels share a byte, so width 5 needs 3 bytes (itest), and its stored row is padded
        // to 4.
        cBLen = (width + 1)/2;
        if (cBLen % 4 != 0) {
          cBLen += 4 - cBLen % 4;
        };
        cB = new byte[cBLen];
        itest = (width + 1) / 2;
        for (int ir0 = 0; ir0 < height; ir0++) {
          int ir = iArr [ir0];
          bmpStream.Seek ((long)(imageOffset + ir * cBLen), SeekOrigin.Begin);
          int rb1 = bmpStream.Read(cB, 0, cBLen);
          iData.Write(cB, 0, itest);
        };
        break;
      };
      case 1: {
        // Eight pixels share a byte, so width 10 needs 2 bytes, and its stored row is padded to 4.
        cBLen = (width + 7)/8;
        itest = cBLen;
        if (cBLen % 4 != 0) {
          cBLen += 4 - cBLen % 4;
        };
        cB = new byte[cBLen];
        for (int ir0 = 0; ir0 < height; ir0++) {
          int ir = iArr [ir0];
          bmpStream.Seek ((long)(imageOffset + ir * cBLen), SeekOrigin.Begin);
          int rb1 = bmpStream.Read(cB, 0, cBLen);
          iData.Write(cB, 0, itest);
        };
        break;
      };
    };
  }
  internal PdfCosStream AddConfig () {
    PdfCosStream cosStream1 = new PdfCosStream();
    cosStream1 [PdfNames.Subtype] = PdfNames.Image;
    cosStream1 [PdfNames.Width] = new PdfCosNumber ((double) width);
    cosStream1 [PdfNames.Height] = new PdfCosNumber ((double) height);
    // Depths up to 8 keep their bit count because the data holds palette indices. 16-, 24- and
    // 32-bit data was expanded to 8-bit RGB.
    cosStream1 [PdfNames.BitsPerComponent] = new PdfCosNumber ((double) (bpp <= 8 ? bpp : 8));
    // Rewound so that the whole decoded data goes to the filter.
    iData.Position = 0;
    switch (bpp) {
      case 16:
      case 24:
      case 32: {
        cosStream1 [PdfNames.ColorSpace] = PdfNames.DeviceRGB;
        break;
      }
      case 8: 
      case 4: {
        Graphics.PdfIndexedColorSpace colorSpace = new Graphics.PdfIndexedColorSpace ();
        colorSpace.BaseColorSpace = new Graphics.PdfRgbColorSpace ();
        // The index space holds 2^bpp colours, matching the palette read in DisconnectBookmark.
        colorSpace.ColorCount = 1 << bpp;
        colorSpace.ColorTable = palette;
        cosStream1 [PdfNames.ColorSpace] = colorSpace.CosObject;
        break;
      }
      case 1: {
        // For one-bit images the Indexed array is built directly, with highest index 1 and the
        // palette as a binary string.
        PdfCosArray csa1 = new PdfCosArray ();
        csa1.Add (PdfNames.Indexed);
        csa1.Add (PdfNames.DeviceRGB);
        csa1.Add (new PdfCosNumber (1));
        csa1.Add (new PdfCosBinaryString (palette));
        cosStream1[PdfNames.ColorSpace] = csa1;
        break;
      }
    };
    cosStream1 [PdfNames.Filter] = PdfNames.FlateDecode;
    cosStream1.InternalStream = Core.Filters.Filter.ReplaceWindow(iData);
    // Only a 32-bit decode leaves alphaData set. It becomes an 8-bit DeviceGray soft mask of the
    // same size.
    if (alphaData != null) {
      PdfCosStream mask0 = new PdfCosStream ();
      mask0 [PdfNames.Width] = new PdfCosNumber ((double) width);
      mask0 [PdfNames.Height] = new PdfCosNumber ((double) height);
      mask0 [PdfNames.BitsPerComponent] = new PdfCosNumber (8.0);
      mask0 [PdfNames.Subtype] = PdfNames.Image;
      mask0 [PdfNames.ColorSpace] = PdfNames.DeviceGray;
      mask0 [PdfNames.Filter] = PdfNames.FlateDecode;
      mask0.InternalStream = Core.Filters.Filter.ReplaceWindow(alphaData);
      cosStream1 [PdfNames.SMask] = mask0;
		}
    return cosStream1;
  }
  internal static Boolean CleanDatabase (Stream pngStream) {
    byte[] buffer1 = new byte[8];
    int nRead = pngStream.Read (buffer1, 0, 8);
    // Returns true only when the first eight bytes match the PNG signature. A short read leaves
    // zero bytes in the buffer, so the check fails. The stream is left advanced by the bytes that
    // were read.
    bool flag1 = buffer1[0] == 0x89 &&
        buffer1[1] == 0x50 &&
        buffer1[2] == 0x4E &&
        buffer1[3] == 0x47 &&
        buffer1[4] == 0x0D &&
        buffer1[5] == 0x0A &&
        buffer1[6] == 0x1A &&
        buffer1[7] == 0x0A;
    return flag1;
  }
}
}
