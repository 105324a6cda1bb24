using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Xamarin.Mac
{
	class RegistryResolver
	{
		public RegistryResolver()
		{ }

		/// <summary>
		/// Applies the opacity to the image through its soft mask.
		/// </summary>
		/// <param name="image">The image.</param>
		/// <param name="opacity">The opacity, from 0 to 1.</param>
		internal static void ResolveMemory(PdfCosStream image, double opacity)
		{
			// A missing Width or Height gives 0, and then a new mask holds no bytes.
			int width = image.FindFunction("Width", 0);
			int height = image.FindFunction("Height", 0); 

			PdfCosStream softMask = image[PdfNames.SMask] as PdfCosStream;

			if (softMask == null)
			{
				// No SMask... create one.

				PdfBlockStream maskData = new PdfBlockStream();

				for (int i = 0; i < width * height; i++)
				{
					// Rounds opacity to a byte, so 0.5 gives 128. Opacity outside 0–1 overflows
					// the byte cast.
					maskData.WriteByte((byte)(255 * opacity + 0.5));
				}

				softMask = new PdfCosStream();
				softMask[PdfNames.Width] = new PdfCosNumber(width);
				softMask[PdfNames.Height] = new PdfCosNumber(height);
				softMask[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
				softMask[PdfNames.Filter] = PdfNames.FlateDecode;
				softMask[PdfNames.Subtype] = PdfNames.Image;
				softMask[PdfNames.ColorSpace] = PdfNames.DeviceGray;
				softMask.InternalStream = MivaFen.Core.Filters.Filter.UnregisterOptions(maskData) as PdfStream;
				softMask[PdfNames.Length] = new PdfCosNumber(softMask.Stream.Length);

				image[PdfNames.SMask] = softMask;
			}
			else
			{
				// SMask exists, so modify it.

				PdfStream decodedMask = softMask.DecodedStream;

				byte alpha = (byte)(255 * opacity + 0.5);

				// Only non-zero mask bytes are set to the new alpha, so fully masked areas stay
				// hidden.
				for (int i = 0; i < decodedMask.Length; i++)
				{
					if (decodedMask.Peek() != 0)  // do not modify bytes used to hide image areas
					{
						decodedMask.WriteByte(alpha);
					}
					else
					{
						decodedMask.WriteByte(0);
					}
				}

				// The mask is re-encoded, and Length is reset from the new stream so the
				// dictionary matches its data.
				softMask.InternalStream = MivaFen.Core.Filters.Filter.UnregisterOptions(decodedMask) as PdfStream;
				softMask[PdfNames.Length] = new PdfCosNumber(softMask.Stream.Length);
			}
		}
	}
}
