using System.IO;
using MivaFen.Common;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents operator that sets the flatness tolerance i in the graphics state. 
    /// Flatness is a number in the range [0, 100]; a value of 0 shall specify the output device’s default flatness tolerance.
    /// </summary>
    public class PdfSetFlatnessToleranceOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Initializes a new instance of the PdfSetFlatnessToleranceOperator class.
        /// </summary>
        public PdfSetFlatnessToleranceOperator()
            : base(PdfContentStreamOperatorType.SetFlatnessTolerance) 
        { }

        /// <summary>
        /// Initializes a new instance of the PdfSetFlatnessToleranceOperator class.
        /// </summary>
        /// <param name="i">Flatness tolerance.</param>
        public PdfSetFlatnessToleranceOperator(double i)
            : base(PdfContentStreamOperatorType.SetFlatnessTolerance) 
        {
            // The field is set directly, so constructor values skip the [0, 100] clamp that the
            // setter applies.
            m_I = i;
        }

        /// <summary>
        /// Gets or sets flatness tolerance.
        /// </summary>
        public double I
        {
            get
            {
                return m_I;
            }
            set
            {
                // The value is clamped into [0, 100]. For example, 150 becomes 100, and 0 is kept
                // as is.
                m_I = value < 0 ? 0 : value > 100 ? 100 : value;
            }
        }

        internal override void DisableConfig(Stream stream)
        {
            ManagerForm.UpdateForm(stream, new double[] { m_I });

            base.DisableConfig(stream);
        }

        private double m_I;
    }
}
