/*
 * Turns a dragged rectangle into a new form field, whose type follows the interaction mode read
 * from the view at construction. AddCondition fixes startPoint and endPoint at the left-button
 * location. Each FormatDeployment moves endPoint and repaints the area through DrawTracking.
 * HideStream repaints once without the shape, builds the field for the final box, styles its first
 * widget from the default form field appearance and passes it to FormatAddin. FormatAddin wraps
 * the field in a PdfVisualField and adds it to the page.
 */
using MivaFen.Annotations;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.View.Forms;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MivaFen.View.Win
{
    internal class ControlTree : AddinStack
    {
        /// <summary>
        /// An enum value copied once in the constructor, so a later mode change on the view does
        /// not reach this instance.
        /// </summary>
        PdfUserInteractionMode interactionMode;
        bool isDrawing;
        Point startPoint;
        Point endPoint;
        Rectangle drawnRectangle;

        PathVisualAppearance appearance;

        internal ControlTree(PdfDocumentView view)
            : base(view)
        {
            this.drawnRectangle = new Rectangle();
            this.appearance = view.DefaultFormFieldAppearance;
            this.interactionMode = view.UserInteractionMode;
        }

        /// <summary>
        /// True when start and end coincide, which also holds before any drag because both begin at
        /// (0,0). Otherwise it is true only for a non-left button.
        /// </summary>
        internal override bool SortSymbol(Point location, MouseButtons button)
        {

            if ((this.startPoint.X == this.endPoint.X) && (this.startPoint.Y == this.endPoint.Y))
            {
                return (true);
            }

            return (button != MouseButtons.Left);
        }

        internal override void AddCondition(PartitionSerializer page, Point location, MouseButtons button)
        {
            if (button == MouseButtons.Left)
            {
                if (page != null)
                {
                    this.isDrawing = true;

                    this.startPoint = location;
                    this.endPoint = location;

                    this.uriCount = page;
                }
            }
        }

        internal override void FormatDeployment(PartitionSerializer page, Point location, MouseButtons button)
        {
            if (this.isDrawing)
            {
                if (this.idCache.RestrictAnnotationsToVisiblePageArea)
                {
                    location = this.FormatEditor(location);
                }

                this.DrawTracking(page, location, true);
            }
        }

        internal override void HideStream(PartitionSerializer page, Point location, MouseButtons button)
        {
            if (!this.isDrawing)
            {
                return;
            }

            this.isDrawing = false;

            if (this.idCache.RestrictAnnotationsToVisiblePageArea)
            {
                location = this.FormatEditor(location);
            }

            // With drawShape false, QuoteDeployment is skipped, so the area is redrawn with
            // ExtractNetwork's output alone.
            this.DrawTracking(this.uriCount, location, false);

            PdfField field = null;
            // The name is the time with up to four fraction digits, trailing zeros dropped;
            // 14:03:07.2500 gives Field14030725.
            string fieldName = "Field" + DateTime.Now.ToString("HHmmssFFFF");

            // Only the seven modes below assign field. The widget code after the switch needs one
            // of them.
            switch (this.interactionMode)
            {
                case PdfUserInteractionMode.AddTextBoxField:
                    field = new PdfTextBoxField(fieldName);
                    break;

                case PdfUserInteractionMode.AddCheckBoxField:
                    // The new check box gets export value On and the check-mark style on its first
                    // widget.
                    field = new PdfCheckBoxField(fieldName);
                    ((PdfCheckBoxWidget)field.Widgets[0]).ExportValue = "On";
                    ((PdfCheckWidget)field.Widgets[0]).CheckStyle = PdfCheckStyle.Check;
                    break;

                case PdfUserInteractionMode.AddRadioButtonField:
                    field = new PdfRadioButtonField(fieldName);
                    // A radio button widget is added first; export value and circle style are then
                    // set on Widgets[0].
                    field.Widgets.Add(new PdfRadioButtonWidget());
                    ((PdfCheckWidget)field.Widgets[0]).ExportValue = "On";
                    ((PdfCheckWidget)field.Widgets[0]).CheckStyle = PdfCheckStyle.Circle;
                    break;

                case PdfUserInteractionMode.AddListBoxField:
                    field = new PdfListBoxField(fieldName);
                    break;

                case PdfUserInteractionMode.AddComboBoxField:
                    field = new PdfComboBoxField(fieldName);
                    break;

                case PdfUserInteractionMode.AddPushButtonField:
                    field = new PdfPushButtonField(fieldName);
                    break;
                    
                case PdfUserInteractionMode.AddSignatureField:
                    field = new PdfSignatureField(fieldName);
                    break;

            }

            // drawnRectangle now holds the final normalized box from the last DrawTracking call.
            // It goes through QuoteConfig before it becomes the widget rectangle.
            field.Widgets[0].VisualRectangle = this.uriCount.QuoteConfig(this.drawnRectangle);

            SolidBrush fill = this.appearance.Fill;
            if (fill != null)
            {
                field.Widgets[0].BackgroundColor = new PdfRgbColor(fill.Color.R, fill.Color.G, fill.Color.B);
            }
            Pen outline = this.appearance.Outline;
            if (outline != null)
            {
                field.Widgets[0].BorderColor = new PdfRgbColor(outline.Color.R, outline.Color.G, outline.Color.B);
                field.Widgets[0].BorderWidth = outline.Width;
            }

            this.FormatAddin(field);
        }

        /// <summary>
        /// Adds the field to the page held in uriCount. AttachForm stays false while the wrapper is
        /// set up, and is set back to true, followed by EndUpdate, only when the add goes ahead.
        /// </summary>
        protected void FormatAddin(PdfField field)
        {
            var visualField = PdfVisualField.GeneratePane(field);
            visualField.VisualWidgets[0].AttachForm = false;
            visualField.CloseView = true;

            bool enalbeAdd = true;
            // With CleanPath set, the widget gets its page and AllocateDisk receives the args; the
            // add proceeds only if AllowAdd is still true afterwards. Without CleanPath the add
            // always proceeds.
            if (this.idCache.CleanPath)
            {
                visualField.VisualWidgets[0].VisualPage = this.uriCount.FormatWindow;

                var args = new PdfVisualFieldAddEventArgs(visualField);
                this.idCache.AllocateDisk(args);
                enalbeAdd = args.AllowAdd;
            }

            if (enalbeAdd)
            {
                this.uriCount.FormatWindow.VisualFields.Add(visualField);
                // PublishWindow gets its own args object, and only after the field is already in
                // VisualFields.
                if (this.idCache.IncreaseBuilder)
                {
                    var args = new PdfVisualFieldAddEventArgs(visualField);
                    this.idCache.PublishWindow(args);
                }

                visualField.VisualWidgets[0].AttachForm = true;
                visualField.VisualWidgets[0].EndUpdate();
            }
        }

        /// <summary>
        /// Normalizes start and end into a box with non-negative size; start (40,30) and end
        /// (10,10) give (10,10,30,20). The box is united with the previous one, so the repaint also
        /// covers where the old shape was.
        /// </summary>
        private void DrawTracking(PartitionSerializer page, Point location, bool drawShape)
        {
            this.endPoint = location;

            int x = this.startPoint.X;
            int width = this.endPoint.X - this.startPoint.X;
            if (width < 0)
            {
                x = this.endPoint.X;
                width = -width;
            }

            int y = this.startPoint.Y;
            int height = this.endPoint.Y - this.startPoint.Y;
            if (height < 0)
            {
                y = this.endPoint.Y;
                height = -height;
            }

            Rectangle boxRic = new Rectangle(x, y, width, height);

            // Rectangle.IsEmpty means all four values are zero, as on the first call; the new box
            // is then used alone.
            if (!this.drawnRectangle.IsEmpty)
            {
                if (!this.drawnRectangle.Contains(boxRic))
                {
                    this.drawnRectangle = Rectangle.Union(this.drawnRectangle, boxRic);
                }
            }
            else
            {
                this.drawnRectangle = boxRic;
            }

            int margin = 0;

            if (this.appearance.Outline != null)
            {
                // Pads for the pen width: a 2-pixel pen gives (int)7.5 = 7.
                margin = (int)(this.appearance.Outline.Width + 5.5);
            }

            // The bitmap covers the united box plus the margin on every side, at least 1×1. For
            // example, union (10,10,30,20) with margin 7 gives a 44×34 bitmap, copied at (3,3).
            using (Bitmap bitmap = new Bitmap(Math.Max(1, this.drawnRectangle.Width + 2 * margin), Math.Max(1, this.drawnRectangle.Height + 2 * margin), System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using (System.Drawing.Graphics gg = System.Drawing.Graphics.FromImage(bitmap))
                {
                    // Moves the padded box corner to the bitmap origin, so ExtractNetwork and
                    // QuoteDeployment can draw in view coordinates.
                    gg.TranslateTransform(-this.drawnRectangle.X + margin, -this.drawnRectangle.Y + margin);

                    this.idCache.ExtractNetwork(gg, new Rectangle(this.drawnRectangle.X - margin, this.drawnRectangle.Y - margin, this.drawnRectangle.Width + 2 * margin, this.drawnRectangle.Height + 2 * margin), false, null);

                    if (drawShape)
                    {
                        this.QuoteDeployment(gg);
                    }
                }

                using (System.Drawing.Graphics g = this.idCache.CreateGraphics())
                {
                    g.DrawImageUnscaled(bitmap, this.drawnRectangle.X - margin, this.drawnRectangle.Y - margin);
                }
            }

            // Keeps only the current box, not the union, so the next call unites just the last
            // shape with the new one.
            this.drawnRectangle.X = x;
            this.drawnRectangle.Y = y;
            this.drawnRectangle.Width = width;
            this.drawnRectangle.Height = height;
        }

        internal override void QuoteDeployment(System.Drawing.Graphics graphics)
        {
            if (this.isDrawing)
            {
                int x = this.startPoint.X;
                int width = this.endPoint.X - this.startPoint.X;
                if (width < 0)
                {
                    x = this.endPoint.X;
                    width = -width;
                }

                int y = this.startPoint.Y;
                int height = this.endPoint.Y - this.startPoint.Y;
                if (height < 0)
                {
                    y = this.endPoint.Y;
                    height = -height;
                }

                // Draws through the first resize adorner, cast to MemoryOptions, with the form
                // field appearance.
                MemoryOptions overlay = (MemoryOptions)this.idCache.GetAnnotationResizeAdorner(0);
                overlay.DisableEditor(graphics, new Rectangle(x, y, width, height), this.appearance);
            }
        }
    }
}
