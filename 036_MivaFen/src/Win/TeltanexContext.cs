/*
 * Turns a PNG stream into a PDF image object. GenerateConfig checks the signature, walks the
 * chunks and stores the header values, palette, transparency bytes and joined image data in
 * fields. AddView then builds the image dictionary from that state, so it must be called after
 * GenerateConfig. Pixel data in filterHeader is rewritten through the Filter helpers, except for
 * an RGB, non-interlaced image that keeps its PNG compression; for that image AddView attaches PNG
 * predictor parameters instead. An alpha channel or palette transparency becomes a separate 8-bit
 * grey soft mask.
 */
using System;
using System.IO;
using MivaFen.Imaging.Png;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Win
{
    internal class TeltanexContext 
    {
        /// <summary>
        /// Image width in pixels, from the IHDR chunk.
        /// </summary>
        int nextWrapper;
        /// <summary>
        /// Image height in pixels, from the IHDR chunk.
        /// </summary>
        int lockList;
        /// <summary>
        /// Bit depth per sample, from the IHDR chunk.
        /// </summary>
        int optionsHandle;
        /// <summary>
        /// PNG colour type (0, 2, 3, 4 or 6), which picks the colour space and the alpha handling.
        /// </summary>
        int wrapperDisposed;
        /// <summary>
        /// True when the IHDR interlace method is non-zero; AddView then never uses the predictor
        /// pass-through.
        /// </summary>
        bool interlacedData;
        /// <summary>
        /// Raw PLTE bytes, three per palette entry; null when the image has no palette chunk.
        /// </summary>
        PdfBlockStream currentAddress;
        /// <summary>
        /// Raw tRNS bytes, one alpha value per palette index; null when the chunk is absent.
        /// </summary>
        PdfBlockStream keywordsCache;
        /// <summary>
        /// Holds all IDAT data joined in file order, and later the pixel data that AddView embeds.
        /// </summary>
        PdfBlockStream filterHeader;
        internal TeltanexContext()
            : base()
        {
            filterHeader= new PdfBlockStream();
        }
        /// <summary>
        /// The lockList argument asks to keep RGB data in its PNG-compressed form; AddView must
        /// later get the same flag so that it adds matching DecodeParms.
        /// </summary>
        internal void GenerateConfig(Stream nextWrapper, bool lockList)
        {
            byte[] bytes=new byte[1024];
            // The signature check consumes the first 8 bytes, so chunk parsing starts right after
            // them.
            if (!FreeConfig(nextWrapper))
            throw new PngDecodeException(BitmapSet.OpenNode(26985));
            // Decode parameters for the non-interlaced rewrite; Colors starts at 3 and is
            // corrected from the colour type once IHDR is seen.
            PdfCosDictionary dictionary = new PdfCosDictionary();
            // Predictor 15 is the PDF value for PNG row predictors, with the filter type chosen
            // per row.
            dictionary[PdfNames.Predictor] = new PdfCosNumber(15.0);
            PdfCosNumber number = new PdfCosNumber(3.0);
            dictionary[PdfNames.Colors] = number;
            FileAttribute attribute = new FileAttribute(nextWrapper);
            int num1 = bytes.Length;
            int num2 = 0;
            int num3 = 0;
            bool flag = true;
            while (flag)
            {
                // Each chunk begins with its data length, then its four-byte type code.
                int num4 = attribute.ExitSolution();
                int num5 = attribute.ExitSolution();
                // A zero type code means the stream ended or is malformed, which would otherwise
                // loop forever.
                if (num5 == 0)
                    throw new PngDecodeException(BitmapSet.OpenNode(27068));
                switch (num5)
                {
                    // IEND ends the loop; chunks after it are never read.
                    case 0x49454E44:
                        flag = false;
                        break;
                    case 0x49484452:
                    case 0x504C5445:
                    case 0x49444154:
                    case 0x74524E53:
                        // Only IHDR, PLTE, IDAT and tRNS are parsed; each branch reads exactly the
                        // chunk data, and the seek below then skips the 4-byte CRC.
                        switch (num5)
                        {
                            case 0x49484452:
                                // The reads follow the IHDR field order: width, height, bit depth,
                                // colour type, compression method, filter method and interlace
                                // method.
                                this.nextWrapper = attribute.ExitSolution();
                                dictionary[PdfNames.Columns] = new PdfCosNumber((double)this.nextWrapper);
                                this.lockList = attribute.ExitSolution();
                                this.optionsHandle = attribute.DeploySelection();
                                dictionary[PdfNames.BitsPerComponent] = new PdfCosNumber((double)this.optionsHandle);
                                this.wrapperDisposed = attribute.DeploySelection();
                                // Samples per pixel: grey and palette images have 1, RGB has 3,
                                // grey with alpha has 2, and RGBA has 4. Any other colour type
                                // leaves the default of 3.
                                switch (this.wrapperDisposed)
                                {
                                    case 0:
                                    case 3:
                                        number.Value = 1.0;
                                        break;
                                    case 2:
                                        number.Value = 3.0;
                                        break;
                                    case 4:
                                        number.Value = 2.0;
                                        break;
                                    case 6:
                                        number.Value = 4.0;
                                        break;
                                }
                                // Compression and filter method are read only to move past them.
                                int num6 = attribute.DeploySelection();
                                int num7 = attribute.DeploySelection();
                                num3 = attribute.DeploySelection();
                                break;
                            case 0x504C5445:
                                this.currentAddress = new PdfBlockStream();
                                while (num4 > 0)
                                {
                                    // Copies in pieces of at most 1024 bytes; a palette cut short
                                    // by the end of the stream is kept as far as it was read.
                                    num1 = Math.Min(num4, bytes.Length);
                                    num2 = nextWrapper.Read(bytes, 0, num1);
                                    if (num2 <= 0)
                                        break;
                                    this.currentAddress.Write(bytes, 0, num2);
                                    num4 -= num2;
                                }
                                break;
                            case 0x49444154:
                                PdfBlockStream stream = new PdfBlockStream();
                                while (num4 > 0)
                                {
                                    num1 = Math.Min(num4, bytes.Length);
                                    num2 = nextWrapper.Read(bytes, 0, num1);
                                    // IDAT data must arrive in full; a short read throws rather
                                    // than leaving a truncated image.
                                    if (num2 != num1)
                                        throw new PngDecodeException(BitmapSet.OpenNode(27145));
                                    stream.Write(bytes, 0, num1);
                                    num4 -= num1;
                                }
                                // Each IDAT chunk is added to the end of filterHeader, so several
                                // chunks form one continuous compressed stream.
                                stream.WriteTo(this.filterHeader);
                                break;
                            case 0x74524E53:
                                this.keywordsCache = new PdfBlockStream();
                                while (num4 > 0)
                                {
                                    num1 = Math.Min(num4, bytes.Length);
                                    num2 = nextWrapper.Read(bytes, 0, num1);
                                    if (num2 <= 0)
                                        break;
                                    this.keywordsCache.Write(bytes, 0, num2);
                                    num4 -= num2;
                                }
                                break;
                        }
                        long num8 = nextWrapper.Seek(4L, SeekOrigin.Current);
                        break;
                    default:
                        // Unhandled chunks are skipped whole: length bytes of data plus the 4-byte
                        // CRC.
                        nextWrapper.Seek((long)(num4 + 4), SeekOrigin.Current);
                        break;
                }
            }
            this.filterHeader.Position = 0L;
            // Interlace method 0 means a sequential image; any other value takes the interlaced
            // path below.
            this.interlacedData = num3 != 0;
            if (num3 != 0)
            {
                PdfBlockStream stream2 = Filter.AddView(this.filterHeader);
                this.filterHeader.SetLength(0L, false);
                // Bytes per complete pixel, rounded up. For example, 8-bit RGB gives (8*3+7)/8 =
                // 3, and 1-bit grey gives (1+7)/8 = 1.
                int num11 = (this.optionsHandle * ((int)number.Value) + 7) / 8;
                Filter.RegisterStream(stream2, this.nextWrapper, this.lockList, this.optionsHandle, num11, this.filterHeader);
            }
            else
            {
                // RGB data with the pass-through flag is left compressed as read, and AddView
                // describes it with predictor DecodeParms; every other case is rewritten here.
                if (this.wrapperDisposed != 2 || !lockList)
                {
                    PdfBlockStream stream2 = Filter.AddView(this.filterHeader);
                    this.filterHeader.SetLength(0L, false);
                    Filter.FreeConfig(stream2, dictionary, filterHeader,true);
                }
            }
        }
        /// <summary>
        /// The flag must match the one given to GenerateConfig, because only then does the stored
        /// data match the DecodeParms added below.
        /// </summary>
        internal PdfCosStream AddView(bool nextWrapper)
        {
            PdfCosStream stream = new PdfCosStream();
            stream[PdfNames.Subtype] = PdfNames.Image;
            stream[PdfNames.Width] = new PdfCosNumber(this.nextWrapper);
            stream[PdfNames.Height] = new PdfCosNumber(lockList);
            stream[PdfNames.BitsPerComponent] = new PdfCosNumber(optionsHandle);
            // The tRNS and alpha branches read filterHeader from the start, so its position is
            // reset first.
            this.filterHeader.Position = 0L;
            PdfBlockStream dictionary = null;
            switch (wrapperDisposed)
            {
                case 0:
                    stream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    break;
                case 2:
                    stream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                    break;
                case 3:
                    PdfCosStream stream2 = new PdfCosStream();
                    stream2.InternalStream = Filter.AddDomain(this.currentAddress);
                    stream2[PdfNames.Filter] = PdfNames.FlateDecode;
                    PdfCosArray array = new PdfCosArray();
                    array.Add(PdfNames.Indexed);
                    array.Add(PdfNames.DeviceRGB);
                    // The Indexed high value is the last palette index; a 768-byte palette gives
                    // 768/3 - 1 = 255.
                    array.Add(new PdfCosNumber((double)((this.currentAddress.Length / 3L) - 1L)));
                    array.Add(stream2);
                    stream[PdfNames.ColorSpace] = array;
                    if (this.keywordsCache != null)
                    {
                        dictionary = new PdfBlockStream();
                        byte[] buffer = this.keywordsCache.ToArray();
                        switch (this.optionsHandle)
                        {
                            case 4:
                                // Two 4-bit pixels per byte, high nibble first. A width of 5 gives
                                // 2 full bytes plus one more byte per row, of which only the high
                                // nibble is used.
                                int num3 = this.nextWrapper / 2;
                                bool flag = (this.nextWrapper % 2) == 1;
                                for (int i = 0; i < lockList; i++)
                                {
                                    for (int num6 = 0; num6 < num3; num6++)
                                    {
                                        int num4 = filterHeader.ReadByte();
                                        int num5 = (num4 >> 4) & 15;
                                        if ((num5 >= 0) && (num5 < buffer.Length))
                                        {
                                            dictionary.WriteByte(buffer[num5]);
                                        }
                                        else
                                        {
                                            dictionary.WriteByte(0xFF);
                                        }
                                        num5 = num4 & 15;
                                        if ((num5 >= 0) && (num5 < buffer.Length))
                                        {
                                            dictionary.WriteByte(buffer[num5]);
                                        }
                                        else
                                        {
                                            dictionary.WriteByte(0xFF);
                                        }
                                    }
                                    if (flag)
                                    {
                                        int num4 = filterHeader.ReadByte();
                                        int num5 = (num4 >> 4) & 15;
                                        if ((num5 >= 0) && (num5 < buffer.Length))
                                        {
                                            dictionary.WriteByte(buffer[num5]);
                                        }
                                        else
                                        {
                                            dictionary.WriteByte(0xFF);
                                        }
                                    }
                                }
                                break;

                            case 8:
                                // Reads exactly width*height bytes, one index per pixel, with no
                                // per-row filter byte. At other bit depths no mask bytes are
                                // written, so no SMask is added.
                                for (int j = 0; j < (this.nextWrapper * lockList); j++)
                                {
                                    int num7 = this.filterHeader.ReadByte();
                                    if ((num7 >= 0) && (num7 < buffer.Length))
                                    {
                                        dictionary.WriteByte(buffer[num7]);
                                    }
                                    else
                                    {
                                        dictionary.WriteByte(0xFF);
                                    }
                                }
                                break;
                        }
                        dictionary.Position = 0L;
                        // Rewinds the pixel data that the mask pass consumed, so that it can be
                        // embedded below.
                        this.filterHeader.Position = 0L;
                    }
                    break;

                case 4:
                    dictionary = new PdfBlockStream();
                    // Splits the colour samples from the alpha samples. filterHeader is replaced
                    // by the colour-only data, and the alpha bytes go into the mask stream.
                    filterHeader=this.AddDomain(this.filterHeader, dictionary);
                    stream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    break;

                case 6:
                    dictionary = new PdfBlockStream();
                    filterHeader = this.AddDomain(this.filterHeader, dictionary);
                    stream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                    break;
            }
            stream[PdfNames.Filter] = PdfNames.FlateDecode;
            // The non-short-circuit & evaluates all three terms; together they pick the data kept
            // in PNG-compressed form, which the reader decodes with the PNG predictor.
            if (this.wrapperDisposed == 2 & nextWrapper & !this.interlacedData)
            {
                PdfCosDictionary dictionary2 = new PdfCosDictionary();
                dictionary2[PdfNames.Predictor] = new PdfCosNumber(15.0);
                dictionary2[PdfNames.Colors] = new PdfCosNumber(3.0);
                dictionary2[PdfNames.Columns] = new PdfCosNumber(this.nextWrapper);
                dictionary2[PdfNames.BitsPerComponent] = new PdfCosNumber((double)this.optionsHandle);
                stream[PdfNames.DecodeParms] = dictionary2;
                stream.InternalStream = this.filterHeader;
            }
            else
            {
                stream.InternalStream=Filter.AddDomain(this.filterHeader);
            }
            if (dictionary != null)
            {
                // An empty mask stream means every pixel was opaque, so no SMask is attached.
                if (dictionary.Length > 0L)
                {
                    PdfCosStream stream3 = new PdfCosStream();
                    stream3[PdfNames.Width] = new PdfCosNumber(this.nextWrapper);
                    stream3[PdfNames.Height] = new PdfCosNumber(lockList);
                    // The mask is always 8 bits per sample, because AddDomain writes one alpha
                    // byte per pixel even for 16-bit images.
                    stream3[PdfNames.BitsPerComponent] = new PdfCosNumber(8.0);
                    stream3[PdfNames.Filter] = PdfNames.FlateDecode;
                    stream3[PdfNames.Subtype] = PdfNames.Image;
                    stream3[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    stream3.InternalStream=Filter.AddDomain(dictionary);
                    stream[PdfNames.SMask] = stream3;
                }
            }
            return stream;
        }
        private PdfBlockStream AddDomain(Stream nextWrapper, Stream lockList)
        {
            PdfBlockStream stream1 = new PdfBlockStream();
            bool flag = false;
            // Colour channels without alpha: 1 for grey with alpha, and 3 for RGBA.
            int num1 = (wrapperDisposed == 4) ? 1 : 3;
            // Bytes in one input row. For 8-bit RGBA at width 10 this is 4*10*8/8 = 40; the
            // colour-only row below is 3*10*8/8 = 30.
            int num2 = ((num1 + 1) * this.nextWrapper) * optionsHandle;
            num2 = num2 / 8;
            int num3 = (num1 * this.nextWrapper) * optionsHandle;
            num3 = num3 / 8;
            byte[] buffer = new byte[num2];
            byte[] buffer2 = new byte[num3];
            byte count2 = 255;
            int num5;
            // Processes one row per read; the data is taken to have no per-row filter bytes.
            while ((num5 = nextWrapper.Read(buffer, 0, buffer.Length)) > 0)
            {
                for (int i = 0; i < this.nextWrapper; i++)
                {
                    // Copies each pixel's colour samples and drops its alpha sample.
                    Array.Copy(buffer, (i * (num1 + 1)) * optionsHandle / 8, buffer2, (i * num1) * optionsHandle / 8, num1 * optionsHandle / 8);
                }
                if (lockList != null)
                {
                    for (int j = 0; j < this.nextWrapper; j++)
                    {
                        if (optionsHandle == 8)
                        {
                            // For 8-bit samples the alpha byte directly follows the num1 colour
                            // bytes of the pixel.
                            count2 = buffer[(j * (num1 + 1)) + num1];
                        }
                        if (optionsHandle == 16)
                        {
                            int num7 = buffer[((((j * (num1 + 1)) * 16) / 8) + ((num1 * 16) / 8))];
                            int num8 = buffer[(((((j * (num1 + 1)) * 16) / 8) + ((num1 * 16) / 8)) + 1)];
                            // For 16-bit samples only the high byte of the alpha value is kept,
                            // giving an 8-bit mask.
                            count2 = (byte)num7;
                        }
                        lockList.WriteByte(count2);
                        if (count2 != 255)
                        {
                            flag = true;
                        }
                    }
                }
                stream1.Write(buffer2, 0, buffer2.Length);
            }
            // When every alpha value was 255, the mask is emptied so that AddView leaves out the
            // SMask.
            if (!flag)
            {
                lockList.SetLength(0L);
            }
            stream1.Position = 0L;
            return stream1;
        }
        /// <summary>
        /// Compares the first 8 bytes with the standard PNG signature. A stream shorter than 8
        /// bytes leaves zeros in the buffer, so the check fails.
        /// </summary>
        internal static bool FreeConfig(Stream nextWrapper)
        {
            byte[] buffer = new byte[8];
            nextWrapper.Read(buffer, 0, 8);
            if (buffer[0] == 0x89)
            {
                if ((buffer[1] == 80) && (buffer[2] == 0x4e) && (buffer[3] == 0x47) && (buffer[4] == 13) && (buffer[5] == 10) && (buffer[6] == 0x1a))
                {
                    return (buffer[7] == 10);
                }
            }
            return false;
        }
    }
}
