/*
 * A menu item that hides its standard text and image and draws its number, placed into text
 * fetched by AssistantEditor.ListMethod(4696). The text is drawn in dark gray with the system menu
 * font, left-aligned and vertically centred.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MivaFen.View.Win
{
    internal class FunctionManager : ToolStripMenuItem
    {
        #region Fields

        private int number;

        #endregion Fields

        #region Constructors

        internal FunctionManager(int number)
        {
            this.number = number;
            DisplayStyle = ToolStripItemDisplayStyle.None;
        }

        #endregion Constructors

        #region Methods

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Clearing only when the item is not selected keeps the highlight painted by
            // base.OnPaint on a selected item.
            if (!Selected)
            {
                e.Graphics.Clear(BackColor);
            }

            Rectangle boundsRect = e.ClipRectangle;
            // The 3-pixel shift keeps the text off the left edge. The width is left as it is.
            boundsRect.X += 3;

            using var textBrush = new SolidBrush(Color.FromArgb(32, 32, 32));
            var textFormat = new StringFormat();
            textFormat.Alignment = StringAlignment.Near;
            textFormat.LineAlignment = StringAlignment.Center;

            e.Graphics.DrawString(string.Format(AssistantEditor.ListMethod(4696), number), SystemFonts.MenuFont, textBrush, boundsRect, textFormat);
        }

        #endregion Methods
    }
}
