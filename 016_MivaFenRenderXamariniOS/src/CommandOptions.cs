/*
 * Resamples a 32-bit RGBA image bilinearly into ARGB ints and can replace the alpha with one taken
 * from a second sampler. When maskSampler is set, it first renders the same run into a scratch
 * array. Each output pixel then blends the four nearest source pixels as AddinDictionary does,
 * counting fully transparent samples as white. Afterwards the mask's low byte, scaled by rootData,
 * overwrites each pixel's alpha.
 */
using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class CommandOptions : MemoryInvoker
	{
		/// <summary>
		/// Optional; when null, the alpha blended from the image itself is kept.
		/// </summary>
		private MemoryInvoker maskSampler;

		internal CommandOptions(PdfVisualImage image, 
						 EditorSerializer interpolator, 
						 byte alpha,
						 MemoryInvoker maskSampler) :
			base(image, interpolator, alpha)
		{
			this.pathToken = 4;
			this.maskSampler = maskSampler;
		}

		internal override void BuildStub(int[] pixels, 
										 int offset, 
										 int x, 
										 int y, 
										 int count)
		{
			this.keywordsCount.AddIcon(x + this.parentColor, y + this.colorEnabled, count);

			byte[] lastMangerRef = (this.windowHeader.ImageStream as PdfImageStream).Strips[0];
			int _width = this.windowHeader.Width;
			int _height = this.windowHeader.Height;
			int[] col1 = new int[4];
			// Scratch run for the mask, one int per output pixel; the do-while below writes at
			// least one pixel, so callers pass count ≥ 1.
			int[] color = new int[count];
			int _imgIdx;
			// Start of this run, kept because offset advances during the loop while the mask pass
			// rewrites the same span.
			int renderBaseLine = offset;

			// Rendered before the main loop with the same x, y and count, so color[i] lines up
			// with pixels[renderBaseLine + i].
			if (maskSampler != null)
				this.maskSampler.BuildStub(color, 0, x, y, count);

			do
			{
				// determine the sample position in the source image
				int _xbias = 0;
				int _ybias = 0;
				this.keywordsCount.DisableTemplate(ref _xbias, ref _ybias);
				_xbias -= this.queryMap;
				_ybias -= this.nodeMap;

				int _imgX = _xbias >> 8;
				int _imgY = _ybias >> 8;

				// Each channel starts at 0x8000, half of the 65536 weight total, so the final >>
				// 16 rounds.
				col1[0] = col1[1] = col1[2] = col1[3] = unchecked((int)0x8000);

				_xbias = (_xbias & 0xff);
				_ybias = (_ybias & 0xff);

				int _capx;
				int _capy;

				_capx = _imgX;
				if (_capx < 0)
					_capx = 0;
				if (_capx >= _width)
					_capx = _width - 1;

				_capy = _imgY;
				if (_capy < 0)
					_capy = 0;
				if (_capy >= _height)
					_capy = _height - 1;

				_imgIdx = (((this.windowHeader.Height - _capy - 1) * _width) + _capx) * this.pathToken;

				int _weight;
				_weight = (sessionInitialized - _xbias) * (sessionInitialized - _ybias);

				// A sample whose stored alpha is 0 adds 255 to each color channel and nothing to
				// alpha, so whatever RGB it holds is ignored.
				if (lastMangerRef[_imgIdx + 3] == 0)
				{
					col1[0] += _weight * 0xff;
					col1[1] += _weight * 0xff;
					col1[2] += _weight * 0xff;
				}
				else
				{
					col1[0] += _weight * lastMangerRef[_imgIdx++];
					col1[1] += _weight * lastMangerRef[_imgIdx++];
					col1[2] += _weight * lastMangerRef[_imgIdx++];
					col1[3] += _weight * lastMangerRef[_imgIdx];
				}

				_capx = _imgX + 1;
				if (_capx < 0)
					_capx = 0;
				if (_capx >= _width)
					_capx = _width - 1;
				_imgIdx = (((this.windowHeader.Height - _capy - 1) * _width) + _capx) * this.pathToken;

				_weight = _xbias * (sessionInitialized - _ybias);

				if (lastMangerRef[_imgIdx + 3] == 0)
				{
					col1[0] += _weight * 0xff;
					col1[1] += _weight * 0xff;
					col1[2] += _weight * 0xff;
				}
				else
				{
					col1[0] += _weight * lastMangerRef[_imgIdx++];
					col1[1] += _weight * lastMangerRef[_imgIdx++];
					col1[2] += _weight * lastMangerRef[_imgIdx++];
					col1[3] += _weight * lastMangerRef[_imgIdx];
				}

				_capx = _imgX;
				if (_capx < 0)
					_capx = 0;
				if (_capx >= _width)
					_capx = _width - 1;

				_capy = _imgY + 1;
				if (_capy < 0)
					_capy = 0;
				if (_capy >= _height)
					_capy = _height - 1;

				_imgIdx = (((this.windowHeader.Height - _capy - 1) * _width) + _capx) * this.pathToken;
				_weight = (sessionInitialized - _xbias) * _ybias;
				if (lastMangerRef[_imgIdx + 3] == 0)
				{
					col1[0] += _weight * 0xff;
					col1[1] += _weight * 0xff;
					col1[2] += _weight * 0xff;
				}
				else
				{
					col1[0] += _weight * lastMangerRef[_imgIdx++];
					col1[1] += _weight * lastMangerRef[_imgIdx++];
					col1[2] += _weight * lastMangerRef[_imgIdx++];
					col1[3] += _weight * lastMangerRef[_imgIdx];
				}

				_capx = _imgX + 1;
				if (_capx < 0)
					_capx = 0;
				if (_capx >= _width)
					_capx = _width - 1;

				_imgIdx = (((this.windowHeader.Height - _capy - 1) * _width) + _capx) * this.pathToken;
				_weight = _xbias * _ybias;
				if (lastMangerRef[_imgIdx + 3] == 0)
				{
					col1[0] += _weight * 0xff;
					col1[1] += _weight * 0xff;
					col1[2] += _weight * 0xff;
				}
				else
				{
					col1[0] += _weight * lastMangerRef[_imgIdx++];
					col1[1] += _weight * lastMangerRef[_imgIdx++];
					col1[2] += _weight * lastMangerRef[_imgIdx++];
					col1[3] += _weight * lastMangerRef[_imgIdx];
				}

				// Blended alpha is scaled by rootData / 255; a blended 255 with rootData 128 gives
				// 128.
				pixels[offset] = (((col1[3] >> 16) * this.rootData / 255) << 24) + ((col1[0] >> 16) << 16) + ((col1[1] >> 16) << 8) + (col1[2] >> 16);

				offset++;
				this.keywordsCount = EditorSerializer.ToggleToolbox(this.keywordsCount);

			} while (--count > 0);

			if (maskSampler != null)
			{
				for (int i = 0; i < color.Length; i++)
				{
					// Keeps the blended RGB and replaces alpha with the mask's low byte times
					// rootData, rounded: 255 and 255 give (65025 + 255) >> 8 = 255.
					pixels[renderBaseLine + i] = (pixels[renderBaseLine + i] & 0xFFFFFF) + ((((color[i] & 0xFF) * this.rootData + 0xFF) >> 8) << 24);
				}
			}
		}
	}
}
