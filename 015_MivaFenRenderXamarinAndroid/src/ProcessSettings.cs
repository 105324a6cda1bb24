/*
 * Fills a run of pixels by nearest sampling from a four-byte-per-pixel image, with no blending.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class ProcessSettings : StoreTree
	{
		internal ProcessSettings(MivaFen.Content.PdfVisualImage image, DeviceDictionary mapping, byte alpha) : base(image, mapping, alpha)
		{
			this.nextName = 4;
		}
		internal override void CleanTeltanex(int[] pixels, int offset, int x, int y, int count)
		{
			this.currentPropStore.DeleteAction((double)x + this.generatorInstance, (double)y + this.lineDisposed, count);
			byte[] data = (this.nextMessage.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
			int width = this.nextMessage.Width;
			int height = this.nextMessage.Height;
			do
			{
				int index;
				int fixedX = 0;
				int fixedY = 0;
				this.currentPropStore.CopyAddin(ref fixedX, ref fixedY);
				// Drops the fraction bits, so fixed value 896 picks texel 3.
				int sampleX = fixedX >> 8;
				int sampleY = fixedY >> 8;
				if (sampleX < 0)
				{
					sampleX = 0;
				}
				if (sampleX >= width)
				{
					sampleX = width - 1;
				}
				if (sampleY < 0)
				{
					sampleY = 0;
				}
				if (sampleY >= height)
				{
					sampleY = height - 1;
				}
				// Positions are clamped to the image and rows are flipped before indexing.
				index = ((this.nextMessage.Height - sampleY - 1) * width + sampleX) * this.nextName;
				// Byte 3 becomes alpha unchanged, without nameLength scaling; bytes 0 to 2 become
				// red, green and blue.
				pixels[offset] = (((int)data[index + 3] << 24) + ((int)data[index] << 16) + ((int)data[index + 1] << 8) + (int)data[index + 2]);
				offset++;
				this.currentPropStore = DeviceDictionary.QuotePath(this.currentPropStore);
				count--;
			}
			while (count > 0);
		}
	}
}
