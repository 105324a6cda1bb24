/*
 * Holds an integer rectangle as a point plus a size. It supports in-place intersection and a
 * static bounding union. IncreaseStream and AttachOutline are the point's X and Y, and BuildPage
 * and SplitContext are the size's width and height.
 */
using System;

namespace MivaFen.View.Win
{
    internal struct TextFileDictionary
    {
        private BuilderResolver point;
        private WindowDictionary size;

        public TextFileDictionary(int x, int y, int width, int height)
        {
            this.point = new BuilderResolver(x, y);
            this.size = new WindowDictionary(width, height);
        }

        public TextFileDictionary(BuilderResolver point, WindowDictionary size)
        {
            this.point = point;
            this.size = size;
        }

        internal BuilderResolver BuildMenu
        {
            get
            {
                return point;
            }
            set
            {
                point = value;
            }
        }

        internal WindowDictionary OrderProject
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

        internal int IncreaseStream
        {
            get
            {
                return point.X;
            }
            set
            {
                point.X = value;
            }
        }

        internal int AttachOutline
        {
            get
            {
                return point.Y;
            }
            set
            {
                point.Y = value;
            }
        }

        internal int BuildPage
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

        internal int SplitContext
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

        #region Methods

        /// <summary>
        /// Replaces this rectangle with its overlap with rect. For example, (0,0,10,10) with
        /// (5,5,10,10) gives left 5, top 5, right 10, bottom 10, so the result is (5,5,5,5).
        /// </summary>
        internal void ShowReference(TextFileDictionary rect)
        {
            int left = Math.Max(this.IncreaseStream, rect.IncreaseStream);
            int top = Math.Max(this.AttachOutline, rect.AttachOutline);
            int right = Math.Min(this.IncreaseStream + this.BuildPage, rect.IncreaseStream + rect.BuildPage);
            int bottom = Math.Min(this.AttachOutline + this.SplitContext, rect.AttachOutline + rect.SplitContext);

            // Disjoint rectangles collapse to (0,0,0,0). Rectangles that only touch (left ==
            // right) keep their position with zero width.
            if (left > right || top > bottom)
            {
                bottom = right = top = left = 0;
            }

            this.point.X = left;
            this.point.Y = top;
            this.size.Width = right - left;
            this.size.Height = bottom - top;
        }

        /// <summary>
        /// Returns the smallest rectangle covering both, including any gap: (0,0,10,10) and
        /// (20,5,5,5) give (0,0,25,10). An empty rectangle at the origin still pulls the result to
        /// (0,0).
        /// </summary>
        internal static TextFileDictionary ClearAssembly(TextFileDictionary rect1, TextFileDictionary rect2)
        {
            int left = Math.Min(rect1.IncreaseStream, rect2.IncreaseStream);
            int top = Math.Min(rect1.AttachOutline, rect2.AttachOutline);
            int right = Math.Max(rect1.IncreaseStream + rect1.BuildPage, rect2.IncreaseStream + rect2.BuildPage);
            int bottom = Math.Max(rect1.AttachOutline + rect1.SplitContext, rect2.AttachOutline + rect2.SplitContext);

            return new TextFileDictionary(left, top, right - left, bottom - top);
        }

        #endregion
    }
}
