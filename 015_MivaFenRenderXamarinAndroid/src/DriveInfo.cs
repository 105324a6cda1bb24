/*
 * Renders a four-byte-per-pixel image by bilinear interpolation of the four source pixels around
 * each mapped position, then optionally replaces alpha with a soft mask. Positions come from the
 * transform in 1/256-pixel units. The integer part picks the top-left tap and the low 8 bits set
 * the weights. Taps whose fourth byte is zero add white to the colour sums and nothing to alpha.
 */
using MivaFen;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;


namespace MivaFen.Render.Xamarin.Android
{
	class DriveInfo: SymbolSettings
	{
		SymbolSettings _opacity;

		internal DriveInfo(PdfVisualImage image, DiskStream transform, byte alpha, SymbolSettings softMask) : 
			base(image, transform, alpha) 
		{
			generatorPosition = 4;
			_opacity = softMask;
		}

		internal override void ReplaceDockingPane(int[] pixels, int offset, int x, int y, int count)
		{
			filterPosition.ResolveDialog(x + nextLock, y + currentHandler, count);

			// The data and the image size are fetched again on every call; each pixel takes
			// generatorPosition = 4 bytes and rows are stored bottom-up.
			byte[] data = (timerInitialized.ImageStream as PdfImageStream).Strips[0];
			int size1 = timerInitialized.Width;
			int size2 = timerInitialized.Height;
			
			var accu = new int[4];

			int[] bgr2 = new int[count];
			int position;
			int pos_save = offset;
			// The mask is rendered for the same span into bgr2, and its low byte becomes each
			// pixel's alpha after the loop.
			if (_opacity != null)
				_opacity.ReplaceDockingPane(bgr2, 0, x, y, count);

			do
			{
				//auxiliary coordinates
				int x_pixel = 0, y_pixel = 0;
				filterPosition.ShowForm(ref x_pixel, ref y_pixel);
				
				// Subtracting colorEnabled, which is 128 or half a pixel, puts the sample
				// positions on pixel centres.
				x_pixel-=colorEnabled;
				y_pixel-=logLength;

				int sam_pix_x = x_pixel >> 8;
				int sam_pix_y = y_pixel >> 8;

				// 32768 is half of 2^16, so the final >> 16 rounds to nearest.
				accu[0] = accu[1] = accu[2] = accu[3] = 32768;

				x_pixel&=valuesMap;
				y_pixel&=valuesMap;

				//get the 4 pixels to be interpolated
				int mapy = sam_pix_y;
				if (mapy<0)
					mapy = 0;
				if (mapy>=size2)
					mapy = size2-1;

				int mapx = sam_pix_x;
				if (mapx <0)
					mapx = 0;
				if (mapx >=size1)
					mapx = size1-1;

				position = ((size2 - mapy - 1) * size1 + mapx) * generatorPosition;

				// The four weights always sum to 65536: with fx = 64 and fy = 0 they are 192*256 =
				// 49152, 64*256 = 16384, 0 and 0.
				int weight = (versionInstance - x_pixel) * (versionInstance - y_pixel);
				// A tap whose fourth byte is zero adds 255 to each colour sum and nothing to
				// alpha.
				if (data[position+3]==0)
				{
					accu[0] += weight * 255;
					accu[1] += weight * 255;
					accu[2] += weight * 255;
				}
				else
				{
					accu[0] += weight*data[position++];
					accu[1] += weight*data[position++];
					accu[2] += weight*data[position++];

					accu[3] += weight*data[position];
				}

				mapx = sam_pix_x+1;
				if (mapx <0)
					mapx = 0;
				if (mapx >=size1)  
					mapx = size1-1;

				position = ((size2 - mapy - 1) * size1 + mapx)*generatorPosition;

				weight = x_pixel*(versionInstance - y_pixel);
				if (data[position+3]==0)
				{
					accu[0] += weight * 255;
					accu[1] += weight * 255;
					accu[2] += weight * 255;
				}
				else
				{
					accu[0] += weight*data[position++];
					accu[1] += weight*data[position++];
					accu[2] += weight*data[position++];
					accu[3] += weight*data[position];
				}

				mapx = sam_pix_x;
				if (mapx <0)
					mapx = 0;
				if (mapx >=size1)  
					mapx = size1-1;

				mapy = sam_pix_y+1;
				if (mapy<0)
					mapy = 0;
				if (mapy>=size2)
					mapy = size2-1;
				if (mapy>=size2)  
					mapy = size2-1;

				position = ((size2 - mapy - 1) * size1 + mapx)*generatorPosition;

				weight = (versionInstance - x_pixel)*y_pixel;
				if (data[position+3]==0)
				{
					accu[0] += weight * 255;
					accu[1] += weight * 255;
					accu[2] += weight * 255;
				}
				else
				{
					accu[0] += weight*data[position++];
					accu[1] += weight*data[position++];
					accu[2] += weight*data[position++];
					accu[3] += weight*data[position];
				}

				mapx = sam_pix_x+1;
				if (mapx <0)
					mapx = 0;
				if (mapx >=size1)  
					mapx = size1-1;

				position = ((size2 - mapy - 1) * size1 + mapx)*generatorPosition;

				weight = x_pixel*y_pixel;
				if (data[position+3]==0)
				{
					accu[0] += weight * 255;
					accu[1] += weight * 255;
					accu[2] += weight * 255;
				}
				else
				{
					accu[0] += weight*data[position++];
					accu[1] += weight*data[position++];
					accu[2] += weight*data[position++];
					accu[3] += weight*data[position];
				}

				// Each channel is taken from the top 16 bits, and alpha is then scaled by the
				// layer alpha as a * alpha / 255.
				pixels[offset] = (((accu[3] >> 16) * currentFilter / 255) << 24) + ((accu[0] >> 16) << 16) + ((accu[1] >> 16) << 8) + (accu[2] >> 16);
				offset++;

				filterPosition = DiskStream.TestToolbar(filterPosition);

				count--;
			}
			while (count > 0);

			if (_opacity != null)
			{
				for (int i = 0; i < bgr2.Length; i++)
				{
					// The low byte of each mask pixel replaces the alpha, scaled by the layer
					// alpha with (m * alpha + 255) >> 8.
					pixels[pos_save + i] = (pixels[pos_save + i] & 0x00FFFFFF) + ((((bgr2[i] & 255) * currentFilter + 255) >> 8) << 24);
				}
			}
		}
	}
}
