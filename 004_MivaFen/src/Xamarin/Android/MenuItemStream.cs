/*
 * Decodes one LZW-compressed, GIF-style frame into an indexed-colour PDF image object.
 * ExtractMethod must run first: it reads the frame header, an optional local palette and the
 * concatenated data sub-blocks into imageData, then rewinds it. OpenTreeNode then calls
 * DecodePixels, which expands the codes into one palette index per pixel and reorders interlaced
 * rows. OpenTreeNode wraps the result with a Flate filter, a palette lookup stream and an optional
 * colour-key mask. The palette given to the constructor is used whenever the frame carries none of
 * its own.
 */
using System;

namespace MivaFen.Xamarin.Android {
    internal class MenuItemStream {
        private int frameLeft;
        private int frameTop;
        private int frameWidth;
        private int frameHeight;
        private int backgroundIndex;
        private byte[] palette;
        private bool interlaced;
        /// <summary>
        /// Initial LZW code width minus one, as read from the stream; codes start at minCodeSize+1
        /// bits.
        /// </summary>
        private int minCodeSize;
        /// <summary>
        /// Palette index treated as transparent, or -1 when there is none; it decides whether
        /// OpenTreeNode adds a Mask entry.
        /// </summary>
        private int transparentIndex;
        /// <summary>
        /// Holds only the sub-block payloads, without their length bytes; DecodePixels reads it
        /// from position 0.
        /// </summary>
        private MivaFen.Core.PdfBlockStream imageData;

        /// <summary>
        /// The palette is kept as given and is replaced only when the frame declares a local table.
        /// </summary>
        internal MenuItemStream(int backgroundIndex, int transparentIndex, byte[] palette) {
            this.backgroundIndex = backgroundIndex;
            this.transparentIndex = transparentIndex;
            this.palette = palette;
            imageData = new MivaFen.Core.PdfBlockStream();
        }

        internal int SplitTextFile {
            get {
                return frameWidth;
            }
        }

        internal int AttachDatabase {
            get {
                return frameHeight;
            }
        }

        /// <summary>
        /// Returns false rather than throwing on a bad size or on a truncated palette, code size or
        /// sub-block. Fields read before the failure keep their new values.
        /// </summary>
        internal bool ExtractMethod(System.IO.Stream stream) {
            AssemblyManager reader = new AssemblyManager(stream);

            frameLeft = reader.OrderMenuItem();
            frameTop = reader.OrderMenuItem();
            frameWidth = reader.OrderMenuItem();
            frameHeight = reader.OrderMenuItem();

            // The long product catches overflow before DecodePixels allocates width*height bytes;
            // for example, 50000 by 50000 exceeds int.MaxValue and is rejected. Zero sizes pass.
            if ((frameWidth < 0) || (frameHeight < 0) || ((long)frameWidth * frameHeight > int.MaxValue)) {
                return false;
            }

            // Bit 7 flags a local palette, bit 6 flags interlacing, and the low three bits n give
            // 2^(n+1) entries; for example, n=7 gives 256 entries in 768 bytes.
            byte packedFields = (byte)reader.EnableMenu();
            bool hasLocalPalette = (packedFields & 128) != 0;
            int paletteSize = 1 << ((packedFields & 7) + 1);

            if (hasLocalPalette) {
                palette = new byte[3 * paletteSize];
            }

            interlaced = (packedFields & 64) != 0;

            if (hasLocalPalette) {
                // Ler os dados da paleta
                int bytesRead = stream.Read(palette, 0, palette.Length);
                if (bytesRead != palette.Length) {
                    return false;
                }
            }

            // ReadByte returns -1 at end of stream, which is the only failure checked for this
            // byte.
            minCodeSize = stream.ReadByte();

            if (minCodeSize == -1) {
                return false;
            }

            // Ler os dados em blocos
            int blockRead = 0;
            // Each sub-block starts with a length byte, and a length of 0 (or -1 at end of stream)
            // ends the loop. A byte length is at most 255, so block is always big enough.
            int blockSize = stream.ReadByte();
            byte[] block = new byte[255];

            while (blockSize > 0) {
                blockRead = stream.Read(block, 0, blockSize);

                if (blockRead == blockSize) {
                    imageData.Write(block, 0, blockSize);
                } else {
                    return false;
                }

                blockSize = stream.ReadByte();
            }

            // Rewind so that DecodePixels starts at the first code.
            imageData.Position = 0;

            return true;
        }

        /// <summary>
        /// flag is not read. The result is an 8-bit Indexed image over DeviceRGB whose highest
        /// index is the palette entry count minus one, so a 768-byte palette gives 255.
        /// </summary>
        internal MivaFen.Core.Cos.PdfCosStream OpenTreeNode(bool flag) {
            MivaFen.Core.Cos.PdfCosStream image = new MivaFen.Core.Cos.PdfCosStream();
            image[MivaFen.Core.PdfNames.Filter] = MivaFen.Core.PdfNames.FlateDecode;
            image[MivaFen.Core.PdfNames.Subtype] = MivaFen.Core.PdfNames.Image;
            image[MivaFen.Core.PdfNames.Width] = new MivaFen.Core.Cos.PdfCosNumber(SplitTextFile);
            image[MivaFen.Core.PdfNames.Height] = new MivaFen.Core.Cos.PdfCosNumber(AttachDatabase);
            image[MivaFen.Core.PdfNames.BitsPerComponent] = new MivaFen.Core.Cos.PdfCosNumber(8);
            image.InternalStream = MivaFen.Core.Filters.Filter.RemoveStream(DecodePixels());

            // A Mask array [i i] makes exactly the pixels with index i transparent.
            if (transparentIndex != -1) {
                MivaFen.Core.Cos.PdfCosArray maskRange = new MivaFen.Core.Cos.PdfCosArray();
                maskRange.Add(new MivaFen.Core.Cos.PdfCosNumber(transparentIndex));
                maskRange.Add(new MivaFen.Core.Cos.PdfCosNumber(transparentIndex));
                image[MivaFen.Core.PdfNames.Mask] = maskRange;
            }

            MivaFen.Core.Cos.PdfCosStream paletteStream = new MivaFen.Core.Cos.PdfCosStream();
            paletteStream[MivaFen.Core.PdfNames.Filter] = MivaFen.Core.PdfNames.FlateDecode;
            // The palette is compressed into its own stream, which serves as the lookup table of
            // the Indexed colour space.
            paletteStream.InternalStream = MivaFen.Core.Filters.Filter.RemoveStream(new System.IO.MemoryStream(palette));

            MivaFen.Core.Cos.PdfCosArray colorSpace = new MivaFen.Core.Cos.PdfCosArray();
            colorSpace.Add(MivaFen.Core.PdfNames.Indexed);
            colorSpace.Add(MivaFen.Core.PdfNames.DeviceRGB);
            colorSpace.Add(new MivaFen.Core.Cos.PdfCosNumber((palette.Length / 3) - 1));
            colorSpace.Add(paletteStream);

            image[MivaFen.Core.PdfNames.ColorSpace] = colorSpace;

            return image;
        }

        /// <summary>
        /// Variable-width LZW decoder. Codes are taken least-significant bit first from bitBuffer
        /// and expanded through the prefix/suffix tables onto pixelStack in reverse. They are then
        /// popped one byte per pixel until width*height pixels are written or the data ends early.
        /// </summary>
        private MivaFen.Core.PdfStream DecodePixels() {
            MivaFen.Core.PdfMemoryStream output = new MivaFen.Core.PdfMemoryStream(frameWidth * frameHeight);
            int pixelCount = frameWidth * frameHeight;
            // For example, with minCodeSize 8, codes start at 9 bits, clear is 256, end is 257 and
            // the first new table entry is 258.
            int codeSize = minCodeSize + 1;
            int clearCode = 1 << minCodeSize;
            int endCode = clearCode + 1;
            int nextCode = endCode + 1;
            int code = -1;
            int previousCode = -1;
            int codeMask = (1 << codeSize) - 1;
            int bitCount = 0;
            // 4096 entries cover codes up to 12 bits. The stack has one extra slot for the
            // character pushed in the code==nextCode case.
            int[] prefix = new int[4096];
            int[] suffix = new int[4096];
            int[] pixelStack = new int[4097];
            int stackSize = 0;
            int pixelIndex = 0;
            int bitBuffer = 0;
            int firstChar = 0;
            int inputCode = -1;

            // Rebuilda tabela
            for (code = 0; code < clearCode; code++) {
                prefix[code] = 0;
                suffix[code] = (byte)code;
            }

            while (pixelIndex < pixelCount) {
                // A new code is read only when the stack is empty; otherwise the iteration just
                // pops the next pending pixel.
                if (stackSize == 0) {
                    // Ler codigos
                    if (bitCount < codeSize) {
                        int nextByte = imageData.ReadByte();

                        if (nextByte == -1) {
                            break;
                        }

                        bitBuffer += (nextByte << bitCount);
                        bitCount += 8;
                        continue;
                    }

                    code = bitBuffer & codeMask;
                    bitBuffer >>= codeSize;
                    bitCount -= codeSize;

                    // A code beyond the next free slot is handled like the end code and stops
                    // decoding.
                    if ((code > nextCode) || (code == endCode)) {
                        // Verificar se
                        // e o fim da transmissao
                        break;
                    }

                    if (code == clearCode) {
                        // Resetar tabela
                        codeSize = minCodeSize + 1;
                        codeMask = (1 << codeSize) - 1;
                        nextCode = clearCode + 2;
                        previousCode = -1;
                        continue;
                    }

                    // The first code after a clear is emitted as a literal, and no table entry is
                    // added for it.
                    if (previousCode == -1) {
                        // Pela primeira vez
                        pixelStack[stackSize++] = suffix[code];
                        previousCode = code;
                        firstChar = code;
                        continue;
                    }

                    // Extrair pilha
                    inputCode = code;
                    // This code is the one about to be defined. Its string is the previous string
                    // plus that string's first character, so that character is pushed first and
                    // the previous code is expanded instead.
                    if (code == nextCode) {
                        // Corrigir tabela quando
                        // a pilha e extraida antes de
                        // ser incluida
                        pixelStack[stackSize++] = (byte)firstChar;
                        code = previousCode;
                    }

                    // Walk the chain back to a root code, pushing suffixes so that the string is
                    // stacked in reverse and pops out in forward order.
                    while (code > clearCode) {
                        pixelStack[stackSize++] = suffix[code];
                        code = prefix[code];
                    }

                    firstChar = suffix[code];

                    // The new entry is the previous string plus the first character of the current
                    // string. Once all 4096 slots are used, the else branch ends decoding.
                    if (nextCode < 4096) {
                        // Colocar caractere na pilha
                        pixelStack[stackSize++] = suffix[code];

                        // Atualiza tabela
                        prefix[nextCode] = previousCode;
                        suffix[nextCode] = (byte)firstChar;
                        nextCode++;

                        // Code width grows by one bit when the next slot needs it, capped at 12.
                        // For example, at 9 bits, reaching nextCode 512 switches to 10 bits.
                        if ((nextCode == (codeMask + 1)) && (nextCode < 4096)) {
                            codeSize++;
                            codeMask = (1 << codeSize) - 1;
                        }

                        previousCode = inputCode;
                    } else {
                        // fim do frame da tabela
                        break;
                    }
                }


                // Transferir pilha
                stackSize--;
                output.WriteByte((byte)pixelStack[stackSize]);
                pixelIndex++;
            }

            // Checar linhas interlace
            if (interlaced) {
                byte[] buffer = output.Buffer;
                byte[] deinterlaced = new byte[pixelCount];

                int[] passes = new int[] { 0, 8, 4, 8, 2, 4, 1, 2 };
                int rowsInPass = 0;
                int sourceRow = 0;

                for (int pass = 0; pass < 4; pass++) {
                    // This is the ceiling of (height - start) / step. For example, height 10 in
                    // pass 2 (start 4, step 8) gives (10-4+7)/8 = 1 row. pixelIndex is reused as
                    // the row counter.
                    rowsInPass = (frameHeight - passes[2 * pass] + passes[2 * pass + 1] - 1) / passes[2 * pass + 1];

                    for (pixelIndex = 0; pixelIndex < rowsInPass; pixelIndex++) {
                        System.Buffer.BlockCopy(buffer, frameWidth * sourceRow, deinterlaced, frameWidth * (passes[2 * pass] + passes[2 * pass + 1] * pixelIndex), frameWidth);
                        sourceRow++;
                    }
                }

                System.Buffer.BlockCopy(deinterlaced, 0, buffer, 0, pixelCount);
            }

            // Rewound so the Flate filter reads from the first pixel.
            output.Position = 0;

            return output;
        }
    }
}
