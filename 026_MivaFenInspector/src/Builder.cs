namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents the wrapper for visual control instances.
    /// </summary>
    public class Builder : PartitionHelper
    {
        /// <summary>
        /// Creates the new instance of the visual control wrapper.
        /// </summary>
        /// <param name="control">Visual control instance.</param>
        public Builder(DockingPaneSite control) : base(control)
        {
        }
  
        #region Protected Properties

        /// <summary>
        /// Gets the button.
        /// </summary>
        protected DockingPaneSite DisconnectXmlFile
        {
            get
            {
                // Null when the wrapped object is not a DockingPaneSite, so the properties below
                // throw.
                return addressSet as DockingPaneSite;
            }
        }
        
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the button location.
        /// </summary>
        public ConfigQueue InsertProject
        {
            get
            {
                return DisconnectXmlFile.OpenControl;
            }
            set
            {
                DisconnectXmlFile.OpenControl = value;

                DeleteProject(DomainManager.Publish, null);
            }
        }
  
        /// <summary>
        /// Gets or sets the button key.
        /// </summary>
        public string FindBuilder
        {
            get
            {
                return DisconnectXmlFile.OrderAction;
            }
            set
            {
                // The key is changed without a notification.
                DisconnectXmlFile.OrderAction = value;
            }
        }

        /// <summary>
        /// Gets or sets the button visibility.
        /// </summary>
        public virtual bool SearchConnection
        {
            get
            {
                return DisconnectXmlFile.ExitStub;
            }
            set
            {
                // Notifies only on a real change, so setting the same visibility raises nothing.
                if (DisconnectXmlFile.ExitStub != value)
                {
                    DisconnectXmlFile.ExitStub = value;

                    DeleteProject(DomainManager.Publish, null);
                }
            }
        }

        /// <summary>
        /// Gets or sets the server visibility.
        /// </summary>
        public StoreOptions PublishServer
        {
            get
            {
                return DisconnectXmlFile.ViewDeployment;
            }
            set
            {
                DisconnectXmlFile.ViewDeployment = value;

                DeleteProject(DomainManager.Publish, null);
            }
        }
        
        /// <summary>
        /// Gets or sets the directory visibility.
        /// </summary>
        public StoreOptions GenerateResource
        {
            get
            {
                return DisconnectXmlFile.EnableDisk;
            }
            set
            {
                DisconnectXmlFile.EnableDisk = value;

                DeleteProject(DomainManager.Publish, null);
            }
        }
        
        #endregion
    }
}
