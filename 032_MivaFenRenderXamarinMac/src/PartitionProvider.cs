/*
 * Renders a span of pixels from 4-byte image data with bilinear filtering, and can replace alpha
 * with values from a mask loader. For each pixel the mapper gives a fixed-point position with 8
 * fractional bits. The four surrounding texels are weighted by those fractions and summed into
 * four accumulators. Each result is packed as alpha, then first, second and third data bytes. When
 * a mask loader is set, it fills its own values for the same span first, and its low byte then
 * replaces each pixel's alpha.
 */
using System.Runtime.CompilerServices;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class PartitionProvider : BookmarkLoader
	{

		private BookmarkLoader node;

		internal PartitionProvider(MivaFen.Content.PdfVisualImage image, TemplateInvoker mapper, byte options, BookmarkLoader maskLoader)
			: base(image, mapper,  options)
		{

			// SelectAspect uses parentWrapper as bytes per pixel; 4 matches the four bytes read
			// per texel.
			this.parentWrapper = 4;

			this.node = maskLoader;
		}

		internal override void SelectAspect(int[] pixels, int offset, int x, int y, int count)
		{
			// The mapper receives the span start, offset by syncObjectInstance and cancelID, plus
			// the count, before AllocateToolbox is called for each pixel.
			this.rootKeywords.DisconnectForm(x + this.syncObjectInstance, y + this.cancelID, count);
			byte[] data = (this.cancelToken.ImageStream as MivaFen.Core.PdfImageStream).Strips[0] ;
			int width = this.cancelToken.Width;

			int height = this.cancelToken.Height;

			int[] sums = new int[4] ;

			int[] maskValues = new int[count] ;

			int start = offset;

			if (this.node != null)
			{
				this.node.SelectAspect(maskValues, 0, x, y, count);
			}
			do
			{
				int px = 0;

				int py = 0;

				this.rootKeywords.AllocateToolbox(ref px, ref py);
				

				// The position is shifted by lastWrapper and uriCache before being split into
				// texel and fraction.
				px -= this.lastWrapper;
				py -= this.uriCache;

				int col = px >> 8;

				int row = py >> 8;

				// 32768 is half of 1 << 16, so the final shift by 16 rounds to nearest instead of
				// truncating.
				sums[0] = sums[1] = sums[2] = sums[3] = 32768 ;
				// px and py become fractions 0–255; e.g. px 704 gives col 2 and fraction 192.
				px &= 255;
				py &= 255;
				// The left and top texels are weighted by nameInstance minus the fraction, and the
				// right and bottom texels by the fraction.
				int weightX = this.nameInstance - px;

				int weightY = this.nameInstance - py;

				int sampleX = col;

				if (sampleX < 0)
				{
					sampleX = 0;
				}
				if (sampleX >= width)
				{
					sampleX = width - 1;
				}
				int sampleY = row;

				if (sampleY < 0)
				{
					sampleY = 0;
				}
				if (sampleY >= height)
				{
					sampleY = height - 1;
				}
				// Rows are flipped, and the byte index is pixel index times parentWrapper.
				int pixelIndex = (this.cancelToken.Height - sampleY - 1) * width + sampleX;

				int byteIndex = pixelIndex * this.parentWrapper;

				int weight = weightX * weightY;

				// A texel outside the data or with alpha 0 adds white to the colour sums and
				// nothing to alpha.
				if (byteIndex < 0 || byteIndex + 3 >= data.Length || data[byteIndex + 3] == 0)
				{
					sums[0] += weight * 255;
					sums[1] += weight * 255;
					sums[2] += weight * 255;
				}
				else
				{
					sums[0] += weight * data[byteIndex++];
					sums[1] += weight * data[byteIndex++];
					sums[2] += weight * data[byteIndex++];
					sums[3] += weight * data[byteIndex];
				}
				// Top-right texel, weighted by px times weightY.
				sampleX = col + 1;
				if (sampleX < 0)
				{
					sampleX = 0;
				}
				if (sampleX >= width)
				{
					sampleX = width - 1;
				}
				pixelIndex = (this.cancelToken.Height - sampleY - 1) * width + sampleX;
				byteIndex = pixelIndex * this.parentWrapper;
				weight = px * weightY;
				if (byteIndex < 0 || byteIndex + 3 >= data.Length || data[byteIndex + 3] == 0)
				{
					sums[0] += weight * 255;
					sums[1] += weight * 255;
					sums[2] += weight * 255;
				}
				else
				{
					sums[0] += weight * data[byteIndex++];
					sums[1] += weight * data[byteIndex++];
					sums[2] += weight * data[byteIndex++];
					sums[3] += weight * data[byteIndex];
				}
				sampleX = col;
				if (sampleX < 0)
				{
					sampleX = 0;
				}
				if (sampleX >= width)
				{
					sampleX = width - 1;
				}
				// Bottom row: the same two columns, weighted with py.
				sampleY = row + 1;
				if (sampleY < 0)
				{
					sampleY = 0;
				}
				if (sampleY >= height)
				{
					sampleY = height - 1;
				}
				if (sampleY >= height)
				{
					sampleY = height - 1;
				}
				pixelIndex = (this.cancelToken.Height - sampleY - 1) * width + sampleX;
				byteIndex = pixelIndex * this.parentWrapper;
				weight = weightX * py;
				if (byteIndex < 0 || byteIndex + 3 >= data.Length || data[byteIndex + 3] == 0)
				{
					sums[0] += weight * 255;
					sums[1] += weight * 255;
					sums[2] += weight * 255;
				}
				else
				{
					sums[0] += weight * data[byteIndex++];
					sums[1] += weight * data[byteIndex++];
					sums[2] += weight * data[byteIndex++];
					sums[3] += weight * data[byteIndex];
				}
				sampleX = col + 1;
				if (sampleX < 0)
				{
					sampleX = 0;
				}
				if (sampleX >= width)
				{
					sampleX = width - 1;
				}
				pixelIndex = (this.cancelToken.Height - sampleY - 1) * width + sampleX;
				byteIndex = pixelIndex * this.parentWrapper;
				weight = px * py;
				if (byteIndex < 0 || byteIndex + 3 >= data.Length || data[byteIndex + 3] == 0)
				{
					sums[0] += weight * 255;
					sums[1] += weight * 255;
					sums[2] += weight * 255;
				}
				else
				{
					sums[0] += weight * data[byteIndex++];
					sums[1] += weight * data[byteIndex++];
					sums[2] += weight * data[byteIndex++];
					sums[3] += weight * data[byteIndex];
				}
				// Alpha is scaled by userDataMap / 255.
				pixels[offset] = ((sums[3] >> 16) * this.userDataMap / 255 << 24) + (sums[0] >> 16 << 16) + (sums[1] >> 16 << 8) + (sums[2] >> 16);

				offset++;
				this.rootKeywords = TemplateInvoker.OpenVector(this.rootKeywords);


			} while (--count > 0);
			if (this.node != null)
			{
				for (int index = 0; index < maskValues.Length; index++)
				{
					// This keeps the low 24 colour bits and sets alpha to (mask * userDataMap +
					// 255) >> 8; mask 255 with userDataMap 255 gives 65280 >> 8 = 255.
					pixels[index + start] = (pixels[index + start] & 16777215) + ((maskValues[index] & 255) * this.userDataMap + 255 >> 8 << 24);
				}
			}
		}
		
	}
}
