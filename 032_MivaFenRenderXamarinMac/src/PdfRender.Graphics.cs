/*
 * Two image samplers fill a span of destination pixels by walking it through the shared
 * AssistantStream, which gives each pixel's image position in fixed point with 8 fraction bits.
 * Each pixel blends its four nearest texels by their fractional distances, clamping neighbours
 * that fall past an edge to the nearest row or column. AddinScope reads four bytes per texel,
 * treats texels whose fourth byte is zero as white with no alpha, and can replace the resulting
 * alpha with an alpha mask sampled over the same span. DeploymentType reads three bytes per texel
 * and uses activeLock as a constant alpha.
 */
using CoreGraphics;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Mac
{
	//// -----------------------------------------------------------------
	/// <summary>
	/// This class samples a BGRA image with bilinear interpolation and an optional alpha mask.
	/// </summary>
	//// -----------------------------------------------------------------
	internal class AddinScope : DirectoryList
	{
		/// <summary>
		/// Optional sampler whose output supplies per-pixel alpha; null keeps the interpolated
		/// alpha.
		/// </summary>
		DirectoryList maskSampler;

		//// ------------------------------------------------------------
		/// <summary>
		/// Initializes a new instance of the AddinScope class.
		/// </summary>
		/// <param name="image">PdfVisualImage.</param>
		/// <param name="sampler">AssistantStream.</param>		
		/// <param name="opacity">byte value.</param>
		/// <param name="mask">mask sampler or null.</param>
		//// ------------------------------------------------------------
		internal AddinScope(MivaFen.Content.PdfVisualImage image, AssistantStream sampler, byte opacity, DirectoryList mask) :
			base(image, sampler, opacity)
		{			
			// Bytes per texel, used both for the size check and as the index stride.
			this.idDisposed = 4;
			this.maskSampler = mask;
		}

		//// ------------------------------------------------------------
		/// <summary>
		/// Fills a span of pixels with bilinear interpolation.
		/// </summary>
		/// <param name="pixels">destination pixels.</param>
		/// <param name="offset">start index in the destination.</param>
		/// <param name="x">x coordinate of the span.</param>
		/// <param name="y">y coordinate of the span.</param>
		/// <param name="count">count of pixels.</param>
		//// ------------------------------------------------------------
		internal override void RemoveView(int[] pixels, int offset, int x, int y, int count)
		{
			// Maps the span's start and end into image space, so every FindPane and NavigateGroup
			// below steps along this one span.
			this.lastAddress.BuildAspect(x + this.logInitialized, y + this.pathLength, count);
			byte[] imageData = ((MivaFen.Core.PdfImageStream)(this.currentAddress.ImageStream)).Strips[0];
			int imageWidth = this.currentAddress.Width;
			int imageHeight = this.currentAddress.Height;
			// The product is taken in long so a large width times height cannot overflow. Empty
			// images or too little data give a fully zeroed span rather than reads past the
			// buffer.
			if (imageWidth <= 0 || imageHeight <= 0 || (long)imageWidth * imageHeight * this.idDisposed > imageData.Length)
			{
				if (count > 0)
				{
					System.Array.Clear(pixels, offset, count);
				}
				return;
			}
			// One accumulator per channel, in byte order, with the fourth collecting alpha.
			int[] accumulator = new int[4];
			int[] maskPixels = new int[count];
			int index;
			// offset and count are consumed by the loop, so the start is kept for the mask pass.
			int startOffset = offset;
			// The mask is sampled before count is decremented, over the same x, y and count as the
			// image span.
			if (this.maskSampler != null)
			{
				this.maskSampler.RemoveView(maskPixels, 0, x, y, count);
			}
			// The body runs before count is tested, so count must be at least one.
			do
			{
				int fx = 0;
				int fy = 0;
				this.lastAddress.FindPane(ref fx, ref fy);
				// The base offsets shift the position before it is split, so the fraction is
				// measured from the grid those offsets define.
				fx -= this.colorHeader;
				fy -= this.nextTimer;
				int px = (fx >> 8);
				int py = (fy >> 8);
				// Starting at 32768, half of 65536, makes the final shift by 16 round to nearest
				// instead of truncating.
				accumulator[0] = accumulator[1] = accumulator[2] = accumulator[3] = 1 << 15;
				// Keeps only the 8-bit fraction; for example fx 0x1340 gives pixel 19 and fraction
				// 64.
				fx &= 0xFF;
				fy &= 0xFF;

				int column = px; if (column < 0) column = 0; if (column >= imageWidth) column = imageWidth - 1;
				int row = py; if (row < 0) row = 0; if (row >= imageHeight) row = imageHeight - 1;

				// Rows are stored in reverse order: with height 10, row 0 reads stored row 9.
				index = (this.currentAddress.Height - row - 1) * imageWidth + column;
				index *= this.idDisposed;

				// Top-left weight; the four weights are products of firstAddress minus the
				// fraction or the fraction itself, so nearer texels count more.
				int weight = (this.firstAddress - fx) * (this.firstAddress - fy);

				// A texel whose fourth byte is zero adds white to the colour channels and nothing
				// to alpha, so transparent neighbours lighten edges instead of darkening them.
				if (imageData[index + 3] == 0)
				{
					accumulator[0] += weight * 255;
					accumulator[1] += weight * 255;
					accumulator[2] += weight * 255;
				}
				else
				{
					accumulator[0] += weight * imageData[index++];
					accumulator[1] += weight * imageData[index++];
					accumulator[2] += weight * imageData[index++];
					accumulator[3] += weight * imageData[index];
				}

				// Right neighbour; past the last column it clamps back to the same texel, so edges
				// repeat.
				column = px + 1; if (column < 0) column = 0; if (column >= imageWidth) column = imageWidth - 1;
				index = (this.currentAddress.Height - row - 1) * imageWidth + column;
				index *= this.idDisposed;

				weight = fx * (this.firstAddress - fy);
				if (imageData[index + 3] == 0)
				{
					accumulator[0] += weight * 255;
					accumulator[1] += weight * 255;
					accumulator[2] += weight * 255;
				}
				else
				{
					accumulator[0] += weight * imageData[index++];
					accumulator[1] += weight * imageData[index++];
					accumulator[2] += weight * imageData[index++];
					accumulator[3] += weight * imageData[index];
				}

				// Bottom-left neighbour, one row down, clamped like the others.
				column = px; if (column < 0) column = 0; if (column >= imageWidth) column = imageWidth - 1;
				row = py + 1; if (row < 0) row = 0; if (row >= imageHeight) row = imageHeight - 1;
				if (row >= imageHeight) row = imageHeight - 1;
				index = (this.currentAddress.Height - row - 1) * imageWidth + column;
				index *= this.idDisposed;

				weight = (this.firstAddress - fx) * fy;

				if (imageData[index + 3] == 0)
				{
					accumulator[0] += weight * 255;
					accumulator[1] += weight * 255;
					accumulator[2] += weight * 255;
				}
				else
				{
					accumulator[0] += weight * imageData[index++];
					accumulator[1] += weight * imageData[index++];
					accumulator[2] += weight * imageData[index++];
					accumulator[3] += weight * imageData[index];
				}

				column = px + 1; if (column < 0) column = 0; if (column >= imageWidth) column = imageWidth - 1;
				index = (this.currentAddress.Height - row - 1) * imageWidth + column;
				index *= this.idDisposed;

				weight = fx * fy;
				if (imageData[index + 3] == 0)
				{
					accumulator[0] += weight * 255;
					accumulator[1] += weight * 255;
					accumulator[2] += weight * 255;
				}
				else
				{
					accumulator[0] += weight * imageData[index++];
					accumulator[1] += weight * imageData[index++];
					accumulator[2] += weight * imageData[index++];
					accumulator[3] += weight * imageData[index];
				}

				// Each channel's weighted sum is shifted right by 16. Alpha is then scaled by
				// activeLock over 255; channel 0 lands in bits 16 to 23 and channel 2 in the low
				// byte.
				pixels[offset] = (((accumulator[3] >> 16) * this.activeLock / 255) << 24) + ((accumulator[0] >> 16) << 16) + ((accumulator[1] >> 16) << 8) + (accumulator[2] >> 16);
				offset++;

				this.lastAddress = AssistantStream.NavigateGroup(this.lastAddress);
				count--;
			}
			while (count > 0);

			// With a mask, the alpha just computed is discarded and replaced below.
			if (this.maskSampler != null)
			{
				for (int i = 0; i < maskPixels.Length; i++)
				{
					// The mask pixel's low byte times activeLock, plus 255, shifted right by 8: a
					// mask of 128 with activeLock 255 gives (32640 + 255) >> 8 = 128.
					pixels[startOffset + i] = (pixels[startOffset + i] & 0xFFFFFF) + ((((maskPixels[i] & 0xFF) * this.activeLock + 0xFF) >> 8) << 24);
				}
			}
		}
	}

	//// -----------------------------------------------------------------
	/// <summary>
	/// This class samples an RGB image with bilinear interpolation.
	/// </summary>
	//// -----------------------------------------------------------------
	internal class DeploymentType : DirectoryList
	{
		//// ------------------------------------------------------------
		/// <summary>
		/// Initializes a new instance of the DeploymentType class.
		/// </summary>
		/// <param name="image">PdfVisualImage.</param>
		/// <param name="sampler">AssistantStream.</param>		
		/// <param name="opacity">byte value.</param>
		//// ------------------------------------------------------------

		internal DeploymentType(MivaFen.Content.PdfVisualImage image, AssistantStream sampler, byte opacity) :
		base(image, sampler, opacity)
		{			
			// Three bytes per texel with no alpha byte.
			this.idDisposed = 3;
		}

		//// ------------------------------------------------------------
		/// <summary>
		/// Fills a span of pixels with bilinear interpolation.
		/// </summary>
		/// <param name="pixels">destination pixels.</param>
		/// <param name="offset">start index in the destination.</param>
		/// <param name="x">x coordinate of the span.</param>
		/// <param name="y">y coordinate of the span.</param>
		/// <param name="count">count of pixels.</param>
		//// ------------------------------------------------------------

		internal override void RemoveView(int[] pixels, int offset, int x, int y, int count)
		{

			// Same span setup and size guard as the four-byte sampler, with a stride of three.
			this.lastAddress.BuildAspect(x + this.logInitialized, y + this.pathLength, count);
			byte[] imageData = ((MivaFen.Core.PdfImageStream)(this.currentAddress.ImageStream)).Strips[0];
			int imageWidth = this.currentAddress.Width;
			int imageHeight = this.currentAddress.Height;
			if (imageWidth <= 0 || imageHeight <= 0 || (long)imageWidth * imageHeight * this.idDisposed > imageData.Length)
			{
				if (count > 0)
				{
					System.Array.Clear(pixels, offset, count);
				}
				return;
			}
			int[] accumulator = new int[3];

			do
			{
				int index;
				int fx = 0;
				int fy = 0;
				this.lastAddress.FindPane(ref fx, ref fy);
				fx -= this.colorHeader;
				fy -= this.nextTimer;
				int px = (fx >> 8);
				int py = (fy >> 8);
				// Three colour channels only, reset per pixel with the same rounding bias.
				accumulator[0] = accumulator[1] = accumulator[2] = 1 << 15;
				fx &= 0xFF;
				fy &= 0xFF;

				int column = px; if (column < 0) { column = 0; } if (column >= imageWidth) { column = imageWidth - 1; }
				int row = py; if (row < 0) { row = 0; } if (row >= imageHeight) { row = imageHeight - 1; }

				index = (this.currentAddress.Height - row - 1) * imageWidth + column;
				index *= this.idDisposed;

				int weight = (this.firstAddress - fx) * (this.firstAddress - fy);

				// With no alpha byte, every neighbour adds its colour; there is no
				// transparent-texel substitution.
				accumulator[0] += weight * imageData[index++];
				accumulator[1] += weight * imageData[index++];
				accumulator[2] += weight * imageData[index];

				column = px + 1; if (column < 0) { column = 0; } if (column >= imageWidth) { column = imageWidth - 1; }
				index = (this.currentAddress.Height - row - 1) * imageWidth + column;
				index *= this.idDisposed;

				weight = fx * (this.firstAddress - fy);
				accumulator[0] += weight * imageData[index++];
				accumulator[1] += weight * imageData[index++];
				accumulator[2] += weight * imageData[index];

				column = px; if (column < 0) { column = 0; } if (column >= imageWidth) { column = imageWidth - 1; }
				row = py + 1; if (row < 0) { row = 0; } if (row >= imageHeight) { row = imageHeight - 1; }
				if (row >= imageHeight) { row = imageHeight - 1; }
				index = (this.currentAddress.Height - row - 1) * imageWidth + column;
				index *= this.idDisposed;

				weight = (this.firstAddress - fx) * fy;

				accumulator[0] += weight * imageData[index++];
				accumulator[1] += weight * imageData[index++];
				accumulator[2] += weight * imageData[index];

				column = px + 1; if (column < 0) { column = 0; } if (column >= imageWidth) { column = imageWidth - 1; }
				index = (this.currentAddress.Height - row - 1) * imageWidth + column;
				index *= this.idDisposed;

				weight = fx * fy;
				accumulator[0] += weight * imageData[index++];
				accumulator[1] += weight * imageData[index++];
				accumulator[2] += weight * imageData[index];

				// Alpha is always activeLock here, so the result's opacity does not depend on the
				// image data.
				pixels[offset] = (this.activeLock << 24) + ((accumulator[0] >> 16) << 16) + ((accumulator[1] >> 16) << 8) + (accumulator[2] >> 16);
				offset++;
				this.lastAddress = AssistantStream.NavigateGroup(this.lastAddress);
				count--;
			}
			while (count > 0);
		}
	}
}
