/*
 * Lets the user drag out a rectangle with the left button and creates a rubber-stamp annotation
 * from it. CopyLine records the press point as both corners of the drag. LoadActivity moves the
 * second corner and calls ClearTeltanex to repaint the affected area with the rubber band.
 * SaveForm ends the drag, repaints without the band and converts the final rectangle through
 * lastCancel.AllocateVector. managerToken holds the last normalized rectangle between these calls,
 * and SaveForm reads it after its final ClearTeltanex.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using MivaFen.Annotations;

namespace MivaFen.View.Win
{
    internal class FunctionInvoker : AspectEventArgs
    {
        #region Fields

        /// <summary>
        /// True from a left press with a non-null serializer until SaveForm.
        /// </summary>
        private bool activeManager;

        /// <summary>
        /// Fixed corner of the drag, set at the press.
        /// </summary>
        private Point dataPosition;

        /// <summary>
        /// Moving corner, updated on every ClearTeltanex call.
        /// </summary>
        private Point nextFilter;

        private Rectangle managerToken;

        private PathVisualAppearance previousCaption;

        #endregion

        internal FunctionInvoker(PdfDocumentView activeManager)
            : base(activeManager)
        {
            this.managerToken = new Rectangle();
            this.previousCaption = activeManager.DefaultRubberStampAnnotationAppearance;
        }

        #region Methods

        internal override bool BatchBuildServer(Point activeManager, MouseButtons dataPosition)
        {
            // True for a non-left button, or when the moving corner still equals the press point.
            return dataPosition != MouseButtons.Left || (this.dataPosition.X == this.nextFilter.X && this.dataPosition.Y == this.nextFilter.Y);
        }

        internal override void CopyLine(PluginSerializer activeManager, Point dataPosition, MouseButtons nextFilter)
        {
            if (nextFilter == MouseButtons.Left)
            {
                if (activeManager != null)
                {
                    this.activeManager = true;

                    this.dataPosition = dataPosition;
                    this.nextFilter = dataPosition;

                    lastCancel = activeManager;
                }
            }
        }

        internal override void LoadActivity(PluginSerializer activeManager, Point dataPosition, MouseButtons nextFilter)
        {
            if (this.activeManager)
            {
                if (captionID.RestrictAnnotationsToVisiblePageArea)
                    dataPosition = OpenTextFile(dataPosition);

                ClearTeltanex(activeManager, dataPosition);
            }
        }

        internal override void SaveForm(PluginSerializer activeManager, Point dataPosition, MouseButtons nextFilter)
        {
            if (!this.activeManager)
                return;

            // Cleared before the final ClearTeltanex, so ToggleStub would draw nothing here even
            // if called.
            this.activeManager = false;

            if (captionID.RestrictAnnotationsToVisiblePageArea)
                dataPosition = OpenTextFile(dataPosition);

            // Passing false repaints the last area without the rubber band and leaves managerToken
            // as the final rectangle read next.
            ClearTeltanex(lastCancel, dataPosition, false);

            PdfRubberStampAnnotation annotation = new PdfRubberStampAnnotation();

            annotation.VisualRectangle = lastCancel.AllocateVector(managerToken);

            annotation.StampName = annotation.StampName;

            SolidBrush fillBrush = previousCaption.Fill;
            if (fillBrush != null)
            {
                // Only the fill's alpha feeds the opacity; A = 255 gives 1.0.
                annotation.Opacity = (fillBrush.Color.A / 255d);
            }
            
            LoadBitmap(annotation);
        }

        /// <summary>
        /// Normalizes the two corners into a rectangle with non-negative size: anchor (50,40) and
        /// cursor (20,60) give x 20, width 30, y 40, height 20. The area is padded by the outline
        /// width plus 5.5, truncated, drawn into an off-screen bitmap and copied to the control in
        /// one call.
        /// </summary>
        private void ClearTeltanex(PluginSerializer activeManager, Point dataPosition, bool nextFilter = true)
        {
            this.nextFilter = dataPosition;

            int fieldDocument = this.dataPosition.X;
            int serviceVisiblePageArea = this.nextFilter.X - this.dataPosition.X;
            if (serviceVisiblePageArea < 0)
            {
                fieldDocument = this.nextFilter.X;
                serviceVisiblePageArea = -serviceVisiblePageArea;
            }

            int validItem = this.dataPosition.Y;
            int syncLoginPanel = this.nextFilter.Y - this.dataPosition.Y;
            if (syncLoginPanel < 0)
            {
                validItem = this.nextFilter.Y;
                syncLoginPanel = -syncLoginPanel;
            }

            Rectangle foundAnnotation = new Rectangle(fieldDocument, validItem, serviceVisiblePageArea, syncLoginPanel);
            // A non-empty previous rectangle that does not already contain the new one is merged
            // with it, so a shrinking drag also repaints the area it leaves.
            if (!this.managerToken.IsEmpty)
            {
                if (!this.managerToken.Contains(foundAnnotation))
                {
                    this.managerToken = Rectangle.Union(this.managerToken, foundAnnotation);
                }
            }

            int dataPosition1 = 0;
            if (previousCaption.Outline != null)
            {
                dataPosition1 = (int)(previousCaption.Outline.Width + 5.5);
            }

            using (Bitmap bitmap = new Bitmap(this.managerToken.Width + 2 * dataPosition1, this.managerToken.Height + 2 * dataPosition1,
                                                        PixelFormat.Format32bppArgb))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    // Shifts coordinates so the padded rectangle's top-left maps to the bitmap
                    // origin.
                    graphics.TranslateTransform(-this.managerToken.X + dataPosition1, -this.managerToken.Y + dataPosition1);

                    captionID.DisableEmulator(graphics, new Rectangle(this.managerToken.X - dataPosition1, this.managerToken.Y - dataPosition1,
                                                                                                        this.managerToken.Width + 2 * dataPosition1,
                                                                                                        this.managerToken.Height + 2 * dataPosition1), false);
                    if (nextFilter)
                    {
                        ToggleStub(graphics);
                    }
                }

                using (Graphics graphics = captionID.CreateGraphics())
                {
                    graphics.DrawImageUnscaled(bitmap, this.managerToken.X - dataPosition1, this.managerToken.Y - dataPosition1);
                }
            }

            // Keeps only the current rectangle, so the next move unions with this one and SaveForm
            // reads it as the final bounds.
            this.managerToken.X = fieldDocument;
            this.managerToken.Y = validItem;
            this.managerToken.Width = serviceVisiblePageArea;
            this.managerToken.Height = syncLoginPanel;
        }

        /// <summary>
        /// Draws the rubber-band rectangle only while a drag is active, using the same
        /// normalization as ClearTeltanex.
        /// </summary>
        internal override void ToggleStub(Graphics activeManager)
        {
            if (this.activeManager)
            {
                int fieldDocument = dataPosition.X;
                int serviceVisiblePageArea = nextFilter.X - dataPosition.X;
                if (serviceVisiblePageArea < 0)
                {
                    fieldDocument = nextFilter.X;
                    serviceVisiblePageArea = -serviceVisiblePageArea;
                }

                int validItem = dataPosition.Y;
                int syncLoginPanel = nextFilter.Y - dataPosition.Y;
                if (syncLoginPanel < 0)
                {
                    validItem = nextFilter.Y;
                    syncLoginPanel = -syncLoginPanel;
                }

                captionID.SortAspect(0).EnableProject(activeManager, new Rectangle(fieldDocument, validItem, serviceVisiblePageArea, syncLoginPanel), previousCaption);
            }
        }

        #endregion
    }
}
