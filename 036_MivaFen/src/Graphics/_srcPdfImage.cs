/*
 * Wraps JPEG, PNG and raw image data as PDF image streams. JPEG data is kept undecoded under a
 * DCTDecode filter, with its size, decode ranges, orientation and color space read from the
 * headers. PNG data is decoded and converted by PngDecoder. Raw data is stored as given,
 * optionally Flate-compressed. The static format checks read the header bytes and restore the
 * stream position.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Win;

namespace MivaFen.Graphics
{
	public class PdfJpegImage : PdfImage
	{
		public PdfJpegImage(string fileName)
		{
			using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				Initialize(stream);
			}
		}

		public PdfJpegImage(Stream stream)
		{
			Initialize(stream);
		}

		private void Initialize(Stream stream)
		{
			CosImage = new PdfCosStream();
			CosImage[PdfNames.Subtype] = PdfNames.Image;

			PdfBlockStream blockStream = stream as PdfBlockStream;
			if (blockStream != null)
			{
				// is a block stream (importing from another document, stream will be moved without copy)
				CosImage.InternalStream = blockStream;
			}
			else
			{
				// Copies in 64 KB chunks until Read returns 0, then rewinds so the header parser
				// reads from the first byte.
				byte[] buffer = new byte[0x10000];
				CosImage.InternalStream = new PdfBlockStream();
				int count = stream.Read(buffer, 0, buffer.Length);
				while (count > 0)
				{
					CosImage.InternalStream.Write(buffer, 0, count);
					count = stream.Read(buffer, 0, buffer.Length);
				}
				CosImage.InternalStream.Position = 0;
			}

			// The JPEG bytes are embedded unchanged, and the PDF reader decodes them through this
			// filter.
			CosImage[PdfNames.Filter] = PdfNames.DCTDecode;
			JpegHelper jpegHelper = new JpegHelper(CosImage.InternalStream);
			if (!jpegHelper.IsJpeg())
			{
				throw new Core.Filters.JpegDecodeException("unsupported jpeg data format");
			}

			// Each component gets a [min max] pair. Normally every pair is 0 1, so three
			// components give [0 1 0 1 0 1]. A four-component image with the Adobe marker gets 1 0
			// per pair, inverting every component.
			int componentsOptions = 0;
			int componentsInvertOptions = 1;

			if (jpegHelper.HasAdobeMarker && jpegHelper.Components == 4)
			{
				componentsOptions = 1;
				componentsInvertOptions = 0;
			}

			PdfCosArray decodeOptions = new PdfCosArray();
			for (int i = 0; i < jpegHelper.Components; i++)
			{
				decodeOptions.Add(new PdfCosNumber(componentsOptions));
				decodeOptions.Add(new PdfCosNumber(componentsInvertOptions));
			}
			CosImage[PdfNames.Decode] = decodeOptions;
			this.Orientation = (PdfImageOrientation)jpegHelper.Orientation;
			// These setters reject 0 or less, so a header reporting a zero size throws
			// ArgumentOutOfRangeException.
			this.Width = jpegHelper.Width;
			this.Height = jpegHelper.Height;
			CosImage[PdfNames.BitsPerComponent] = new PdfCosNumber(8);

			switch (jpegHelper.Components)
			{
				case 1:
					this.ColorSpace = PdfGrayColorSpace.Instance;
					break;
				// Two-component data gets no color space assignment here.
				case 2:
					break;
				case 3:
					this.ColorSpace = PdfRgbColorSpace.Instance;
					break;
				case 4:
					this.ColorSpace = PdfCmykColorSpace.Instance;
					break;
			}
		}

		public override int Width
		{
			get
			{
				return CosImage.GetKeyValueAsInt(PdfNames.Width, 0);
			}
			set
			{
				if (value <= 0)
				{
					throw new ArgumentOutOfRangeException("value", "width can be 1 or more");
				}
				CosImage[PdfNames.Width] = new PdfCosNumber(value);
			}
		}

		public override int Height
		{
			get
			{
				return CosImage.GetKeyValueAsInt(PdfNames.Height, 0);
			}
			set
			{
				if (value <= 0)
				{
					throw new ArgumentOutOfRangeException("value", "height can be 1 or more");
				}
				CosImage[PdfNames.Height] = new PdfCosNumber(value);
			}
		}

		internal static bool IsJpeg(System.IO.Stream stream)
		{
			byte[] data = new byte[10];
			int count = stream.Read(data, 0, data.Length);
			// Seeks back ten bytes so detection does not consume the header.
			long position = stream.Seek(-data.Length, SeekOrigin.Current);
			if (
				// JFIF format
				(data[0] == 0xFF && data[1] == 0xD8 && data[2] == 0xFF && data[3] == 0xE0 && data[4] == 0x00 && data[5] == 0x10 && data[6] == 0x4A && data[7] == 0x46 && data[8] == 0x49 && data[9] == 0x46)
				||
				// exif format
				(data[0] == 0xFF && data[1] == 0xD8 && data[2] == 0xFF && data[3] == 0xE1 && data[6] == 0x45 && data[7] == 0x78 && data[8] == 0x69 && data[9] == 0x66))
			{
				return true;
			}

			return false;
		}
	}

	public class PdfPngImage : PdfImage
	{
		public PdfPngImage(string fileName)
			:
			this(fileName, false)
		{
		}

		public PdfPngImage(string fileName, bool fastRgbConversion)
		{
			using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				Initialize(stream, fastRgbConversion);
			}
		}

		public PdfPngImage(Stream stream)
			:
			this(stream, false)
		{
		}

		public PdfPngImage(Stream stream, bool fastRgbConversion)
		{
			Initialize(stream, fastRgbConversion);
		}

		private void Initialize(Stream stream, bool fastRgbConversion)
		{
			PngDecoder pngDecoder = new PngDecoder();
			// The same fastRgbConversion flag goes to both decoding and stream conversion, so the
			// two steps agree on the output form.
			pngDecoder.Decode(stream, fastRgbConversion);

			CosImage = pngDecoder.ToCosStream(fastRgbConversion);

			// The color space comes from the stream PngDecoder built, rather than being chosen
			// here.
			colorSpace = PdfColorSpace.CreateFromCosColorSpace(CosImage[PdfNames.ColorSpace]);
		}

		public override int Width
		{
			get
			{
				return CosImage.GetKeyValueAsInt(PdfNames.Width, 0);
			}
			set
			{
				if (value <= 0)
				{
					throw new ArgumentOutOfRangeException("value", "width can be 1 or more");
				}
				CosImage[PdfNames.Width] = new PdfCosNumber(value);
			}
		}

		public override int Height
		{
			get
			{
				return CosImage.GetKeyValueAsInt(PdfNames.Height, 0);
			}
			set
			{
				if (value <= 0)
				{
					throw new ArgumentOutOfRangeException("value", "height can be 1 or more");
				}
				CosImage[PdfNames.Height] = new PdfCosNumber(value);
			}
		}

		internal static bool IsPng(Stream stream)
		{
			// Saves the position and restores it after PngDecoder.IsPng, however many bytes that
			// call reads.
			long position = stream.Position;
			bool isPng = PngDecoder.IsPng(stream);
			stream.Position = position;
			return isPng;
		}
	}


	public class PdfRawImage : PdfImage
	{
		/// <summary>
		/// Uses the given stream directly as the image, with no header parsing or validation.
		/// </summary>
		public PdfRawImage(PdfCosStream cosImageStream)
		{
			this.cosImage = cosImageStream;
		}

		public PdfRawImage(string fileName)
			:
			this(fileName, true)
		{
		}

		public PdfRawImage(string fileName, bool compress)
		{
			using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				Initialize(stream, compress);
			}
		}

		public PdfRawImage(Stream stream)
			:
			this(stream, true)
		{
		}

		public PdfRawImage(Stream stream, bool compress)
		{
			Initialize(stream, compress);
		}

		/// <summary>
		/// Only the data and optional Filter are set here, so Width, Height and color space must be
		/// assigned by the caller; until then, Width and Height read 0.
		/// </summary>
		private void Initialize(Stream stream, bool compress)
		{
			PdfBlockStream blockStream = null;
			if (compress)
			{
				// When compressing, the Filter entry is set to FlateDecode so a reader inflates
				// the data; uncompressed data gets no Filter entry.
				blockStream = Core.Filters.Filter.CompressStream(stream);
				CosImage[PdfNames.Filter] = PdfNames.FlateDecode;
			}
			else
			{
				blockStream = new PdfBlockStream(stream);
			}

			CosImage.InternalStream = blockStream;
		}

		public override int Width
		{
			get
			{
				return CosImage.GetKeyValueAsInt(PdfNames.Width, 0);
			}
			set
			{
				if (value <= 0)
				{
					throw new ArgumentOutOfRangeException("value", "width can be 1 or more");
				}
				CosImage[PdfNames.Width] = new PdfCosNumber(value);
			}
		}

		public override int Height
		{
			get
			{
				return CosImage.GetKeyValueAsInt(PdfNames.Height, 0);
			}
			set
			{
				if (value <= 0)
				{
					throw new ArgumentOutOfRangeException("value", "height can be 1 or more");
				}
				CosImage[PdfNames.Height] = new PdfCosNumber(value);
			}
		}
	}
}
