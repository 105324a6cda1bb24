/*
 * Unpacks palette indices stored at 1, 2, 4 or 8 bits per pixel for TextFileOptions' bilinear
 * sampling; the constructor fixes the mask, pixels per byte and row stride that CloseContext uses.
 */
using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class ComponentOptions : TextFileOptions
	{
		private int previousOutput;

		private int activeLock;

		private int lastNames;

		private int rootSession;

		internal ComponentOptions(PdfVisualImage previousOutput, DriveInvoker activeLock, byte[] lastNames, byte firstColor)
			: base(previousOutput, activeLock,lastNames, firstColor)
		{
			propStorePosition = 1;
			rootSession = previousOutput.BitsPerComponent;
			this.activeLock = 8 / rootSession;
			switch (rootSession)
			{
			case 1:
				this.previousOutput = 1;
				// Rows are padded to whole bytes: width 10 at 1 bit needs (10 + 7) / 8 = 2 bytes.
				this.lastNames = ((previousOutput.Width + 7) / 8);
				break;
			case 2:
				this.previousOutput = 3;
				this.lastNames = ((previousOutput.Width + 3) / 4);
				break;
			case 4:
				this.previousOutput = 15;
				this.lastNames = ((previousOutput.Width + 1) / 2);
				break;
			default:
				// Depth 8 takes one byte per pixel in a row.
				this.previousOutput = 255;
				this.lastNames = previousOutput.Width;
				break;
			}
		}

		internal override int CloseContext(int previousOutput, int activeLock)
		{
			byte[] strip = (previousAddress.ImageStream as PdfImageStream).Strips[0];
			int byteIndex = activeLock * lastNames + previousOutput / this.activeLock;
			int pixelInByte = previousOutput % this.activeLock;
			// The leftmost pixel sits in the high bits: at 2 bits, pixel 1 of a byte shifts by (4
			// - 1 - 1) * 2 = 4 before masking with 3.
			int shift = (this.activeLock - 1 - pixelInByte) * rootSession;
			return (strip[byteIndex] >> shift) & this.previousOutput;
		}
	}
}
