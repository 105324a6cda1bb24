/*
 * Embeds JPEG data unchanged under the DCTDecode filter. Initialize stores the bytes in the image
 * stream and parses the header with TextFileOptions. It fills Decode, Orientation, Width, Height,
 * BitsPerComponent and ColorSpace from what the parser reports, and throws JpegDecodeException
 * when parsing fails. IsJpegImage is the signature probe that PdfImage.Load calls before
 * construction.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Uwp;

namespace MivaFen.Graphics
{
    public class PdfJpegImage : PdfImage
    {
        #region INTERNAL MEMBERS
        public PdfJpegImage(string fileName)
        {
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                Initialize(stream);
            }
        }

        public PdfJpegImage(Stream stream)
        {
            Initialize(stream);
        }

        private void Initialize(Stream stream)
        {
            ImageStream = new PdfCosStream();
            ImageStream[PdfNames.Subtype] = PdfNames.Image;

            // A PdfBlockStream input becomes the image data itself, without copying or rewinding,
            // so later changes to it show in the image. Any other stream is copied in 64 KiB
            // chunks and the copy is rewound.
            PdfBlockStream pdfBlockStream = stream as PdfBlockStream;
            if (pdfBlockStream != null)
            {
                ImageStream.InternalStream = pdfBlockStream;
            }
            else
            {
                byte[] buffer = new byte[64 * 1024];
                ImageStream.InternalStream = new PdfBlockStream();

                int bytesReadCount = stream.Read(buffer, 0, buffer.Length);

                while (bytesReadCount > 0)
                {
                    ImageStream.InternalStream.Write(buffer, 0, bytesReadCount);

                    bytesReadCount = stream.Read(buffer, 0, buffer.Length);
                }

                ImageStream.InternalStream.Position = 0;
            }


            ImageStream[PdfNames.Filter] = PdfNames.DCTDecode;

            // The parser reads the header from the stored data, not from the caller's stream.
            TextFileOptions jpegReader = new TextFileOptions(ImageStream.InternalStream);

            bool success = jpegReader.ProcessDirectory();

            if (success == false)
            {
                throw new JpegDecodeException("Invalid JPEG image");
            }

            int min = 0;
            int max = 1;

            // Decode gets one pair per component, normally 0 1, and each pair is inverted only
            // when UncheckOptions is set on a 4-component image. For example, 3 components give [0
            // 1 0 1 0 1], while 4 with UncheckOptions give [1 0 1 0 1 0 1 0].
            if (jpegReader.UncheckOptions)
            {
                if (jpegReader.BuildStore == 4)
                {
                    min = 1;
                    max = 0;
                }
            }

            PdfCosArray decode = new PdfCosArray();

            for (int i = 0; i < jpegReader.BuildStore; i++)
            {
                decode.Add(new PdfCosNumber(min));
                decode.Add(new PdfCosNumber(max));
            }

            ImageStream[PdfNames.Decode] = decode;
            Orientation = (PdfImageOrientation)jpegReader.NavigateNode;
            // These go through the overridden setters, so a size of zero or less reported by the
            // parser throws ArgumentOutOfRangeException.
            Width = jpegReader.ResolveTemplate;
            Height = jpegReader.QuoteMenuItem;

            ImageStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);

            // Setting the ColorSpace property fills both the field and the entry, and component
            // counts other than 1, 3 and 4 leave both unset.
            switch (jpegReader.BuildStore)
            {
                case (1):
                    {
                        ColorSpace = PdfGrayColorSpace.Instance;
                        break;
                    }
                case (3):
                    {
                        ColorSpace = PdfRgbColorSpace.Instance;
                        break;
                    }
                case (4):
                    {
                        ColorSpace = PdfCmykColorSpace.Instance;
                        break;
                    }
            }
        }

        #endregion


        #region PUBLIC MEMBERS (Properties)


        public override int Width
        {
            get => ImageStream.HideIcon("/Width", 0);

            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException("Width", "Width cannot be less than or equal to zero.");
                }
                ImageStream[PdfNames.Width] = new PdfCosNumber(value);
            }
        }

        public override int Height
        {
            get => ImageStream.HideIcon("/Height", 0);

            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException("Height", "Height cannot be less than or equal to zero.");
                }
                ImageStream[PdfNames.Height] = new PdfCosNumber(value);
            }
        }

        #endregion


        #region PUBLIC MEMBERS


        internal static bool IsJpegImage(Stream stream)
        {
            byte[] mem = new byte[10];

            stream.Read(mem, 0, mem.Length);

            // Seeks back over the bytes read so the next probe in Load starts at the same place.
            long seekPos = stream.Seek(-mem.Length, SeekOrigin.Current);

            // Only JFIF files whose first segment has a length of 16 and Exif files are
            // recognised, and the two Exif length bytes are not checked. A JPEG starting with any
            // other segment falls through to the later probes in Load.
            return (mem[0] == 0xFF && mem[1] == 0xD8 && mem[2] == 0xFF && mem[3] == 0xE0 /* JFIF Marker */
                && mem[4] == 0x00 && mem[5] == 0x10   /* JFIF marker+2 bytes length */
                && mem[6] == 0x4A && mem[7] == 0x46 && mem[8] == 0x49 && mem[9] == 0x46 /* JFIF */)
                   || (mem[0] == 0xFF && mem[1] == 0xD8 && mem[2] == 0xFF && mem[3] == 0xE1 /* Exif Marker */
                && mem[6] == 0x45 && mem[7] == 0x78 && mem[8] == 0x69 && mem[9] == 0x66); /* Exif */
        }
        #endregion
    }
}
