using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents an image created from JPEG file.
	/// </summary>
	public class PdfXLJpegImage : PdfImage
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfXLJpegImage" /> class.
		/// </summary>
		/// <param name="stream">Stream which contains JPEG image data.</param>
        public PdfXLJpegImage(Stream stream)
            : this(stream, false)
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfXLJpegImage" /> class.
        /// </summary>
        /// <param name="stream">Stream which contains JPEG image data.</param>
        /// <param name="disposeStream">The stream is disposed when image is disposed.</param>
        public PdfXLJpegImage(Stream stream, bool disposeStream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(FunctionResolver.OpenNode(71263));
            }

            this.Initialize(stream, disposeStream);
        }

		/// <summary>
		/// The data is not copied. DiskInvoker keeps the caller's stream and reads it through
		/// OnDecodeStream when the data is needed, so the stream must stay open and seekable while
		/// the image is used. disposeStream decides whether disposing the image also disposes the
		/// stream.
		/// </summary>
		private void Initialize(Stream stream, bool disposeStream)
		{
            // Header parsing advances the stream. The saved position is restored so that later
            // reads start at the image data.
            long savedPosition = stream.Position;

            DiskInvoker cosStream = new DiskInvoker(stream, disposeStream);
            cosStream.pathEnabled += new DatabaseService(this.OnDecodeStream);

			this.PrintCommand = cosStream;

			this.PrintCommand[PdfNames.Subtype] = PdfNames.Image;

            this.PrintCommand[PdfNames.Filter] = PdfNames.DCTDecode;

            ViewLoader jpegStreamDecoder = new ViewLoader(stream);

            bool canDecode = jpegStreamDecoder.EnableSymbol();
            // The stream is rewound whether parsing succeeded or not.
            stream.Position = savedPosition;

            //find proper decode values
			int min = 0;
			int max = 1;
            // This follows the same rule as PdfJpegImage. Four components with DeleteBuilder set
            // give an inverted 1..0 range per component.
            if (jpegStreamDecoder.DeleteBuilder)
			{
                if (jpegStreamDecoder.FormatForm == 4)
				{
					min = 1;
					max = 0;
				}
			}

			PdfCosArray decodeArray = new PdfCosArray();
            for (int i = 0; i < jpegStreamDecoder.FormatForm; ++i)
			{
				decodeArray.Add(new PdfCosNumber(min));
				decodeArray.Add(new PdfCosNumber(max));
			}

			this.PrintCommand[PdfNames.Decode] = decodeArray;

            this.Orientation = (PdfImageOrientation)jpegStreamDecoder.AttachTemplate;
            // The setters reject zero, so a zero size from the decoder throws here.
            this.Width = jpegStreamDecoder.InsertBookmark;
            this.Height = jpegStreamDecoder.ReplaceTreeNode;
			this.PrintCommand[PdfNames.BitsPerComponent] = new PdfCosNumber(8);

            switch (jpegStreamDecoder.FormatForm)
			{
				case 1:
					this.ColorSpace = PdfGrayColorSpace.Instance;
					break;

				case 3:
					this.ColorSpace = PdfRgbColorSpace.Instance;
					break;

				case 4:
					this.ColorSpace = PdfCmykColorSpace.Instance;
					break;

				default:
					break;
			}
		}

		/// <summary>
		/// Gets or sets image width.
		/// </summary>
		/// <exception cref="System.ArgumentOutOfRangeException">
		/// Width can not be negative or 0.
		/// </exception>
		public override int Width
		{
			get
			{
				return this.PrintCommand.PublishPartition(FunctionResolver.OpenNode(25026), 0);
			}

			set
			{
				if (value <= 0)
				{
					throw new System.ArgumentOutOfRangeException(FunctionResolver.OpenNode(13075), FunctionResolver.OpenNode(70854));
				}

				this.PrintCommand[PdfNames.Width] = new PdfCosNumber(value);
			}
		}


		/// <summary>
		/// Gets or sets image height.
		/// </summary>
		/// <exception cref="System.ArgumentOutOfRangeException">
		/// Height can not be negative or 0.
		/// </exception>
		public override int Height
		{
			get
			{
				return this.PrintCommand.PublishPartition(FunctionResolver.OpenNode(25039), 0);
			}

			set
			{
				if (value <= 0)
				{
					throw new System.ArgumentOutOfRangeException(FunctionResolver.OpenNode(13086), FunctionResolver.OpenNode(70941));
				}

				this.PrintCommand[PdfNames.Height] = new PdfCosNumber(value);
			}
		}

        /// <summary>
        /// This is raised by DiskInvoker when the data is needed. It decodes from the saved stream
        /// position, which is passed on as an int.
        /// </summary>
        private void OnDecodeStream(Stream stream, CommandConverter args, long position)
        {
            args.SplitTextFile.DisposeIcon(stream, args.RemoveStream, (int)position, 0);
        }

        /// <summary>
        /// This method is not supported. 
        /// </summary>
        public override void ApplyFilter(PdfFilterType pdfFilter)
        {
            // This image always keeps its DCTDecode data, so any other filter request throws.
            throw new NotSupportedException(FunctionResolver.OpenNode(71154));
        }
	}
}
