/*
 * Decodes a GIF with GifDecoder and exposes one frame at a time as the PDF image stream. The
 * decoder is kept after construction. Setting ActiveFrame clamps the index, rejects an empty frame
 * and swaps in that frame's stream and color space. EditToolbar is the format check PdfImage.Load
 * uses, and it restores the stream position afterward.
 */
using System;
using System.IO;

namespace MivaFen.Graphics
{
	public class PdfGifImage : PdfImage
	{
		private MivaFen.Imaging.Gif.GifDecoder decoder;
		private int frameCount;
		private int activeFrame;

		public PdfGifImage(string fileName)
			: this(fileName, 0)
		{
		}

		public PdfGifImage(string fileName, int frameIndex)
		{
			// FileShare.Read lets other readers keep the file open. The file is closed once
			// decoding finishes, so Decode must read everything it needs here.
			using (System.IO.Stream fileStream = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
			{
				ShowDockingPane(fileStream, frameIndex);
			}
		}

		public PdfGifImage(System.IO.Stream stream)
			: this(stream, 0)
		{
		}

		public PdfGifImage(System.IO.Stream stream, int frameIndex)
		{
			ShowDockingPane(stream, frameIndex);
		}

		internal void ShowDockingPane(System.IO.Stream stream, int frameIndex)
		{
			decoder = new Imaging.Gif.GifDecoder();
			decoder.Decode(stream);
			frameCount = decoder.CheckBuilder.Count;
			// Resetting to -1 makes the setter below run even for frame 0, because its
			// unchanged-value check would otherwise skip the first load.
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
				// Setting the current frame again does nothing. Out-of-range indexes are clamped,
				// not rejected: with 5 frames, 9 becomes 4 and -3 becomes 0.
				if (value != activeFrame)
				{
					activeFrame = value;
					if (activeFrame > decoder.CheckBuilder.Count - 1)
					{
						activeFrame = decoder.CheckBuilder.Count - 1;
					}
					if (activeFrame < 0)
					{
						activeFrame = 0;
					}
					Wpf.QueueTable frame = decoder.CheckBuilder[activeFrame];
					// A product of zero from the frame's ReplaceFile and ShowDockingPane values
					// throws GifDecodeException before the image stream is replaced.
					int area = frame.ReplaceFile * frame.ShowDockingPane;
					if (area == 0)
					{
						throw new MivaFen.Imaging.Gif.GifDecodeException(Wpf.MemoryInfo.BatchBuildMethod(75461));
					}
					ReplaceFile = frame.EditToolbar(false);
					colorSpace = PdfColorSpace.CreateFromCosColorSpace(ReplaceFile[Core.PdfNames.ColorSpace]);
				}
			}
		}

		public override int Width
		{
			get
			{
				return ReplaceFile.AddQueue(Wpf.MemoryInfo.BatchBuildMethod(24812), 0);
			}
			set
			{
				if (value <= 0)
				{
					throw new ArgumentOutOfRangeException(Wpf.MemoryInfo.BatchBuildMethod(13624), Wpf.MemoryInfo.BatchBuildMethod(75285));
				}
				ReplaceFile[Core.PdfNames.Width] = new Core.Cos.PdfCosNumber(value);
			}
		}

		public override int Height
		{
			get
			{
				return ReplaceFile.AddQueue(Wpf.MemoryInfo.BatchBuildMethod(24825), 0);
			}
			set
			{
				if (value <= 0)
				{
					throw new ArgumentOutOfRangeException(Wpf.MemoryInfo.BatchBuildMethod(13635), Wpf.MemoryInfo.BatchBuildMethod(75372));
				}
				ReplaceFile[Core.PdfNames.Height] = new Core.Cos.PdfCosNumber(value);
			}
		}

		internal static bool EditToolbar(System.IO.Stream stream)
		{
			// The position is saved and restored so Load can run the next format check from the
			// same place.
			long position = stream.Position;
			bool isGif = MivaFen.Imaging.Gif.GifDecoder.CloseConnection(stream);
			stream.Position = position;
			return isGif;
		}
	}
}
