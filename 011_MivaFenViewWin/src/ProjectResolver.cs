using System;
using System.Windows.Forms;

namespace MivaFen.View.Win
{
    /// <summary>
    /// Custom toolstrip menu item class for annotation comment.
    /// </summary>
    internal class ProjectResolver : ToolStripTextBox
    {
        private MivaFen.Annotations.PdfAnnotation annotation;

        /// <summary>
        /// Public constructor of class ProjectResolver.
        /// </summary>
        /// <param name="annotation">PDF annotatioin.</param>
        internal ProjectResolver(MivaFen.Annotations.PdfAnnotation annotation)
        {
            this.annotation = annotation;
            // Only markup annotations carry Contents. Other annotation types get an empty box, and
            // nothing is written back for them.
            MivaFen.Annotations.PdfMarkupAnnotation markupAnnotation = annotation as MivaFen.Annotations.PdfMarkupAnnotation;
            if (markupAnnotation != null)
            {
                this.TextBox.Text = markupAnnotation.Contents;
            }
        }

        /// <summary>
        /// Method that is raisde when control is painted.
        /// </summary>
        /// <param name="e">Paaint event arguments.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Clearing is skipped while selected so the highlight stays visible.
            if (this.Selected == false)
            {
                e.Graphics.Clear(this.BackColor);
            }
        }

        /// <summary>
        /// Method that is rasied when control loses focus.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);

            // Assigns new annotation comment value.
            MivaFen.Annotations.PdfMarkupAnnotation markupAnnotation = annotation as MivaFen.Annotations.PdfMarkupAnnotation;
            // Edits reach the annotation only when the box loses focus, not while the user is
            // typing.
            if (markupAnnotation != null)
            {
                markupAnnotation.Contents = this.TextBox.Text;
            }
        }
    }
}
