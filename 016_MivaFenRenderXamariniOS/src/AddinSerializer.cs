/*
 * Resamples a palette-indexed image through the weight table held in parentData, producing ARGB
 * ints. BuildStub walks a grid of filter taps around each sample position and asks SelectTextFile
 * for the palette index under each tap. It sums the RGBA palette entries by tap weight and divides
 * by the weight total. Here SelectTextFile returns 0 and SelectPath does nothing; EditorTable and
 * MenuResolver replace them.
 */
using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class AddinSerializer : GroupSet
	{

		/// <summary>
		/// First strip of the image; nextReason and handlerSet cache its width and height.
		/// </summary>
		protected byte[] lastManager;
		protected int nextReason;
		protected int handlerSet;
		/// <summary>
		/// RGBA palette, four bytes per index.
		/// </summary>
		protected byte[] parentFont;

		/// <summary>
		/// Right shift that brings the product of two table weights back down to one weight.
		/// </summary>
		protected int childId = 14;

		internal AddinSerializer(PdfVisualImage image, 
						  EditorSerializer interpolator, 
						  NodeOptions options, 
						  byte[] palette, 
						  byte alpha) :
			base(image, interpolator, options, alpha)
		{
			this.pathToken = 1;
			this.parentFont = palette;
			this.nextReason = image.Width;
			this.handlerSet = image.Height;
			this.lastManager = (image.ImageStream as PdfImageStream).Strips[0];
		}

		internal virtual int SelectTextFile(int x, int y)
		{
			return 0;
		}

		internal virtual void SelectPath(int x,
										 int y, 
										 int width, 
										 int height, 
										 byte[] output) { }

		internal override void BuildStub(int[] pixels, 
										 int offset, 
										 int x, 
										 int y, 
										 int count)
		{
			this.keywordsCount.AddIcon(x + this.parentColor, y + this.colorEnabled, count);

			int[] col1 = new int[4];
			uint _node;
			int _pixel = 0;

			_node = this.parentData.FreeDomain;
			// Filter reach in table units: taps step through the table by nextWrapper and
			// outputInitialized until they pass this limit.
			int _uniforms = (int)_node << 8;
			int _options = ((int)_node * filterID) >> 1;
			int _property = ((int)_node * nodeHeader) >> 1;
			short[] _cache = this.parentData.CleanTemplate;

			int _x, _y, _wp;
			int _imgX, _imgY;
			int _srcX;
			int _srcY;
			int _xx;
			int _rowWeight;
			int _result2;

			do
			{
				// determine the sample position in the source image
				this.keywordsCount.DisableTemplate(ref x, ref y);
				// Moves from the sample position to the first tap: half a pixel (0x80) forward,
				// minus the offsets computed above.
				x += this.queryMap - _options;
				y += this.nodeMap - _property;

				col1[0] = col1[1] = col1[2] = col1[3] = 0x2000;

				_srcY = y >> 8;
				// The fractional part picks the starting table entry, and a larger fraction starts
				// earlier in the table.
				_y = (255 - (y & 0xff)) * outputInitialized >> 8;
				_result2 = 0;
				_srcX = x >> 8;
				_x = (255 - (x & 0xff)) * nextWrapper >> 8;

				_xx = _x;

				// Coordinates go out unclamped, with rows flipped, so bounds are left to the
				// SelectTextFile override; EditorTable clamps them.
				_pixel = this.SelectTextFile(_srcX, this.handlerSet - _srcY - 1);
				_imgX = _srcX;
				_imgY = _srcY;

				for (;;)
				{
					_rowWeight = _cache[_y];
					_x = _xx;

					for (;;)
					{
						// filter
						_wp = ((_rowWeight * _cache[_x]) +
								   0x2000) >> this.childId;

						col1[0] += this.parentFont[_pixel * 4] * _wp;
						col1[1] += this.parentFont[(_pixel * 4) + 1] * _wp;
						col1[2] += this.parentFont[(_pixel * 4) + 2] * _wp;
						col1[3] += this.parentFont[(_pixel * 4) + 3] * _wp;

						_result2 += _wp;

						// Go to the next tuple
						_x += nextWrapper;
						if (_x >= _uniforms)
							break;

						_imgX++;
						_pixel = this.SelectTextFile(_imgX, this.handlerSet - _imgY - 1);
					}

					_y += outputInitialized;
					if (_y >= _uniforms)
						break;

					_imgX = _srcX;
					_imgY++;
					_pixel = this.SelectTextFile(_imgX, this.handlerSet - _imgY - 1);
				}


				// Divides by the summed tap weights, so the table does not have to add up to a
				// fixed total.
				col1[0] /= _result2;
				col1[1] /= _result2;
				col1[2] /= _result2;
				col1[3] /= _result2;

				if (col1[0] < 0)
					col1[0] = 0;

				if (col1[1] < 0)
					col1[1] = 0;

				if (col1[2] < 0)
					col1[2] = 0;

				if (col1[3] < 0)
					col1[3] = 0;

				if (col1[3] > 255)
					col1[3] = 255;

				// Palette alpha is clamped, then scaled by rootData: 255 with rootData 128 gives
				// (32640 + 255) >> 8 = 128.
				col1[3] = (col1[3] * this.rootData + 255) >> 8;

				if (col1[0] > 255)
					col1[0] = 255;
				if (col1[1] > 255)
					col1[1] = 255;
				if (col1[2] > 255)
					col1[2] = 255;

				pixels[offset] = (col1[3] << 24) + (col1[0] << 16) + (col1[1] << 8) + col1[2];

				offset++;
				this.keywordsCount = EditorSerializer.ToggleToolbox(this.keywordsCount);
			} while (--count > 0);
		}

	}
}
