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
	public class PdfJpegImage : PdfImage
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfJpegImage" /> class.
		/// </summary>
		/// <param name="fileName">Name of JPEG image file.</param>
		public PdfJpegImage(string fileName)
		{
			using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				this.Initialize(stream);
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfJpegImage" /> class.
		/// </summary>
		/// <param name="stream">Stream which contains JPEG image data.</param>
		public PdfJpegImage(Stream stream)
		{
			this.Initialize(stream);
		}

		private void Initialize(Stream stream)
		{
			this.PrintCommand = new PdfCosStream();
			this.PrintCommand[PdfNames.Subtype] = PdfNames.Image;

			// A PdfBlockStream, as used for inline images, becomes the image data as it is,
			// without a copy. Any other stream is copied in 64 KiB chunks and rewound.
			PdfBlockStream pdfBlockStream = stream as PdfBlockStream;
			if (pdfBlockStream != null)
			{
				//From inline image
				this.PrintCommand.InternalStream = pdfBlockStream;
			}
			else
			{
				//From file stream
				byte[] buffer = new byte[65536];
				this.PrintCommand.InternalStream = new PdfBlockStream();

				//Read jpeg stream
				int count = stream.Read(buffer, 0, buffer.Length);
				while (count > 0)
				{
					this.PrintCommand.InternalStream.Write(buffer, 0, count);

					count = stream.Read(buffer, 0, buffer.Length);
				}

				this.PrintCommand.InternalStream.Position = 0;
			}

			this.PrintCommand[PdfNames.Filter] = PdfNames.DCTDecode;

			ViewLoader decoder = new ViewLoader(this.PrintCommand.InternalStream);

			// A header that cannot be parsed throws here, after the data has already been
			// attached.
			if (!decoder.EnableSymbol())
			{
				throw new JpegDecodeException(FunctionResolver.OpenNode(71117));
			}

			//find proper decode values
			int min = 0;
			int max = 1;
			// Each component gets a min/max pair. When DeleteBuilder is set and there are four
			// components, the range is inverted, so CMYK gives [1 0 1 0 1 0 1 0]. Otherwise RGB
			// gives [0 1 0 1 0 1].
			if (decoder.DeleteBuilder)
			{
				if (decoder.FormatForm == 4)
				{
					min = 1;
					max = 0;
				}
			}

			PdfCosArray decodeArray = new PdfCosArray();
			for (int i = 0; i < decoder.FormatForm; ++i)
			{
				decodeArray.Add(new PdfCosNumber(min));
				decodeArray.Add(new PdfCosNumber(max));
			}

			this.PrintCommand[PdfNames.Decode] = decodeArray;

			// Width and Height go through the setters, so a zero size from the decoder throws
			// ArgumentOutOfRangeException.
			this.Orientation = (PdfImageOrientation)decoder.AttachTemplate;
			this.Width = decoder.InsertBookmark;
			this.Height = decoder.ReplaceTreeNode;
			this.PrintCommand[PdfNames.BitsPerComponent] = new PdfCosNumber(8);

			// Other component counts leave ColorSpace as it was.
			switch (decoder.FormatForm)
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
		/// Two headers are accepted: SOI followed by a JFIF APP0 segment of length 16, or SOI
		/// followed by an APP1 segment carrying "Exif". Bytes 4 and 5, the APP1 length, are not
		/// compared. The 10 bytes are sought back afterwards.
		/// </summary>
		internal static bool OpenReference(Stream stream)
		{
			byte[] buffer = new byte[10];
			int count = stream.Read(buffer, 0, (int)buffer.Length);
			long position = stream.Seek(-(int)buffer.Length, SeekOrigin.Current);

			bool isJpeg = (buffer[0] == 0xff && buffer[1] == 0xd8 && buffer[2] == 0xff && buffer[3] == 0xe0 && 
                         buffer[4] == 0x00 && buffer[5] == 0x10 && buffer[6] == 0x4a && buffer[7] == 0x46 && 
                         buffer[8] == 0x49 && buffer[9] == 0x46) || 
                         (buffer[0] == 0xff && buffer[1] == 0xd8 && buffer[2] == 0xff && buffer[3] == 0xe1 && 
                         buffer[6] == 0x45 && buffer[7] == 0x78 && buffer[8] == 0x69 && buffer[9] == 0x66);

			return isJpeg;
		}
	}
}
