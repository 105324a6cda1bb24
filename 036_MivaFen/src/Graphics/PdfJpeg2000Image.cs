/*
 * Embeds JPEG 2000 data unchanged as the image stream with /JPXDecode, so the data is never
 * decoded or re-encoded here. TiffConverter is used only to read the width, height and component
 * count, which fill /Width, /Height and /ColorSpace, while /BitsPerComponent is always 8. Both
 * constructors start from the base class's empty /Subtype /Image stream and then run Load.
 * IsJpeg2000 lets PdfImage.Load recognize the format without moving the stream position.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Drawing;
using System.Drawing.Imaging;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Win;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents the PdfJpeg2000Image
    /// </summary>
    public class PdfJpeg2000Image : PdfImage
    {
        /// <summary>
        /// Creates an instance of the PdfJpeg2000Image class from the specified jpeg2000 file.
        /// </summary>
        /// <param name="fileName">The jpeg2000 file from which to load the image.</param>
        public PdfJpeg2000Image(string fileName)
        {
            // The file is opened read-only with read sharing and closed once Load has copied it.
            using (FileStream is_jp2 = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                Load(is_jp2);
            }
        }

        /// <summary>
        /// Creates an instance of the PdfJpeg2000Image class from the specified stream.
        /// </summary>
        /// <param name="stream">The stream containing a jpeg2000 image.</param>
        public PdfJpeg2000Image(Stream stream)
        {
            Load(stream);
        }

        private void Load(Stream is_jp2)        
        {            
            // Copies everything from the stream's current position to its end in 64 KiB chunks,
            // stopping when Read returns 0.
            byte[] buffer = new byte[65536];

            CosImage.InternalStream = new PdfBlockStream();

            int readed = is_jp2.Read(buffer, 0, buffer.Length);

            while (readed > 0)
            {
                CosImage.InternalStream.Write(buffer, 0, readed);
                readed = is_jp2.Read(buffer, 0, buffer.Length);
            }

            // Rewinds so Convert reads from the start, and rewinds again afterwards so the stored
            // data is positioned at its beginning.
            CosImage.InternalStream.Position = 0;
            
            TiffConverter c = new TiffConverter();

            // If Convert throws, the exception is discarded and w, h and pcc keep whatever they
            // hold, initially 0, 0 and 3. The image is then written as 0×0 DeviceRGB.
            Int32 w = 0;
            Int32 h = 0;
            Int32 pcc = 3;

            try
            {
                c.Convert(CosImage.InternalStream, out w, out h, out pcc);
            }
            catch
            {
            }

            CosImage.InternalStream.Position = 0;

            // /Filter is set as a single name, replacing any earlier value.
            CosImage[PdfNames.Filter] = PdfNames.JPXDecode;
            CosImage[PdfNames.Width] = new PdfCosNumber(w);
            CosImage[PdfNames.Height] = new PdfCosNumber(h);
            CosImage[PdfNames.BitsPerComponent] = new PdfCosNumber(8);

            // Component counts other than 1, 3 or 4 write no /ColorSpace entry.
            switch (pcc)
            {
                case 1:
                    CosImage[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    break;

                case 4:
                    CosImage[PdfNames.ColorSpace] = PdfNames.DeviceCMYK;
                    break;

                case 3:
                    CosImage[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                    break;
            }
        }



        /// <summary>
        /// Gets or sets the width, in pixels, of the image.
        /// </summary>
        public override int Width
        {
            get
            {
                return CosImage.ValueOrDefault(PdfNames.Width, 0);
            }
            set
            {
                // Unlike the base class, this setter writes to the dictionary and rejects zero or
                // negative sizes.
                if (value <= 0)
                    throw new ArgumentOutOfRangeException("value", "Value must be grater than zero.");

                CosImage[PdfNames.Width] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the height, in pixels, of the image.
        /// </summary>
        public override int Height
        {
            get
            {
                return CosImage.ValueOrDefault(PdfNames.Height, 0);
            }
            set
            {
                if (value <= 0)
                    throw new ArgumentOutOfRangeException("value", "Value must be grater than zero.");

                CosImage[PdfNames.Height] = new PdfCosNumber(value);
            }
        }

        internal static bool IsJpeg2000(Stream stream)
        {
            bool passed = false;

            // Requires more than 8 bytes in total. It reads 8 bytes, then seeks back by 8 so the
            // next detector or constructor starts at the same place. Bytes 4 to 7 are compared
            // with the listed characters.
            if (stream.Length > 8)
            {
                byte[] buffer = new byte[8];
                Int32 readed = stream.Read(buffer, 0, 8);
                Int64 offset = stream.Seek(-8, SeekOrigin.Current);

                passed = ((buffer[4] == 'j' && buffer[5] == 'P')
                  && ((buffer[6] == '2') || (buffer[6] == ' '))
                  && buffer[7] == ' ');
            }

            return passed;
        }
    }
}
