/*
 * Holds one pen per side of a flow content element, each paired with a flag saying whether that
 * side was assigned. Assigning a pen through a public side property always raises that side's
 * flag, even when the pen is null, so a null pen that was set can be told apart from a side never
 * set. Internal code can read or clear the flags on their own without touching the pens, and the
 * copying constructor carries both pens and flags across unchanged.
 */
using MivaFen.Graphics;

namespace MivaFen.FlowDocument
{
    /// <summary>
    /// Class representing borders of flow content element.
    /// </summary>
    public class PdfFlowContentBorders
    {
        #region Fields

        /// <summary>
        /// Each pen field is followed by its flag; the flag stays false until the matching property
        /// setter runs or internal code sets it.
        /// </summary>
        private PdfPen topBorder;
        private bool usesTopBorder;
        private PdfPen rightBorder;
        private bool usesRightBorder;
        private PdfPen bottomBorder;
        private bool usesBottomBorder;
        private PdfPen leftBorder;
        private bool usesLeftBorder;

        #endregion

        #region Construction

        /// <summary>
        /// Creates new instance.
        /// </summary>
        public PdfFlowContentBorders()
        {
        }

        /// <summary>
        /// Creates new instance.
        /// </summary>
        /// <param name="source">
        /// Source from which to copy borders.
        /// </param>
        public PdfFlowContentBorders(PdfFlowContentBorders source)
        {
            // Fields are copied directly rather than through the setters, so a side left unset in
            // the source stays unset here instead of being flagged as used. A null source throws
            // on the first read.
            this.topBorder = source.topBorder;
            this.usesTopBorder = source.usesTopBorder;
            this.bottomBorder = source.bottomBorder;
            this.usesBottomBorder = source.usesBottomBorder;
            this.leftBorder = source.leftBorder;
            this.usesLeftBorder = source.usesLeftBorder;
            this.rightBorder = source.rightBorder;
            this.usesRightBorder = source.usesRightBorder;
        }

        /// <summary>
        /// Creates new instance and assigns specified border to all borders.
        /// </summary>
        /// <param name="border">
        /// Border to assing to all borders.
        /// </param>
        public PdfFlowContentBorders(PdfPen border)
        {
            // Going through the setters marks all four sides as used, so a null border yields four
            // used sides with null pens rather than an empty border set.
            this.Top = border;
            this.Right = border;
            this.Bottom = border;
            this.Left = border;
        }

        #endregion

        #region Properties

        #region Top

        /// <summary>
        /// Gets or sets top border.
        /// </summary>
        public PdfPen Top
        {
            get
            {
                return this.topBorder;
            }
            set
            {
                this.topBorder = value;
                // Set on every assignment, null included; there is no way to unset a side through
                // this public property.
                this.usesTopBorder = true;
            }
        }

        /// <summary>
        /// Lets internal code drop or restore the top side without changing the stored pen, so the
        /// pen is still returned by Top after the flag is cleared.
        /// </summary>
        internal bool UsesTopBorder
        {
            get
            {
                return this.usesTopBorder;
            }
            set
            {
                this.usesTopBorder = value;
            }
        }

        #endregion

        #region Right

        /// <summary>
        /// Gets or sets right border.
        /// </summary>
        public PdfPen Right
        {
            get
            {
                return this.rightBorder;
            }
            set
            {
                this.rightBorder = value;
                // Same rule as the top side: any assignment, including null, counts as use.
                this.usesRightBorder = true;
            }
        }

        internal bool UsesRightBorder
        {
            get
            {
                return this.usesRightBorder;
            }
            set
            {
                this.usesRightBorder = value;
            }
        }

        #endregion

        #region Bottom

        /// <summary>
        /// Gets or sets bottom border.
        /// </summary>
        public PdfPen Bottom
        {
            get
            {
                return this.bottomBorder;
            }
            set
            {
                this.bottomBorder = value;
                // Same rule as the top side: any assignment, including null, counts as use.
                this.usesBottomBorder = true;
            }
        }

        internal bool UsesBottomBorder
        {
            get
            {
                return this.usesBottomBorder;
            }
            set
            {
                this.usesBottomBorder = value;
            }
        }

        #endregion

        #region Left

        /// <summary>
        /// Gets or sets left border.
        /// </summary>
        public PdfPen Left
        {
            get
            {
                return this.leftBorder;
            }
            set
            {
                this.leftBorder = value;
                // Same rule as the top side: any assignment, including null, counts as use.
                this.usesLeftBorder = true;
            }
        }

        internal bool UsesLeftBorder
        {
            get
            {
                return this.usesLeftBorder;
            }
            set
            {
                this.usesLeftBorder = value;
            }
        }
        #endregion

        #endregion
    }
}
