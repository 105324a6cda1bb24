using System.Collections.Generic;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Implements the directory manager provider.
    /// </summary>
    public class DirectoryManager : ReferenceFactory
    {
        /// <summary>
        /// Creates the new instance of the directory manager provider.
        /// </summary>
        public DirectoryManager() : this(1)
        {
        }

        /// <summary>
        /// Creates the new instance of the directory manager provider.
        /// </summary>
        /// <param name="containerCount">Amount of pages per view.</param>
        public DirectoryManager(int containerCount)
        {
            // A count below 1 is raised to 1 so the divisions in SplitBookmark never divide by
            // zero.
            if (containerCount < 1)
            {
                containerCount = 1;
            }
  
            this.containerCount = containerCount;
        }

        /// <summary>
        /// Calculates the zoom that fits the specified page.
        /// </summary>
        /// <param name="pages">Bookmark stack.</param>
        /// <param name="index">Page index.</param>
        /// <param name="availableSize">Available size.</param>
        /// <param name="zoom">Zoom factor.</param>
        /// <returns>The zoom percentage.</returns>
        internal override int ReduceAspect(List<BookmarkStack> pages, int index, int availableSize, double zoom)
        {
            int size = pages[index].DetachDisk.ToggleView;
            XmlFileInvoker widthInfo = pages[index].RemoveToolbar.ToggleResource;

            // Uses only the given page's width, with no neighbours included.
            int[] pageInfo = DiskAttribute.FormatPackage(widthInfo.ProcessMemory, widthInfo.JoinFile, widthInfo.DisposeAspect * zoom, widthInfo.DisposeAspect * zoom);

            int containersWidth = pageInfo[1] - pageInfo[0];

            // Keeps a margin of one ToggleView on each side plus 2; e.g. (800 - 2*40 - 2) / 718
            // gives 100.
            return (int)(100.0 * (availableSize - 2 * size - 2) / containersWidth);
        }

        /// <summary>
        /// Arranges the pages.
        /// </summary>
        /// <param name="pages">Bookmark stack.</param>
        /// <param name="index">Page index.</param>
        /// <param name="horizontalGap">Horizontal gap.</param>
        /// <param name="verticalGap">Vertical gap.</param>
        /// <returns>The full size.</returns>
        internal override DatabaseDictionary SplitBookmark(List<BookmarkStack> pages, int index, int horizontalGap, int verticalGap)
        {
            // Here a container is a row and a view is a column: consecutive pages fill a column
            // top to bottom.
            int containersInView = System.Math.Min(containerCount, pages.Count);
            // Rounds up, so 7 pages in columns of 3 give 3 columns, the last holding one page.
            int viewsCount = (pages.Count + containersInView - 1) / containersInView;

            viewWidths = new int[viewsCount];
            containerHeights = new int[containersInView];

            // Unlike ActionProvider, every page is laid out, not just one view's range.
            for (int i = 0; i < pages.Count; i += 1)
            {
                int container = i % containersInView;
                int view = i / containersInView;

                // view max width.
                if (viewWidths[view] < pages[i].DeleteProject)
                {
                    viewWidths[view] = pages[i].DeleteProject;
                }

                // container max height.
                if (containerHeights[container] < pages[i].DeployPartition)
                {
                    containerHeights[container] = pages[i].DeployPartition;
                }
            }

            int currentView = 0;
            int viewOffset = 0;
            int locationY = 0;
            
            for (int i = 0; i < pages.Count; i += 1)
            {
                int container = i % containersInView;
                int view = i / containersInView;

                if (currentView != view)
                {
                    // Moves right by the width of the column just finished.
                    viewOffset += viewWidths[currentView];

                    currentView = view;
                    locationY = 0;
                }

                // Places the page after the left gap, earlier columns and their gaps, centred in
                // its column width.
                pages[i].DisposeOutline = horizontalGap 
                    + (viewOffset 
                    + (view * horizontalGap) + 0
                    + (viewWidths[view] - pages[i].DeleteProject) / 2);

                // Places the page below the top gap, earlier rows and their gaps, centred in its
                // row height.
                pages[i].BatchBuildDeployment = verticalGap
                    + (locationY
                    + (container * verticalGap) + 0
                    + (containerHeights[container] - pages[i].DeployPartition) / 2);

                locationY += containerHeights[container];
            }

            int fullWidth = 0;

            for (int view = 0; view < viewWidths.Length; view += 1)
            {
                fullWidth += viewWidths[view];
            }

            fullWidth += (viewsCount + 1) * horizontalGap;

            int fullHeight = 0;

            for (int container = 0; container < containerHeights.Length; container += 1)
            {
                fullHeight += containerHeights[container];
            }

            // Gaps sit before every row and after the last, so n rows need n + 1 gaps.
            fullHeight += (containersInView + 1) * verticalGap;

            return new DatabaseDictionary(fullWidth, fullHeight);
        }

        public override string ToString()
        {
            return (containerCount == 1 ? Strings.HideDirectory : Strings.AssemblyService);
        }
  
        #region Private Fields

        private int containerCount;

        private int[] viewWidths;
        private int[] containerHeights;

        #endregion
    }
}
