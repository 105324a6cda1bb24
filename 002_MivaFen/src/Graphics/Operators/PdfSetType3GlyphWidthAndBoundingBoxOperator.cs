/*
 * Stores a glyph's width pair and a bounding box given by two corners, then writes all six values
 * as operands before calling the base Write. Each value is an independent field exposed through
 * its own property, with no checks.
 */
namespace MivaFen.Graphics.Operators
{
    using Core;
    using Core.Cos;
    using NetCore;
    using System.IO;

    // Declares the glyph’s width metrics, wx and wy, and its bounding box (non-generic operator)
    public class PdfSetType3GlyphWidthAndBoundingBoxOperator
        : PdfContentStreamOperator
    {
        #region Fields

        private double wx;
        private double wy;
        /// <summary>
        /// Corners are stored exactly as given, so swapped corners such as an llx greater than urx
        /// are kept and written unchanged.
        /// </summary>
        private double llx;
        private double lly;
        private double urx;
        private double ury;

        #endregion

        #region Public Constructors

        /// <summary>
        /// All six values start at 0, so an operator built this way writes a zero width and a
        /// zero-size box until its properties are set.
        /// </summary>
        public PdfSetType3GlyphWidthAndBoundingBoxOperator()
            : base(PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox)
        {
        }

        public PdfSetType3GlyphWidthAndBoundingBoxOperator(double wx, double wy, double llx, double lly, double urx, double ury)
            : base(PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox)
        {
            this.wx = wx;
            this.wy = wy;
            this.llx = llx;
            this.lly = lly;
            this.urx = urx;
            this.ury = ury;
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

        public double LLX
        {
            get { return llx; }

            set
            {
                llx = value;
            }
        }

        public double LLY
        {
            get { return lly; }

            set
            {
                lly = value;
            }
        }

        public double URX
        {
            get { return urx; }

            set
            {
                urx = value;
            }
        }

        public double URY
        {
            get { return ury; }

            set
            {
                ury = value;
            }
        }

        #endregion

        #region Internal Methods

        internal override void Write(Stream stream)
        {
            // The operand order is fixed: the width pair first, then the lower-left corner, then
            // the upper-right corner. For example, (500, 0, 0, -10, 480, 700) is passed to
            // WriteNumbers in exactly that order.
            ContentStreamWriter.WriteNumbers(stream, wx, wy, llx, lly, urx, ury);
            base.Write(stream);
        }

        #endregion
    }
}
