namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents the functionality for visualizing .NET objects.
    /// </summary>
    public class ProjectInfo
    {
        /// <summary>
        /// Creates the new instance of the visual object wrapper.
        /// </summary>
        /// <param name="visualObject">Visual object.</param>
        public ProjectInfo(FunctionTable visualObject)
        {
            // Every wrapper gets its own listener set built around itself.
            firstContainer = visualObject;
            events = new ResourceHelper(this);
        }
  
        #region Public Properties

        /// <summary>
        /// Gets the object information.
        /// </summary>
        public FunctionTable ToggleResource
        {
            get 
            {
                return firstContainer;
            }
            internal set
            {
                // Compares by reference, so assigning the same object keeps its listeners; a
                // different object gets a fresh set and drops the old listeners.
                if ((object)firstContainer != (object)value)
                {
                    firstContainer = value;
  
                    events = new ResourceHelper(this);
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the value indicating whether the events are blocked.
        /// </summary>
        internal bool ReplaceConnection
        {
            // The flag is stored here; Allocate skips notifying listeners while it is set.
            get
            {
                return eventsBlocked;
            }
            set
            {
                eventsBlocked = value;
            }
        }

        /// <summary>
        /// Gets the events.
        /// </summary>
        public ResourceHelper DetachControl
        {
            get
            {
                return events;
            }
        }

        /// <summary>
        /// Gets the object type.
        /// </summary>
        public ToolbarResolver FormatPackage
        {
            get
            {
                return firstContainer.ListConfig;
            }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public DialogManager CleanEditor
        {
            get
            {
                return firstContainer.UpdateIcon;
            }
            set
            {
                firstContainer.UpdateIcon = value;
            }
        }
  
        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        public string UncheckEmulator
        {
            get
            {
                return firstContainer.JoinFile;
            }
            set
            {
                firstContainer.JoinFile = value;
            }
        }
  
        /// <summary>
        /// Gets or sets the current value.
        /// </summary>
        public object IncreaseDatabase
        {
            get
            {
                return firstContainer.SaveActivator;
            }
            set
            {
                // Of the pass-through properties only this setter notifies listeners; the others
                // change the object silently.
                firstContainer.SaveActivator = value;
  
                Allocate(DomainManager.Publish, null);
            }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public object DeployProject
        {
            get
            {
                return firstContainer.HideTreeNode;
            }
            set
            {
                firstContainer.HideTreeNode = value;
            }
        }
  
        /// <summary>
        /// Gets or sets the value description.
        /// </summary>
        public string InsertBookmark
        {
            get
            {
                return firstContainer.AllocatePane;
            }
            set
            {
                firstContainer.AllocatePane = value;
            }
        }
  
        /// <summary>
        /// Gets or sets the category description.
        /// </summary>
        public string BuildFile
        {
            get
            {
                return firstContainer.DeployRegistry;
            }
            set
            {
                firstContainer.DeployRegistry = value;
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether the property is visible.
        /// </summary>
        public bool GenerateForm
        {
            get
            {
                return firstContainer.CleanPage;
            }
            set
            {
                firstContainer.CleanPage = value;
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether the property is editable.
        /// </summary>
        public bool QuoteReference
        {
            get
            {
                return firstContainer.ExitReference;
            }
            set
            {
                firstContainer.ExitReference = value;
            }
        }
  
        /// <summary>
        /// Gets or sets the value indicating whether the property is editable in a source mode.
        /// </summary>
        public bool EnablePage
        {
            get
            {
                return firstContainer.DisablePane;
            }
            set
            {
                firstContainer.DisablePane = value;
            }
        }

        /// <summary>
        /// Gets or sets the editor.
        /// </summary>
        public ConfigDesigner PrintNetwork
        {
            get
            {
                return firstContainer.CopyAddin;
            }
            set
            {
                firstContainer.CopyAddin = value;
            }
        }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        public ConfigDesigner CopyConfig
        {
            get
            {
                return firstContainer.OpenDeployment;
            }
            set
            {
                firstContainer.OpenDeployment = value;
            }
        }

        /// <summary>
        /// Gets or sets the type converter.
        /// </summary>
        public ConfigDesigner RemoveEmulator
        {
            get
            {
                return firstContainer.DisposeDirectory;
            }
            set
            {
                firstContainer.DisposeDirectory = value;
            }
        }
  
        /// <summary>
        /// Gets or sets the value converter.
        /// </summary>
        public ConfigDesigner ClearDomain
        {
            get
            {
                return firstContainer.CheckDisk;
            }
            set
            {
                firstContainer.CheckDisk = value;
            }
        }
        
        #endregion
  
        #region Internal Methods

        /// <summary>
        /// Notifies the events about the specified context.
        /// </summary>
        /// <param name="context">Context.</param>
        /// <param name="options">Options.</param>
        internal void Allocate(DomainManager context, object options)
        {
            if (eventsBlocked)
            {
                return;
            }

            // Walks the listeners by index, calling each once in order.
            for (int i = 0; i < events.Count; i += 1)
            {
                events[i].DeleteProject(context, options);
            }
        }
  
        /// <summary>
        /// Creates the wrapper for the specified visual object.
        /// </summary>
        /// <param name="visualObject">Visual object.</param>
        /// <returns>The visual object wrapper.</returns>
        internal static ProjectInfo NavigateDevice(FunctionTable visualObject)
        {
            switch (visualObject.ListConfig)
            {
                case ToolbarResolver.firstContainer:
                    // If the object's type does not match its kind, the as cast hands the subclass
                    // a null object.
                    return new ViewOptions(visualObject as DirectoryDictionary);

                case ToolbarResolver.userDataDisposed:
                    return new XmlFileAttribute(visualObject as ConfigList);

                case ToolbarResolver.currentNode:
                    return new ProjectSet(visualObject as MenuToken);

                case ToolbarResolver.addressSet:
                    return new TemplateResolver(visualObject as SymbolSettings);

                case ToolbarResolver.queryHeader:
                    return new BuilderQueue(visualObject as DriveScope);

                case ToolbarResolver.activeAddress:
                    return new PathSerializer(visualObject as SolutionSite);

                case ToolbarResolver.addressMap:
                    return new TeltanexLayout(visualObject as Pane);
            }
  
            return new ProjectInfo(visualObject);
        }
        
        #endregion

        #region Private Fields

        protected FunctionTable firstContainer;
        private bool eventsBlocked;
        private ResourceHelper events;
        
        #endregion
    }
}
