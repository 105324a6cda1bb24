/*
 * Gives an image a uniform opacity through its soft mask. Without an SMask, it creates an 8-bit
 * DeviceGray mask of width × height bytes that all hold the opacity value. With one, it sets every
 * nonzero mask byte to that value, keeps zero bytes, and recompresses the mask.
 */
using System.Runtime.CompilerServices;
using MivaFen;
using MivaFen.Actions;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Interactive;
using MivaFen.Core.Objects;
using MivaFen.Core.Security;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
	internal class FormSite
	{
		internal static void RemoveDevice(PdfCosStream image, double opacity)
		{
			// Width and height default to 0 when they are missing, which produces an empty mask.
			int width = image.EditDomain(ReferenceFactory.SelectSymbol(25026), 0);
			int height = image.EditDomain(ReferenceFactory.SelectSymbol(25039), 0);
			PdfCosStream softMask = image[PdfNames.SMask] as PdfCosStream;
			if (softMask == null)
			{
				PdfBlockStream maskData = new PdfBlockStream();
				int index = 0;
				while (index < width * height)
				{
					// Opacity is expected in 0..1 so the result fits a byte. It is scaled and
					// rounded, so 0.5 gives 255 × 0.5 + 0.5 = 128.
					maskData.WriteByte((byte)(255.0 * opacity + 0.5));
					index++;
				}
				softMask = new PdfCosStream();
				softMask[PdfNames.Width] = new PdfCosNumber((double)width);
				softMask[PdfNames.Height] = new PdfCosNumber((double)height);
				softMask[PdfNames.BitsPerComponent] = new PdfCosNumber(8.0);
				softMask[PdfNames.Filter] = PdfNames.FlateDecode;
				softMask[PdfNames.Subtype] = PdfNames.Image;
				softMask[PdfNames.ColorSpace] = PdfNames.DeviceGray;
				softMask.InternalStream = MivaFen.Core.Filters.Filter.ReduceSymbol(maskData);
				softMask[PdfNames.Length] = new PdfCosNumber((double)softMask.Stream.Length);
				image[PdfNames.SMask] = softMask;
				return;
			}
			PdfStream decodedMask = softMask.DecodedStream;
			byte maskValue = (byte)(255.0 * opacity + 0.5);
			for (int i = 0; i < decodedMask.Length; i++)
			{
				// Zero bytes stay zero, so fully transparent areas of the existing mask remain
				// transparent.
				if (decodedMask.Peek() != 0)
				{
					decodedMask.WriteByte(maskValue);
				}
				else
				{
					decodedMask.WriteByte(0);
				}
			}
			softMask.InternalStream = MivaFen.Core.Filters.Filter.ReduceSymbol(decodedMask);
			softMask[PdfNames.Length] = new PdfCosNumber((double)softMask.Stream.Length);
		}
	}
}
