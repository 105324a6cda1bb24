/*
 * Decodes one GIF image block into 8-bit palette indices and wraps them as a PDF Indexed image.
 * The constructor takes the background index, the transparent index (-1 for none) and a palette
 * that a local colour table may replace. LoadBitmap reads the image descriptor and gathers the LZW
 * sub-block data into imageDataStream. CreateImageStream must come after it: it runs GetImageData
 * to decompress that data and reorder interlaced rows, then builds the image with a colour key
 * mask.
 */
using System;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Core.Filters;

namespace MivaFen.Wpf
{
    internal class GifImageDecoder
    {
        /// <summary>
        /// Width returns imageSize and Height returns fileOffset; both are set by LoadBitmap.
        /// </summary>
        int left, top, imageSize, fileOffset, bitsPerComponent, backgroundColorIndex;
        byte[] paletteData;
        private bool interlaced;
        private int transparentColorIndex;
        PdfBlockStream imageDataStream;

        internal GifImageDecoder(int backgroundColorIndex, int transparentColorIndex, byte[] paletteData)
        {
            this.backgroundColorIndex = backgroundColorIndex;
            this.transparentColorIndex = transparentColorIndex;
            this.paletteData = paletteData;
            this.imageDataStream = new PdfBlockStream();
        }

        internal int Width
        {
            get {return this.imageSize;}
        }

        internal int Height
        {
            get {return this.fileOffset;}
        }

        internal bool LoadBitmap(Stream stream)
        {
            // The four values read through nr go, in order, into left, top, imageSize and
            // fileOffset.
            TeltanexTree nr = new TeltanexTree(stream);
            this.left = nr.AttachEmulator();
            this.top = nr.AttachEmulator();
            this.imageSize = nr.AttachEmulator();
            this.fileOffset = nr.AttachEmulator();

            // Negative sizes, or a pixel count above int.MaxValue, reject the block before any
            // buffer is sized from them.
            if (this.imageSize < 0 || this.fileOffset < 0 || (long)this.imageSize * this.fileOffset > int.MaxValue)
            {
          return false;
            }

            byte bo = (byte)nr.SelectActivator();
            // In the packed field, bit 0x80 flags a local colour table, bit 0x40 flags
            // interlacing, and the low 3 bits n give 2^(n+1) entries, so n = 7 means 256 entries
            // of 3 bytes.
            bool poh = (bo & 0x80) == 0x80;
            int pc = 1 << ((bo & 0x7) + 1);

            if (poh)
            {
          this.paletteData = new byte[3 * pc];
            }

            this.interlaced = (bo & 0x40) == 0x40;

            if (poh)
            {
          if (stream.Read(this.paletteData, 0, this.paletteData.Length) != this.paletteData.Length)
          {
              return false;
          }
            }

            // LZW minimum code size; end of stream or a value above 11 fails the load.
            int tc = stream.ReadByte();
            if (tc == -1 || tc > 11)
            {
          return false;
            }

            this.bitsPerComponent = tc;

            int bi = stream.ReadByte();

            // Each sub-block is a length byte of at most 255 followed by that many bytes; a zero
            // length or end of stream ends the loop.
            byte[] bk = new byte[255];

            while (bi > 0)
            {
          if (stream.Read(bk, 0, bi) == bi)
          {
              this.imageDataStream.Write(bk, 0, bi);
          }
          else
          {
              return false;
          }
          bi = stream.ReadByte();
            }

            this.imageDataStream.Position = 0;

            return true;
        }

        internal PdfCosStream CreateImageStream(bool mask)
        {
            PdfCosStream imageStream = new PdfCosStream();

            imageStream[PdfNames.Filter] = PdfNames.FlateDecode;
            imageStream[PdfNames.Subtype] = PdfNames.Image;

            imageStream[PdfNames.Width] = new PdfCosNumber((double)this.Width);
            imageStream[PdfNames.Height] = new PdfCosNumber((double)this.Height);
            imageStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);

            imageStream.InternalStream = Filter.SelectAssistant(GetImageData());


            if (this.transparentColorIndex != -1)
            {
          // The colour key mask [t t] hides exactly the pixels whose index equals the transparent
          // index.
          PdfCosArray maskArray = new PdfCosArray();
          maskArray.Add(new PdfCosNumber(this.transparentColorIndex));
          maskArray.Add(new PdfCosNumber(this.transparentColorIndex));

          imageStream[PdfNames.Mask] = maskArray;
            }

            //color table
            PdfCosStream ctstr = new PdfCosStream();
            ctstr[PdfNames.Filter] = PdfNames.FlateDecode;
            ctstr.InternalStream = Filter.SelectAssistant(new MemoryStream(this.paletteData));
            PdfCosArray csa = new PdfCosArray();
            csa.Add(PdfNames.Indexed);
            csa.Add(PdfNames.DeviceRGB);
            // Highest palette index: a 768-byte palette gives 255.
            csa.Add(new PdfCosNumber(this.paletteData.Length / 3 - 1));
            csa.Add(ctstr);
            imageStream[PdfNames.ColorSpace] = csa;

            return imageStream;
        }

        private PdfStream GetImageData()
        {

            PdfMemoryStream ms = new PdfMemoryStream(this.imageSize * this.fileOffset);

            // One output byte per pixel; decoding stops once width times height pixels are
            // written.
            int ReadCount = this.imageSize * this.fileOffset;
            int nextBits = this.bitsPerComponent + 1;
            int bitMask = (1 << nextBits) - 1;

            // Initialize the StringTable
            int clearCode = 1 << this.bitsPerComponent;
            // With code size 8, the clear code is 256, end of information is 257, and new table
            // entries start at 258.
            int endOfInformation = clearCode + 1;
            int available = clearCode + 2;

            int[] prefix = new int[4096];
            int[] suffix = new int[4096];

            // Strings are pushed last byte first by walking prefix links, then popped one pixel
            // per loop pass, which restores their order.
            int[] dataStack = new int[4097];

            int oldCode = -1;
            int stackIndex = 0;

            int data = 0, bits = 0;
            int code, inCode, first = 0;

            int pixelsDecoded = 0, lfl;

            // Iniitialize tables.
            for (code = 0; code < clearCode; code++)
            {
          prefix[code] = 0;
          suffix[code] = (byte)code;
            }

            // Decompress the pixels.
            while (pixelsDecoded < ReadCount)
            {
          if (stackIndex == 0)
          {
              if (bits < nextBits)
              {
            // Codes are packed least significant bit first: each new byte is added above the bits
            // still held.
            data += this.imageDataStream.ReadByte() << bits;
            bits += 8;
            continue;
              }
              else
              {
                  code = data & bitMask;
                  data >>= nextBits;
                  bits -= nextBits;

                  // A code beyond the next free entry, or end of information, stops decoding
                  // early.
                  if ((code > available || (code == endOfInformation)))
                      break;

                  // clear stack
                  if (code == clearCode)
                  {
                      nextBits = this.bitsPerComponent + 1;
                      bitMask = (1 << nextBits) - 1;
                      available = clearCode + 2;
                      oldCode = -1;
                      continue;
                  }

                  // If not a clear code, must be data.
                  if (oldCode == -1)
                  {
                      dataStack[stackIndex++] = suffix[code];
                      oldCode = code;
                      first = code;
                      continue;
                  }

                  // Find string
                  inCode = code;
                  // A code equal to the next free entry is not in the table yet; its string is the
                  // previous string plus that string's first byte.
                  if (code == available)
                  {
                      dataStack[stackIndex++] = (byte)first;
                      code = oldCode;
                  }

                  while (code > clearCode)
                  {
                      dataStack[stackIndex++] = suffix[code];
                      code = prefix[code];
                  }

                  first = suffix[code];

                  // Out of codes?
                  if (available > 4095)
                  {
                      // The table holds at most 4096 entries; decoding stops once it is full.
                      break;
                  }

                  dataStack[stackIndex++] = suffix[code];
                  prefix[available] = oldCode;
                  suffix[available] = (byte)first;
                  available++;

                  // The code width grows when the next free entry reaches a power of two: at 9
                  // bits the mask is 511, and available reaching 512 moves to 10 bits with mask
                  // 511 + 512 = 1023.
                  if (((available & bitMask) == 0) && (available < 4096))
                  {
                      nextBits++;
                      bitMask += available;
                  }

                  oldCode = inCode;
              }
          }

          // Reached only when the stack holds data: pops one byte and writes it as the next pixel.
          stackIndex--;
          ms.WriteByte((byte)dataStack[stackIndex]);
          pixelsDecoded++;

            }
            if (this.interlaced)
            {
          byte[] @in = ms.Buffer;
          byte[] @out = new byte[ReadCount];

          // Pairs of start row and step for the four interlace passes: 0/8, 4/8, 2/4 and 1/2.
          int[] iPas = { 0, 8, 4, 8, 2, 4, 1, 2 };
          int lineNumber = 0;
          for (int i = 0; i < 4; i++)
          {
              // Rows in this pass, rounded up: height 10 gives 2, 1, 2 and 5 rows, ten in all.
              lfl = (this.fileOffset - iPas[2 * i] + iPas[2 * i + 1] - 1) / iPas[2 * i + 1];
              for (int j = 0; j < lfl; j++)
              {
            System.Buffer.BlockCopy(@in, lineNumber * this.imageSize, @out, (iPas[2 * i] + iPas[2 * i + 1] * j) * this.imageSize, this.imageSize);

            lineNumber++;
              }
          }

          // The reordered rows are copied back over ms.Buffer, so ms is returned in top-to-bottom
          // order.
          System.Buffer.BlockCopy(@out, 0, @in, 0, ReadCount);
            }

            ms.Position = 0;
            return ms;
        }
    }
}
