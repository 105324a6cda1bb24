/*
 * Holds configuration records for an inspector: a plain record of eight NodeScope values, a
 * byte-and-serializer holder, a larger settings object, an immutable result triple, an options
 * object derived from DatabaseProvider, and a layout wrapper. Most defaults are read through
 * PaneManagerContextEditor.SaveLine or AttachDrive rather than written as literals, so a default
 * changes only through those lookups. ResourceList builds one PathContext and one DirectoryInfo of
 * its own and keeps a few pairs of fields in step through its setters. OptionsInvoker pairs each
 * base array with a ResourceEditor, so assigning one side clears the other, and it copies state
 * through a virtual reset-and-copy sequence.
 */
namespace MivaFen.Inspector
{

    /// <summary>
    /// A record of eight NodeScope values with no logic beyond get and set; every value starts from
    /// a lookup in the constructor.
    /// </summary>
    public class PathContext
    {

        private NodeScope lineAvailable;
        private NodeScope managerInitialized;
        private NodeScope activeMessage;
        private NodeScope lastPropStore;
        private NodeScope childVariable;
        private NodeScope messageCollection;
        private NodeScope activeManager;
        private NodeScope addressAvailable;

        public PathContext()
        {
            // Each field is seeded by casting a separate SaveLine lookup to NodeScope, so the
            // defaults come from that lookup table and not from this class; a later assignment
            // through a property simply replaces the seeded value.
            lineAvailable = ((NodeScope)(PaneManagerContextEditor.SaveLine(31673)));
            managerInitialized = ((NodeScope)(PaneManagerContextEditor.SaveLine(31677)));
            activeMessage = ((NodeScope)(PaneManagerContextEditor.SaveLine(31681)));
            lastPropStore = ((NodeScope)(PaneManagerContextEditor.SaveLine(31685)));
            childVariable = ((NodeScope)(PaneManagerContextEditor.SaveLine(31689)));
            messageCollection = ((NodeScope)(PaneManagerContextEditor.SaveLine(31693)));
            activeManager = ((NodeScope)(PaneManagerContextEditor.SaveLine(31697)));
            addressAvailable = ((NodeScope)(PaneManagerContextEditor.SaveLine(31701)));
        }

        /// <summary>
        /// All eight properties pass straight through to their fields without validation, so null
        /// or any NodeScope value is accepted as given.
        /// </summary>
        public NodeScope RemoveProcess
        {
            get
            {
                return this.lineAvailable;
            }
            set
            {
                this.lineAvailable = value;
            }
        }

        public NodeScope DisposeMethod
        {
            get
            {
                return this.managerInitialized;
            }
            set
            {
                this.managerInitialized = value;
            }
        }

        public NodeScope ExitAssistant
        {
            get
            {
                return this.activeMessage;
            }
            set
            {
                this.activeMessage = value;
            }
        }

        public NodeScope EditSymbol
        {
            get
            {
                return this.lastPropStore;
            }
            set
            {
                this.lastPropStore = value;
            }
        }

        public NodeScope AttachNetwork
        {
            get
            {
                return this.childVariable;
            }

            set
            {
                this.childVariable = value;
            }
        }

        public NodeScope ReduceDialog
        {
            get
            {
                return this.messageCollection;
            }
            set
            {
                this.messageCollection = value;
            }
        }

        public NodeScope JoinEmulator
        {
            get
            {
                return this.activeManager;
            }
            set
            {
                this.activeManager = value;
            }
        }

        public NodeScope CopyLine
        {
            get
            {
                return this.addressAvailable;
            }
            set
            {
                this.addressAvailable = value;
            }
        }
    }

    /// <summary>
    /// Starts with every member null, since the constructor sets nothing. Inside MivaFen.Inspector
    /// an unqualified DirectoryInfo resolves to this class, not to System.IO.DirectoryInfo.
    /// </summary>
    public class DirectoryInfo
    {

        private byte[] lineAvailable;
        private BuilderSerializer managerInitialized;
        private BuilderSerializer activeMessage;
        private object lastPropStore;

        public DirectoryInfo()
        {
        }

        /// <summary>
        /// Stores the array reference as given, so changes a caller makes to that array later are
        /// visible through this property.
        /// </summary>
        public byte[] ReplaceComponent
        {
            get
            {
                return this.lineAvailable;
            }
            set
            {
                this.lineAvailable = value;
            }
        }

        public BuilderSerializer AttachDrive
        {
            get
            {
                return this.managerInitialized;
            }
            set
            {
                this.managerInitialized = value;
            }
        }

        public BuilderSerializer ToggleDatabase
        {
            get
            {
                return this.activeMessage;
            }
            set
            {
                this.activeMessage = value;
            }
        }

        /// <summary>
        /// Typed as object, so it takes any value and any cast is left to the reader.
        /// </summary>
        public object EditConfig
        {
            get
            {
                return this.lastPropStore;
            }
            set
            {
                this.lastPropStore = value;
            }
        }
    }

    /// <summary>
    /// A settings object: four doubles kept in two linked pairs, a block of flags and enums seeded
    /// from SaveLine, a validated integer, and one owned PathContext and DirectoryInfo. Members the
    /// constructor does not set, such as OrderComponent, DetachRegistry, SaveDevice and
    /// ExtractStub, stay null until assigned.
    /// </summary>
    public class ResourceList
    {

        /// <summary>
        /// Created empty in the constructor and exposed only through the get-only SaveAspect, so
        /// callers cannot swap the dictionary but can add to and remove from it.
        /// </summary>
        private System.Collections.Generic.Dictionary<System.Int64, object> lineAvailable;
        private AddinHelper managerInitialized;

        private bool activeMessage;

        private int lastPropStore;

        private double childVariable;

        private double messageCollection;

        private double activeManager;

        private double addressAvailable;

        private FormAttribute lockMap;

        private bool rootUri;

        private bool currentName;

        private PluginDesigner categoryEnabled;

        private bool childAddress;

        private bool logHeader;

        private bool sessionEnabled;

        private bool dataHeader;

        private bool categorySet;

        private OutlineContext nextWrapper;

        private BookmarkQueue managerEnabled;

        private int idAvailable;

        private PathContext rootWindow;

        private NetworkScope sessionDisposed;

        private ActionList firstPath;

        /// <summary>
        /// Backs IsViewerContext and is hidden from the debugger's variable view; the constructor
        /// sets it through the property rather than directly.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool lineHeader;

        private DirectoryInfo reasonPosition;

        /// <summary>
        /// Takes both starting doubles from AttachDrive lookups and chains on to the two-argument
        /// form, which passes a null FormAttribute.
        /// </summary>
        public ResourceList() :
                this(
                    PaneManagerContextEditor.AttachDrive(31729),
                    PaneManagerContextEditor.AttachDrive(31737))
        {
        }

        /// <summary>
        /// Chains to the full constructor with null for DetachVector, so callers that need a
        /// FormAttribute must use the three-argument form or assign it later.
        /// </summary>
        public ResourceList(double lineAvailable, double managerInitialized) :
                this(lineAvailable, managerInitialized, null)
        {
        }

        /// <summary>
        /// The first argument seeds FreeView and ShowConnection and the second seeds RemoveGroup
        /// and SelectProcess, so each pair starts equal. For example, (3.0, 5.0) gives FreeView =
        /// ShowConnection = 3.0 and RemoveGroup = SelectProcess = 5.0.
        /// </summary>
        public ResourceList(double lineAvailable, double managerInitialized, FormAttribute activeMessage)
        {
            this.childVariable = ((double)(lineAvailable));
            this.messageCollection = ((double)(managerInitialized));
            this.activeManager = ((double)(lineAvailable));
            this.addressAvailable = ((double)(managerInitialized));
            this.lockMap = activeMessage;
            // Integer and flag defaults are read from SaveLine; the bool fields take true for any
            // nonzero lookup result and false for zero.
            this.lastPropStore = PaneManagerContextEditor.SaveLine(31745);
            this.activeMessage = (PaneManagerContextEditor.SaveLine(31749) != 0);
            this.rootUri = (PaneManagerContextEditor.SaveLine(31753) != 0);
            this.currentName = (PaneManagerContextEditor.SaveLine(31757) != 0);
            this.childAddress = (PaneManagerContextEditor.SaveLine(31761) != 0);
            this.logHeader = (PaneManagerContextEditor.SaveLine(31765) != 0);
            this.sessionEnabled = (PaneManagerContextEditor.SaveLine(31769) != 0);
            this.dataHeader = (PaneManagerContextEditor.SaveLine(31773) != 0);
            this.categorySet = (PaneManagerContextEditor.SaveLine(31777) != 0);
            // The enum-like values are cast from lookup integers, so no member name checks them
            // and any integer the lookup returns is accepted.
            this.nextWrapper = ((OutlineContext)(PaneManagerContextEditor.SaveLine(31781)));
            this.lineAvailable = new System.Collections.Generic.Dictionary<System.Int64, object>();
            // Writes the field directly, which skips the range check in the ResolveImage setter;
            // the default is never validated.
            this.idAvailable = PaneManagerContextEditor.SaveLine(31785);
            IsViewerContext = (PaneManagerContextEditor.SaveLine(31789) != 0);
            this.managerEnabled = ((BookmarkQueue)(PaneManagerContextEditor.SaveLine(31793)));
            // Each ResourceList owns a new PathContext and DirectoryInfo, so two instances never
            // share these objects unless AttachCommand is reassigned; SelectIcon has no setter, so
            // its PathContext lasts as long as the instance.
            this.rootWindow = new PathContext();
            this.reasonPosition = new DirectoryInfo();
        }

        internal System.Collections.Generic.Dictionary<System.Int64, object> SaveAspect
        {
            get
            {
                return this.lineAvailable;
            }
        }

        internal AddinHelper OrderComponent
        {
            get
            {
                return this.managerInitialized;
            }
            set
            {
                this.managerInitialized = value;
            }
        }

        /// <summary>
        /// Read-only here; besides the constructor, only the EditBuilder setter changes the value
        /// behind it.
        /// </summary>
        internal bool ExitToolbar
        {
            get
            {
                return this.activeMessage;
            }
        }

        public int EditBuilder
        {
            get
            {
                return this.lastPropStore;
            }
            // Besides storing the value, this re-derives ExitToolbar's flag from SaveLine(31705).
            // That result does not depend on the value assigned, so every assignment resets the
            // flag in the same way.
            set
            {
                this.lastPropStore = value;
                this.activeMessage = (PaneManagerContextEditor.SaveLine(31705) != 0);
            }
        }

        public double FreeView
        {
            get
            {
                return this.childVariable;
            }
            // Assigning here also overwrites ShowConnection. For example, after ShowConnection =
            // 4.0, setting FreeView = 1.0 leaves both at 1.0.
            set
            {
                this.childVariable = value;
                this.activeManager = value;
            }
        }

        public double RemoveGroup
        {
            get
            {
                return this.messageCollection;
            }
            // Like FreeView, this writes its partner SelectProcess as well, so the two are equal
            // again after every assignment here.
            set
            {
                this.messageCollection = value;
                this.addressAvailable = value;
            }
        }

        public double ShowConnection
        {
            get
            {
                return this.activeManager;
            }
            // Changes only its own field. After FreeView = 2.5 and then ShowConnection = 4.0,
            // FreeView still reads 2.5, and the two stay apart until FreeView is next assigned.
            set
            {
                this.activeManager = value;
            }
        }

        public double SelectProcess
        {
            get
            {
                return this.addressAvailable;
            }
            // Changes only SelectProcess; RemoveGroup keeps its value until RemoveGroup itself is
            // assigned.
            set
            {
                this.addressAvailable = value;
            }
        }

        public FormAttribute DetachVector
        {
            get
            {
                return this.lockMap;
            }
            set
            {
                this.lockMap = value;
            }
        }

        public bool BuildBitmap
        {
            get
            {
                return this.rootUri;
            }
            set
            {
                this.rootUri = value;
            }
        }

        public bool CloneMenuItem
        {
            get
            {
                return this.currentName;
            }
            set
            {
                this.currentName = value;
            }
        }

        public PluginDesigner DetachRegistry
        {
            get
            {
                return this.categoryEnabled;
            }
            set
            {
                this.categoryEnabled = value;
            }
        }

        public bool ResolveNetwork
        {
            get
            {
                return this.childAddress;
            }
            set
            {
                this.childAddress = value;
            }
        }

        public bool ViewVector
        {
            get
            {
                return this.logHeader;
            }
            set
            {
                this.logHeader = value;
            }
        }

        public bool LoadReference
        {
            get
            {
                return this.sessionEnabled;
            }
            set
            {
                this.sessionEnabled = value;
            }
        }

        public bool QuoteComponent
        {
            get
            {
                return this.dataHeader;
            }
            set
            {
                this.dataHeader = value;
            }
        }

        public bool ChangeDomain
        {
            get
            {
                return this.categorySet;
            }
            set
            {
                this.categorySet = value;
            }
        }

        public OutlineContext CleanComponent
        {
            get
            {
                return this.nextWrapper;
            }
            set
            {
                this.nextWrapper = value;
            }
        }

        public BookmarkQueue ClearResource
        {
            get
            {
                return this.managerEnabled;
            }
            set
            {
                this.managerEnabled = value;
            }
        }

        public int ResolveImage
        {
            get
            {
                return this.idAvailable;
            }
            // Validates the value before storing it. A throw happens before the assignment on the
            // last line, so a rejected value leaves the old one in place.
            set
            {
                bool outOfRange;
                // Zero and two looked-up values share the first branch, so for any of them the
                // outcome depends only on whether SaveLine(31725) is nonzero, not on the value
                // itself.
                if (((value == 0)
                            || (value == PaneManagerContextEditor.SaveLine(31709)))
                            || (value == PaneManagerContextEditor.SaveLine(31713)))
                {
                    outOfRange = (PaneManagerContextEditor.SaveLine(31725) != 0);
                }
                else
                {
                    // Every other value is turned into 1 or 0 by comparing it with
                    // SaveLine(31717), and that result is compared with SaveLine(31721) to decide
                    // rejection.
                    outOfRange = (((value == PaneManagerContextEditor.SaveLine(31717)) ? 1 : 0) ==
                                PaneManagerContextEditor.SaveLine(31721));
                }
                if (outOfRange)
                {
                    // The exception message text comes from a NavigateXmlFile lookup, not a
                    // literal.
                    throw new System.ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(33079));
                }
                this.idAvailable = value;
            }
        }

        public PathContext SelectIcon
        {
            get
            {
                return this.rootWindow;
            }
        }

        public NetworkScope SaveDevice
        {
            get
            {
                return this.sessionDisposed;
            }
            set
            {
                this.sessionDisposed = value;
            }
        }

        public ActionList ExtractStub
        {
            get
            {
                return this.firstPath;
            }
            set
            {
                this.firstPath = value;
            }
        }

        /// <summary>
        /// Hidden from IntelliSense, but it still behaves as a plain public flag with no side
        /// effects.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public bool IsViewerContext
        {
            get
            {
                return this.lineHeader;
            }
            set
            {
                this.lineHeader = value;
            }
        }

        /// <summary>
        /// Unlike SelectIcon, this owned object can be replaced, including with null, and nothing
        /// here recreates it.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public DirectoryInfo AttachCommand
        {
            get
            {
                return this.reasonPosition;
            }
            set
            {
                this.reasonPosition = value;
            }
        }
    }

    /// <summary>
    /// Holds an integer, a ViewDictionary and a string fixed at construction. There are no setters,
    /// and only code in the same assembly can create one.
    /// </summary>
    public class ReferenceInvoker
    {

        private int lineAvailable;
        private ViewDictionary managerInitialized;
        private string activeMessage;

        internal ReferenceInvoker(int lineAvailable, ViewDictionary managerInitialized, string activeMessage)
        {
            this.lineAvailable = lineAvailable;
            this.managerInitialized = managerInitialized;
            this.activeMessage = activeMessage;
        }

        public int RebuildAddin
        {
            get
            {
                return this.lineAvailable;
            }
        }

        public ViewDictionary ReplaceComponent
        {
            get
            {
                return this.managerInitialized;
            }
        }

        public string AttachDrive
        {
            get
            {
                return this.activeMessage;
            }
        }
    }

    /// <summary>
    /// Extends DatabaseProvider with two ResourceEditor slots, each tied to one of the base double
    /// arrays. The parameterless constructor runs the virtual ExtractStub reset, and the copy
    /// constructor runs AttachCommand against another instance.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    public class OptionsInvoker :
            DatabaseProvider
    {

        /// <summary>
        /// Backs IncreaseDockingPane; neither ExtractStub nor AttachCommand touches it, so a new or
        /// copied instance starts with null here.
        /// </summary>
        private string lineAvailable;
        private ResourceEditor managerInitialized;
        private ResourceEditor activeMessage;
        private RegistryLoader lastPropStore;

        private bool childVariable;

        private int messageCollection;

        private ActivatorResolver activeManager;

        private System.Collections.Generic.List<AspectSerializer> addressAvailable;
        private BuilderSerializer lockMap;
        private ActionEventArgs rootUri;
        private ActionEventArgs currentName;

        /// <summary>
        /// Calls the overridable reset from the constructor, so this override and the base version
        /// run before any subclass constructor body.
        /// </summary>
        internal OptionsInvoker()
        {
            this.ExtractStub();
        }

        internal OptionsInvoker(OptionsInvoker lineAvailable)
        {
            // Must be created before AttachCommand, which calls DetachVector on this object.
            // Without it that call would hit a null reference.
            this.rootUri = new ActionEventArgs();
            this.AttachCommand(lineAvailable);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public override void ExtractStub()
        {
            // The base reset runs first, then the event-argument objects are replaced with new
            // ones and the flag and counter are re-seeded from SaveLine.
            base.ExtractStub();
            rootUri = new ActionEventArgs();
            currentName = new ActionEventArgs();
            this.childVariable = (PaneManagerContextEditor.SaveLine(31797) != 0);
            this.messageCollection = PaneManagerContextEditor.SaveLine(31801);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public override void AttachCommand(DatabaseProvider lineAvailable)
        {
            // The base copies its own state first. The editor fields are then written directly,
            // not through CheckAddin or NavigateAssembly, so the base arrays just copied are not
            // cleared.
            base.AttachCommand(lineAvailable);
            // Expects the argument to be an OptionsInvoker; a different DatabaseProvider makes tmp
            // null and the next member access throws.
            OptionsInvoker tmp = lineAvailable as OptionsInvoker;
            this.managerInitialized = tmp.CheckAddin;
            this.activeMessage = tmp.NavigateAssembly;
            this.activeManager = tmp.activeManager;
            // When the source has a list, the copy gets a new list holding the same
            // AspectSerializer items, so later adds or removes on either list do not affect the
            // other. When the source list is null, the field here keeps whatever it held before.
            if ((tmp.ExtractOutline != null))
            {
                this.addressAvailable = new System.Collections.Generic.List<AspectSerializer>();
                this.addressAvailable.AddRange(tmp.ExtractOutline);
            }
            // Passes the source's AddAspect object into this instance's own one rather than
            // sharing the reference.
            rootUri.DetachVector(tmp.AddAspect);
            this.childVariable = tmp.childVariable;
            this.lastPropStore = tmp.lastPropStore;
            this.messageCollection = tmp.messageCollection;
        }

        internal string IncreaseDockingPane
        {
            get
            {
                return this.lineAvailable;
            }
            set
            {
                this.lineAvailable = value;
            }
        }

        /// <summary>
        /// Setting the base array drops CheckAddin, so at most one of the two is normally non-null.
        /// </summary>
        public override double[] FormatTeltanex
        {
            get
            {
                return base.FormatTeltanex;
            }
            set
            {
                base.FormatTeltanex = value;
                this.managerInitialized = null;
            }
        }

        /// <summary>
        /// Same pairing as FormatTeltanex: assigning here clears NavigateAssembly, and assigning
        /// NavigateAssembly clears this array.
        /// </summary>
        public override double[] LoadCommand
        {
            get
            {
                return base.LoadCommand;
            }
            set
            {
                // The base array is stored first and NavigateAssembly is then dropped; reading
                // NavigateAssembly right after this returns null.
                base.LoadCommand = value;
                this.activeMessage = null;
            }
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public ResourceEditor CheckAddin
        {
            get
            {
                return this.managerInitialized;
            }
            // Clears the base FormatTeltanex array before storing the editor. For example,
            // assigning an editor after FormatTeltanex = new double[] { 1, 2 } leaves
            // FormatTeltanex null.
            set
            {
                base.FormatTeltanex = null;
                this.managerInitialized = value;
            }
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public ResourceEditor NavigateAssembly
        {
            get
            {
                return this.activeMessage;
            }
            // Works like CheckAddin, but for the LoadCommand array: the base array is set to null
            // first, then the editor is stored.
            set
            {
                base.LoadCommand = null;
                this.activeMessage = value;
            }
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal RegistryLoader FreeActivator
        {
            get
            {
                return this.lastPropStore;
            }
            set
            {
                this.lastPropStore = value;
            }
        }

        internal bool ExtractTemplate
        {
            get
            {
                return this.childVariable;
            }
            set
            {
                this.childVariable = value;
            }
        }

        internal int OpenQueue
        {
            get
            {
                return this.messageCollection;
            }
            set
            {
                this.messageCollection = value;
            }
        }

        internal ActivatorResolver TestOutline
        {
            get
            {
                return this.activeManager;
            }
            set
            {
                this.activeManager = value;
            }
        }

        /// <summary>
        /// Stores the given list reference; only AttachCommand makes a separate list.
        /// </summary>
        internal System.Collections.Generic.List<AspectSerializer> ExtractOutline
        {
            get
            {
                return this.addressAvailable;
            }
            set
            {
                this.addressAvailable = value;
            }
        }

        internal BuilderSerializer ExitImage
        {
            get
            {
                return this.lockMap;
            }
            set
            {
                this.lockMap = value;
            }
        }

        internal ActionEventArgs AddAspect
        {
            get
            {
                return this.rootUri;
            }
            set
            {
                this.rootUri = value;
            }
        }

        internal ActionEventArgs DeployNode
        {
            get
            {
                return this.currentName;
            }
            set
            {
                this.currentName = value;
            }
        }
    }

    /// <summary>
    /// Wraps a DialogOptions value and an integer. The options object can be replaced only from
    /// inside the assembly.
    /// </summary>
    public class AddinLayout
    {

        protected DialogOptions lineAvailable;

        protected int managerInitialized;

        /// <summary>
        /// Builds its default DialogOptions from a RegistryTable cast of SaveLine(31805) and hands
        /// it to the internal constructor.
        /// </summary>
        public AddinLayout() :
                this(new DialogOptions(((RegistryTable)(PaneManagerContextEditor.SaveLine(31805)))))
        {
        }

        /// <summary>
        /// Stores the given DialogOptions as is, including null; nothing here checks it.
        /// </summary>
        internal AddinLayout(DialogOptions lineAvailable)
        {
            this.lineAvailable = lineAvailable;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public DialogOptions SaveLine
        {
            get
            {
                return this.lineAvailable;
            }
            // The getter is public but the setter is internal, so outside code can read the
            // options object but not replace it.
            internal set
            {
                this.lineAvailable = value;
            }
        }

        /// <summary>
        /// Backed by a protected field that no constructor sets, so it reads 0 until assigned here
        /// or by a subclass.
        /// </summary>
        internal int RebuildAddin
        {
            get
            {
                return this.managerInitialized;
            }
            set
            {
                this.managerInitialized = value;
            }
        }
    }
}
