/*
 * Resamples a 24-bit RGB image through the weight table held in parentData, producing ARGB ints
 * whose alpha depends only on rootData. For each output pixel, BuildStub walks the filter taps
 * around the interpolator's position and clamps every tap to the image edge. It sums the three
 * channels by tap weight and divides by the weight total. Unlike AddinSerializer, it reads color
 * bytes directly instead of palette indices.
 */
using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class DiskSerializer : GroupSet
	{
		/// <summary>
		/// First strip, three bytes per pixel; nextReason and handlerSet cache the width and height
		/// used for clamping and row flipping.
		/// </summary>
		protected byte[] lastManager;

		protected int nextReason;
		protected int handlerSet;

		protected int childId = 14;

		internal DiskSerializer(PdfVisualImage image, 
						 EditorSerializer interpolator, 
						 NodeOptions options, 
						 byte alpha) :
			base(image, interpolator, options, alpha)
		{
			this.pathToken = 3;
			this.nextReason = image.Width;
			this.handlerSet = image.Height;
			this.lastManager = (image.ImageStream as PdfImageStream).Strips[0];

		}

		internal override void BuildStub(int[] pixels, 
										 int offset, 
										 int x, 
										 int y, 
										 int count)
		{
			this.keywordsCount.AddIcon(x + this.parentColor, y + this.colorEnabled, count);
			int[] col1 = new int[3];
			uint _node;
			int _result;
			int _imgIdx = 0;

			_node = this.parentData.FreeDomain;
			int _uniforms = (int)_node << 8;
			int _options = ((int)_node * filterID) >> 1;
			int _property = ((int)_node * nodeHeader) >> 1;
			short[] _cache = this.parentData.CleanTemplate;

			int wp;
			int _x, _y;
			int _imgX, _imgY;
			int _capx, _capy;
			int _srcX;
			int _srcY;
			int _xx;
			int _rowWeight;

			do
			{
				// determine the sample position in the source image
				this.keywordsCount.DisableTemplate(ref x, ref y);
				// Shifts from the sample position to the first tap: forward half a pixel, minus
				// the offsets derived from FreeDomain above.
				x += this.queryMap - _options;
				y += this.nodeMap - _property;

				col1[0] = col1[1] = col1[2] = 0x2000;

				_srcY = y >> 8;
				_y = (255 - (y & 0xff)) * outputInitialized >> 8;
				_result = 0;
				_srcX = x >> 8;
				_x = (255 - (x & 0xff)) * nextWrapper >> 8;

				_xx = _x;
				_imgX = _srcX;
				_imgY = _srcY;

				for (;;)
				{
					// The row is clamped once per tap row, so taps past the top or bottom repeat
					// the edge row.
					_capy = _imgY;
					if (_capy < 0)
						_capy = 0;
					else if (_capy >= handlerSet)
						_capy = handlerSet - 1;

					_rowWeight = _cache[_y];
					_x = _xx;

					for (;;)
					{
						_capx = _imgX;
						if (_capx < 0)
							_capx = 0;
						else if (_capx >= nextReason)
							_capx = nextReason - 1;

						// Rows are flipped: sampling row 0 reads stored row handlerSet − 1.
						_imgIdx = ((this.handlerSet - _capy - 1) * nextReason + _capx) * pathToken;

						// filter
						wp = ((_rowWeight * _cache[_x]) +
								   0x2000) >> this.childId;

						col1[0] += this.lastManager[_imgIdx + 0] * wp;
						col1[1] += this.lastManager[_imgIdx + 1] * wp;
						col1[2] += this.lastManager[_imgIdx + 2] * wp;

						_result += wp;

						// Go to the next tuple
						_x += nextWrapper;
						if (_x >= _uniforms)
							break;

						_imgX++;
					}

					_y += outputInitialized;
					if (_y >= _uniforms)
						break;

					_imgX = _srcX;
					_imgY++;
				}

				col1[0] /= _result;
				col1[1] /= _result;
				col1[2] /= _result;

				if (col1[0] < 0)
					col1[0] = 0;
				if (col1[1] < 0)
					col1[1] = 0;
				if (col1[2] < 0)
					col1[2] = 0;
				if (col1[0] > 255)
					col1[0] = 255;
				if (col1[1] > 255)
					col1[1] = 255;
				if (col1[2] > 255)
					col1[2] = 255;

				// Alpha comes only from rootData: (255 × rootData + 255) >> 8 gives 255 for
				// rootData 255 and 0 for rootData 0.
				pixels[offset] = (((0xFF * this.rootData + 0xFF) >> 8) << 24) + (col1[0] << 16) + (col1[1] << 8) + col1[2];

				offset++;

				this.keywordsCount = EditorSerializer.ToggleToolbox(this.keywordsCount);
			} while (--count > 0);
		}
	}
}
