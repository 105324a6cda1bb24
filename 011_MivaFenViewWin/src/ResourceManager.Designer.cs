using System.Windows.Forms;

namespace MivaFen.View.Win
{
    internal class ResourceManager : System.Windows.Forms.ToolStripMenuItem
    {
        private System.Drawing.Color color;

        internal ResourceManager(System.Drawing.Color color)
        {
            this.color = color;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (!this.Selected)
            {
                e.Graphics.Clear(this.BackColor);
            }

            using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(this.color))
            {
                e.Graphics.FillRectangle(brush, e.ClipRectangle.Left + 5, e.ClipRectangle.Top + 2,
                    e.ClipRectangle.Width - 9, e.ClipRectangle.Height - 4);
            }
        }
    }
}
