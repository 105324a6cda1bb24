namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents the wrapper for disk instances.
    /// </summary>
    public class PathSerializer : ProjectInfo
    {
        /// <summary>
        /// Creates the new instance of the disk wrapper.
        /// </summary>
        /// <param name="client">Client information.</param>
        public PathSerializer(SolutionSite client) : base(client)
        {
        }
  
        #region Public Properties

        /// <summary>
        /// Gets the client.
        /// </summary>
        public SolutionSite GenerateResource
        {
            get
            {
                return (SolutionSite)firstContainer;
            }
        }
  
        /// <summary>
        /// Gets or sets the remark of the first event.
        /// </summary>
        public string SearchAction
        {
            get
            {
                // Throws when there is no listener, or when the first one is not a FormStream.
                return (DetachControl[0] as FormStream).ListConfig;
            }
            set
            {
                (DetachControl[0] as FormStream).ListConfig = value;
            }
        }
        
        #endregion
    }
}
