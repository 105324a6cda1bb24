namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents the functionality for visualizing client .NET objects.
    /// </summary>
    public class ViewOptions : ProjectInfo
    {
        /// <summary>
        /// Creates the new instance of the visual client wrapper.
        /// </summary>
        /// <param name="client">Visual client object.</param>
        public ViewOptions(DirectoryDictionary client) : base(client)
        {
        }
  
        #region Public Properties

        /// <summary>
        /// Gets the client object.
        /// </summary>
        public DirectoryDictionary ListConfig
        {
            get 
            {
                // Throws if the wrapped object was replaced by one that is not a
                // DirectoryDictionary.
                return (DirectoryDictionary)firstContainer;
            }
        }
  
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string UpdateIcon
        {
            get
            {
                return ListConfig.CopyDomain;
            }
            set
            {
                ListConfig.CopyDomain = value;
  
                Allocate(DomainManager.Publish, null);
            }
        }
        
        #endregion
    }
}
