using System.Windows;
using System.Windows.Controls;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Canvas tied to a single page view, which is held for the lifetime of the canvas.
    /// </summary>
    internal class DirectoryOptions : Canvas
    {
        private PageContainer pageView;

        #region Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="MivaFen.View.Wpf.DirectoryOptions"/> class.
        /// </summary>
        /// <param name="pageView">The page view.</param>
        internal DirectoryOptions(PageContainer pageView)
        {
            this.pageView = pageView;
        }

        #endregion Methods
    }
}
