using System;
using System.Windows.Forms;
using System.Drawing;

namespace MivaFen.View.Win
{
	/// <summary>
	/// Represents menu item that displays a formatted number.
	/// </summary>
	internal class BookmarkTree : ToolStripMenuItem
	{
		private int number;


		/// <summary>
		/// Initialize new instance of this class.
		/// </summary>
		/// <param name="number"></param>
		internal BookmarkTree(int number)
			: base()
		{
			this.number = number;
			// DisplayStyle None stops the base item drawing its own text or image, so OnPaint
			// draws the number instead.
			this.DisplayStyle = ToolStripItemDisplayStyle.None;
		}


		/// <summary>
		/// See base class member.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			// Clearing when not selected wipes what the base painted, so the base highlight shows
			// only on the selected item.
			if (!this.Selected)
			{
				e.Graphics.Clear(this.BackColor);
			}

			Rectangle textRectangle = e.ClipRectangle;
			// Text starts 3 pixels right of the clip edge.
			textRectangle.X += 3;

			using (SolidBrush textBrush = new SolidBrush(Color.FromArgb(32, 32, 32)))
			using (StringFormat format = new StringFormat())
			{
				format.Alignment = StringAlignment.Near;
				format.LineAlignment = StringAlignment.Center;
				string text = String.Format(DirectoryTable.SplitSolution(5479), number);
				e.Graphics.DrawString(text, SystemFonts.MenuFont, textBrush, textRectangle, format);
			}
		}
	}
}
