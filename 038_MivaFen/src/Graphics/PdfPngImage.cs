using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Image built from PNG data. The decoder output becomes the PDF image dictionary.
    /// </summary>
    public class PdfPngImage : PdfImage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MivaFen.Graphics.PdfPngImage"/> class. 
        /// </summary>
        /// <param name="fileName">Name of the PNG file, that represent the image.</param>
        public PdfPngImage(String fileName) : this(fileName, false)
        {
            
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="MivaFen.Graphics.PdfPngImage"/> class. 
        /// </summary>
        /// <param name="fileName">Name of the PNG file, that represent the image.</param>
        /// <param name="fastRgbConversion">Determines whether the image should be converted to RGB using faster method.</param>
        public PdfPngImage(String fileName, bool fastRgbConversion)
        {
            // The file is opened read-only with shared read access and closed as soon as decoding
            // finishes, so the image does not keep the file open.
            using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                LoadImage(stream, fastRgbConversion);
            }
        }
		
        /// <summary>
        /// Initializes a new instance of the <see cref="MivaFen.Graphics.PdfPngImage"/> class. 
        /// </summary>
        /// <param name="stream">Stream that represents the PNG image.</param>
        public PdfPngImage(Stream stream) : this(stream, false)
        {
			
        }
		
        /// <summary>
        /// Initializes a new instance of the <see cref="MivaFen.Graphics.PdfPngImage"/> class. 
        /// </summary>
        /// <param name="stream">Stream that represents the PNG image.</param>
        /// <param name="fastRgbConversion">Determines whether the image should be converted to RGB using faster method.</param>
        public PdfPngImage(Stream stream, bool fastRgbConversion)
        {
            LoadImage(stream, fastRgbConversion);
        }		

        private void LoadImage(Stream stream, bool fastRgbConversion)
        {
            var pngDecoder = new ViewToken();
            // The fast RGB flag goes to both the decode step and the dictionary build, so both use
            // the same conversion.
            pngDecoder.ConnectActivity(stream, fastRgbConversion);
            BatchBuildTemplate = pngDecoder.ProcessLine(fastRgbConversion);
            string tempGuid = Guid.NewGuid().ToString(FileCollection.DetachQueue(71931)).ToUpper();
            // The color space must be read after the dictionary is assigned, because it comes from
            // that dictionary's color space entry.
            colorSpace = PdfColorSpace.CreateFromCosColorSpace(BatchBuildTemplate[PdfNames.ColorSpace]);
        }	
		
        public override int Width
        {
            get
            {
                // When the width entry is missing, this returns 0 instead of throwing.
                return BatchBuildTemplate.OrderStub(FileCollection.DetachQueue(25679), 0);
            }
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException(FileCollection.DetachQueue(13075), FileCollection.DetachQueue(71224));
                }

                BatchBuildTemplate[PdfNames.Width] = new PdfCosNumber((double)value);
            }
        }

        public override int Height
        {
            get
            {
                return BatchBuildTemplate.OrderStub(FileCollection.DetachQueue(25692), 0);
            }
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException(FileCollection.DetachQueue(13086), FileCollection.DetachQueue(71311));
                }

                BatchBuildTemplate[PdfNames.Height] = new PdfCosNumber((double)value);
            }
        }

        /// <summary>
        /// Checks whether the stream holds PNG data without consuming it. The stream must be
        /// seekable, because its position is restored afterwards.
        /// </summary>
        internal static bool AllocateReference(Stream stream)
        {
            long initialPosition = stream.Position;			

            bool isPng = ViewToken.DisconnectCommand(stream);

            // Restoring the position lets a caller test several formats in a row on the same
            // stream.
            stream.Position = initialPosition;

            return isPng;
        }
    }
}
