/*
 * Places a page's visual in view coordinates as left, top, width and height, converts view points
 * into page coordinates, and measures how much of the placed page lies inside a viewport.
 * ContextTable sorts these objects by nextPropStore, and ConfigInvoker reads the page index from
 * fontSet.
 */
namespace MivaFen.View.Xamarin.Android {
    internal class DriveHelper {
        internal int keywordsInstance;
        internal int valuesID;
        internal int userDataHandle;
        internal int logInitialized;
        internal int namesPosition;
        internal int nodeAvailable;
        internal double addressInstance;
        internal int nextPropStore;
        internal PdfVisualPage fontSet;
        internal object variableInitialized;
        #region internal constructors
        internal DriveHelper(PdfVisualPage visualPage, int left, int top, int width, int height) {
            fontSet = visualPage;
            this.keywordsInstance = left;
            this.valuesID = top;
            this.userDataHandle = width;
            this.logInitialized = height;
            this.namesPosition = 0;
            nodeAvailable = 0;
        }
        #endregion

        #region internal methods
        /// <summary>
        /// Scales the offset from the layout's top-left corner by page size over layout size; with
        /// left 100, width 400 and page width 600, x = 300 maps to 200/400*600 = 300. Y is measured
        /// from the top edge, with no flip.
        /// </summary>
        internal MivaFen.Graphics.PdfPoint OpenMenuItem(double x, double y) {
            return new MivaFen.Graphics.PdfPoint() {
                X = (x - this.keywordsInstance) / userDataHandle * fontSet.Page.Width,
                Y = (y - this.valuesID) / logInitialized * fontSet.Page.Height
            };
        }
        /// <summary>
        /// Stores in addressInstance the visible fraction of the layout's area, taking each axis's
        /// overlap with the viewport; width and height must be non-zero. With left 100, width 400,
        /// viewLeft 0 and viewWidth 300, the width is trimmed to 200, so a fully visible height
        /// gives 0.5.
        /// </summary>
        internal void ChangeFunction(double viewLeft, double viewTop, double viewWidth, double viewHeight) {
            double visibleWidth = 0;
            double visibleHeight = 0;

            if (this.keywordsInstance < viewLeft) {
                visibleWidth = this.keywordsInstance + this.userDataHandle - viewLeft;
                if (visibleWidth > viewWidth) {
                    visibleWidth = viewWidth;
                }
            } else {
                visibleWidth = this.userDataHandle;
                if (this.keywordsInstance - viewLeft + visibleWidth > viewWidth) {
                    visibleWidth = viewWidth - (this.keywordsInstance - viewLeft);
                }
            }
            if (this.valuesID < viewTop) {
                visibleHeight = this.valuesID + this.logInitialized - viewTop;
                if (visibleHeight > viewHeight) {
                    visibleHeight = viewHeight;
                }
            } else {
                visibleHeight = this.logInitialized;
                if (this.valuesID - viewTop + visibleHeight > viewHeight) {
                    visibleHeight = viewHeight - (this.valuesID - viewTop);
                }
            }
            addressInstance = visibleWidth * visibleHeight / (this.userDataHandle * this.logInitialized);
        }
        #endregion
    }
}
