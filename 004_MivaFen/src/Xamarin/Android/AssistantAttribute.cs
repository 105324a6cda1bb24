/*
 * Decodes an uncompressed bitmap from a seekable stream into top-to-bottom pixel rows, then wraps
 * them as a PDF image XObject. ViewServer must run first. It validates the header, keeps width,
 * height and bit count in fields, copies any palette into fontHeader as RGB triplets, and writes
 * rows into idPosition. For 32-bit input it also writes alpha bytes into pathCount. SearchImage
 * then reads those fields and streams, picks a colour space by bit count, and adds a soft mask
 * when alpha exists. OpenImage is a separate static check of an 8-byte stream signature.
 */
using System;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Bmp;
namespace MivaFen.Xamarin.Android {
  internal class AssistantAttribute {
    /// <summary>
    /// Image width in pixels, read from the header and required to be positive.
    /// </summary>
    private int handlerID;
    /// <summary>
    /// Image height. A negative header value marks top-down storage and is negated once the row
    /// order is built, so after decoding it is always positive.
    /// </summary>
    private int wrapperHandle;
    /// <summary>
    /// Bits per pixel; only 1, 4, 8, 16, 24 and 32 reach a case that writes pixel data.
    /// </summary>
    private int previousReason;
    /// <summary>
    /// Palette as consecutive R, G, B bytes, filled only for 1-, 4- and 8-bit images.
    /// </summary>
    private byte[] fontHeader;
    /// <summary>
    /// Alpha bytes, one per pixel. Only the 32-bit path creates this stream, and SearchImage adds a
    /// soft mask exactly when it is non-null.
    /// </summary>
    private PdfBlockStream pathCount;
    /// <summary>
    /// Decoded rows, top row first: palette indices for 1-, 4- and 8-bit input, RGB triplets
    /// otherwise.
    /// </summary>
    private PdfBlockStream idPosition;
    internal AssistantAttribute() {
      this.idPosition = new PdfBlockStream();
    }
    /// <summary>
    /// The parameter handlerID is the input stream and must support Seek and Length; it is
    /// unrelated to the width field of the same name. Header fields are read in this order: tag, 8
    /// skipped bytes, pixel data offset, info header length, width, height, planes, bit count.
    /// </summary>
    internal void ViewServer(Stream handlerID) {
      BinaryReader reader = new BinaryReader(handlerID);
      int tag = reader.ReadInt16();
      // A stream whose first two bytes do not read as 19778 is rejected before any other field is
      // trusted.
      if (tag != 19778) {
        throw new BmpDecodeException(QueueTree.EditDockingPane(28191));
      }
      Byte[] fileHeader = reader.ReadBytes(8);
      int dataOffset = reader.ReadInt32();
      int infoHeaderLength = reader.ReadInt32();
      this.handlerID = reader.ReadInt32();
      this.wrapperHandle = reader.ReadInt32();
      int planeCount = reader.ReadInt16();
      this.previousReason = reader.ReadInt16();
      // int.MinValue is refused because it cannot be negated and Math.Abs would throw on it
      // further down.
      if (this.handlerID <= 0 || this.wrapperHandle == 0 || this.wrapperHandle == int.MinValue || dataOffset < 0) {
        throw new BmpDecodeException(QueueTree.EditDockingPane(28191));
      }
      if (this.previousReason > 0) {
        // Stride is the row size padded to 4 bytes: width 100 at 24 bits gives (2400+31)/32*4 =
        // 300. Requiring |height| rows of that size to fit after dataOffset keeps every later row
        // seek inside the stream.
        long stride = ((long)this.handlerID * this.previousReason + 31) / 32 * 4;
        long available = handlerID.Length - dataOffset;
        if (available < 0 || stride > available || Math.Abs((long)this.wrapperHandle) > available / stride) {
          throw new BmpDecodeException(QueueTree.EditDockingPane(28191));
        }
      }
      // rows maps each output row to a stored row, so output is always top row first. Height 3
      // with a positive header value gives {2,1,0}; a negative value gives {0,1,2}.
      int[] rows = new int[Math.Abs(this.wrapperHandle)];
      int fontDataOffsetBegin = 0;
      int fontDataOffsetEnd = 0;
      int compression = 0;
      Byte[] pixelData;
      Byte[] rgbPixelData;
      int number;
      int col;
      if (this.wrapperHandle<0) {
        this.wrapperHandle = -this.wrapperHandle;
        for (number=0;number<this.wrapperHandle;number++) {
          rows[number] = number;
        }
      }
      else {
        for (number=0;number<this.wrapperHandle;number++) {
          rows[number] = this.wrapperHandle - number - 1;
        }
      }
      // After the 30 bytes read so far, a 40-byte info header has 24 bytes left, which brings the
      // reader to offset 54. A longer header is skipped by seeking to 14 plus its length, where
      // the palette starts.
      if (infoHeaderLength > 40) {
        handlerID.Seek(14L + infoHeaderLength, SeekOrigin.Begin);
      }
      else {
        reader.ReadBytes(24);
      }
      // The palette holds 2^bits four-byte records stored blue, green, red, unused, and they are
      // reordered to R, G, B. For example, 8 bits gives 256 entries and a 768-byte table.
      if (this.previousReason==1 || this.previousReason==4 || this.previousReason==8) {
        int fontTableSize = (int)(Math.Pow(2,this.previousReason));
        fontHeader = new Byte[3*fontTableSize];
        for (int i=0;i<fontTableSize;i++) {
          fontHeader[3*i+2] = reader.ReadByte();
          fontHeader[3*i+1] = reader.ReadByte();
          fontHeader[3*i] = reader.ReadByte();
          Byte unused = reader.ReadByte();
        }
      }
      int offset = (int)(handlerID.Seek(dataOffset,SeekOrigin.Begin));
      switch (this.previousReason) {
        case 1: {// 1 bit images support
          // Eight pixels per byte: width 10 needs (10+7)/8 = 2 bytes, read as a 4-byte padded row,
          // and only the 2 meaningful bytes are written.
          compression = (this.handlerID+7)/8;
          fontDataOffsetEnd = compression;
          if (compression%4!=0) {
            compression = compression+(4-compression%4);
          }
          pixelData = new Byte[compression];
          foreach (int row in rows) {
            // Each row is found by seeking, so the rows order decides the output order; padding
            // bytes are read but never copied.
            offset = (int)(handlerID.Seek(dataOffset+row*compression,SeekOrigin.Begin));
            int readed = handlerID.Read(pixelData,0,compression);
            this.idPosition.Write(pixelData,0,fontDataOffsetEnd);
          } break;
        }
        case 4: {
          // Two pixels per byte: width 5 uses 3 bytes and reads a 4-byte padded row.
          compression = ((this.handlerID + 1) / 2);
          if (compression%4!=0) {
            compression = compression+(4-compression%4);
          }
          pixelData = new Byte[compression];
          fontDataOffsetEnd = (this.handlerID+1)/2;
          foreach (int row in rows) {
            offset = (int)(handlerID.Seek(dataOffset+row*compression,SeekOrigin.Begin));
            int readed = handlerID.Read(pixelData,0,compression);
            this.idPosition.Write(pixelData,0,fontDataOffsetEnd);
          } break;
        }
        case 8: {
          // One palette index per byte; width 6 reads 8-byte rows and writes 6 bytes.
          compression = this.handlerID;
          if (compression%4!=0) {
            compression = compression+(4-compression%4);
          }
          pixelData = new Byte[compression];
          foreach (int row in rows) {
            offset = (int)(handlerID.Seek(dataOffset+row*compression,SeekOrigin.Begin));
            int readed = handlerID.Read(pixelData,0,compression);
            this.idPosition.Write(pixelData,0,this.handlerID);
          } break;
        }
        case 16: {
          // Each pixel is two little-endian bytes holding 5-bit red, green and blue. Each channel
          // is scaled by 255/31, so 0x7FFF becomes 255,255,255.
          compression = this.handlerID * 2;
          if (compression % 4 != 0) {
            compression += 4 - compression % 4;
          }
          pixelData = new Byte[compression];
          rgbPixelData = new Byte[3 * this.handlerID];
          foreach (int row in rows) {
            offset = (int)(handlerID.Seek(dataOffset + (row * compression),SeekOrigin.Begin));
            int readed = handlerID.Read(pixelData,0,compression);
            for (col = 0; col < this.handlerID; col++) {
              fontDataOffsetBegin = col*2; fontDataOffsetEnd = col*3;
              int rgb555 = pixelData[fontDataOffsetBegin]+pixelData[fontDataOffsetBegin+1]*256;
              rgbPixelData[fontDataOffsetEnd+0] = (Byte)((((rgb555 & 0x7C00) >> 10) / 31.0f * 255));
              rgbPixelData[fontDataOffsetEnd+1] = (Byte)((((rgb555 & 0x03E0) >> 5) / 31.0f * 255));
              rgbPixelData[fontDataOffsetEnd+2] = (Byte)((((rgb555 & 0x001F) >> 0) / 31.0f * 255));
            }
            this.idPosition.Write(rgbPixelData,0,rgbPixelData.Length);
          } break;
        }
        case 24: {
          // Each pixel is stored blue, green, red; width 3 reads 12-byte rows (9 bytes plus
          // padding) and emits swapped RGB triplets.
          compression = 3 * this.handlerID;
          if (compression % 4 != 0) {
            compression += 4 - compression % 4;
          }
          pixelData = new Byte[compression];
          rgbPixelData = new Byte[3 * this.handlerID];
          foreach (int row in rows) {
            offset = (int)(handlerID.Seek(dataOffset + (row * compression),SeekOrigin.Begin));
            int readed = handlerID.Read(pixelData,0,compression);
            for (col = 0; col < this.handlerID; col++) {
              fontDataOffsetBegin = 3 * col; fontDataOffsetEnd = 3 * col;
              rgbPixelData[fontDataOffsetEnd+0] = pixelData[fontDataOffsetBegin+2];
              rgbPixelData[fontDataOffsetEnd+1] = pixelData[fontDataOffsetBegin+1];
              rgbPixelData[fontDataOffsetEnd+2] = pixelData[fontDataOffsetBegin+0];
            }
            this.idPosition.Write(rgbPixelData,0,rgbPixelData.Length);
          } break;
        }
        case 32: {
          // Each decode creates a new alpha stream. Since 4*width is already a multiple of 4 there
          // is no padding step; the fourth byte of each pixel goes to alpha and the other three
          // are swapped to RGB.
          pathCount = new PdfBlockStream();
          compression = 4 * this.handlerID;
          pixelData = new Byte[compression];
          rgbPixelData = new Byte[3 * this.handlerID];
          Byte[] alphaData = new Byte[this.handlerID];
          foreach (int row in rows) {
            offset = (int)(handlerID.Seek(dataOffset + (row * compression),SeekOrigin.Begin));
            int readed = handlerID.Read(pixelData,0,compression);
            for (col = 0; col < this.handlerID; col++) {
              fontDataOffsetBegin = 4 * col; fontDataOffsetEnd = 3 * col;
              rgbPixelData[fontDataOffsetEnd+0] = pixelData[fontDataOffsetBegin+2];
              rgbPixelData[fontDataOffsetEnd+1] = pixelData[fontDataOffsetBegin+1];
              rgbPixelData[fontDataOffsetEnd+2] = pixelData[fontDataOffsetBegin+0];
              alphaData[col] = pixelData[fontDataOffsetBegin+3];
            }
            this.idPosition.Write(rgbPixelData,0,rgbPixelData.Length);
            this.pathCount.Write(alphaData,0,alphaData.Length);
          } 
          break;
        }
      } // switch
    }
    /// <summary>
    /// Needs ViewServer to have run. BitsPerComponent is capped at 8 because 16-, 24- and 32-bit
    /// input was expanded to 8-bit RGB channels.
    /// </summary>
    internal PdfCosStream SearchImage() {
      PdfCosStream imageStream = new PdfCosStream();
      imageStream[PdfNames.Subtype] = PdfNames.Image;
      imageStream[PdfNames.Width] = new PdfCosNumber(this.handlerID);
      imageStream[PdfNames.Height] = new PdfCosNumber(this.wrapperHandle);
      imageStream[PdfNames.BitsPerComponent] = new PdfCosNumber(this.previousReason<=8?this.previousReason:8);
      // Rewinds the pixel stream, which ViewServer left at its end, before CheckBookmark takes it.
      this.idPosition.Position = 0;
      switch (this.previousReason) {
        case 16:
        case 24:
        case 32: {
          imageStream[PdfNames.ColorSpace] = PdfNames.DeviceRGB; break;
        }
        // 4- and 8-bit images get an indexed colour space over RGB with 16 or 256 entries from the
        // palette bytes.
        case 4:
        case 8: {
          PdfIndexedColorSpace colorSpace = new PdfIndexedColorSpace();
          colorSpace.BaseColorSpace = PdfRgbColorSpace.Instance;
          colorSpace.ColorCount = 1 << this.previousReason;
          colorSpace.ColorTable = this.fontHeader;
          imageStream[PdfNames.ColorSpace] = colorSpace.CosObject; break;
        }
        // 1-bit images build the indexed array directly, with highest index 1 and the 6-byte
        // two-colour palette as a binary string.
        case 1: {
          PdfCosArray colorSpaceArray = new PdfCosArray();
          colorSpaceArray.Add(PdfNames.Indexed);
          colorSpaceArray.Add(PdfNames.DeviceRGB);
          colorSpaceArray.Add(new PdfCosNumber(1));
          colorSpaceArray.Add(new PdfCosBinaryString(this.fontHeader));
          imageStream[PdfNames.ColorSpace] = colorSpaceArray; break;
        } 
      }
      imageStream[PdfNames.Filter] = PdfNames.FlateDecode;
      imageStream.InternalStream = Filter.CheckBookmark(this.idPosition);
      // Only 32-bit decoding creates pathCount, so only then is an 8-bit DeviceGray soft mask of
      // the same size attached.
      if (this.pathCount!=null) {
        PdfCosStream maskStream = new PdfCosStream();
        maskStream[PdfNames.Width] = new PdfCosNumber(this.handlerID);
        maskStream[PdfNames.Height] = new PdfCosNumber(this.wrapperHandle);
        maskStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
        maskStream[PdfNames.Subtype] = PdfNames.Image;
        maskStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
        maskStream[PdfNames.Filter] = PdfNames.FlateDecode;
        this.pathCount.Position = 0;
        maskStream.InternalStream = Filter.CheckBookmark(this.pathCount);
        imageStream[PdfNames.SMask] = maskStream;
      }
      return imageStream;
    }
    /// <summary>
    /// Reads up to 8 bytes, advancing the stream, and returns true only when all of them match the
    /// fixed signature. If fewer bytes arrive, the unfilled zero bytes cannot match, so the result
    /// is false.
    /// </summary>
    internal static bool OpenImage(Stream handlerID) {
      Byte[] imageHeader = new Byte[8];
      int len = handlerID.Read(imageHeader,0,8);
      bool result = (imageHeader[0]==0x89 && imageHeader[1]==0x50 && imageHeader[2]==0x4E && imageHeader[3]==0x47 && imageHeader[4]==0x0D && imageHeader[5]==0x0A && imageHeader[6]==0x1A && imageHeader[7]==0x0A);
      return result;
    }
  }
}
