/*
 * Describes the rectangle a page takes up in the view's layout and converts view points into page
 * units. AddForm works out what fraction of that rectangle falls inside a given visible area and
 * stores it in childTimer. DomainInfo orders these nodes by their firstLock value.
 */
using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Mac
{
    /// <summary>
    /// Sorts in ascending order of firstLock. Equal values compare as 0, so their relative order
    /// after a sort is not fixed.
    /// </summary>
    class DomainInfo : IComparer<TreeNode>
    {
        public int Compare(TreeNode x, TreeNode y)
        {
            if (x.firstLock < y.firstLock)  //smaller to bigger
            {
                return -1;
            }
            else
            {
                if (x.firstLock > y.firstLock)
                {
                    return 1;
                }

                return 0;
            }
        }
    }
    class TreeNode
    {
        internal int activeContainer;
        internal int versionToken;

        internal int activeWrapper;
        internal int keywordsLength;

        internal int colorHandle;
        internal int currentContainer;

        internal double childTimer;
        internal int firstLock;

        internal PdfVisualPage namesAvailable;
        internal object nodeLength;

        internal TreeNode(PdfVisualPage visualPage, int left, int top, int width, int height)
        {
            namesAvailable = visualPage;

            this.activeContainer = left;
            this.versionToken = top;
            this.activeWrapper = width;
            this.keywordsLength = height;

            this.colorHandle = 0;
            currentContainer = 0;
        }

        /// <summary>
        /// Turns a view point into page units: its offset inside the node's rectangle, as a
        /// fraction of the rectangle's size, times the page size. Example: x 150, left 100, width
        /// 200 and page width 612 give 50/200*612 = 153.
        /// </summary>
        internal Graphics.PdfPoint CloseDockingPane(double x, double y)
        {
            Graphics.PdfPoint pt = new Graphics.PdfPoint();

            pt.X = (x - this.activeContainer) / this.activeWrapper *namesAvailable.Page.Width;
            pt.Y = (y - this.versionToken) / this.keywordsLength *namesAvailable.Page.Height;

            return pt;
        }

        /// <summary>
        /// Sets childTimer to the visible share of the node: visible width times visible height
        /// over the full area. Example: node left 0 and width 200, area left 100 and width 400,
        /// full height visible, give xx = 0+200-100 = 100, so childTimer = 0.5.
        /// </summary>
        internal void AddForm(double left, double top, double width, double height)
        {
            double xx = 0;
            double yy = 0;

			if (this.activeContainer < left)
            {
				xx = this.activeContainer + this.activeWrapper - left;	// how width remaining

				if (xx > width)
                {
					xx = width;	// width > canvas
				}
			}
			else
			{
				xx = this.activeWrapper;	// width plain

				if ((this.activeContainer - left + xx) > width)
                {
					xx = width - (this.activeContainer - left);
				}	// width partial
			}

			if (this.versionToken < top)
			{
				yy = this.versionToken + this.keywordsLength - top;	// how height remaining

				if (yy > height)
                {
					yy = height;	// height > canvas
				}
			}
			else
			{
				yy = this.keywordsLength;	// height plain

				if ((this.versionToken - top + yy) > height)
				{
					yy = height - (this.versionToken - top);	// height partial
				}
			}

			childTimer = (xx * yy) / (this.activeWrapper * this.keywordsLength);
        }
    }
}
