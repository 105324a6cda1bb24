using System.IO;
using MivaFen.Mono;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents m content stream operator. 
    /// </summary>
    public class PdfMoveToOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Coordinates of the new current point; no validation is done.
        /// </summary>
        private double x;
        private double y;

        /// <summary>
        /// Initializes new instance of PdfMoveToOperator default class.
        /// </summary>
        public PdfMoveToOperator() : base(PdfContentStreamOperatorType.MoveTo)
        { }

        /// <summary>
        /// Initializes new instance of PdfMoveToOperator class.
        /// </summary>
        /// <param name="x">Move to x position.</param>
        /// <param name="y">Move to y position.</param>
        public PdfMoveToOperator(double x, double y) : base(PdfContentStreamOperatorType.MoveTo)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// Gets or sets move to x coordinate.
        /// </summary>
        /// <value>
        /// <see cref="double"/><br/>
        /// The x coordinate of the point to move to.
        /// </value>
        public double X
        {
            get
            {
                return x;
            }
            set
            {
                x = value;
            }
        }

        /// <summary>
        /// Gets or sets move to y coordinate.
        /// </summary>
        /// <value>
        /// <see cref="double"/><br/>
        /// The y coordinate of the point to move to.
        /// </value>
        public double Y
        {
            get
            {
                return y;
            }
            set
            {
                y = value;
            }
        }

        internal override void PublishActivator(Stream stream)
        {
            // Writes x then y before the operator keyword; the order is significant.
            BookmarkInvoker.Register(stream, new double[] { x, y });

            base.PublishActivator(stream);
        }
    }
}
