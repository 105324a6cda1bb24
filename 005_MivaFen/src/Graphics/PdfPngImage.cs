using System;
using System.IO;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents Png image, which can be used by PdfGraphics class DrawImage methods.
    /// </summary>
    public class PdfPngImage : PdfImage
    {
        /// <summary>
        /// Creates instance of PdfPngImage class.
        /// </summary>
        /// <param name="fileName"></param>
        public PdfPngImage(string fileName)
            : this(fileName, false)
        {

        }

        /// <summary>
        /// Creates instance of PdfPngImage class.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="fastRgbConversion"></param>
        public PdfPngImage(string fileName, bool fastRgbConversion)
        {
            // The file is opened read-only and closed as soon as decoding ends, because the
            // decoded data is held in the image dictionary from then on.
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                Initialize(stream, fastRgbConversion);
            }
        }

        /// <summary>
        /// Creates instance of PdfPngImage class.
        /// </summary>
        /// <param name="stream"></param>
        public PdfPngImage(Stream stream)
            : this(stream, false)
        {
        }

        /// <summary>
        /// Creates instance of PdfPngImage class.
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="fastRgbConversion"></param>
        public PdfPngImage(Stream stream, bool fastRgbConversion)
        {
            Initialize(stream, fastRgbConversion);
        }

        private void Initialize(Stream stream, bool fastRgbConversion)
        {
            // The decode must run before the dictionary is built; the same fastRgbConversion flag
            // is passed to both steps so their output stays consistent.
            ViewManager decoder = new ViewManager();
            decoder.SplitBookmark(stream, fastRgbConversion);
            ConnectDeployment = decoder.ReplaceFile(fastRgbConversion);
            // The color space depends on the dictionary built just above, so these two steps must
            // keep this order.
            colorSpace = PdfColorSpace.CreateFromCosColorSpace(ConnectDeployment[PdfNames.ColorSpace]);
        }

        /// <summary>
        /// Gets image width.
        /// </summary>
        public override int Width
        {
            // Returns 0 when the dictionary has no width entry.
            get { return this.ConnectDeployment.ListActivator(SelectionResolver.NavigateProcess(25679), 0); }
            set
            {
                // Zero and negative sizes are rejected so the image dictionary never holds an
                // empty dimension.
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

        /// <summary>
        /// Format probe: the stream position is saved and restored, so a caller can try the next
        /// format check on the same stream.
        /// </summary>
        internal static bool ChangeResource(Stream stream)
        {
            long pos = stream.Position;
            bool check = ViewManager.UpdateOptions(stream);
            stream.Position = pos;
            return check;
        }
    }
}
