using System.IO;
using MivaFen.Win;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Defines MoveTo (m) PDF operator.
    /// </summary>
    public class PdfMoveToOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Starts a new subpath at (x, y). The parameterless constructor leaves the point at the
        /// origin.
        /// </summary>
        private double x;
        private double y;

        /// <summary>
        /// Initializes a new PdfMoveToOperator.
        /// </summary>
        public PdfMoveToOperator()
            :
            base(PdfContentStreamOperatorType.MoveTo)
        {
        }

        /// <summary>
        /// Initializes a new PdfMoveToOperator.
        /// </summary>
        /// <param name="x">Represents the x-coordinate of the new current point.</param>
        /// <param name="y">Represents the y-coordinate of the new current point.</param>
        public PdfMoveToOperator(double x, double y)
            :
            base(PdfContentStreamOperatorType.MoveTo)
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
            // x is written before y, and both are written before the operator code.
            DirectoryInvoker.RegisterClient(stream, new double[] { x, y });
            base.CloneAction(stream);
        }
    }
}
