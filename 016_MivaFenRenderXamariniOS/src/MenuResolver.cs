/*
 * Resamples a 1-bit-per-pixel image through the weight table in parentData into opaque gray ARGB
 * ints. For each output pixel, BuildStub counts the filter taps in each direction and has
 * SelectPath unpack that block of bits into sampleBuffer as 0 or 1. It then sums 0 or 255 per tap
 * by weight. SelectPath clamps rows and repeats edge pixels along each row.
 */
using System;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class MenuResolver : AddinSerializer
	{
		private int bitMask;
		private int pixelsPerByte;
		private int rowStride;
		private byte[] sampleBuffer;

		internal MenuResolver(PdfVisualImage image, 
						EditorSerializer interpolator, 
						NodeOptions options, 
						byte[] palette, 
						byte alpha) :
			base(image, interpolator, options, palette, alpha)
		{
			this.pathToken = 1;

			this.pixelsPerByte = 8;
			this.bitMask = 1;
			// Rows are byte-aligned, with bits packed from the top bit down; width 10 takes 2
			// bytes.
			this.rowStride = (this.nextReason + 7) / 8;

			// Holds one tap block per output pixel, so _gmaxx × _gmaxy has to fit in 65536 bytes.
			this.sampleBuffer = new byte[0x10000];

		}

		internal override int SelectTextFile(int x, int y)
		{
			return 0;
		}

		internal override void SelectPath(int x, 
										  int y, 
										  int width, 
										  int height, 
										  byte[] output)
		{
			int i, j, k, ofs;
			byte bt = 0;
			int end;

			for (j = 0; j < height; j++)
			{

				// current scanline (line adjust) 
				ofs = y + j;

				if (ofs < 0)
					ofs = 0;
				else if (ofs >= this.handlerSet)
					ofs = this.handlerSet - 1;

				// First byte of the clamped stored row.
				k = ofs * this.rowStride;

				i = 0;

				// beginning of line (column 0), repeat the first pixel 
				if (x + i < 0)
				{
					// Left of the image, the row's first pixel (the top bit of its first byte) is
					// repeated.
					bt = (byte)(this.lastManager[k] >> 7);
					output[(j * width) + i] = bt;

					// create rest of pixels for the beginning of line 
					i++;
					while ((x + i) < 0)
					{
						output[(j * width) + i] = bt;
						i++;
					}
				}

				// within line
				end = System.Math.Min(width, this.nextReason - x - i);
				for (; i < end; i++)
				{
					// calculate pixel offset and pixel position within 8 bit block
					ofs = x + i;
					// Pixel ofs is bit 7 − ofs % 8 of byte ofs / 8; ofs 10 is byte 1, shift 5.
					int index = k + (ofs / this.pixelsPerByte);
					int rem = ofs % this.pixelsPerByte;
					int shift = 7 - rem;
					bt = (byte)((this.lastManager[index] >> shift) & this.bitMask);
					output[(j * width) + i] = bt;
				}

				// create rest of pixels for the end of line 
				for (; i < width; i++)
					output[(j * width) + i] = bt;

			} // j

		}

		internal override void BuildStub(int[] pixels, 
										 int offset, 
										 int x, 
										 int y, 
										 int count)
		{
			this.keywordsCount.AddIcon(x + this.parentColor, y + this.colorEnabled, count);

			int i, j;
			uint _node;
			int _result = 0;
			int _texture = 0;

			_node = this.parentData.FreeDomain;
			int _uniforms = (int)_node << 8;
			int _options = ((int)_node * filterID) >> 1;
			int _property = ((int)_node * nodeHeader) >> 1;
			short[] _cache = this.parentData.CleanTemplate;

			int _x, _y;
			int _srcX;
			int _srcY;
			int _xx;
			int _rowWeight;
			int _wstep;
			int _wsum;
			int _gmaxx;
			int _gmaxy;

			do
			{
				// determine the sample position in the source image
				this.keywordsCount.DisableTemplate(ref x, ref y);
				x += this.queryMap - _options;
				y += this.nodeMap - _property;

				_result = 0x2000;
				_wsum = 0;

				_srcX = x >> 8;
				_srcY = y >> 8;

				// calculate the weighting constants
				_x = (255 - (x & 0xff)) * nextWrapper >> 8;
				_y = (255 - (y & 0xff)) * outputInitialized >> 8;

				_xx = _x;

				// calculate the number of filter taps in each direction
				_gmaxx = ((_uniforms - _x + nextWrapper - 1) / nextWrapper);
				// Tap counts are ceiling divisions: with _uniforms 1024, step 256 and start 100,
				// the taps fall at 100, 356, 612 and 868, so (1024 − 100 + 255) / 256 = 4.
				_gmaxy = ((_uniforms - _y + outputInitialized - 1) / outputInitialized);

				// Rows are flipped, so the block starts at stored row handlerSet − _srcY − _gmaxy
				// and spans _gmaxy rows.
				this.SelectPath(_srcX, this.handlerSet - _srcY - _gmaxy, _gmaxx, _gmaxy, this.sampleBuffer);

				for (j = 0; ; j++)
				{
					_rowWeight = _cache[_y];
					_x = _xx;

					for (i = 0; ; i++)
					{

						// A set bit becomes 255 and a clear bit 0.
						_texture = 255 * this.sampleBuffer[(j * _gmaxx) + i];

						_wstep = ((_rowWeight * _cache[_x]) + 0x2000) >> childId;

						_result += _texture * _wstep;
						_wsum += _wstep;

						_x += nextWrapper;
						if (_x >= _uniforms)
							break;
					}
					_y += outputInitialized;
					if (_y >= _uniforms)
						break;
				}
				_result /= _wsum;

				if (_result < 0)
					_result = 0;
				else if (_result > 255)
					_result = 255;

				// -16777216 is 0xFF000000, so the gray result is fully opaque regardless of
				// rootData.
				pixels[offset] = (-16777216) + (_result << 16) + (_result << 8) + _result;

				offset++;
				this.keywordsCount = EditorSerializer.ToggleToolbox(this.keywordsCount);
			} while (--count > 0);
		}

	}
}
