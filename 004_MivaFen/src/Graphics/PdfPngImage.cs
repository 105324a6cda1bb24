using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents <see href="http://en.wikipedia.org/wiki/Portable_Network_Graphics">Portable Network Graphics</see> image.
    /// </summary>
    public class PdfPngImage : PdfImage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPngImage"/> class.
        /// </summary>
        /// <param name="fileName">Name of the file used for image construction.</param>
        public PdfPngImage(string fileName)
            : this(fileName, false)
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPngImage"/> class.
        /// </summary>
        /// <param name="fileName">Name of the file used for image construction.</param>
        /// <param name="fastRgbConversion">
        /// If set to <c>true</c> then RGB data will be used as is without any color space correction and image will be more or less correct
        /// only if RGB profile of the image matches RGB profile of the device.
        /// If set to <c>false</c> then color correct image will be constructed.
        /// </param>
        public PdfPngImage(string fileName, bool fastRgbConversion)
        {
            // The file is closed once Load returns, so all image data must be read during
            // construction. FileShare.Read lets other readers open the file meanwhile.
            using (var r = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                Load(r, fastRgbConversion);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPngImage"/> class.
        /// </summary>
        /// <param name="stream">Stream used for image construction.</param>
        public PdfPngImage(Stream stream)
            : this(stream, false)
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPngImage"/> class.
        /// </summary>
        /// <param name="stream">Stream used for image construction.</param>
        /// <param name="fastRgbConversion">
        /// If set to <c>true</c> then RGB data will be used as is without any color space correction and image will be more or less correct
        /// only if RGB profile of the image matches RGB profile of the device.
        /// If set to <c>false</c> then color correct image will be constructed.
        /// </param>
        public PdfPngImage(Stream stream, bool fastRgbConversion)
        {
            Load(stream, fastRgbConversion);
        }

        private void Load(Stream stream, bool fastRgbConversion)
        {
        	var decoder = new NetworkStream();
            // The decoder has to consume the stream before NavigateRegistry can build the image
            // object.
            decoder.RebuildToolbar(stream, fastRgbConversion);

            PrintCommand = decoder.NavigateRegistry(fastRgbConversion);

            // The color space comes from the object just assigned, so PrintCommand must be set
            // first.
            colorSpace = PdfColorSpace.CreateFromCosColorSpace(PrintCommand[PdfNames.ColorSpace]);
        }

        /// <summary>
        /// Gets or sets the width of the image specified in number of samples.
        /// </summary>
        public override int Width
        {
            get { return PrintCommand.PublishPartition(FunctionResolver.OpenNode(25026), 0); }
            set
            {
                // Zero is rejected as well as negative values.
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException(FunctionResolver.OpenNode(13075), FunctionResolver.OpenNode(70854));
                }

                // Writes straight into the image object and leaves the decoded data untouched.
                PrintCommand[PdfNames.Width] = new Core.Cos.PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the height of the image specified in number of samples.
        /// </summary>
        public override int Height
        {
            get { return PrintCommand.PublishPartition(FunctionResolver.OpenNode(25039), 0); }
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException(FunctionResolver.OpenNode(13086), FunctionResolver.OpenNode(70941));
                }

                PrintCommand[PdfNames.Height] = new Core.Cos.PdfCosNumber(value);
            }
        }

        internal static bool AttachAspect(Stream stream)
        {
            // The position is restored after the probe, so the same stream can then be handed to a
            // loader. This needs a seekable stream, since setting Position on a non-seekable one
            // throws NotSupportedException.
            var p = stream.Position;
            var r = NetworkStream.SplitTextFile(stream);
            stream.Position = p;

            return r;
        }
    }
}
