using System.IO;
using MivaFen.Mono;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents TD content stream operator. Specifies move to text position operator and set leading text parameter.
    /// </summary>
    public class PdfMoveTextPositionSetLeadingOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// The base operator type marks this as the form that also sets leading; only the offsets
        /// are stored here.
        /// </summary>
        private double tx;
        private double ty;

        /// <summary>
        /// Initializes new instance of PdfMoveTextPositionSetLeadingOperator class.
        /// </summary>
        public PdfMoveTextPositionSetLeadingOperator() : base(PdfContentStreamOperatorType.MoveTextPositionSetLeading) 
        { }

        /// <summary>
        /// Initializes new instance of PdfMoveTextPositionSetLeadingOperator class.
        /// </summary>
        /// <param name="tx">Tx value.</param>
        /// <param name="ty">Ty value.</param>
        public PdfMoveTextPositionSetLeadingOperator(double tx, double ty) : base(PdfContentStreamOperatorType.MoveTextPositionSetLeading)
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
            // Writes tx then ty and then the operator keyword; no separate leading value is
            // written.
            BookmarkInvoker.Register(stream, new double[] { tx, ty });

            base.PublishActivator(stream);
        }
    }
}
