/*
 * Copies the pixel rows of a decoded platform image into a PDF stream, choosing a layout from the
 * image's PDF dictionary. The constructor reads that dictionary once, before any copying: it
 * records the Height, the DecodeParms ColorTransform, and whether the colour space counts as
 * four-component. That last flag decides whether each row is copied whole or repacked from four
 * bytes per pixel to three.
 */
using System.IO;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using AppKit;
using ObjCRuntime;
using Foundation;
using CoreGraphics;

namespace MivaFen.Xamarin.Mac
{
	internal class StubLayout
	{
		private PdfCosDictionary optionsDisposed;

		private bool nextOptions = false;

		private int pathMap;

		private int sessionCollection = -1;

		private bool captionList;

		internal StubLayout(PdfCosDictionary optionsDisposed)
		{
			this.optionsDisposed = optionsDisposed;

			if (this.optionsDisposed != null)
			{
				string filter = this.optionsDisposed.RemoveToolbar(ActionProvider.InsertToolbox(1384), "");

				// When true, UpdateOptions copies every row unchanged instead of dropping the
				// fourth byte of each pixel.
				nextOptions = SplitAspect(this.optionsDisposed);

				// Both Height and ColorTransform fall back to -1 when the key is absent.
				pathMap = this.optionsDisposed.PublishConfig(PdfNames.Height, -1);

				PdfCosDictionary decodeParms = this.optionsDisposed[PdfNames.DecodeParms] as PdfCosDictionary;
				if (decodeParms != null)
				{
					sessionCollection = decodeParms.PublishConfig(PdfNames.ColorTransform, -1);
				}
			}
		}

		/// <summary>
		/// Fills a new PdfBlockStream through the overload below and returns it.
		/// </summary>
		internal PdfStream UpdateOptions(Stream optionsDisposed, bool nextOptions, bool pathMap)
		{
			var pis = new PdfBlockStream();
			UpdateOptions(optionsDisposed, pis, nextOptions, pathMap);
			return pis;
		}

		internal void UpdateOptions(System.IO.Stream optionsDisposed, PdfStream nextOptions, bool pathMap, bool sessionCollection)
		{
			NSImage image = NSImage.FromStream(optionsDisposed);
			CGImage cgImage = image.CGImage;
			NSData data = cgImage.DataProvider.CopyData();
			Stream pixelStream = data.AsStream();

			byte[] row = new byte[(long)cgImage.BytesPerRow];
			int height = (int)cgImage.Height;
			int width = (int)cgImage.Width;

			if (!this.nextOptions)
			{
				// Eight bits per pixel means one byte per pixel, so whole rows are copied as they
				// are.
				if (cgImage.BitsPerPixel == 8)
				{
					for (int i = 0; i < height; i++)
					{
						pixelStream.Read(row, 0, row.Length);
						nextOptions.Write(row, 0, row.Length);
					}
				}
				else
				{
					for (int i = 0; i < height; i++)
					{
						pixelStream.Read(row, 0, row.Length);
						// Starts at 1 because pixel 0 already sits at offset 0. Because 3j is
						// never past 4j, the move never overwrites a byte before it is copied; for
						// example, pixel 2 moves from bytes 8–10 to 6–8.
						for (int j = 1; j < width; j++)
						{
							row[3 * j] = row[4 * j];
							row[3 * j + 1] = row[4 * j + 1];
							row[3 * j + 2] = row[4 * j + 2];
						}
						nextOptions.Write(row, 0, width * 3);
					}
				}
			}
			else
			{
				for (int i = 0; i < height; i++)
				{
					pixelStream.Read(row, 0, row.Length);
					nextOptions.Write(row, 0, row.Length);
				}
			}

			// Releases the stream first and the source image last.
			pixelStream.Dispose();
			data.Dispose();
			cgImage.Dispose();
			image.Dispose();
		}

		internal bool SelectProcess
		{
			get
			{
				return captionList;
			}
			set
			{
				captionList = value;
			}
		}

		/// <summary>
		/// True for either of two named colour spaces, or for an array whose first name matches and
		/// whose second entry is an ICC stream with N equal to 4.
		/// </summary>
		private bool SplitAspect(PdfCosDictionary optionsDisposed)
		{
			bool retval = false;

			PdfCosName colorSpace = optionsDisposed[PdfNames.ColorSpace] as PdfCosName;
			if (colorSpace != null)
			{
				retval = colorSpace.Value == ActionProvider.InsertToolbox(15302) || colorSpace.Value == ActionProvider.InsertToolbox(77864);
			}
			else
			{
				PdfCosArray array = optionsDisposed[PdfNames.ColorSpace] as PdfCosArray;
				if (array != null)
				{
					if (array.Length > 0)
					{
						colorSpace = array[0] as PdfCosName;
						if (colorSpace != null)
						{
							if (colorSpace.Value == ActionProvider.InsertToolbox(33021))
							{
								PdfCosStream icc = array[1] as PdfCosStream;
								if (icc != null)
								{
									retval = icc.PublishConfig(PdfNames.N, 0) == 4;
								}
							}
						}
					}
				}
			}

			return retval;
		}
	}
}
