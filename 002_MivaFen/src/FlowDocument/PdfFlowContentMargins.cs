/*
 * Stores four independent margin values with no range checks, so negative values are kept as
 * given. The constructors give all zeros, one value for every side, each side separately, or a
 * copy of another margins object, which rejects null.
 */
using System;

namespace MivaFen.FlowDocument
{
    public class PdfFlowContentMargins
    {
        private double _left;
        private double _right;
        private double _top;
        private double _bottom;

        public PdfFlowContentMargins() : this(0) { }

        public PdfFlowContentMargins(double margins) : this(margins, margins, margins, margins) { }

        /// <summary>
        /// Arguments run left, right, top, bottom. For example, (5, 10, 0, 0) gives 5 on the left,
        /// 10 on the right and nothing above or below.
        /// </summary>
        public PdfFlowContentMargins(double left, double right, double top, double bottom)
        {
            _left = left;
            _right = right;
            _top = top;
            _bottom = bottom;
        }

        /// <summary>
        /// Copies the four values, so later changes to either object leave the other unchanged.
        /// </summary>
        public PdfFlowContentMargins(PdfFlowContentMargins margins)
        {
            if (margins == null)
                throw new ArgumentNullException("margins");

            _left = margins._left;
            _right = margins._right;
            _top = margins._top;
            _bottom = margins._bottom;
        }

        public double Left
        {
            get
            {
                return _left;
            }
            set
            {
                _left = value;
            }
        }

        public double Right
        {
            get
            {
                return _right;
            }
            set
            {
                _right = value;
            }
        }

        public double Top
        {
            get
            {
                return _top;
            }
            set
            {
                _top = value;
            }
        }

        public double Bottom
        {
            get
            {
                return _bottom;
            }
            set
            {
                _bottom = value;
            }
        }
    }
}
