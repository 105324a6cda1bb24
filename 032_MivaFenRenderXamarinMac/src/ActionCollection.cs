/*
 * Unpacks palette indexes stored at 1, 2 or 4 bits per pixel from the first strip of the image
 * stream, for the ViewLayout base that receives the palette. The constructor fixes the mask, the
 * pixels per byte and the row stride once, and each ProcessImage call then extracts one index.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac;

internal class ActionCollection : ViewLayout
{
	private int bitMask;

	private int pixelsPerByte;

	private int bytesPerRow;

	private int bitsPerComponent;

	internal ActionCollection(PdfVisualImage image, ImageToken transform, byte[] palette, byte alpha)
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
		// Earlier pixels sit in higher bits: with 2 bits per component, column 5 is byte 1, slot
		// 1, shift (4-1-1)*2 = 4 and mask 3.
		int shift = (pixelsPerByte - 1 - pixelInByte) * bitsPerComponent;
		if (byteIndex < 0 || byteIndex >= strips.Length)
		{
			return 0;
		}
		return (strips[byteIndex] >> shift) & bitMask;
	}
}
