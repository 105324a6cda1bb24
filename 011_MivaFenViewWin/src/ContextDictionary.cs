using System.Drawing;
using System.Windows.Forms;

namespace MivaFen.View.Win
{
    /// <summary>
    /// Custom toolstrip menu item for delete button.
    /// </summary>
    internal class ContextDictionary : ToolStripMenuItem
    {
        /// <summary>
        /// Public constructor of class ContextDictionary.
        /// </summary>
        internal ContextDictionary()
        {
        }

        /// <summary>
        /// Method that is raised when control is painted.
        /// </summary>
        /// <param name="e">Paint event arguments.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Clearing is skipped while selected so the highlight stays behind the text.
            if (this.Selected == false)
            {
                e.Graphics.Clear(this.BackColor);
            }

            using (SolidBrush textColorBrush = new SolidBrush(Color.FromArgb(32, 32, 32)))
            {
                StringFormat textDrawFormat = new StringFormat();
                textDrawFormat.Alignment = StringAlignment.Center;
                textDrawFormat.LineAlignment = StringAlignment.Center;

                // The fixed label "DELETE" is centred both ways in the clip rectangle, in the
                // system menu font.
                e.Graphics.DrawString("DELETE", SystemFonts.MenuFont, textColorBrush, e.ClipRectangle, textDrawFormat);
            }
        }
    }
}
