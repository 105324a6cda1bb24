using System;
using System.Linq;
using System.Diagnostics.Contracts;
using System.IO;
using MivaFen.Imaging.Tiff;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents PDF TIFF image.
	/// </summary>
	public class PdfTiffImage : PdfImage
	{
		#region Fields

		private TiffImageLoader _tiffImageLoader;
		private int _frameCount;
		private int _activeFrame;

		#endregion // Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfTiffImage"/> class from TIFF file.
		/// </summary>
		/// <param name="fileName">File.</param>
		public PdfTiffImage(string fileName)
			: this(fileName, 0)
		{

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfTiffImage"/> class from TIFF file.
		/// </summary>
		/// <param name="fileName">TIFF file.</param>
		/// <param name="frameIndex">Frame index for multi-page TIFF.</param>
		public PdfTiffImage(string fileName, int frameIndex)
		{
			// The file is closed once the chosen frame is loaded, so a later frame change must not
			// need the file.
			using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				LoadImage(stream, frameIndex);
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfTiffImage"/> class from TIFF stream.
		/// </summary>
		/// <param name="stream">TIFF stream.</param>
		public PdfTiffImage(Stream stream)
			: this(stream, 0)
		{

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfTiffImage"/> class from TIFF stream.
		/// </summary>
		/// <param name="stream">TIFF stream.</param>
		/// <param name="frameIndex">Frame index for multi-page TIFF.</param>
		public PdfTiffImage(Stream stream, int frameIndex)
		{
			LoadImage(stream, frameIndex);
		}

		#endregion // Constructors

		private void LoadImage(Stream stream, int frameIndex)
		{
			_tiffImageLoader = new TiffImageLoader();
			_tiffImageLoader.Register(stream);
			_frameCount = _tiffImageLoader.Frames.Count;
			// Starting at -1 makes the ActiveFrame setter below always run, even for frame 0,
			// since it returns early when the value is unchanged.
			_activeFrame = -1;
			this.ActiveFrame = frameIndex;
		}

		/// <summary>
		/// Gets count of frames in the image.
		/// </summary>
		public int FrameCount
		{
			get { return _frameCount; }
		}

		/// <summary>
		/// Gets or sets index of active image frame.
		/// </summary>
		public int ActiveFrame
		{
			get
			{
				return _activeFrame;
			}
			set
			{
				// Setting the current value again leaves the dictionary as it is.
				if (value != _activeFrame)
				{
					_activeFrame = value;

					// An out-of-range index is clamped instead of rejected: with 3 frames, 7
					// becomes 2 and -4 becomes 0.
					if (_activeFrame > _tiffImageLoader.Frames.Count - 1)
					{
						_activeFrame = _tiffImageLoader.Frames.Count - 1;
					}

					// This check comes after the upper clamp, so with zero frames the index ends
					// up 0 and the frame lookup below fails.
					if (_activeFrame < 0)
					{
						_activeFrame = 0;
					}

					TiffImageFrame frame = _tiffImageLoader.Frames[_activeFrame];

					if (frame.StaticFields.ContainsKey(TiffTagID.Compression))
					{
						// Frames in these compressions are rejected before any dictionary is
						// built, so the previous image dictionary stays in place while the active
						// index has already changed.
						TiffCompression compresion = (TiffCompression)((int)frame.StaticFields[TiffTagID.Compression].Value);
						if (compresion == TiffCompression.JPEG || compresion == TiffCompression.JPEG2 || compresion == TiffCompression.PackBits)
						{
							throw new TiffDecodeException("TIFF data in specific compression is not supported.");
						}
					}

					// A frame with zero width or height cannot be embedded.
					if (frame.ImageWidth * frame.ImageHeight == 0)
					{
						throw new TiffDecodeException("Unsupported TIFF image.");
					}

					imageDictionary = frame.CreateImageDictionary(false);
					colorSpace = PdfColorSpace.CreateFromCosColorSpace(imageDictionary[PdfNames.ColorSpace]);
				}
			}
		}

		/// <summary>
		/// Gets or sets image width.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException">Width is set to number less then or equal to zero.</exception>
		public override int Width
		{
			get
			{
				return (int)imageDictionary.GetIntegerValue(PdfNames.Width, 0);
			}
			set
			{
				if (value <= 0)
				{
					throw new ArgumentOutOfRangeException("width", "Image width must be greater then zero.");
				}
				else
				{
					imageDictionary[PdfNames.Width] = new PdfCosNumber(value);
				}
			}
		}

		/// <summary>
		/// Gets or sets image height.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException">Height is set to number less then or equal to zero.</exception>
		public override int Height
		{
			get
			{
				return (int)imageDictionary.GetIntegerValue(PdfNames.Height, 0);
			}
			set
			{
				if (value <= 0)
				{
					throw new ArgumentOutOfRangeException("height", "Image height must be greater then zero.");
				}
				else
				{
					imageDictionary[PdfNames.Height] = new PdfCosNumber(value);
				}
			}
		}

		/// <summary>
		/// Gets source image X resolution.
		/// </summary>
		public double SourceXResolution
		{
			get
			{
				// Resolution comes from the source frame, not from the Width and Height set on the
				// dictionary.
				return _tiffImageLoader.Frames[_activeFrame].XResolution;
			}
		}

		/// <summary>
		/// Gets source image Y resolution.
		/// </summary>
		public double SourceYResolution
		{
			get
			{
				return _tiffImageLoader.Frames[_activeFrame].YResolution;
			}
		}

		/// <summary>
		/// Determines if stream contains TIFF image.
		/// </summary>
		/// <param name="stream">Stream with TIFF image.</param>
		/// <returns>True or false.</returns>
		/// <remarks>Stream position is unchanged.</remarks>
		internal static bool IsTiffStream(Stream stream)
		{
			Contract.Requires(stream != null);

			byte[] buffer = new byte[4];
			int result = stream.Read(buffer, 0, 4);
			// Seeking back by the bytes actually read restores the position even when the stream
			// holds fewer than four bytes.
			stream.Seek(-result, SeekOrigin.Current);

			// Little endian: 0x49; 0x49; 0x2A; 0x00 or big endian: 0x4D; 0x4D; 0x00; 0x2A
			return (((buffer[0] == 0x49 && buffer[1] == 0x49) || (buffer[0] == 0x4D && buffer[1] == 0x4D)) &&
				((buffer[2] == 0x2A && buffer[3] == 0x00) || (buffer[2] == 0x00 && buffer[3] == 0x2A)));
		}
	}
}
