/*
 * Stores one pen for each side (top, right, bottom and left), with a flag per side telling whether
 * that side was ever assigned. Every public setter raises its flag, even when the pen is null, so
 * an explicit null can be told apart from an unset side. The internal flag setters can lower a
 * flag again.
 */
using MivaFen;
using MivaFen.Graphics;

namespace MivaFen.FlowDocument {
    /// <summary>
    /// Represents PDF flow content borders.
    /// </summary>
    public class PdfFlowContentBorders {
        /// <summary>
        /// Each pen field is paired with an _is...Set flag; keep both in step when changing how a
        /// side is stored.
        /// </summary>
        private PdfPen _top;
        private bool _isTopSet;
        private PdfPen _right;
        private bool _isRightSet;
        private PdfPen _bottom;
        private bool _isBottomSet;
        private PdfPen _left;
        private bool _isLeftSet;

        /// <summary>
        /// Creates instance of the class.
        /// </summary>
        public PdfFlowContentBorders() {
        }

        /// <summary>
        /// Creates instance of the class.
        /// </summary>
        /// <param name="source">PdfFlowContentBorders source.</param>
        public PdfFlowContentBorders(PdfFlowContentBorders source) {
            // Copies each side's pen together with its set flag, so the copy reports the same
            // sides as assigned. A null source throws a NullReferenceException.
            this._top = source._top;
            this._isTopSet = source._isTopSet;
            this._bottom = source._bottom;
            this._isBottomSet = source._isBottomSet;
            this._left = source._left;
            this._isLeftSet = source._isLeftSet;
            this._right = source._right;
            this._isRightSet = source._isRightSet;
        }

        /// <summary>
        /// Creates instance of the class.
        /// </summary>
        /// <param name="border">Border.</param>
        public PdfFlowContentBorders(PdfPen border) {
            // Goes through the public setters, so all four flags become true even when border is
            // null.
            this.Top = border;
            this.Right = border;
            this.Bottom = border;
            this.Left = border;
        }

        /// <summary>
        /// Gets or sets top border.
        /// </summary>
        public PdfPen Top {
            get {
                return this._top;
            }
            set {
                // Assigning marks the side as set, even for null; only the internal IsTopSet
                // setter can clear the flag.
                this._top = value;
                this._isTopSet = true;
            }
        }

        /// <summary>
        /// Lets code in the assembly clear or force the flag without replacing the pen; the other
        /// three sides have the same pair.
        /// </summary>
        internal bool IsTopSet {
            get {
                return this._isTopSet;
            }
            set {
                this._isTopSet = value;
            }
        }

        /// <summary>
        /// Gets or sets right border.
        /// </summary>
        public PdfPen Right {
            get {
                return this._right;
            }
            set {
                this._right = value;
                this._isRightSet = true;
            }
        }

        internal bool IsRightSet {
            get {
                return this._isRightSet;
            }
            set {
                this._isRightSet = value;
            }
        }

        /// <summary>
        /// Gets or sets bottom border.
        /// </summary>
        public PdfPen Bottom {
            get {
                return this._bottom;
            }
            set {
                this._bottom = value;
                this._isBottomSet = true;
            }
        }

        internal bool IsBottomSet {
            get {
                return this._isBottomSet;
            }
            set {
                this._isBottomSet = value;
            }
        }

        /// <summary>
        /// Gets or sets left border.
        /// </summary>
        public PdfPen Left {
            get {
                return this._left;
            }
            set {
                this._left = value;
                this._isLeftSet = true;
            }
        }

        internal bool IsLeftSet {
            get {
                return this._isLeftSet;
            }
            set {
                this._isLeftSet = value;
            }
        }
    }
}
