namespace MivaFen.Inspector
{
    /// <summary>
    /// Option object whose settings live in the dictionary held by the base class. Each property
    /// reads and writes one key there, so two instances built over the same dictionary see each
    /// other's changes.
    /// </summary>
    public class ClientLayout : ToolbarHelper
    {
        /// <summary>
        /// Each property is assigned once here, so a new instance carries an explicit entry for
        /// every key instead of depending on getter fallbacks.
        /// </summary>
        public ClientLayout()
        {
            this.NavigateXmlFile = TemplateList.activeMessage;
            this.SaveLine        = DeploymentFactory.lineAvailable;
            this.RebuildAddin    = AddinDesigner.lineAvailable;
            this.ReplaceComponent = MemoryToken.activeMessage;
            this.AttachDrive      = false;
            this.ToggleDatabase   = false;
        }

        /// <summary>
        /// Wraps an existing dictionary without writing defaults, so entries already present are
        /// left as they are.
        /// </summary>
        internal ClientLayout(AddinHelper lineAvailable) : base(lineAvailable)
        {
        }

        public TemplateList NavigateXmlFile
        {
            get
            {
                // A missing key or any string other than "def", "lib" and "np" reads back as
                // MessageController.
                TemplateList type = TemplateList.activeMessage;
                string str = EditConfig.CleanPackage(MivaFen.Inspector.SelectionLoader.namePosition, string.Empty);
                if (str == "def")
                {
                    type = TemplateList.lineAvailable;
                }
                else if (str == "lib")
                {
                    type = TemplateList.managerInitialized;
                }
                else if (str == "np")
                {
                    type = TemplateList.activeMessage;
                }
                return type;
            }
            set
            {
                // Every value except SaveConnection and SendChange, MessageController included, is
                // stored as "np".
                string lib = "np";
                switch (value)
                {
                    case TemplateList.lineAvailable:
                        lib = "def";
                        break;

                    case TemplateList.managerInitialized:
                        lib = "lib";
                        break;
                }
                EditConfig[MivaFen.Inspector.SelectionLoader.namePosition] = MivaFen.Inspector.SelectionLoader.CheckClient(lib);
            }
        }

        public DeploymentFactory SaveLine
        {
            get
            {
                // The fallback equals the compared value, so a missing key reads as Model; any
                // other stored value reads as Read.
                return ((EditConfig.CleanPackage(MivaFen.Inspector.SelectionLoader.dataCache, MivaFen.Inspector.SelectionLoader.variableHandle.AddMethod) != MivaFen.Inspector.SelectionLoader.variableHandle.AddMethod) ? DeploymentFactory.lineAvailable : DeploymentFactory.managerInitialized);
            }
            set
            {
                // Model stores variableHandle and every other value stores "f".
                EditConfig[MivaFen.Inspector.SelectionLoader.dataCache] = MivaFen.Inspector.SelectionLoader.CheckClient((value == DeploymentFactory.managerInitialized) ? MivaFen.Inspector.SelectionLoader.variableHandle.AddMethod : "f");
            }
        }

        public AddinDesigner RebuildAddin
        {
            get
            {
                // Only "gif" gives Address; a missing key or any other string gives Project.
                AddinDesigner project = AddinDesigner.lineAvailable;
                string p = EditConfig.CleanPackage(MivaFen.Inspector.SelectionLoader.outputLength, string.Empty);
                if (p == "au")
                {
                    project = AddinDesigner.lineAvailable;
                }
                else if (p == "gif")
                {
                    project = AddinDesigner.managerInitialized;
                }
                return project;
            }
            set
            {
                // A value that is neither Project nor Address keeps the checkClient string.
                string dom = MivaFen.Inspector.SelectionLoader.checkClient.AddMethod;
                switch (value)
                {
                    case AddinDesigner.lineAvailable:
                        dom = "au";
                        break;

                    case AddinDesigner.managerInitialized:
                        dom = "gif";
                        break;
                }
                EditConfig[MivaFen.Inspector.SelectionLoader.outputLength] = MivaFen.Inspector.SelectionLoader.CheckClient(dom);
            }
        }

        public MemoryToken ReplaceComponent
        {
            get
            {
                // A missing key or an unrecognised string reads as Declarations; only "f" gives
                // ProcheckIt.
                MemoryToken declarations = MemoryToken.activeMessage;
                string p = EditConfig.CleanPackage(MivaFen.Inspector.SelectionLoader.nextHandler, string.Empty);
                if (p == MivaFen.Inspector.SelectionLoader.variableHandle.AddMethod)
                {
                    declarations = MemoryToken.activeMessage;
                }
                else if (p == "f")
                {
                    declarations = MemoryToken.managerInitialized;
                }
                return declarations;
            }
            set
            {
                // A value that is neither Declarations nor ProcheckIt keeps the publicQuery
                // string.
                string str = MivaFen.Inspector.SelectionLoader.publicQuery.AddMethod;
                switch (value)
                {
                    case MemoryToken.activeMessage:
                        str = MivaFen.Inspector.SelectionLoader.variableHandle.AddMethod;
                        break;

                    case MemoryToken.managerInitialized:
                        str = "f";
                        break;
                }
                EditConfig[MivaFen.Inspector.SelectionLoader.nextHandler] = MivaFen.Inspector.SelectionLoader.CheckClient(str);
            }
        }

        public bool AttachDrive
        {
            get
            {
                // A missing flag reads as false.
                return EditConfig.SaveMemory(MivaFen.Inspector.SelectionLoader.messageList, false);
            }
            set
            {
                EditConfig[MivaFen.Inspector.SelectionLoader.messageList] = new StubResolver(value);
            }
        }

        public bool ToggleDatabase
        {
            get
            {
                return EditConfig.SaveMemory(MivaFen.Inspector.SelectionLoader.cancelList, false);
            }
            set
            {
                EditConfig[MivaFen.Inspector.SelectionLoader.cancelList] = new StubResolver(value);
            }
        }
    }
}
