using System.IO;
using MivaFen.Win;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Moves text current position by specified offset (Td).
    /// </summary>
    public class PdfMoveTextPositionOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// The offsets are relative to the start of the current line. The parameterless constructor
        /// gives (0, 0), which writes a move of no distance.
        /// </summary>
        private double tx;
        private double ty;

        /// <summary>
        /// Initializes new PdfMoveTextPositionOperator.
        /// </summary>
        public PdfMoveTextPositionOperator()
            :
            base(PdfContentStreamOperatorType.MoveTextPosition)
        {
        }

        /// <summary>
        /// Initializes new PdfMoveTextPositionOperator.
        /// </summary>
        /// <param name="tx">The horizontal offset.</param>
        /// <param name="ty">The vertical offset.</param>
        public PdfMoveTextPositionOperator(double tx, double ty)
            :
            base(PdfContentStreamOperatorType.MoveTextPosition)
        {
            this.tx = tx;
            this.ty = ty;
        }

        /// <summary>
        /// Gets or sets the Td operator tx value. The horizontal offset.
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
        /// Gets or sets the Td operator ty value. The vertical offset.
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
            // tx must come before ty, because the operator reads its operands in that order. The
            // code follows the two numbers.
            DirectoryInvoker.RegisterClient(stream, new double[] { this.tx, this.ty });
            base.CloneAction(stream);
        }
    }
}
