/*
 * Reads a PNG stream chunk by chunk and turns it into a PDF image XObject with an optional soft
 * mask. NavigateImage checks the signature, records the IHDR header, gathers the IDAT data into
 * imageBuffer, keeps PLTE and tRNS bytes, and then undoes the PNG row filters or deinterlaces the
 * data through Filter. SearchBitmap must run afterwards, because it reads the same fields. It
 * builds the image dictionary and colour space, splits alpha out of gray+alpha and RGB+alpha
 * pixels, and maps indexed transparency to an 8-bit gray SMask. RGB input with convertCmykToRgb
 * stays compressed, and its predictor settings go into DecodeParms.
 */
using System;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Mono
{
    /// <summary>
    /// Holds the state for one image; fill it with NavigateImage before calling SearchBitmap.
    /// </summary>
    internal class ActionSettings
    {
        #region private members

        int width;
        int height;
        int bitDepth;
        int colorType;
        /// <summary>
        /// Set only when NavigateImage takes the interlaced branch; SearchBitmap then refuses to
        /// pass raw predictor data through.
        /// </summary>
        bool interlaced;
        /// <summary>
        /// Raw PLTE bytes (three per entry); null unless a PLTE chunk was seen.
        /// </summary>
        PdfBlockStream paletteBuffer;
        /// <summary>
        /// Raw tRNS bytes; for indexed images, entry i is the alpha of palette index i.
        /// </summary>
        PdfBlockStream smaskBuffer;
        /// <summary>
        /// First the concatenated IDAT data, then the decoded pixel rows; for alpha types,
        /// SearchBitmap swaps it for the colour-only rows.
        /// </summary>
        PdfBlockStream imageBuffer;

        #endregion

        #region constructors

        internal ActionSettings()
        {
            imageBuffer = new PdfBlockStream();
        }

        #endregion

        #region internal methods

        /// <summary>
        /// The stream must sit at the PNG signature; chunks are read until IEND, and every chunk
        /// before it must be well formed.
        /// </summary>
        internal void NavigateImage(Stream stream, bool convertCmykToRgb)
        {
            byte[] buffer = new byte[1024];

            // Reading the signature also advances the stream to the first chunk.
            if (!ReplacePane(stream))
            {
                throw new MivaFen.Imaging.Png.PngDecodeException(ResourceList.FindBuilder(27698));
            }

            // initialize decode parameters
            PdfCosDictionary parms = new PdfCosDictionary();

            // Predictor 15 selects PNG row filtering; Colors and Columns are filled from IHDR
            // below.
            parms[PdfNames.Predictor] = new PdfCosNumber(15);
            // The same object is stored in parms, so setting its Value from IHDR changes the
            // dictionary too; it stays 3 when no IHDR is seen or the colour type is unrecognised.
            PdfCosNumber colorsParm = new PdfCosNumber(3);
            parms[PdfNames.Colors] = colorsParm;

            // start decoding chunks
            DialogStack reader = new DialogStack(stream);

            int length = buffer.Length;
            int cb = 0;
            int interlaceMethod = 0;

            bool loop = true;
            // Each chunk is a length, a type, the data and a 4-byte CRC; every branch must leave
            // the stream just past its data so that the CRC skip at the end lines up.
            while (loop)
            {
                int cl = reader.DisposeDomain();
                int ci = reader.DisposeDomain();

                // A zero chunk type is rejected rather than treated as an unknown chunk to skip.
                if (ci == 0)
                {
                    throw new MivaFen.Imaging.Png.PngDecodeException(ResourceList.FindBuilder(27781));
                }

                switch (ci)
                {
                    // Leaves through continue, so the IEND CRC is never skipped.
                    case 0x49454E44: //IEND
                        loop = false;
                        continue;
                    case 0x49484452: //IHDR
                        // read width and height
                        width = reader.DisposeDomain();
                        parms[PdfNames.Columns] = new PdfCosNumber(width);
                        height = reader.DisposeDomain();
                        // read bit depth
                        this.bitDepth = reader.CloneView();
                        parms[PdfNames.BitsPerComponent] = new PdfCosNumber(bitDepth);
                        // Colour type 0 or 3 gives 1 colour per pixel, 2 gives 3, 4 gives 2 and 6
                        // gives 4; PDF needs this to undo the predictor.
                        this.colorType = reader.CloneView();
                        switch (this.colorType)
                        {
                            case 0:     //GRAYSCALE (GRAY)
                            case 3:     //INDEXED
                                colorsParm.Value = 1;
                                break;
                            case 2:     //RGB
                                colorsParm.Value = 3;
                                break;
                            case 4:     //GRAYSCALE + ALPHA
                                colorsParm.Value = 2;
                                break;
                            case 6:     //RGB + ALPHA
                                colorsParm.Value = 4;
                                break;
                        }
                        // read the rest
                        int compressionMethod = reader.CloneView();     //skip compression mehtod
                        // Compression and filter method are read only to advance to the interlace
                        // byte.
                        int filterMethod = reader.CloneView();          //skip filter method.
                        interlaceMethod = reader.CloneView();           //read interlace method.
                        break;
                    case 0x49444154: //IDAT
                        PdfBlockStream buff = new PdfBlockStream();

                        // Copies the chunk in pieces of at most 1024 bytes; a short read throws,
                        // because the chunk would be cut off.
                        while (cl > 0)
                        {
                            length = Math.Min(cl, buffer.Length);

                            cb = stream.Read(buffer, 0, length);

                            if (cb != length)
                            {
                                throw new MivaFen.Imaging.Png.PngDecodeException(ResourceList.FindBuilder(27858));
                            }

                            buff.Write(buffer, 0, length);

                            cl -= length;
                        }

                        // Several IDAT chunks are appended in file order, forming one continuous
                        // compressed stream.
                        buff.WriteTo(this.imageBuffer);

                        break;
                    case 0x504C5445: //PLTE
                        paletteBuffer = new PdfBlockStream();
                        CopyChunk(stream, paletteBuffer, buffer, cl);
                        break;
                    // Only the first count bytes are kept; a later tRNS chunk replaces the earlier
                    // one.
                    case 0x74524E53: //tRNS
                        smaskBuffer = new PdfBlockStream();
                        CopyChunk(stream, smaskBuffer, buffer, cl);
                        break;
                    default:
                        // Unknown chunks are skipped with their CRC (cl + 4), and continue
                        // bypasses the shared 4-byte CRC skip below.
                        long position = stream.Seek(cl + 4, SeekOrigin.Current);
                        continue;
                }

                stream.Seek(4, SeekOrigin.Current);
            }

            this.imageBuffer.Position = 0;

            // RGB with convertCmykToRgb is left compressed here; SearchBitmap passes it on
            // together with DecodeParms.
            if (interlaceMethod == 0)
            {
                if (colorType != 2 || !convertCmykToRgb)
                {
                    //fill image stream.
                    PdfBlockStream smstream = Filter.SearchBitmap(imageBuffer);

                    // Truncates imageBuffer so that the decoded rows replace the compressed data
                    // in the same object.
                    imageBuffer.SetLength(0, false);

                    Filter.ReplacePane(smstream, parms, this.imageBuffer, true);
                }
            }
            else
            {
                PdfBlockStream smstream = Filter.SearchBitmap(imageBuffer);

                imageBuffer.SetLength(0, false);

                // Rounds bits per pixel up to whole bytes, e.g. 8-bit RGB gives (8*3+7)/8 = 3 and
                // 1-bit gray gives (1+7)/8 = 1.
                int bytesPerPixel = (this.bitDepth * (int)(colorsParm.Value) + 7) / 8;

                this.interlaced = true;

                Filter.EnableDirectory(smstream, this.width, this.height, this.bitDepth, bytesPerPixel, this.imageBuffer);
            }
        }

        /// <summary>
        /// Needs NavigateImage to have run first; imageBuffer then holds decoded rows, or
        /// compressed data in the RGB pass-through case.
        /// </summary>
        internal PdfCosStream SearchBitmap(bool convertCmykToRgb)
        {
            //create image stream
            PdfCosStream image = new PdfCosStream();

            //this is an image.
            image[PdfNames.Subtype] = PdfNames.Image;

            //set width and depth
            image[PdfNames.Width] = new PdfCosNumber(width);
            image[PdfNames.Height] = new PdfCosNumber(height);
            image[PdfNames.BitsPerComponent] = new PdfCosNumber(bitDepth);

            //fill colorspace informations
            imageBuffer.Position = 0;
            // Stays null unless a soft mask is built; it is emitted only if it ends up non-empty.
            PdfBlockStream dec = null;

            switch (colorType)
            {
                case 0: //GRAYSCALE (GRAY)
                    image[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    break;
                case 2:     //RGB
                    image[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                    break;
                case 3:     //INDEXED
                    //create palette.
                    PdfCosStream p = new PdfCosStream();
                    p.InternalStream = Filter.AllocateProject(paletteBuffer);
                    p[PdfNames.Filter] = PdfNames.FlateDecode;

                    //create a color space.
                    PdfCosArray colorSpace = new PdfCosArray();
                    colorSpace.Add(PdfNames.Indexed);
                    colorSpace.Add(PdfNames.DeviceRGB);
                    // The Indexed high value is the last palette index, e.g. 48 palette bytes give
                    // 16 entries and hival 15.
                    colorSpace.Add(new PdfCosNumber(paletteBuffer.Length / 3 - 1));
                    colorSpace.Add(p);
                    image[PdfNames.ColorSpace] = colorSpace;

                    //check transparencies
                    if (this.smaskBuffer != null)
                    {
                        // Builds one alpha byte per pixel by looking up each palette index in the
                        // tRNS table.
                        dec = new PdfBlockStream();

                        byte[] enc = smaskBuffer.ToArray();

                        switch (bitDepth)
                        {
                            // At bit depth 4, each byte holds two pixels, high nibble first; other
                            // depths besides 8 leave dec empty, so no SMask is added.
                            case 4:
                                int l1 = width / 2;
                                // An odd width leaves one pixel in the final byte of each row,
                                // e.g. width 5 gives 2 full bytes and 1 half byte.
                                bool odd = (width % 2) == 1;

                                for (int y = 0; y < height; y++)
                                {
                                    for (int x = 0; x < l1; x++)
                                    {
                                        //add color
                                        int c = imageBuffer.ReadByte();

                                        int c0 = ((c >> 4) & 0x0F);

                                        // Indices past the end of the tRNS table are fully opaque
                                        // (0xFF).
                                        if (c0 >= 0 && c0 < enc.Length)
                                        {
                                            dec.WriteByte(enc[c0]);
                                        }
                                        else
                                        {
                                            dec.WriteByte(0xFF);
                                        }

                                        c0 = (c & 0x0F);

                                        if (c0 >= 0 && c0 < enc.Length)
                                        {
                                            dec.WriteByte(enc[c0]);
                                        }
                                        else
                                        {
                                            dec.WriteByte(0xFF);
                                        }
                                    }

                                    if (odd)
                                    {
                                        // add last byte.
                                        int c = imageBuffer.ReadByte();

                                        int c0 = ((c >> 4) & 0x0F);

                                        if (c0 >= 0 && c0 < enc.Length)
                                        {
                                            dec.WriteByte(enc[c0]);
                                        }
                                        else
                                        {
                                            dec.WriteByte(0xFF);
                                        }
                                    }
                                }
                                break;
                            case 8:
                                // At depth 8, one byte is one pixel index, so width*height bytes
                                // are read.
                                for (int y = 0; y < this.width * this.height; y++)
                                {
                                    int c = this.imageBuffer.ReadByte();

                                    if (c >= 0 && c < enc.Length)
                                    {
                                        dec.WriteByte(enc[c]);
                                    }
                                    else
                                    {
                                        dec.WriteByte(0xFF);
                                    }
                                }
                                break;
                        }

                        // Both streams are rewound so the compression calls below read them from
                        // the start.
                        dec.Position = 0;
                        imageBuffer.Position = 0;
                    }

                    break;
                case 4: //GRAYSCALE + ALPHA
                    dec = new PdfBlockStream();
                    // Splits each pixel into colour, which becomes the new imageBuffer, and alpha,
                    // which goes into dec.
                    imageBuffer = AllocateProject(imageBuffer, dec);

                    image[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    break;
                case 6: //RGB + ALPHA
                    dec = new PdfBlockStream();
                    imageBuffer = AllocateProject(imageBuffer, dec);

                    image[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                    break;
            }

            //set flate filter for original image stream.
            image[PdfNames.Filter] = PdfNames.FlateDecode;

            // Non-interlaced RGB with convertCmykToRgb still holds the filtered IDAT data, so the
            // reader must undo the PNG predictor from these DecodeParms.
            if (colorType == 2 & convertCmykToRgb & !this.interlaced)
            {
                PdfCosDictionary parms = new PdfCosDictionary();

                parms[PdfNames.Predictor] = new PdfCosNumber(15);
                parms[PdfNames.Colors] = new PdfCosNumber(3);
                parms[PdfNames.Columns] = new PdfCosNumber(this.width);
                parms[PdfNames.BitsPerComponent] = new PdfCosNumber(this.bitDepth);

                image[PdfNames.DecodeParms] = parms;

                image.InternalStream = imageBuffer;
            }
            else
            {
                // Every other case holds decoded rows, which are passed through
                // Filter.AllocateProject for the FlateDecode stream.
                image.InternalStream = Filter.AllocateProject(imageBuffer);
            }

            if (dec != null)
            {
                // dec is empty when no alpha was written or every alpha value was 0xFF, so an
                // opaque image gets no SMask.
                if (dec.Length > 0)
                {
                    PdfCosStream sm = new PdfCosStream();
                    sm[PdfNames.Width] = new PdfCosNumber(width);
                    sm[PdfNames.Height] = new PdfCosNumber(height);
                    // Alpha is always written as one byte per pixel, even for 16-bit images.
                    sm[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
                    sm[PdfNames.Filter] = PdfNames.FlateDecode;
                    sm[PdfNames.Subtype] = PdfNames.Image;
                    sm[PdfNames.ColorSpace] = PdfNames.DeviceGray;

                    sm.InternalStream = Filter.AllocateProject(dec);

                    image[PdfNames.SMask] = sm;
                }
            }

            return image;
        }
        #endregion

        #region private methods

        /// <summary>
        /// Copies at most count bytes and stops early at the end of the stream; the stream then
        /// sits just past what was read.
        /// </summary>
        private static void CopyChunk(Stream source, Stream target, byte[] buffer, int count)
        {
            while (count > 0)
            {
                int read = source.Read(buffer, 0, Math.Min(count, buffer.Length));

                if (read <= 0)
                {
                    break;
                }

                target.Write(buffer, 0, read);

                count -= read;
            }
        }

        /// <summary>
        /// Reads one row at a time from source and writes only the colour samples to the returned
        /// buffer, rewound to 0; alpha bytes go to alphaStream.
        /// </summary>
        private PdfBlockStream AllocateProject(Stream source, Stream alphaStream)
        {
            PdfBlockStream buffer = new PdfBlockStream();

            bool hasAlpha = false;

            // Gray+alpha (type 4) has 1 colour sample; RGB+alpha has 3.
            int bandsPerPixel = this.colorType == 4 ? 1 : 3;

            // E.g. 8-bit RGBA at width 10 gives rows of (3+1)*10 = 40 bytes in and 3*10 = 30 bytes
            // out.
            int encBandLength = (bandsPerPixel + 1) * this.width * this.bitDepth / 8;
            int decBandLength = bandsPerPixel * this.width * this.bitDepth / 8;

            byte[] encBand = new byte[encBandLength];
            byte[] decBand = new byte[decBandLength];

            // Assumes each Read returns a whole row and stops when the source returns 0.
            while (source.Read(encBand, 0, encBand.Length) > 0)
            {
                for (int i = 0; i < this.width; i++)
                {
                    // Copies the colour samples of pixel i and drops the alpha sample that follows
                    // them.
                    Array.Copy(encBand, i * (bandsPerPixel + 1) * this.bitDepth / 8, decBand, i * bandsPerPixel * this.bitDepth / 8, bandsPerPixel * this.bitDepth / 8);
                }

                if (alphaStream != null)
                {
                    byte a = 0xFF;

                    for (int i = 0; i < this.width; i++)
                    {
                        switch (bitDepth)
                        {
                            case 8:
                                // At depth 8, alpha is the last byte of each pixel, e.g. index
                                // i*4+3 for RGBA.
                                a = encBand[i * (bandsPerPixel + 1) + bandsPerPixel];
                                break;
                            case 16:
                                // At depth 16, only the high byte of the alpha sample is used, so
                                // it fits the 8-bit soft mask.
                                byte a1 = encBand[i * (bandsPerPixel + 1) * 16 / 8 + bandsPerPixel * 16 / 8];
                                byte a2 = encBand[i * (bandsPerPixel + 1) * 16 / 8 + bandsPerPixel * 16 / 8 + 1];
                                a = a1;
                                break;
                        }

                        alphaStream.WriteByte(a);

                        if (a != 0xFF)
                        {
                            hasAlpha = true;
                        }
                    }
                }

                buffer.Write(decBand, 0, decBand.Length);
            }

            // Clearing an all-opaque alpha stream makes SearchBitmap omit the SMask.
            if (!hasAlpha)
            {
                alphaStream.SetLength(0);
            }

            buffer.Position = 0;

            return buffer;
        }
        #endregion

        #region static members

        /// <summary>
        /// Reads 8 bytes and compares them with the fixed PNG signature; the stream advances past
        /// them either way.
        /// </summary>
        internal static bool ReplacePane(Stream stream)
        {
            byte[] header = new byte[8];

            stream.Read(header, 0, 8);

            if (
                header[0] == 0x89 &&
                header[1] == 0x50 &&
                header[2] == 0x4E &&
                header[3] == 0x47 &&
                header[4] == 0x0D &&
                header[5] == 0x0A &&
                header[6] == 0x1A &&
                header[7] == 0x0A
                )
            {
                return true;
            }

            return false;
        }

        #endregion
    }
}
