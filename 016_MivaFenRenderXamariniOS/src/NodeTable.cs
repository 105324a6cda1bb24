/*
 * Resamples a palette-indexed image bilinearly into ARGB ints. For each output pixel, BuildStub
 * takes the interpolator's position and clamps the four neighboring pixels to the image. It gets
 * their palette indices from SelectTextFile, which returns 0 unless a subclass such as
 * ActionDictionary overrides it. It then blends the four RGBA palette entries with the 256 × 256
 * weights AddinDictionary uses.
 */
using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class NodeTable : MemoryInvoker
	{
		/// <summary>
		/// Four bytes per index, in the R, G, B, A order packed below.
		/// </summary>
		private byte[] palette;

		internal NodeTable(PdfVisualImage image, 
								 EditorSerializer interpolator, 
								 byte[] palette, 
								 byte alpha) : 
			base(image, interpolator, alpha)
		{
			this.pathToken = 1;
			this.palette = palette;

		}

		internal virtual int SelectTextFile(int x,
											int y)
		{
			return 0;
		}



		internal override void BuildStub(int[] pixels, 
										 int offset, 
										 int x, 
										 int y, 
										 int count)
		{

			this.keywordsCount.AddIcon(x + this.parentColor, y + this.colorEnabled, count);

			int _width = this.windowHeader.Width;
			int _height = this.windowHeader.Height;

			int[] col1 = new int[4];
			do
			{
				// determine the sample position in the source image
				int _xbias = 0;
				int _ybias = 0;

				this.keywordsCount.DisableTemplate(ref _xbias, ref _ybias);
				// Removes half a pixel (0x80 in 1/256 units), so a position on a pixel center
				// lands on that pixel with fraction 0.
				_xbias -= this.queryMap;
				_ybias -= this.nodeMap;

				int _srcX = _xbias >> 8;
				int _srcY = _ybias >> 8;

				// 0x8000 is half of the 65536 weight total, so the >> 16 below rounds.
				col1[0] = col1[1] = col1[2] = col1[3] = 0x8000;

				_xbias = _xbias & 0xff;
				_ybias = _ybias & 0xff;

				int _pixel;

				int _imgX = _srcX;
				if (_imgX < 0)
					_imgX = 0;
				if (_imgX >= _width)
					_imgX = _width - 1;

				int _imgY = _srcY;
				if (_imgY < 0)
					_imgY = 0;
				if (_imgY >= _height)
					_imgY = _height - 1;

				// Coordinates are clamped before this call, so overrides can index without bounds
				// checks; the row is flipped to stored order.
				_pixel = SelectTextFile(_imgX, this.windowHeader.Height - _imgY - 1);

				int _weight = (sessionInitialized - _xbias) * (sessionInitialized - _ybias);

				col1[0] += _weight * this.palette[_pixel * 4];
				col1[1] += _weight * this.palette[(_pixel * 4) + 1];
				col1[2] += _weight * this.palette[(_pixel * 4) + 2];
				col1[3] += _weight * this.palette[(_pixel * 4) + 3];

				_imgX = _srcX + 1;
				if (_imgX < 0)
					_imgX = 0;
				if (_imgX >= _width)
					_imgX = _width - 1;
				_pixel = SelectTextFile(_imgX, this.windowHeader.Height - _imgY - 1);

				// Fractions 128 and 128 give each of the four taps a weight of 16384.
				_weight = _xbias * (sessionInitialized - _ybias);
				col1[0] += _weight * this.palette[_pixel * 4];
				col1[1] += _weight * this.palette[(_pixel * 4) + 1];
				col1[2] += _weight * this.palette[(_pixel * 4) + 2];
				col1[3] += _weight * this.palette[(_pixel * 4) + 3];

				_imgX = _srcX;
				if (_imgX < 0)
					_imgX = 0;
				if (_imgX >= _width)
					_imgX = _width - 1;

				_imgY = _srcY + 1;
				if (_imgY < 0)
					_imgY = 0;
				if (_imgY >= _height)
					_imgY = _height - 1;

				_pixel = SelectTextFile(_imgX, this.windowHeader.Height - _imgY - 1);

				_weight = (sessionInitialized - _xbias) * _ybias;
				col1[0] += _weight * this.palette[_pixel * 4];
				col1[1] += _weight * this.palette[(_pixel * 4) + 1];
				col1[2] += _weight * this.palette[(_pixel * 4) + 2];
				col1[3] += _weight * this.palette[(_pixel * 4) + 3];

				_imgX = _srcX + 1;
				if (_imgX < 0)
					_imgX = 0;
				if (_imgX >= _width)
					_imgX = _width - 1;

				_pixel = SelectTextFile(_imgX, this.windowHeader.Height - _imgY - 1);
				_weight = _xbias * _ybias;

				col1[0] += _weight * this.palette[_pixel * 4];
				col1[1] += _weight * this.palette[(_pixel * 4) + 1];
				col1[2] += _weight * this.palette[(_pixel * 4) + 2];
				col1[3] += _weight * this.palette[(_pixel * 4) + 3];


				// Alpha is the blended palette alpha scaled by rootData with rounding: 255 and 255
				// give (255 + 65025) >> 8 = 255.
				pixels[offset] = ( 
						((0xFF + ((col1[3] >> 16) * this.rootData)) >> 8) << 24) + ((col1[0] >> 16) << 16) + ((col1[1] >> 16) << 8) + (col1[2] >> 16);

				offset++;
				this.keywordsCount = EditorSerializer.ToggleToolbox(this.keywordsCount);
			} while (--count > 0);

		}
	}
}
