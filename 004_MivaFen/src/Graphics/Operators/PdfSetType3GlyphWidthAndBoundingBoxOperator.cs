using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents the PDF content stream operator to set the glyph width and glyph bounding box and indicates that the glyph description is for a colored Type 3 font.
    /// </summary>
    public class PdfSetType3GlyphWidthAndBoundingBoxOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Six operands in fixed order: wx, wy, then the box corners llx, lly, urx, ury. All
        /// default to 0. None are checked, so a box with llx greater than urx is stored unchanged.
        /// </summary>
        private double _wx;

        private double _wy;

        private double _llx;

        private double _lly;

        private double _urx;

        private double _ury;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfSetType3GlyphWidthAndBoundingBoxOperator"/> class.
        /// </summary>
        public PdfSetType3GlyphWidthAndBoundingBoxOperator()
            : base(PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfSetType3GlyphWidthAndBoundingBoxOperator"/> class.
        /// </summary>
        /// <param name="wx">The wx.</param>
        /// <param name="wy">The wy.</param>
        /// <param name="llx">The llx.</param>
        /// <param name="lly">The lly.</param>
        /// <param name="urx">The urx.</param>
        /// <param name="ury">The ury.</param>
        public PdfSetType3GlyphWidthAndBoundingBoxOperator(double wx, double wy, double llx, double lly, double urx, double ury)
            : base(PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox)
        {
            _wx = wx;
            _wy = wy;
            _llx = llx;
            _lly = lly;
            _urx = urx;
            _ury = ury;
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

        /// <summary>
        /// Gets or sets the lower-left x coordinate of glyph bounding box.
        /// </summary>
        /// <value>The llx.</value>
        public double LLX
        {
            get
            {
                return _llx;
            }

            set
            {
                _llx = value;
            }
        }

        /// <summary>
        /// Gets or sets the lower-left y coordinate of glyph bounding box.
        /// </summary>
        /// <value>The lly.</value>
        public double LLY
        {
            get
            {
                return _lly;
            }

            set
            {
                _lly = value;
            }
        }

        /// <summary>
        /// Gets or sets the upper-right x coordinate of glyph bounding box.
        /// </summary>
        /// <value>The urx.</value>
        public double URX
        {
            get
            {
                return _urx;
            }

            set
            {
                _urx = value;
            }
        }

        /// <summary>
        /// Gets or sets the upper-right y coordinate of glyph bounding box.
        /// </summary>
        /// <value>The ury.</value>
        public double URY
        {
            get
            {
                return _ury;
            }

            set
            {
                _ury = value;
            }
        }

        internal override void FindSolution(System.IO.Stream versionCache)
        {
            // The array order is the operand order in the output. Reordering it changes which
            // values a reader takes as the width and which as the box. The operands must go out
            // before the base call, since PDF puts operands before their operator.
            ActionDictionary.NavigateMenuItem(versionCache, new double[] { _wx, _wy, _llx, _lly, _urx, _ury });

            base.FindSolution(versionCache);
        }
    }
}
