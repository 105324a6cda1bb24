/*
 * Fills line pixels of backBuffer from index rType onward by sampling the first strip of the image
 * stream, with root supplying each pixel's source position and SearchTreeNode stepping it to the
 * next one.
 */
using System;
using System.Linq;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class MethodContext : RegistrySerializer
	{
		internal MethodContext(MivaFen.Content.PdfVisualImage backBuffer, ClientService renderingContext, byte clear)
			: base(backBuffer, renderingContext, clear)
		{
			this.colorDepth = 4;
		}

		internal override void UncheckDrive(int[] backBuffer, int rType, int stride, int rOffset, int line)
		{
			this.root.CloneActivator(stride + this.tickQueue, rOffset + this.clock, line);

			byte[] spectrum = (this.renderingContext.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
			int width = this.renderingContext.Width;
			int height = this.renderingContext.Height;

			do
			{
				int rgbaOffset;
				int imageX = 0, imageY = 0;

				this.root.FreePane(ref imageX, ref imageY);

				// Shifting right by 8 divides by 256, so an imageX of 640 gives column 2.
				int offsetX = imageX >> 8;
				int offsetY = imageY >> 8;

				//validate
				offsetX = Math.Max(offsetX, 0);
				offsetX = Math.Min(offsetX, width - 1);
				offsetY = Math.Max(offsetY, 0);
				offsetY = Math.Min(offsetY, height - 1);

				// Rows are read flipped: with height 10, offsetY 0 reads stored row 9; each pixel
				// takes 4 bytes.
				rgbaOffset = (((this.renderingContext.Height - offsetY - 1) * width) + offsetX) * colorDepth;

				// Byte 3 goes to the top 8 bits, followed by bytes 0, 1 and 2.
				backBuffer[rType] = (spectrum[rgbaOffset + 3] << 24) + (spectrum[rgbaOffset + 0] << 16) + (spectrum[rgbaOffset + 1] << 8) + spectrum[rgbaOffset + 2];

				rType += 1;

				this.root = ClientService.SearchTreeNode(this.root);
				line -= 1;
			}
			while (line > 0);
		}
	}
}
