/*
 * Resamples a 24-bit RGB image with bilinear filtering into packed ARGB ints. For each of count
 * output pixels, BuildStub takes a fixed-point position from the interpolator and blends the four
 * nearest source pixels, clamping at the edges. It writes rootData as the alpha, then advances the
 * interpolator with ToggleToolbox.
 */
using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class AddinDictionary : MemoryInvoker
	{
		

		internal AddinDictionary(PdfVisualImage image, 
								 EditorSerializer interpolator, 
								 byte alpha) :
			base(image, interpolator, alpha)
		{
			// Three bytes per source pixel, used as the stride in every index below.
			this.pathToken = 3;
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

			int[] col1 = new int[3];
			int _imgIdx;
			do
			{
				// determine the sample position in the source image
				int _xbias = 0;
				int _ybias = 0;

				this.keywordsCount.DisableTemplate(ref _xbias, ref _ybias);
				// Positions are in 1/256-pixel units, and removing 0x80 (half a pixel) gives a
				// position on a pixel center all the weight: 0x380 becomes 0x300, which is pixel 3
				// with fraction 0.
				_xbias -= this.queryMap;
				_ybias -= this.nodeMap;

				int _imgX = _xbias >> 8;
				int _imgY = _ybias >> 8;

				// 0x8000 is half of the 256 × 256 weight total, so the later >> 16 rounds to
				// nearest instead of truncating.
				col1[0] = col1[1] = col1[2] = unchecked((int)0x8000);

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

				// Rows are read flipped: row 0 of the sampling grid is stored row Height − 1.
				_imgIdx = (((this.windowHeader.Height - _capy - 1) * _width) + _capx) * this.pathToken;

				int _weight;
				// The four weights always sum to 65536; fractions 64 and 192 give 12288, 4096,
				// 36864 and 12288.
				_weight = (sessionInitialized - _xbias) * (sessionInitialized - _ybias);

				col1[0] += _weight * lastMangerRef[_imgIdx++];
				col1[1] += _weight * lastMangerRef[_imgIdx++];
				col1[2] += _weight * lastMangerRef[_imgIdx];


				_capx = _imgX + 1;
				if (_capx < 0)
					_capx = 0;
				if (_capx >= _width)
					_capx = _width - 1;
				_imgIdx = (((this.windowHeader.Height - _capy - 1) * _width) + _capx) * this.pathToken;

				_weight = _xbias * (sessionInitialized - _ybias);


				col1[0] += _weight * lastMangerRef[_imgIdx++];
				col1[1] += _weight * lastMangerRef[_imgIdx++];
				col1[2] += _weight * lastMangerRef[_imgIdx];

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

				col1[0] += _weight * lastMangerRef[_imgIdx++];
				col1[1] += _weight * lastMangerRef[_imgIdx++];
				col1[2] += _weight * lastMangerRef[_imgIdx];


				_capx = _imgX + 1;
				if (_capx < 0)
					_capx = 0;
				if (_capx >= _width)
					_capx = _width - 1;

				_imgIdx = (((this.windowHeader.Height - _capy - 1) * _width) + _capx) * this.pathToken;
				_weight = _xbias * _ybias;

				col1[0] += _weight * lastMangerRef[_imgIdx++];
				col1[1] += _weight * lastMangerRef[_imgIdx++];
				col1[2] += _weight * lastMangerRef[_imgIdx];

				// Each channel is scaled back by >> 16, and the three stored bytes are packed into
				// bits 16, 8 and 0 under the constant alpha.
				pixels[offset] = ((this.rootData) << 24) + ((col1[0] >> 16) << 16) + ((col1[1] >> 16) << 8) + (col1[2] >> 16);
				offset++;
				this.keywordsCount = EditorSerializer.ToggleToolbox(this.keywordsCount);

			} while (--count > 0);
		}
	}
}
