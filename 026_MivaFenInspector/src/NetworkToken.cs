namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents the wrapper for form instances.
    /// </summary>
    public class NetworkToken : Builder
    {
        /// <summary>
        /// Creates the new instance of the form wrapper.
        /// </summary>
        /// <param name="form">Form information.</param>
        public NetworkToken(FileSet form) : base(form)
        {
        }
  
        #region Public Properties

        /// <summary>
        /// Gets the form.
        /// </summary>
        public FileSet ChangeNetwork
        {
            get
            {
                // Gives null rather than throwing when the wrapped control is not a FileSet.
                return addressSet as FileSet;
            }
        }
        
        #endregion
    }
}
