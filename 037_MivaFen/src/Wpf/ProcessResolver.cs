/*
 * Turns a PNG stream into a PDF image object in two calls that must run in order. CheckBuilder
 * verifies the signature, walks the chunks to record header fields, palette and transparency
 * bytes, and gathers all image data into _imageData, which it then either keeps compressed for a
 * PDF predictor or replaces with the output of the Filter helpers. CloseConnection builds the
 * image dictionary from those fields: a color space by color type, an Indexed table for palettes,
 * and a soft mask built from the transparency chunk or split out of gray-alpha and RGBA samples.
 * Both calls must get the same usePredictor value, since each repeats the same condition.
 */
using System;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;
using System.IO;
using MivaFen.Imaging.Png;
using MivaFen.Core.Filters;
using MivaFen.Graphics;

namespace MivaFen.Wpf
{
    class ProcessResolver
    {
        /// <summary>
        /// Header fields set by CheckBuilder and read by CloseConnection and SplitAlpha; they stay
        /// zero if no header chunk appears.
        /// </summary>
        int _width, _height, _bitDepth, _colorType, _interlace;
        /// <summary>
        /// _palette and _transparency stay null unless their chunks appear; _imageData gathers all
        /// image data chunks in file order.
        /// </summary>
        PdfBlockStream _palette, _transparency, _imageData;

        internal ProcessResolver()
        {
            _imageData = new PdfBlockStream();
        }

        internal void CheckBuilder(Stream input, bool usePredictor)
        {
            byte[] buffer = new byte[1024];
            // ReplaceFile consumes the first eight bytes, leaving the stream at the first chunk.
            if (!ReplaceFile(input))
            {
                throw new PngDecodeException(MemoryInfo.BatchBuildMethod(27867));
            }

            PdfCosDictionary cosDecodeParms = new PdfCosDictionary();
            // Predictor 15 is the PDF value for PNG row predictors; these parameters describe the
            // rows for Filter.ReplaceFile below.
            cosDecodeParms[PdfNames.Predictor] = new PdfCosNumber(15);
            // Starts at 3 and is changed in the header case to match the color type; the
            // interlaced branch also reads it for the stride.
            PdfCosNumber colorCount = new PdfCosNumber(3);
            cosDecodeParms[PdfNames.Colors] = colorCount;

            VectorInfo reader = new VectorInfo(input);
            int toRead = buffer.Length, readBytes = 0;
            int interlace = 0;
            bool foundIEND = false;

            while (!foundIEND)
            {
                // Each chunk begins with a length and a type read through reader; its data
                // follows, then a four-byte checksum.
                int chunkLength = reader.LoadDisk();
                int chunkType = reader.LoadDisk();

                // A zero type ends parsing with an error instead of looping on it.
                if (chunkType == 0)
                    throw new PngDecodeException(MemoryInfo.BatchBuildMethod(27950));

                switch (chunkType)
                {
                    case PageSettings.handlerHeader: // image header chunk

                        _width = reader.LoadDisk();
                        cosDecodeParms[PdfNames.Columns] = new PdfCosNumber(_width);

                        _height = reader.LoadDisk();

                        _bitDepth = reader.SelectActivator(); //bit depth

                        cosDecodeParms[PdfNames.BitsPerComponent] = new PdfCosNumber(_bitDepth);

                        _colorType = reader.SelectActivator(); // color type
                        #region
                        // Samples per pixel: gray 1, RGB 3, indexed 1, gray with alpha 2, RGBA 4;
                        // any other value keeps the previous count.
                        switch (_colorType)
                        {
                            case 0:
                                colorCount.Value = 1.0;
                                break;
                            case 2:
                                colorCount.Value = 3.0;
                                break;
                            case 3:
                                colorCount.Value = 1.0;
                                break;
                            case 4:
                                colorCount.Value = 2.0;
                                break;
                            case 6:
                                colorCount.Value = 4.0;
                                break;
                        }
                        #endregion

                        //compression method
                        int compressionMethod = reader.SelectActivator();

                        //filter
                        int filterMethod = reader.SelectActivator();

                        //interlace
                        interlace = reader.SelectActivator();
                        // The compression and filter method bytes above are read only to advance;
                        // the interlace value is kept both here and in the local checked after the
                        // loop.
                        _interlace = interlace;
                        break;
                    case PageSettings.timerID: // palette
                        #region
                        _palette = new PdfBlockStream();
                        // Palette bytes are copied as they are; CloseConnection later treats them
                        // as three-byte entries.
                        ReadChunkData(input, buffer, chunkLength, _palette);
                        break;
                    #endregion
                    case PageSettings.uriMap: // The IDAT chunk contains the actual image data

                        // Each image data chunk is copied in buffer-sized pieces and appended to
                        // _imageData, so several chunks join into one compressed sequence.
                        PdfBlockStream idatStream = new PdfBlockStream();
                        while (chunkLength > 0)
                        {
                            toRead = Math.Min(chunkLength, buffer.Length);
                            readBytes = input.Read(buffer, 0, toRead);
                            // Unlike ReadChunkData, a short read here is an error.
                            if (readBytes != toRead)
                            {
                                throw new PngDecodeException(MemoryInfo.BatchBuildMethod(28027));
                            }
                            idatStream.Write(buffer, 0, toRead);
                            chunkLength -= toRead;
                        }

                        idatStream.WriteTo(_imageData);

                        break;
                    case PageSettings.messageToken: // transparency
                        #region
                        _transparency = new PdfBlockStream();
                        ReadChunkData(input, buffer, chunkLength, _transparency);
                        break;
                    #endregion
                    case PageSettings.reasonHeader: // signals image end
                        foundIEND = true;
                        // continue skips the checksum seek below, so the end chunk's checksum is
                        // left unread.
                        continue;
                    default: // skip chunk
                        #region
                        // Skips the data and its four checksum bytes in one seek, so the stream
                        // must support seeking.
                        long skipped = input.Seek(chunkLength + 4, SeekOrigin.Current);
                        continue;
                    #endregion
                }

                // Skips the checksum of a handled chunk; checksums are never verified.
                long outp = input.Seek(4, SeekOrigin.Current);
            }
            // Rewinds so the Filter helpers read the gathered data from its start.
            _imageData.Position = 0;
            if (interlace == 0)
            {
                // RGB images kept for a PDF predictor stay in their gathered form here and get
                // matching DecodeParms in CloseConnection; every other non-interlaced image goes
                // through Filter.CloseConnection and Filter.ReplaceFile with the predictor
                // parameters, and the result replaces _imageData.
                if ((this._colorType != 2) || !usePredictor)
                {
                    PdfBlockStream decodedImageStream = Filter.CloseConnection(_imageData);
                    // _imageData is emptied first because it is also the destination of the next
                    // call.
                    _imageData.SetLength(0, false);
                    Filter.ReplaceFile(decodedImageStream, cosDecodeParms, _imageData, true);
                }
            }
            else
            {
                PdfBlockStream decodedImageStream = Filter.CloseConnection(_imageData);
                _imageData.SetLength(0, false);
                // Bytes per pixel rounded up: 8-bit RGB gives (24 + 7) / 8 = 3, 16-bit RGBA gives
                // 8, 1-bit gray gives 1.
                int stride = ((_bitDepth * (int)colorCount.Value) + 7) / 8;
                PdfBlockStream ipxOps = Filter.EditToolbar(decodedImageStream, _width, _height, _bitDepth, stride, _imageData);
            }
        }

        /// <summary>
        /// Builds the image dictionary from the fields CheckBuilder set, so it must run after that
        /// call. Data is always marked FlateDecode; only RGB with usePredictor and no interlace
        /// keeps _imageData directly and adds predictor DecodeParms, while every other case stores
        /// the result of Filter.SelectAssistant. A soft mask dictionary is added only when mask
        /// bytes were produced.
        /// </summary>
        internal PdfCosStream CloseConnection(bool usePredictor)
        {
            PdfCosStream imageDictionary = new PdfCosStream();
            imageDictionary[PdfNames.Subtype] = PdfNames.Image;
            imageDictionary[PdfNames.Width] = new PdfCosNumber(_width);
            imageDictionary[PdfNames.Height] = new PdfCosNumber(_height);
            imageDictionary[PdfNames.BitsPerComponent] = new PdfCosNumber(_bitDepth);

            // Rewound because the transparency and SplitAlpha paths read _imageData from its
            // start.
            _imageData.Position = 0;

            PdfBlockStream smask = null;
            switch (_colorType)
            {
                case 0: // Grayscale image
                    imageDictionary[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    break;
                case 2: // rgb image
                    imageDictionary[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                    break;
                case 3: // indexed image
                    PdfCosStream colorTable = new PdfCosStream();
                    colorTable.InternalStream = Filter.SelectAssistant(_palette);
                    colorTable[PdfNames.Filter] = PdfNames.FlateDecode;
                    PdfCosArray colorSpaceArray = new PdfCosArray();
                    colorSpaceArray.Add(PdfNames.Indexed);
                    colorSpaceArray.Add(PdfNames.DeviceRGB);
                    // The highest palette index: 16 entries are 48 bytes, giving 48 / 3 - 1 = 15.
                    colorSpaceArray.Add(new PdfCosNumber((int)_palette.Length / 3 - 1));
                    colorSpaceArray.Add(colorTable);
                    imageDictionary[PdfNames.ColorSpace] = colorSpaceArray;
                    if (_transparency != null)
                    {
                        // One 8-bit alpha byte per pixel: the index's entry in the transparency
                        // chunk, or 255, opaque, when the chunk is shorter than the index.
                        smask = new PdfBlockStream();
                        byte[] alphaPallet = _transparency.ToArray();
                        // Only 4-bit and 8-bit indices are handled; other depths leave smask
                        // empty, so no SMask is attached.
                        switch (_bitDepth)
                        {
                            case 4:
                                // Two pixels per byte, high nibble first; width 5 reads two full
                                // bytes and one more for the last pixel, 3 bytes per row.
                                int halfWidthByteCount = _width / 2;
                                bool hasOddCount = _width % 2 == 1;
                                for (int y = 0; y < _height; y++)
                                {
                                    for (int x = 0; x < halfWidthByteCount; x++)
                                    {
                                        int b = _imageData.ReadByte();
                                        int index = ((b >> 4) & 0x0f);
                                        if ((index >= 0) && (index < alphaPallet.Length))
                                        {
                                            smask.WriteByte(alphaPallet[index]);
                                        }
                                        else
                                        {
                                            smask.WriteByte(255);
                                        }
                                        index = b & 0x0f;
                                        if ((index >= 0) && (index < alphaPallet.Length))
                                        {
                                            smask.WriteByte(alphaPallet[index]);
                                        }
                                        else
                                        {
                                            smask.WriteByte(255);
                                        }
                                    }
                                    // rest pixel
                                    if (hasOddCount)
                                    {
                                        // The odd last pixel sits in the high nibble; the low
                                        // nibble is not used.
                                        int b = _imageData.ReadByte();
                                        int index = ((b >> 4) & 0x0f);
                                        if ((index >= 0) && (index < alphaPallet.Length))
                                        {
                                            smask.WriteByte(alphaPallet[index]);
                                        }
                                        else
                                        {
                                            smask.WriteByte(255);
                                        }
                                    }
                                }
                                break;
                            case 8:
                                // One index byte per pixel, width times height bytes read back to
                                // back.
                                for (int i = 0; i < (_width * _height); i++)
                                {
                                    int index = _imageData.ReadByte();
                                    if ((index >= 0) && (index < alphaPallet.Length))
                                    {
                                        smask.WriteByte(alphaPallet[index]);
                                    }
                                    else
                                    {
                                        smask.WriteByte(255);
                                    }
                                }
                                break;
                        }
                        // Both are rewound so the SelectAssistant calls below read them from the
                        // start.
                        smask.Position = 0;
                        _imageData.Position = 0;
                    }
                    break;
                case 4: // grayscale with transparency
                    smask = new PdfBlockStream();
                    // SplitAlpha returns new color-only data that replaces _imageData, and writes
                    // the alpha bytes into smask.
                    _imageData = SplitAlpha(_imageData, smask);
                    imageDictionary[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    break;
                case 6: // RGB with tranparency
                    smask = new PdfBlockStream();
                    _imageData = SplitAlpha(_imageData, smask);
                    imageDictionary[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                    break;
            }
            imageDictionary[PdfNames.Filter] = PdfNames.FlateDecode;

            // Must match the condition under which CheckBuilder skipped the Filter helpers, or the
            // dictionary would describe data in the wrong form.
            if ((this._colorType == 2) && (usePredictor) && (_interlace == 0))
            {
                PdfCosDictionary predictorParms = new PdfCosDictionary();
                predictorParms[PdfNames.Predictor] = new PdfCosNumber(15);
                predictorParms[PdfNames.Colors] = new PdfCosNumber(3);
                predictorParms[PdfNames.Columns] = new PdfCosNumber(_width);
                predictorParms[PdfNames.BitsPerComponent] = new PdfCosNumber(_bitDepth);
                imageDictionary[PdfNames.DecodeParms] = predictorParms;

                Stream imageStreamOut = _imageData;
                imageDictionary.InternalStream = imageStreamOut;
            }
            else
            {
                imageDictionary.InternalStream = Filter.SelectAssistant(_imageData);
            }

            if (smask != null)
            {
                // An empty smask means no alpha to show: SplitAlpha truncates it when every alpha
                // is 255, and unhandled indexed depths never write to it.
                if (smask.Length > 0)
                {
                    PdfCosStream smaskDictionary = new PdfCosStream();
                    smaskDictionary[PdfNames.Width] = new PdfCosNumber(_width);
                    smaskDictionary[PdfNames.Height] = new PdfCosNumber(_height);
                    // Always 8 bits, since every mask path writes one byte per pixel.
                    smaskDictionary[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
                    smaskDictionary[PdfNames.Filter] = PdfNames.FlateDecode;
                    smaskDictionary[PdfNames.Subtype] = PdfNames.Image;
                    smaskDictionary[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    smaskDictionary.InternalStream = Filter.SelectAssistant(smask);
                    imageDictionary[PdfNames.SMask] = smaskDictionary;
                }
            }

            return imageDictionary;
        }

        /// <summary>
        /// Copies the color samples of each row to a new stream and writes one alpha byte per pixel
        /// to alphaOutput. Row sizes include no filter byte: width 4 RGBA at 8 bits reads 16 bytes
        /// and writes 12, while gray with alpha reads 8 and writes 4. Reads rows until the input
        /// returns no bytes.
        /// </summary>
        private PdfBlockStream SplitAlpha(Stream input, Stream alphaOutput)
        {
            PdfBlockStream colorData = new PdfBlockStream();

            bool hasAlpha = false;

            int channelCount = (_colorType == 4) ? 1 : 3;
            int inLineBytesCount = (channelCount + 1) * _width * _bitDepth / 8;
            int outLineBytesCount = channelCount * _width * _bitDepth / 8;

            byte[] inLineBytes = new byte[inLineBytesCount];
            byte[] outLineBytes = new byte[outLineBytesCount];
            byte alpha = 255;
            while (input.Read(inLineBytes, 0, inLineBytes.Length) > 0)
            {
                for (int pos = 0; pos < _width; pos++)
                {
                    // Copies each pixel's color bytes and drops the alpha sample that follows
                    // them.
                    Array.Copy(inLineBytes, pos * (channelCount + 1) * _bitDepth / 8, outLineBytes, pos * channelCount * _bitDepth / 8, channelCount * _bitDepth / 8);
                }

                if (alphaOutput != null)
                {
                    for (int pos = 0; pos < _width; pos++)
                    {
                        if (_bitDepth == 8)
                        {
                            alpha = inLineBytes[pos * (channelCount + 1) + channelCount];
                        }
                        // For 16-bit samples only the first alpha byte is kept, the high byte in
                        // PNG's big-endian order, since the mask is 8-bit.
                        if (_bitDepth == 16)
                        {
                            byte a = inLineBytes[(pos * (channelCount + 1) * 16 / 8) + (channelCount * 16 / 8)];
                            alpha = a;
                        }
                        alphaOutput.WriteByte(alpha);
                        if (alpha != 255)
                            hasAlpha = true;
                    }
                }

                colorData.Write(outLineBytes, 0, outLineBytes.Length);
            }

            // If every alpha was 255 the mask adds nothing, so it is cut to zero length and
            // CloseConnection leaves out SMask.
            if (!hasAlpha)
            {
                alphaOutput.SetLength(0);
            }

            colorData.Position = 0;

            return colorData;
        }

        /// <summary>
        /// Copies chunkLength bytes in buffer-sized pieces and stops without error if the stream
        /// ends first.
        /// </summary>
        private static void ReadChunkData(Stream input, byte[] buffer, int chunkLength, Stream output)
        {
            while (chunkLength > 0)
            {
                int readBytes = input.Read(buffer, 0, Math.Min(chunkLength, buffer.Length));
                if (readBytes <= 0)
                    break;
                output.Write(buffer, 0, readBytes);
                chunkLength -= readBytes;
            }
        }

        /// <summary>
        /// Reads eight bytes and compares them to a fixed signature; a short read leaves zeros,
        /// which fail the first comparison.
        /// </summary>
        internal static bool ReplaceFile(System.IO.Stream input)
        {
            byte[] bytes = new byte[8];
            int readBytes = input.Read(bytes, 0, 8);
            return (bytes[0] == 137) &&
                (bytes[1] == 80) &&
                (bytes[2] == 78) &&
                (bytes[3] == 71) &&
                (bytes[4] == 13) &&
                (bytes[5] == 10) &&
                (bytes[6] == 26) &&
                (bytes[7] == 10);
        }
    }
}
