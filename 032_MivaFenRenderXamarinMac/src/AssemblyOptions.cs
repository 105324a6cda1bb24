/*
 * Reads single samples, or rectangles of samples, from a buffer that packs 1, 2, 4 or 8 bits per
 * sample, with each row rounded up to whole bytes. The constructor derives the mask, the samples
 * per byte and the row stride from the image's bit depth. OpenOutline and SearchOutline then clamp
 * coordinates to the inherited bounds previousNames and firstPropStore and unpack values from the
 * inherited currentValues buffer.
 */
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class AssemblyOptions : MethodDictionary
	{
		internal AssemblyOptions(PdfVisualImage image, AssistantAttribute transformation, DialogList filter, byte[] indexData, byte alpha) : base(image, transformation, filter, indexData, alpha)
		{
			this.lockCount = 1;
			this.bitsPerComponent = image.BitsPerComponent;
			// Only depths 1, 2, 4 and 8 divide 8 evenly, and depth 8 gives one sample per byte.
			this.samplesPerByte = 8 / this.bitsPerComponent;
			switch (this.bitsPerComponent)
			{
			case 1:
				this.bitMask = 1;
				// Rows round up to whole bytes, so 10 one-bit samples need (10 + 7) / 8 = 2 bytes.
				this.bytesPerRow = (this.previousNames + 7) / 8;
				return;
			case 2:
				this.bitMask = 3;
				this.bytesPerRow = (this.previousNames + 3) / 4;
				return;
			case 4:
				this.bitMask = 15;
				this.bytesPerRow = (this.previousNames + 1) / 2;
				return;
			default:
				this.bitMask = byte.MaxValue;
				return;
			}
		}

		internal override int OpenOutline(int x, int y)
		{
			if (x < 0)
			{
				x = 0;
			}
			if (x >= this.previousNames)
			{
				x = this.previousNames - 1;
			}
			if (y < 0)
			{
				y = 0;
			}
			if (y >= this.firstPropStore)
			{
				y = this.firstPropStore - 1;
			}
			// Samples are stored high bits first. With 2 bits per sample and x = 5, the code reads
			// byte 5 / 4 = 1 of the row, where sampleIndex is 1 and the shift is (4 - 1 - 1) * 2 =
			// 4, so it returns bits 5..4.
			int byteIndex = y * this.bytesPerRow + x / this.samplesPerByte;
			int sampleIndex = x % this.samplesPerByte;
			int shift = (this.samplesPerByte - 1 - sampleIndex) * this.bitsPerComponent;
			return (int)(this.currentValues[byteIndex] >> shift & (int)this.bitMask);
		}

		/// <summary>
		/// Fills values row by row with width * height samples. Each coordinate is clamped
		/// separately, so positions outside the image repeat the nearest edge sample.
		/// </summary>
		internal override void SearchOutline(int x, int y, int width, int height, byte[] values)
		{
			for (int i = 0; i < height; i++)
			{
				int row = y + i;
				if (row < 0)
				{
					row = 0;
				}
				if (row >= this.firstPropStore)
				{
					row = this.firstPropStore - 1;
				}
				for (int j = 0; j < width; j++)
				{
					int column = x + j;
					if (column < 0)
					{
						column = 0;
					}
					if (column >= this.previousNames)
					{
						column = this.previousNames - 1;
					}
					int byteIndex = row * this.bytesPerRow + column / this.samplesPerByte;
					int sampleIndex = column % this.samplesPerByte;
					int shift = (this.samplesPerByte - 1 - sampleIndex) * this.bitsPerComponent;
					values[i * width + j] = (byte)(this.currentValues[byteIndex] >> shift & (int)this.bitMask);
				}
			}
		}

		private int bitMask;

		private int samplesPerByte;

		private int bytesPerRow;

		private int bitsPerComponent;
	}
}
