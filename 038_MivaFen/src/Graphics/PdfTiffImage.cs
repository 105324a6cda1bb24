using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Imaging.Tiff;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Image built from a TIFF file or stream. Unlike the stream-only variant, the active frame can
	/// be switched after loading.
	/// </summary>
	public class PdfTiffImage : PdfImage
	{
		private ImageLayout tiffDecoder;
		private int frameCount;
		private int activeFrameIndex;

		/// <summary>
		/// Initializes a new instance of the <see cref="MivaFen.Graphics.PdfTiffImage"/> class. 
		/// </summary>
		/// <param name="fileName">Name of the TIFF file, that represent the image.</param>
		public PdfTiffImage(String fileName) : this(fileName, 0)
		{
			
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="MivaFen.Graphics.PdfTiffImage"/> class. 
		/// </summary>
		/// <param name="fileName">Name of the TIFF file, that represent the image.</param>
		/// <param name="frameIndex">frame index of the TIFF image.</param>
		public PdfTiffImage(String fileName, int frameIndex)
		{
			// The file is closed right after loading, so every frame switch must be served from
			// the data the decoder has already read.
			using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				LoadImage(stream, frameIndex);
			}
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="MivaFen.Graphics.PdfTiffImage"/> class. 
		/// </summary>
		/// <param name="stream">Stream that represents the TIFF image.</param>
		public PdfTiffImage(Stream stream) : this(stream, 0)
		{
			
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="MivaFen.Graphics.PdfTiffImage"/> class. 
		/// </summary>
		/// <param name="stream">Stream that represents the TIFF image.</param>
		/// <param name="frameIndex">frame index of the TIFF image.</param>
		public PdfTiffImage(Stream stream, int frameIndex)
		{
			LoadImage(stream, frameIndex);
		}

		private void LoadImage(Stream stream, int frameIndex)
		{
			tiffDecoder = new ImageLayout();
			tiffDecoder.ExtractWindow(stream);
			this.frameCount = tiffDecoder.DetachQueue.Count;
			// Setting -1 first makes the assignment below always differ from the current value, so
			// frame 0 is loaded too.
			activeFrameIndex = -1;
			ActiveFrame = frameIndex;
		}

		/// <summary>
		/// Gets the frame count of the TIFF image.
		/// </summary>
		public int FrameCount
		{
			get { return frameCount; }
		}

		/// <summary>
		/// Gets or sets the active frame of the TIFF image.
		/// <param name="Value">Frame index of the image.</param>
		/// </summary>
		public int ActiveFrame
		{
			get { return activeFrameIndex; }
			set
			{
				// Setting the frame that is already active does nothing. The value is compared
				// before clamping, so a clamped index is reloaded again each time.
				if (value != activeFrameIndex)
				{
					activeFrameIndex = value;
					// Out-of-range values are clamped to the first or last frame, and ActiveFrame
					// then reports the clamped index.
					if (activeFrameIndex > tiffDecoder.DetachQueue.Count - 1)
					{
						activeFrameIndex = tiffDecoder.DetachQueue.Count - 1;
					}
					if (activeFrameIndex < 0)
					{
						activeFrameIndex = 0;
					}

					AspectStack frameInfo = tiffDecoder.DetachQueue[activeFrameIndex];

					// A frame with unsupported compression throws here after activeFrameIndex has
					// already changed, while the image dictionary stays that of the previous
					// frame.
					if (frameInfo.PrintActivity.ContainsKey(FileHelper.parentManager))
					{
					    TiffCompression compression = (TiffCompression)(int)frameInfo.PrintActivity[FileHelper.parentManager].ConnectActivity;

						if (compression == TiffCompression.JPEG ||
						    compression == TiffCompression.JPEG2 ||
						    compression == TiffCompression.PackBits)
						{
							throw new TiffDecodeException(FileCollection.DetachQueue(71646));
						}
					}

					if (frameInfo.BatchBuildTemplate * frameInfo.NavigateConnection == 0)
					{
						throw new TiffDecodeException(FileCollection.DetachQueue(71733));
					}

                    // Each switch replaces the whole image dictionary, so any Width or Height set
                    // earlier is lost.
                    BatchBuildTemplate = frameInfo.ToggleXmlFile(false);
                    colorSpace = PdfColorSpace.CreateFromCosColorSpace(BatchBuildTemplate[PdfNames.ColorSpace]);
				}
			}
		}

		public override int Width
		{
			get
			{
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

		public double SourceXResolution
		{
			get { return tiffDecoder.DetachQueue[activeFrameIndex].CloseResource; }
		}
		
		public double SourceYResolution
		{
			get { return tiffDecoder.DetachQueue[activeFrameIndex].ProcessMenu; }			
		}

		/// <summary>
		/// Checks the TIFF byte-order mark ("II" or "MM") together with the value 42 stored in
		/// either byte order. The stream is moved back 4 bytes afterwards, which assumes that all 4
		/// bytes were read.
		/// </summary>
		internal static bool EnableMemory(Stream stream)
		{
			byte[] signature = new byte[4];
			stream.Read(signature, 0, 4);
			long actualPosition = stream.Seek(-4, SeekOrigin.Current);

			bool isTiff = (((signature[0] == 0x49 && signature[1] == 0x49) ||
			               (signature[0] == 0x4D && signature[1] == 0x4D)) &&
			              ((signature[2] == 0x2A && signature[3] == 0x00) ||
			               (signature[2] == 0x00 && signature[3] == 0x2A)));

			return isTiff;
		}
	}
}
