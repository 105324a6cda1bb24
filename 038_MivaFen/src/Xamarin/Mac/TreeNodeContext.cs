/*
 * Reads an image dictionary's colour space, height and DecodeParms ColorTransform once in the
 * constructor, then decodes an image stream through AppKit and CoreGraphics and writes its raw
 * pixel rows into a PDF stream. ChangeNode relies on the hasFourComponents flag set by the
 * constructor to choose between copying whole rows and packing four-byte pixels down to three.
 */
using System.IO;
using AppKit;
using CoreGraphics;
using Foundation;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Mac
{
	internal class TreeNodeContext
	{
		private PdfCosDictionary imageDictionary;

		private bool hasFourComponents;

		private int height;

		private int colorTransform;

		private bool printServer;

		internal TreeNodeContext(PdfCosDictionary imageDictionary)
		{
			this.imageDictionary = imageDictionary;
			// Stays -1 when the dictionary is null or has no DecodeParms dictionary.
			colorTransform = -1;
			if (this.imageDictionary != null)
			{
				this.imageDictionary.AddDomain(FileCollection.DetachQueue(1384), "");
				hasFourComponents = HasFourComponents(this.imageDictionary);
				height = this.imageDictionary.OrderStub(PdfNames.Height, -1);
				PdfCosDictionary decodeParms = this.imageDictionary[PdfNames.DecodeParms] as PdfCosDictionary;
				if (decodeParms != null)
				{
					colorTransform = decodeParms.OrderStub(PdfNames.ColorTransform, -1);
				}
			}
		}

		/// <summary>
		/// Returns a new PdfBlockStream filled by the overload below.
		/// </summary>
		internal PdfStream ChangeNode(Stream imageStream, bool firstOption, bool secondOption)
		{
			PdfBlockStream pdfBlockStream = new PdfBlockStream();
			ChangeNode(imageStream, pdfBlockStream, firstOption, secondOption);
			return pdfBlockStream;
		}

		internal void ChangeNode(Stream imageStream, PdfStream output, bool firstOption, bool secondOption)
		{
			NSImage nSImage = NSImage.FromStream(imageStream);
			CGImage cGImage = nSImage.CGImage;
			NSData nSData = cGImage.DataProvider.CopyData();
			Stream stream = nSData.AsStream();
			// Each read takes one full row of BytesPerRow bytes, which can include row padding.
			byte[] row = new byte[(long)cGImage.BytesPerRow];
			int rowCount = (int)cGImage.Height;
			int width = (int)cGImage.Width;
			if (!hasFourComponents)
			{
				// At 8 bits per pixel each row is copied whole, padding included.
				if (cGImage.BitsPerPixel == 8)
				{
					for (int i = 0; i < rowCount; i++)
					{
						stream.Read(row, 0, row.Length);
						output.Write(row, 0, row.Length);
					}
				}
				else
				{
					// Packs each four-byte pixel into three bytes in place. Pixel 0 already sits
					// at bytes 0 to 2, so k starts at 1, and because 3k never exceeds 4k no source
					// byte is overwritten before it is read. Example: with width 2, bytes 4 to 6
					// move to 3 to 5 and 6 bytes are written.
					for (int j = 0; j < rowCount; j++)
					{
						stream.Read(row, 0, row.Length);
						for (int k = 1; k < width; k++)
						{
							row[3 * k] = row[4 * k];
							row[3 * k + 1] = row[4 * k + 1];
							row[3 * k + 2] = row[4 * k + 2];
						}
						output.Write(row, 0, width * 3);
					}
				}
			}
			else
			{
				// Four-component images are copied row by row without repacking.
				for (int l = 0; l < rowCount; l++)
				{
					stream.Read(row, 0, row.Length);
					output.Write(row, 0, row.Length);
				}
			}
			// Disposes the objects in the reverse order of their creation.
			stream.Dispose();
			nSData.Dispose();
			cGImage.Dispose();
			nSImage.Dispose();
		}

		internal bool PrintServer
		{
			get
			{
				return printServer;
			}
			set
			{
				printServer = value;
			}
		}

		/// <summary>
		/// Returns true when ColorSpace is one of two given names, or an array whose first entry is
		/// a third name and whose second entry is a stream with N equal to 4; in every other case
		/// it returns false.
		/// </summary>
		private bool HasFourComponents(PdfCosDictionary dictionary)
		{
			bool result = false;
			PdfCosName pdfCosName = dictionary[PdfNames.ColorSpace] as PdfCosName;
			if (pdfCosName != null)
			{
				result = (pdfCosName.Value == FileCollection.DetachQueue(15618) || pdfCosName.Value == FileCollection.DetachQueue(78180));
			}
			else
			{
				PdfCosArray pdfCosArray = dictionary[PdfNames.ColorSpace] as PdfCosArray;
				if (pdfCosArray != null && pdfCosArray.Length > 0)
				{
					pdfCosName = (pdfCosArray[0] as PdfCosName);
					if (pdfCosName != null && pdfCosName.Value == FileCollection.DetachQueue(33337))
					{
						PdfCosStream pdfCosStream = pdfCosArray[1] as PdfCosStream;
						if (pdfCosStream != null)
						{
							result = (pdfCosStream.OrderStub(PdfNames.N, 0) == 4);
						}
					}
				}
			}
			return result;
		}
	}
}
