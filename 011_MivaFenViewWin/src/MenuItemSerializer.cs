using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MivaFen.View.Win
{
    /// <summary>
    /// Custom toolstrip menu item class for line.
    /// </summary>
    internal class MenuItemSerializer : ToolStripMenuItem
    {
        /// <summary>
        /// Menu item whose content is a sample line in this dash style rather than text.
        /// </summary>
        private DashStyle dashStyle = DashStyle.Dash;

        /// <summary>
        /// Public constructor of class MenuItemSerializer.
        /// </summary>
        /// <param name="dashStyle">Line dash style.</param>
        internal MenuItemSerializer(DashStyle dashStyle)
        {
            this.dashStyle = dashStyle;
        }

        /// <summary>
        /// Method that is raised when control is painted.
        /// </summary>
        /// <param name="e">Paint event arguments.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Clearing hides what the base item drew when not highlighted. When selected, the
            // highlight is kept under the line.
            if (this.Selected == false)
            {
                e.Graphics.Clear(this.BackColor);
            }

            using (Pen sampleLinePen = new Pen(Color.FromArgb(96, 96, 96), 2))
            {
                sampleLinePen.DashStyle = dashStyle;
                // The line is inset 5 px from each side at half the clip height. Y uses Height,
                // not Top, so it is centred only when the clip starts at the item's top.
                e.Graphics.DrawLine(sampleLinePen, e.ClipRectangle.Left + 5, e.ClipRectangle.Height / 2,
                        e.ClipRectangle.Right - 5, e.ClipRectangle.Height / 2);
            }
        }
    }
}
