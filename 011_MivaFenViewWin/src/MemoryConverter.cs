/*
 * Lets the user span a square or cloud-square annotation on a page between a fixed start corner
 * and a moving end corner, with live feedback drawn into the view. CleanConnection arms the tool
 * on a left-button call with a non-null page. UnregisterActivity redraws the outline while the
 * tool is armed. ShowActivator disarms it, erases the feedback and builds the annotation from the
 * last drawn rectangle. ViewDrive keeps the corner points and keywordsID current, and the
 * appearance chosen in the constructor supplies both the preview style and the annotation's
 * colours, width and dash pattern.
 */
using System;
using System.Linq;
using System.Drawing;
using MivaFen.View.Annotations;
using MivaFen.Annotations;
using MivaFen.Graphics;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
namespace MivaFen.View.Win
{
    internal class MemoryConverter : SolutionQueue
    {
        /// <summary>
        /// Set at construction: true builds a PdfCloudSquareAnnotation instead of a plain
        /// PdfSquareAnnotation.
        /// </summary>
        private bool nodeInitialized;
        /// <summary>
        /// True between an accepted start call and the finishing call; UnregisterActivity,
        /// ShowActivator and ClearXmlFile do nothing without it.
        /// </summary>
        private bool valuesCount;
        private Point handlerCollection;
        /// <summary>
        /// Moving end corner, set by CleanConnection and then by each ViewDrive call.
        /// </summary>
        private Point userDataLength;
        /// <summary>
        /// Normalized rectangle of the last preview; ViewDrive grows it only while repainting.
        /// </summary>
        private Rectangle keywordsID;
        private PathVisualAppearance uriCount;
        /// <summary>
        /// The bool picks both the cloud appearance and, through nodeInitialized, the cloud
        /// annotation type.
        /// </summary>
        internal MemoryConverter(PdfDocumentView valuesCount, bool handlerCollection)
            : base(valuesCount)
        {
            this.keywordsID = new Rectangle();
            this.uriCount = handlerCollection ? valuesCount.DefaultCloudSquareAnnotationAppearance : valuesCount.DefaultSquareAnnotationAppearance;
            this.nodeInitialized = handlerCollection;
        }
        /// <summary>
        /// For the left button this is true only while the start and end corners coincide; any
        /// other button yields true.
        /// </summary>
        internal override bool DeletePackage(Point valuesCount, MouseButtons handlerCollection)
        {
            if (handlerCollection == MouseButtons.Left)
            {
                return this.handlerCollection.X == this.userDataLength.X && this.handlerCollection.Y == this.userDataLength.Y;
            }
            return true;
        }
        internal override void CleanConnection(ProcessTree valuesCount, Point handlerCollection, MouseButtons userDataLength)
        {
            if (userDataLength == MouseButtons.Left)
            {
                // A null page leaves the tool unarmed, so later move and finish calls are ignored.
                if (valuesCount != null)
                {
                    this.valuesCount = true;
                    this.handlerCollection = handlerCollection;
                    // Start and end begin equal, giving a zero-size rectangle until the first
                    // move.
                    this.userDataLength = handlerCollection;
                    // Remembered so the finish call works on this page whatever page it is passed.
                    this.valuesInstance = valuesCount;
                }
            }
        }
        internal override void UnregisterActivity(ProcessTree valuesCount, Point handlerCollection, MouseButtons userDataLength)
        {
            if (this.valuesCount)
            {
                // Clamping keeps the end corner inside the bounds of the page stored in
                // valuesInstance.
                if (this.optionsEnabled.RestrictAnnotationsToVisiblePageArea)
                {
                    handlerCollection = this.CloseDisk(handlerCollection);
                }
                this.ViewDrive(valuesCount, handlerCollection, true);
            }
        }
        internal override void ShowActivator(ProcessTree valuesCount, Point handlerCollection, MouseButtons userDataLength)
        {
            if (this.valuesCount == false)
            {
                return;
            }
            // Cleared before the last repaint so ClearXmlFile paints no outline from here on.
            this.valuesCount = false;
            if (this.optionsEnabled.RestrictAnnotationsToVisiblePageArea)
            {
                handlerCollection = this.CloseDisk(handlerCollection);
            }
            // Repainting with false restores the content under the preview and leaves keywordsID
            // holding the final rectangle.
            this.ViewDrive(this.valuesInstance, handlerCollection, false);
            PdfSquareAnnotation pdfSquareAnnotation = this.nodeInitialized ? new PdfCloudSquareAnnotation() : new PdfSquareAnnotation();
            // keywordsID is in view coordinates; CheckVector maps it onto the page.
            pdfSquareAnnotation.VisualRectangle = this.valuesInstance.CheckVector(this.keywordsID);
            var branch = this.uriCount.Fill;
            if (branch != null)
            {
                pdfSquareAnnotation.InteriorColor = new PdfRgbColor(branch.Color.R, branch.Color.G, branch.Color.B);
                // Opaque fills keep the default opacity; alpha 128 gives 128/255, about 0.50.
                if (branch.Color.A < 255)
                {
                    pdfSquareAnnotation.Opacity = (double)branch.Color.A / 255.0;
                }
            }
            var request = this.uriCount.Outline;
            if (request != null)
            {
                pdfSquareAnnotation.Border = new PdfAnnotationBorder();
                pdfSquareAnnotation.Border.Color = new PdfRgbColor(request.Color.R, request.Color.G, request.Color.B);
                pdfSquareAnnotation.Border.Width = request.Width;
                // Any non-solid dash style is stored as Dashed; the pattern itself comes from
                // FormatNetwork.
                if (request.DashStyle != DashStyle.Solid)
                {
                    pdfSquareAnnotation.Border.Style = PdfAnnotationBorderStyle.Dashed;
                }
                pdfSquareAnnotation.Border.DashPattern = PathVisualAppearance.FormatNetwork(request);
                // When an outline is present its alpha sets the opacity, replacing any value taken
                // from the fill.
                pdfSquareAnnotation.Opacity = (double)request.Color.A / 255.0;
            }
            this.FreeToolbox(pdfSquareAnnotation);
        }
        /// <summary>
        /// Repaints the old and new preview areas through an offscreen bitmap so the previous
        /// outline is wiped. Example: start (50,40) and end (20,60) give x 20, width 30, y 40,
        /// height 20.
        /// </summary>
        private void ViewDrive(ProcessTree valuesCount, Point handlerCollection, bool userDataLength)
        {
            this.userDataLength = handlerCollection;
            int startIndex = this.handlerCollection.X;
            int batchSize = this.userDataLength.X - this.handlerCollection.X;
            if (batchSize < 0)
            {
                startIndex = this.userDataLength.X;
                batchSize = -batchSize;
            }
            int branch = this.handlerCollection.Y;
            int request = this.userDataLength.Y - this.handlerCollection.Y;
            if (request < 0)
            {
                branch = this.userDataLength.Y;
                request = -request;
            }
            Rectangle rectangle = new Rectangle(startIndex, branch, batchSize, request);
            // Rectangle.IsEmpty is true only when location and size are all zero, as on the first
            // call, so no union is needed then.
            if (this.keywordsID.IsEmpty == false)
            {
                if (this.keywordsID.Contains(rectangle) == false)
                {
                    // The union covers the old outline's pixels so this repaint wipes them.
                    this.keywordsID = Rectangle.Union(this.keywordsID, rectangle);
                }
            }
            else
            {
                this.keywordsID = rectangle;
            }
            int data = 0;
            if (this.uriCount.Outline != null)
            {
                // Padding leaves room for the pen beyond the rectangle edge; an outline width of 2
                // gives (int)7.5 = 7 pixels per side.
                data = (int)(uriCount.Outline.Width + 5.5);
            }
            // Math.Max keeps the bitmap at least 1×1 when the area has zero width or height.
            using (Bitmap bitmap = new Bitmap(Math.Max(1, this.keywordsID.Width + 2 * data), Math.Max(1, this.keywordsID.Height + 2 * data), PixelFormat.Format32bppArgb))
            {
                using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
                {
                    // Shifts drawing so the padded area's top-left corner lands on bitmap pixel
                    // (0,0).
                    graphics.TranslateTransform((float)-this.keywordsID.X + (float)data, (float)((float)-this.keywordsID.Y + (float)data));
                    this.optionsEnabled.LoadContext(graphics, new Rectangle(this.keywordsID.X - data, this.keywordsID.Y - data, this.keywordsID.Width + 2 * data, this.keywordsID.Height + 2 * data), false, null);
                    if (userDataLength)
                    {
                        this.ClearXmlFile(graphics);
                    }
                }
                using (System.Drawing.Graphics viewGraphics = this.optionsEnabled.CreateGraphics())
                {
                    viewGraphics.DrawImageUnscaled(bitmap, this.keywordsID.X - data, this.keywordsID.Y - data);
                }
            }
            // Reset to the current rectangle alone so the next union starts from it, not from the
            // grown area.
            this.keywordsID.X = startIndex;
            this.keywordsID.Y = branch;
            this.keywordsID.Width = batchSize;
            this.keywordsID.Height = request;
        }
        /// <summary>
        /// Paints the outline from the current corners with the tool's appearance, only while a
        /// span is in progress.
        /// </summary>
        internal override void ClearXmlFile(System.Drawing.Graphics valuesCount)
        {
            if (this.valuesCount)
            {
                int handlerCollection = this.handlerCollection.X;
                int userDataLength = this.userDataLength.X - this.handlerCollection.X;
                if (userDataLength < 0)
                {
                    handlerCollection = this.userDataLength.X;
                    userDataLength = -userDataLength;
                }
                int connection = this.handlerCollection.Y;
                int url = this.userDataLength.Y - this.handlerCollection.Y;
                if (url < 0)
                {
                    connection = this.userDataLength.Y;
                    url = -url;
                }
                this.optionsEnabled.ChangeDirectory(0).IncreaseTemplate(valuesCount, new Rectangle(handlerCollection, connection, userDataLength, url), this.uriCount);
            }
        }
    }
}
