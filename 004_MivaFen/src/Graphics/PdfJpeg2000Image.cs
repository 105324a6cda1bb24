using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents an image created from JPEG 2000 file.
	/// </summary>
	public class PdfJpeg2000Image : PdfImage
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfJpeg2000Image" /> class.
		/// </summary>
		/// <param name="fileName">Name of JPEG 2000 image file.</param>
		public PdfJpeg2000Image(string fileName)
		{
			using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				this.Initialize(stream);
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfJpeg2000Image" /> class.
		/// </summary>
		/// <param name="stream">Stream which contains JPEG 2000 image data.</param>
		public PdfJpeg2000Image(Stream stream)
		{
			this.Initialize(stream);
		}

		/// <summary>
		/// The whole input is copied in 64 KiB chunks into the image's own block stream. Nothing
		/// reads the source after construction, which lets the file constructor close it.
		/// </summary>
		private void Initialize(Stream stream)
		{
			byte[] buffer = new byte[65536];
			this.PrintCommand.InternalStream = new PdfBlockStream();

			//Read JPEG 2000 stream
			int count = stream.Read(buffer, 0, buffer.Length);
			while (count > 0)
			{
				this.PrintCommand.InternalStream.Write(buffer, 0, count);

				count = stream.Read(buffer, 0, buffer.Length);
			}

			this.PrintCommand.InternalStream.Position = 0;

			GroupCollection reader = new GroupCollection();

			int width = 0;
			int height = 0;
			// These are the defaults if header parsing fails: 0 x 0 with three components.
			int componentCount = 3;

			// Parse errors are swallowed, and the image is still built from the defaults above.
			try
			{
				reader.OrderMenuItem(this.PrintCommand.InternalStream, out width, out height, out componentCount);
			}
			catch
			{
			}

			// Header parsing moved the position, so the stream is rewound for later reads of the
			// data.
			this.PrintCommand.InternalStream.Position = 0;

			this.PrintCommand[PdfNames.Filter] = PdfNames.JPXDecode;
			// The size is written to the dictionary directly rather than through the Width and
			// Height setters, so a default of 0 is accepted here although the setters reject it.
			this.PrintCommand[PdfNames.Width] = new PdfCosNumber(width);
			this.PrintCommand[PdfNames.Height] = new PdfCosNumber(height);
			this.PrintCommand[PdfNames.BitsPerComponent] = new PdfCosNumber(8);

			// Component counts other than 1, 3 or 4 leave ColorSpace unset.
			switch (componentCount)
			{
				case 1:
					this.PrintCommand[PdfNames.ColorSpace] = PdfNames.DeviceGray;
					break;

				case 3:
					this.PrintCommand[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
					break;

				case 4:
					this.PrintCommand[PdfNames.ColorSpace] = PdfNames.DeviceCMYK;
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
					throw new System.ArgumentOutOfRangeException(FunctionResolver.OpenNode(13075), FunctionResolver.OpenNode(70854));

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
					throw new System.ArgumentOutOfRangeException(FunctionResolver.OpenNode(13086), FunctionResolver.OpenNode(70941));

				this.PrintCommand[PdfNames.Height] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Recognises the JP2 signature box type at bytes 4 to 7, either "jP2 " or "jP  ". Only
		/// streams longer than 8 bytes are checked, and the 8 bytes are sought back so the position
		/// is unchanged.
		/// </summary>
		internal static bool OpenTreeNode(Stream stream)
		{
			bool isJp2 = false;

			if (stream.Length > 8)
			{
				byte[] buffer = new byte[8];
				int count = stream.Read(buffer, 0, 8);
				stream.Seek(-8, SeekOrigin.Current);

				isJp2 = (buffer[4] == 'j' && buffer[5] == 'P' && (buffer[6] == '2' || buffer[6] == ' ') && buffer[7] == ' ');
			}

			return isJp2;
		}
	}
}
