/*
 * Holds one path segment: its kind, fixed when it is built, and the points it uses. ToString
 * renders the segment as text with the invariant culture, reading a fixed number of points for
 * each kind.
 */
using System;
using System.Globalization;
using MivaFen.Graphics;

namespace MivaFen.Content
{
    /// <summary>
    /// Represents the item of the path.
    /// </summary>
    public class PdfPathItem
    {
        private PdfPathItemType _type;
        private PdfPoint[] _points;

        internal PdfPathItem(PdfPathItemType type)
        {
            this._type = type;
        }

        /// <summary>
        /// The copy is deep: every point is rebuilt from its X and Y, so edits to the copy's points
        /// never reach the source. A null point array stays null.
        /// </summary>
        internal PdfPathItem(PdfPathItem copy)
        {
            this._type = copy._type;
            if(copy._points != null)
            {
                this._points = new PdfPoint[copy._points.Length];
                for(int i = 0; i < this._points.Length; i++)
                {
                    this._points[i] = new PdfPoint(copy._points[i].X, copy._points[i].Y);
                }
            }
        }

        /// <summary>
        /// Gets the path item type.
        /// </summary>
        public PdfPathItemType Type
        {
            get
            {
                return this._type;
            }
        }
        
        /// <summary>
        /// Gets the points associated with the path item.
        /// </summary>
        public PdfPoint[] Points
        {
            get
            {
                return _points;
            }
            // The number of points must suit Type, because ToString indexes them without checks:
            // one for MoveTo and LineTo, two for Rectangle, VCurveTo and YCurveTo, and three for
            // CCurveTo.
            internal set
            {
                _points = value;
            }
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            string text = null;
            // The invariant culture keeps "." as the decimal separator whatever the thread
            // culture. A kind with no case here returns null.
            switch(this._type)
            {
                case PdfPathItemType.MoveTo:
                    text = string.Format(CultureInfo.InvariantCulture, "MoveTo([x: {0}, y: {1}])", _points[0].X, _points[0].Y);
                    break;

                case PdfPathItemType.LineTo:
                    text = string.Format(CultureInfo.InvariantCulture, "LineTo([x: {0}, y: {1}])", _points[0].X, _points[0].Y);
                    break;

                case PdfPathItemType.Rectangle:
                    // The second point is the opposite corner, and width and height are its
                    // offsets from the first. Example: (10,20) and (60,45) print as width 50,
                    // height 25. The offsets can be negative if the corners are reversed.
                    text = string.Format(CultureInfo.InvariantCulture, "Rectangle([x: {0}, y: {1}], [width: {2}, height: {3}])", _points[0].X, _points[0].Y, _points[1].X - _points[0].X, _points[1].Y - _points[0].Y);
                    break;

                case PdfPathItemType.CCurveTo:
                    text = string.Format(CultureInfo.InvariantCulture, "CCurveTo([x: {0}, y: {1}], [x: {2}, y: {3}], [x: {4}, y: {5}])", _points[0].X, _points[0].Y, _points[1].X, _points[1].Y, _points[2].X, _points[2].Y);
                    break;

                case PdfPathItemType.VCurveTo:
                    text = string.Format(CultureInfo.InvariantCulture, "VCurveTo([x: {0}, y: {1}], [x: {2}, y: {3}])", _points[0].X, _points[0].Y, _points[1].X, _points[1].Y);
                    break;

                case PdfPathItemType.YCurveTo:
                    text = string.Format(CultureInfo.InvariantCulture, "YCurveTo([x: {0}, y: {1}], [x: {2}, y: {3}])", _points[0].X, _points[0].Y, _points[1].X, _points[1].Y);
                    break;

                case PdfPathItemType.CloseSubpath:
                    // Only this kind reads no points, so it is safe with null Points.
                    text = "CloseSubpath()";
                    break;
            }
            return text;
        }
    }
}
