/*
 * Keeps a scope's settings in plain fields behind properties, with a few setters that keep fields
 * in step or check their input; TreeNodeStack is a ToolbarSettings subtype that only fixes
 * constructor arguments and leaves IncreaseDatabase empty. DisconnectXmlFile and InsertProject
 * each write two fields, and FindBuilder and PublishServer also write the second field of each
 * pair alone, so the order of assignments matters. The ChangeNetwork setter also sets the flag
 * that SortActivator reads, and SaveActivator throws on some values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Each constructor passes two constants to ToolbarSettings, plus the given flag or dictionary,
    /// and adds nothing else.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TreeNodeStack : ToolbarSettings
    {
        #region .CTOR
        [EditorBrowsable(EditorBrowsableState.Never)]
        public TreeNodeStack() : base(PaneScopeAspectDesigner.HideSolution(31116), PaneScopeAspectDesigner.HideSolution(31120))
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public TreeNodeStack(bool firstContainer) : base(PaneScopeAspectDesigner.HideSolution(31124), PaneScopeAspectDesigner.HideSolution(31128), firstContainer)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public TreeNodeStack(Dictionary<object, object> firstContainer) : base(PaneScopeAspectDesigner.HideSolution(31132), PaneScopeAspectDesigner.HideSolution(31136), firstContainer)
        {
        }
        #endregion

        /// <summary>
        /// Empty override, so calls on this type have no effect.
        /// </summary>
        internal override void IncreaseDatabase(StreamSettings firstContainer, RegistryScope activeAddress)
        {
        }
    }

    /// <summary>
    /// Fields that the constructor does not set, such as activeAddress, userDataID, colorSet,
    /// queryMap and versionToken, start as null.
    /// </summary>
    public class RegistryScope
    {
        #region Fields
        Dictionary<long, object> firstContainer;

        QueueType activeAddress;

        bool userDataDisposed;

        int currentNode;

        /// <summary>
        /// addressSet and queryHeader are the primary values; addressMap and timer are second
        /// copies that can drift apart through FindBuilder and PublishServer.
        /// </summary>
        double addressSet;
        double queryHeader;

        double addressMap;
        double timer;

        ConfigFactory managerInstance;
        bool previousContainer;
        bool generatorCache;

        MenuItemCollection userDataID;
        bool handler;
        bool lockAvailable;
        bool lastColor;
        bool managerLength;
        bool valuesPosition;

        SolutionInfo nameSet;
        SelectionStack outputLength;
        int colorMap;
        SolutionSet parentFont;
        PackageStack colorSet;

        LineFactory queryMap;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool lastTimer;

        object versionToken;
        #endregion

        #region .CTOR
        /// <summary>
        /// Chains with two constant doubles, then the two-argument constructor passes a null
        /// ConfigFactory.
        /// </summary>
        public RegistryScope() : this(PaneScopeAspectDesigner.ReduceAspect(31936), PaneScopeAspectDesigner.ReduceAspect(31944))
        {
        }

        public RegistryScope(double firstContainer, double activeAddress) : this(firstContainer, activeAddress, null)
        {
        }

        public RegistryScope(double firstContainer, double activeAddress, ConfigFactory userDataDisposed)
        {
            addressSet = firstContainer;
            queryHeader = activeAddress;

            // Each pair starts equal; only the setters can make the copies differ.
            addressMap = firstContainer;
            timer = activeAddress;

            managerInstance = userDataDisposed;
            currentNode = PaneScopeAspectDesigner.HideSolution(31952);
            this.userDataDisposed = PaneScopeAspectDesigner.HideSolution(31956) != 0;

            previousContainer = PaneScopeAspectDesigner.HideSolution(31960) != 0;
            generatorCache = PaneScopeAspectDesigner.HideSolution(31964) != 0;

            handler = PaneScopeAspectDesigner.HideSolution(31968) != 0;
            lockAvailable = PaneScopeAspectDesigner.HideSolution(31972) != 0;
            lastColor = PaneScopeAspectDesigner.HideSolution(31976) != 0;
            managerLength = PaneScopeAspectDesigner.HideSolution(31980) != 0;
            valuesPosition = PaneScopeAspectDesigner.HideSolution(31984) != 0;
            nameSet = (SolutionInfo)PaneScopeAspectDesigner.HideSolution(31988);

            // New per instance and exposed read-only by FreeCommand: the property cannot swap the
            // dictionary out, but callers can change what it holds.
            this.firstContainer = new Dictionary<long, object>();
            colorMap = PaneScopeAspectDesigner.HideSolution(31992);

            // Sets the backing field lastTimer through the property.
            IsViewerContext = PaneScopeAspectDesigner.HideSolution(31996) != 0;
            outputLength = (SelectionStack)PaneScopeAspectDesigner.HideSolution(32000);
            parentFont = new SolutionSet();
        }
        #endregion

        #region Properties

        internal Dictionary<long, object> FreeCommand
        {
            get => firstContainer;
        }

        internal QueueType AllocatePane
        {
            get => activeAddress;
            set => activeAddress = value;
        }

        internal bool SortActivator
        {
            get => userDataDisposed;
        }

        public int ChangeNetwork
        {
            get => currentNode;
            // Every write also sets the SortActivator flag to a constant, whatever value is
            // written.
            set { currentNode = value; userDataDisposed = PaneScopeAspectDesigner.HideSolution(31912) != 0; }
        }

        public double DisconnectXmlFile
        {
            get => addressSet;
            // Also overwrites FindBuilder: setting FindBuilder to 2 and then this to 5 makes
            // FindBuilder read 5, while the reverse order keeps 5 and 2.
            set { addressSet = value; addressMap = value; }
        }

        public double InsertProject
        {
            get => queryHeader;
            // Also overwrites PublishServer, in the same way DisconnectXmlFile overwrites
            // FindBuilder.
            set { queryHeader = value; timer = value; }
        }

        public double FindBuilder
        {
            get => addressMap;
            // Changes only the second copy, so DisconnectXmlFile keeps its value.
            set => addressMap = value;
        }

        public double PublishServer
        {
            get => timer;
            set => timer = value;
        }

        public ConfigFactory GenerateResource
        {
            get => managerInstance;
            set => managerInstance = value;
        }

        public bool SearchAction
        {
            get => previousContainer;
            set => previousContainer = value;
        }

        public bool QuoteView
        {
            get => generatorCache;
            set => generatorCache = value;
        }

        public MenuItemCollection DisposeActivator
        {
            get => userDataID;
            set => userDataID = value;
        }

        public bool SortDisk
        {
            get => handler;
            set => handler = value;
        }

        public bool NavigateIcon
        {
            get => lockAvailable;
            set => lockAvailable = value;
        }

        public bool CheckTeltanex
        {
            get => lastColor;
            set => lastColor = value;
        }

        public bool EditStub
        {
            get => managerLength;
            set => managerLength = value;
        }

        public bool ListConfig
        {
            get => valuesPosition;
            set => valuesPosition = value;
        }

        public SolutionInfo UpdateIcon
        {
            get => nameSet;
            set => nameSet = value;
        }

        public SelectionStack JoinFile
        {
            get => outputLength;
            set => outputLength = value;
        }

        public int SaveActivator
        {
            get => colorMap;
            set
            {
                // For 0 or either of two constants, a constant flag decides whether to throw; for
                // any other value, the decision depends on whether it equals a third constant. The
                // field is written only after this check passes.
                if(!(value != 0 && value != PaneScopeAspectDesigner.HideSolution(31916) && value != PaneScopeAspectDesigner.HideSolution(31920))
                    ? PaneScopeAspectDesigner.HideSolution(31932) != 0
                    : (value == PaneScopeAspectDesigner.HideSolution(31924) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(31928))
                {
                    throw new ArgumentOutOfRangeException(ImageOptionsAspectDesigner.BuildDomain(32766));
                }

                colorMap = value;
            }
        }

        public SolutionSet HideTreeNode
        {
            // Getter only, so the SolutionSet made in the constructor cannot be replaced.
            get => parentFont;
        }

        public PackageStack DeployRegistry
        {
            get => colorSet;
            set => colorSet = value;
        }

        public LineFactory CleanPage
        {
            get => queryMap;
            set => queryMap = value;
        }
        #endregion

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsViewerContext { get => lastTimer; set => lastTimer = value; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExitReference
        {
            get => versionToken;
            set => versionToken = value;
        }
    }
}
