/*
 * Mutable integer rectangle made of a location with X and Y and a SizeInt. It offers intersection
 * in place, an overlap test, an emptiness check and a bounding union. Because it is a struct,
 * calling Intersect on a copy, such as a property's return value, leaves the original unchanged.
 */
using System;

namespace MivaFen.View.Wpf
{
    internal struct RectInt
    {
        private EditorSerializer location;
        private SizeInt size;

        public RectInt(int x, int y, int width, int height)
        {
            location = new EditorSerializer(x, y);
            size = new SizeInt(width, height);
        }
        public RectInt(EditorSerializer locationInt, SizeInt sizeInt)
        {
            location = locationInt;
            size = sizeInt;
        }

        internal EditorSerializer Location
        {
            get { return location; }
            set { location = value; }
        }

        internal SizeInt Size
        {
            get { return size; }
            set { size = value; }
        }

        internal int X
        {
            get { return location.X; }
            set { location.X = value; }
        }

        internal int Y
        {
            get { return location.Y; }
            set { location.Y = value; }
        }

        internal int Width
        {
            get { return size.Width; }
            set { size.Width = value; }
        }

        internal int Height
        {
            get { return size.Height; }
            set { size.Height = value; }
        }

        /// <summary>
        /// Replaces this rectangle with its overlap: (0,0,10,10) with (5,5,10,10) gives maxima 5,5
        /// and minima 10,10, so the result is (5,5,5,5).
        /// </summary>
        internal void Intersect(RectInt rect)
        {
            int cXMax = Math.Max(X, rect.X);
            int cYMax = Math.Max(Y, rect.Y);
            int cXMin = Math.Min(X + Width, rect.X + rect.Width);
            int cYMin = Math.Min(Y + Height, rect.Y + rect.Height);

            // The test is strict, so rectangles that only touch keep a zero-width strip, for
            // example (10,0,0,5), rather than being reset to all zeros.
            if ((cXMax > cXMin) || (cYMax > cYMin))
            {
                cYMin = cXMax = cXMin = cYMax = 0;
            }

            this.location.X = cXMax;
            this.location.Y = cYMax;

            size.Width = cXMin - cXMax;
            size.Height = cYMin - cYMax;
        }

        /// <summary>
        /// Strict comparisons mean rectangles that only share an edge do not intersect here, even
        /// though Intersect keeps an edge strip for them.
        /// </summary>
        internal bool IntersectsWith(RectInt rect)
        {
            int cXMax = Math.Max(X, rect.X);
            int cYMax = Math.Max(Y, rect.Y);

            int cXMin = Math.Min(X + Width, rect.X + rect.Width);
            int cYMin = Math.Min(Y + Height, rect.Y + rect.Height);

            return ((cXMax < cXMin) && (cYMax < cYMin));
        }

        /// <summary>
        /// Only exact zero counts as empty; a negative width or height does not.
        /// </summary>
        internal bool IsEmpty
        {
            get
            {
                return (size.Width == 0) || (size.Height == 0);
            }
        }

        /// <summary>
        /// Bounding box of both rectangles, with empty ones included: (5,5,2,2) united with
        /// (0,0,0,0) gives (0,0,7,7).
        /// </summary>
        internal static RectInt Union(RectInt rectA, RectInt rectB)
        {
            int cXMin = Math.Min(rectA.X, rectB.X);
            int cYMin = Math.Min(rectA.Y, rectB.Y);
            int cXMax = Math.Max(rectA.X + rectA.Width, rectB.X + rectB.Width);
            int cYMax = Math.Max(rectA.Y + rectA.Height, rectB.Y + rectB.Height);

            return new RectInt(cXMin, cYMin, cXMax - cXMin, cYMax - cYMin);
        }
    }
}
