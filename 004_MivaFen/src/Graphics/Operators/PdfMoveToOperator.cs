using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents Move To operator.
    /// </summary>
    public class PdfMoveToOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Initializes new instance of the PdfMoveToOperator class.
        /// </summary>
        public PdfMoveToOperator()
            : base(PdfContentStreamOperatorType.MoveTo)
        {
        }

        /// <summary>
        /// Initializes new instance of the PdfMoveToOperator class.
        /// </summary>
        /// <param name="x">x coordinate</param>
        /// <param name="y">y coordinate</param>
        public PdfMoveToOperator(double x, double y)
            : base(PdfContentStreamOperatorType.MoveTo)
        {
            // The parameterless constructor leaves both coordinates at 0, which starts the subpath
            // at the origin.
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
        /// Writes x and then y, followed by "m". This starts a new subpath at that point, and later
        /// path operators continue from it.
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
