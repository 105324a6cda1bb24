using System;
using System.Drawing;
using System.Windows.Forms;

namespace MivaFen.View.Win
{
    /// <summary>
    /// Custom toolstrip menu item class for thickness.
    /// </summary>
    internal class MenuItemResolver : ToolStripMenuItem
    {
        private int thickness = 1;

        /// <summary>
        /// Public constructor of class MenuItemResolver.
        /// </summary>
        /// <param name="thickness">Line thickness value.</param>
        internal MenuItemResolver(int thickness)
        {
            this.thickness = thickness;
            // With DisplayStyle None the base item draws no text or image of its own, so only the
            // value painted in OnPaint shows.
            this.DisplayStyle = ToolStripItemDisplayStyle.None;
        }

        /// <summary>
        /// Method that is raised when control is painted.
        /// </summary>
        /// <param name="e">Paint event arguments.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Clearing hides the base drawing when the item is not highlighted, and keeps the
            // highlight when selected.
            if (this.Selected == false)
            {
                e.Graphics.Clear(this.BackColor);
            }

            Rectangle textDrawArea = e.ClipRectangle;
            // Shifts the text 3 px right of the clip edge. Width is unchanged, so the area extends
            // 3 px past the right side.
            textDrawArea.X = textDrawArea.X + 3;
            using (SolidBrush textColorBrush = new SolidBrush(Color.FromArgb(32, 32, 32)))
            {
                StringFormat textDrawFormat = new StringFormat();
                textDrawFormat.Alignment = StringAlignment.Near;
                textDrawFormat.LineAlignment = StringAlignment.Center;

                // "{0:0.0}" on an int always shows one decimal, e.g. thickness 2 draws "2.0",
                // using the current culture's decimal separator.
                e.Graphics.DrawString(String.Format("{0:0.0}", thickness), SystemFonts.MenuFont, textColorBrush, textDrawArea, textDrawFormat);
            }
        }
    }
}
