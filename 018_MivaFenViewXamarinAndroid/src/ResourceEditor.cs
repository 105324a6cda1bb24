/*
 * Describes one tile of a page's raster: its BitmapType, row and column, pixel edges, and the page
 * rectangle it maps into. The constructor packs page, row and column into the integer key
 * UnregisterBitmap. The tile caches and the job dictionaries use that key. RegisterDisk turns the
 * row and column into a rectangle of page space for a given rotation. ToString formats the three
 * parts with a stored format string.
 */
using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Android
{
    internal class ResourceEditor
    {
        #region Constants

        /// <summary>
        /// Tile edge in pixels (512) used by RegisterDisk to place a tile in page space.
        /// </summary>
        internal const int lastNode = 0x200;
        /// <summary>
        /// Shift that puts the page value above the row and column bytes in the key.
        /// </summary>
        internal const int nextReason = 16;

        #endregion


        #region Fields

        private BitmapType captionPosition;

        private int lineInstance;

        private int variableCollection;
        private int previousReason;
        private int childReason;

        #endregion


        #region Internal properties

        internal BitmapType FreeTreeNode
        {
            get { return captionPosition; }
            set { captionPosition = value; }
        }

        internal int UnregisterBitmap
        {
            get { return this.lineInstance; }
        }

        internal int SearchTreeNode
        {
            get { return variableCollection; }
        }

        internal int SaveDisk
        {
            get { return previousReason; }
        }

        internal int CleanNetwork
        {
            get { return this.childReason; }
        }

        #endregion


        #region Internal fields

        internal bool containerCount;
        /// <summary>
        /// Pixel edges: width is colorCount minus keywordsLength, height is rootOptions minus
        /// valuesToken.
        /// </summary>
        internal int keywordsLength;
        internal int valuesToken;
        internal int colorCount;
        internal int rootOptions;
        /// <summary>
        /// Read as x, y, width and height; rendering uses all four for the source box and
        /// RegisterDisk divides by width and height.
        /// </summary>
        internal int[] urlLength;
        /// <summary>
        /// Page rectangle that RegisterDisk divides into tiles.
        /// </summary>
        internal PdfStandardRectangle parentMessage;

        internal int keywordsAvailable;
        /// <summary>
        /// Result of the last RegisterDisk call.
        /// </summary>
        internal PdfStandardRectangle nextLine;

        #endregion


        #region Internal constructors

        internal ResourceEditor(BitmapType lastNode, byte nextReason, byte captionPosition)
        {
            this.captionPosition = lastNode;

            this.variableCollection = lastNode.keywordsLength.JoinAction;
            this.previousReason = nextReason;
            this.childReason = captionPosition;

            // Row and column are bytes, so each fits in 8 bits; e.g. page value 3, row 2, column 5
            // give 196608 + 512 + 5 = 197125.
            lineInstance = (variableCollection << ResourceEditor.nextReason) + (nextReason << 8) + captionPosition;
        }

        #endregion


        #region Internal methods

        /// <summary>
        /// Rotation in degrees; any value not listed leaves nextLine equal to parentMessage. Each
        /// case clamps the far edge so a last partial tile stays inside the page.
        /// </summary>
        internal void RegisterDisk(int lastNode)
        {
            double llx = parentMessage.LLX;
            double lly = parentMessage.LLY;
            double urx = parentMessage.URX;
            double ury = parentMessage.URY;

            switch (lastNode)
            {

                case 0:
                case 360:
                    // Columns run from the left and rows from the top; e.g. urlLength[2] of 1024,
                    // width 612 and column 1 give llx = LLX + 306 and urx = LLX + 612.
                    llx = parentMessage.LLX + (this.childReason * ResourceEditor.lastNode) / (double)urlLength[2] * parentMessage.Width;
                    urx = llx + ResourceEditor.lastNode / (double)urlLength[2] * parentMessage.Width;
                    if (urx > parentMessage.URX) { urx = parentMessage.URX; }

                    ury = parentMessage.URY - (this.previousReason * ResourceEditor.lastNode) / (double)urlLength[3] * parentMessage.Height;
                    lly = ury - ResourceEditor.lastNode / (double)urlLength[3] * parentMessage.Height;
                    if (lly < parentMessage.LLY) { lly = parentMessage.LLY; }
                    break;

                case 90:
                case -270:
                    // At 90 degrees rows run along the width from the left and columns along the
                    // height from the bottom.
                    llx = parentMessage.LLX + (this.previousReason * ResourceEditor.lastNode) / (double)urlLength[3] * parentMessage.Width;
                    urx = llx + ResourceEditor.lastNode / (double)urlLength[3] * parentMessage.Width;
                    if (urx > parentMessage.URX) { urx = parentMessage.URX; }

                    lly = parentMessage.LLY + (this.childReason * ResourceEditor.lastNode) / (double)urlLength[2] * parentMessage.Height;
                    ury = lly + ResourceEditor.lastNode / (double)urlLength[2] * parentMessage.Height;
                    if (ury > parentMessage.URY) { ury = parentMessage.URY; }
                    break;

                case 180:
                case -180:
                    // At 180 degrees columns run from the right and rows from the bottom.
                    urx = parentMessage.URX - (this.childReason * ResourceEditor.lastNode) / (double)urlLength[2] * parentMessage.Width;
                    llx = urx - ResourceEditor.lastNode / (double)urlLength[2] * parentMessage.Width;
                    if (llx < parentMessage.LLX) { llx = parentMessage.LLX; }

                    lly = parentMessage.LLY + (this.previousReason * ResourceEditor.lastNode) / (double)urlLength[3] * parentMessage.Height;
                    ury = lly + ResourceEditor.lastNode / (double)urlLength[3] * parentMessage.Height;
                    if (ury > parentMessage.URY) { ury = parentMessage.URY; }
                    break;

                case 270:
                case -90:
                    // At 270 degrees columns run down from the top and rows in from the right.
                    ury = parentMessage.URY - (this.childReason * ResourceEditor.lastNode) / (double)urlLength[2] * parentMessage.Height;
                    lly = ury - ResourceEditor.lastNode / (double)urlLength[2] * parentMessage.Height;
                    if (lly < parentMessage.LLY) { lly = parentMessage.LLY; }

                    urx = parentMessage.URX - (this.previousReason * ResourceEditor.lastNode) / (double)urlLength[3] * parentMessage.Width;
                    llx = urx - ResourceEditor.lastNode / (double)urlLength[3] * parentMessage.Width;
                    if (llx < parentMessage.LLX) { llx = parentMessage.LLX; }
                    break;
            }

            nextLine = new PdfStandardRectangle(llx, lly, urx, ury);
        }

        #endregion


        #region Public methods

        public override string ToString()
        {
            // The format string comes from XmlFileManager at offset 276 and receives page value,
            // row and column.
            return string.Format(XmlFileManager.DetachAction(276), variableCollection, previousReason, childReason);
        }

        #endregion

    } //End of class ResourceEditor


} //End of namespace MivaFen.View.Xamarin.Android
