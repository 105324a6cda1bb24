using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.NetCore
{
	/// <summary>
	/// Sets a soft mask alpha on an image so the whole image draws at a given opacity, either by
	/// building a uniform mask or by rescaling an existing one.
	/// </summary>
	internal class ImageMaskHelper
	{
		#region library internal methods
		// Applies the given opacity to the image through its soft mask
		internal static void ApplyOpacity(PdfCosStream image, double opacity)
		{
			int width = image.GetKeyValueAsInteger("/Width", 0);
			int height = image.GetKeyValueAsInteger("/Height", 0);
			PdfCosStream alphaMask = image[PdfNames.SMask] as PdfCosStream;

			// Create the SMask if it doesn't exist
			if (alphaMask == null)
			{
				// Generate the mask image
				PdfBlockStream alphaMaskData = new PdfBlockStream();
				for (int pos = 0; pos < (width * height); pos++)
				{
					// Opacity maps to a byte with rounding, so 0.5 gives 128 and 1.0 gives 255.
					// Width or height of 0 yields an empty mask.
					alphaMaskData.WriteByte((byte)(255.0 * opacity + 0.5));
				}

				// Create a Mask image
				alphaMask = new PdfCosStream();
				alphaMask[PdfNames.Width] = new PdfCosNumber(width);
				alphaMask[PdfNames.Height] = new PdfCosNumber(height);
				alphaMask[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
				alphaMask[PdfNames.Filter] = PdfNames.FlateDecode;
				alphaMask[PdfNames.Subtype] = PdfNames.Image;
				alphaMask[PdfNames.ColorSpace] = PdfNames.DeviceGray;
				// The mask's stream length is only known after the data is wrapped, so Length is
				// written after this line.
				alphaMask.InternalStream = StreamFilters.FlateEncode(alphaMaskData);
				alphaMask[PdfNames.Length] = new PdfCosNumber((double)alphaMask.Stream.Length);
				image[PdfNames.SMask] = alphaMask;
			}
			else
			{
				PdfStream alphaMaskStream = alphaMask.DecodedStream;
				byte alphaByte = (byte)(255.0 * opacity + 0.5);
				// Mask bytes that are exactly zero stay fully transparent, and every other byte is
				// replaced by the same alpha, not scaled by it.
				for (int pos = 0; pos < alphaMaskStream.Length; pos++)
				{
					// If it's fully transparent, then do not touch it. otherwise change the transparency level.
					if (alphaMaskStream.Peek() != 0)
					{
						alphaMaskStream.WriteByte(alphaByte);
					}
					else
					{
						alphaMaskStream.WriteByte(0);
					}
				}
				// The stream is replaced and Length is recomputed, because the rewritten data can
				// differ in size from the original.
				alphaMask.InternalStream = StreamFilters.FlateEncode(alphaMaskStream);
				alphaMask[PdfNames.Length] = new PdfCosNumber((double)alphaMask.Stream.Length);
			}

		}
		#endregion
	}
}
