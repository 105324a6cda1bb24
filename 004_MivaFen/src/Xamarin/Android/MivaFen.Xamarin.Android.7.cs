/*
 * Turns PDF objects and PNG data into wrapper objects and back. PackageQueue keeps a dictionary
 * and a wrapper of its F stream in step. DiskTable maps page-label number styles to single-letter
 * PDF names and back. MemoryEditor turns a PNG stream into a PDF image stream. It keeps the parsed
 * header values, palette, transparency bytes and pixel data in shared fields, so AllocateTemplate
 * must read the PNG before RemoveAssistant builds the image dictionary from them, with a soft mask
 * added when any pixel is not fully opaque.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Pairs a COS dictionary with a PackageType made from its F entry; the dictionary is the
    /// stored form, and the RebuildConfig setter writes back so both stay in step.
    /// </summary>
    class PackageQueue
    {
        /// <summary>
        /// Never null after either constructor; LoadCommand returns this same instance, not a copy.
        /// </summary>
        PdfCosDictionary dictionary ;
        /// <summary>
        /// Null when the dictionary has no F entry or F is not a stream.
        /// </summary>
        PackageType embeddedFile ;

        internal PackageQueue()
        {
            // Starts empty, so RebuildConfig is null until a value is set.
            this.dictionary = new PdfCosDictionary();
        }

        internal PackageQueue(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
            // The as cast gives null for a missing F entry or one of another COS type, so such
            // dictionaries load without error and leave RebuildConfig null.
            PdfCosStream stream = this.dictionary[PdfNames.F] as PdfCosStream;
            if (stream != null)
            {
                this.embeddedFile = new PackageType(stream);
            }
        }

        internal PdfCosDictionary LoadCommand
        {
            get { return this.dictionary; }
        }

        internal PackageType RebuildConfig
        {
            get { return this.embeddedFile; }
            set
            {
                this.embeddedFile = value;
                // A value stores its ListDevice under F, and null writes null under F, so the
                // dictionary always reflects the current wrapper.
                if (this.embeddedFile != null)
                {
                    this.dictionary[PdfNames.F] = this.embeddedFile.ListDevice;
                }
                else
                {
                    this.dictionary[PdfNames.F] = null;
                }
            }
        }
    }

    /// <summary>
    /// Two-way mapping between page-label number styles and the names D, R, r, A and a; the two
    /// methods are inverses for these five styles.
    /// </summary>
    static class DiskTable
    {
        internal static PdfCosName AllocateProcess(this PdfPageLabelNumberStyle numberStyle )
        {
            // Styles not in the switch, such as None, fall through and return null, so callers
            // must handle a null name.
            var style = (PdfCosName)null;
            switch (numberStyle)
            {
                case PdfPageLabelNumberStyle.Arabic: style = PdfNames.D; break;
                case PdfPageLabelNumberStyle.UppercaseRoman: style = PdfNames.R; break;
                case PdfPageLabelNumberStyle.LowercaseRoman: style = PdfNames.r; break;
                case PdfPageLabelNumberStyle.UppercaseLetter: style = PdfNames.A; break;
                case PdfPageLabelNumberStyle.LowercaseLetter: style = PdfNames.a; break;
            }
            return style;
        }

        internal static PdfPageLabelNumberStyle ListDevice(this PdfCosName name )
        {
            // Any name not matched yields None, mirroring the null result of AllocateProcess.
            var style = PdfPageLabelNumberStyle.None;
            if (PdfNames.D.Equals(name))
            {
                style = PdfPageLabelNumberStyle.Arabic;
            }
            else if (PdfNames.R.Equals(name))
            {
                style = PdfPageLabelNumberStyle.UppercaseRoman;
            }
            else if (PdfNames.r.Equals(name))
            {
                style = PdfPageLabelNumberStyle.LowercaseRoman;
            }
            else if (PdfNames.A.Equals(name))
            {
                style = PdfPageLabelNumberStyle.UppercaseLetter;
            }
            else if (PdfNames.a.Equals(name))
            {
                style = PdfPageLabelNumberStyle.LowercaseLetter;
            }
            return style;
        }

    }

    /// <summary>
    /// Holds one PNG image across two calls: AllocateTemplate parses the stream into the fields
    /// below, and RemoveAssistant reads them to build the image stream. Header fields stay zero
    /// until an IHDR chunk is read.
    /// </summary>
    class MemoryEditor
    {
        int width ;
        int height;
        int bitsPerComponent ;
        int colorType ;
        /// <summary>
        /// Raw bytes of the last PLTE chunk, three per entry; RemoveAssistant needs it for color
        /// type 3.
        /// </summary>
        PdfBlockStream palette ;
        /// <summary>
        /// Raw bytes of the last tRNS chunk; for palette images each byte is the alpha of the entry
        /// with that index, and null means no tRNS chunk was seen.
        /// </summary>
        PdfBlockStream transparency ;
        /// <summary>
        /// Starts as the joined IDAT bytes, is rewritten in place by AllocateTemplate unless RGB
        /// prediction is kept, and for color types 4 and 6 is replaced by RemoveAssistant with
        /// color-only data.
        /// </summary>
        PdfBlockStream imageData;
        /// <summary>
        /// Interlace method from IHDR; any value other than zero takes the interlaced decoding
        /// path.
        /// </summary>
        int interlace;

        internal MemoryEditor()
        {
            imageData = new PdfBlockStream();
        }

        /// <summary>
        /// Reads the signature, then the chunks up to the end chunk, then turns the pixel data into
        /// the form RemoveAssistant expects. Pass the same usePredictor to both methods, since both
        /// use it to decide whether RGB data stays compressed.
        /// </summary>
        internal void AllocateTemplate(Stream input, bool usePredictor)
        {
            var buffer = new byte[1024];
            var signature = OpenMenuItem(input);
            // A stream that does not start with the eight signature bytes is rejected before any
            // chunk is read.
            if (!signature)
            {
                throw new MivaFen.Imaging.Png.PngDecodeException(PluginStack.ListDevice(27513));
            }

            // decodeParms describes the predictor rows for Filter.OpenMenuItem; Columns and
            // BitsPerComponent are filled from IHDR.
            var decodeParms = new PdfCosDictionary();
            decodeParms[PdfNames.Predictor] = new PdfCosNumber(15);
            // colorsNumber is held by reference in decodeParms, so changing its Value from IHDR
            // updates the dictionary too; it stays 3 if the color type is not one of those
            // handled.
            var colorsNumber = new PdfCosNumber(3);
            decodeParms[PdfNames.Colors] = colorsNumber;
            var pngreader = new LineQueue(input);

            var length = buffer.Length;
            var read = 0;
            interlace = 0;
            bool moredata = true;

            while (moredata)
            {
                // Each chunk starts with its data length and then its type code, both read through
                // LineQueue before the data.
                var datalength = pngreader.EditToolbox();
                var type = pngreader.EditToolbox();

                // A type of zero aborts decoding with an exception.
                if (type == 0)
                {
                    throw new MivaFen.Imaging.Png.PngDecodeException(PluginStack.ListDevice(27596));
                }

                // This type code ends the chunk loop without reading its CRC.
                if (type == 0x49454E44)
                {
                    moredata = false;
                    continue;
                }

                switch (type)
                {
                    case 0x49484452://IHDR
                        {
                            // Width and height drive the row math here and in RemoveAssistant, and
                            // width also becomes the predictor Columns.
                            this.width = pngreader.EditToolbox();//Width
                            decodeParms[PdfNames.Columns] = new PdfCosNumber(this.width);
                            this.height = pngreader.EditToolbox();//height
                            bitsPerComponent = pngreader.DisableBitmap();//Bits Per Pixel
                            decodeParms[PdfNames.BitsPerComponent] = new PdfCosNumber(bitsPerComponent);
                            colorType = pngreader.DisableBitmap();//Color type                  

                            // Colors counts samples per pixel: 1 for gray and for palette indices,
                            // 3 for RGB, 2 for gray plus alpha, 4 for RGB plus alpha.
                            switch (colorType)
                            {
                                case 0:
                                case 3:
                                    colorsNumber.Value = 1;
                                    break;
                                case 2:
                                    colorsNumber.Value = 3;
                                    break;
                                case 4:
                                    colorsNumber.Value = 2;
                                    break;
                                case 6:
                                    colorsNumber.Value = 4;
                                    break;
                            }

                            // The compression and filter method bytes are read only to move past
                            // them.
                            pngreader.DisableBitmap();//compression method
                            pngreader.DisableBitmap();//filter method
                            interlace = pngreader.DisableBitmap();//interlace method
                        }
                        break;
                    case 0x504C5445://PLTE
                        {
                            // Partial reads are accepted; a read of zero or less stops early,
                            // keeping only the bytes received. A later PLTE chunk replaces an
                            // earlier one.
                            palette = new PdfBlockStream();
                            while (datalength > 0)
                            {
                                length = Math.Min(datalength, buffer.Length);
                                read = input.Read(buffer, 0, length);
                                if (read <= 0)
                                {
                                    break;
                                }
                                palette.Write(buffer, 0, read);
                                datalength -= read;
                            }
                        }
                        break;
                    case 0x49444154://IDAT
                        {
                            PdfBlockStream chunkData = new PdfBlockStream();
                           
                            // IDAT data must arrive in full: a short read throws instead of
                            // stopping early as PLTE and tRNS do.
                            while (datalength > 0)
                            {
                                length = Math.Min(datalength, buffer.Length);
                                read = input.Read(buffer, 0, length);
                                if (read != length)
                                {
                                    throw new MivaFen.Imaging.Png.PngDecodeException(PluginStack.ListDevice(27673));
                                }
                                chunkData.Write(buffer, 0, length);
                                datalength -= length;
                            }
                            // Each IDAT chunk is appended, so several chunks join into one
                            // continuous compressed stream in imageData.
                            chunkData.WriteTo(imageData);
                        }
                        break;
                    case 0x74524E53://tRNS
                        {
                            transparency = new PdfBlockStream();
                            while (datalength > 0)
                            {
                                length = Math.Min(datalength, buffer.Length);
                                read = input.Read(buffer, 0, length);
                                if (read <= 0)
                                {
                                    break;
                                }
                                transparency.Write(buffer, 0, read);
                                datalength -= read;
                            }
                        }
                        break;
                    default:
                        // Unhandled chunks are skipped by seeking past their data and 4-byte CRC,
                        // so input must support seeking; continue avoids the CRC seek below, which
                        // would skip 4 more bytes.
                        input.Seek(datalength + 4, SeekOrigin.Current);//chunk data and CRC value
                        continue;
                }

                // Every handled chunk leaves the stream just before its CRC, which is skipped
                // here.
                var position = input.Seek(4, SeekOrigin.Current);//CRC value
            }

            // Rewind so the filters read the joined IDAT bytes from the start.
            imageData.Position = 0;

            if (interlace == 0)
            {
                // For non-interlaced RGB with usePredictor the compressed bytes stay untouched,
                // and RemoveAssistant writes them as is with matching DecodeParms. Other images go
                // through Filter.RemoveAssistant and then Filter.OpenMenuItem with decodeParms,
                // with imageData emptied in between so it receives the result.
                if (!(this.colorType == 2 && usePredictor ))
                {
                    var stream = Filter.RemoveAssistant(imageData);
                    imageData.SetLength(0, false);
                    Filter.OpenMenuItem(stream, decodeParms, imageData);
                }
            }
            else
            {
                var stream = Filter.RemoveAssistant(imageData);
                imageData.SetLength(0, false);
                // bpc is whole bytes per pixel, rounded up: 8-bit RGBA gives (8*4+7)/8 = 4, and
                // 1-bit gray gives (1*1+7)/8 = 1.
                var bpc = (this.bitsPerComponent * (int)colorsNumber.Value + 7) / 8;
                Filter.RemoveCommand(stream, this.width, this.height, this.bitsPerComponent, bpc, imageData);
            }
        }

        /// <summary>
        /// Builds the PDF image stream from the fields AllocateTemplate filled; call it after
        /// AllocateTemplate with the same usePredictor.
        /// </summary>
        internal PdfCosStream RemoveAssistant(bool usePredictor)
        {
            var info = new PdfCosStream();
            info[PdfNames.Subtype] = PdfNames.Image;
            info[PdfNames.Width] = new PdfCosNumber(this.width);
            info[PdfNames.Height] = new PdfCosNumber(height);
            info[PdfNames.BitsPerComponent] = new PdfCosNumber(bitsPerComponent);
            // Rewind so the alpha and split passes below read pixel data from the first byte.
            imageData .Position = 0;

            var alpha = (PdfBlockStream)null;

            switch (colorType)
            {
                case 0:
                    info[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    break;
                case 2:
                    info[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                    break;
                case 3:
                    PdfCosStream stream = new PdfCosStream();
                    stream.InternalStream = Filter.UpdateMethod(this.palette);
                    stream[PdfNames.Filter] = PdfNames.FlateDecode;
                    var colors = new PdfCosArray();
                    colors.Add(PdfNames.Indexed);
                    colors.Add(PdfNames.DeviceRGB);
                    // The third entry is the highest palette index: a 768-byte palette has 256
                    // entries, giving 768 / 3 - 1 = 255. This case needs a PLTE chunk to have been
                    // read.
                    colors.Add(new PdfCosNumber((this.palette.Length / 3) - 1));
                    colors.Add(stream);
                    info[PdfNames.ColorSpace] = colors;

                    // With tRNS data, one 8-bit alpha byte is written per pixel by looking up its
                    // palette index; indices past the end of the tRNS data get 0xff.
                    if (this.transparency != null)
                    {
                        alpha = new PdfBlockStream();
                        var alphaData = transparency.ToArray();
                        switch (bitsPerComponent)
                        {
                            case 1:
                            case 2:
                                // Bits are unpacked high first, row by row: at 2 bits each byte
                                // holds 4 pixels with mask 3, and a row of width 10 takes
                                // (10*2+7)/8 = 3 bytes, of which the last yields only pixels 8 and
                                // 9 because of the width check.
                                int pixelsPerByte = 8 / bitsPerComponent;
                                int mask = (1 << bitsPerComponent) - 1;
                                int rowbytes = (this.width * bitsPerComponent + 7) / 8;
                                for (int index = 0; index < height; index++)
                                {
                                    for (int col = 0; col < rowbytes; col++)
                                    {
                                        int data = imageData.ReadByte();
                                        for (int p = 0; p < pixelsPerByte && col * pixelsPerByte + p < this.width; p++)
                                        {
                                            // For p = 0 the shift is 8 - bits, taking the top
                                            // bits; for the last pixel in a byte the shift is 0.
                                            int a = (data >> (8 - bitsPerComponent * (p + 1))) & mask;
                                            alpha.WriteByte(a < alphaData.Length ? alphaData[a] : (byte)0xff);
                                        }
                                    }
                                }
                                break;
                            case 4:
                                // Two 4-bit indices per byte, high nibble first; an odd width adds
                                // one byte per row whose high nibble alone is used, so width 5
                                // reads 3 bytes and writes 5 alpha bytes per row.
                                int colbytes = this.width / 2;
                                bool extra = this.width % 2 == 1;

                                for( int index =  0  ; index < height ; index++ )
                                {
                                    for( int col = 0 ; col < colbytes ; col++ )
                                    {
                                        int data = imageData .ReadByte();
                                        int a1 = ( data >> 4 ) & 0x0f;
                                        if( a1>=0 && a1<alphaData .Length )
                                        {
                                            alpha.WriteByte( alphaData[a1]);
                                        }
                                        else
                                        {
                                            alpha.WriteByte( 0xff);
                                        }
                                        int a2 = ( data ) & 0x0f;
                                        if( a2>=0 && a2<alphaData .Length )
                                        {
                                            alpha.WriteByte( alphaData[a2]);
                                        }
                                        else
                                        {
                                            alpha.WriteByte( 0xff);
                                        }
                                    }
                                    if (extra)
                                    {
                                        int data = imageData.ReadByte();
                                        int a1 = (data >> 4) & 0x0f;
                                        if (a1 >= 0 && a1 < alphaData.Length)
                                        {
                                            alpha.WriteByte(alphaData[a1]);
                                        }
                                        else
                                        {
                                            alpha.WriteByte(0xff);
                                        }

                                    }
                                }
                                break;
                            case 8:
                                // At 8 bits there is no row padding, so width * height bytes are
                                // read; a ReadByte result of -1 at the end fails the range check
                                // and gives 0xff.
                                for (int index = 0; index < this.width * this.height; index++)
                                {
                                    int data = imageData.ReadByte();
                                    if (data >= 0 && data < alphaData.Length)
                                    {
                                        alpha.WriteByte(alphaData[data]);
                                    }
                                    else
                                    {
                                        alpha.WriteByte(0xff);
                                    }
                                }
                                break;
                        }
                        // Both streams are rewound, imageData so the index data is compressed from
                        // its start below.
                        alpha.Position = 0;

                        imageData.Position = 0;

                    }


                    break;
                case 4:
                    alpha = new PdfBlockStream();
                    // SplitAlpha returns a new stream holding only the gray samples and fills
                    // alpha for the soft mask.
                    imageData = SplitAlpha(imageData, alpha);
                    info[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    break;
                case 6:
                    alpha = new PdfBlockStream();
                    imageData = SplitAlpha(imageData, alpha);
                    info[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                    break;
            }

            // Every image is marked FlateDecode: the predictor branch reuses the still-compressed
            // IDAT data, and the other branch compresses with Filter.UpdateMethod.
            info[PdfNames.Filter] = PdfNames.FlateDecode;
            // These DecodeParms match decodeParms from AllocateTemplate with 3 colors, so a reader
            // undoes the row filters still present in the kept data.
            if (colorType == 2 & usePredictor & interlace == 0)
            {
                PdfCosDictionary parameters = new PdfCosDictionary();
                parameters[PdfNames.Predictor] = new PdfCosNumber(15);
                parameters[PdfNames.Colors] = new PdfCosNumber(3);
                parameters[PdfNames.Columns] = new PdfCosNumber(this.width);
                parameters[PdfNames.BitsPerComponent] = new PdfCosNumber(bitsPerComponent);
                info[PdfNames.DecodeParms] = parameters;
                info.InternalStream = imageData;
            }
            else
            {
                info.InternalStream = Filter.UpdateMethod(imageData);
            }




            // alpha stays null for gray, RGB and palette images without tRNS; SplitAlpha empties
            // it when every pixel is opaque, and then no SMask is attached.
            if (alpha != null)
            {
                if (alpha.Length > 0)
                {
                    var smask = new PdfCosStream();
                    smask[PdfNames.Width] = new PdfCosNumber(this.width);
                    smask[PdfNames.Height] = new PdfCosNumber(height);
                    // The mask is always 8 bits per pixel, since every path above writes one alpha
                    // byte per pixel, even for 16-bit samples.
                    smask[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
                    smask[PdfNames.Filter] = PdfNames.FlateDecode;
                    smask[PdfNames.Subtype] = PdfNames.Image;
                    smask[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    smask.InternalStream = Filter.UpdateMethod(alpha);
                    info[PdfNames.SMask] = smask;
                }
            }

            return info;
        }

        /// <summary>
        /// Splits interleaved color-plus-alpha rows into a new stream of color bytes and writes one
        /// alpha byte per pixel to alphaOutput; for 8-bit RGBA at width 10 each row read is 40
        /// bytes, giving 30 color and 10 alpha bytes.
        /// </summary>
        private PdfBlockStream SplitAlpha(Stream input, Stream alphaOutput)
        {
            var output = new PdfBlockStream();

            var transparencychecked = false;

            // Color type 4 has one color plane, gray; 6 has three.
            var planes = colorType == 4 ? 1 : 3;

            var grayalpha = (planes + 1) * this.width * bitsPerComponent / 8;
            var gray = planes * this.width * bitsPerComponent / 8;

            var grayalphabuffer = new byte[grayalpha];
            var graybuffer = new byte[gray];

            byte lsbvalue;
            byte msbvalue;

            // alphavalue starts opaque and keeps the last value set, so a bit depth other than 8
            // or 16 writes 0xff for each pixel.
            byte alphavalue = 0xff;

            while (input.Read(grayalphabuffer, 0, grayalphabuffer.Length) > 0)
            {
                //copy color channels
                for (int col = 0; col < this.width; col++)
                {
                    // Each pixel's color samples are copied without its alpha: at 16-bit RGBA,
                    // pixel 1 starts at 1*4*16/8 = 8 in the source and 1*3*16/8 = 6 in the target,
                    // copying 6 bytes.
                    Array.Copy(grayalphabuffer, col * (planes + 1) * bitsPerComponent / 8, graybuffer, col * planes * bitsPerComponent / 8, planes * bitsPerComponent / 8);
                }

                //copy alpha channel
                if (alphaOutput != null)
                {
                    for (int col = 0; col < this.width ; col++)
                    {
                        if (bitsPerComponent == 8)
                        {
                            alphavalue = grayalphabuffer[col * (planes + 1) + planes];
                        }
                        if (bitsPerComponent == 16)
                        {
                            // For 16-bit samples only the first byte of the alpha sample is
                            // written, keeping one alpha byte per pixel.
                            lsbvalue = grayalphabuffer[col * (planes + 1) * 16 / 8 + planes * 16 / 8];
                            msbvalue = grayalphabuffer[col * (planes + 1) * 16 / 8 + planes * 16 / 8 + 1];
                            alphavalue = lsbvalue;
                        }
                        alphaOutput.WriteByte(alphavalue);
                        // Any pixel not fully opaque marks the image as transparent.
                        if (alphavalue != 0xff)
                        {
                            transparencychecked = true;
                        }
                    }
                }
                output.Write(graybuffer, 0, graybuffer.Length);
            }

            if (!transparencychecked)
            {
                // With every alpha byte at 0xff the alpha stream is emptied, which tells
                // RemoveAssistant to add no SMask; both callers pass a new stream here.
                alphaOutput.SetLength(0);
            }

            // Rewound so the caller's compression reads the color data from the start.
            output.Position = 0;
            return output;
        }

        /// <summary>
        /// Reads the first eight bytes and compares them with the fixed signature; they are
        /// consumed either way, so AllocateTemplate goes on at the first chunk.
        /// </summary>
        internal static bool OpenMenuItem(Stream input)
        {
            byte[] signature = new byte[8];
            int read = input.Read(signature, 0, 8);
            bool validSignature = (signature[0] == 137 &&
                                   signature[1] == 80 &&
                                   signature[2] == 78 &&
                                   signature[3] == 71 &&
                                   signature[4] == 13 &&
                                   signature[5] == 10 &&
                                   signature[6] == 26 &&
                                   signature[7] == 10);
            return validSignature;
        }
    }

   }
