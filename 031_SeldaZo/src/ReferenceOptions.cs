/*
 * Decodes packed palette indices for FileTree's weighted filter. Every coordinate is clamped to
 * the image, so taps beyond an edge repeat the border sample. It also copies a rectangle of
 * decoded indices into a byte buffer.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace SeldaZo
{
	internal class ReferenceOptions : FileTree
	{
		private int sampleMask;

		private int samplesPerByte;

		private int rowStride;

		private int bitsPerSample;

		internal ReferenceOptions(PdfVisualImage image, ConnectionFactory mapper, OptionsService options, byte[] palette, byte alpha)
			: base(image, mapper, options, palette, alpha)
		{
			syncObjectHandle = 1;
			bitsPerSample = image.BitsPerComponent;
			samplesPerByte = 8 / bitsPerSample;
			switch (bitsPerSample)
			{
			case 1:
				sampleMask = 1;
				// Rows are padded to whole bytes. For example, width 5 at 2 bits needs (5 + 3) / 4
				// = 2 bytes.
				rowStride = (this.propStoreAvailable + 7) / 8;
				break;
			case 2:
				sampleMask = 3;
				rowStride = (this.propStoreAvailable + 3) / 4;
				break;
			case 4:
				sampleMask = 15;
				rowStride = (this.propStoreAvailable + 1) / 2;
				break;
			default:
				sampleMask = 255;
				rowStride = this.propStoreAvailable;
				break;
			}
		}

		internal override int UncheckTextFile(int x, int y)
		{
			// Because of this clamping, FileTree's tap loops can run past the image edges without
			// their own range checks.
			if (x < 0)
			{
				x = 0;
			}
			if (x >= propStoreAvailable)
			{
				x = propStoreAvailable - 1;
			}
			if (y < 0)
			{
				y = 0;
			}
			if (y >= nodeCount)
			{
				y = nodeCount - 1;
			}
			int index = y * rowStride + x / samplesPerByte;
			int position = x % samplesPerByte;
			int shift = (samplesPerByte - 1 - position) * bitsPerSample;
			return (this.colorHeader[index] >> shift) & sampleMask;
		}

		internal override void IncreasePlugin(int x, int y, int width, int height, byte[] buffer)
		{
			// Fills the buffer row by row, width entries per row, so it must hold at least width ×
			// height bytes. Unlike the filter path, y is not flipped here.
			for (int i = 0; i < height; i++)
			{
				int sourceY = y + i;
				if (sourceY < 0)
				{
					sourceY = 0;
				}
				if (sourceY >= this.nodeCount)
				{
					sourceY = this.nodeCount - 1;
				}
				for (int j = 0; j < width; j++)
				{
					int sourceX = x + j;
					if (sourceX < 0)
					{
						sourceX = 0;
					}
					if (sourceX >= this.propStoreAvailable)
					{
						sourceX = this.propStoreAvailable - 1;
					}
					int index = sourceY * rowStride + sourceX / samplesPerByte;
					int position = sourceX % samplesPerByte;
					int shift = (samplesPerByte - 1 - position) * bitsPerSample;
					buffer[i * width + j] = (byte)((this.colorHeader[index] >> shift) & sampleMask);
				}
			}
		}
	}
}
