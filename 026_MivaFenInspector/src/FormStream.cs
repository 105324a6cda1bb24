namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents the wrapper for category instances.
    /// </summary>
    public class FormStream : PartitionHelper
    {
        /// <summary>
        /// Creates the new instance of the category wrapper.
        /// </summary>
        /// <param name="category">Category information.</param>
        public FormStream(ActivatorTree category) : base(category)
        {
        }
  
        #region Public Properties

        /// <summary>
        /// Gets the category.
        /// </summary>
        public ActivatorTree CheckTeltanex
        {
            get
            {
                // Null when the wrapped object is not an ActivatorTree, so the properties below
                // throw.
                return addressSet as ActivatorTree;
            }
        }

        /// <summary>
        /// Gets or sets the provider.
        /// </summary>
        public IconDesigner EditStub
        {
            get
            {
                return CheckTeltanex.UncheckSelection;
            }
            set
            {
                // The provider is changed without a notification, unlike the other setters.
                CheckTeltanex.UncheckSelection = value;
            }
        }

        /// <summary>
        /// Gets or sets the remark.
        /// </summary>
        public string ListConfig
        {
            get
            {
                return CheckTeltanex.DisconnectMenuItem;
            }
            set
            {
                CheckTeltanex.DisconnectMenuItem = value;

                DeleteProject(DomainManager.Publish, null);
            }
        }
  
        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        public ActionType UpdateIcon
        {
            get
            {
                return CheckTeltanex.DeployReference;
            }
            set
            {
                CheckTeltanex.DeployReference = value;

                DeleteProject(DomainManager.Publish, null);
            }
        }
  
        /// <summary>
        /// Gets or sets the script version.
        /// </summary>
        public LineFactory JoinFile
        {
            get
            {
                return CheckTeltanex.HideStub;
            }
            set
            {
                CheckTeltanex.HideStub = value;

                DeleteProject(DomainManager.Publish, null);
            }
        }

        /// <summary>
        /// Gets or sets the script property.
        /// </summary>
        public AssistantAttribute SaveActivator
        {
            get
            {
                return CheckTeltanex.UnregisterPath;
            }
            set
            {
                CheckTeltanex.UnregisterPath = value;

                DeleteProject(DomainManager.Publish, null);
            }
        }

        /// <summary>
        /// Gets or sets the script code.
        /// </summary>
        public OptionsContext HideTreeNode
        {
            get
            {
                return CheckTeltanex.ChangeAssembly;
            }
            set
            {
                CheckTeltanex.ChangeAssembly = value;

                DeleteProject(DomainManager.Publish, null);
            }
        }
        
        #endregion
    }
}
