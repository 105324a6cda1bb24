namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents the wrapper for query instances.
    /// </summary>
    public class StoreSerializer : PartitionHelper
    {
        /// <summary>
        /// Creates the new instance of the query wrapper.
        /// </summary>
        /// <param name="query">Query information.</param>
        public StoreSerializer(BookmarkToken query) : base(query)
        {
        }
  
        #region Public Properties

        /// <summary>
        /// Gets the query.
        /// </summary>
        public BookmarkToken SearchAction
        {
            get
            {
                // Gives null rather than throwing when the wrapped object is not a BookmarkToken.
                return addressSet as BookmarkToken;
            }
        }
        
        #endregion
    }
}
