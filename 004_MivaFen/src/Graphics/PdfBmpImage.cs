using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents an image created from BMP file.
	/// </summary>
	public class PdfBmpImage : PdfImage
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfBmpImage" /> class.
		/// </summary>
		/// <param name="stream">Stream which contains BMP image data.</param>
		public PdfBmpImage(Stream stream)
		{
			// Reading happens in the constructor, so a stream that is not a BMP fails during
			// construction.
			this.SplitTextFile(stream);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfBmpImage" /> class.
		/// </summary>
		/// <param name="fileName">Name of BMP image file.</param>
		public PdfBmpImage(string fileName)
		{
			using (FileStream stream = File.OpenRead(fileName))
			{
				this.SplitTextFile(stream);
			}
		}

		/// <summary>
		/// TreeNodeStream builds the whole image dictionary. The colour space is then taken from
		/// its ColorSpace entry, so that entry has to be present after the read.
		/// </summary>
		internal void SplitTextFile(Stream stream)
		{
			TreeNodeStream reader = new TreeNodeStream();
			reader.EnableMenu(stream);
			this.PrintCommand = reader.RebuildToolbar();
            this.colorSpace = PdfColorSpace.CreateFromCosColorSpace(this.PrintCommand[PdfNames.ColorSpace]);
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
				// Zero or negative sizes throw before the dictionary entry is replaced.
				if (value <= 0)
					throw new ArgumentOutOfRangeException(FunctionResolver.OpenNode(13075), FunctionResolver.OpenNode(70854));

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
					throw new ArgumentOutOfRangeException(FunctionResolver.OpenNode(13086), FunctionResolver.OpenNode(70941));

				this.PrintCommand[PdfNames.Height] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Header check for a leading 'B','M'. It seeks back two bytes so the caller's stream
		/// position is unchanged.
		/// </summary>
		internal static bool AttachDatabase(Stream stream)
		{
			byte[] array = new byte[2];
			stream.Read(array, 0, 2);
			stream.Seek(-2, SeekOrigin.Current);

			bool result = (array[0] == 'B' && array[1] == 'M');

			return result;
		}
	}
}
