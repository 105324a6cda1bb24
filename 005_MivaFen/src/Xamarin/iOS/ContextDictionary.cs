/*
 * Reads a PNG byte stream chunk by chunk and turns it into a PDF image stream, with a soft mask
 * when the image carries transparency. SortQueue must run first. It checks the signature with
 * FindView and stores the IHDR fields, the palette, the transparency table and the joined image
 * data in fields. It then either keeps that data compressed or runs it through Filter.
 * AddConnection reads those fields to build the image dictionary, taking the mask from tRNS for
 * indexed images or from SplitAlpha for alpha color types; SplitAlpha replaces imageData in place.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Png;

namespace MivaFen.Xamarin.iOS
{
    /// <summary>
    /// Decodes PNG data and builds a PDF image stream from it.
    /// </summary>
    internal class ContextDictionary
    {
        //Width in pixels
        private int width;
        //Height in pixels
        private int height;
        //Number of bits per pixel for color (1,2,4,8,16)
        private int bitDepth;
        //Type of PNG color 0=Grayscale, 2=RGB, 3=indexed RGB(Palette), 4=Grayscale Alpha, 6=RGB Alpha
        private int colorType;
        //Palette (PLTE chunk)
        private PdfBlockStream palette;
        //Transparency (tRNS chunk)
        private PdfBlockStream transparency;
        //Image data will be stored here, also later processed (decompressed, unfiltered) here
        private PdfBlockStream imageData;
        //True if image data is still Flate compressed with PNG predictors
        private Boolean predictorData;
        /// <summary>
        /// PNG context decoder
        /// </summary>
        internal ContextDictionary()
        {
            // imageData is created up front because every IDAT chunk is appended to it; palette
            // and transparency stay null unless their chunks appear, and AddConnection tests
            // transparency for null.
            imageData = new PdfBlockStream();
        }

        /// <summary>
        /// Reads the PNG data
        /// </summary>
        /// <param name="input">Stream with PNG data</param>
        /// <param name="correctPredictor">True if we should correct Predictor</param>
        internal void SortQueue(System.IO.Stream input, bool correctPredictor)
        {
            // Scratch buffer for copying chunk data, so chunks longer than 1024 bytes are read in
            // pieces of at most this size.
            byte[] array = new byte[1024];

            // FindView consumes the 8 signature bytes, so the loop below starts at the first
            // chunk's length field.
            if (!FindView(input))
            {
                throw new PngDecodeException("Input data is not valid PNG.");
            }

            // Collects the decode parameters passed to Filter.AddDatabase; its Colors value is
            // also used to derive bytes per pixel for interlaced data.
            PdfCosDictionary cosObject = new PdfCosDictionary();

            //set default predictor values
            cosObject[PdfNames.Predictor] = new PdfCosNumber((Double)15);
            // Colors stays 3 unless the IHDR color type changes it below, and an unlisted color
            // type keeps this default.
            cosObject[PdfNames.Colors] = new PdfCosNumber((Double)3);

            ActionContext context = new ActionContext(input);

            int chunkLength = array.Length;

            Int32 bytesRead = 0;

            Int32 interlace = 0;

            Boolean searchChunks = true;

            while (searchChunks)
            {
                // Each chunk begins with its data length and then its type, both read as 32-bit
                // values through the context; the type is compared to the chunk-name constants
                // below.
                Int32 chunkDataLength = context.ProcessAction();

                Int32 chunkName = context.ProcessAction();

                // A zero type means nothing usable was read, so decoding stops instead of looping
                // on bad input.
                if (chunkName == 0)
                {
                    throw new PngDecodeException("Unable to find chunk name in data.");
                }

                // IEND ends the scan; nothing after it, its CRC included, is read.
                if (chunkName == 0x49454E44) // IEND
                {
                    searchChunks = false;
                    continue;
                }

                Boolean continueLoop = false;

                switch (chunkName)
                {
                    // IHDR fields are read in their fixed order: width, height, then bit depth,
                    // color type, compression, filter and interlace. Compression and filter are
                    // read so the stream reaches the interlace field.
                    case 1229472850: // IHDR
                        {
                            this.width = context.ProcessAction();
                            cosObject[PdfNames.Columns] = new PdfCosNumber(this.width);

                            this.height = context.ProcessAction();

                            Int32 bitDepth = context.SortQueue();
                            this.bitDepth = bitDepth;
                            cosObject[PdfNames.BitsPerComponent] = new PdfCosNumber(bitDepth);

                            Int32 colorType = context.SortQueue();
                            this.colorType = colorType;
                            // Colors is the number of samples per pixel; an indexed pixel is one
                            // palette index, so type 3 counts as 1 like grayscale.
                            switch (colorType)
                            {
                                case 0: // Greyscale, 1 channel
                                case 3: // Indexed color, 3 color component, 1 indxed color.
                                    ((PdfCosNumber)cosObject[PdfNames.Colors]).Value = 1.0;
                                    break;
                                case 2: // RGB, 3 channel color.
                                    ((PdfCosNumber)cosObject[PdfNames.Colors]).Value = 3.0;
                                    break;
                                case 4: // Grayscale, 1 channel with alpha channel.
                                    ((PdfCosNumber)cosObject[PdfNames.Colors]).Value = 2.0;
                                    break;
                                case 6: // RGB plus Alpha, 3 channel color with alpha.
                                    ((PdfCosNumber)cosObject[PdfNames.Colors]).Value = 4.0;
                                    break;
                                default:
                                    break;
                            }

                            Int32 compression = context.SortQueue();
                            Int32 filtering = context.SortQueue();
                            interlace = context.SortQueue();
                        }
                        break;
                    case 0x504C5445: // PLTE
                        {
                            // A new stream is made for each PLTE chunk, so if several appear only
                            // the last is kept.
                            palette = new PdfBlockStream();

                            while (chunkDataLength > 0)
                            {
                                chunkLength = Math.Min(chunkDataLength, array.Length);
                                bytesRead = input.Read(array, 0, chunkLength);

                                // Short reads are accepted here, and the remaining length drops by
                                // what was actually read; only a read of nothing is an error.
                                if (bytesRead <= 0)
                                {
                                    throw new PngDecodeException("Unable to read PNG PLTE chunk. Input PNG data invalid.");
                                }

                                palette.Write(array, 0, bytesRead);

                                chunkDataLength -= bytesRead;
                            }
                        }
                        break;
                    case 0x49444154: // IDAT
                        {
                            // Each IDAT chunk is read whole into its own stream and then appended
                            // to imageData, so several IDAT chunks join into one compressed stream
                            // in file order.
                            PdfBlockStream imageDataStream = new PdfBlockStream();

                            while (chunkDataLength > 0)
                            {
                                chunkLength = Math.Min(chunkDataLength, array.Length);
                                bytesRead = input.Read(array, 0, chunkLength);

                                // Unlike PLTE and tRNS, every IDAT read must return the full
                                // requested amount.
                                if (bytesRead != chunkLength)
                                {
                                    throw new PngDecodeException("Unable to read PNG IEND chunk. Input PNG data invalid.");
                                }

                                imageDataStream.Write(array, 0, chunkLength);

                                chunkDataLength -= chunkLength;
                            }

                            imageDataStream.WriteTo(imageData);
                        }
                        break;
                    case 0x74524E53: // tRNS
                        {
                            // As with PLTE, a new stream per tRNS chunk means only the last one is
                            // kept.
                            transparency = new PdfBlockStream();

                            while (chunkDataLength > 0)
                            {
                                chunkLength = Math.Min(chunkDataLength, array.Length);
                                bytesRead = input.Read(array, 0, chunkLength);

                                if (bytesRead <= 0)
                                {
                                    throw new PngDecodeException("Unable to read PNG tRNS chunk. Input PNG data invalid.");
                                }

                                transparency.Write(array, 0, bytesRead);

                                chunkDataLength -= bytesRead;
                            }
                        }
                        break;
                    default:
                        {
                            continueLoop = true;
                            break;
                        }
                }

                // Unknown chunks are skipped by seeking past their data plus the 4-byte CRC.
                // Handled chunks have already consumed their data, so only the CRC remains; the
                // input must support Seek.
                if (continueLoop)
                {
                    Int64 pos = input.Seek(chunkDataLength + 4, System.IO.SeekOrigin.Current);
                }
                else
                {
                    Int64 pos = input.Seek(4, System.IO.SeekOrigin.Current);
                }

            }

            // Rewinds the joined compressed data before it is filtered or used as it is.
            imageData.Position = 0;

            // Only non-interlaced RGB with correctPredictor keeps the data untouched, so
            // AddConnection can emit it with PNG predictor DecodeParms instead of re-encoding it.
            predictorData = (interlace == 0 && colorType == 2 && correctPredictor);

            if (interlace == 0)
            {
                // In every other non-interlaced case, Filter.FindView is handed imageData first.
                // imageData is then emptied, and Filter.AddDatabase writes the result back into it
                // using the cosObject parameters.
                if (colorType != 2 || !correctPredictor)
                {
                    //Not interlaced PNG - just apply decompress filters
                    PdfBlockStream decompressFilters = Filter.FindView(imageData);

                    imageData.SetLength(0, false);

                    Filter.AddDatabase(decompressFilters, cosObject, imageData, true);
                }
            }
            else
            {
                //apply decompress filters
                PdfBlockStream decompressFilters = Filter.FindView(imageData);

                imageData.SetLength(0, false);

                // Bytes per pixel, rounded up: 8-bit RGBA gives (8*4+7)/8 = 4, and 1-bit grayscale
                // gives (1*1+7)/8 = 1.
                int units = (bitDepth * (int)((PdfCosNumber)cosObject[PdfNames.Colors]).Value + 7) / 8;
                // Interlaced data goes to Filter.AddMethod with the image size, bit depth and
                // bytes per pixel, and the output lands in the emptied imageData.
                Filter.AddMethod(decompressFilters, this.width, this.height, bitDepth, units, imageData);
            }
        }

        /// <summary>
        /// Build PdfCosStream for this context
        /// </summary>
        /// <param name="usePredictor"></param>
        /// <returns></returns>
        internal PdfCosStream AddConnection(Boolean usePredictor)
        {
            // Builds the image dictionary only from fields that SortQueue filled, so SortQueue
            // must have run on this instance.
            PdfCosStream streamDictionary = new PdfCosStream();
            streamDictionary[PdfNames.Subtype] = PdfNames.Image;

            streamDictionary[PdfNames.Width] = new PdfCosNumber(this.width);
            streamDictionary[PdfNames.Height] = new PdfCosNumber(this.height);
            streamDictionary[PdfNames.BitsPerComponent] = new PdfCosNumber(bitDepth);

            // Rewinds imageData because the transparency loop and SplitAlpha read it from the
            // start.
            imageData.Position = 0;

            PdfBlockStream SMaskImageBlockStream = null;

            switch (this.colorType)
            {
                case 0: //0 - grayscale

                    streamDictionary[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    break;
                case 2:  //2 - truecolor
                    streamDictionary[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                    break;
                case 3: //3 - indexed-color
                    //Indexed colorspace is composed from two parts PALETTE stream and data stream
                    //Create palette stream
                    PdfCosStream paletteCosStream = new PdfCosStream();
                    // Palette bytes pass through Filter.UncheckPlugin, and the stream is tagged
                    // FlateDecode.
                    paletteCosStream.InternalStream = Filter.UncheckPlugin(palette);
                    //Palette color stream is always compressed
                    paletteCosStream[PdfNames.Filter] = PdfNames.FlateDecode;

                    //Parepare array for image
                    PdfCosArray imageColorSpaceCosArray = new PdfCosArray();

                    // The color space array is Indexed, DeviceRGB, hival, palette. hival is
                    // palette.Length/3 - 1, the highest index, so a 768-byte palette gives 255 and
                    // a 48-byte one gives 15.
                    imageColorSpaceCosArray.Add(PdfNames.Indexed);
                    imageColorSpaceCosArray.Add(PdfNames.DeviceRGB);

                    //PNG does not store information about color count so we have to get number of colors from length of palette stream
                    imageColorSpaceCosArray.Add(new PdfCosNumber((Double)(palette.Length / 3 - 1)));

                    //add palette stream
                    imageColorSpaceCosArray.Add(paletteCosStream);

                    streamDictionary[PdfNames.ColorSpace] = imageColorSpaceCosArray;

                    //process transparency
                    if (transparency != null)
                    {
                        // For indexed images tRNS holds one alpha byte per palette entry, and each
                        // pixel's index looks up its alpha. Indices past the end of the table get
                        // 0xFF, and so does a -1 from ReadByte at end of stream.
                        SMaskImageBlockStream = new PdfBlockStream();

                        byte[] temp = transparency.ToArray();

                        switch (bitDepth)
                        {
                            // At 4 bits there are two indices per byte, high nibble first. Width 5
                            // gives valueFactor 2 and extraPixel true, so each row reads 3 bytes
                            // and writes 5 alpha bytes; the low nibble of the last byte is
                            // ignored.
                            case 4:
                                {
                                    int valueFactor = width / 2;
                                    bool extraPixel = ((width % 2) == 1);
                                    for (int j = 0; j < height; j++)
                                    {
                                        for (int i = 0; i < valueFactor; i++)
                                        {
                                            int I = this.imageData.ReadByte();
                                            int hy = ((I >> 4) & 0x0F);
                                            if (hy < temp.Length && hy >= 0)
                                                SMaskImageBlockStream.WriteByte(temp[hy]);
                                            else
                                                SMaskImageBlockStream.WriteByte((byte)0xFF);

                                            hy = (I & 0x0F);
                                            if (hy < temp.Length && hy >= 0)
                                                SMaskImageBlockStream.WriteByte(temp[hy]);
                                            else
                                                SMaskImageBlockStream.WriteByte((byte)0xFF);
                                        }
                                        if (extraPixel)
                                        {
                                            int ixi = this.imageData.ReadByte();
                                            int hy = ((ixi >> 4) & 0x0F);
                                            if (hy < temp.Length && hy >= 0)
                                                SMaskImageBlockStream.WriteByte(temp[hy]);
                                            else
                                                SMaskImageBlockStream.WriteByte((byte)0xFF);
                                        }
                                    }
                                    break;
                                }
                            // At 8 bits there is one index byte per pixel, read width*height times
                            // with no per-row boundary.
                            case 8:
                                {
                                    for (int i = 0; i < (this.width * this.height); i++)
                                    {
                                        int hy = this.imageData.ReadByte();

                                        if (hy < temp.Length && hy >= 0)
                                            SMaskImageBlockStream.WriteByte(temp[hy]);
                                        else
                                            SMaskImageBlockStream.WriteByte((byte)0xFF);
                                    }
                                    break;
                                }
                        }

                        // For other bit depths nothing is written, so the mask stays empty and is
                        // left out below; both streams are rewound for the later reads.
                        SMaskImageBlockStream.Position = 0;
                        imageData.Position = 0;
                    }
                    break;
                case 4: //4 - grayscale with alpha

                    SMaskImageBlockStream = new PdfBlockStream();
                    // SplitAlpha returns color-only data that replaces imageData. It fills the
                    // mask stream with one alpha byte per pixel, or leaves it empty when every
                    // pixel is opaque.
                    this.imageData = SplitAlpha(this.imageData, SMaskImageBlockStream);

                    streamDictionary[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    break;

                case 6: //6 - truecolor with alpha  

                    SMaskImageBlockStream = new PdfBlockStream();
                    this.imageData = SplitAlpha(this.imageData, SMaskImageBlockStream);

                    streamDictionary[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                    break;
            }

            //Deflate compression of image data
            streamDictionary[PdfNames.Filter] = PdfNames.FlateDecode;

            //Image data is still compressed with PNG predictors, so the predictor parameters are written to the stream
            if (usePredictor == true && this.predictorData)
            {
                // Predictor 15 and Colors 3 are fixed because this branch only runs for
                // non-interlaced RGB data that was kept compressed.
                PdfCosDictionary predictorDictionary = new PdfCosDictionary();
                predictorDictionary[PdfNames.Predictor] = new PdfCosNumber((Double)15);
                predictorDictionary[PdfNames.Colors] = new PdfCosNumber((Double)3);

                predictorDictionary[PdfNames.Columns] = new PdfCosNumber(this.width);
                predictorDictionary[PdfNames.BitsPerComponent] = new PdfCosNumber(bitDepth);

                streamDictionary[PdfNames.DecodeParms] = predictorDictionary;

                streamDictionary.InternalStream = this.imageData;
            }
            else
            {
                // Otherwise the decoded imageData passes through Filter.UncheckPlugin, and the
                // result is stored under the FlateDecode filter set above.
                streamDictionary.InternalStream = Filter.UncheckPlugin(this.imageData);
            }

            //add smask if needed
            if (SMaskImageBlockStream != null)
            {

                // An empty mask, from an opaque image or a bit depth the loop does not handle,
                // adds no SMask entry.
                if (SMaskImageBlockStream.Length > 0)
                {
                    PdfCosStream smaskCosStream = new PdfCosStream();

                    smaskCosStream[PdfNames.Width] = new PdfCosNumber(this.width);
                    smaskCosStream[PdfNames.Height] = new PdfCosNumber(this.height);
                    // The mask is always 8-bit grayscale, matching the one byte per pixel written
                    // above.
                    smaskCosStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
                    smaskCosStream[PdfNames.Filter] = PdfNames.FlateDecode;
                    smaskCosStream[PdfNames.Subtype] = PdfNames.Image;
                    smaskCosStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;

                    //Compress SMask
                    smaskCosStream.InternalStream = Filter.UncheckPlugin(SMaskImageBlockStream);

                    streamDictionary[PdfNames.SMask] = smaskCosStream;
                }
            }

            return streamDictionary;
        }

        /// <summary>
        /// Separates the alpha channel from the color data
        /// </summary>
        /// <param name="dataStream"></param>
        /// <param name="alphaStream"></param>
        /// <returns></returns>
        private PdfBlockStream SplitAlpha(System.IO.Stream dataStream, System.IO.Stream alphaStream)
        {
            // Works one row at a time. Each read fills a buffer holding one row with alpha; the
            // color bytes of each pixel are copied into a row without alpha, and that row is
            // written to returnStream.
            PdfBlockStream returnStream = new PdfBlockStream();

            // ret starts at 0xFF, so for bit depths other than 8 and 16 every alpha byte written
            // is 0xFF; ret2 records whether any alpha differed from 0xFF.
            byte ret = 0xFF;
            Boolean ret2 = false;

            Int32 colorChannels = (this.colorType == 4) ? 1 : 3; //4 = grayscale, no need to test 0,2 and 3 (3 is indexed and cannot have alpha)

            // Row sizes with and without alpha: 8-bit RGBA at width 10 gives 4*10*8/8 = 40 and 30
            // bytes, and 16-bit gray-alpha at width 10 gives 40 and 20.
            Int32 temp = (colorChannels + 1) * this.width * this.bitDepth / 8;
            Int32 temp2 = colorChannels * this.width * this.bitDepth / 8;

            Byte[] dataBuffer = new Byte[temp];
            Byte[] imageDataBufer = new Byte[temp2];

            Byte alpha;

            while (dataStream.Read(dataBuffer, 0, dataBuffer.Length) > 0)
            {
                for (Int32 i = 0; i < this.width; i++)
                {
                    // For each pixel, the color part starts at i*(channels+1)*bitDepth/8 in the
                    // source and at i*channels*bitDepth/8 in the target; for 8-bit RGBA, pixel 2
                    // moves bytes 8..10 to 6..8.
                    System.Array.Copy(dataBuffer, (i * (colorChannels + 1) * this.bitDepth / 8), imageDataBufer, (i * (colorChannels) * this.bitDepth / 8), (colorChannels * this.bitDepth / 8));
                }

                if (alphaStream != null)
                {
                    for (Int32 i = 0; i < this.width; i++)
                    {
                        if (this.bitDepth == 8)
                        {
                            // At 8 bits the alpha byte follows the color bytes, so RGBA pixel i
                            // has it at 4i+3.
                            ret = dataBuffer[i * (colorChannels + 1) + colorChannels];
                        }
                        if (this.bitDepth == 16)
                        {
                            // At 16 bits only the first byte of the two-byte alpha sample is kept,
                            // the high byte since PNG samples are big-endian; RGBA pixel 1 reads
                            // index 8+6 = 14.
                            alpha = dataBuffer[i * (colorChannels + 1) * 16 / 8 + colorChannels * 16 / 8];
                            ret = alpha;
                        }

                        alphaStream.WriteByte(ret);

                        if (ret != 0xFF)
                        {
                            ret2 = true;
                        }
                    }
                }

                returnStream.Write(imageDataBufer, 0, imageDataBufer.Length);
            }

            // If every pixel was opaque the alpha stream is cut to zero length, so AddConnection
            // adds no SMask.
            if (!ret2)
            {
                alphaStream.SetLength(0);
            }

            // Rewound so the caller can read or compress it from the start.
            returnStream.Position = 0;

            return returnStream;
        }

        /// <summary>
        /// Decides if a stream is a PNG data stream
        /// </summary>
        /// <param name="input">data stream</param>
        /// <returns>true if the stream is a PNG data stream, false otherwise</returns>
        internal static Boolean FindView(System.IO.Stream input)
        {
            Byte[] ret;
            //PNG Signature: 137 80 78 71 13 10 26 10

            ret = new Byte[8];

            // Reads exactly the 8 signature bytes, leaving the stream at the first chunk; a
            // shorter stream leaves zeros in the buffer, which fail the first test.
            Int32 bytesRead = input.Read(ret, 0, 8);

            // Compares each byte with the fixed PNG signature noted above.
            if (ret[0] == 0x89)
            {
                if (ret[1] == 0x50 && ret[2] == 0x4E && ret[3] == 0x47 && ret[4] == 0x0D && ret[5] == 0x0A && ret[6] == 0x1A)
                {
                    return (ret[7] == 0x0A);
                }                
            }            
            return false;
        }
    }
}
