/*
 * An integer rectangle stored as a position and a size, offering in-place intersection, an overlap
 * test, an emptiness test and a union. The coordinate properties read and write the position and
 * size fields directly. Because both are structs held in fields, these setters change this
 * instance, whereas setting through SortTeltanex or CloneStore replaces the whole value.
 */
using System;

namespace MivaFen.View.Win
{
    internal struct StreamSerializer
    {
        private ActivitySerializer position;

        private StubDictionary size;

        public StreamSerializer(ActivitySerializer location, StubDictionary extent)
        {
            position = location;

            size = extent;
        }

        public StreamSerializer(int x, int y, int width, int height)
        {
            position = new ActivitySerializer(x, y);

            size = new StubDictionary(width, height);
        }

        #region Properties

        internal ActivitySerializer SortTeltanex
        {
            get
            {
                return position;
            }
            set
            {
                position = value;
            }
        }

        internal StubDictionary CloneStore
        {
            get
            {
                return size;
            }
            set
            {
                size = value;
            }
        }

        internal int SearchQueue
        {
            get
            {
                return position.X;
            }
            set
            {
                position.X = value;
            }
        }

        internal int InsertOutline
        {
            get
            {
                return position.Y;
            }
            set
            {
                position.Y = value;
            }
        }

        internal int IncreaseStream
        {
            get
            {
                return size.Width;
            }
            set
            {
                size.Width = value;
            }
        }

        internal int ProcessResource
        {
            get
            {
                return size.Height;
            }
            set
            {
                size.Height = value;
            }
        }

        #endregion

        /// <summary>
        /// Shrinks this rectangle to its overlap with other. If the two are apart, the result
        /// becomes (0, 0, 0, 0). Rectangles that only touch keep a zero width or height at the
        /// shared edge. For example, (0, 0, 10, 10) with (5, 5, 10, 10) becomes (5, 5, 5, 5).
        /// </summary>
        internal void DetachPane(StreamSerializer other)
        {
            int left = Math.Max(SearchQueue, other.SearchQueue);

            int top = Math.Max(InsertOutline, other.InsertOutline);

            int right = Math.Min(SearchQueue + IncreaseStream, other.SearchQueue + other.IncreaseStream);

            int bottom = Math.Min(InsertOutline + ProcessResource, other.InsertOutline + other.ProcessResource);

            if (left > right || top > bottom)
            {
                left = top = right = bottom = 0;
            }

            position.X = left;

            position.Y = top;

            size.Width = right - left;

            size.Height = bottom - top;
        }

        /// <summary>
        /// Unlike DetachPane, this test is strict, so rectangles sharing only an edge do not count
        /// as overlapping. For example, (0, 0, 10, 10) and (10, 0, 5, 5) give left = right = 10 and
        /// return false.
        /// </summary>
        internal bool ReplaceEmulator(StreamSerializer other)
        {
            int left = Math.Max(SearchQueue, other.SearchQueue);

            int top = Math.Max(InsertOutline, other.InsertOutline);

            int right = Math.Min(SearchQueue + IncreaseStream, other.SearchQueue + other.IncreaseStream);

            int bottom = Math.Min(InsertOutline + ProcessResource, other.InsertOutline + other.ProcessResource);

            return left < right && top < bottom;
        }

        /// <summary>
        /// True for a zero width or height; a negative size is not reported as empty.
        /// </summary>
        internal bool ReplaceMenuItem
        {
            get
            {
                return IncreaseStream == 0 || ProcessResource == 0;
            }
        }

        #region Functions

        /// <summary>
        /// Returns the smallest rectangle holding both, even when they are apart. For example, (0,
        /// 0, 10, 10) and (20, 5, 5, 5) give (0, 0, 25, 10).
        /// </summary>
        internal static StreamSerializer PublishDatabase(StreamSerializer first, StreamSerializer second)
        {
            int left = Math.Min(first.SearchQueue, second.SearchQueue);

            int top = Math.Min(first.InsertOutline, second.InsertOutline);

            int right = Math.Max(first.SearchQueue + first.IncreaseStream, second.SearchQueue + second.IncreaseStream);

            int bottom = Math.Max(first.InsertOutline + first.ProcessResource, second.InsertOutline + second.ProcessResource);

            return new StreamSerializer(left, top, right - left, bottom - top);
        }

        #endregion
    }
}
