/*
 * Reads palette indices packed at 1, 2, 4 or 8 bits per pixel from the layer's first strip, for
 * the bilinear sampling in WindowTree.ListConfig. The constructor derives a mask, the pixels per
 * byte and the row stride from the bit depth, and AddResource then pulls one index out of its
 * byte.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Uwp
{
	internal class BookmarkScope : WindowTree
	{
		private int filterCollection;
		private int indirectObject;
		private int totalObjects;
		private int docProperties;
		internal BookmarkScope(PdfVisualImage layer, VectorStack timer, byte[] palette, byte opacity) : base(layer, timer, palette, opacity)
		{
			this.rootTimer = 1;
			this.docProperties = layer.BitsPerComponent;
			// This is the number of pixels per byte. At 4 bits that is 2, and a 5-pixel row then
			// takes (5+1)/2 = 3 bytes.
			this.indirectObject = 8 / this.docProperties;
			int bitsPerComponent = this.docProperties;
			if (bitsPerComponent != 1)
			{
				if (bitsPerComponent != 2)
				{
					if (bitsPerComponent != 4)
					{
						this.filterCollection = 255;
						this.totalObjects = layer.Width;
					}
					else
					{
						this.filterCollection = 15;
						this.totalObjects = (layer.Width + 1) / 2;
					}
				}
				else
				{
					this.filterCollection = 3;
					this.totalObjects = (layer.Width + 3) / 4;
				}
			}
			else
			{
				this.filterCollection = 1;
				this.totalObjects = (layer.Width + 7) / 8;
			}
		}

		internal override int AddResource(int x, int y)
		{
			byte[] array = ((PdfImageStream)this.objState.ImageStream).Strips[0];
			int num = y * this.totalObjects + x / this.indirectObject;
			int num2 = x % this.indirectObject;
			// The leftmost pixel sits in the high bits. At 2 bits, x = 5 reads byte 1 with shift
			// (4-1-1)*2 = 4.
			int num3 = (this.indirectObject - 1 - num2) * this.docProperties;
			return (array[num] >> num3) & this.filterCollection;
		}
	}
}
