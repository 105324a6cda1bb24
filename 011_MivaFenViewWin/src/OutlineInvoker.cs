/*
 * A menu item that shows a color swatch. It fills a rectangle of the stored color, inset 5 pixels
 * on the left, 4 on the right and 2 at the top and bottom.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MivaFen.View.Win
{
    internal class OutlineInvoker : ToolStripMenuItem
    {
        #region Fields

        private Color color;

        #endregion Fields

        #region Constructors

        internal OutlineInvoker(Color color) => this.color = color;

        #endregion Constructors

        #region Methods

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!Selected)
            {
                e.Graphics.Clear(BackColor);
            }

            // A new brush is created and disposed on each paint. Only the color is kept between
            // paints.
            using var brush = new SolidBrush(color);
            e.Graphics.FillRectangle(brush, e.ClipRectangle.Left + 5, e.ClipRectangle.Top + 2, e.ClipRectangle.Width - 9, e.ClipRectangle.Height - 4);
        }

        #endregion Methods
    }
}
