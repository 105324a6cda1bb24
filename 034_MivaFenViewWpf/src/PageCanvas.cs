using System.Windows;
using System.Windows.Controls;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Canvas tied to a single page view, which is held for the lifetime of the canvas.
    /// </summary>
    internal class PageCanvas : Canvas
    {
        private PageContainer pageView;

        #region Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="MivaFen.View.Wpf.PageCanvas"/> class.
        /// </summary>
        /// <param name="pageView">The page view.</param>
        internal PageCanvas(PageContainer pageView)
        {
            this.pageView = pageView;
        }

        #endregion Methods
    }
}
