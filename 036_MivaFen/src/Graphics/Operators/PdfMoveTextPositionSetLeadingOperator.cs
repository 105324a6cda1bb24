using System.IO;
using MivaFen.Win;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Moves text current position by specified offset and sets text leading (TD).
    /// </summary>
    public class PdfMoveTextPositionSetLeadingOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// The offsets both move the text position and set the leading. By the PDF operator's
        /// definition, the leading becomes -ty, so for example ty = -12 gives a leading of 12.
        /// </summary>
        private double tx;
        private double ty;

        /// <summary>
        /// Initializes new PdfMoveTextPositionSetLeadingOperator.
        /// </summary>
        public PdfMoveTextPositionSetLeadingOperator()
            : base(PdfContentStreamOperatorType.MoveTextPositionSetLeading)
        {
        }

        /// <summary>
        /// Initializes new PdfMoveTextPositionSetLeadingOperator.
        /// </summary>
        /// <param name="tx">The horizontal offset.</param>
        /// <param name="ty">The vertical offset.</param>
        public PdfMoveTextPositionSetLeadingOperator(double tx, double ty)
            :
            base(PdfContentStreamOperatorType.MoveTextPositionSetLeading)
        {
            this.tx = tx;
            this.ty = ty;
        }

        /// <summary>
        /// Gets or sets the TD operator tx value. Represents the horizontal offset.
        /// </summary>
        public double TX
        {
            get
            {
                return this.tx;
            }
            set
            {
                this.tx = value;
            }
        }

        /// <summary>
        /// Gets or sets the TD operator ty value. Represents the vertical offset.
        /// </summary>
        public double TY
        {
            get
            {
                return this.ty;
            }
            set
            {
                this.ty = value;
            }
        }

        internal override void CloneAction(Stream stream)
        {
            // Operands are written in tx, ty order and are followed by the operator code. Swapping
            // them would change both the position and the leading.
            DirectoryInvoker.RegisterClient(stream, new double[] { this.tx, this.ty });
            base.CloneAction(stream);
        }
    }
}
