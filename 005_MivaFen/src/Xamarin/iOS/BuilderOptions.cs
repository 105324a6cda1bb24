/*
 * Reads image settings from a PDF dictionary and writes an image, decoded through UIKit, as raw
 * row bytes into a PDF stream. The constructor stores the SearchClient color-space flag, Height,
 * and DecodeParms ColorTransform. Height and ColorTransform fall back to -1 when missing.
 * SortQueue then copies each decoded row either whole or packed from four bytes per pixel to
 * three, depending on that flag and the bits per pixel.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using CoreGraphics;
using Foundation;
using UIKit;

namespace MivaFen.Xamarin.iOS
{
	class BuilderOptions
	{
		PdfCosDictionary previousMessage;

		bool firstColor;
		int generatorList;
		int queryInstance;

		bool nextCategory;

		internal BuilderOptions(PdfCosDictionary previousMessage)
		{
			this.previousMessage = previousMessage;
			// Set before the null check so ColorTransform stays -1 when the dictionary or its
			// DecodeParms entry is missing.
			queryInstance = -1;
			if (this.previousMessage != null)
			{
				string filter = this.previousMessage.ExtractLine(DiskService.ShowVector(1384), "");
				firstColor = SearchClient(this.previousMessage);
                generatorList = this.previousMessage.DisposeFile(PdfNames.Height, -1);
				PdfCosDictionary result = this.previousMessage[PdfNames.DecodeParms] as PdfCosDictionary;
				if (result != null)
				{
					queryInstance = result.DisposeFile(PdfNames.ColorTransform, -1);
				}
			}
		}

		internal bool ProcessAction
		{
			get
			{
				return nextCategory;
			}
			set
			{
				nextCategory = value;
			}
		}

		/// <summary>
		/// True when ColorSpace is a name equal to either of two values, or an array whose first
		/// name matches a third value and whose second element is a stream with N equal to 4;
		/// otherwise false.
		/// </summary>
		bool SearchClient(PdfCosDictionary previousMessage)
		{
			bool getListener = false;
			PdfCosName name = previousMessage[PdfNames.ColorSpace] as PdfCosName;
			if (name != null)
			{
				getListener = (name.Value == DiskService.ShowVector(15618) || name.Value == DiskService.ShowVector(78180));
			}
			else
			{
				PdfCosArray array = previousMessage[PdfNames.ColorSpace] as PdfCosArray;
				if (array != null)
				{
					if (array.Length > 0)
					{
						name = array[0] as PdfCosName;
						if (name != null)
						{
							if (name.Value == DiskService.ShowVector(33337))
							{
								PdfCosStream stream = array[1] as PdfCosStream;
								if (stream != null)
								{
                                    getListener = (stream.DisposeFile(PdfNames.N, 0) == 4);
								}
							}
						}
					}
				}
			}
			return getListener;
		}

		/// <summary>
		/// Creates a new PdfBlockStream, fills it through the other overload and returns it.
		/// </summary>
		internal PdfStream SortQueue(System.IO.Stream previousMessage, bool firstColor, bool generatorList)
		{
			PdfBlockStream stream = new PdfBlockStream();
			SortQueue(previousMessage, stream, firstColor, generatorList);
			return stream;
		}

		internal void SortQueue(System.IO.Stream previousMessage, PdfStream firstColor, bool generatorList, bool queryInstance)
		{
			NSData data = NSData.FromStream(previousMessage);
			UIImage image = new UIImage(data);
			CGImage cgimage = image.CGImage;
			NSData componentData = cgimage.DataProvider.CopyData();
			System.IO.Stream sourceStream = componentData.AsStream();
			// The buffer holds one row, so each loop pass below reads one row and writes it out.
			byte[] rawRGB = new byte[(long)cgimage.BytesPerRow];
            int height = (int)cgimage.Height;
            int width = (int)cgimage.Width;
			if (!this.firstColor)
			{
				if (cgimage.BitsPerPixel == 8)
				{
					for (int index = 0; index < height; index++)
					{
						int num = sourceStream.Read(rawRGB, 0, rawRGB.Length);
						firstColor.Write(rawRGB, 0, rawRGB.Length);
					}
				}
				else
				{
					for (int index = 0; index < height; index++)
					{
						sourceStream.Read(rawRGB, 0, rawRGB.Length);
						// Packs pixels in place from a 4-byte to a 3-byte stride, dropping each
						// fourth byte; pixel 0 is already at offset 0, so i starts at 1, e.g. i=2
						// moves bytes 8-10 to 6-8.
						for (int i = 1; i < width; i++)
						{
							rawRGB[3 * i] = rawRGB[4 * i];
							rawRGB[3 * i + 1] = rawRGB[4 * i + 1];
							rawRGB[3 * i + 2] = rawRGB[4 * i + 2];
						}
						firstColor.Write(rawRGB, 0, width * 3);
					}
				}
			}
			else
			{
				for (int index = 0; index < height; index++)
				{
					sourceStream.Read(rawRGB, 0, rawRGB.Length);
					firstColor.Write(rawRGB, 0, rawRGB.Length);
				}
			}
			// Releases the stream and native-backed objects created above.
			sourceStream.Dispose();
			componentData.Dispose();
			cgimage.Dispose();
			image.Dispose();
			data.Dispose();
		}
	}
}
