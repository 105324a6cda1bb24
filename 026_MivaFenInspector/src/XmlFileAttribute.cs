namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents the functionality for visualizing bookmark objects.
    /// </summary>
    public class XmlFileAttribute : ProjectInfo
    {
        /// <summary>
        /// Creates the new instance of the visual bookmark wrapper.
        /// </summary>
        /// <param name="bookmark">Visual bookmark.</param>
        public XmlFileAttribute(ConfigList bookmark) : base(bookmark)
        {
        }
  
        #region Public Properties

        /// <summary>
        /// Gets the bookmark.
        /// </summary>
        public ConfigList OrderPackage
        {
            get 
            {
                // Throws if the wrapped object was replaced through ToggleResource by an object
                // that is not a ConfigList.
                return (ConfigList)firstContainer;
            }
        }
  
        /// <summary>
        /// Gets or sets the value indicating whether the bookmark is visible.
        /// </summary>
        public bool Publish
        {
            get
            {
                return OrderPackage.InsertProject;
            }
            set
            {
                OrderPackage.InsertProject = value;
  
                // Tells every listener once the new visibility is stored.
                Allocate(DomainManager.Publish, null);
            }
        }
        
        #endregion
    }
}
