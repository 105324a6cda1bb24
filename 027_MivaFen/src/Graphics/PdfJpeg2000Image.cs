/*
 * Wraps a JPEG 2000 byte stream as a PDF image. Both constructors hand the input to UncheckNode,
 * which copies all of it into a PdfBlockStream held by ExitActivity. It then fills the image
 * dictionary with JPXDecode, the size, 8 bits per component and a colour space. Width and Height
 * read and write those same dictionary entries, and ReplaceGroup is a static signature test that
 * peeks at the first 8 bytes and leaves the stream where it was.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Mono;

namespace MivaFen.Graphics
{
    #region Class: PdfJpeg2000Image
    /// <summary>
    /// Represents JPEG 2000 image.
    /// </summary>
    public class PdfJpeg2000Image : PdfImage
    {
        #region Constructors
        /// <summary>
        /// Creates instance of JPEG 2000 image.
        /// </summary>
        /// <param name="fileName">
        /// File name.
        /// </param>
        public PdfJpeg2000Image(String fileName)
        {
            // The file is opened read-only with read sharing and is closed as soon as UncheckNode
            // has copied it, so the image keeps no handle to the file.
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                UncheckNode(fs);
            }
        }

        /// <summary>
        /// Creates instance of JPEG 2000 image.
        /// </summary>
        /// <param name="stream">
        /// Image stream.
        /// </param>
        public PdfJpeg2000Image(Stream stream)
        {
            UncheckNode(stream);
        }

        private void UncheckNode(Stream syncObjectHandle)
        {
            // Copies in 64 KB chunks until Read returns 0, starting from the source's current
            // position; the source is neither rewound nor closed here.
            Byte[] buffer = new Byte[65536];
            ExitActivity.InternalStream = new PdfBlockStream();
            Int32 readBytesCount = syncObjectHandle.Read(buffer, 0, buffer.Length);
            while (readBytesCount > 0)
            {
                ExitActivity.InternalStream.Write(buffer, 0, readBytesCount);
                readBytesCount = syncObjectHandle.Read(buffer, 0, buffer.Length);
            }
            // Rewinds so the size probe starts at the first byte.
            ExitActivity.InternalStream.Position = 0;
            MivaFen.Mono.TeltanexProvider jpeg2000InfoProvider = new MivaFen.Mono.TeltanexProvider();
            Int32 width = 0;
            Int32 height = 0;
            // If DeployDatabase throws before assigning them, the empty catch keeps width and
            // height at 0 and three components, which selects DeviceRGB below.
            Int32 componentsPerSample = 3;
            try
            {
                jpeg2000InfoProvider.DeployDatabase(ExitActivity.InternalStream, out width, out height, out componentsPerSample);
            }
            catch
            {
            }
            // Rewinds again so the embedded data is written from the start.
            ExitActivity.InternalStream.Position = 0;
            ExitActivity[PdfNames.Filter] = PdfNames.JPXDecode;
            // These are written straight into the dictionary rather than through the Width and
            // Height setters, so a 0 from a failed probe is stored instead of raising
            // ArgumentOutOfRangeException.
            ExitActivity[PdfNames.Width] = new PdfCosNumber(width);
            ExitActivity[PdfNames.Height] = new PdfCosNumber(height);
            ExitActivity[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
            // Component counts other than 1, 3 or 4 leave the ColorSpace entry unset.
            switch (componentsPerSample)
            {                
                case 1:
                        ExitActivity[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                        break;
                case 3:
                        ExitActivity[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                        break;
                case 4:
                        ExitActivity[PdfNames.ColorSpace] = PdfNames.DeviceCMYK;
                        break;
            }
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Gets or sets horizontal dimension of the image.
        /// </summary>
        public override Int32 Width
        {
            get
            {
                return ExitActivity.ChangeConnection(ClientSettings.CloneDirectory(25537), 0);
            }
            set
            {
                // Zero and negative sizes are rejected before the dictionary is touched.
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException(ClientSettings.CloneDirectory(13075), ClientSettings.CloneDirectory(70723));
                }
                ExitActivity[PdfNames.Width] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets vertical dimension of the image in pixels.
        /// </summary>
        public override Int32 Height
        {
            get
            {
                return ExitActivity.ChangeConnection(ClientSettings.CloneDirectory(25550), 0);
            }
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException(ClientSettings.CloneDirectory(13086), ClientSettings.CloneDirectory(70810));
                }
                ExitActivity[PdfNames.Height] = new PdfCosNumber(value);
            }
        }
        #endregion

        #region Internal methods
        internal static Boolean ReplaceGroup(Stream syncObjectHandle)
        {
            Boolean result = false;
            // Streams of 8 bytes or fewer are never reported as a match, and reading Length needs
            // a seekable stream.
            if (syncObjectHandle.Length > 8)
            {
                Byte[] buffer = new Byte[8];
                syncObjectHandle.Read(buffer, 0, 8);
                // Seeks back by 8 so the caller can hand the same stream on from its original
                // position.
                Int64 position = syncObjectHandle.Seek(-8, SeekOrigin.Current);
                // Bytes 0 to 3 are ignored, while bytes 4 to 7 must match a fixed signature, with
                // either of two values accepted at byte 6.
                result = buffer[4] == 0x6A && buffer[5] == 0x50 && (buffer[6] == 0x32 || buffer[6] == 0x20) && buffer[7] == 0x20;
            }
            return result;
        }
        #endregion
    }
    #endregion
}
