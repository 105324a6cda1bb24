/*
 * Builds a PDF image from baseline JPEG data, embedding the bytes unchanged under DCTDecode. Both
 * constructors funnel into UncheckNode, which stores the data in a PdfBlockStream and has
 * AssistantFactory parse the markers from that same stream. It then derives the Decode array,
 * orientation, size and colour space from what the parser reports. ResolveActivity is a static
 * sniff of the first 10 bytes that restores the stream position, so it can run before a
 * constructor.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Mono;

namespace MivaFen.Graphics
{
    #region Class: PdfJpegImage
    /// <summary>
    /// Represents jpeg image.
    /// </summary>
    public class PdfJpegImage : PdfImage
    {
        #region Constructors
        /// <summary>
        /// Creates an instance of a baseline jpeg image.
        /// </summary>
        /// <param name="fileName">
        /// File name.
        /// </param>
        public PdfJpegImage(String fileName)
        {
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                UncheckNode(fs);
            }
        }

        /// <summary>
        /// Creates an instance of a baseline jpeg image.
        /// </summary>
        /// <param name="stream">
        /// Image stream.
        /// </param>
        public PdfJpegImage(Stream stream)
        {
            UncheckNode(stream);
        }

        private void UncheckNode(Stream syncObjectHandle)
        {
            // A fresh PdfCosStream replaces whatever ExitActivity held, so the dictionary holds
            // only the entries set below.
            ExitActivity = new PdfCosStream();
            ExitActivity[PdfNames.Subtype] = PdfNames.Image;

            PdfBlockStream pdfInternalStream = syncObjectHandle as PdfBlockStream;

            // A PdfBlockStream argument is adopted as is, without copying or rewinding, so the
            // image shares it with the caller.
            if (pdfInternalStream != null)
            {
                ExitActivity.InternalStream = pdfInternalStream;
            }
            else
            {
                Byte[] buffer = new Byte[65536];
                ExitActivity.InternalStream = new PdfBlockStream();
                Int32 readBytesCount = syncObjectHandle.Read(buffer, 0, buffer.Length);
                while (readBytesCount > 0)
                {
                    ExitActivity.InternalStream.Write(buffer, 0, readBytesCount);
                    readBytesCount = syncObjectHandle.Read(buffer, 0, buffer.Length);
                }
                // Any other stream is copied in 64 KB chunks from its current position and then
                // rewound, so the marker parser starts at the first byte.
                ExitActivity.InternalStream.Position = 0;
            }

            ExitActivity[PdfNames.Filter] = PdfNames.DCTDecode;

            MivaFen.Mono.AssistantFactory jpegMarkerProvider = new MivaFen.Mono.AssistantFactory(ExitActivity.InternalStream);
            // A false result from ViewDomain aborts construction with JpegDecodeException before
            // any size or colour entry is written.
            if (!jpegMarkerProvider.ViewDomain())
            {
                throw new JpegDecodeException(ClientSettings.CloneDirectory(70986));
            }
            Int32 transOne = 0;
            Int32 transTwo = 1;
            // Inverted ranges are used only when InsertEmulator is set and there are four
            // components; otherwise every component keeps the range 0 to 1.
            if (jpegMarkerProvider.InsertEmulator && jpegMarkerProvider.HideQueue == 4)
            {
                transOne = 1;
                transTwo = 0;
            }
            // The array holds one pair per component: three components give [0 1 0 1 0 1], four
            // with the flag give [1 0 1 0 1 0 1 0], and zero components leave it empty.
            PdfCosArray decode = new PdfCosArray();
            for (Int32 i = 0; i < jpegMarkerProvider.HideQueue; ++i)
            {
                decode.Add(new PdfCosNumber(transOne));
                decode.Add(new PdfCosNumber(transTwo));
            }
            ExitActivity[PdfNames.Decode] = decode;
            Orientation = (PdfImageOrientation)jpegMarkerProvider.ClearControl;
            // These go through the Width and Height setters, so a size of 0 from the parser throws
            // ArgumentOutOfRangeException.
            Width = jpegMarkerProvider.SplitSymbol;
            Height = jpegMarkerProvider.DisconnectToolbar;
            ExitActivity[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
            // Any count other than 1, 3 or 4 sets no colour space.
            switch (jpegMarkerProvider.HideQueue)
            {
                case 1:
                    ColorSpace = PdfGrayColorSpace.Instance;
                    break;
                case 3:
                    ColorSpace = PdfRgbColorSpace.Instance;
                    break;
                case 4:
                    ColorSpace = PdfCmykColorSpace.Instance;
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
        internal static Boolean ResolveActivity(Stream syncObjectHandle)
        {
            Byte[] buffer = new Byte[10];
            // Reads ten bytes at the current position and seeks back by the same amount, so the
            // check leaves the stream where it found it; the stream must be seekable.
            syncObjectHandle.Read(buffer, 0, buffer.Length);
            syncObjectHandle.Seek(-buffer.Length, SeekOrigin.Current);

            //check for JFIF and EXIF markers and assume jpeg
            return (buffer[0] == 0xFF && buffer[1] == 0xD8 && buffer[2] == 0xFF && buffer[3] == 0xE0 && buffer[4] == 0x00 && buffer[5] == 0x10
                && buffer[6] == 0x4A && buffer[7] == 0x46 && buffer[8] == 0x49 && buffer[9] == 0x46) || //JFIF
                (buffer[0] == 0xFF && buffer[1] == 0xD8 && buffer[2] == 0xFF && buffer[3] == 0xE1 && buffer[6] == 0x45 && buffer[7] == 0x78
                && buffer[8] == 0x69 && buffer[9] == 0x66);//EXIF
        }
        #endregion
    }
    #endregion
}
