/*
 * Supplies ToolStrip items that paint custom content for menus: a dash-style sample line, a color
 * swatch, an "ADD" label, an image with an optional submenu arrow, and a text box that edits an
 * annotation's contents. Every item except ImageMenuItem calls base painting and then, when not
 * selected, clears to the back color. The stock highlight therefore shows only while the item is
 * selected. ImageMenuItem always clears and draws its own highlight.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
namespace MivaFen.View.Win
{
    /// <summary>
    /// Menu entry that shows a sample of a pen dash style instead of text.
    /// </summary>
    internal class DashStyleMenuItem : ToolStripMenuItem
    {
        private DashStyle dashStyle;
        internal DashStyleMenuItem(DashStyle dashStyle)
        {
            this.dashStyle = dashStyle;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (!Selected)
            {
                e.Graphics.Clear(BackColor);
            }

            using (Pen p = new Pen(Color.FromArgb(96, 96, 96), 2))
            {
                p.DashStyle = dashStyle;

                // Draws a 2-pixel gray line inset 5 pixels from each side, halfway down the clip
                // rectangle's height.
                e.Graphics.DrawLine(p,
                    e.ClipRectangle.Left + 5,
                    (e.ClipRectangle.Height) / 2,
                    e.ClipRectangle.Right - 5,
                    (e.ClipRectangle.Height) / 2);
            }
        }
    }

    /// <summary>
    /// Current color indicator
    /// </summary>
    internal class ColorMenuItem : ToolStripMenuItem
    {
        internal ColorMenuItem(Color color)
        {
            _backColor = color;
        }

        private Color _backColor;

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (!Selected)
            {
                e.Graphics.Clear(BackColor);
            }

            // Fills a swatch inset 5 pixels on the left, 4 on the right and 2 at the top and
            // bottom. Example: a 60 by 20 clip gives a 51 by 16 rectangle at (5, 2) relative to
            // the clip.
            using (SolidBrush b = new SolidBrush(_backColor))
            {
                e.Graphics.FillRectangle(b, e.ClipRectangle.Left + 5,
                    e.ClipRectangle.Top + 2,
                    e.ClipRectangle.Width - 9,
                    (e.ClipRectangle.Height) - 4);
            }
        }
    }
    /// <summary>
    /// Text box bound to an annotation. Only markup annotations have Contents, so for other
    /// annotation types the box starts with its default text and edits are not stored.
    /// </summary>
    internal class AnnotationContentsTextBox : ToolStripTextBox
    {
        private MivaFen.Annotations.PdfAnnotation annotation;
        internal AnnotationContentsTextBox(MivaFen.Annotations.PdfAnnotation annotation)
        {
            this.annotation = annotation;

            MivaFen.Annotations.PdfMarkupAnnotation markupAnnotation = annotation as MivaFen.Annotations.PdfMarkupAnnotation;
            if (markupAnnotation != null)
            {
                Text = markupAnnotation.Contents;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (!Selected)
            {
                e.Graphics.Clear(BackColor);
            }
        }

        /// <summary>
        /// Edits are written back to the annotation only when the box loses focus, not on each
        /// keystroke.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);

            MivaFen.Annotations.PdfMarkupAnnotation markupAnnotation = annotation as MivaFen.Annotations.PdfMarkupAnnotation;
            if (markupAnnotation != null)
            {
                markupAnnotation.Contents = Text;
            }
        }
    }
    internal class AddMenuItem : ToolStripMenuItem
    {
        internal AddMenuItem()
        {

        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (!Selected)
            {
                e.Graphics.Clear(BackColor);
            }

            using (SolidBrush b = new SolidBrush(Color.FromArgb(32, 32, 32)))
            {
                // Centers the fixed label both horizontally and vertically within the clip
                // rectangle.
                StringFormat stringFormat = new StringFormat();
                stringFormat.Alignment = StringAlignment.Center;
                stringFormat.LineAlignment = StringAlignment.Center;

                e.Graphics.DrawString("ADD", SystemFonts.MenuFont, b, e.ClipRectangle, stringFormat);
            }
        }
    }
    internal class ImageMenuItem : ToolStripMenuItem
    {
        private bool isAddVisible;
        internal ImageMenuItem()
        {
            this.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.ImageScaling = ToolStripItemImageScaling.None;
        }
        internal ImageMenuItem(bool isAddVisible)
            : this()
        {
            this.isAddVisible = isAddVisible;
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);

            // Draws its own highlight: a very light tint of the menu highlight color with a border
            // in that color, inset 2 pixels on the left and right.
            if (Selected)
            {
                Rectangle rectangle = new Rectangle(e.ClipRectangle.Left + 2, e.ClipRectangle.Top, e.ClipRectangle.Width - 4, e.ClipRectangle.Height - 1);
                using (SolidBrush selectedBackColor = new SolidBrush(ControlPaint.LightLight(ControlPaint.LightLight(SystemColors.MenuHighlight))))
                {
                    e.Graphics.FillRectangle(selectedBackColor, rectangle);
                }
                e.Graphics.DrawRectangle(SystemPens.MenuHighlight, rectangle);
            }

            // Without the add option, the image gets three quarters of the width and the last
            // quarter holds the submenu arrow. With it, the image area takes the full width and
            // the arrow area has zero width.
            int imageWrapperWidth = isAddVisible ? e.ClipRectangle.Width : 3 * e.ClipRectangle.Width / 4;
            int otherPartWidth = e.ClipRectangle.Width - imageWrapperWidth;

            // draw ToolStripDropDownButton arrow
            if (HasDropDownItems)
            {
                // Owner must be set here, since its renderer draws the right-pointing arrow.
                Rectangle rect = new Rectangle(e.ClipRectangle.X + imageWrapperWidth, e.ClipRectangle.Top, otherPartWidth, e.ClipRectangle.Height);
                Owner.Renderer.DrawArrow(new ToolStripArrowRenderEventArgs(e.Graphics,
                    this, rect, SystemColors.MenuText, ArrowDirection.Right));
            }

            //draw image
            int imgY = (e.ClipRectangle.Height - Image.Height) / 2;
            // Image must be set before painting. Example: a 40-pixel-wide clip without the add
            // option gives an image area of 30 and an arrow area of 10, so a 16-pixel image lands
            // at x = (30 + 3 - 16) / 2 = 8.
            int imgX = (imageWrapperWidth + otherPartWidth / 3 - Image.Width) / 2;
            e.Graphics.DrawImageUnscaled(Image, imgX, imgY);
        }
    }
}
