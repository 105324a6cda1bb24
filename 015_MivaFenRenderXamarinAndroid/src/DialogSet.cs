/*
 * Fills a run of ARGB pixels by blending the four source texels around each mapped position of a
 * four-byte-per-pixel image, with edges clamped and rows flipped. An optional second sampler
 * renders a mask for the same run, and its low byte then replaces each output pixel's alpha.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class DialogSet : StoreTree
	{
		private StoreTree queryInitialized;
		internal DialogSet(MivaFen.Content.PdfVisualImage image, DeviceDictionary mapping, byte alpha, StoreTree maskSource) : base(image, mapping, alpha)
		{
			this.nextName = 4;
			this.queryInitialized = maskSource;
		}
		internal override void CleanTeltanex(int[] pixels, int offset, int x, int y, int count)
		{
			this.currentPropStore.DeleteAction((double)x + this.generatorInstance, (double)y + this.lineDisposed, count);
			byte[] data = (this.nextMessage.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
			int width = this.nextMessage.Width;
			int height = this.nextMessage.Height;
			int[] accum = new int[4];
			int[] mask = new int[count];
			int index;
			int start = offset;
			// The mask is drawn first into its own buffer, and start keeps the run's first index
			// for the later alpha pass.
			if (this.queryInitialized != null)
			{
				this.queryInitialized.CleanTeltanex(mask, 0, x, y, count);
			}
			do
			{
				int fractionX = 0;
				int fractionY = 0;
				this.currentPropStore.CopyAddin(ref fractionX, ref fractionY);
				// After the offsets are removed, the integer parts pick the top-left texel and the
				// low bytes become blend fractions.
				fractionX -= this.filterList;
				fractionY -= this.activeOptions;
				int baseX = fractionX >> 8;
				int baseY = fractionY >> 8;
				accum[0] = (accum[1] = (accum[2] = (accum[3] = 32768)));
				fractionX &= 255;
				fractionY &= 255;
				int weight;
				// Clamping each neighbour to the image makes positions past an edge repeat the
				// border texel.
				int sampleX = baseX;
				if (sampleX < 0)
				{
					sampleX = 0;
				}
				if (sampleX >= width)
				{
					sampleX = width - 1;
				}
				int sampleY = baseY;
				if (sampleY < 0)
				{
					sampleY = 0;
				}
				if (sampleY >= height)
				{
					sampleY = height - 1;
				}
				// With width 10, height 5, sampleY 0, sampleX 2 and 4 bytes per pixel, the index
				// is ((5 - 0 - 1) * 10 + 2) * 4 = 168.
				index = ((this.nextMessage.Height - sampleY - 1) * width + sampleX) * this.nextName;
				// The four weights are (L - fx)(L - fy), fx(L - fy), (L - fx)fy and fx·fy, where L
				// is lastMessage.
				weight = (this.lastMessage - fractionX) * (this.lastMessage - fractionY);
				// A texel whose fourth byte is 0 adds white to the colour channels and nothing to
				// alpha.
				if ((int)data[index + 3] == 0)
				{
					accum[0] += weight * 255;
					accum[1] += weight * 255;
					accum[2] += weight * 255;
				}
				else
				{
					accum[0] += weight * (int)data[index++];
					accum[1] += weight * (int)data[index++];
					accum[2] += weight * (int)data[index++];
					accum[3] += weight * (int)data[index];
				}
				sampleX = baseX + 1;
				if (sampleX < 0)
				{
					sampleX = 0;
				}
				if (sampleX >= width)
				{
					sampleX = width - 1;
				}
				index = ((this.nextMessage.Height - sampleY - 1) * width + sampleX) * this.nextName;
				weight = fractionX * (this.lastMessage - fractionY);
				if ((int)data[index + 3] == 0)
				{
					accum[0] += weight * 255;
					accum[1] += weight * 255;
					accum[2] += weight * 255;
				}
				else
				{
					accum[0] += weight * (int)data[index++];
					accum[1] += weight * (int)data[index++];
					accum[2] += weight * (int)data[index++];
					accum[3] += weight * (int)data[index];
				}
				sampleX = baseX;
				if (sampleX < 0)
				{
					sampleX = 0;
				}
				if (sampleX >= width)
				{
					sampleX = width - 1;
				}
				sampleY = baseY + 1;
				if (sampleY < 0)
				{
					sampleY = 0;
				}
				if (sampleY >= height)
				{
					sampleY = height - 1;
				}
				index = ((this.nextMessage.Height - sampleY - 1) * width + sampleX) * this.nextName;
				weight = (this.lastMessage - fractionX) * fractionY;
				if ((int)data[index + 3] == 0)
				{
					accum[0] += weight * 255;
					accum[1] += weight * 255;
					accum[2] += weight * 255;
				}
				else
				{
					accum[0] += weight * (int)data[index++];
					accum[1] += weight * (int)data[index++];
					accum[2] += weight * (int)data[index++];
					accum[3] += weight * (int)data[index];
				}
				sampleX = baseX + 1;
				if (sampleX < 0)
				{
					sampleX = 0;
				}
				if (sampleX >= width)
				{
					sampleX = width - 1;
				}
				index = ((this.nextMessage.Height - sampleY - 1) * width + sampleX) * this.nextName;
				weight = fractionX * fractionY;
				if ((int)data[index + 3] == 0)
				{
					accum[0] += weight * 255;
					accum[1] += weight * 255;
					accum[2] += weight * 255;
				}
				else
				{
					accum[0] += weight * (int)data[index++];
					accum[1] += weight * (int)data[index++];
					accum[2] += weight * (int)data[index++];
					accum[3] += weight * (int)data[index];
				}
				// Each sum is shifted right by 16, alpha is further scaled by nameLength / 255,
				// and the result is packed as A, R, G, B.
				pixels[offset] = (((accum[3] >> 16) * this.nameLength / 255 << 24) + ((accum[0] >> 16 << 16) + (accum[1] >> 16 << 8)) + (accum[2] >> 16));
				offset++;
				this.currentPropStore = DeviceDictionary.QuotePath(this.currentPropStore);
				count--;
			}
			while (count > 0);
			if (this.queryInitialized != null)
			{
				for (int i = 0; i < mask.Length; i++)
				{
					// Keeps the colour bits and replaces the alpha; a mask byte of 200 with
					// nameLength 255 gives (51000 + 255) >> 8 = 200.
					pixels[start + i] = ((pixels[start + i] & 16777215) + ((mask[i] & 255) * this.nameLength + 255 >> 8 << 24));
				}
			}
		}
	}
}
