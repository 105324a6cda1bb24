using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents the PDF content stream operator to set the glyph width and indicates that the glyph description is for uncolored Type 3 font.
    /// </summary>
    public class PdfSetType3GlyphWidthOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Both displacements default to 0 with the parameterless constructor and are stored
        /// without range checks.
        /// </summary>
        private double _wx;

        private double _wy;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfSetType3GlyphWidthOperator"/> class.
        /// </summary>
        public PdfSetType3GlyphWidthOperator()
            : base(PdfContentStreamOperatorType.SetType3GlyphWidth)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfSetType3GlyphWidthOperator"/> class.
        /// </summary>
        /// <param name="wx">The wx.</param>
        /// <param name="wy">The wy.</param>
        public PdfSetType3GlyphWidthOperator(double wx, double wy)
            : base(PdfContentStreamOperatorType.SetType3GlyphWidth)
        {
            _wx = wx;
            _wy = wy;
        }

        /// <summary>
        /// Gets of sets horizontal displacement in the glyph coordinate system.
        /// </summary>
        /// <value>The wx.</value>
        public double WX
        {
            get
            {
                return _wx;
            }

            set
            {
                _wx = value;
            }
        }

        /// <summary>
        /// Gets or sets the vertical displacement in the glyph coordinate system.
        /// </summary>
        /// <value>The wy.</value>
        public double WY
        {
            get
            {
                return _wy;
            }

            set
            {
                _wy = value;
            }
        }

        internal override void FindSolution(System.IO.Stream versionCache)
        {
            // wx is written before wy, because the operator's operand layout fixes that order. The
            // base call comes last so the operands precede whatever it writes.
            ActionDictionary.NavigateMenuItem(versionCache, new double[] { _wx, _wy });

            base.FindSolution(versionCache);
        }
    }
}
