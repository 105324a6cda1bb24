/*
 * Reads one image block laid out as a GIF image descriptor: position, size, a packed flag byte, an
 * optional color table, the starting LZW code size, and length-prefixed data sub-blocks.
 * DeleteToolbox must run first, because it fills the width, height, code size and compressed
 * buffer that the rest of the class uses. UpdateConfig then builds a PDF image stream.
 * DecodePixels expands the LZW codes into one palette-index byte per pixel and, for interlaced
 * images, reorders the rows. The palette becomes an Indexed DeviceRGB color space, and a
 * transparent index becomes a color-key mask.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using System;

namespace MivaFen.Mono
{
    /// <summary>
    /// Реализация декодера, основанного на алгоритме LZW.
    /// </summary>
    internal class MenuItemSite
    {
        /// <summary>
        /// Левая позиция изображения.
        /// </summary>
        private int leftPosition;

        /// <summary>
        /// Верхняя позиция изображения.
        /// </summary>
        private int topPosition;

        /// <summary>
        /// Ширина строки в байтах.
        /// </summary>
        private int width;

        /// <summary>
        /// Высота блока в строках.
        /// </summary>
        private int height;

        /// <summary>
        /// Значение, переданное при создании экземпляра.
        /// </summary>
        private int frameValue;

        /// <summary>
        /// Цветовая таблица в виде массива байтов.
        /// </summary>
        private byte[] colorTable;

        /// <summary>
        /// Определяет, расположены ли строки пикселей в чередующемся порядке.
        /// </summary>
        private bool interlaced;

        /// <summary>
        /// Стартовая разрядность кодов.
        /// </summary>
        private int minCodeSize;

        /// <summary>
        /// Индекс, соответствующий прозрачному цвету.
        /// </summary>
        private int transparentIndex;

        /// <summary>
        /// Байты данных, сжатых алгоритмом LZW.
        /// </summary>
        private PdfBlockStream compressedData;

        /// <summary>
        /// Инициализирует новый экземпляр класса.
        /// </summary>
        /// <param name="frameValue">Значение, сохраняемое в экземпляре.</param>
        /// <param name="transparentIndex">Индекс прозрачного цвета или -1.</param>
        /// <param name="colorTable">Цветовая таблица.</param>
        internal MenuItemSite(int frameValue, int transparentIndex, byte[] colorTable)
        {
            this.frameValue = frameValue;
            this.transparentIndex = transparentIndex;
            this.colorTable = colorTable;
            compressedData = new PdfBlockStream();
        }

        /// <summary>
        /// Получает ширину строки в байтах.
        /// </summary>
        internal int ListDevice
        {
            get
            {
                return width;
            }
        }

        /// <summary>
        /// Получает высоту блока в строках.
        /// </summary>
        internal int CloneProject
        {
            get
            {
                return height;
            }
        }

        /// <summary>
        /// Инициализирует поток, содержащий закодированные данные.
        /// </summary>
        /// <param name="encodedData">The encoded data.</param>
        internal bool DeleteToolbox(System.IO.Stream encodedData)
        {
            // The reader supplies four successive values, taken in order as left, top, width and
            // height, before the flag byte is read from the same stream.
            DatabaseList reader = new DatabaseList(encodedData);

            leftPosition = reader.ViewCondition();
            topPosition = reader.ViewCondition();
            width = reader.ViewCondition();
            height = reader.ViewCondition();

            // The cast to long keeps the product itself from overflowing. Width times height later
            // sizes the pixel buffer, so 50000 by 50000 (2.5 billion) is rejected here.
            if (width < 0 || height < 0 || (long)width * height > int.MaxValue)
            {
                return false;
            }

            byte flags = (byte)reader.SplitReference();
            // Bit 7 of the flags means this block carries its own color table. When that bit is
            // clear, the table passed to the constructor is kept.
            bool hasColorTable = (flags & 128) == 128;

            // The low three bits give the table size as a power of two: flags 0x87 give 1 << 8 =
            // 256 entries, or 768 bytes, and low bits 0 give 2 entries.
            int colorCount = 1 << ((flags & 7) + 1);

            if (hasColorTable)
            {
                colorTable = new byte[3 * colorCount];
            }

            interlaced = ((flags & 64) == 64);

            if (hasColorTable)
            {
                // A short read means the stream ended inside the table, so the block is rejected.
                if (encodedData.Read(colorTable, 0, colorTable.Length) != colorTable.Length)
                {
                    return false;
                }
            }

            minCodeSize = encodedData.ReadByte();

            // ReadByte returns -1 at the end of the stream, so no code size could be read.
            if (minCodeSize == -1)
            {
                return false;
            }

            // Each sub-block is preceded by a length byte, and a zero length ends the sequence. A
            // length byte is at most 255, so the 255-byte buffer always fits. A -1 from ReadByte
            // also ends the loop, because the test is blockSize > 0.
            int blockSize = encodedData.ReadByte();
            byte[] block = new byte[255];

            while (blockSize > 0)
            {
                if (encodedData.Read(block, 0, blockSize) == blockSize)
                {
                    compressedData.Write(block, 0, blockSize);
                }
                else
                {
                    return false;
                }

                blockSize = encodedData.ReadByte();
            }

            // The buffer is rewound so that DecodePixels reads the codes from the beginning.
            compressedData.Position = 0;

            return true;
        }

        /// <summary>
        /// Преобразует изображение в PDF-формат.
        /// </summary>
        internal PdfCosStream UpdateConfig(bool smaskPresent)
        {
            PdfCosStream image = new PdfCosStream();

            image[PdfNames.Filter] = PdfNames.FlateDecode;
            image[PdfNames.Subtype] = PdfNames.Image;
            image[PdfNames.Width] = new PdfCosNumber(ListDevice);
            image[PdfNames.Height] = new PdfCosNumber(CloneProject);
            // Each pixel is written as one byte holding a palette index, so 8 bits per component
            // holds whatever the LZW code size is.
            image[PdfNames.BitsPerComponent] = new PdfCosNumber(8);

            #region Image data & Palette

            image.InternalStream = Filter.ListDevice(DecodePixels());

            // The array [i i] is a color-key range that masks exactly the pixels whose index
            // equals the transparent index. A value of -1 means no mask is added.
            if (transparentIndex != -1)
            {
                PdfCosArray mask = new PdfCosArray();

                mask.Add(new PdfCosNumber(transparentIndex));
                mask.Add(new PdfCosNumber(transparentIndex));

                image[PdfNames.Mask] = mask;
            }

            PdfCosStream palette = new PdfCosStream();
            palette[PdfNames.Filter] = PdfNames.FlateDecode;
            palette.InternalStream = Filter.ListDevice(new System.IO.MemoryStream(colorTable));

            PdfCosArray colorSpace = new PdfCosArray();

            colorSpace.Add(PdfNames.Indexed);
            colorSpace.Add(PdfNames.DeviceRGB);
            // The highest valid index is the entry count minus one: a 768-byte table holds 256
            // entries, giving 255.
            colorSpace.Add(new PdfCosNumber((colorTable.Length / 3) - 1));
            colorSpace.Add(palette);

            image[PdfNames.ColorSpace] = colorSpace;

            #endregion

            return image;
        }

        /// <summary>
        /// Декодирует изображение и возвращает карту пикселей.
        /// </summary>
        /// <returns>Карта пикселей.</returns>
        private PdfStream DecodePixels()
        {
            // The output is one byte per pixel, so maxCount bytes make a complete image.
            PdfMemoryStream pixels = new PdfMemoryStream(width * height);

            int maxCount = width * height;
            // With minCodeSize 8, codes start 9 bits wide, the clear code is 256, the end code is
            // 257 and the first free table slot is 258.
            int codeLength = minCodeSize + 1;
            int clearCode = 1 << minCodeSize;
            int endCode = clearCode + 1;
            int availableCode = clearCode + 2;

            int oldCode = -1;
            int newCode;

            int codeMask = (1 << codeLength) - 1;
            int bits = 0;

            // Codes never exceed 12 bits, so the table holds at most 4096 entries. The stack holds
            // one fully expanded string plus the extra first byte pushed for a code that is not
            // yet in the table.
            int[] prefix = new int[4096];
            int[] suffix = new int[4096];
            int[] pixelStack = new int[4097];

            int top = 0;
            int writtenBytes = 0;

            int data = 0;

            int first = 0;

            // Root codes below the clear code stand for their own byte value and have no prefix
            // chain.
            for (int code = 0; code < clearCode; ++code)
            {
                prefix[code] = 0;
                suffix[code] = (byte)code;
            }

            // Each pass of the loop does one of three things: it adds another input byte to the
            // bit buffer, expands one code onto the stack, or pops one pixel. The stack is
            // refilled only when it is empty.
            while (writtenBytes < maxCount)
            {
                if (top == 0)
                {
                    if (bits < codeLength)
                    {
                        // Input bytes are packed least-significant bit first, so each new byte
                        // goes above the bits already held.
                        data += compressedData.ReadByte() << bits;
                        bits += 8;

                        continue;
                    }
                    else
                    {
                        // The low codeLength bits form the next code. For example, 9-bit codes use
                        // codeMask 511, and the remaining bits shift down.
                        newCode = data & codeMask;
                        data >>= codeLength;
                        bits -= codeLength;

                        // A code beyond the next free slot cannot be valid, and the end code
                        // finishes the data. In both cases decoding stops, possibly with fewer
                        // than maxCount bytes written.
                        if (newCode > availableCode || newCode == endCode)
                        {
                            break;
                        }

                        // The clear code restores the starting width and empties the dynamic part
                        // of the table by resetting the next free slot.
                        if (newCode == clearCode)
                        {
                            codeLength = minCodeSize + 1;
                            codeMask = (1 << codeLength) - 1;
                            availableCode = clearCode + 2;
                            oldCode = -1;

                            continue;
                        }

                        // The first code after a reset must be a root code. It is output directly
                        // and becomes the previous code without adding a table entry.
                        if (oldCode == -1)
                        {
                            pixelStack[top++] = suffix[newCode];
                            oldCode = newCode;
                            first = newCode;

                            continue;
                        }

                        int incode = newCode;

                        // This code is the one about to be defined. Its string is the previous
                        // string plus that string's first byte, so that byte is pushed first and
                        // the previous code is expanded in its place.
                        if (newCode == availableCode)
                        {
                            pixelStack[top++] = (byte)first;
                            newCode = oldCode;
                        }

                        // The prefix chain is walked back to its root, pushing suffixes in
                        // reverse. Because the stack is popped last-in first-out, the pixels come
                        // out in forward order.
                        while (newCode > clearCode)
                        {
                            pixelStack[top++] = suffix[newCode];
                            newCode = prefix[newCode];
                        }

                        first = suffix[newCode];

                        if (availableCode > 4096)
                        {
                            break;
                        }

                        pixelStack[top++] = suffix[newCode];

                        // The new entry is the previous string plus the first byte of the current
                        // one. Once all 4096 slots are used, no more entries are added.
                        if (availableCode < 4096)
                        {
                            prefix[availableCode] = oldCode;
                            suffix[availableCode] = first;
                            availableCode++;
                        }

                        // The width grows when the next free slot passes the current mask. For
                        // example, slot 512 with 9-bit codes switches to 10 bits and mask 1023,
                        // and the width stops at 12 bits.
                        if (availableCode == codeMask + 1 && availableCode < 4096)
                        {
                            codeLength++;
                            codeMask = (1 << codeLength) - 1;
                        }

                        // The stored previous code is the code as read (incode), not the value
                        // left after the chain walk rewrote newCode.
                        oldCode = incode;
                    }
                }

                // One pixel is popped per iteration, so the outer loop counts exactly the bytes
                // written.
                top--;
                pixels.WriteByte((byte)pixelStack[top]);
                writtenBytes++;
            }

            if (interlaced)
            {
                byte[] imageData = pixels.Buffer;
                byte[] buffer = new byte[maxCount];

                // The array holds pairs of starting row and row step for the four passes: (0,8),
                // (4,8), (2,4) and (1,2).
                int[] startOffset = new int[] { 0, 8, 4, 8, 2, 4, 1, 2 };

                int linesThisPass;
                int sourceIndex = 0;

                for (int i = 0; i < 4; ++i)
                {
                    // This is a ceiling division giving the rows in this pass. With height 10, the
                    // passes get 2 rows (0, 8), 1 row (4), 2 rows (2, 6) and 5 rows (1, 3, 5, 7,
                    // 9), 10 in total.
                    linesThisPass = (height - startOffset[2 * i] + startOffset[2 * i + 1] - 1) / startOffset[2 * i + 1];

                    for (int j = 0; j < linesThisPass; ++j)
                    {
                        // Rows arrive pass by pass in the decoded data. Row j of a pass moves to
                        // row start + step * j of the output.
                        System.Buffer.BlockCopy(imageData, sourceIndex * width, buffer, (startOffset[2 * i] + startOffset[2 * i + 1] * j) * width, width);
                        sourceIndex++;
                    }
                }

                // The rows in their final order are copied back over imageData.
                System.Buffer.BlockCopy(buffer, 0, imageData, 0, maxCount);
            }

            pixels.Position = 0;
            return pixels;
        }

    }
}
