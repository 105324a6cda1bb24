using System.IO;
using MivaFen.Mono;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents Td content stream operator. Specifies move to text position operator.
    /// </summary>
    public class PdfMoveTextPositionOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Offsets are stored without validation; any double is accepted.
        /// </summary>
        private double tx;
        private double ty;

        /// <summary>
        /// Initializes new instance of PdfMoveTextPositionOperator class.
        /// </summary>
        public PdfMoveTextPositionOperator() : base(PdfContentStreamOperatorType.MoveTextPosition) 
        { }

        /// <summary>
        /// Initializes new instance of PdfMoveTextPositionOperator class.
        /// </summary>
        /// <param name="tx">Tx value.</param>
        /// <param name="ty">Ty value.</param>
        public PdfMoveTextPositionOperator(double tx, double ty) : base(PdfContentStreamOperatorType.MoveTextPosition)
        {
            this.tx = tx;
            this.ty = ty;
        }

        /// <summary>
        /// Gets or sets move text position Tx value.
        /// </summary>
        /// <value>
        /// <see cref="double"/><br/>
        /// The horizontal coordinate Tx.
        /// </value>
        public double TX
        {
            get { return tx; }
            set { tx = value; }
        }

        /// <summary>
        /// Gets or sets move text position Ty value.
        /// </summary>
        /// <value>
        /// <see cref="double"/><br/>
        /// The vertical coordinate Ty.
        /// </value>
        public double TY
        {
            get { return ty; }
            set { ty = value; }
        }

        internal override void PublishActivator(Stream stream)
        {
            // Operand order tx, ty must match the operator's postfix form; swapping them moves
            // text along the wrong axis.
            BookmarkInvoker.Register(stream, new double[] { tx, ty });

            base.PublishActivator(stream);
        }
    }
}
