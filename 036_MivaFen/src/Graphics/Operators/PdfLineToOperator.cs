using System.IO;
using MivaFen.Win;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Defines LineTo (l) PDF operator.
    /// </summary>
    public class PdfLineToOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Coordinates are in user space. The parameterless constructor leaves the point at (0, 0).
        /// </summary>
        private double x;
        private double y;

        /// <summary>
        /// Initializes a new PdfLineToOperator.
        /// </summary>
        public PdfLineToOperator()
            :
            base(PdfContentStreamOperatorType.LineTo)
        {
        }

        /// <summary>
        /// Initializes a new PdfLineToOperator.
        /// </summary>
        /// <param name="x">Represents the new x-coordinate of the destination point for the line.</param>
        /// <param name="y">Represents the new y-coordinate of the destination point for the line.</param>
        public PdfLineToOperator(double x, double y)
            :
            base(PdfContentStreamOperatorType.LineTo)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// Gets or sets x value of the operator.
        /// </summary>
        public double X
        {
            get
            {
                return this.x;
            }
            set
            {
                this.x = value;
            }
        }

        /// <summary>
        /// Gets or sets y value of the operator.
        /// </summary>
        public double Y
        {
            get
            {
                return this.y;
            }
            set
            {
                this.y = value;
            }
        }

        internal override void CloneAction(Stream stream)
        {
            // Writes x and then y. That order is the operand order of the operator, so swapping
            // them would move the line's end point.
            DirectoryInvoker.RegisterClient(stream, new double[] { x, y });
            base.CloneAction(stream);
        }
    }
}
