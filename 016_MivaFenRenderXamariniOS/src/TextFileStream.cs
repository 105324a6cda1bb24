/*
 * Resamples a four-byte-per-pixel image into packed 32-bit pixels by filtering a clamped
 * neighbourhood of source samples for each output position. The constructor keeps the first strip
 * of the image stream, the image size and an optional soft mask. AttachIcon maps each output
 * position through nodeDisposed and weights nearby samples with the ds table. It normalises,
 * clamps and packs the result, and can then overwrite the top byte from the soft mask's output.
 */
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class TextFileStream : WindowDesigner
    {
        private ComponentSite _softMask;

        protected byte[] _bitmap;
        protected int _width;
        protected int _height;
        /// <summary>
        /// Right shift that rescales the product of two table weights; for example 16384 * 16384 +
        /// 8192 &gt;&gt; 14 gives 16384.
        /// </summary>
        protected int _shift = 14;

        internal TextFileStream(PdfVisualImage img, ToolboxToken ma, AssemblyTree subtype, byte k, ComponentSite temp)
            : base(img, ma, subtype, k)
        {
            // Bytes per source pixel, used as the stride in the sample offset.
            queryHeader = 4;
            _width = img.Width;
            _height = img.Height;
            _softMask = temp;
            _bitmap = (img.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
        }

        internal override void AttachIcon(int[] result, int i, int x0, int y0, int total)
        {
            nodeDisposed.BuildPage(x0 + lockSet, y0 + cancelHeader, total);
            int[] c = new int[4];
            int s = 0;
            int n = i;
            uint z = syncObjectSet.DisconnectPartition;
            int APX = (int)z << 8;
            int ch = ((int)z * userDataHeader >> 1);
            int my = ((int)z * valuesEnabled >> 1);
            short[] ds = syncObjectSet.CloseMenuItem;
            // Receives the soft mask's pixels for the same span, whose low bytes later replace the
            // top byte of each written pixel.
            int[] yy = new int[total];
            if (_softMask != null)
            {
                _softMask.AttachIcon(yy, 0, x0, y0, total);
            }

            // As a do-while, this writes at least one pixel even when total is zero.
            do
            {
                nodeDisposed.BatchBuildTreeNode(ref x0, ref y0);
                // Coordinates carry 8 fractional bits; subtracting half of z times a step moves
                // the origin to the start of the filter window.
                x0 += wrapperDisposed - ch;
                y0 += lineAvailable - my;
                c[0] = c[1] = c[2] = c[3] = 8192;
                int iy = y0 >> 8;
                // The starting table index comes from the unused part of the pixel, so a fraction
                // of 0 starts near 255 * parentAddress >> 8.
                int _dy = (255 - (y0 & 255)) * parentAddress >> 8;
                int c1 = 0;
                int x1 = x0 >> 8;
                int _dx = (255 - (x0 & 255)) * parentCancel >> 8;
                int x2 = _dx;
                int _d1 = x1;
                int xc = _d1;
                int y1 = iy;
                int y2 = y1;
                // Taps continue while the table index stays below z << 8; with z = 2, parentCancel
                // = 256 and a start of 128, the indices 128 and 384 give two columns.
                while (true)
                {
                    y2 = y1;
                    if (y2 < 0)
                    {
                        y2 = 0;
                    }
                    else if (y2 >= _height)
                    {
                        y2 = _height - 1;
                    }

                    int _dy1 = ds[_dy];
                    x2 = _dx;
                    while (true)
                    {
                        xc = _d1;
                        if (xc < 0)
                        {
                            xc = 0;
                        }
                        else if (xc >= _width)
                        {
                            xc = _width - 1;
                        }

                        // Rows are read bottom-up, and out-of-range coordinates were clamped to
                        // the nearest edge row or column.
                        s = ((_height - y2 - 1) * _width + xc) * queryHeader;
                        int k0 = _dy1 * ds[x2] + 8192 >> _shift;
                        c[0] += _bitmap[s] * k0;
                        c[1] += _bitmap[s + 1] * k0;
                        c[2] += _bitmap[s + 2] * k0;
                        c[3] += _bitmap[s + 3] * k0;
                        c1 += k0;
                        x2 += parentCancel;
                        if (x2 >= APX)
                        {
                            break;
                        }

                        _d1++;
                    }

                    _dy += parentAddress;
                    if (_dy >= APX)
                    {
                        break;
                    }

                    _d1 = x1;
                    y1++;
                }

                // Dividing by the summed weights normalises the kernel, so the sum must be
                // non-zero.
                c[0] /= c1;
                c[1] /= c1;
                c[2] /= c1;
                c[3] /= c1;

                if (c[0] < 0)
                {
                    c[0] = 0;
                }

                if (c[1] < 0)
                {
                    c[1] = 0;
                }

                if (c[2] < 0)
                {
                    c[2] = 0;
                }

                if (c[3] < 0)
                {
                    c[3] = 0;
                }

                if (c[3] > 255)
                {
                    c[3] = 255;
                }

                if (c[0] > 255)
                {
                    c[0] = 255;
                }

                if (c[1] > 255)
                {
                    c[1] = 255;
                }

                if (c[2] > 255)
                {
                    c[2] = 255;
                }

                // The fourth byte is scaled by addressToken and rounded; 255 with an addressToken
                // of 128 gives 32895 >> 8 = 128.
                result[i] = (c[3] * addressToken + 255 >> 8 << 24) + (c[0] << 16) + (c[1] << 8) + c[2];
                i++;
                // nodeDisposed is replaced after every pixel, so the next BatchBuildTreeNode call
                // works on the new value.
                nodeDisposed = ToolboxToken.ReplaceFile(nodeDisposed);
            } while (--total > 0);

            if (_softMask != null)
            {
                for (int yk = 0; yk < yy.Length; yk++)
                {
                    // 16777215 keeps the low 24 bits, so only the top byte changes.
                    result[n + yk] = (result[n + yk] & 16777215) + ((yy[yk] & 255) * addressToken + 255 >> 8 << 24);
                }
            }
        }
    }
}
