using System;

namespace MivaFen.FlowDocument {
    /// <summary>
    /// Represents PDF flow content margins.
    /// </summary>
    public class PdfFlowContentMargins {
        /// <summary>
        /// Values are not range checked, so negative margins are accepted as given and enter layout
        /// sums unchanged.
        /// </summary>
        private double           _left;
        private double           _right;
        private double           _top;
        private double           _bottom;

        /// <summary>
        /// Creates  instance of the class with top, bottom, right and left margins set to 0.
        /// </summary>
        public PdfFlowContentMargins()
            : this(0) {
        }

        /// <summary>
        /// Creates  instance of the class.
        /// </summary>
        /// <param name="margins">Value to set all margins.</param>
        public PdfFlowContentMargins(double margins)
            : this(margins, margins, margins, margins) {
        }

        /// <summary>
        /// Creates  instance of the class.
        /// </summary>
        /// <param name="left">Left margin value.</param>
        /// <param name="right">Right margin value,</param>
        /// <param name="top">Top margin value.</param>
        /// <param name="bottom">Bottom margin value.</param>
        public PdfFlowContentMargins(double left, double right, double top, double bottom) {
            // The argument order is left, right, top, bottom, not clockwise from the top.
            this._left = left;
            this._right = right;
            this._top = top;
            this._bottom = bottom;
        }

        /// <summary>
        ///  Creates  instance of the class.
        /// </summary>
        /// <param name="margins">Source margins.</param>
        public PdfFlowContentMargins(PdfFlowContentMargins margins) {
            if (margins == null) {
                throw new ArgumentNullException("margins");
            }
            
            // The four values are copied, so later changes to either instance do not affect the
            // other.
            this._left = margins._left;
            this._right = margins._right;
            this._top = margins._top;
            this._bottom = margins._bottom;
        }
       
        /// <summary>
        /// Gets or sets left margin value.
        /// </summary>
        public double Left {
            get {
                return this._left;
            }
            set {
                this._left = value;
            }
        }

        /// <summary>
        /// Gets or sets right margin value.
        /// </summary>
        public double Right {
            get {
                return this._right;
            }
            set {
                this._right = value;
            }
        }

        /// <summary>
        /// Gets or sets top margin value.
        /// </summary>
        public double Top {
            get {
                return this._top;
            }
            set {
                this._top = value;
            }
        }

        /// <summary>
        /// Gets or sets bootom margin value.
        /// </summary>
        public double Bottom {
            get {
                return this._bottom;
            }
            set {
                this._bottom = value;
            }
        }
    }
}
