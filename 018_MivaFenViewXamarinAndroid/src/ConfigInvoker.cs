/*
 * Describes one tile of a laid-out page by page index, row and column, and works out which part of
 * the page rectangle it covers. The three indices are packed into one integer key that LineSite
 * uses to find a tile's render task. Callers fill the pixel-edge fields, lineCollection and
 * keywordsCollection before IncreaseConfig or a render reads them.
 */
namespace MivaFen.View.Xamarin.Android {
    internal class ConfigInvoker {
        internal const int keywordsInstance = 512;
        internal const int valuesID = 16;
        private DriveHelper pageLayout;
        private int tileKey;
        private int pageIndex;
        private int row;
        private int column;
        internal bool nextPropStore;
        /// <summary>
        /// fontSet and variableInitialized are the left and top pixel edges, and managerID and
        /// keywordsList are the right and bottom ones; the pixel buffer's width and height are
        /// their differences.
        /// </summary>
        internal int fontSet;
        internal int variableInitialized;
        internal int managerID;
        internal int keywordsList;
        /// <summary>
        /// Read as x, y, width and height; IncreaseConfig divides by entries 2 and 3, so those must
        /// be non-zero.
        /// </summary>
        internal int[] lineCollection;
        internal MivaFen.Graphics.PdfStandardRectangle keywordsCollection;
        internal int versionEnabled;
        internal MivaFen.Graphics.PdfStandardRectangle childWindow;
        #region internal constructors
        internal ConfigInvoker(DriveHelper pageLayout, byte row, byte column) {
            this.pageLayout = pageLayout;
            pageIndex = pageLayout.fontSet.EditToolbox;
            this.row = row;
            this.column = column;
            // Row and column arrive as bytes, so each fills its own 8 bits below the page index;
            // page 2, row 3, column 5 gives 2*65536 + 3*256 + 5 = 131845.
            tileKey = (pageIndex << valuesID) + (row << 8) + column;
        }
        #endregion

        #region internal properties
        internal DriveHelper RebuildActivator {
            get {
                return pageLayout;
            }
            // A new layout does not recompute pageIndex or tileKey.
            set {
                pageLayout = value;
            }
        }
        internal int EnableBuilder {
            get {
                return tileKey;
            }
        }
        internal int QuoteMemory {
            get {
                return pageIndex;
            }
        }
        internal int ExtractImage {
            get {
                return row;
            }
        }
        internal int SaveTextFile {
            get {
                return column;
            }
        }
        #endregion

        #region internal methods
        /// <summary>
        /// Steps 512 units per column out of lineCollection[2] and per row out of
        /// lineCollection[3], scales that onto keywordsCollection according to rotation, and clamps
        /// the far edge so a partial last tile stops at the rectangle. A rotation not listed leaves
        /// childWindow as the whole rectangle.
        /// </summary>
        internal void IncreaseConfig(int rotation) {
            double llx = keywordsCollection.LLX;
            double lly = keywordsCollection.LLY;
            double urx = keywordsCollection.URX;
            double ury = keywordsCollection.URY;
            switch (rotation) {
                case 0:
                case 360:
                    // With lineCollection[2] = 1200, Width = 600 and column 2, llx = LLX + 512 and
                    // urx = llx + 256, which passes URX = LLX + 600 and is clamped to it.
                    llx = keywordsCollection.LLX + (double)this.column * 512 / this.lineCollection[2] * keywordsCollection.Width;
                    urx = llx + (double)512 / this.lineCollection[2] * keywordsCollection.Width;
                    if (urx > keywordsCollection.URX) {
                        urx = keywordsCollection.URX;
                    }
                    ury = keywordsCollection.URY - (double)this.row * 512 / this.lineCollection[3] * keywordsCollection.Height;
                    lly = ury - (double)512 / this.lineCollection[3] * keywordsCollection.Height;
                    if (lly < keywordsCollection.LLY) {
                        lly = keywordsCollection.LLY;
                    }
                    break;
                case 90:
                case -270:
                    // Rows run along x from the left, columns along y from the bottom.
                    llx = keywordsCollection.LLX + (double)this.row * 512 / this.lineCollection[3] * keywordsCollection.Width;
                    urx = llx + (double)512 / this.lineCollection[3] * keywordsCollection.Width;
                    if (urx > keywordsCollection.URX) {
                        urx = keywordsCollection.URX;
                    }
                    lly = keywordsCollection.LLY + (double)this.column * 512 / this.lineCollection[2] * keywordsCollection.Height;
                    ury = lly + (double)512 / this.lineCollection[2] * keywordsCollection.Height;
                    if (ury > keywordsCollection.URY) {
                        ury = keywordsCollection.URY;
                    }
                    break;
                case 180:
                case -180:
                    // Columns run leftward from the right edge, rows upward from the bottom.
                    urx = keywordsCollection.URX - (double)this.column * 512 / this.lineCollection[2] * keywordsCollection.Width;
                    llx = urx - (double)512 / this.lineCollection[2] * keywordsCollection.Width;
                    if (llx < keywordsCollection.LLX) {
                        llx = keywordsCollection.LLX;
                    }
                    lly = keywordsCollection.LLY + (double)this.row * 512 / this.lineCollection[3] * keywordsCollection.Height;
                    ury = lly + (double)512 / this.lineCollection[3] * keywordsCollection.Height;
                    if (ury > keywordsCollection.URY) {
                        ury = keywordsCollection.URY;
                    }
                    break;
                case 270:
                case -90:
                    // Columns run down from the top along y, rows leftward from the right along x.
                    ury = keywordsCollection.URY - (double)this.column * 512 / this.lineCollection[2] * keywordsCollection.Height;
                    lly = ury - (double)512 / this.lineCollection[2] * keywordsCollection.Height;
                    if (lly < keywordsCollection.LLY) {
                        lly = keywordsCollection.LLY;
                    }
                    urx = keywordsCollection.URX - (double)this.row * 512 / this.lineCollection[3] * keywordsCollection.Width;
                    llx = urx - (double)512 / this.lineCollection[3] * keywordsCollection.Width;
                    if (llx < keywordsCollection.LLX) {
                        llx = keywordsCollection.LLX;
                    }
                    break;
            }
            childWindow = new MivaFen.Graphics.PdfStandardRectangle(llx, lly, urx, ury);
        }
        public override string ToString() {
            return string.Format(WindowDictionary.ListDevice(276), pageIndex, row, column);
        }
        #endregion
    }
}
