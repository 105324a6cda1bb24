namespace MivaFen.View.Wpf
{
    #region NetworkManager class
    /// <summary>
    /// Represents base cmd class.
    /// </summary>
    /// <exclude/>
    /// <excludelevel>default</excludelevel>
    internal class NetworkManager
    {
        #region properties
        /// <summary>
        /// Gets document viewer.
        /// </summary>
        protected PdfDocumentView previousName;
        #endregion

        #region initialization
        /// <summary>
        /// Create instance of the NetworkManager class.
        /// </summary>
        /// <param name="scroller">Document viewer.</param>
        public NetworkManager(PdfDocumentView scroller)
        {
            this.previousName = scroller;
        }
        #endregion

        #region internal implementation
        /// <summary>
        /// Gets document viewer.
        /// </summary>
        internal PdfDocumentView SaveSolution
        {
            get
            {
                return this.previousName;
            }
        }
        #endregion
    }
    #endregion
}
