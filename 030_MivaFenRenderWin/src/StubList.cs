/*
 * Samples a 4-byte-per-pixel image, stored as red, green, blue and alpha, into a run of packed
 * ARGB ints for one scanline. It follows the same path as the 3-byte variant. The interpolator's
 * fixed-point coordinates are clamped to the image and read from bottom-up rows, but here alpha
 * comes from each source pixel.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Win
{
    internal class StubList : StoreSettings
    {
        internal StubList(PdfVisualImage image, DriveStream interpolator, byte opacity)
            : base(image, interpolator, opacity)
        {
            // Four bytes per pixel; this value turns a pixel index into a byte offset below.
            wrapperHandle = 4;
        }

        internal override void ListDockingPane(int[] pixels, int offset, int x, int y, int length)
        {
            {
                int _alpha, _red, _green, _blue;
                int _u, _v;
                int _iX, _iY;

                int _offset;
                byte[] _bitmap = (fontEnabled.ImageStream as PdfImageStream).Strips[0];
                int _width = fontEnabled.Width;
                int _height = fontEnabled.Height;

                categoryHandle.AttachLine(x + firstTimer, y + lineEnabled, length);

                // At least one pixel is written, even for a length of zero.
                do
                {
                    _u = 0;
                    _v = 0;

                    categoryHandle.PublishAssembly(ref _u, ref _v);

                    // The low 8 bits of u and v are the fraction and are dropped.
                    _iX = (_u >> 8);
                    _iY = (_v >> 8);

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

                    // With width 10, height 5, iX 2 and iY 1, the offset is ((5 - 1 - 1) * 10 + 2)
                    // * 4 = 128.
                    _offset = ((fontEnabled.Height - _iY - 1) * _width + _iX) * wrapperHandle;

                    _alpha = _bitmap[_offset + 3];
                    _red = _bitmap[_offset + 0];
                    _green = _bitmap[_offset + 1];
                    _blue = _bitmap[_offset + 2];

                    // Alpha moves from the fourth source byte to the top byte of the int.
                    pixels[offset] = ((_alpha << 24) + (_red << 0x10) + (_green << 0x8) + (_blue));
                    offset += 1;

                    categoryHandle = DriveStream.ListMethod(categoryHandle);
                    length -= 1;
                } while (length > 0);
            }
        }
    }
}
