/*
 * Toolbar text box that edits the Contents of a markup annotation. The text is loaded when the box
 * is built and written back when the box loses focus. For any other annotation type, the box
 * starts empty and edits are not stored.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using MivaFen.Annotations;

namespace MivaFen.View.Win
{
    class TeltanexSerializer : ToolStripTextBox
    {
        private PdfAnnotation annotation;

        internal TeltanexSerializer(PdfAnnotation annotation)
        {
            this.annotation = annotation;
            PdfMarkupAnnotation ma = this.annotation as PdfMarkupAnnotation;
            if (ma != null)
            {
                this.TextBox.Text = ma.Contents;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (!this.Selected)
            {
                e.Graphics.Clear(this.BackColor);
            }
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            PdfMarkupAnnotation ma = this.annotation as PdfMarkupAnnotation;
            if (ma != null)
            {
                ma.Contents = this.TextBox.Text;
            }
        }
    }
}
