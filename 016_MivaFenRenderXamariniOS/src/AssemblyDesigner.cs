/*
 * Maps each output pixel to the nearest palette color. BuildStub floors the interpolator's
 * position to a source pixel, clamps it to the image and asks SelectTextFile for its index. That
 * index is 0 unless a subclass such as LineList overrides the method, and the RGBA palette entry
 * is packed as ARGB.
 */
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class AssemblyDesigner : MemoryInvoker
	{
		private byte[] palette;

		internal AssemblyDesigner(PdfVisualImage image, 
						   EditorSerializer interpolator, 
						   byte[] palette, 
						   byte alpha):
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
										 int count )
		{
			this.keywordsCount.AddIcon(x + this.parentColor, y + this.colorEnabled, count);

			int _width = this.windowHeader.Width;
			int _height = this.windowHeader.Height;

			do
			{
				// determine the sample position in the source image
				int _xbias = 0;
				int _ybias = 0;

				this.keywordsCount.DisableTemplate(ref _xbias, ref _ybias);
						

				// There is no half-pixel shift here; the position is simply floored, so 0x3FF
				// selects pixel 3.
				var _imgX = _xbias >> 8;
				var _imgY = _ybias >> 8;

				if (_imgX < 0)
					_imgX = 0;
				if (_imgX >= _width)
					_imgX = _width - 1;

				if (_imgY < 0)
					_imgY = 0;
				if (_imgY >= _height)
					_imgY = _height - 1;

				var i1 = this.SelectTextFile(_imgX, this.windowHeader.Height - _imgY - 1);

				// Shift binds more loosely than * and /, so alpha is palette alpha × rootData /
				// 255 before the << 24; 255 and 255 give 255.
				pixels[offset] = (this.palette[(i1 * 4) + 3] * this.rootData / 255 << 24) +
										   (this.palette[i1 * 4] << 16) +
										   (this.palette[(i1 * 4) + 1] << 8) +
										   (this.palette[(i1 * 4) + 2]);
				
				offset++;
				this.keywordsCount = EditorSerializer.ToggleToolbox(this.keywordsCount);


			} while (--count > 0);

		}
	}
}
