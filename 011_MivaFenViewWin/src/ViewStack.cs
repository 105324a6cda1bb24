/*
 * A menu item that shows the fixed text fetched by AssistantEditor.ListMethod(5408). The text is
 * drawn in dark gray with the system menu font, centred both ways in the clip rectangle.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MivaFen.View.Win
{
    internal class ViewStack : ToolStripMenuItem
    {
        #region Constructors

        internal ViewStack()
        {

        }

        #endregion Constructors

        #region Methods

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // When the item is not selected, the background is wiped first. A selected item keeps
            // the highlight from base.OnPaint under the text.
            if (!Selected)
            {
                e.Graphics.Clear(BackColor);
            }

            using var textBrush = new SolidBrush(Color.FromArgb(32, 32, 32));
            var textFormat = new StringFormat();
            textFormat.Alignment = StringAlignment.Center;
            textFormat.LineAlignment = StringAlignment.Center;
            e.Graphics.DrawString(AssistantEditor.ListMethod(5408), SystemFonts.MenuFont, textBrush, e.ClipRectangle, textFormat);
        }

        #endregion Methods
    }
}
