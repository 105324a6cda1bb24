/*
 * Decodes a GIF through GifDecoder and exposes one decoded frame at a time as the PDF image.
 * Loading decodes all frames once and then sets ActiveFrame. That setter clamps the index,
 * converts the chosen frame into the image stream held in ConnectDeployment, and rebuilds the
 * colour space from it. Width and Height act on the current frame's dictionary, so their values
 * follow the active frame.
 */
using System;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Imaging.Gif;

namespace MivaFen.Graphics
{
	public class PdfGifImage : PdfImage
	{
		GifDecoder decoder;
		int frameCount;
		int activeFrame;

		public PdfGifImage(string fileName) : this(fileName, 0)
		{
		}

		public PdfGifImage(string fileName, int frameIndex)
		{
			using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				DisconnectPartition(stream, frameIndex);
			}
		}

		public PdfGifImage(Stream stream) : this(stream, 0)
		{
		}

		public PdfGifImage(Stream stream, int frameIndex)
		{
			DisconnectPartition(stream, frameIndex);
		}

		internal void DisconnectPartition(Stream stream, int frameIndex)
		{
			decoder = new GifDecoder();
			decoder.Decode(stream);
			frameCount = decoder.SplitBookmark.Count;
			// Starting from -1 makes the setter's change check pass for 0 and for any other
			// non-negative index, so the requested frame is loaded.
			activeFrame = -1;
			ActiveFrame = frameIndex;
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
				// The comparison uses the unclamped value, so setting an out-of-range index again
				// reloads the clamped frame.
				if (value != activeFrame)
				{
					activeFrame = value;

					// Out-of-range values are clamped instead of rejected: with 5 frames, 9
					// becomes 4 and -3 becomes 0.
					if (activeFrame > decoder.SplitBookmark.Count - 1)
					{
						activeFrame = decoder.SplitBookmark.Count - 1;
					}

					if (activeFrame < 0)
					{
						activeFrame = 0;
					}

					var gifFrame = decoder.SplitBookmark[activeFrame];
					int width = gifFrame.DisconnectPartition;
					int height = gifFrame.CloseMenuItem;

					if ((width == 0) || (height == 0))
					{
						throw new GifDecodeException("Gif size is invalid.");
					}

					// ConnectDeployment and colorSpace are replaced together, which keeps the
					// colour space matched to the frame now shown.
					ConnectDeployment = gifFrame.UpdateGroup(false);
					colorSpace = PdfColorSpace.CreateFromCosColorSpace(ConnectDeployment[PdfNames.ColorSpace]);
				}
			}
		}

		public override int Width
		{
			get
			{
				return (int) ConnectDeployment.ListActivator(PdfNames.Width, 0);
			}
			set
			{
				if (value <= 0)
				{
					throw new ArgumentOutOfRangeException("value", "Value must be greater then zero.");
				}

				ConnectDeployment[PdfNames.Width] = new PdfCosNumber(value);
			}
		}

		public override int Height
		{
			get
			{
				return (int) ConnectDeployment.ListActivator(PdfNames.Height, 0);
			}
			set
			{
				if (value <= 0)
				{
					throw new ArgumentOutOfRangeException("value", "Value must be greater then zero.");
				}

				ConnectDeployment[PdfNames.Height] = new PdfCosNumber(value);
			}
		}

		internal static bool BuildFile(Stream stream)
		{
			// The position is restored after the probe, so detection doesn't consume bytes the
			// loader needs.
			long position = stream.Position;
			bool result = GifDecoder.ReplaceFile(stream);
			stream.Position = position;
			
			return result;
		}
	}
}
