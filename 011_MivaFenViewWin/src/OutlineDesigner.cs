/*
 * Rubber-band rectangle tool. A left press on an OutlineSet fixes a start corner, each move clamps
 * the pointer into that set's bounds and redraws, and release reports the rectangle through the
 * view's RemoveDevice. Corners are stored relative to the set's origin, while valuesHandle holds
 * the last drawn rectangle in view coordinates. Each redraw renders content over the union of the
 * old and new rectangles offscreen and copies it to the view, painting over the old outline. A
 * right click inside the result raises ReplaceVector, and zoom changes rescale all stored
 * coordinates.
 */
namespace MivaFen.View.Win
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Windows.Forms;
    using MivaFen.Graphics;
    using MivaFen.View.Annotations;

    internal class OutlineDesigner : ActivatorOptions
    {
        /// <summary>
        /// Drawing helper built from the view's ResizeHandleStyle; DisposeNode paints the rectangle
        /// with it.
        /// </summary>
        private PluginLoader fontMap;
        /// <summary>
        /// True between a left press on a non-null OutlineSet and the next release.
        /// </summary>
        private bool dataSet;
        private Point keywordsList;
        private Point lineList;
        /// <summary>
        /// Last drawn rectangle in view coordinates; empty until the first redraw and kept after
        /// release.
        /// </summary>
        private Rectangle valuesHandle;
        private PathVisualAppearance categoryLength;
        /// <summary>
        /// When true the rectangle stays drawn after release and on later paints; when false the
        /// release redraw leaves it out.
        /// </summary>
        private bool childNames;

        internal OutlineDesigner(PdfDocumentView dataSet, PathVisualAppearance keywordsList, bool lineList)
            : base(dataSet)
        {
            this.valuesHandle = new Rectangle();
            this.categoryLength = keywordsList;
            this.childNames = lineList;
            this.fontMap = PluginLoader.CloneResource(dataSet.ResizeHandleStyle, 0, 12);
        }

        /// <summary>
        /// A non-left button outside the rectangle gives true; otherwise the result is true only
        /// when the start and end corners coincide, so no area has been dragged.
        /// </summary>
        internal override bool ReduceTextFile(Point dataSet, MouseButtons keywordsList)
        {
            bool tmpIsOutOfBounds = false;
            if (keywordsList != MouseButtons.Left && !this.valuesHandle.Contains(dataSet))
            {
                tmpIsOutOfBounds = true;
            }
            else
            {
                tmpIsOutOfBounds = this.keywordsList.X == lineList.X && this.keywordsList.Y == lineList.Y;
            }

            return tmpIsOutOfBounds;
        }

        /// <summary>
        /// A right click inside a rectangle with positive size maps it through PrintOutline and
        /// raises ReplaceVector with the page, the view rectangle and the mapped rectangle.
        /// </summary>
        internal override void ReplaceFile(OutlineSet dataSet, Point keywordsList, MouseButtons lineList)
        {
            if (this.valuesHandle.Width > 0)
            {
                if (this.valuesHandle.Height > 0)
                {
                    if (this.valuesHandle.Contains(keywordsList))
                    {
                        if (lineList == MouseButtons.Right)
                        {
                            PdfVisualRectangle tmpNewRectangle = this.childUri.PrintOutline(this.valuesHandle);
                            PdfRectangleSelectEventArgs tmpDrawEventArgs = new PdfRectangleSelectEventArgs(this.childUri.RegisterImage, this.valuesHandle, tmpNewRectangle);
                            this.lastOptions.ReplaceVector(tmpDrawEventArgs);
                        }
                    }
                }
            }
        }

        internal override void ReplaceBuilder(OutlineSet dataSet, Point keywordsList, MouseButtons lineList)
        {
            if (lineList == MouseButtons.Left)
            {
                if (dataSet != null)
                {
                    this.dataSet = true;
                    this.childUri = dataSet;
                    // Both corners start equal, as offsets from the set's origin: with origin
                    // (10,10), a press at (60,50) stores (50,40) in each.
                    this.keywordsList = new Point(keywordsList.X - this.childUri.JoinVector, keywordsList.Y - this.childUri.ReplaceFile);
                    this.lineList = new Point(keywordsList.X - this.childUri.JoinVector, keywordsList.Y - this.childUri.ReplaceFile);
                }
            }
        }

        internal override void AllocateTreeNode(OutlineSet dataSet, Point keywordsList, MouseButtons lineList)
        {
            if (this.dataSet)
            {
                // Clamping keeps the end corner within the set's bounds.
                keywordsList = this.BuildBookmark(keywordsList);
                this.lineList.X = keywordsList.X - this.childUri.JoinVector;
                this.lineList.Y = keywordsList.Y - this.childUri.ReplaceFile;
                this.RegisterMemory(dataSet, keywordsList, true);
            }
        }

        internal override void DisconnectPane(OutlineSet dataSet, Point keywordsList, MouseButtons lineList)
        {
            if (!this.dataSet)
            {
                return;
            }

            // Cleared before the final redraw, so DisposeNode draws the rectangle only if
            // childNames is set.
            this.dataSet = false;
            keywordsList = this.BuildBookmark(keywordsList);
            this.lineList.X = keywordsList.X - this.childUri.JoinVector;
            this.lineList.Y = keywordsList.Y - this.childUri.ReplaceFile;
            this.RegisterMemory(this.childUri, keywordsList, this.childNames);

            // Only a final rectangle with positive size is reported; a click with no drag raises
            // nothing.
            if (this.valuesHandle.Width > 0)
            {
                if (this.valuesHandle.Height > 0)
                {
                    PdfVisualRectangle tmpNewRectangle = this.childUri.PrintOutline(this.valuesHandle);
                    PdfRectangleSelectEventArgs tmpDrawEventArgs = new PdfRectangleSelectEventArgs(this.childUri.RegisterImage, this.valuesHandle, tmpNewRectangle);
                    this.lastOptions.RemoveDevice(tmpDrawEventArgs);
                }
            }
        }

        /// <summary>
        /// Turns the two corners into a rectangle with non-negative size. With origin (10,10),
        /// start (50,40) and end (20,60), this gives X 30, width 30, Y 50 and height 20.
        /// </summary>
        private void RegisterMemory(OutlineSet dataSet, Point keywordsList, bool lineList)
        {
            int tmpX = this.keywordsList.X + this.childUri.JoinVector;
            int tmpWidth = this.lineList.X - this.keywordsList.X;
            if (tmpWidth < 0)
            {
                tmpX = this.lineList.X + this.childUri.JoinVector;
                tmpWidth = -tmpWidth;
            }

            int tmpY = this.keywordsList.Y + this.childUri.ReplaceFile;
            int tmpHeight = this.lineList.Y - this.keywordsList.Y;
            if (tmpHeight < 0)
            {
                tmpY = this.lineList.Y + this.childUri.ReplaceFile;
                tmpHeight = -tmpHeight;
            }

            Rectangle tmpRectangle = new Rectangle(tmpX, tmpY, tmpWidth, tmpHeight);
            // Repainting the union of the previous and new rectangles covers the old outline; with
            // no previous rectangle only the new one is repainted.
            if (!this.valuesHandle.IsEmpty)
            {
                if (!this.valuesHandle.Contains(tmpRectangle))
                {
                    this.valuesHandle = Rectangle.Union(this.valuesHandle, tmpRectangle);
                }
            }
            else
            {
                this.valuesHandle = tmpRectangle;
            }

            int tmpMargin = 0;
            if (this.categoryLength.Outline != null)
            {
                // Margin makes room for the outline's stroke: a width of 1 gives (int)6.5, so 6
                // pixels on each side.
                tmpMargin = (int)(this.categoryLength.Outline.Width + 5.5);
            }

            using (Bitmap tmpImage = new Bitmap(Math.Max(1, this.valuesHandle.Width + (2 * tmpMargin)), Math.Max(1, this.valuesHandle.Height + (2 * tmpMargin)), PixelFormat.Format32bppArgb))
            {
                using (Graphics tmpGraphics = Graphics.FromImage(tmpImage))
                {
                    // Shifting by the region's top-left minus the margin makes view coordinates
                    // land on the matching bitmap pixels.
                    tmpGraphics.TranslateTransform(-this.valuesHandle.X + tmpMargin, -this.valuesHandle.Y + tmpMargin);
                    this.childUri.CloseEditor(tmpGraphics, new Rectangle(this.valuesHandle.X - tmpMargin, this.valuesHandle.Y - tmpMargin, this.valuesHandle.Width + (2 * tmpMargin), this.valuesHandle.Height + (2 * tmpMargin)), false, null);
                    if (lineList)
                    {
                        this.DisposeNode(tmpGraphics);
                    }
                }

                using (Graphics lastOptionsGraphics = this.lastOptions.CreateGraphics())
                {
                    lastOptionsGraphics.DrawImageUnscaled(tmpImage, this.valuesHandle.X - tmpMargin, this.valuesHandle.Y - tmpMargin);
                }
            }

            // Only the new rectangle is kept, so the next redraw unions it with the one after.
            this.valuesHandle.X = tmpX;
            this.valuesHandle.Y = tmpY;
            this.valuesHandle.Width = tmpWidth;
            this.valuesHandle.Height = tmpHeight;
        }

        /// <summary>
        /// Recomputes the normalised rectangle the same way as RegisterMemory and draws it with the
        /// stored appearance, while dragging or whenever childNames is set.
        /// </summary>
        internal override void DisposeNode(Graphics dataSet)
        {
            if (this.dataSet || this.childNames)
            {
                int tmpX = this.keywordsList.X + this.childUri.JoinVector;
                int tmpWidth = this.lineList.X - this.keywordsList.X;
                if (tmpWidth < 0)
                {
                    tmpX = this.lineList.X + this.childUri.JoinVector;
                    tmpWidth = -tmpWidth;
                }

                int tmpY = this.keywordsList.Y + this.childUri.ReplaceFile;
                int tmpHeight = this.lineList.Y - this.keywordsList.Y;
                if (tmpHeight < 0)
                {
                    tmpY = this.lineList.Y + this.childUri.ReplaceFile;
                    tmpHeight = -tmpHeight;
                }

                this.fontMap.UpdateMenuItem(dataSet, new Rectangle(tmpX, tmpY, tmpWidth, tmpHeight), this.categoryLength);
            }
        }

        internal override void ClearMemory(int dataSet)
        {
            int tmpOldZoom = this.activeSyncObject;
            base.ClearMemory(dataSet);
            // The old zoom is read before base.ClearMemory overwrites it. Values round by adding
            // 0.5 and truncating: from zoom 100 to 150 the factor is 1.5, and an X of 33 becomes
            // (int)50.0 = 50.
            double tmpZoomScaleFactor = (dataSet * 1.0) / tmpOldZoom;
            this.keywordsList.X = (int)(tmpZoomScaleFactor * this.keywordsList.X + 0.5);
            this.keywordsList.Y = (int)(tmpZoomScaleFactor * this.keywordsList.Y + 0.5);
            this.lineList.X = (int)(tmpZoomScaleFactor * this.lineList.X + 0.5);
            this.lineList.Y = (int)(tmpZoomScaleFactor * this.lineList.Y + 0.5);
            this.valuesHandle.X = (int)(tmpZoomScaleFactor * this.valuesHandle.X + 0.5);
            this.valuesHandle.Y = (int)(tmpZoomScaleFactor * this.valuesHandle.Y + 0.5);
            this.valuesHandle.Width = (int)(tmpZoomScaleFactor * this.valuesHandle.Width + 0.5);
            this.valuesHandle.Height = (int)(tmpZoomScaleFactor * this.valuesHandle.Height + 0.5);
        }

        internal Rectangle OpenActivity()
        {
            return this.valuesHandle;
        }
    }
}
