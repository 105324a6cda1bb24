namespace MivaFen.Uwp
{
    /// <summary>
    /// Decorator over another LineAttribute. Each explicit interface member below calls the
    /// matching virtual internal member, and that member by default forwards to the wrapped
    /// instance. A subclass overrides only the members it wants to change. Because interface calls
    /// go through the virtuals, those overrides apply whether a caller holds a NodeTable or a
    /// LineAttribute. AddAssembly is the one member with no default, so every concrete subclass
    /// must supply it.
    /// </summary>
    internal abstract class NodeTable : LineAttribute
    {
        #region Fields
        /// <summary>
        /// The wrapped instance that receives every default forwarding call. Each forwarding member
        /// dereferences it, so it must be set before any of them runs. Methods whose int parameter
        /// is also named parentLine reach this field through this.parentLine.
        /// </summary>
        internal LineAttribute parentLine;
        /// <summary>
        /// Holds the value GenerateTemplate returned right after the most recent IncreaseDisk or
        /// RemoveDatabase. It stays at its default of 0 until one of those runs.
        /// </summary>
        internal int childLock;
        #endregion

        #region Methods
        /// <summary>
        /// Stores only the wrapped instance, so childLock starts at 0. Derived classes pass in the
        /// object they decorate.
        /// </summary>
        protected internal NodeTable(LineAttribute parentLine)
        {
            this.parentLine = parentLine;
        }

        /// <summary>
        /// Left abstract instead of forwarding, so each subclass decides how to produce the
        /// DriveResolver. The explicit LineAttribute.AddAssembly further down routes here.
        /// </summary>
        abstract internal DriveResolver AddAssembly(int parentLine, int childLock);

        #region LineAttribute members

        /// <summary>
        /// Returns the virtual property of the same name instead of reading parentLine directly, so
        /// a subclass override is what interface callers see. Every member in this region follows
        /// the same routing.
        /// </summary>
        int LineAttribute.ReduceDatabase
        {
            get
            {
                return ReduceDatabase;
            }
        }

        int LineAttribute.ToggleAssembly
        {
            get
            {
                return ToggleAssembly;
            }
        }

        int LineAttribute.ReplaceBookmark
        {
            get
            {
                return ReplaceBookmark;
            }
        }

        int LineAttribute.GenerateTemplate
        {
            get
            {
                return GenerateTemplate;
            }
        }

        int LineAttribute.FormatIcon
        {
            get
            {
                return FormatIcon;
            }
        }

        int LineAttribute.ReduceReference
        {
            get
            {
                return ReduceReference;
            }
        }

        int LineAttribute.EditTextFile(int parentLine)
        {
            return EditTextFile(parentLine);
        }

        int LineAttribute.ConnectAction(int parentLine)
        {
            return ConnectAction(parentLine);
        }

        int LineAttribute.ShowToolbox(int parentLine)
        {
            return ShowToolbox(parentLine);
        }

        int LineAttribute.ViewPlugin(int parentLine)
        {
            return ViewPlugin(parentLine);
        }

        int LineAttribute.DeletePartition(int parentLine)
        {
            return DeletePartition(parentLine);
        }

        int LineAttribute.PublishProcess(int parentLine)
        {
            return PublishProcess(parentLine);
        }

        int LineAttribute.ShowRegistry(int parentLine, int childLock, int currentUrl)
        {
            return ShowRegistry(parentLine, childLock, currentUrl);
        }

        int LineAttribute.RebuildToolbox(int parentLine, int childLock, int currentUrl)
        {
            return RebuildToolbox(parentLine, childLock, currentUrl);
        }

        int LineAttribute.CleanContext(int parentLine, int childLock)
        {
            return CleanContext(parentLine, childLock);
        }

        int LineAttribute.DisconnectPath(int parentLine, int childLock)
        {
            return DisconnectPath(parentLine, childLock);
        }

        void LineAttribute.IncreaseDisk(int parentLine, int childLock)
        {
            IncreaseDisk(parentLine, childLock);
        }

        void LineAttribute.RemoveDatabase()
        {
            RemoveDatabase();
        }

        MenuTable LineAttribute.ProcessCommand(MenuTable parentLine)
        {
            return ProcessCommand(parentLine);
        }

        int LineAttribute.ProcessEmulator(int parentLine, int childLock)
        {
            return ProcessEmulator(parentLine, childLock);
        }

        int LineAttribute.SelectConfig(int parentLine, int childLock)
        {
            return SelectConfig(parentLine, childLock);
        }

        int LineAttribute.QuoteDockingPane(int parentLine)
        {
            return QuoteDockingPane(parentLine);
        }

        int LineAttribute.ExitActivity(int parentLine)
        {
            return ExitActivity(parentLine);
        }

        MenuTable LineAttribute.ListActivity(MenuTable parentLine)
        {
            return ListActivity(parentLine);
        }

        /// <summary>
        /// Parameterless overload, told apart from ListActivity(MenuTable) by signature alone. Both
        /// forward separately.
        /// </summary>
        int LineAttribute.ListActivity()
        {
            return ListActivity();
        }

        DriveResolver LineAttribute.AddAssembly(int parentLine, int childLock)
        {
            return AddAssembly(parentLine, childLock);
        }
        #endregion
        #endregion

        #region Properties
        /// <summary>
        /// Reads the wrapped instance on every access with no caching, so a change inside the
        /// wrapped object shows up at once. The five properties below behave the same way.
        /// </summary>
        virtual internal int ReduceDatabase
        {
            get
            {
                return parentLine.ReduceDatabase;
            }
        }

        virtual internal int ToggleAssembly
        {
            get
            {
                return parentLine.ToggleAssembly;
            }
        }

        virtual internal int ReplaceBookmark
        {
            get
            {
                return parentLine.ReplaceBookmark;
            }
        }

        virtual internal int GenerateTemplate
        {
            get
            {
                return parentLine.GenerateTemplate;
            }
        }

        virtual internal int FormatIcon
        {
            get
            {
                return parentLine.FormatIcon;
            }
        }

        virtual internal int ReduceReference
        {
            get
            {
                return parentLine.ReduceReference;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// The int parameter named parentLine shadows the field, which is why this.parentLine is
        /// needed to reach the wrapped object. Writing parentLine.EditTextFile here would not
        /// compile against an int.
        /// </summary>
        virtual internal int EditTextFile(int parentLine)
        {
            return this.parentLine.EditTextFile(parentLine);
        }

        virtual internal int ConnectAction(int parentLine)
        {
            return this.parentLine.ConnectAction(parentLine);
        }

        virtual internal int ShowToolbox(int parentLine)
        {
            return this.parentLine.ShowToolbox(parentLine);
        }

        virtual internal int ViewPlugin(int parentLine)
        {
            return this.parentLine.ViewPlugin(parentLine);
        }

        virtual internal int DeletePartition(int parentLine)
        {
            return this.parentLine.DeletePartition(parentLine);
        }

        virtual internal int PublishProcess(int parentLine)
        {
            return this.parentLine.PublishProcess(parentLine);
        }

        virtual internal int ShowRegistry(int parentLine, int childLock, int currentUrl)
        {
            return this.parentLine.ShowRegistry(parentLine, childLock, currentUrl);
        }

        virtual internal int RebuildToolbox(int parentLine, int childLock, int currentUrl)
        {
            return this.parentLine.RebuildToolbox(parentLine, childLock, currentUrl);
        }

        virtual internal int CleanContext(int parentLine, int childLock)
        {
            return this.parentLine.CleanContext(parentLine, childLock);
        }

        virtual internal int DisconnectPath(int parentLine, int childLock)
        {
            return this.parentLine.DisconnectPath(parentLine, childLock);
        }

        /// <summary>
        /// Forwards first, then records the value. Reading GenerateTemplate after the call captures
        /// the state the wrapped instance is left in once it has handled IncreaseDisk; swapping the
        /// two steps would store the earlier value. GenerateTemplate is virtual, so a subclass
        /// override decides what gets recorded.
        /// </summary>
        virtual internal void IncreaseDisk(int parentLine, int childLock)
        {
            this.parentLine.IncreaseDisk(parentLine, childLock);

            this.childLock = GenerateTemplate;
        }

        /// <summary>
        /// Same order as IncreaseDisk: the wrapped instance acts first, then childLock takes the
        /// resulting GenerateTemplate value.
        /// </summary>
        virtual internal void RemoveDatabase()
        {
            parentLine.RemoveDatabase();

            childLock = GenerateTemplate;
        }

        /// <summary>
        /// Hands back whatever MenuTable the wrapped instance returns, passing the argument through
        /// unchanged.
        /// </summary>
        virtual internal MenuTable ProcessCommand(MenuTable parentLine)
        {
            return this.parentLine.ProcessCommand(parentLine);
        }

        virtual internal int ProcessEmulator(int parentLine, int childLock)
        {
            return this.parentLine.ProcessEmulator(parentLine, childLock);
        }

        virtual internal int SelectConfig(int parentLine, int childLock)
        {
            return this.parentLine.SelectConfig(parentLine, childLock);
        }

        virtual internal int QuoteDockingPane(int parentLine)
        {
            return this.parentLine.QuoteDockingPane(parentLine);
        }

        virtual internal int ExitActivity(int parentLine)
        {
            return this.parentLine.ExitActivity(parentLine);
        }

        virtual internal MenuTable ListActivity(MenuTable parentLine)
        {
            return this.parentLine.ListActivity(parentLine);
        }

        virtual internal int ListActivity()
        {
            return parentLine.ListActivity();
        }
        #endregion
    }

    /// <summary>
    /// Abstract base that holds no instance state. It declares read-only properties and three
    /// operations for subclasses to implement, plus three shared static constants. The protected
    /// constructor means only derived classes can create instances.
    /// </summary>
    abstract internal class AddinLayout
    {
        #region Constructors
        /// <summary>
        /// Runs once, before the type is first used. The three readonly statics can be assigned
        /// only here, so they stay 2, 1 and 0 for the life of the application domain.
        /// </summary>
        static AddinLayout()
        { 
            parentLine = 2;

            childLock = 1;

            currentUrl = 0;
        }

        protected AddinLayout()
        {
        }
        #endregion

        #region Members
        /// <summary>
        /// Static, so it is shared by every subclass rather than stored per instance. In an
        /// override whose parameter is also named parentLine, the parameter hides this field, and
        /// AddinLayout.parentLine is needed to read it.
        /// </summary>
        readonly static internal int parentLine;

        readonly static internal int childLock;

        readonly static internal int currentUrl;
        #endregion

        #region Properties
        abstract internal int IncreaseStub
        {
            get;
        }

        abstract internal int AddContext
        {
            get;
        }

        abstract internal int OpenDrive
        {
            get;
        }

        abstract internal bool BuildTemplate
        {
            get;
        }

        abstract internal int TestProcess
        {
            get;
        }

        abstract internal int BatchBuildBitmap
        {
            get;
        }

        abstract internal int SortConfig
        {
            get;
        }

        abstract internal int SplitCondition
        {
            get;
        }

        abstract internal int RebuildSymbol
        {
            get;
        }

        abstract internal int FreeReference
        {
            get;
        }

        abstract internal int CleanXmlFile
        {
            get;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Takes three ints and returns a bool. Its parameter names match the three static fields,
        /// so inside an implementation they hide those fields.
        /// </summary>
        abstract internal bool GenerateAddin(int parentLine, int childLock, int currentUrl);
        /// <summary>
        /// Has the same eleven-parameter signature as CheckNode: three object parameters and eight
        /// int parameters in a fixed order. Implementations must keep that order, because callers
        /// pass arguments by position.
        /// </summary>
        abstract internal void RegisterAssistant(object parentLine, int childLock, int currentUrl, int filterSet, object nextName, int nextReason, int optionsCache, int managerCollection, object lineID, int captionLength, int reasonPosition);
        abstract internal void CheckNode(object parentLine, int childLock, int currentUrl, int filterSet, object nextName, int nextReason, int optionsCache, int managerCollection, object lineID, int captionLength, int reasonPosition);
        #endregion
    }
}
