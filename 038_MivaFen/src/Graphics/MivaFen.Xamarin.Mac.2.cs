using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Tiff;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Image built from one frame of a TIFF stream. The frame is chosen once in the constructor and
	/// cannot be changed afterwards.
	/// </summary>
	public class PdfXLTiffImage : PdfImage
	{
		private ImageLayout tiffDecoder;
		private int activeFrameIndex;
		private int frameCount;

		/// <summary>
		/// Initializes a new instance of the <see cref="MivaFen.Graphics.PdfXLTiffImage"/> class. 
		/// </summary>
		/// <param name="stream">Stream that represents the TIFF image.</param>
		public PdfXLTiffImage(Stream stream) : this(stream, 0)
		{
			
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="MivaFen.Graphics.PdfXLTiffImage"/> class. 
		/// </summary>
		/// <param name="stream">Stream that represents the TIFF image.</param>
		/// <param name="disposeStream">Determines whether to dispose the stream after reading the image.</param>
		public PdfXLTiffImage(Stream stream, bool disposeStream) : this(stream, 0, disposeStream)
		{
		
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MivaFen.Graphics.PdfXLTiffImage"/> class. 
		/// </summary>
		/// <param name="stream">Stream that represents the TIFF image.</param>
		/// <param name="frameIndex">Frame index of the TIFF image used to create the PdfXLTiffImage.</param>
		public PdfXLTiffImage(Stream stream, int frameIndex) : this(stream, frameIndex, false)
		{

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MivaFen.Graphics.PdfXLTiffImage"/> class. 
		/// </summary>
		/// <param name="stream">Stream that represents the TIFF image.</param>
		/// <param name="frameIndex">Frame index of the TIFF image used to create the PdfXLTiffImage.</param>
		/// <param name="disposeStream">Determines whether to dispose the stream after reading the image.</param>
		public PdfXLTiffImage(Stream stream, int frameIndex, bool disposeStream)
		{
			LoadImage(stream, frameIndex, disposeStream);
		}

		private void LoadImage(Stream stream, int frameIndex, bool disposeStream)
		{
			tiffDecoder = new ImageLayout();
			// The decoder reads every frame up front, and the frame count below comes from that
			// list.
			tiffDecoder.ExtractWindow(stream, 0, false, true);
			this.frameCount = tiffDecoder.DetachQueue.Count;
			LoadFrame(frameIndex, disposeStream);
		}


		/// <summary>
		/// Gets the frame count of the TIFF image.
		/// </summary>
		public int FrameCount
		{
			get { return frameCount; }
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
			// The resolution is taken from the frame actually used, which may differ from the
			// index requested after clamping.
			get { return tiffDecoder.DetachQueue[activeFrameIndex].CloseResource; }
		}

		public double SourceYResolution
		{
			get { return tiffDecoder.DetachQueue[activeFrameIndex].ProcessMenu; }
		}

		private void LoadFrame(int frameIndex, bool disposeStream)
		{
			// Out-of-range indexes are clamped rather than rejected. For example, index 7 on a
			// 3-frame file becomes frame 2, and -1 becomes frame 0.
			if (frameIndex > tiffDecoder.DetachQueue.Count - 1)
			{
				frameIndex = tiffDecoder.DetachQueue.Count - 1;
			}
			
			// This check runs after the upper clamp, so a file with no frames ends up at index 0,
			// and reading that frame then fails on the empty list.
			if (frameIndex < 0)
			{
				frameIndex = 0;
			}

			activeFrameIndex = frameIndex;
			AspectStack frameInfo = tiffDecoder.DetachQueue[frameIndex];			

			// Frames with JPEG, JPEG2 or PackBits compression are refused. A frame with no
			// compression entry passes this check.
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


			// A frame with a zero factor in this product has no image data, so it is rejected
			// before any PDF stream is built.
			if (frameInfo.BatchBuildTemplate * frameInfo.NavigateConnection == 0)
			{
				throw new TiffDecodeException(FileCollection.DetachQueue(71733));
			}

            // The disposeStream flag is passed on here, so the caller's stream may be closed once
            // the frame has been converted.
            BatchBuildTemplate = frameInfo.ToggleXmlFile(disposeStream);
			// The color space is read from the dictionary just built, so this must follow the
			// assignment above.
			colorSpace = PdfColorSpace.CreateFromCosColorSpace(BatchBuildTemplate[PdfNames.ColorSpace]);
		}

        /// <summary>
        /// Filters cannot be applied to this image type, so the call always throws.
        /// </summary>
        public override void ApplyFilter(PdfFilterType pdfFilter)
        {
            throw new NotSupportedException(FileCollection.DetachQueue(71822));
        }
	}
}
