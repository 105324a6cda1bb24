using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents Line To operator.
    /// </summary>
    public class PdfLineToOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Initializes new instance of the PdfLineToOperator class.
        /// </summary>
        public PdfLineToOperator()
            : base(PdfContentStreamOperatorType.LineTo)
        {
        }

        /// <summary>
        /// Initializes new instance of the PdfLineToOperator class.
        /// </summary>
        /// <param name="x">x coordinate</param>
        /// <param name="y">y coordinate</param>
        public PdfLineToOperator(double x, double y)
            : base(PdfContentStreamOperatorType.LineTo)
        {
            // The parameterless constructor leaves both coordinates at 0, which gives a line to
            // the origin.
            xCoordinate = x;
            yCoordinate = y;
        }

        /// <summary>
        /// Gets or sets X coordinate.
        /// </summary>
        public double X
        {
            get { return xCoordinate; }
            set { xCoordinate = value; }
        }

        /// <summary>
        /// Gets or sets Y coordinate.
        /// </summary>
        public double Y
        {
            get { return yCoordinate; }
            set { yCoordinate = value; }
        }

        /// <summary>
        /// Writes x and then y, followed by "l". The coordinates are not range-checked, so any
        /// double, including NaN or infinity, reaches the writer unchanged.
        /// </summary>
        internal override void FindSolution(System.IO.Stream stream)
        {
            ActionDictionary.NavigateMenuItem(stream, new[] { xCoordinate, yCoordinate });

            base.FindSolution(stream);
        }

        private double xCoordinate;
        private double yCoordinate;
    }
}
