using System.Drawing;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Implements the ActionInfo control.
    /// </summary>
    internal class ActionInfo : ToolStripMenuItem
    {
        /// <summary>
        /// Creates the new instance of ActionInfo control.
        /// </summary>
        /// <param name="number">Number to show.</param>
        internal ActionInfo(int number)
        {
            // The number is painted by OnPaint rather than shown as item text.
            this.number = number;

            // No text or image is drawn by the base item, so only the custom number appears.
            DisplayStyle = ToolStripItemDisplayStyle.None;
        }
  
        /// <summary>
        /// Raises the Paint event.
        /// </summary>
        /// <param name="e">A PaintEventArgs that contains the event data.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (Selected)
            {
                // Wipes the selection highlight drawn by the base paint, so a selected item looks
                // the same as an unselected one.
                e.Graphics.Clear(BackColor);
            }

            Rectangle bounds = e.ClipRectangle;
            // Shifts the centring box 4 pixels right of the clip rectangle.
            bounds.X += 4;

            using (SolidBrush foreBrush = new SolidBrush(Color.FromArgb(200, 200, 200)))
            {
                // The StringFormat is not disposed; only the brush is in a using block.
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                
                e.Graphics.DrawString((number).ToString(), SystemFonts.MenuFont, foreBrush, bounds, format);
            }
        }

        private int number;
    }
}
