/*
 * Holds one horizontal scaling value and writes it as a number before calling the base Write.
 */
namespace MivaFen.Graphics.Operators
{
    using Core;
    using Core.Cos;
    using NetCore;
    using System.IO;

    // Sets the horizontal scaling, Th (text state operator)
    public class PdfSetTextHorizontalScalingOperator
        : PdfContentStreamOperator
    {
        #region Fields

        private double horizontalScaling;

        #endregion

        #region Public Constructors

        public PdfSetTextHorizontalScalingOperator()
            : base(PdfContentStreamOperatorType.SetTextHorizontalScaling)
        {
        }

        public PdfSetTextHorizontalScalingOperator(double horizontalScaling)
            : base(PdfContentStreamOperatorType.SetTextHorizontalScaling)
        {
            this.horizontalScaling = horizontalScaling;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// There is no range check, so zero, negative or very large values are stored and written
        /// as given. The parameterless constructor leaves the value at 0.
        /// </summary>
        public double HorizontalScaling
        {
            get { return horizontalScaling; }

            set
            {
                horizontalScaling = value;
            }
        }

        #endregion

        #region Internal Methods

        internal override void Write(Stream stream)
        {
            // The operand must come before base.Write because content stream operands precede
            // their operator.
            ContentStreamWriter.WriteNumbers(stream, horizontalScaling);
            base.Write(stream);
        }

        #endregion
    }
}
