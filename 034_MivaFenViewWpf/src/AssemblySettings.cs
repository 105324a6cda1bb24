using MivaFen;
#if Platform_WPF

namespace MivaFen.View.Wpf
{
    internal class AssemblySettings
    {
        #region Constructor

        protected DockingPaneHelper urlList;
        /// <summary>
        /// Initializes a new instance of the <see cref="AssemblySettings"/> class.
        /// </summary>
        /// <param name="view">The attached PDFViewer control</param>
        public AssemblySettings(DockingPaneHelper view)
        {
            this.urlList = view;
        }
        #endregion

        #region Internal Properties

        /// <summary>
        /// Gets the instance of the attached PDFViewer control.
        /// </summary>
        internal DockingPaneHelper NavigateActivity
        {
            get { return urlList; }
        }

        #endregion Internal Properties
    }
} 
#endif
