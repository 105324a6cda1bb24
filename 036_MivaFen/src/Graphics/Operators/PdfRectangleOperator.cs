using System.IO;
using MivaFen.Win;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents the PDF Rectangle (re) operator.
    /// </summary>
    public class PdfRectangleOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Corner and size are in user space. A negative width or height is passed through
        /// unchanged and gives a rectangle that extends left or down from the corner.
        /// </summary>
        private double x;
        private double y;
        private double width;
        private double height;

        /// <summary>
        /// Initializes new PdfRectangleOperator instance.
        /// </summary>
        public PdfRectangleOperator()
            : base(PdfContentStreamOperatorType.Rectangle)
        {
        }

        /// <summary>
        /// Initializes new PdfRectangleOperator instance.
        /// </summary>
        /// <param name="x">The x-axis of the left bottom corner of the rectangle.</param>
        /// <param name="y">The y-axis of the left bottom corner of the rectangle.</param>
        /// <param name="width">The width of the rectangle.</param>
        /// <param name="height">The height of the rectangle.</param>
        public PdfRectangleOperator(double x, double y, double width, double height)
            :
            base(PdfContentStreamOperatorType.Rectangle)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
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

        /// <summary>
        /// Gets or sets width.
        /// </summary>
        public double Width
        {
            get
            {
                return this.width;
            }
            set
            {
                this.width = value;
            }
        }

        /// <summary>
        /// Gets or sets height value of the operator.
        /// </summary>
        public double Height
        {
            get
            {
                return this.height;
            }
            set
            {
                this.height = value;
            }
        }

        internal override void CloneAction(Stream stream)
        {
            // The four operands must stay in x, y, width, height order. Reordering them would turn
            // the size into the corner, for example (10, 20, 100, 50) drawn at (100, 50) with size
            // 10 by 20.
            DirectoryInvoker.RegisterClient(stream, new double[] { x, y, width, height });
            base.CloneAction(stream);
        }
    }
}
