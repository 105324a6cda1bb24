/*
 * Reads one indexed sample at a pixel from an image strip. Samples are packed 1, 2 or 4 bits each,
 * and any other depth is read as whole bytes.
 */
using MivaFen.Content;
using MivaFen.Core;
namespace MivaFen.Render.Mono;

internal class GroupProvider : ResourceTree
{
	private int sampleMask;

	private int samplesPerByte;

	private int bytesPerRow;

	private int bitsPerComponent;

	internal GroupProvider(PdfVisualImage image, TextFileManager interpolator, byte[] palette, byte alpha)
		: base(image, interpolator, palette, alpha)
	{
		cancelHeader = 1;
		bitsPerComponent = image.BitsPerComponent;
		// With 2 bits per component, 8 / 2 gives 4 samples per byte.
		samplesPerByte = 8 / bitsPerComponent;
		switch (bitsPerComponent)
		{
		case 1:
			sampleMask = 1;
			// Rows are padded to whole bytes, so a width of 10 at 1 bit needs (10 + 7) / 8 = 2
			// bytes.
			bytesPerRow = (image.Width + 7) / 8;
			break;
		case 2:
			sampleMask = 3;
			bytesPerRow = (image.Width + 3) / 4;
			break;
		case 4:
			sampleMask = 15;
			bytesPerRow = (image.Width + 1) / 2;
			break;
		default:
			sampleMask = 255;
			bytesPerRow = image.Width;
			break;
		}
	}

	internal override int SplitProcess(int x, int y)
	{
		byte[] data = (outputHandle.ImageStream as PdfImageStream).Strips[0];
		// Rows are stored top-down, with bytesPerRow bytes each.
		int index = y * bytesPerRow + x / samplesPerByte;
		int position = x % samplesPerByte;
		// The leftmost sample sits in the high bits. With 2 bits and x = 5, the sample is in byte
		// 1 at position 1, giving shift (4 - 1 - 1) * 2 = 4 and mask 3.
		int shift = (samplesPerByte - 1 - position) * bitsPerComponent;
		return (data[index] >> shift) & sampleMask;
	}
}
