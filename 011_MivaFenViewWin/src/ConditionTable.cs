using System.Windows.Forms;
using System.Drawing;

namespace MivaFen.View.Win
{
	/// <summary>
	/// Represents menu item that displays a color.
	/// </summary>
	internal class ConditionTable : ToolStripMenuItem
	{
		private Color color;


		/// <summary>
		/// Initialize new instance of this class.
		/// </summary>
		internal ConditionTable(Color color)
			: base()
		{
			this.color = color;
		}


		/// <summary>
		/// See base class member.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			if (!this.Selected)
			{
				e.Graphics.Clear(this.BackColor);
			}

			using (SolidBrush shadowBrush = new SolidBrush(color))
			{
				// The swatch is inset 5 pixels on the left, 4 on the right and 2 at top and
				// bottom. A 100x20 clip gives a 91x16 swatch at (5, 2).
				e.Graphics.FillRectangle(shadowBrush, e.ClipRectangle.Left + 5, e.ClipRectangle.Top + 2,
				e.ClipRectangle.Width - 9, e.ClipRectangle.Height - 4);
			}
		}
	}
}
