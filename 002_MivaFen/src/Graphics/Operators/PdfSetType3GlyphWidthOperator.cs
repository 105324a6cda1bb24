/*
 * Stores a glyph width pair, wx and wy, and writes both as operands before calling the base Write;
 * neither value is validated.
 */
namespace MivaFen.Graphics.Operators
{
    using Core;
    using Core.Cos;
    using NetCore;
    using System.IO;

    // Declares the glyph’s width metrics, wx and wy
    public class PdfSetType3GlyphWidthOperator
        : PdfContentStreamOperator
    {
        #region Fields

        private double wx;
        private double wy;

        #endregion

        #region Public Constructors

        /// <summary>
        /// Both widths start at 0 when this constructor is used, and they stay at 0 in the written
        /// output unless the properties are set.
        /// </summary>
        public PdfSetType3GlyphWidthOperator()
            : base(PdfContentStreamOperatorType.SetType3GlyphWidth)
        {
        }

        public PdfSetType3GlyphWidthOperator(double wx, double wy)
            : base(PdfContentStreamOperatorType.SetType3GlyphWidth)
        {
            this.wx = wx;
            this.wy = wy;
        }

        #endregion

        #region Public Properties

        public double WX
        {
            get { return wx; }

            set
            {
                wx = value;
            }
        }

        public double WY
        {
            get { return wy; }

            set
            {
                wy = value;
            }
        }

        #endregion

        #region Internal Methods

        internal override void Write(Stream stream)
        {
            // wx is written before wy. For example, (600, 0) passes 600 and then 0 to
            // WriteNumbers, followed by base.Write.
            ContentStreamWriter.WriteNumbers(stream, wx, wy);
            base.Write(stream);
        }

        #endregion
    }
}
