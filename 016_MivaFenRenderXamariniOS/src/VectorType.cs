/*
 * Collects one scanline of coverage. Callers set up the x range with AddDatabase, then for each
 * row call CleanQueue, add pixels with EditMethod or runs with SaveAspect, and optionally call
 * AddMethod to apply a mask. Coverage values go either into the byte buffer _text, indexed from
 * _min_x, or into the rows of a mask surface. Alongside, adjacent pixels merge into spans kept in
 * _manager from index 1 to DisconnectDialog(), which writers read with RebuildSymbol as their y.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using System;
    using MivaFen.Rendering.RenderingSurfaces;

    internal class VectorType
    {
        private int _min_x;
        /// <summary>
        /// Holds the allocated capacity of _manager and _text rather than a coordinate.
        /// </summary>
        private int _max_x;
        private int _offset;
        private int _last_y;
        /// <summary>
        /// Relative x of the last pixel written; the large initial value means the first pixel can
        /// never be its successor, so it always opens a new span.
        /// </summary>
        private int _spans_cap;
        private int _num_spans;
        private IMaskRenderingSurface _m_surface;
        /// <summary>
        /// When set, every written coverage becomes 255.
        /// </summary>
        internal bool isoverlaycolor;
        internal PackageStream _mask;
        internal byte[] _text;
        internal OptionsManager[] _manager;
        internal int _color_handle;

        internal VectorType()
        {
            this._min_x = 0;
            this._max_x = 0;
            this._spans_cap = 2147483632;
            this._text = null;
            this._manager = null;
            this._offset = 0;
            this._num_spans = 0;
        }

        internal void AddDatabase(int min_x, int max_x, IMaskRenderingSurface surface)
        {
            this._m_surface = surface;
            this._offset = 0;

            // Capacity is width + 2: with min_x 10 and max_x 109 that is 101, leaving index 0
            // unused by spans. The arrays only grow; existing spans are copied and only the new
            // slots get fresh OptionsManager objects.
            int i = max_x - min_x + 2;

            if (i > this._max_x)
            {
                // With a mask surface, coverage goes to that surface, so no byte buffer is kept.
                this._text = surface == null ? new byte[i] : null;
                OptionsManager[] spans = new OptionsManager[i];
                if (this._manager == null)
                {
                    this._manager = spans;
                }
                else
                {
                    Array.Copy(this._manager, spans, this._manager.Length);
                    this._manager = spans;
                }

                for (int t = this._max_x; t < i; t++)
                {
                    this._manager[t] = new OptionsManager();
                }

                this._max_x = i;
            }
            else if ((this._text == null) && (surface == null))
            {
                // A buffer dropped by an earlier masked call is restored at the current capacity.
                this._text = new byte[this._max_x];
            }

            this._spans_cap = 2147483632;

            this._min_x = min_x;
            this._num_spans = 0;
        }

        internal void EditMethod(int x, int c)
        {
            if (this.isoverlaycolor)
            {
                c = 255;
            }

            x -= this._min_x;

            if (this._m_surface != null)
            {
                int intIndex = this._m_surface.GetIndexForPixel(x, this._last_y, this._m_surface.MaskBounds.X1 - this._min_x, this._m_surface.MaskBounds.Y1, this._m_surface.MaskBounds.Width);
                this._m_surface.GetMaskLine(x, this._last_y)[intIndex] = (byte)c;
            }
            else
            {
                this._text[x] = (byte)c;
            }

            // A pixel right after the previous one extends the open span; otherwise a new span is
            // opened. With _min_x 10, pixels at 12 and 13 yield one span with _x 12, _index 2 and
            // _len 2.
            if (x == this._spans_cap + 1)
            {
                OptionsManager span = this._manager[this._num_spans];
                span._len++;
            }
            else
            {
                this._num_spans++;
                OptionsManager span = this._manager[this._num_spans];
                span._x = x + this._min_x;
                span._len = 1;
                span._index = x;
            }

            this._spans_cap = x;
        }

        internal void SaveAspect(int x, int len, int cover)
        {
            if (this.isoverlaycolor)
            {
                cover = 255;
            }

            x -= this._min_x;

            if (this._m_surface != null)
            {
                int intIndex = this._m_surface.GetIndexForPixel(x, this._last_y, this._m_surface.MaskBounds.X1 - this._min_x, this._m_surface.MaskBounds.Y1, this._m_surface.MaskBounds.Width);
                ProcessStack.ResolveVector(this._m_surface.GetMaskLine(x, this._last_y), intIndex, (byte)cover, len);
            }
            else
            {
                ProcessStack.ResolveVector(this._text, this._offset + x, (byte)cover, len);
            }

            if (x == this._spans_cap + 1)
            {
                OptionsManager span = this._manager[this._num_spans];
                span._len += len;
            }
            else
            {
                this._num_spans++;
                OptionsManager span = this._manager[this._num_spans];
                span._x = x + this._min_x;
                span._len = len;
                span._index = x;
            }

            // The span end is set to the run's last pixel, so a pixel at x + len continues the
            // same span.
            this._spans_cap = x + len - 1;
        }

        internal void AddMethod(int y)
        {
            this._last_y = y;
            // With a mask attached, each span's coverage is scaled by the mask's coverage as (a *
            // b + 255) >> 8; 255 with 255 stays 255, 255 with 128 gives 128, and 0 stays 0.
            if (this._mask != null)
            {
                for (int v = 1; v <= this.DisconnectDialog(); v++)
                {
                    byte[] coverBuffer;
                    int targetBufferIndex;

                    if (this._m_surface != null)
                    {
                        int maskBufferIndex = this._m_surface.GetIndexForPixel(this._manager[v]._x, y,
                            this._m_surface.MaskBounds.X1, this._m_surface.MaskBounds.Y1, this._m_surface.MaskBounds.Width);
                        byte[] vectorTargetBuffer = this._m_surface.GetMaskLine(this._manager[v]._x, y);
                        targetBufferIndex = this._mask.ProcessAction(this._manager[v]._x, y);
                        coverBuffer = this._mask.SearchClient(y);

                        for (int k = 0; k < this._manager[v]._len; k++)
                        {
                            vectorTargetBuffer[maskBufferIndex + k] = (byte)((vectorTargetBuffer[maskBufferIndex + k] * coverBuffer[targetBufferIndex + k] + 0xFF) >> 8);
                        }
                    }
                    else
                    {
                        targetBufferIndex = this._mask.ProcessAction(this._manager[v]._x, y);
                        coverBuffer = this._mask.SearchClient(y);

                        for (int k = 0; k < this._manager[v]._len; k++)
                        {
                            this._text[this._manager[v]._index + k] = (byte)((this._text[this._manager[v]._index + k] * coverBuffer[targetBufferIndex + k] + 0xFF) >> 8);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts a new row: the spans are discarded, but the coverage buffers are not cleared.
        /// </summary>
        internal void CleanQueue(int y)
        {
            this._spans_cap = 2147483632;
            this._num_spans = 0;
            this._last_y = y;
        }

        internal int RebuildSymbol
        {
            get
            {
                return this._last_y;
            }
        }

        /// <summary>
        /// Returns the span count; spans live at _manager[1] through _manager[count].
        /// </summary>
        internal int DisconnectDialog()
        {
            return this._num_spans;
        }
    }
}
