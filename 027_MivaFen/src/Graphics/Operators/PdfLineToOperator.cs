using System.IO;
using MivaFen.Mono;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents l content stream operator.
    /// </summary>
    public class PdfLineToOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Stored as given; no range checks are made, unlike the colour operators.
        /// </summary>
        private double x;
        private double y;

        /// <summary>
        /// Initializes new instance of PdfLineToOperator class.
        /// </summary>
        public PdfLineToOperator() : base(PdfContentStreamOperatorType.LineTo) 
        { }

        /// <summary>
        /// Initializes new instance of PdfLineToOperator class.
        /// </summary>
        /// <param name="x">New X coordinate value.</param>
        /// <param name="y">New Y coordinate value.</param>
        public PdfLineToOperator(double x, double y) : base(PdfContentStreamOperatorType.LineTo)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// Gets or sets line to x coordinate.
        /// </summary>
        /// <value>
        /// <see cref="double"/><br/>
        /// The x coordinate of the destination point.
        /// </value>
        public double X
        {
            get { return x; }
            set { x = value; }
        }

        /// <summary>
        /// Gets or sets line to y coordinate.
        /// </summary>
        /// <value>
        /// <see cref="double"/><br/>
        /// The y coordinate of the destination point.
        /// </value>
        public double Y
        {
            get { return y; }
            set { y = value; }
        }

        /// <summary>
        /// Both coordinates are written in x then y order, and then the operator keyword.
        /// </summary>
        internal override void PublishActivator(Stream stream)
        {
            BookmarkInvoker.Register(stream, new double[] { x, y });

            base.PublishActivator(stream);
        }
    }
}
