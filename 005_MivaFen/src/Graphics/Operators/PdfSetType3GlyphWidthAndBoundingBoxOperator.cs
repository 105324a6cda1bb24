using System.IO;
using MivaFen.Core;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    ///     Represets PDF d1 operator.
    /// </summary>
    public class PdfSetType3GlyphWidthAndBoundingBoxOperator : PdfContentStreamOperator
    {
        private double _llx;
        private double _lly;
        private double _urx;
        private double _ury;
        private double _wx;
        private double _wy;

        /// <summary>
        ///     Initialazes new instance of the PdfSetType3GlyphWidthAndBoundingBoxOperator class.
        /// </summary>
        public PdfSetType3GlyphWidthAndBoundingBoxOperator()
            : base(PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox)
        {
        }

        /// <summary>
        ///     Initialazes new instance of the PdfSetType3GlyphWidthAndBoundingBoxOperator class.
        /// </summary>
        /// <param name="wx">x-coordinate of width.</param>
        /// <param name="wy">y-coordinate of width.</param>
        /// <param name="llx">minimal x-coordinate of glyph bounding box.</param>
        /// <param name="lly">minimal y-coordinate of glyph bounding box.</param>
        /// <param name="urx">maximal x-coordinate of glyph bounding box.</param>
        /// <param name="ury">maximal y-coordinate of glyph bounding box.</param>
        public PdfSetType3GlyphWidthAndBoundingBoxOperator(double wx, double wy, double llx, double lly, double urx,
            double ury)
            : base(PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox)
        {
            // The width and box values are stored unchecked; nothing enforces llx not above urx or
            // lly not above ury.
            _wx = wx;
            _wy = wy;
            _llx = llx;
            _lly = lly;
            _urx = urx;
            _ury = ury;
        }

        /// <summary>
        ///     Gets or sets x-coordinate of width.
        /// </summary>
        public double WX
        {
            get { return _wx; }
            set { _wx = value; }
        }

        /// <summary>
        ///     Gets or sets y-coordinate of width.
        /// </summary>
        public double WY
        {
            get { return _wy; }
            set { _wy = value; }
        }

        /// <summary>
        ///     Gets or sets the minimal x-coordinate of glyph bounding box.
        /// </summary>
        public double LLX
        {
            get { return _llx; }
            set { _llx = value; }
        }

        /// <summary>
        ///     Gets or sets the minimal y-coordinate of glyph bounding box.
        /// </summary>
        public double LLY
        {
            get { return _lly; }
            set { _lly = value; }
        }

        /// <summary>
        ///     Gets or sets the maximal x-coordinate of glyph bounding box.
        /// </summary>
        public double URX
        {
            get { return _urx; }
            set { _urx = value; }
        }

        /// <summary>
        ///     Gets or sets the maximal y-coordinate of glyph bounding box.
        /// </summary>
        public double URY
        {
            get { return _ury; }
            set { _ury = value; }
        }

        internal override void DisableConfig(Stream pdf)
        {
            // Operands are written width first, then lower-left and upper-right corners, e.g. 500
            // 0 0 0 400 700; reordering them changes the glyph metrics.
            NodeEditor.DisconnectForm(pdf, new double[] { _wx, _wy, _llx, _lly, _urx, _ury });
            base.DisableConfig(pdf);
        }
    }
}
