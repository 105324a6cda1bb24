using System;
using System.Windows.Forms;
using System.Drawing;

namespace MivaFen.View.Win
{
	/// <summary>
	/// Represents menu item that displays a formatted number.
	/// </summary>
	internal class PackageInfo : ToolStripMenuItem
	{
		private int number;


		/// <summary>
		/// Initialize new instance of this class.
		/// </summary>
		internal PackageInfo(int number)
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
			textRectangle.X += 3;

			using (SolidBrush textBrush = new SolidBrush(Color.FromArgb(32, 32, 32)))
			using (StringFormat format = new StringFormat())
			{
				format.Alignment = StringAlignment.Near;
				format.LineAlignment = StringAlignment.Center;
				// The format string comes from DirectoryTable and is not the one the similar
				// number item uses.
				string text = String.Format(DirectoryTable.SplitSolution(4774), number);
				e.Graphics.DrawString(text, SystemFonts.MenuFont, textBrush, textRectangle, format);
			}
		}
	}
}
