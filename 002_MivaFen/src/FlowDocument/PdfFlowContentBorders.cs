/*
 * Holds one pen for each side of a box, each paired with a flag that tells whether that side was
 * assigned. The public setters raise the flag as well as storing the pen, so a side explicitly set
 * to null differs from one never set. Library code reads the flags through the internal Set
 * properties, and can clear them there without touching the pen.
 */
using MivaFen.Graphics;

namespace MivaFen.FlowDocument
{
    public class PdfFlowContentBorders
    {
        private PdfPen _topBorder;
        private bool _topBorderSet;
        private PdfPen _rightBorder;
        private bool _rightBorderSet;
        private PdfPen _bottomBorder;
        private bool _bottomBorderSet;
        private PdfPen _leftBorder;
        private bool _leftBorderSet;

        public PdfFlowContentBorders() { }

        /// <summary>
        /// Copies every pen and flag, so the new object reports as set exactly the same sides as
        /// the source.
        /// </summary>
        public PdfFlowContentBorders(PdfFlowContentBorders source)
        {
            _topBorder = source._topBorder;
            _topBorderSet = source._topBorderSet;
            _rightBorder = source._rightBorder;
            _rightBorderSet = source._rightBorderSet;
            _bottomBorder = source._bottomBorder;
            _bottomBorderSet = source._bottomBorderSet;
            _leftBorder = source._leftBorder;
            _leftBorderSet = source._leftBorderSet;
        }

        /// <summary>
        /// Assigns through the public setters, so all four flags become true even when border is
        /// null.
        /// </summary>
        public PdfFlowContentBorders(PdfPen border)
        {
            this.Top = border;
            this.Right = border;
            this.Bottom = border;
            this.Left = border;
        }

        public PdfPen Top
        {
            get
            {
                return _topBorder;
            }
            set
            {
                _topBorder = value;
                _topBorderSet = true;
            }
        }

        /// <summary>
        /// Clearing this leaves Top unchanged and only marks the side as unset again; the other
        /// three flag properties behave the same way.
        /// </summary>
        internal bool TopBorderSet
        {
            get
            {
                return _topBorderSet;
            }
            set
            {
                _topBorderSet = value;
            }
        }

        public PdfPen Right
        {
            get
            {
                return _rightBorder;
            }
            set
            {
                _rightBorder = value;
                _rightBorderSet = true;
            }
        }

        internal bool RightBorderSet
        {
            get
            {
                return _rightBorderSet;
            }
            set
            {
                _rightBorderSet = value;
            }
        }

        public PdfPen Bottom
        {
            get
            {
                return _bottomBorder;
            }
            set
            {
                _bottomBorder = value;
                _bottomBorderSet = true;
            }
        }

        internal bool BottomBorderSet
        {
            get
            {
                return _bottomBorderSet;
            }
            set
            {
                _bottomBorderSet = value;
            }
        }

        public PdfPen Left
        {
            get
            {
                return _leftBorder;
            }
            set
            {
                _leftBorder = value;
                _leftBorderSet = true;
            }
        }

        internal bool LeftBorderSet
        {
            get
            {
                return _leftBorderSet;
            }
            set
            {
                _leftBorderSet = value;
            }
        }
    }
}
