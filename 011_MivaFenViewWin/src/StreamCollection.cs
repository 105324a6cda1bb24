/*
 * A toolbar text box that edits the Contents text of a markup annotation. The constructor loads
 * the text into the box, and losing focus writes the box's text back. For any other annotation the
 * box starts empty and edits are never stored.
 */
using System;
using System.Windows.Forms;

namespace MivaFen.View.Win
{
    internal class StreamCollection : ToolStripTextBox
    {
		MivaFen.Annotations.PdfAnnotation annotation;

		internal StreamCollection(MivaFen.Annotations.PdfAnnotation annotation)
        {
			this.annotation = annotation;
			MivaFen.Annotations.PdfMarkupAnnotation markupAnnotation = annotation as MivaFen.Annotations.PdfMarkupAnnotation;
			if (markupAnnotation != null)
			{
				this.TextBox.Text = markupAnnotation.Contents;
			}
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Clears the base-painted background unless the item is selected, so only the selected
            // item keeps its highlight.
            if (!this.Selected)
            {
                e.Graphics.Clear(this.BackColor);
            }
        }

        /// <summary>
        /// The text is saved only when focus leaves the box, not on each keystroke.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);

			MivaFen.Annotations.PdfMarkupAnnotation markupAnnotation = annotation as MivaFen.Annotations.PdfMarkupAnnotation;
			if (markupAnnotation != null)
			{
				markupAnnotation.Contents = TextBox.Text;
			}
        }
    }
}
