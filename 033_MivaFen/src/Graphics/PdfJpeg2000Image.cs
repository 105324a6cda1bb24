/*
 * Embeds JPEG 2000 data as is under the JPXDecode filter. Initialize copies the whole input into a
 * new PdfBlockStream in 64 KiB chunks and rewinds it. It then asks DeploymentCollection.ToggleView
 * for the width, height and component count, which fill the Width, Height, BitsPerComponent and
 * ColorSpace entries. IsJpeg2000Image is the signature probe used by PdfImage.Load.
 */
using System;
using System.IO;
using MivaFen.Uwp;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
    public class PdfJpeg2000Image : PdfImage
    {
        #region INTERNAL MEMBERS

        public PdfJpeg2000Image(string fileName)
        {
            // The file is closed once Initialize returns, and by then its bytes have been copied
            // into the image stream.
            using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                Initialize(fileStream);
            }
        }


        public PdfJpeg2000Image(Stream stream)
        {
            Initialize(stream);
        }


        private void Initialize(Stream stream)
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

            DeploymentCollection jpeg2000DecoderHelper = new DeploymentCollection();

            int width = 0;
            int height = 0;
            int numberOfComponents = 3;

            // Any exception from the header reader is swallowed, and the variables keep whatever
            // values they hold, starting from width 0, height 0 and 3 components. A failed read
            // can therefore produce a 0 by 0 RGB image.
            try
            {
                jpeg2000DecoderHelper.ToggleView(ImageStream.InternalStream, out width, out height, out numberOfComponents);
            }
            catch
            {

            }

            // The reader may have moved the data stream, so it is rewound again before being
            // stored.
            ImageStream.InternalStream.Position = 0;
            ImageStream[PdfNames.Filter] = PdfNames.JPXDecode;

            // These entries are written directly, bypassing the Width and Height setters, so a
            // zero size is stored without an exception.
            ImageStream[PdfNames.Width] = new PdfCosNumber(width);
            ImageStream[PdfNames.Height] = new PdfCosNumber(height);
            ImageStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);

            // Component counts other than 1, 3 or 4 leave the ColorSpace entry unset. The
            // colorSpace field is never filled here, so the ColorSpace property returns null.
            switch (numberOfComponents)
            {
                case (1):
                    {
                        ImageStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                        break;
                    }
                case (3):
                    {
                        ImageStream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                        break;
                    }
                case (4):
                    {
                        ImageStream[PdfNames.ColorSpace] = PdfNames.DeviceCMYK;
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


        #region PUBLIC MEMBERS (Methods)
        internal static bool IsJpeg2000Image(Stream stream)
        {
            bool result = false;
            // A stream of 8 bytes or fewer is never taken for JPEG 2000. Otherwise bytes 4 to 7
            // must read jP2 followed by a space, or jP followed by two spaces, and the stream is
            // then seeked back over the 8 bytes.
            if (stream.Length > 8)
            {
                byte[] header = new byte[8];

                int bytesRead = stream.Read(header, 0, 8);
                long seekPos = stream.Seek(-8, SeekOrigin.Current);

                result = header[4] == 'j' && header[5] == 'P'
                    && (header[6] == '2' || header[6] == ' ')
                    && header[7] == ' ';
            }

            return result;
        }

        #endregion
    }
}
