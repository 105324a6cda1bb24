/*
 * Supplies packed 1, 2, 4 or 8-bit palette indices to ProcessQueue's nearest-neighbour palette
 * lookup. The constructor derives the mask, the samples per byte and the byte-aligned row stride
 * from the bit depth. OpenOutline then unpacks one index, high bits first, from the first strip of
 * the image stream.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class BuilderProvider : ProcessQueue
	{
		internal BuilderProvider(PdfVisualImage image, AssistantAttribute transformation, byte[] indexData, byte background) : base(image, transformation, indexData, background)
		{
			this.lockCount = 1;
			this.bitsPerComponent = image.BitsPerComponent;
			this.samplesPerByte = 8 / this.bitsPerComponent;
			switch (this.bitsPerComponent)
			{
			case 1:
				this.bitMask = 1;
				this.bytesPerRow = (image.Width + 7) / 8;
				return;
			case 2:
				this.bitMask = 3;
				this.bytesPerRow = (image.Width + 3) / 4;
				return;
			case 4:
				this.bitMask = 15;
				this.bytesPerRow = (image.Width + 1) / 2;
				return;
			default:
				this.bitMask = byte.MaxValue;
				this.bytesPerRow = image.Width;
				return;
			}
		}

		internal override int OpenOutline(int x, int y)
		{
			// This method does no clamping of its own; ProcessQueue clamps the column and row
			// before it calls here.
			return (int)(((PdfImageStream)base.FreeServer.ImageStream).Strips[0][y * this.bytesPerRow + x / this.samplesPerByte] >> (this.samplesPerByte - 1 - x % this.samplesPerByte) * this.bitsPerComponent & this.bitMask);
		}

		private int bitMask;

		private int samplesPerByte;

		private int bytesPerRow;

		private int bitsPerComponent;
	}
}
