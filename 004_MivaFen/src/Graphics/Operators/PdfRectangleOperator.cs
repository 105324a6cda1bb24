using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents Rectangle operator.
    /// </summary>
    public class PdfRectangleOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Initializes new instance of the PdfRectangleOperator class.
        /// </summary>
        public PdfRectangleOperator()
            : base(PdfContentStreamOperatorType.Rectangle)
        {
        }

        /// <summary>
        /// Initializes new instance of the PdfRectangleOperator class.
        /// </summary>
        /// <param name="x">Lower-left corner x coordinate.</param>
        /// <param name="y">Lower-left corner y coordinate.</param>
        /// <param name="width">Rectangle width.</param>
        /// <param name="height">Rectangle height.</param>
        public PdfRectangleOperator(double x, double y, double width, double height)
            : base(PdfContentStreamOperatorType.Rectangle)
        {
            // The parameterless constructor leaves all four values at 0, which gives an empty
            // rectangle at the origin.
            xCoordinate = x;
            yCoordinate = y;
            rectangleWidth = width;
            rectangleHeight = height;

        }

        /// <summary>
        /// Gets or sets lower-left corner x coordinate.
        /// </summary>
        public double X
        {
            get { return xCoordinate; }
            set { xCoordinate = value; }
        }

        /// <summary>
        /// Gets or sets lower-left corner y coordinate.
        /// </summary>
        public double Y
        {
            get { return yCoordinate; }
            set { yCoordinate = value; }
        }

        /// <summary>
        /// Gets or sets rectangle width.
        /// </summary>
        public double Width
        {
            get { return rectangleWidth; }
            set { rectangleWidth = value; }
        }

        /// <summary>
        /// Gets or sets rectangle height.
        /// </summary>
        public double Height
        {
            get { return rectangleHeight; }
            set { rectangleHeight = value; }
        }

        /// <summary>
        /// Writes x, y, width and height in that order, followed by "re". Zero or negative sizes
        /// are not rejected. With a negative size, the rectangle extends left or down from (x, y).
        /// </summary>
        internal override void FindSolution(System.IO.Stream stream)
        {
            ActionDictionary.NavigateMenuItem(stream, new[] { xCoordinate, yCoordinate, rectangleWidth, rectangleHeight });
            base.FindSolution(stream);
        }

        private double xCoordinate;
        private double yCoordinate;
        private double rectangleWidth;
        private double rectangleHeight;
    }
}
