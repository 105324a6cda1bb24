namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents the wrapper for object instances.
    /// </summary>
    public class TeltanexLayout : ProjectInfo
    {
        /// <summary>
        /// Creates the new instance of the object wrapper.
        /// </summary>
        /// <param name="pane">Object information.</param>
        public TeltanexLayout(Pane pane) : base(pane)
        {
        }
  
        #region Public Properties

        /// <summary>
        /// Gets the object.
        /// </summary>
        public Pane NavigateIcon
        {
            get 
            {
                return (Pane)firstContainer;
            }
        }
  
        /// <summary>
        /// Gets or sets the action.
        /// </summary>
        public ServerSet CheckTeltanex
        {
            get
            {
                return NavigateIcon.DisconnectToolbar;
            }
            set
            {
                NavigateIcon.DisconnectToolbar = value;

                // Only the action setter notifies; setting the parser is silent.
                Allocate(DomainManager.Publish, null);
            }
        }

        /// <summary>
        /// Gets or sets the parser.
        /// </summary>
        public ConditionLoader EditStub
        {
            get
            {
                return NavigateIcon.ReplaceActivity;
            }
            set
            {
                NavigateIcon.ReplaceActivity = value;
            }
        }
        
        #endregion
    }
}
