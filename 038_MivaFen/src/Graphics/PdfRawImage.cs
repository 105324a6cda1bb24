using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Image whose data is taken from a stream as is. Width, height and color space are not read
	/// from the data, so they must be set by the caller.
	/// </summary>
	public class PdfRawImage : PdfImage
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="MivaFen.Graphics.PdfRawImage"/> class.
        /// </summary>
        /// <param name="cosImageStream">PdfCosStream that represents the image.</param>
        public PdfRawImage(PdfCosStream cosImageStream)
		{
			// The existing stream is used directly as the image object, and nothing is decoded.
			cosImage = cosImageStream;
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="MivaFen.Graphics.PdfRawImage"/> class.
        /// </summary>
        /// <param name="fileName">Name of the file, that represents the image.</param>
		public PdfRawImage(String fileName) : this(fileName, true)
		{
	
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="MivaFen.Graphics.PdfRawImage"/> class.
        /// </summary>
        /// <param name="fileName">Name of the file, that represents the image.</param>
        /// <param name="compress">Determines whether the image should be compressed. Using compression results in a smaller PDF file, but increases the compress/decompress time.</param>
        public PdfRawImage(String fileName, bool compress)
		{
		    using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
		    {
		        LoadImage(stream, compress);
		    }
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="MivaFen.Graphics.PdfRawImage"/> class.
        /// </summary>
        /// <param name="stream">Stream that represents the image.</param>
        public PdfRawImage(Stream stream) : this(stream, true)
		{
		
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="MivaFen.Graphics.PdfRawImage"/> class.
        /// </summary>
        /// <param name="stream">Stream that represents the image.</param>
        /// <param name="compress">Determines whether the image should be compressed. Using compression results in a smaller PDF file, but increases the compress/decompress time.</param>
        public PdfRawImage(Stream stream, bool compress)
		{
		    LoadImage(stream, compress);
		}

        private void LoadImage(Stream stream, bool compress)
        {
            PdfBlockStream blockStream;

            // With compression on, the data is Flate-encoded, and the filter entry is written so
            // that readers decode it. Without compression, the bytes are stored unchanged with no
            // filter entry.
            if (compress)
            {
                blockStream = Filter.BuildActivity(stream);
                BatchBuildTemplate[PdfNames.Filter] = PdfNames.FlateDecode;
            }
            else
            {
                blockStream = new PdfBlockStream(stream);
            }

            BatchBuildTemplate.InternalStream = blockStream;
        }	

		public override int Width
		{
			get
			{
				return BatchBuildTemplate.OrderStub(FileCollection.DetachQueue(25679), 0);
			}
			set
			{
				// Zero and negative sizes are refused, since image dimensions must be at least 1.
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

	}
}
