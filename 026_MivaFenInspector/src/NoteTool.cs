namespace MivaFen.Inspector
{
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Class NoteTool: places a note at the clicked point.
    /// </summary>
    internal class NoteTool : DrawingTool
    {
        /// <summary>
        /// Appearance settings.
        /// </summary>
        private AddinList appearance = null;

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the NoteTool class.
        /// </summary>
        /// <param name="dataHandler">The tool context.</param>
        internal NoteTool(DiskScope dataHandler) : base(dataHandler)
        {
            // Appearance properties (color).
            this.appearance = dataHandler.RemoveImage;
        }
        #endregion

        /// <summary>
        /// This method verifies if drawing can start.
        /// </summary>
        /// <param name="point">Mouse position.</param>
        /// <param name="button">Mouse button.</param>
        /// <returns>True if drawing can start.</returns>
        internal override bool FreeActivator(Point point, MouseButtons button)
        {
            // Mouse button used to start drawing is mouse left button.
            return button == MouseButtons.Left;
        }

        /// <summary>
        /// This method handles mouse down.
        /// </summary>
        /// <param name="tools">Drawing control.</param>
        /// <param name="point">Mouse position.</param>
        /// <param name="button">Mouse button.</param>
        internal override void OnMouseDown(ViewerPage tools, Point point, MouseButtons button)
        {
        }

        /// <summary>
        /// This method handles mouse move.
        /// </summary>
        /// <param name="tools">Drawing control.</param>
        /// <param name="point">Mouse position.</param>
        /// <param name="button">Mouse button.</param>
        internal override void OnMouseMove(ViewerPage tools, Point point, MouseButtons button)
        {
        }

        /// <summary>
        /// This method places the note on mouse up.
        /// </summary>
        /// <param name="tools">Drawing control.</param>
        /// <param name="point">Mouse position.</param>
        /// <param name="button">Mouse button.</param>
        internal override void OnMouseUp(ViewerPage tools, Point point, MouseButtons button)
        {
            // A null control means no note is placed; unlike the drag tools this one needs no
            // preceding mouse down.
            if (tools != null)
            {
                // Remember the drawing control.
                page = tools;

                // The note is anchored at the clicked point converted through the drawing control,
                // not at a dragged rectangle.
                WindowSerializer note = new WindowSerializer();

                // Location taken from the clicked point.
                note.ConnectAction = page.PixelsToPage(point.X, point.Y);

                // Copy the fill properties if there are any.
                SolidBrush fill = this.appearance.ToggleDatabase;

                // Fill alpha is only copied below 255, so opaque fills keep the default opacity.
                if (fill != null)
                {
                    // Copy fill color.
                    note.AttachOptions = new PackageSerializer(fill.Color.R, fill.Color.G, fill.Color.B);

                    // For example, alpha 64 gives 64 / 255, about 0.251.
                    if (fill.Color.A < 255)
                    {
                        // The alpha value is present and less then 255. Transform it to float from 0.0f to 1.0f.
                        note.CleanSolution = (float)fill.Color.A / 255;
                    }
                }

                // Copy the text pen properties if there are any.
                Pen pen = this.appearance.AttachDrive;

                // The pen alpha is written after the fill alpha and always replaces it when a pen
                // is set.
                if (pen != null)
                {
                    // Set line color.
                    note.SearchPage = new PackageSerializer(pen.Color.R, pen.Color.G, pen.Color.B);

                    // Set line color alpha.
                    note.CleanSolution = (float)pen.Color.A / 255;
                }

                // Called with the stored control so the note is added to the same page the click
                // was on.
                this.AddElement(note);
            }
        }
    }
}
