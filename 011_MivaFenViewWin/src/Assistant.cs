/*
 * A menu item that paints its own content. It hides the standard text and image and draws its
 * number in dark gray, placed into text fetched by AssistantEditor.ListMethod(5401), left-aligned
 * and vertically centred.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MivaFen.View.Win
{
    internal class Assistant : ToolStripMenuItem
    {
        #region Fields

        private int number;

        #endregion Fields

        #region Constructors

        internal Assistant(int number)
        {
            this.number = number;
            DisplayStyle = ToolStripItemDisplayStyle.None;
        }

        #endregion Constructors

        #region Methods

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // A highlighted item keeps the highlight painted by base.OnPaint. Otherwise the area
            // is wiped to BackColor, so only the number text shows.
            if (!Selected)
            {
                e.Graphics.Clear(BackColor);
            }

            Rectangle boundsRect = e.ClipRectangle;
            // Moving X by 3 pixels keeps the text off the left edge of the item.
            boundsRect.X += 3;

            using var textBrush = new SolidBrush(Color.FromArgb(32, 32, 32));
            var textFormat = new StringFormat();
            textFormat.Alignment = StringAlignment.Near;
            textFormat.LineAlignment = StringAlignment.Center;

            e.Graphics.DrawString(string.Format(AssistantEditor.ListMethod(5401), number), SystemFonts.MenuFont, textBrush, boundsRect, textFormat);
        }

        #endregion Methods
    }
}
