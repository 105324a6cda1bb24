/*
 * Fills a span of packed 32-bit pixels by bilinear sampling of a 4-byte-per-pixel image. For each
 * output pixel the interpolator handle gives a source position in 8-bit fixed point. The four
 * neighbouring pixels, clamped to the image edges, are weighted by their fractional distances and
 * summed. The result's alpha is scaled by the stored alpha byte, and when a mask function is given
 * it fills the same span first and its values then replace the alpha of each written pixel.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;
using MivaFen.Content;
using MivaFen.Rendering.Core;
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
	class FunctionSet : StreamType
	{
		private StreamType maskFunction;
		/// <summary>
		/// mf may be null, in which case alpha comes from the image alone.
		/// </summary>
		internal FunctionSet(PdfVisualImage img, ConfigInvoker curr_sg, byte bgAlpha, StreamType mf)
			: base(img, curr_sg, bgAlpha)
		{
			// Four bytes per source pixel, used as the stride in every offset computation.
			this.idAvailable = 4;
			this.maskFunction = mf;
		}

		internal override void EnableToolbox(int[] sourceBuffer, int index, int x, int y, int count)
		{


			// Starts the interpolator at the centre of the first pixel, since reasonHandle and
			// dataSet are 0.5.
			this.keywordsHandle.SplitOutline(this.reasonHandle + (double)x, (double)(this.dataSet + y), count);

			// Only the first strip is read, so the whole image is taken from it.
			byte[] srcLine = (this.previousUserData.ImageStream as PdfImageStream).Strips[0];
			int imageWidth = this.previousUserData.Width;
			int imageHeight = this.previousUserData.Height;
			int[] accum = new int[4];
			// Holds the mask function's output for this span; its length equals count.
			int[] tempMask = new int[count];
			int imageOffset;
			int temp_index = index;
			if (this.maskFunction!=null)
				this.maskFunction.EnableToolbox(tempMask, 0, x, y, count);



			// The body runs before the count test, so callers pass count of at least 1.
			do
			{
				int mulTmpX = 0, mulTmpY = 0;

				this.keywordsHandle.NavigatePlugin(ref mulTmpX, ref mulTmpY);


				// Subtracting 128, half a pixel, moves from the pixel centre to the top-left
				// neighbour used for interpolation.
				mulTmpX -= this.containerAvailable;
				mulTmpY -= this.session;

				// Integer pixel coordinates; the low 8 bits kept below are the fractions 0..255.
				int x2 = mulTmpX >> 8;
				int y2 = mulTmpY >> 8;

				// Each channel starts at 128 * 256 = 32768, half of 65536, so the final >> 16
				// rounds to nearest.
				accum[0] = (addressList / 2) * addressList;
				accum[1] = (addressList / 2) * addressList;
				accum[2] = (addressList / 2) * addressList;
				accum[3] = (addressList / 2) * addressList;

				mulTmpX = mulTmpX & keywordsList;
				mulTmpY = mulTmpY & keywordsList;

				{
					// Neighbour coordinates outside the image are clamped to the nearest edge
					// pixel.
					int lX = x2;
					if (lX < 0)
					{
						lX = 0;
					}
					if (lX >= imageWidth)
					{
						lX = imageWidth - 1;
					}
					int lY = y2;
					if (lY < 0)
					{
						lY = 0;
					}
					if (lY >= imageHeight)
					{
						lY = imageHeight - 1;
					}

					// Rows are flipped: output row 0 maps to the last stored row.
					imageOffset = (((this.previousUserData.Height - lY - 1) * imageWidth) + lX) * idAvailable;


					// The four weights sum to 65536; for fractions x = 64 and y = 0 they are
					// 49152, 16384, 0 and 0.
					int mulTmp = (addressList - mulTmpX) * (addressList - mulTmpY);
					// A pixel with alpha 0 adds 255 to the first three channels and nothing to
					// alpha.
					if (srcLine[imageOffset + 3] == 0)
					{
						accum[0] += mulTmp * keywordsList;
						accum[1] += mulTmp * keywordsList;
						accum[2] += mulTmp * keywordsList;
					}
					else
					{
						accum[0] += mulTmp * srcLine[imageOffset++];
						accum[1] += mulTmp * srcLine[imageOffset++];
						accum[2] += mulTmp * srcLine[imageOffset++];
						accum[3] += mulTmp * srcLine[imageOffset];
					}
				}

				{
					int lX = x2 + 1;
					if (lX < 0)
					{
						lX = 0;
					}
					if (lX >= imageWidth)
					{
						lX = imageWidth - 1;
					}
					int lY = y2;
					if (lY < 0)
					{
						lY = 0;
					}
					if (lY >= imageHeight)
					{
						lY = imageHeight - 1;
					}
					imageOffset = (((this.previousUserData.Height - lY - 1) * imageWidth) + lX) * idAvailable;


					int mulTmp = mulTmpX * (addressList - mulTmpY);
					if (srcLine[imageOffset + 3] == 0)
					{
						accum[0] += mulTmp * keywordsList;
						accum[1] += mulTmp * keywordsList;
						accum[2] += mulTmp * keywordsList;
					}
					else
					{
						accum[0] += mulTmp * srcLine[imageOffset++];
						accum[1] += mulTmp * srcLine[imageOffset++];
						accum[2] += mulTmp * srcLine[imageOffset++];
						accum[3] += mulTmp * srcLine[imageOffset];
					}
				}

				{
					int lX = x2;
					if (lX < 0)
					{
						lX = 0;
					}
					if (lX >= imageWidth)
					{
						lX = imageWidth - 1;
					}
					int lY = y2 + 1;
					if (lY < 0)
					{
						lY = 0;
					}
					if (lY >= imageHeight)
					{
						lY = imageHeight - 1;
					}
					if (lY >= imageHeight)
					{
						lY = imageHeight - 1;
					}
					imageOffset = (((this.previousUserData.Height - lY - 1) * imageWidth) + lX) * idAvailable;


					int mulTmp = (addressList - mulTmpX) * mulTmpY;
					if (srcLine[imageOffset + 3] == 0)
					{
						accum[0] += mulTmp * keywordsList;
						accum[1] += mulTmp * keywordsList;
						accum[2] += mulTmp * keywordsList;
					}
					else
					{
						accum[0] += mulTmp * srcLine[imageOffset++];
						accum[1] += mulTmp * srcLine[imageOffset++];
						accum[2] += mulTmp * srcLine[imageOffset++];
						accum[3] += mulTmp * srcLine[imageOffset];
					}
				}

				{
					int lX = x2 + 1;
					if (lX < 0)
					{
						lX = 0;
					}
					if (lX >= imageWidth)
					{
						lX = imageWidth - 1;
					}
					int lY = y2 + 1;
					if (lY < 0)
					{
						lY = 0;
					}
					if (lY >= imageHeight)
					{
						lY = imageHeight - 1;
					}
					imageOffset = (((this.previousUserData.Height - lY - 1) * imageWidth) + lX) * idAvailable;


					int mulTmp = mulTmpX * mulTmpY;
					if (srcLine[imageOffset + 3] == 0)
					{
						accum[0] += mulTmp * keywordsList;
						accum[1] += mulTmp * keywordsList;
						accum[2] += mulTmp * keywordsList;
					}
					else
					{
						accum[0] += mulTmp * srcLine[imageOffset++];
						accum[1] += mulTmp * srcLine[imageOffset++];
						accum[2] += mulTmp * srcLine[imageOffset++];
						accum[3] += mulTmp * srcLine[imageOffset];
					}
				}



				// Top byte is alpha scaled by keywordsCache / 255; the first three source bytes go
				// to bits 16–23, 8–15 and 0–7.
				sourceBuffer[index] = 

					((((accum[3]  >> 16) * keywordsCache / 255) << 24) + (
						((accum[0] >> 16) << 16) +
						((accum[1] >> 16) << 8) +
						((accum[2] >> 16))));



				index++;

				// Advances the interpolator one pixel; the returned handle replaces the old one.
				this.keywordsHandle = ConfigInvoker.TestServer(this.keywordsHandle);

				count--;
			} while (count > 0);

			if (this.maskFunction != null)
			{
				for (int i = 0; i < tempMask.Length; i++)
				{
					// Keeps the low 24 bits and sets alpha to (mask * keywordsCache + 255) >> 8;
					// with keywordsCache 255, mask 128 gives 128 and mask 255 gives 255.
					sourceBuffer[temp_index + i] = (sourceBuffer[temp_index + i] & 0x00FFFFFF) + ((((tempMask[i] & 0xFF) * keywordsCache + 255) >> 8) << 24);
				}
			}

		}
	}
}
