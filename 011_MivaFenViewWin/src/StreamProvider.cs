/*
 * Lets the user drag out a rectangle with the left button and, on release, creates a free-text
 * annotation from it when it has area. The press in CopyLine fixes one corner, and each
 * LoadActivity moves the other and calls ClearTeltanex. ClearTeltanex repaints the old and new
 * rectangles through an off-screen bitmap, with the rubber band drawn by ToggleStub. SaveForm
 * clears the active flag, repaints once without the band, and builds the annotation from
 * managerToken, the last normalized rectangle. Its interior and border styling come from the
 * free-text appearance read at construction.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
    internal class StreamProvider : AspectEventArgs
    {
        #region Fields

        /// <summary>
        /// True between a left press with a non-null serializer and SaveForm.
        /// </summary>
        private bool activeManager;

        /// <summary>
        /// Fixed corner of the drag.
        /// </summary>
        private Point dataPosition;

        /// <summary>
        /// Moving corner, replaced on each ClearTeltanex call.
        /// </summary>
        private Point nextFilter;

        private Rectangle managerToken;

        private PathVisualAppearance previousCaption;

        #endregion

        internal StreamProvider(PdfDocumentView activeManager)
            : base(activeManager)
        {
            this.managerToken = new Rectangle();
            this.previousCaption = activeManager.DefaultFreeTextAnnotationAppearance;
        }

        #region Methods

        internal override bool BatchBuildServer(Point activeManager, MouseButtons dataPosition)
        {
            // True when the moving corner still equals the press point, or for any button other
            // than Left.
            return (this.dataPosition.X == this.nextFilter.X && this.dataPosition.Y == this.nextFilter.Y) || dataPosition != MouseButtons.Left;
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

            this.activeManager = false;

            if (captionID.RestrictAnnotationsToVisiblePageArea)
                dataPosition = OpenTextFile(dataPosition);

            // The final call without the band erases the preview and leaves managerToken holding
            // the normalized release rectangle.
            ClearTeltanex(lastCancel, dataPosition, false);

            // A click without dragging, or a drag along one axis only, gives zero width or height
            // and creates no annotation.
            if (managerToken.Width > 0 && managerToken.Height > 0)
            {
                PdfFreeTextAnnotation annotation = new PdfFreeTextAnnotation();

                annotation.VisualRectangle = lastCancel.AllocateVector(managerToken);

                SolidBrush fillBrush = previousCaption.Fill;
                if (fillBrush != null)
                {
                    annotation.InteriorColor = new PdfRgbColor(fillBrush.Color.R, fillBrush.Color.G, fillBrush.Color.B);

                    // A fully opaque fill leaves Opacity unset.
                    if (fillBrush.Color.A < 255)
                    {
                        annotation.Opacity = (fillBrush.Color.A / 255d);
                    }
                }

                Pen outlinePen = previousCaption.Outline;
                if (outlinePen != null)
                {
                    annotation.BorderColor = new PdfRgbColor(outlinePen.Color.R, outlinePen.Color.G, outlinePen.Color.B);

                    annotation.BorderWidth = (double)outlinePen.Width;

                    // Set after the fill step, so with an outline present the outline's alpha
                    // decides the opacity: A = 51 gives 0.2.
                    annotation.Opacity = (outlinePen.Color.A / 255d);
                }

                LoadBitmap(annotation);
            }
        }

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
            // The first call starts from the new rectangle itself; later calls grow the previous
            // one to include it, so moving back over a smaller area still repaints what the old
            // band covered.
            if (this.managerToken.IsEmpty)
            {
                this.managerToken = foundAnnotation;
            }
            else if (!this.managerToken.Contains(foundAnnotation))
            {
                this.managerToken = Rectangle.Union(this.managerToken, foundAnnotation);
            }

            int dataPosition1 = 0;
            if (previousCaption.Outline != null)
            {
                // Padding around the rectangle for the outline: a 2-pixel pen gives (int)7.5 = 7
                // pixels on each side.
                dataPosition1 = (int)(previousCaption.Outline.Width + 5.5);
            }

            // Math.Max keeps both sides at least 1 pixel, which a Bitmap needs even for a
            // zero-size rectangle with no outline.
            using (Bitmap bitmap = new Bitmap(Math.Max(1, this.managerToken.Width + 2 * dataPosition1), Math.Max(1, this.managerToken.Height + 2 * dataPosition1), PixelFormat.Format32bppArgb))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    // Moves control coordinates so the padded corner lands at the bitmap origin;
                    // the bitmap is then copied to the control in one call.
                    graphics.TranslateTransform(-this.managerToken.X + dataPosition1, -this.managerToken.Y + dataPosition1);

                    captionID.DisableEmulator(graphics, new Rectangle(this.managerToken.X - dataPosition1, this.managerToken.Y - dataPosition1, this.managerToken.Width + 2 * dataPosition1,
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

            // Only the current rectangle is kept, both for the next union and for SaveForm.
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
