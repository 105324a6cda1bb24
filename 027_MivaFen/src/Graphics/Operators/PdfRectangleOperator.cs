using System.IO;
using MivaFen.Mono;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents path rectangle append content stream operator.
    /// </summary>
    public class PdfRectangleOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Lower-left corner plus size; negative width or height is stored as given.
        /// </summary>
        private double x;
        private double y;
        private double width;
        private double height;

        /// <summary>
        /// Initializes new instance of PdfRectangleOperator class.
        /// </summary>
        public PdfRectangleOperator() : base(PdfContentStreamOperatorType.Rectangle)
        { }

        /// <summary>
        /// Initializes new instance of PdfRectangleOperator class.
        /// </summary>
        /// <param name="x">The x coordinate of the lower-left corner of the rectangle.</param>
        /// <param name="y">The y coordinate of the lower-left corner of the rectangle.</param>
        /// <param name="width">The width of the rectangle, measured in user space unit.</param>
        /// <param name="height">The height of the rectangle, measured in user space unit.</param>
        public PdfRectangleOperator(double x, double y, double width, double height) : base(PdfContentStreamOperatorType.Rectangle)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Gets or sets rectangle x coordinate.
        /// </summary>
        /// <value>
        /// <see cref="double"/><br/>
        /// The x coordinate of the lower-left corner of the rectangle.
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
        /// Gets or sets rectangle y coordinate.
        /// </summary>
        /// <value>
        /// <see cref="double"/><br/>
        /// The y coordinate of the lower-left corner of the rectangle.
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

        /// <summary>
        /// Gets or sets rectangle width.
        /// </summary>
        /// <value>
        /// <see cref="double"/><br/>
        /// The width of the rectangle, measured in user space unit.
        /// </value>
        public double Width
        {
            get
            {
                return width;
            }
            set
            {
                width = value;
            }
        }

        /// <summary>
        /// Gets or sets rectangle height.
        /// </summary>
        /// <value>
        /// <see cref="double"/><br/>
        /// The height of the rectangle, measured in user space unit.
        /// </value>
        public double Height
        {
            get
            {
                return height;
            }
            set
            {
                height = value;
            }
        }

        internal override void PublishActivator(Stream stream)
        {
            // Operand order is x, y, width, height; this sequence is what the operator expects.
            BookmarkInvoker.Register(stream, new double[] { x, y, width, height });

            base.PublishActivator(stream);
        }
    }
}
