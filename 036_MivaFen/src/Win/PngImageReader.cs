/*
 * Converts a PNG byte stream into a PDF image stream. Read checks the signature and walks the
 * chunks until IEND. It records the IHDR geometry, keeps the PLTE bytes and joins every IDAT
 * payload into one buffer. It then passes that buffer through TextFileStackAddinService, using
 * either the decode parameters or the interlace geometry. CreateImageStream must run after Read:
 * it builds the PDF image dictionary from the stored fields, an Indexed color space from the
 * palette, and, for gray+alpha or RGBA, a separate SMask image made from the alpha samples.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Imaging.Png;
namespace MivaFen.Win
{
    internal class PngImageReader
    {
        internal PngImageReader()
        {
            // page starts empty so that each IDAT chunk can be appended to it through WriteTo.
            this.page = new TreeNodeLoaderAddinService();
        }

        internal void Read(Stream stream)
        {
            byte[] buffer = new byte[1024];
            // The eight bytes compared below are the fixed PNG signature; the rest of the
            // 1024-byte buffer is later reused as the copy buffer for PLTE and IDAT data.
            stream.Read(buffer, 0, 8);
            if (buffer[0] != 137 || buffer[1] != 80 || buffer[2] != 78 || buffer[3] != 71 || buffer[4] != 13 || buffer[5] != 10 || buffer[6] != 26 || buffer[7] != 10)
            {
                throw new PngDecodeException(VectorSiteAddinService.EditPlugin(265013));
            }
            // In PDF decode parameters, Predictor 15 selects PNG-style row predictors; Columns and
            // BitsPerComponent are filled in when IHDR is read.
            PdfCosDictionary decodeParms = new PdfCosDictionary();
            decodeParms[PdfNames.Predictor] = new PdfCosNumber(15.0);
            // The same colors instance stays in the dictionary, so assigning colors.Value in the
            // IHDR branch updates decodeParms without re-adding the key; it stays 3 for any color
            // type the switch does not handle.
            PdfCosNumber colors = new PdfCosNumber(3.0);
            decodeParms[PdfNames.Colors] = colors;
            ConnectionConverterAddinService reader = new ConnectionConverterAddinService(stream);
            int count = buffer.Length;
            int bytesRead = 0;
            int interlaceMethod = 0;
            bool moreChunks = true;
            while (moreChunks)
            {
                // Each chunk starts with a 4-byte length and a 4-byte type; a zero type is
                // rejected.
                int chunkLength = reader.ConnectPane();
                int chunkType = reader.ConnectPane();
                if (chunkType == 0)
                {
                    throw new PngDecodeException(VectorSiteAddinService.EditPlugin(265096));
                }
                switch (chunkType)
                {
                    // IEND
                    case 1229278788:
                        moreChunks = false;
                        break;
                    // IHDR
                    case 1229472850:
                        this.columns = reader.ConnectPane();
                        decodeParms[PdfNames.Columns] = new PdfCosNumber((double)this.columns);
                        this.rows = reader.ConnectPane();
                        this.bitDepth = (int)reader.QuoteMenu();
                        decodeParms[PdfNames.BitsPerComponent] = new PdfCosNumber((double)this.bitDepth);
                        this.colorType = (int)reader.QuoteMenu();
                        // Samples per pixel for each PNG color type: gray and palette index have
                        // one, RGB three, gray+alpha two, RGBA four.
                        switch (this.colorType)
                        {
                            case 0:
                            case 3:
                                colors.Value = 1.0;
                                break;
                            case 2:
                                colors.Value = 3.0;
                                break;
                            case 4:
                                colors.Value = 2.0;
                                break;
                            case 6:
                                colors.Value = 4.0;
                                break;
                        }
                        // compression and filter method
                        reader.QuoteMenu();
                        reader.QuoteMenu();
                        interlaceMethod = (int)reader.QuoteMenu();
                        // Skips the 4-byte CRC that follows every chunk's data; CRCs are never
                        // checked.
                        stream.Seek(4L, SeekOrigin.Current);
                        break;
                    // PLTE
                    case 1347179589:
                        // The raw PLTE bytes go to currentPage, and a later PLTE chunk replaces an
                        // earlier one; a short read ends the copy early instead of failing.
                        this.currentPage = new TreeNodeLoaderAddinService();
                        while (chunkLength > 0)
                        {
                            count = Math.Min(chunkLength, buffer.Length);
                            bytesRead = stream.Read(buffer, 0, count);
                            if (bytesRead <= 0)
                            {
                                break;
                            }
                            this.currentPage.Write(buffer, 0, bytesRead);
                            chunkLength -= bytesRead;
                        }
                        stream.Seek(4L, SeekOrigin.Current);
                        break;
                    // IDAT
                    case 1229209940:
                        {
                            // Each IDAT payload is buffered whole and then appended to page, so
                            // several IDAT chunks form one continuous data stream; unlike PLTE, a
                            // short read throws.
                            TreeNodeLoaderAddinService chunkData = new TreeNodeLoaderAddinService();
                            while (chunkLength > 0)
                            {
                                count = Math.Min(chunkLength, buffer.Length);
                                bytesRead = stream.Read(buffer, 0, count);
                                if (bytesRead != count)
                                {
                                    throw new PngDecodeException(VectorSiteAddinService.EditPlugin(265173));
                                }
                                chunkData.Write(buffer, 0, count);
                                chunkLength -= count;
                            }
                            chunkData.WriteTo(this.page);
                            stream.Seek(4L, SeekOrigin.Current);
                            break;
                        }
                    default:
                        // Unknown chunks are skipped by their data length plus the 4-byte CRC.
                        stream.Seek(chunkLength + 4, SeekOrigin.Current);
                        break;
                }
            }
            // page is rewound so FormatConfig reads the joined IDAT data from its start.
            this.page.Position = 0L;
            this.page = TextFileStackAddinService.FormatConfig(this.page);
            // Non-interlaced data goes to ChangeIcon with decodeParms; interlaced data goes to
            // ExtractDrive with the image size and bytes per pixel instead.
            if (interlaceMethod == 0)
            {
                this.page = TextFileStackAddinService.ChangeIcon(this.page, decodeParms);
                return;
            }
            // Rounds up to whole bytes: 16-bit RGBA gives (16*4+7)/8 = 8, and a 1-bit palette
            // image gives (1*1+7)/8 = 1.
            int bytesPerPixel = (this.bitDepth * (int)colors.Value + 7) / 8;
            this.page = TextFileStackAddinService.ExtractDrive(this.page, this.columns, this.rows, bytesPerPixel);
        }

        /// <summary>
        /// Must follow Read, because it uses the columns, rows, bitDepth, colorType, page and
        /// palette set there.
        /// </summary>
        internal PdfCosStream CreateImageStream()
        {
            PdfCosStream pdfCosStream = new PdfCosStream();
            pdfCosStream[PdfNames.Subtype] = PdfNames.Image;
            pdfCosStream[PdfNames.Width] = new PdfCosNumber((double)this.columns);
            pdfCosStream[PdfNames.Height] = new PdfCosNumber((double)this.rows);
            pdfCosStream[PdfNames.BitsPerComponent] = new PdfCosNumber((double)this.bitDepth);
            // Rewound because SplitAlphaChannel and EditNetwork read page from its start.
            this.page.Position = 0L;
            TreeNodeLoaderAddinService alphaData = null;
            switch (this.colorType)
            {
                case 0:
                    pdfCosStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    break;
                case 2:
                    pdfCosStream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                    break;
                case 3:
                    {
                        PdfCosStream paletteStream = new PdfCosStream();
                        paletteStream.InternalStream = TextFileStackAddinService.EditNetwork(this.currentPage);
                        paletteStream[PdfNames.Filter] = PdfNames.FlateDecode;
                        PdfCosArray pdfCosArray = new PdfCosArray();
                        pdfCosArray.Add(PdfNames.Indexed);
                        pdfCosArray.Add(PdfNames.DeviceRGB);
                        // The highest index of the Indexed color space is the number of RGB
                        // triples minus one: a 768-byte palette gives 768/3 - 1 = 255.
                        pdfCosArray.Add(new PdfCosNumber((double)(this.currentPage.Length / 3L - 1L)));
                        pdfCosArray.Add(paletteStream);
                        pdfCosStream[PdfNames.ColorSpace] = pdfCosArray;
                        break;
                    }
                case 4:
                    alphaData = new TreeNodeLoaderAddinService();
                    // page is replaced by the color-only samples, while the alpha samples go to
                    // alphaData.
                    this.page = this.SplitAlphaChannel(this.page, alphaData);
                    pdfCosStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    break;
                case 6:
                    alphaData = new TreeNodeLoaderAddinService();
                    this.page = this.SplitAlphaChannel(this.page, alphaData);
                    pdfCosStream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                    break;
            }
            pdfCosStream[PdfNames.Filter] = PdfNames.FlateDecode;
            pdfCosStream.InternalStream = TextFileStackAddinService.EditNetwork(this.page);
            // SplitAlphaChannel truncates alphaData to zero length when every pixel is fully
            // opaque, so an SMask is attached only when some alpha value is below 255.
            if (alphaData != null && alphaData.Length > 0L)
            {
                PdfCosStream maskStream = new PdfCosStream();
                maskStream[PdfNames.Width] = new PdfCosNumber((double)this.columns);
                maskStream[PdfNames.Height] = new PdfCosNumber((double)this.rows);
                // The mask is always 8 bits per sample, because SplitAlphaChannel writes one byte
                // per pixel even for 16-bit sources.
                maskStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8.0);
                maskStream[PdfNames.Filter] = PdfNames.FlateDecode;
                maskStream[PdfNames.Subtype] = PdfNames.Image;
                maskStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                maskStream.InternalStream = TextFileStackAddinService.EditNetwork(alphaData);
                pdfCosStream[PdfNames.SMask] = maskStream;
            }
            return pdfCosStream;
        }

        /// <summary>
        /// Reads source in rows of (colorComponents+1)*columns*bitDepth/8 bytes with nothing
        /// between rows, and writes rows without the alpha sample. For example, a 100-pixel 8-bit
        /// RGBA row is 400 bytes in and 300 bytes out. The returned color stream is rewound.
        /// </summary>
        private TreeNodeLoaderAddinService SplitAlphaChannel(Stream source, Stream alphaOutput)
        {
            TreeNodeLoaderAddinService colorData = new TreeNodeLoaderAddinService();
            bool hasTransparency = false;
            int colorComponents = (this.colorType == 4) ? 1 : 3;
            int sourceRowLength = (colorComponents + 1) * this.columns * this.bitDepth / 8;
            int colorRowLength = colorComponents * this.columns * this.bitDepth / 8;
            byte[] sourceRow = new byte[sourceRowLength];
            byte[] colorRow = new byte[colorRowLength];
            // alpha starts at 255 and keeps its last value for bit depths other than 8 and 16.
            byte alpha = 255;
            while (source.Read(sourceRow, 0, sourceRow.Length) > 0)
            {
                for (int i = 0; i < this.columns; i++)
                {
                    // For 8-bit RGBA, pixel i moves from offset i*4 to i*3 and 3 bytes are copied;
                    // at 16 bits it moves from i*8 to i*6 and 6 bytes are copied.
                    Array.Copy(sourceRow, i * (colorComponents + 1) * this.bitDepth / 8, colorRow, i * colorComponents * this.bitDepth / 8, colorComponents * this.bitDepth / 8);
                }
                if (alphaOutput != null)
                {
                    for (int j = 0; j < this.columns; j++)
                    {
                        if (this.bitDepth == 8)
                        {
                            // The 8-bit alpha is the byte after the color samples, at
                            // j*(colorComponents+1)+colorComponents, which is j*4+3 for RGBA.
                            alpha = sourceRow[j * (colorComponents + 1) + colorComponents];
                        }
                        if (this.bitDepth == 16)
                        {
                            // Only the first byte of a 16-bit alpha is kept, which is the high
                            // byte because PNG samples are big-endian; for RGBA pixel j it is at
                            // j*8+6.
                            byte high = sourceRow[j * (colorComponents + 1) * 16 / 8 + colorComponents * 16 / 8];
                            alpha = high;
                        }
                        alphaOutput.WriteByte(alpha);
                        if (alpha != 255)
                        {
                            hasTransparency = true;
                        }
                    }
                }
                colorData.Write(colorRow, 0, colorRow.Length);
            }
            if (!hasTransparency)
            {
                alphaOutput.SetLength(0L);
            }
            colorData.Position = 0L;
            return colorData;
        }

        /// <summary>
        /// Image width in pixels, taken from IHDR.
        /// </summary>
        private int columns;

        /// <summary>
        /// Image height in pixels, taken from IHDR.
        /// </summary>
        private int rows;

        /// <summary>
        /// Bits per sample from IHDR; used for BitsPerComponent and for every row-size calculation.
        /// </summary>
        private int bitDepth;

        /// <summary>
        /// PNG color type from IHDR; selects the PDF color space and whether alpha is split off.
        /// </summary>
        private int colorType;

        /// <summary>
        /// Raw PLTE bytes; stays null unless a PLTE chunk was read.
        /// </summary>
        private TreeNodeLoaderAddinService currentPage;

        /// <summary>
        /// The joined IDAT data during Read, the transformed samples after Read, and for color
        /// types 4 and 6 the color-only samples after CreateImageStream.
        /// </summary>
        private TreeNodeLoaderAddinService page;
    }
}
