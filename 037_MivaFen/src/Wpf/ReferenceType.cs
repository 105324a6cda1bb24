/*
 * Converts a PNG file into a PDF image stream with an optional soft mask. RemoveStream checks the
 * signature and walks the chunks. It keeps header values, palette, transparency entries and the
 * joined compressed data, then either unfilters that data or, for truecolour with the alpha flag,
 * leaves it as read. SearchGroup, called afterwards with the same flag, builds the image
 * dictionary. It picks a colour space from the colour type and builds an 8-bit alpha channel,
 * either from palette transparency entries or from the alpha samples SplitAlpha strips out of each
 * row.
 */
using System;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Png;


namespace MivaFen.Wpf
{
    internal class ReferenceType
    {
        /// <summary>
        /// Collects the data of every ImageList.parentAddress chunk in file order.
        /// </summary>
        internal ReferenceType()
        {
            mImageData = new PdfBlockStream();
        }

        /// <summary>
        /// Reads the file from the stream's current position. It throws PngDecodeException on a bad
        /// signature, a malformed chunk header or a short data chunk. The stream must support Seek,
        /// since unused chunks and each chunk's trailing four bytes are skipped that way.
        /// </summary>
        internal void RemoveStream(System.IO.Stream stream, bool hasAlpha)
        {
            const int tempBufferLength = 1024;
            byte[] tempBuffer = new byte[tempBufferLength];

            if (!SplitAddin(stream))//not PNG file
                throw new PngDecodeException(ReferenceConverter.ShowStub(27867));

            PdfCosDictionary decodeParams = new PdfCosDictionary();
            // Predictor 15 tells the PDF Flate filter that every row starts with its own PNG
            // filter type byte.
            decodeParams[PdfNames.Predictor] = new PdfCosNumber(15);

            PdfCosNumber colorsParam = new PdfCosNumber(3);
            // Colors starts at 3 and is changed once the header chunk is read.
            decodeParams[PdfNames.Colors] = colorsParam;

            DockingPane pngReader = new DockingPane(stream);

            int dataSize = tempBuffer.Length;
            int readedSize = 0;
            int subParamCase = 0;

            bool decoding = true;

            // Each chunk is a length, a type code, the data and four trailing bytes; the loop ends
            // at the ImageList.syncObjectLength chunk.
            while (decoding)
            {
                int length = pngReader.FindVector();
                int identifier = pngReader.FindVector();

                // A zero type or a negative length means the bytes are not a valid chunk header.
                if (identifier == 0 || length < 0)
                    throw new PngDecodeException(ReferenceConverter.ShowStub(27950));

                if (identifier == ImageList.syncObjectLength)
                    decoding = false;
                else
                {
                    switch (identifier)
                    {
                        case ImageList.generator:
                            {
                                // Header chunk: width, height, bit depth and colour type, then
                                // three single-byte fields of which only the interlace method is
                                // kept.
                                mWidth = pngReader.FindVector();
                                decodeParams[PdfNames.Columns] = new PdfCosNumber(mWidth);
                                mHeight = pngReader.FindVector();
                                mBitDepth = pngReader.RegisterSymbol();
                                decodeParams[PdfNames.BitsPerComponent] = new PdfCosNumber(mBitDepth);
                                mColorType = pngReader.RegisterSymbol();
                                // Colors counts samples per pixel. An indexed pixel is one palette
                                // index, so it counts as 1; an unknown colour type leaves 3.
                                switch (mColorType)
                                {
                                    case ColorTypeGrayscale:
                                        colorsParam.Value = 1;
                                        break;
                                    case ColorTypeIndexedColor:
                                        colorsParam.Value = 1;
                                        break;
                                    case ColorTypeTruecolor:
                                        colorsParam.Value = 3;
                                        break;
                                    case ColorTypeGrayscaleWithAlpha:
                                        colorsParam.Value = 2;
                                        break;
                                    case ColorTypeTruecolorWithAlpha:
                                        colorsParam.Value = 4;
                                        break;
                                }
                                pngReader.RegisterSymbol(); //compression
                                pngReader.RegisterSymbol(); //filter
                                subParamCase = pngReader.RegisterSymbol(); //interlace
                            }
                            break;
                        case ImageList.currentManager:
                            {
                                //palette 
                                mPLTE = new PdfBlockStream();
                                // A later palette chunk replaces the earlier one.
                                CopyChunkData(stream, length, tempBuffer, mPLTE);
                            }
                            break;
                        case ImageList.parentAddress:
                            {
                                // Each data chunk is read in full, and a short read throws; the
                                // chunk is then appended, so data split over several chunks is
                                // joined in order.
                                PdfBlockStream mDataStream = new PdfBlockStream();
                                while (length > 0)
                                {
                                    dataSize = System.Math.Min(length, tempBuffer.Length);
                                    readedSize = stream.Read(tempBuffer, 0, dataSize);
                                    if (readedSize != dataSize)
                                        throw new PngDecodeException(ReferenceConverter.ShowStub(28027));

                                    mDataStream.Write(tempBuffer, 0, dataSize);
                                    length -= dataSize;
                                }
                                mDataStream.WriteTo(mImageData);
                            }
                            break;
                        case ImageList.childName:
                            {
                                mTRNS = new PdfBlockStream();
                                // Transparency entries are kept raw and only used for indexed
                                // images in SearchGroup.
                                CopyChunkData(stream, length, tempBuffer, mTRNS);
                            }
                            break;
                        default:
                            {
                                // Unneeded chunks are skipped without being read.
                                stream.Seek(length, SeekOrigin.Current);
                            }
                            break;
                    }

                    // Skips the four bytes that follow every chunk's data.
                    long position = stream.Seek(4, SeekOrigin.Current);
                }
            }

            mImageData.Position = 0;

            // Interlace method 0 stores rows in order. Truecolour with hasAlpha keeps its
            // compressed, still filtered bytes, which SearchGroup gives matching DecodeParms.
            // Every other colour type goes through Filter.SearchGroup and Filter.SplitAddin with
            // the predictor parameters, and the result replaces mImageData.
            if (subParamCase == 0)
            {
                if (!(mColorType == ColorTypeTruecolor && hasAlpha))
                {
                    PdfBlockStream decoded = Filter.SearchGroup(mImageData);
                    mImageData.SetLength(0, false);
                    Filter.SplitAddin(decoded, decodeParams, mImageData, true);
                }
            }
            else
            {
                PdfBlockStream source = Filter.SearchGroup(mImageData);
                mImageData.SetLength(0, false);
                // Bytes per whole pixel, rounded up. 8-bit RGBA gives (8 * 4 + 7) / 8 = 4, 16-bit
                // RGB gives 6, and 1-bit grey gives 1. These go with the image size to
                // Filter.ResolveProject, which writes into the cleared mImageData.
                int bytesPerPixel = (mBitDepth * (int)colorsParam.Value + 7) / 8;
                Filter.ResolveProject(source, mWidth, mHeight, mBitDepth, bytesPerPixel, mImageData);
            }

        }

        /// <summary>
        /// Must follow RemoveStream. Pass the same value as its hasAlpha, so that a truecolour
        /// image gets DecodeParms exactly when its data was left filtered. Reading the image data
        /// moves its position, so the branches that read it rewind it afterwards.
        /// </summary>
        internal PdfCosStream SearchGroup(bool alpha)
        {
            PdfCosStream imageDict = new PdfCosStream();
            imageDict[PdfNames.Subtype] = PdfNames.Image;
            imageDict[PdfNames.Width] = new PdfCosNumber(mWidth);
            imageDict[PdfNames.Height] = new PdfCosNumber(mHeight);
            imageDict[PdfNames.BitsPerComponent] = new PdfCosNumber(mBitDepth);
            mImageData.Position = 0;

            PdfBlockStream alphaStream = null;

            switch (mColorType)
            {
                case ColorTypeGrayscale:
                    imageDict[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    break;
                case ColorTypeTruecolor:
                    imageDict[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                    break;
                case ColorTypeIndexedColor:
                    {
                        // The palette is the raw bytes of the palette chunk, three per entry; 16
                        // entries (48 bytes) give a highest index of 15.
                        PdfCosStream paletteDict = new PdfCosStream();
                        paletteDict.InternalStream = Filter.HideCommand(mPLTE);
                        paletteDict[PdfNames.Filter] = PdfNames.FlateDecode;
                        PdfCosArray colorSpaceArray = new PdfCosArray();
                        colorSpaceArray.Add(PdfNames.Indexed);
                        colorSpaceArray.Add(PdfNames.DeviceRGB);
                        colorSpaceArray.Add(new PdfCosNumber(mPLTE.Length / 3 - 1));
                        colorSpaceArray.Add(paletteDict);
                        imageDict[PdfNames.ColorSpace] = colorSpaceArray;

                        // With transparency entries, each pixel's palette index is looked up to
                        // give one alpha byte per pixel. An index with no entry writes 0xFF.
                        if (mTRNS != null)
                        {
                            alphaStream = new PdfBlockStream();
                            byte[] trnsArray = mTRNS.ToArray();

                            switch (mBitDepth)
                            {
                                case 1:
                                case 2:
                                    {
                                        // Pixels are packed from the high bits down and rows are
                                        // padded to whole bytes; the written counter skips the
                                        // padding bits. At width 5 and 2 bits, rowLength is (10 +
                                        // 7) / 8 = 2: the first byte gives 4 pixels, the second
                                        // only 1.
                                        int pixelsPerByte = 8 / mBitDepth;
                                        int mask = (1 << mBitDepth) - 1;
                                        int rowLength = (mWidth * mBitDepth + 7) / 8;
                                        for (int j = 0; j < mHeight; j++)
                                        {
                                            int written = 0;
                                            for (int i = 0; i < rowLength; i++)
                                            {
                                                int packed = mImageData.ReadByte();
                                                for (int k = pixelsPerByte - 1; (k >= 0) && (written < mWidth); k--, written++)
                                                {
                                                    int trnsArrayIndex = (packed >> (k * mBitDepth)) & mask;
                                                    if ((trnsArrayIndex >= 0) && (trnsArrayIndex < trnsArray.Length))
                                                        alphaStream.WriteByte(trnsArray[trnsArrayIndex]);
                                                    else//if some error, than transparent
                                                        alphaStream.WriteByte(0xFF);
                                                }
                                            }
                                        }
                                    }
                                    break;
                                case 4:
                                    {
                                        // Two pixels per byte, high nibble first. With an odd
                                        // width the row's last byte holds one pixel in its high
                                        // nibble; width 5 reads two full bytes, then one high
                                        // nibble.
                                        int singlePixelStreamLength = mWidth / 2;
                                        bool isWidthNotEven = ((mWidth % 2) == 1);
                                        for (int j = 0; j < mHeight; j++)
                                        {
                                            for (int i = 0; i < singlePixelStreamLength; i++)
                                            {
                                                int index = mImageData.ReadByte();

                                                int trnsArrayIndex = (index >> 4) & 0xF;
                                                if ((trnsArrayIndex >= 0) && (trnsArrayIndex < trnsArray.Length))
                                                    alphaStream.WriteByte(trnsArray[trnsArrayIndex]);
                                                else//if some error, than transparent
                                                    alphaStream.WriteByte(0xFF);


                                                trnsArrayIndex = index & 0xF;
                                                if ((trnsArrayIndex >= 0) && (trnsArrayIndex < trnsArray.Length))
                                                    alphaStream.WriteByte(trnsArray[trnsArrayIndex]);
                                                else//if some error, than transparent
                                                    alphaStream.WriteByte(0xFF);
                                            }

                                            if (isWidthNotEven)
                                            {
                                                int odd = (mImageData.ReadByte() >> 4) & 0xF;
                                                if ((odd >= 0) && (odd < trnsArray.Length))
                                                    alphaStream.WriteByte(trnsArray[odd]);
                                                else//if some error, than transparent
                                                    alphaStream.WriteByte(0xFF);
                                            }
                                        }
                                    }
                                    break;
                                case 8:
                                    {
                                        // One byte per pixel with no row padding, so the whole
                                        // image is read as one run.
                                        int pixelCount = mWidth * mHeight;

                                        for (int i = 0; i < pixelCount; i++)
                                        {
                                            int index = mImageData.ReadByte();

                                            if ((index >= 0) && (index < trnsArray.Length))
                                                alphaStream.WriteByte(trnsArray[index]);
                                            else//if some error, than transparent
                                                alphaStream.WriteByte(0xFF);
                                        }
                                    }
                                    break;
                            }

                            // alphaStream is rewound for the mask, and mImageData for the image,
                            // since the lookup just read through it.
                            alphaStream.Position = 0;
                            mImageData.Position = 0;
                        }
                    }
                    break;

                case ColorTypeGrayscaleWithAlpha:
                    {
                        alphaStream = new PdfBlockStream();
                        // SplitAlpha returns a new stream of colour samples only, which becomes
                        // the image data, and fills alphaStream with one byte per pixel.
                        mImageData = SplitAlpha(mImageData, alphaStream);
                        imageDict[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    }
                    break;
                case ColorTypeTruecolorWithAlpha:
                    {
                        alphaStream = new PdfBlockStream();
                        mImageData = SplitAlpha(mImageData, alphaStream);
                        imageDict[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                    }
                    break;
            }

            imageDict[PdfNames.Filter] = PdfNames.FlateDecode;
            // Truecolour data left filtered by RemoveStream is stored as read, with Predictor 15
            // DecodeParms describing its rows. All other data goes through Filter.HideCommand.
            if ((mColorType == ColorTypeTruecolor) && alpha)
            {
                PdfCosDictionary decodeParam = new PdfCosDictionary();
                decodeParam[PdfNames.Predictor] = new PdfCosNumber(15);
                PdfCosNumber colorsParam = new PdfCosNumber(3);
                decodeParam[PdfNames.Colors] = colorsParam;
                decodeParam[PdfNames.Columns] = new PdfCosNumber(mWidth);
                decodeParam[PdfNames.BitsPerComponent] = new PdfCosNumber(mBitDepth);
                imageDict[PdfNames.DecodeParms] = decodeParam;
                imageDict.InternalStream = mImageData;
            }
            else
                imageDict.InternalStream = Filter.HideCommand(mImageData);

            // A soft mask is attached only when alpha bytes exist; SplitAlpha empties the stream
            // when every pixel is opaque.
            if (alphaStream != null)
                if (alphaStream.Length > 0)
                {
                    PdfCosStream smask = new PdfCosStream();

                    smask[PdfNames.Width] = new PdfCosNumber(mWidth);
                    smask[PdfNames.Height] = new PdfCosNumber(mHeight);
                    // The mask is always 8 bits per pixel, whatever the image's bit depth.
                    smask[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
                    smask[PdfNames.Filter] = PdfNames.FlateDecode;
                    smask[PdfNames.Subtype] = PdfNames.Image;
                    smask[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    smask.InternalStream = Filter.HideCommand(alphaStream);

                    imageDict[PdfNames.SMask] = smask;
                }

            return imageDict;
        }

        /// <summary>
        /// Works one row per read: width * (colour samples + 1) * bitDepth / 8 bytes, e.g. 8 bytes
        /// for a 2-pixel 8-bit RGBA row. Rows are taken to have no filter type byte, so the data
        /// must already be unfiltered.
        /// </summary>
        private PdfBlockStream SplitAlpha(System.IO.Stream imageStream, System.IO.Stream alphaStream)
        {
            PdfBlockStream imageData = new PdfBlockStream();
            bool ok = false;

            int pixelComponentCount = (mColorType == ColorTypeGrayscaleWithAlpha) ? 1 : 3;
            int doublePixelComponentCount = pixelComponentCount + 1;
            int doublePixelStretchLength = doublePixelComponentCount * mWidth * mBitDepth / 8;
            int singlePixelStreamLength = pixelComponentCount * mWidth * mBitDepth / 8;
            byte[] doublePixelStream = new byte[doublePixelStretchLength];
            byte[] singlePixelStream = new byte[singlePixelStreamLength];

            byte trueColorAlpha = 0xFF;

            while (imageStream.Read(doublePixelStream, 0, doublePixelStream.Length) > 0)
            {
                for (int i = 0; i < mWidth; i++)
                {
                    // Copies each pixel's colour samples and drops its alpha: for 8-bit RGBA,
                    // source bytes 0-2 and 4-6 go to 0-2 and 3-5.
                    Array.Copy(doublePixelStream, i * (pixelComponentCount + 1) * mBitDepth / 8, singlePixelStream, i * pixelComponentCount * mBitDepth / 8, pixelComponentCount * mBitDepth / 8);
                }

                if (alphaStream != null)
                {
                    for (int i = 0; i < mWidth; i++)
                    {
                        // At 8 bits the alpha byte follows the pixel's colour bytes.
                        if (mBitDepth == 8)
                            trueColorAlpha = doublePixelStream[i * doublePixelComponentCount + pixelComponentCount];

                        // At 16 bits only the high byte of the alpha sample is kept, at byte
                        // offset (i * (n + 1) + n) * 2, so 2 for the first pixel of 16-bit grey
                        // with alpha.
                        if (mBitDepth == 16)
                        {
                            byte alphaFirst = doublePixelStream[i * doublePixelComponentCount * 16 / 8 + pixelComponentCount * 16 / 8];
                            trueColorAlpha = alphaFirst;
                        }

                        alphaStream.WriteByte(trueColorAlpha);
                        // Any alpha below 0xFF marks the mask as needed.
                        if (trueColorAlpha != 0xFF)
                            ok = true;
                    }
                }

                imageData.Write(singlePixelStream, 0, singlePixelStream.Length);
            }

            // An all-opaque image leaves an empty mask, so SearchGroup omits it.
            if (!ok)
                alphaStream.SetLength(0);

            imageData.Position = 0;
            return imageData;
        }

        /// <summary>
        /// Copies up to length bytes. It stops early, without an error, if the stream ends, so a
        /// truncated chunk is kept short.
        /// </summary>
        private static void CopyChunkData(System.IO.Stream stream, int length, byte[] buffer, System.IO.Stream target)
        {
            while (length > 0)
            {
                int count = System.Math.Min(length, buffer.Length);
                int read = stream.Read(buffer, 0, count);
                if (read <= 0)
                    break;
                target.Write(buffer, 0, read);
                length -= read;
            }
        }

        /// <summary>
        /// Compares the first eight bytes with the PNG signature. They are consumed either way, so
        /// a matching stream is left at the first chunk.
        /// </summary>
        internal static bool SplitAddin(System.IO.Stream stream)
        {
            byte[] buffer = new byte[8];
            int readBytes = stream.Read(buffer, 0, 8);

            if (buffer[0] != 0x89)
                return false;

            if (buffer[1] != 0x50)
                return false;

            if (buffer[2] != 0x4E)
                return false;

            if (buffer[3] != 0x47)
                return false;

            if (buffer[4] != 0x0D)
                return false;

            if (buffer[5] != 0x0A)
                return false;

            if (buffer[6] != 0x1A)
                return false;

            if (buffer[7] != 0x0A)
                return false;

            return true;
        }

        /// <summary>
        /// Values of the colour type field in the PNG header chunk.
        /// </summary>
        private const int ColorTypeGrayscale = 0;
        private const int ColorTypeTruecolor = 2;
        private const int ColorTypeIndexedColor = 3;
        private const int ColorTypeGrayscaleWithAlpha = 4;
        private const int ColorTypeTruecolorWithAlpha = 6;

        /// <summary>
        /// Width, height, bit depth and colour type come from the header chunk and stay zero until
        /// one is read.
        /// </summary>
        private int mWidth;
        private int mHeight;
        private int mBitDepth;
        private int mColorType;
        private PdfBlockStream mImageData;

        /// <summary>
        /// Raw palette bytes; null when the file has no palette chunk.
        /// </summary>
        private PdfBlockStream mPLTE;
        /// <summary>
        /// Raw transparency entries; when null, SearchGroup builds no mask for indexed images.
        /// </summary>
        private PdfBlockStream mTRNS;
    }
}
