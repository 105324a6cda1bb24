using System.Drawing;
using System.Windows.Forms;

namespace MivaFen.View.Win
{
    /// <summary>
    /// Custom toolstrip menu item class for color.
    /// </summary>
    internal class SolutionList : ToolStripMenuItem
    {
        private Color color;

        /// <summary>
        /// Public constructor of class SolutionList.
        /// </summary>
        /// <param name="color">Color value.</param>
        internal SolutionList(Color color)
        {
            this.color = color;
        }

        /// <summary>
        /// Method that is raised when control is painted.
        /// </summary>
        /// <param name="e">Paint event arguments.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Clearing is skipped while selected, so the highlight shows around the swatch.
            if (this.Selected == false)
            {
                e.Graphics.Clear(this.BackColor);
            }

            using (SolidBrush fillBrush = new SolidBrush(color))
            {
                // Swatch inset is 5 px left, 4 px right and 2 px top and bottom. A 100×22 clip
                // fills 91×18 at (5,2).
                e.Graphics.FillRectangle(fillBrush, e.ClipRectangle.Left + 5, e.ClipRectangle.Top + 2, e.ClipRectangle.Width - 9, e.ClipRectangle.Height - 4);
            }
        }
    }
}
