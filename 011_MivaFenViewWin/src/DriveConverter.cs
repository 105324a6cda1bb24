/*
 * A menu item that previews a line style. It draws a 2-pixel gray line in the given DashStyle
 * across the item, inset 5 pixels at each end.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MivaFen.View.Win
{
    internal class DriveConverter : ToolStripMenuItem
    {
        #region Fields

        private DashStyle dashStyle;

        #endregion Fields

        #region Constructors

        internal DriveConverter(DashStyle dashStyle) => this.dashStyle = dashStyle;

        #endregion Constructors

        #region Methods

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // A highlighted item keeps the highlight painted by base.OnPaint. Otherwise the
            // background is wiped first.
            if (!Selected)
            {
                e.Graphics.Clear(BackColor);
            }

            using var linePen = new Pen(Color.FromArgb(96, 96, 96), 2);
            linePen.DashStyle = dashStyle;
            // The line's y is half the clip height, not offset by the clip's top, so it is centred
            // only when the clip starts at 0.
            e.Graphics.DrawLine(linePen, e.ClipRectangle.Left + 5, e.ClipRectangle.Height / 2, e.ClipRectangle.Right - 5, e.ClipRectangle.Height / 2);
        }

        #endregion Methods
    }
}
