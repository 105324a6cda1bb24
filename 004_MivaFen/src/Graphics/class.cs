using System;
using System.Globalization;
using MivaFen.Graphics.Text;
using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Various text appearance related options.
    /// </summary>
    public class PdfStringAppearanceOptions
    {
        private PdfFont font;
        private PdfPen pen;
        private PdfBrush brush;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfStringAppearanceOptions"/> class and sets properties to default values.
        /// </summary>
        public PdfStringAppearanceOptions()
        {
            font = null;
            pen = null;
            // Only the brush gets a default, black (0,0,0). Font and pen start null.
            brush = new PdfBrush(new PdfRgbColor(0, 0, 0));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfStringAppearanceOptions"/> class.
        /// </summary>
        public PdfStringAppearanceOptions(PdfFont font, PdfPen pen, PdfBrush brush)
        {
            // Stored as given, with no null checks.
            this.font = font;
            this.pen = pen;
            this.brush = brush;
        }

        /// <summary>
        /// Gets or sets font used for text rendering.
        /// </summary>
        public PdfFont Font
        {
            get { return font; }
            set { font = value; }
        }

        /// <summary>
        /// Gets or sets pen used for text rendering.
        /// </summary>
        public PdfPen Pen
        {
            get { return pen; }
            set { pen = value; }
        }

        /// <summary>
        /// Gets or sets brush used for text rendering.
        /// </summary>
        public PdfBrush Brush
        {
            get { return brush; }
            set { brush = value; }
        }
    }

    /// <summary>
    /// Various text layout related options.
    /// </summary>
    public class PdfStringLayoutOptions
    {
        private PdfStringHorizontalAlign horizontalAlign;
        private PdfStringVerticalAlign verticalAlign;

        private double x;
        /// <summary>
        /// Has no public accessor. It is not set by either constructor, so it stays null until
        /// AttachDatabase assigns it.
        /// </summary>
        private double[] layoutData;
        private double y;
        private double width;
        private double height;
        private double rotation;
        private double lineSpacingAdjustment;
        private bool forceLongWordsWrap;
        private PdfTextDirection textDirection;
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfStringLayoutOptions"/> class and set all properties to default values.
        /// </summary>
        public PdfStringLayoutOptions()
        {
            horizontalAlign = PdfStringHorizontalAlign.Left;
            verticalAlign = PdfStringVerticalAlign.Top;
            x = 0;
            y = 0;
            width = 0;
            height = 0;
            rotation = 0;
            // LineSpacingAdjustment is left at 0 and TextDirection at the enum's default value.
            forceLongWordsWrap = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfStringLayoutOptions"/> class with properties copied from <paramref name="source"/> options.
        /// </summary>
        /// <param name="source">Options to initialize from.</param>
        public PdfStringLayoutOptions(PdfStringLayoutOptions source)
        {
            // A null source throws NullReferenceException here, not ArgumentNullException.
            horizontalAlign = source.HorizontalAlign;
            verticalAlign = source.VerticalAlign;
            x = source.X;
            y = source.Y;
            width = source.Width;
            height = source.Height;
            rotation = source.Rotation;
            lineSpacingAdjustment = source.LineSpacingAdjustment;
            forceLongWordsWrap = source.ForceLongWordsWrap;
            // layoutData is not copied, so the new options start with it null.
            textDirection = source.TextDirection;
        }

        /// <summary>
        /// Gets or sets horizontal alignment of text in a rectangular area.
        /// </summary>
        public PdfStringHorizontalAlign HorizontalAlign
        {
            get { return horizontalAlign; }
            set { horizontalAlign = value; }
        }

        /// <summary>
        /// Gets or sets vertical alignment of text in a rectangular area.
        /// </summary>
        public PdfStringVerticalAlign VerticalAlign
        {
            get { return verticalAlign; }
            set { verticalAlign = value; }
        }

        /// <summary>
        /// Gets or sets x coordinate of rectangular area used for text layout.
        /// </summary>
        public double X
        {
            get { return x; }
            set { x = value; }
        }

        internal double[] AttachDatabase
        {
            get { return layoutData; }
            set { layoutData = value; }
        }

        /// <summary>
        /// Gets or sets y coordinate of rectangular area used for text layout.
        /// </summary>
        public double Y
        {
            get { return y; }
            set { y = value; }
        }

        /// <summary>
        /// Gets or sets width of rectangular area used for text layout.
        /// </summary>
        public double Width
        {
            // Unlike PdfVisualRectangle, width and height here accept negative values.
            get { return width; }
            set { width = value; }
        }

        /// <summary>
        /// Gets or sets height of rectangular area used for text layout.
        /// </summary>
        public double Height
        {
            get { return height; }
            set { height = value; }
        }

        /// <summary>
        /// Gets or sets rotation of the text.
        /// </summary>
        public double Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        /// <summary>
        /// Gets or sets line spacing adjustment. Value is used as a factor that will be multiplied with line spacing.
        /// </summary>
        public double LineSpacingAdjustment
        {
            // This is a multiplier, not an offset. Without an assignment it is 0.
            get { return lineSpacingAdjustment; }
            set { lineSpacingAdjustment = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether long words that do not fit should be wrapped.
        /// </summary>
        /// <value>
        /// <c>true</c> if long words that do not fit should be wrapped, otherwise, <c>false</c>.
        /// </value>
        public bool ForceLongWordsWrap
        {
            get { return forceLongWordsWrap; }
            set { forceLongWordsWrap = value; }
        }

        /// <summary>
        /// Gets or sets the text direction.
        /// </summary>
        public PdfTextDirection TextDirection
        {
            get { return textDirection; }
            set { textDirection = value; }
        }
    }

    /// <summary>
    /// Structure that represents a rectangle with location and size defined in visual coordinate system (Origin at left top corner).
    /// </summary>
    public class PdfVisualRectangle
    {
        /// <summary>
        /// Y grows downward from the top-left origin, so the bottom edge is top + height.
        /// </summary>
        private double left;
        private double top;
        private double width;
        private double height;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfVisualRectangle"/> class.
        /// </summary>
        public PdfVisualRectangle()
        {
            left = 0;
            top = 0;
            width = 0;
            height = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfVisualRectangle"/> class.
        /// </summary>
        /// <param name="left">The x-coordinate of the left corner of the visual rectangle.</param>
        /// <param name="top">The y-coordinate of the top corner of the visual rectangle.</param>
        /// <param name="width">The width of the visual rectangle.</param>  
        /// <param name="height">The height of the visual rectangle.</param> 
        public PdfVisualRectangle(double left, double top, double width, double height)
        {
            this.left = left;
            this.top = top;
            // Width and height go through the setters so that negative values are rejected. Left
            // and top accept any value.
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfVisualRectangle"/> class.
        /// </summary>
        /// <param name="source">Visual rectangle used to initialize new rectangle.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when <paramref name="source"/> parameter is set to <value>null</value>.</exception>
        public PdfVisualRectangle(PdfVisualRectangle source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(FunctionResolver.OpenNode(77138));
            }

            // Reads the fields directly, since the source already passed the setter checks.
            left = source.left;
            top = source.top;
            width = source.width;
            height = source.height;
        }

        /// <summary>
        /// Gets or sets the x-coordinate of the top left corner of this rectangle.
        /// </summary>
        public double Left
        {
            get { return left; }
            set { left = value; }
        }

        /// <summary>
        /// Gets or sets the y-coordinate of the top left corner of this rectangle.
        /// </summary>
        public double Top
        {
            get { return top; }
            set { top = value; }
        }

        /// <summary>
        /// Gets or sets the width of this rectangle.
        /// </summary>
        public double Width
        {
            get { return width; }
            set
            {
                if (value < 0)
                {
                    // Rejects only negative values, so zero width or height is allowed.
                    throw new ArgumentOutOfRangeException(FunctionResolver.OpenNode(76685));
                }

                width = value;
            }
        }

        /// <summary>
        /// Gets or sets the height of this rectangle.
        /// </summary>
        public double Height
        {
            get { return height; }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException(FunctionResolver.OpenNode(76748));
                }

                height = value;
            }
        }

        /// <summary>
        /// Determines whether this rectangle intersects with the specified rectangle.
        /// </summary>
        /// <param name="visualRectangle">The rectangle to test for intersection.</param>
        /// <returns>This method returns true if the specified rectangle and this rectangle intersect, 
        /// otherwise it returns false.</returns>
        public bool IntersectsWith(PdfVisualRectangle visualRectangle)
        {
	        // A null argument yields false rather than throwing.
	        var result = false;

	        if (visualRectangle != null)
	        {
		        // All comparisons are inclusive, so rectangles that share only an edge or a corner
		        // intersect. (0,0,10,10) and (10,0,5,5) return true.
		        result = (visualRectangle.Left <= Left + Width) &&
		                 (visualRectangle.Left + visualRectangle.Width >= Left) &&
		                 (visualRectangle.Top <= Top + Height) &&
		                 (visualRectangle.Top + visualRectangle.Height >= Top);
	        }

	        return result;
        }

        /// <summary>
        /// Create the union of two rectangles. The result will be the smallest rectangle that contains both original rectangles.
        /// </summary>
        /// <param name="rect">Other rectangle.</param>
        public void Union(PdfVisualRectangle rect)
        {
            // The right and bottom edges are taken before left and top are overwritten, because
            // width and height must be rebuilt from the old far edges.
            double right = left + width;
            double bottom = top + height;

            // Changes this instance in place. A null rect throws NullReferenceException.
            left = Math.Min(left, rect.Left);
            top = Math.Min(top, rect.Top);
            right = Math.Max(right, (rect.Left + rect.Width));
            bottom = Math.Max(bottom, (rect.Top + rect.Height));

            // For (0,0,10,10) united with (5,5,10,10): right and bottom are 15, so the result is
            // 15 by 15 at the origin.
            width = right - left;
            height = bottom - top;
        }

        /// <summary>
        /// Gets a value that indicates whether a point lies within this rectangle.
        /// </summary>
        /// <param name="point">Point to test.</param>
        /// <returns>True if the point lies within this rectangle otherwise false.</returns>
        public bool IsPointInRectangle(PdfPoint point)
        {
            if (point == null)
            {
                throw new ArgumentNullException(FunctionResolver.OpenNode(76599));
            }

            return IsPointInRectangle(point.X, point.Y);
        }

        /// <summary>
        /// Gets a value that indicates whether a point identified by x and y coordinate lies within this rectangle.
        /// </summary>
        /// <param name="x">X-coordinate of the point.</param>
        /// <param name="y">Y-coordinate of the point.</param>
        /// <returns>True if point identified by x and y coordinate lies within this rectangle otherwise false.</returns>
        public bool IsPointInRectangle(double x, double y)
        {
            // Edges count as inside, measured downward from top.
            return x >= left && x <= left + width && y >= top && y <= top + height;
        }

        /// <summary>
        /// String representation of the rectangle.
        /// </summary>
        /// <returns>String representation of the rectangle.</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, FunctionResolver.OpenNode(77015), left, top, width, height);
        }

        /// <summary>
        /// Indicates whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            var result = false;

            var rect = obj as PdfVisualRectangle;
            if (rect != null)
            {
                // Uses exact double equality, so values that differ only by rounding compare
                // unequal.
                result = (left == rect.Left) && (top == rect.Top) &&
                         (width == rect.Width) && (height == rect.Height);
            }

            return result;
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current object.</returns>
        public override int GetHashCode()
        {
	        return base.GetHashCode();
        }
    }
}
