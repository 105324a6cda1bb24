/*
 * Samples a 3-byte-per-pixel image into a run of packed ARGB ints for one scanline. For each
 * output pixel, the interpolator gives fixed-point source coordinates. These are clamped to the
 * image, mapped to bottom-up rows and read as red, green and blue bytes, and alpha comes from the
 * base-class value syncObjectDisposed. The interpolator is positioned by AttachLine before the
 * loop and advanced with DriveStream.ListMethod after each pixel.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Win
{
    internal class DirectoryScope : StoreSettings
    {
        internal DirectoryScope(PdfVisualImage image, DriveStream interpolator, byte opacity)
            : base(image, interpolator, opacity)
        {
            wrapperHandle = 3;
        }

        internal override void ListDockingPane(int[] pixels, int offset, int x, int y, int length)
        {
            {
                int _red, _green, _blue;

                int _u, _v;
                int _iX, _iY;

                int _offset;
                byte[] _bitmap = (fontEnabled.ImageStream as PdfImageStream).Strips[0];
                int _width = fontEnabled.Width;
                int _height = fontEnabled.Height;

                // The run start is shifted by the base-class offsets firstTimer and lineEnabled
                // before the interpolator is set up for length pixels.
                categoryHandle.AttachLine(x + firstTimer, y + lineEnabled, length);

                // The do-while writes at least one pixel, even for a length of zero.
                do
                {
                    _u = 0;
                    _v = 0;

                    categoryHandle.PublishAssembly(ref _u, ref _v);

                    // The coordinates carry 8 fraction bits, so a u of 0x0380 (3.5) selects column
                    // 3.
                    _iX = (_u >> 8);
                    _iY = (_v >> 8);

                    // Samples outside the image are clamped to the nearest edge pixel rather than
                    // skipped.
                    if (_iX < 0)
                    {
                        _iX = 0;
                    }
                    if (_iX >= _width)
                    {
                        _iX = _width - 1;
                    }
                    if (_iY < 0)
                    {
                        _iY = 0;
                    }
                    if (_iY >= _height)
                    {
                        _iY = _height - 1;
                    }

                    // Rows are stored bottom-up: with a height of 100, iY = 0 reads row 99, and
                    // wrapperHandle (3) turns the pixel index into a byte offset.
                    _offset = ((fontEnabled.Height - _iY - 1) * _width + _iX) * wrapperHandle;

                    _red = _bitmap[_offset + 0];
                    _green = _bitmap[_offset + 1];
                    _blue = _bitmap[_offset + 2];

                    // Alpha is the same for every pixel of the run, since it does not come from
                    // the image.
                    pixels[offset] = ((syncObjectDisposed << 24) + (_red << 0x10) + (_green << 0x8) + (_blue));
                    offset += 1;

                    categoryHandle = DriveStream.ListMethod(categoryHandle);
                    length -= 1;
                } while (length > 0);
            }
        }
    }
}
