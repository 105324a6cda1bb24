/*
 * Lets the user drag a rectangle with the left button and, on release, creates a form field sized
 * to that rectangle. The kind of field is chosen by the interaction mode read at construction.
 * CleanConnection starts the drag and records the tree, UnregisterActivity redraws the rubber band
 * on each move, and ShowActivator ends the drag and builds the field. ListActivity then raises the
 * adding and added events and inserts the field into the recorded tree's page. RedrawRectangle
 * repaints only the area covered by the previous and current rectangles into an off-screen bitmap,
 * and then copies that bitmap onto the view.
 */
using System;
using System.Drawing;
using MivaFen.View.Win;
using MivaFen.Graphics;
using System.Windows.Forms;
using MivaFen.Forms;
using MivaFen.Actions;
using MivaFen.Destinations;

namespace MivaFen.View.Win
{
    internal class MenuEditor : SolutionQueue
    {
        /// <summary>
        /// Captured in the constructor, so the field type follows the mode that was set when this
        /// editor was created.
        /// </summary>
        private PdfUserInteractionMode mode;
        private bool isDragging;
        private System.Drawing.Point startPoint;
        private System.Drawing.Point endPoint;
        /// <summary>
        /// The rectangle from the last redraw, in the same coordinates as the mouse points. It is
        /// widened to repaint the area the old rubber band covered, and on release it becomes the
        /// field's rectangle.
        /// </summary>
        private Rectangle lastRectangle;
        private PathVisualAppearance appearance;
        internal MenuEditor(PdfDocumentView view)
            : base(view)
        {
            this.lastRectangle = new Rectangle();
            this.appearance = view.DefaultFormFieldAppearance;
            this.mode = view.UserInteractionMode;
        }
        /// <summary>
        /// While the start and end points coincide (a click without movement, or before any drag),
        /// this returns true for every button. Once they differ, it returns true only for buttons
        /// other than left.
        /// </summary>
        internal override bool DeletePackage(System.Drawing.Point point, System.Windows.Forms.MouseButtons buttons)
        {
            if ((this.startPoint.X != this.endPoint.X) || (this.startPoint.Y != this.endPoint.Y))
            {
                return (buttons != System.Windows.Forms.MouseButtons.Left);
            }
            return true;
        }
        internal override void CleanConnection(ProcessTree tree, System.Drawing.Point point, System.Windows.Forms.MouseButtons buttons)
        {
            // A drag begins only with the left button and a non-null tree. Start and end are both
            // set to the press point, so the first rectangle has zero size.
            if (buttons == System.Windows.Forms.MouseButtons.Left)
            {
                if (tree != null)
                {
                    this.isDragging = true;
                    this.startPoint = point;
                    this.endPoint = point;
                    this.valuesInstance = tree;
                }
            }
        }
        internal override void UnregisterActivity(ProcessTree tree, System.Drawing.Point point, System.Windows.Forms.MouseButtons buttons)
        {
            if (this.isDragging)
            {
                // With RestrictAnnotationsToVisiblePageArea on, the point is adjusted by CloseDisk
                // before it is used, both here and on release.
                if (this.optionsEnabled.RestrictAnnotationsToVisiblePageArea)
                {
                    point = base.CloseDisk(point);
                }
                this.RedrawRectangle(tree, point, true);
            }
        }
        internal override void ShowActivator(ProcessTree tree, System.Drawing.Point point, System.Windows.Forms.MouseButtons buttons)
        {
            if (!this.isDragging)
            {
                return;
            }
            // The flag is cleared first, and the redraw is made with drawSelection false. That
            // final repaint restores the area without the rubber band, and ClearXmlFile draws
            // nothing afterwards.
            this.isDragging = false;
            if (this.optionsEnabled.RestrictAnnotationsToVisiblePageArea)
            {
                point = base.CloseDisk(point);
            }
            // The tree recorded at mouse down is used here, not the tree passed on release. After
            // this call lastRectangle holds the final normalized rectangle.
            this.RedrawRectangle(this.valuesInstance, point, false);
            PdfField field = null;
            // The field name joins a string from NetworkStack with the current local time,
            // formatted by a second NetworkStack string.
            string fieldName = NetworkStack.RebuildFunction(3779) + DateTime.Now.ToString(NetworkStack.RebuildFunction(3782));
            // The mode must be one of these seven add-field modes. For any other mode, field stays
            // null and the widget access after the switch throws.
            switch (this.mode)
            {
                case MivaFen.View.Win.PdfUserInteractionMode.AddTextBoxField:
                    field = new PdfTextBoxField(fieldName);
                    break;
                // The check box styles the widget at index 0 without adding one.
                case MivaFen.View.Win.PdfUserInteractionMode.AddCheckBoxField:
                    field = new PdfCheckBoxField(fieldName);
                    ((field.Widgets)[0] as PdfCheckBoxWidget).ExportValue = NetworkStack.RebuildFunction(3799);
                    (field.Widgets[0] as PdfCheckWidget).CheckStyle = PdfCheckStyle.CheckMark;
                    break;
                case MivaFen.View.Win.PdfUserInteractionMode.AddRadioButtonField:
                    // A radio button widget is added explicitly before index 0 is given its export
                    // value and circle style.
                    field = new PdfRadioButtonField(fieldName);
                    field.Widgets.Add(new PdfRadioButtonWidget());
                    (field.Widgets[0] as PdfCheckWidget).ExportValue = NetworkStack.RebuildFunction(3799);
                    (field.Widgets[0] as PdfCheckWidget).CheckStyle = PdfCheckStyle.Circle;
                    break;
                case MivaFen.View.Win.PdfUserInteractionMode.AddListBoxField:
                    field = new PdfListBoxField(fieldName);
                    break;
                case MivaFen.View.Win.PdfUserInteractionMode.AddComboBoxField:
                    field = new PdfComboBoxField(fieldName);
                    break;
                case MivaFen.View.Win.PdfUserInteractionMode.AddPushButtonField:
                    field = new PdfPushButtonField(fieldName);
                    break;
                case MivaFen.View.Win.PdfUserInteractionMode.AddSignatureField:
                    field = new PdfSignatureField(fieldName);
                    break;
            }
            // The drag rectangle is converted through the tree's CheckVector and becomes the
            // visual rectangle of widget 0.
            field.Widgets[0].VisualRectangle = this.valuesInstance.CheckVector(this.lastRectangle);
            SolidBrush fill = this.appearance.Fill;
            if (fill != null)
            {
                // Only the fill's red, green and blue are copied. Its alpha is not used for form
                // fields.
                field.Widgets[0].BackgroundColor = (MivaFen.Graphics.PdfColor)new MivaFen.Graphics.PdfRgbColor(fill.Color.R, fill.Color.G, fill.Color.B);
            }
            System.Drawing.Pen outline = this.appearance.Outline;
            if (outline != null)
            {
                field.Widgets[0].BorderColor = (MivaFen.Graphics.PdfColor)new MivaFen.Graphics.PdfRgbColor(outline.Color.R, outline.Color.G, outline.Color.B);
                // The border width is taken directly from the pen width, with no conversion.
                field.Widgets[0].BorderWidth = outline.Width;
            }
            this.ListActivity(field);
        }
        /// <summary>
        /// Wraps the field in a visual field and keeps ClearTemplate off on its first widget while
        /// events run. If the handlers permit, it adds the field to the recorded tree's page. When
        /// adding is refused, ClearTemplate stays false and EndUpdate is not called.
        /// </summary>
        protected void ListActivity(MivaFen.Forms.PdfField field)
        {
            MivaFen.View.Forms.PdfVisualField visualField = Pdf.View.Forms.PdfVisualField.CloseProject(field);
            visualField.VisualWidgets[0].ClearTemplate = false;
            visualField.DisposePackage = true;
            bool allowAdd = true;
            // The widget's page is set before PublishDomain, so the adding event sees it. AllowAdd
            // from the event arguments then decides insertion. Without RegisterDockingPane, the
            // field is always added.
            if (this.optionsEnabled.RegisterDockingPane)
            {
                visualField.VisualWidgets[0].VisualPage = this.valuesInstance.UncheckSolution;
                PdfVisualFieldAddEventArgs addingArgs = new PdfVisualFieldAddEventArgs(visualField);
                this.optionsEnabled.PublishDomain(addingArgs);
                allowAdd = addingArgs.AllowAdd;
            }
            if (allowAdd)
            {
                this.valuesInstance.UncheckSolution.VisualFields.Add(visualField);
                if (this.optionsEnabled.QuoteDrive)
                {
                    PdfVisualFieldAddEventArgs addedArgs = new PdfVisualFieldAddEventArgs(visualField);
                    this.optionsEnabled.UpdateContext(addedArgs);
                }
                // These two steps run only after a successful add.
                visualField.VisualWidgets[0].ClearTemplate = true;
                visualField.VisualWidgets[0].EndUpdate();
            }
        }
        /// <summary>
        /// Normalizes start and end into a rectangle with non-negative size. For example, start
        /// (50,40) and end (20,70) give x=20, width=30, y=40, height=30.
        /// </summary>
        private void RedrawRectangle(ProcessTree tree, System.Drawing.Point point, bool drawSelection)
        {
            this.endPoint = point;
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
            Rectangle current = new Rectangle(x, y, width, height);
            // The repaint area must cover the previous rectangle too, so a drag that shrinks still
            // clears the old band. For example, old (20,40,30,30) already contains new
            // (20,40,10,10), so old is kept. Otherwise the union of the two is used.
            if (!this.lastRectangle.IsEmpty)
            {
                if (!this.lastRectangle.Contains(current))
                {
                    this.lastRectangle = Rectangle.Union(this.lastRectangle, current);
                }
            }
            else
            {
                this.lastRectangle = current;
            }
            // The margin widens the repaint beyond the outline. A 2-pixel pen gives
            // (int)(2+0.5+5)=7, a 0.5 pen gives 6, and no outline gives 0.
            int margin = 0;
            if (this.appearance.Outline != null)
            {
                margin = (int)(this.appearance.Outline.Width + 0.5 + 5);
            }
            // Both sizes are at least 1, because Bitmap rejects a zero width or height.
            using (Bitmap bitmap = new Bitmap(Math.Max(1, this.lastRectangle.Width + (2 * margin)), Math.Max(1, this.lastRectangle.Height + (2 * margin)), System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
                {
                    // Shifts drawing so that view point (lastRectangle.X−margin,
                    // lastRectangle.Y−margin) lands at bitmap origin (0,0).
                    graphics.TranslateTransform((float)-this.lastRectangle.X + margin, (float)-this.lastRectangle.Y + margin);
                    this.optionsEnabled.LoadContext(graphics, new Rectangle(this.lastRectangle.X - margin, this.lastRectangle.Y - margin, this.lastRectangle.Width + (2 * margin), this.lastRectangle.Height + (2 * margin)), false, null);
                    if (drawSelection)
                    {
                        this.ClearXmlFile(graphics);
                    }
                }
                using (System.Drawing.Graphics viewGraphics = this.optionsEnabled.CreateGraphics())
                {
                    viewGraphics.DrawImageUnscaled(bitmap, this.lastRectangle.X - margin, this.lastRectangle.Y - margin);
                }
            }
            // Afterwards lastRectangle is reset to just the current rectangle, so the next move
            // merges with this rectangle only and not with the whole history.
            this.lastRectangle.X = x;
            this.lastRectangle.Y = y;
            this.lastRectangle.Width = width;
            this.lastRectangle.Height = height;
        }
        /// <summary>
        /// Draws the rubber band only while a drag is active. It recomputes the normalized
        /// rectangle from the start and end points as RedrawRectangle does, then draws it through
        /// ChangeDirectory(0) using the form-field appearance.
        /// </summary>
        internal override void ClearXmlFile(System.Drawing.Graphics graphics)
        {
            if (this.isDragging)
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
                base.optionsEnabled.ChangeDirectory(0).IncreaseTemplate(graphics, new Rectangle(x, y, width, height), this.appearance);
            }
        }
    }
}
