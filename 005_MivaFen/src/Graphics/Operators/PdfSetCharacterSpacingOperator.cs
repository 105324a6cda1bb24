using System.IO;
using MivaFen.Common;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents operator that sets the character spacing Tc, which is a number expressed in unscaled text space units.
    /// Character spacing is used by the Tj, TJ, and ' operators.Initial value: 0.
    /// </summary>
    public class PdfSetCharacterSpacingOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Initializes a new instance of the PdfSetCharacterSpacingOperator class.
        /// </summary>
        public PdfSetCharacterSpacingOperator()
            : base(PdfContentStreamOperatorType.SetCharacterSpacing) 
        { }

        /// <summary>
        /// Initializes a new instance of the PdfSetCharacterSpacingOperator class.
        /// </summary>
        /// <param name="characterSpacing">Character spacing.</param>
        public PdfSetCharacterSpacingOperator(double characterSpacing)
            : base(PdfContentStreamOperatorType.SetCharacterSpacing)
        {
            m_CharacterSpacing = characterSpacing;
        }

        /// <summary>
        /// Gets or sets the character spacing Tc, which is a number expressed in unscaled text space units.
        /// </summary>
        public double CharacterSpacing
        {
            get
            {
                return m_CharacterSpacing;
            }
            set
            {
                m_CharacterSpacing = value;
            }
        }

        /// <summary>
        /// The value is written unscaled and unclamped, and negative spacing passes through.
        /// </summary>
        internal override void DisableConfig(Stream stream)
        {
            ManagerForm.UpdateForm(stream, new double[] { m_CharacterSpacing });

            base.DisableConfig(stream);
        }

        private double m_CharacterSpacing;
    }
}
