/*
 * Toolbar text box bound to an annotation: it shows a markup annotation's Contents when created
 * and writes the edited text back when it loses focus. Other annotation types start empty and are
 * never updated.
 */
using System;
using MivaFen.Annotations;
using System.Windows.Forms;
using System.Drawing;

namespace MivaFen.View.Win
{
    internal class DiskResolver : ToolStripTextBox
    {
        PdfAnnotation annotation;

        internal DiskResolver(PdfAnnotation annotation)
        {
            this.annotation = annotation;

            PdfMarkupAnnotation markupAnnotation = annotation as PdfMarkupAnnotation;

            if (markupAnnotation != null)
            {
                TextBox.Text = markupAnnotation.Contents;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // After the base paint, an unselected item's surface is cleared to the back color.
            if (this.Selected == false)
                e.Graphics.Clear(this.BackColor);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);

            PdfMarkupAnnotation markupAnnotation = annotation as PdfMarkupAnnotation;

            // The write-back happens only on focus loss, so typed text is stored only once focus
            // moves away.
            if (markupAnnotation != null)
            {
                markupAnnotation.Contents = TextBox.Text;
            }
        }
    }
}
