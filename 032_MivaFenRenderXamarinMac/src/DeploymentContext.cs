/*
 * Reads palette indexes packed at 1, 2 or 4 bits per pixel from the first strip, for the
 * palette-based bilinear sampler it extends. The constructor fixes the mask, the pixels per byte
 * and the row stride, and each ProcessImage call extracts one index.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac;

internal class DeploymentContext : NetworkResolver
{
	private int bitMask;

	private int pixelsPerByte;

	private int bytesPerRow;

	private int bitsPerComponent;

	internal DeploymentContext(PdfVisualImage image, ImageToken transform, byte[] palette, byte alpha)
		: base(image, transform, palette, alpha)
	{
		nextKeywords = 1;
		bitsPerComponent = image.BitsPerComponent;
		pixelsPerByte = 8 / bitsPerComponent;
		switch (bitsPerComponent)
		{
		case 1:
			bitMask = 1;
			bytesPerRow = (image.Width + 7) / 8;
			break;
		case 2:
			bitMask = 3;
			bytesPerRow = (image.Width + 3) / 4;
			break;
		case 4:
			bitMask = 15;
			bytesPerRow = (image.Width + 1) / 2;
			break;
		default:
			bitMask = 255;
			break;
		}
	}

	internal override int ProcessImage(int column, int row)
	{
		byte[] strips = (currentHandler.ImageStream as PdfImageStream).Strips[0];
		int byteIndex = row * bytesPerRow + column / pixelsPerByte;
		int pixelInByte = column % pixelsPerByte;
		// Earlier pixels sit in higher bits: at 4 bits, column 3 is byte 1, slot 1, shift
		// (2-1-1)*4 = 0 and mask 15.
		int shift = (pixelsPerByte - 1 - pixelInByte) * bitsPerComponent;
		if (byteIndex < 0 || byteIndex >= strips.Length)
		{
			return 0;
		}
		return (strips[byteIndex] >> shift) & bitMask;
	}
}
