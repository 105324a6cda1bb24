using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Filters;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents raw image, which can be used by PdfGraphics class DrawImage methods.
    /// </summary>
    public class PdfRawImage : PdfImage
    {

        /// <summary>
        /// Creates instance of PdfRawImage class.
        /// </summary>
        /// <param name="cosImageStream"></param>
        public PdfRawImage(PdfCosStream cosImageStream)
        {
            // The given stream is used as the image as is; its dictionary entries are not checked
            // here.
            cosImage = cosImageStream;
        }

        /// <summary>
        /// Creates instance of PdfRawImage class.
        /// </summary>
        /// <param name="fileName"></param>
        public PdfRawImage(string fileName)
            : this(fileName, true)
        {
        }

        /// <summary>
        /// Creates instance of PdfRawImage class.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="compress"></param>
        public PdfRawImage(string fileName, bool compress)
        {
            // The file is closed once Initialize returns, so the data must already be copied into
            // the block stream by then.
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                Initialize(stream, compress);
            }
        }

        /// <summary>
        /// Creates instance of PdfRawImage class.
        /// </summary>
        /// <param name="stream"></param>
        public PdfRawImage(Stream stream)
            : this(stream, true)
        {
        }

        /// <summary>
        /// Creates instance of PdfRawImage class.
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="compress"></param>
        public PdfRawImage(Stream stream, bool compress)
        {
            Initialize(stream, compress);
        }

        private void Initialize(Stream istream, bool compress)
        {
            PdfBlockStream blockStream = null;

            // When compress is true the data is Flate-compressed and the Filter entry is set to
            // match, so readers can decode it; the uncompressed path adds no Filter entry.
            if (compress)
            {
                blockStream = Filter.BatchBuildTreeNode(istream);
                ConnectDeployment[PdfNames.Filter] = PdfNames.FlateDecode;
            }
            else
            {
                blockStream = new PdfBlockStream(istream);
            }

            // Only the pixel data is stored here; Width, Height and the color entries must be set
            // by the caller through the properties.
            ConnectDeployment.InternalStream = blockStream;
        }

        /// <summary>
        /// Gets image width.
        /// </summary>
        public override int Width
        {
            get { return this.ConnectDeployment.ListActivator(SelectionResolver.NavigateProcess(25679), 0); }
            set
            {
                // Sizes must be positive; the raw data itself carries no dimensions, so only the
                // caller can supply them.
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(13075), SelectionResolver.NavigateProcess(71224));
                }

                ConnectDeployment[PdfNames.Width] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets image height.
        /// </summary>
        public override int Height
        {
            get { return this.ConnectDeployment.ListActivator(SelectionResolver.NavigateProcess(25692), 0); }
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(13086), SelectionResolver.NavigateProcess(71311));
                }

                ConnectDeployment[PdfNames.Height] = new PdfCosNumber(value);
            }
        }
    }
}
