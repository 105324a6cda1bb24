/*
 * Reads a GIF image descriptor, optional local color table and LZW sub-blocks from a stream, then
 * decodes the pixels into a PDF indexed-color image. InsertDatabase must be called first: it fills
 * the dimensions, palette, interlace flag, minimum code size and the buffered compressed data that
 * CloneClient reads. EnablePackage builds the image dictionary, using CloneClient for the pixel
 * indices and the palette bytes for the color space lookup. The palette passed to the constructor
 * is kept unless the descriptor carries its own table.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Xamarin.Android
{
    internal class PluginDesigner
    {
        private int firstWindow;
        private int currentSession;

        /// <summary>
        /// Image width in pixels, read from the descriptor.
        /// </summary>
        private int valuesMap;
        internal int DisconnectBookmark
        {
            get { return valuesMap; }
        }

        /// <summary>
        /// Image height in pixels, read from the descriptor.
        /// </summary>
        private int valuesToken;

        internal int PrintFile
        {
            get { return valuesToken; }
        }

        private int queryInitialized;
        /// <summary>
        /// Palette as RGB triplets, three bytes per entry; replaced when the descriptor has a local
        /// table.
        /// </summary>
        private byte[] propStoreHeader;
        /// <summary>
        /// True when the descriptor's interlace bit is set; CloneClient then reorders rows after
        /// decoding.
        /// </summary>
        private bool childWrapper;
        /// <summary>
        /// LZW minimum code size; InsertDatabase accepts values from 0 to 11.
        /// </summary>
        private int childColor;
        /// <summary>
        /// Palette index to mask out, or -1 for none.
        /// </summary>
        private int nameEnabled;
        /// <summary>
        /// Concatenated data of all LZW sub-blocks, without their length bytes.
        /// </summary>
        private PdfBlockStream managerHeader;

        internal PluginDesigner(int firstWindow, int currentSession, byte[] valuesMap)
        {
            this.queryInitialized = firstWindow;
            this.nameEnabled = currentSession;
            this.propStoreHeader = valuesMap;
            this.managerHeader = new PdfBlockStream();
        }

        internal bool InsertDatabase(System.IO.Stream firstWindow)
        {
            var objdatacenterReader = new AspectResolver(firstWindow);
            this.firstWindow = objdatacenterReader.FreeConfig();
            this.currentSession = objdatacenterReader.FreeConfig();
            this.valuesMap = objdatacenterReader.FreeConfig();
            this.valuesToken = objdatacenterReader.FreeConfig();
            // pixelCount in CloneClient is an int product of width and height, so 50000 by 50000
            // (2.5 billion) is rejected here rather than overflowing.
            if (this.valuesMap < 0 || this.valuesToken < 0 || (long)this.valuesMap * this.valuesToken > int.MaxValue)
            {
                return false;
            }
            byte compData = (byte)objdatacenterReader.GenerateResource();
            bool globalColor = (compData & (1 << 7)) == (1 << 7);
            // Table size is 2 to the power of the low three bits plus one; bits 111 give 256
            // entries, so the local palette is 768 bytes.
            int h = 1 << ((compData & 0x07) + 1);
            if (globalColor)
            {
                this.propStoreHeader = new byte[(3 * h)];
            }
            this.childWrapper = (compData & (1 << 6)) == (1 << 6);
            if (globalColor)
            {
                var byteRead = firstWindow.Read(this.propStoreHeader, 0, this.propStoreHeader.Length);
                if (byteRead != this.propStoreHeader.Length)
                {
                    return false;
                }
            }
            this.childColor = firstWindow.ReadByte();
            if (this.childColor == -1 || this.childColor > 11)
            {
                return false;
            }
            // Each sub-block is a length byte followed by that many data bytes; a zero length ends
            // the chain. A short read fails the whole parse.
            int blockSizeRead = 0;
            int blockSizeHeaderRead = firstWindow.ReadByte();
            var dataBlock = new byte[255];
            while (blockSizeHeaderRead > 0)
            {
                blockSizeRead = firstWindow.Read(dataBlock, 0, blockSizeHeaderRead);
                if (blockSizeRead == blockSizeHeaderRead)
                {
                    this.managerHeader.Write(dataBlock, 0, blockSizeHeaderRead);
                }
                else
                {
                    return false;
                }

                blockSizeHeaderRead = firstWindow.ReadByte();
            }

            // Rewound so CloneClient reads the codes from the start.
            this.managerHeader.Position = 0;
            return true;
        }

        internal PdfCosStream EnablePackage(bool firstWindow)
        {
            var objstreamDict = new PdfCosStream();
            objstreamDict[PdfNames.Filter] = PdfNames.FlateDecode;
            objstreamDict[PdfNames.Subtype] = PdfNames.Image;
            objstreamDict[PdfNames.Width] = new PdfCosNumber(this.DisconnectBookmark);
            objstreamDict[PdfNames.Height] = new PdfCosNumber(this.PrintFile);
            objstreamDict[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
            objstreamDict.InternalStream = Filter.HidePackage(CloneClient());
            // The Mask array [n n] masks every pixel whose index is exactly n.
            if (this.nameEnabled != -1)
            {
                var objdecode = new PdfCosArray();
                objdecode.Add(new PdfCosNumber(this.nameEnabled));
                objdecode.Add(new PdfCosNumber(this.nameEnabled));
                objstreamDict[PdfNames.Mask] = objdecode;
            }
            var objtableStream = new PdfCosStream();
            objtableStream[PdfNames.Filter] = PdfNames.FlateDecode;
            objtableStream.InternalStream = Filter.HidePackage(new MemoryStream(this.propStoreHeader));
            var objpaletteArray = new PdfCosArray();
            objpaletteArray.Add(PdfNames.Indexed);
            objpaletteArray.Add(PdfNames.DeviceRGB);
            // The Indexed color space takes the highest valid index, so a 768-byte palette gives
            // 255.
            objpaletteArray.Add(new PdfCosNumber((this.propStoreHeader.Length / 3) - 1));
            objpaletteArray.Add(objtableStream);
            objstreamDict[PdfNames.ColorSpace] = objpaletteArray;
            return objstreamDict;
        }

        private PdfStream CloneClient()
        {
            // Decodes the LZW codes into one palette index byte per pixel, row by row.
            var objimageStream = new PdfMemoryStream((this.DisconnectBookmark * this.PrintFile));
            int pixelCount = this.DisconnectBookmark * this.PrintFile;
            int childCodeSize = this.childColor + 1;
            // Codes below this value are single palette indices; the value itself is the clear
            // code, the next one ends the data, and new entries start two above it. With code size
            // 8: clear 256, end 257, first free 258, and codes start at 9 bits.
            int dictCodeEOS = (1 << this.childColor);
            int dictCodeReset = dictCodeEOS;
            int dictCodeEndOfInformation = dictCodeReset + 1;
            int dictCodeFree = dictCodeEndOfInformation + 1;
            int dictCode = -1;
            int dictCodePrevious = -1;
            int dictCodeMask = (1 << (childCodeSize)) - 1;
            int codeInKey = 0;
            int[] dictPrefix = new int[4096];
            int[] dictSuffix = new int[4096];
            // Used as a stack: a code's string is pushed last character first, then popped one
            // pixel per loop pass, so pixels come out in order.
            int[] bufferCode = new int[4097];
            int bufferCodeCount = 0;
            int pixelsUpdated = 0;
            int cachedBits = 0;
            int codeOUT = -1;
            for (dictCode = 0; dictCode < dictCodeEOS; dictCode++)
            {
                dictPrefix[dictCode] = 0;
                dictSuffix[dictCode] = (byte)dictCode;
            }

            while (pixelsUpdated < pixelCount)
            {
                if (bufferCodeCount == 0)
                {
                    // Codes are packed least significant bit first, so each new byte is shifted
                    // above the bits still held in cachedBits.
                    while (codeInKey < childCodeSize)
                    {
                        cachedBits += this.managerHeader.ReadByte() << codeInKey;
                        codeInKey += 8;
                    }
                    dictCode = cachedBits & dictCodeMask;
                    cachedBits >>= childCodeSize;
                    codeInKey -= childCodeSize;
                    // An unknown code or the end code stops decoding, leaving any remaining pixels
                    // unwritten.
                    if ((dictCode > dictCodeFree) || (dictCode == dictCodeEndOfInformation))
                    {
                        break;
                    }
                    else if (dictCode == dictCodeReset)
                    {
                        childCodeSize = this.childColor + 1;
                        dictCodeMask = (1 << childCodeSize) - 1;
                        dictCodeFree = dictCodeReset + 2;
                        dictCodePrevious = -1;
                        continue;
                    }

                    // The first code after a clear is always a single index and adds no dictionary
                    // entry.
                    if (dictCodePrevious == -1)
                    {
                        bufferCode[bufferCodeCount] = dictSuffix[dictCode];
                        bufferCodeCount++;
                        dictCodePrevious = dictCode;
                        codeOUT = dictCode;
                        continue;
                    }

                    int codeIN = dictCode;
                    // A code equal to the next free slot is not yet defined; its string is the
                    // previous string plus that string's first character, held in codeOUT.
                    if (dictCode == dictCodeFree)
                    {
                        bufferCode[bufferCodeCount] = (byte)codeOUT;
                        bufferCodeCount++;
                        dictCode = dictCodePrevious;
                    }

                    // Follows prefix links until a root code is reached, pushing each suffix on
                    // the way.
                    while (dictCode > dictCodeReset)
                    {
                        bufferCode[bufferCodeCount] = dictSuffix[dictCode];
                        bufferCodeCount++;
                        dictCode = dictPrefix[dictCode];
                    }

                    // The root's index is the first character of the decoded string, and it
                    // becomes the suffix of the new entry.
                    codeOUT = dictSuffix[dictCode];
                    if (dictCodeFree <= 4095)
                    {
                        bufferCode[bufferCodeCount] = dictSuffix[dictCode];
                        bufferCodeCount++;
                        dictPrefix[dictCodeFree] = dictCodePrevious;
                        dictSuffix[dictCodeFree] = (byte)codeOUT;
                        dictCodeFree++;
                        // When the free slot passes the largest code of the current width, codes
                        // get one bit wider, up to 12 bits.
                        if (dictCodeFree == (dictCodeMask + 1))
                        {
                            if (dictCodeFree < 4096)
                            {
                                childCodeSize++;
                                dictCodeMask = (1 << childCodeSize) - 1;
                            }
                        }
                    }
                    else
                    {
                        // Once all 4096 slots are used, decoding stops here.
                        break;
                    }

                    dictCodePrevious = codeIN;
                }

                bufferCodeCount--;
                objimageStream.WriteByte((byte)bufferCode[bufferCodeCount]);
                pixelsUpdated++;
            }

            if (this.childWrapper)
            {
                var objimageData = objimageStream.Buffer;
                var objbitmapTemp = new byte[pixelCount];
                // Pairs of start row and row step for the four interlace passes: rows 0,8,16...;
                // 4,12...; 2,6,10...; then the odd rows.
                int[] childSet = new int[] { 0, 8, 4, 8, 2, 4, 1, 2 };
                int blockSetBytesw = 0;
                int sourceIndex = 0;
                for (int blockSetBytesr = 0; blockSetBytesr < 4; blockSetBytesr++)
                {
                    // Rows in this pass, rounded up: with height 10 the passes hold 2, 1, 2 and 5
                    // rows, which adds up to 10.
                    blockSetBytesw = ((this.PrintFile - childSet[(2 * blockSetBytesr)]) + childSet[(2 * blockSetBytesr) + 1] - 1) / childSet[(2 * blockSetBytesr) + 1];
                    pixelsUpdated = 0;
                    while (pixelsUpdated < blockSetBytesw)
                    {
                        // Decoded rows arrive pass by pass, so sourceIndex counts them in order
                        // while the destination is the row's place in the image.
                        System.Buffer.BlockCopy(objimageData, sourceIndex * this.DisconnectBookmark, objbitmapTemp, (childSet[(2 * blockSetBytesr)] + (childSet[(2 * blockSetBytesr) + 1] * pixelsUpdated)) * this.DisconnectBookmark, this.DisconnectBookmark);
                        ++sourceIndex;
                        ++pixelsUpdated;
                    }
                }

                System.Buffer.BlockCopy(objbitmapTemp, 0, objimageData, 0, pixelCount);
            }

            // Rewound so the caller reads the pixels from the start.
            objimageStream.Position = 0;
            return objimageStream;
        }
    }
}
