/*
 * Places one page in view coordinates as a left, top, width and height rectangle. CloneVector maps
 * a view point onto the page's own size. SelectBookmark stores in firstAddress the share of that
 * rectangle lying inside a given viewport.
 */
using MivaFen.View.Xamarin.Mac;
using MivaFen.Rendering;
using MivaFen.Graphics;


namespace MivaFen.View.Xamarin.Mac
{
    internal class DeploymentSettings
    {

        internal int variableID;
        internal int categoryHeader;
        internal int urlID;
        internal int parentKeywords;
        internal int activeUrl;
        internal int childColor;
        internal double firstAddress;
        internal int previousUri;
        internal PdfVisualPage nextLog;
        internal object currentVersion;

        internal DeploymentSettings(PdfVisualPage visualPage, int left, int top, int width, int height)
        {
            this.nextLog = visualPage;
            this.variableID = left;
            this.categoryHeader = top;
            this.urlID = width;
            this.parentKeywords = height;
            this.activeUrl = 0;
            this.childColor = 0;
        }
        /// <summary>
        /// Example: left 100, width 200 and page width 612, with x = 200, gives (200 - 100) / 200 *
        /// 612 = 306. The arithmetic is in double because x and y are double.
        /// </summary>
        internal PdfPoint CloneVector(double x, double y)
        {
            PdfPoint pdfPointTmp = new PdfPoint();
			
			pdfPointTmp.X=(x - this.variableID) / this.urlID * this.nextLog.Page.Width;
			pdfPointTmp.Y=(y - this.categoryHeader) / this.parentKeywords * this.nextLog.Page.Height;
			
			return pdfPointTmp;
            
       }
        /// <summary>
        /// Clips the rectangle to the viewport on each axis. Example: page left 0 and width 100
        /// against viewport left 50 and width 100 gives visible width 0 + 100 - 50 = 50, so at full
        /// height the share is 0.5. There is no lower clamp, so a page lying outside the viewport
        /// yields zero or less.
        /// </summary>
        internal void SelectBookmark(double left, double top, double width, double height)
        
			{ double visibleWidth = 0; double visibleHeight = 0; if (this.variableID < left){visibleWidth = this.variableID + this.urlID - left ;if(visibleWidth > width)visibleWidth = width; }else { visibleWidth = this.urlID; if(this.variableID - left + visibleWidth > width)visibleWidth = width - (this.variableID - left); }if(this.categoryHeader < top){visibleHeight = this.categoryHeader + this.parentKeywords - top; if (visibleHeight>height)visibleHeight = height;}else{visibleHeight = this.parentKeywords; if(this.categoryHeader - top +visibleHeight >height)visibleHeight = height - (this.categoryHeader - top);}firstAddress = visibleWidth * visibleHeight / (this.urlID * this.parentKeywords); }
    }
	
}
