using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents an raw image that can be added as image resource to the PDF file.
    /// </summary>
    public class PdfRawImage : PdfImage
    {
        /// <summary>
        /// Initializes a new instance of the PdfRawImage class.
        /// </summary>
        /// <param name="cosImageStream">Specify the CosImageStream to be used in constracting the PdfRawImage</param>
        public PdfRawImage(PdfCosStream cosImageStream)
        {
            // This constructor runs no LoadImage, so the given stream is used as it is and no
            // Filter entry is set.
            cosImage = cosImageStream;
        }

        /// <summary>
        /// Initializes a new instance of the PdfRawImage class.
        /// </summary>
        /// <param name="fileName">Specify file containing the image data in raw (uncompressed) format.</param>
        public PdfRawImage(string fileName)
            : this(fileName, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfRawImage class.
        /// </summary>
        /// <param name="fileName">Specify file containing the image data in raw (uncompressed) format.</param>
        /// <param name="compress">Compress data during embedding.</param>
        public PdfRawImage(string fileName, bool compress)
        {
            // FileShare.Read lets other readers open the file at the same time but refuses writers
            // while it is open.
            FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            try
            {
                LoadImage(fileStream, compress);
            }
            finally
            {
                // The file is closed as soon as LoadImage returns or throws.
                if (fileStream != null) ((IDisposable)fileStream).Dispose();
            }
        }

        /// <summary>
        /// Initializes a new instance of the PdfRawImage class.
        /// </summary>
        /// <param name="stream">Stream containing the image data in raw (uncompressed) format.</param>
        public PdfRawImage(Stream stream)
            : this(stream, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfRawImage class.
        /// </summary>
        /// <param name="stream">Stream containing the image data in raw (uncompressed) format.</param>
        /// <param name="compress">Compress data during embedding.</param>
        public PdfRawImage(Stream stream, bool compress)
        {
            // Nothing here disposes the stream; the caller still owns it.
            LoadImage(stream, compress);
        }

        private void LoadImage(Stream stream, bool compress)
        {
            PdfBlockStream blockStream = null;
            if (compress == true)
            {
                blockStream = Filter.RemoveStream(stream);
                // Filter is set only on the compressed path. The uncompressed path leaves any
                // existing Filter entry as it is.
                PrintCommand[PdfNames.Filter] = PdfNames.FlateDecode;
            }
            else
            {
                blockStream = new PdfBlockStream(stream);
            }
            // On either path the new block stream replaces InternalStream.
            PrintCommand.InternalStream = blockStream;
        }

        /// <summary>
        /// Gets or sets the width of the image in pixels.
        /// </summary>
        public override int Width
        {
            get { return PrintCommand.PublishPartition(PdfNames.Width, 0); }
            set
            {
                // Zero and negative widths throw, the same as in PdfXLTiffImage.
                if (value <= 0)
                    throw new ArgumentOutOfRangeException("value", "value must be greater than zero.");
                else
                    PrintCommand[PdfNames.Width] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the height of the image in pixels.
        /// </summary>
        public override int Height
        {
            get { return PrintCommand.PublishPartition(PdfNames.Height, 0); }
            set
            {
                if (value <= 0)
                    throw new ArgumentOutOfRangeException("value", "value must be greater than zero.");
                else
                    PrintCommand[PdfNames.Height] = new PdfCosNumber(value);
            }
        }
    }
}
