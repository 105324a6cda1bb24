/*
 * A menu text box that edits an annotation's contents: it shows the text when created and writes
 * it back when focus leaves.
 */
using System;
using System.Windows.Forms;
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
	internal class PackageCollection : ToolStripTextBox
	{
		internal PackageCollection(PdfVisualAnnotation annotation)
		{
			this.annotation = annotation;
			base.TextBox.Text = annotation.Contents;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (!base.Selected)
			{
				e.Graphics.Clear(base.BackColor);
			}
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			// Write-back happens on every focus loss, so the modified time is stamped with local
			// time even when the text did not change.
			this.annotation.ModifiedDate = DateTime.Now;
			this.annotation.Contents = base.TextBox.Text;
		}

		private PdfVisualAnnotation annotation;
	}
}
