/*
 * Decodes every frame of a TIFF stream up front, then exposes one chosen frame as a PDF image.
 * Selecting a frame clamps its index, rejects unsupported compression and empty frames, rebuilds
 * the image stream and takes the color space from it. IsTiff inspects a stream's header and leaves
 * its position where it was.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Imaging.Tiff;
using MivaFen.Win;

namespace MivaFen.Graphics
{
	public class PdfTiffImage : PdfImage
	{
		/// <summary>
		/// Keeps all decoded frames, so switching ActiveFrame later needs no access to the original
		/// stream.
		/// </summary>
		private TiffDecoder tiffDecoder;
		private int frameCount;
		private int activeFrame;

		public PdfTiffImage(string fileName)
			:
			this(fileName, 0)
		{
		}

		public PdfTiffImage(string fileName, int frameIndex)
		{
			// The file is closed right after Initialize, because decoding has already read the
			// whole stream.
			using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				Initialize(stream, frameIndex);
			}
		}

		public PdfTiffImage(Stream stream)
			:
			this(stream, 0)
		{
		}

		public PdfTiffImage(Stream stream, int frameIndex)
		{
			Initialize(stream, frameIndex);
		}

		private void Initialize(Stream stream, int frameIndex)
		{
			tiffDecoder = new TiffDecoder();
			tiffDecoder.Decode(stream);

			this.frameCount = tiffDecoder.ImageFrames.Count;
			// Starts at -1 so the setter's change check passes even when frame 0 is requested.
			this.activeFrame = -1;

			this.ActiveFrame = frameIndex;
		}

		public int FrameCount
		{
			get
			{
				return frameCount;
			}
		}

		public int ActiveFrame
		{
			get
			{
				return activeFrame;
			}
			set
			{
				// The check compares the raw value, so an index that clamps back to the current
				// frame still rebuilds the image. With 3 frames and frame 2 active, setting 7
				// clamps to 2 and converts frame 2 again.
				if (value != activeFrame)
				{
					activeFrame = value;
					// With 3 frames, 7 becomes 2 and -5 becomes 0.
					if (activeFrame > tiffDecoder.ImageFrames.Count - 1)
					{
						activeFrame = tiffDecoder.ImageFrames.Count - 1;
					}
					if (activeFrame < 0)
					{
						activeFrame = 0;
					}
					TiffImageFrame frame = tiffDecoder.ImageFrames[activeFrame];
					if (frame.Tags.ContainsKey(TiffTags.Compression))
					{
						TiffCompression compression = (TiffCompression)(int)frame.Tags[TiffTags.Compression].Value;
						if (compression == TiffCompression.JPEG || compression == TiffCompression.JPEG2 || compression == TiffCompression.PackBits)
						{
							throw new TiffDecodeException("unsupported compression format, JPEG and PackBits not supported");
						}
					}

					int w = frame.ImageWidth;
					int h = frame.ImageHeight;
					if (w * h == 0)
					{
						throw new Imaging.Tiff.TiffDecodeException("frame height or width is 0");
					}
					
					// Replaces the image stream, and the color space is then recomputed from that
					// stream's ColorSpace entry.
					CosImage = frame.ToCosStream(false);
					
					colorSpace = PdfColorSpace.CreateFromCosColorSpace(CosImage[PdfNames.ColorSpace]);
				}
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

		public double SourceXResolution
		{
			get
			{
				// Reads from the active frame, so the value follows the latest ActiveFrame
				// selection.
				return this.tiffDecoder.ImageFrames[activeFrame].XResolution;
			}
		}

		public double SourceYResolution
		{
			get
			{
				return this.tiffDecoder.ImageFrames[activeFrame].YResolution;
			}
		}

		internal static bool IsTiff(Stream stream)
		{
			byte[] data = new byte[4];
			stream.Read(data, 0, 4);
			// Seeks back four bytes so the caller can read the stream from its original position.
			long position = stream.Seek(-4, SeekOrigin.Current);
			bool isTiff = (data[0] == 0x49 && data[1] == 0x49 || data[0] == 0x4d && data[1] == 0x4d)
				&& (data[2] == 0x2A && data[3] == 0x00 || data[2] == 0x00 && data[3] == 0x2A);
			return isTiff;
		}
	}
}
