using System;
using System.Windows.Forms;
using System.Drawing;
using MivaFen.Annotations;

namespace MivaFen.View.Win
{
	/// <summary>
	/// Represents menu text box that edits the contents of an annotation.
	/// </summary>
	internal class EditorList : ToolStripTextBox
	{
		private PdfAnnotation editedAnnotation;


		/// <summary>
		/// Initialize new instance of this class.
		/// </summary>
		internal EditorList(PdfAnnotation editedAnnotation)
			: base()
		{
			this.editedAnnotation = editedAnnotation;

			// Only markup annotations carry editable contents. Any other annotation leaves the box
			// empty and is never written back.
			PdfMarkupAnnotation annotation = editedAnnotation as PdfMarkupAnnotation;
			if (annotation != null)
			{
				TextBox.Text = annotation.Contents;
			}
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
		}

		/// <summary>
		/// See base class member.
		/// </summary>
		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);

			PdfMarkupAnnotation annotation = editedAnnotation as PdfMarkupAnnotation;
			if (annotation != null)
			{
				// Text goes back to the annotation only when focus leaves the box, not on each
				// keystroke.
				annotation.Contents = TextBox.Text;
			}
		}
	}
}
