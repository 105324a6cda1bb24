/*
 * Loads a bitmap-format image into a PDF image stream. ShowDockingPane parses the source with
 * QueueContext and adopts the resulting stream and its color space, Width and Height read and
 * write that stream's entries, and GenerateMenuItem is the header check PdfImage.Load runs before
 * choosing this class.
 */
using System;
using System.IO;

namespace MivaFen.Graphics
{
	public class PdfBmpImage : PdfImage
	{
		public PdfBmpImage(System.IO.Stream stream)
		{
			ShowDockingPane(stream);
		}

		public PdfBmpImage(string fileName)
		{
			// The file is closed when the constructor returns, so all reading must happen inside
			// ShowDockingPane.
			using (System.IO.Stream fileStream = System.IO.File.OpenRead(fileName))
			{
				ShowDockingPane(fileStream);
			}
		}

		internal void ShowDockingPane(System.IO.Stream stream)
		{
			Wpf.QueueContext internals = new Wpf.QueueContext();
			internals.SelectActivator(stream);
			ReplaceFile = internals.CheckBuilder();
			colorSpace = PdfColorSpace.CreateFromCosColorSpace(ReplaceFile[Core.PdfNames.ColorSpace]);
		}

		public override int Width
		{
			get
			{
				return ReplaceFile.AddQueue(Wpf.MemoryInfo.BatchBuildMethod(24812), 0);
			}
			set
			{
				// Zero or negative sizes, such as 0 or -5, throw before the entry is written.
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

		internal static bool GenerateMenuItem(System.IO.Stream stream)
		{
			// Compares the first two bytes with fixed values, then seeks back two bytes so the
			// next check starts from the same place. A stream too short to fill the buffer leaves
			// zeros in it and fails the test.
			byte[] buffer = new byte[2];
			stream.Read(buffer, 0, 2);
			long position = stream.Seek(-2, SeekOrigin.Current);
			return (buffer[0] == 66) && (buffer[1] == 77);
		}
	}
}
