/*
 * Wraps one SymbolStack and turns each edit made through its properties into a change notice for
 * the TeltanexEventArgs that owns it. Setters first change the wrapped stack and then call
 * PublishPane. PublishPane builds a FunctionService holding the change kind, this object's
 * position in the owner's RemoveProcess.CloseSolution list and the owner's position in
 * ToggleDatabase.JoinEmulator, and passes it to ToggleDatabase.AddAssembly. QuoteWindow and
 * OrderComponent both assign the managerInitialized flag that PublishPane checks, and
 * OrderComponent sends one notice while that flag is set. CleanComponent picks the subclass that
 * matches the stack's kind.
 */
namespace MivaFen.Inspector
{
    using System;
    using System.Collections.Generic;

    public class ContextInvoker
    {
        /// <summary>
        /// Checked by PublishPane and OrderComponent. QuoteWindow, OrderComponent and the
        /// constructor assign it from looked-up values.
        /// </summary>
        protected bool managerInitialized;
        /// <summary>
        /// Read together with managerInitialized in PublishPane to decide whether a notice may go
        /// out. It is exposed as FreeActivator.
        /// </summary>
        protected bool activeMessage;
        protected bool lastPropStore;
        private int activeManager;
        private bool addressAvailable;
        internal int ExtractOutline
        {
            get
            {
                return activeManager;
            }
            set
            {
                activeManager = value;
            }
        }
        internal bool FreeActivator
        {
            get
            {
                return activeMessage;
            }
            set
            {
                activeMessage = value;
            }
        }
        internal bool ExtractTemplate
        {
            get
            {
                return lastPropStore;
            }
            set
            {
                lastPropStore = value;
            }
        }
        internal bool ExitImage
        {
            get
            {
                return addressAvailable;
            }
            set
            {
                addressAvailable = value;
            }
        }
        /// <summary>
        /// Exposes lockMap. The constructor sets it, and each subclass constructor then overwrites
        /// it for its own kind.
        /// </summary>
        internal bool AddAspect
        {
            get
            {
                return lockMap;
            }
        }
        /// <summary>
        /// Exposes rootUri. Of the subclasses here, only FileScope assigns it again after the base
        /// constructor.
        /// </summary>
        internal bool DeployNode
        {
            get
            {
                return rootUri;
            }
        }
        /// <summary>
        /// The wrapped stack. Subclasses keep a typed reference to the same object, so a write
        /// through either reference is seen through both.
        /// </summary>
        protected SymbolStack childVariable;
        /// <summary>
        /// Owner, assigned by VectorEventArgs when this object is inserted. While it is null,
        /// PublishPane can return without sending.
        /// </summary>
        protected TeltanexEventArgs messageCollection;
        public SymbolStack OpenQueue
        {
            get
            {
                return childVariable;
            }
        }
        public virtual NetworkScope SaveAspect
        {
            get
            {
                return childVariable.SearchControl;
            }
            set
            {
                // A null scope is rejected before any comparison.
                if (value == null)
                {
                    throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(21631));
                }
                // The equality result is compared with a looked-up value, and that value decides
                // whether an equal scope still reaches AttachBitmap. When AttachBitmap runs, the
                // current scope is passed as the previous one.
                if ((childVariable.SearchControl.Equals(value) ? 1 : 0) == PaneManagerContextEditor.SaveLine(16841))
                {
                    AttachBitmap(childVariable.SearchControl, value, (DockingPaneTree)PaneManagerContextEditor.SaveLine(16845));
                }
            }
        }
        public ContextSettings TestSelection
        {
            get
            {
                return childVariable.CleanPackage;
            }
            set
            {
                childVariable.CleanPackage = value;
                // The stack is written before the notice is built, and the notice carries no
                // payload.
                PublishPane((DockingPaneTree)PaneManagerContextEditor.SaveLine(16849), null);
            }
        }
        public TeltanexEventArgs TestOutline
        {
            get
            {
                return messageCollection;
            }
            internal set
            {
                messageCollection = value;
            }
        }
        protected bool lockMap;
        protected bool rootUri;
        /// <summary>
        /// Assigns managerInitialized from a looked-up value. OrderComponent acts only while that
        /// flag is true.
        /// </summary>
        public void QuoteWindow()
        {
            managerInitialized = PaneManagerContextEditor.SaveLine(16853) != 0;
        }
        /// <summary>
        /// Subclasses that remember a previous scope override this to send that scope along with
        /// the notice.
        /// </summary>
        public virtual void OrderComponent()
        {
            if (managerInitialized)
            {
                managerInitialized = PaneManagerContextEditor.SaveLine(16857) != 0;
                PublishPane((DockingPaneTree)PaneManagerContextEditor.SaveLine(16861), null);
            }
        }
        /// <summary>
        /// lineAvailable is the scope before the change and managerInitialized is the new one. For
        /// one looked-up change kind, the kind is refined further. If both scopes have the same
        /// ToggleDatabase, comparing their EditConfig values chooses between two kinds; otherwise a
        /// looked-up value decides. The new scope is stored before publishing, and the old one
        /// travels in the notice keyed by this object.
        /// </summary>
        internal void AttachBitmap(NetworkScope lineAvailable, NetworkScope managerInitialized, DockingPaneTree activeMessage)
        {
            DockingPaneTree changeKind;
            if ((int)activeMessage == PaneManagerContextEditor.SaveLine(16865))
            {
                bool sameValue = childVariable.SearchControl.ToggleDatabase != managerInitialized.ToggleDatabase
                    ? PaneManagerContextEditor.SaveLine(16869) != 0
                    : childVariable.SearchControl.EditConfig == managerInitialized.EditConfig;
                if (sameValue)
                {
                    changeKind = (DockingPaneTree)PaneManagerContextEditor.SaveLine(16873);
                }
                else
                {
                    changeKind = (DockingPaneTree)PaneManagerContextEditor.SaveLine(16877);
                }
            }
            else
            {
                changeKind = activeMessage;
            }
            childVariable.SearchControl = managerInitialized;
            PublishPane(changeKind, new Dictionary<ContextInvoker, NetworkScope> { { this, lineAvailable } });
        }
        /// <summary>
        /// Publishes against this object's own stack.
        /// </summary>
        internal void PublishPane(DockingPaneTree lineAvailable, object managerInitialized)
        {
            PublishPane(childVariable, lineAvailable, managerInitialized);
        }
        /// <summary>
        /// The stack's index in the owner's CloseSolution list stands for this object's position.
        /// That list therefore has to be kept at matching indices with the owner's collection,
        /// which VectorEventArgs does.
        /// </summary>
        internal void PublishPane(SymbolStack lineAvailable, DockingPaneTree managerInitialized, object activeMessage)
        {
            // When managerInitialized is false and activeMessage is true, the notice is dropped
            // only if there is no owner. In every other state, a looked-up value decides whether
            // to return.
            if (!(!this.managerInitialized && this.activeMessage) ? PaneManagerContextEditor.SaveLine(16881) != 0 : messageCollection == null)
            {
                return;
            }
            int itemIndex = messageCollection.RemoveProcess.CloseSolution.IndexOf(lineAvailable);
            Dictionary<ContextInvoker, int> items = new Dictionary<ContextInvoker, int> { { this, itemIndex } };
            // The owner's index in its ToggleDatabase's JoinEmulator list identifies where the
            // change happened. The payload argument, such as a map of previous scopes, is attached
            // through EditConfig.
            FunctionService change = new FunctionService(managerInitialized, items, messageCollection, messageCollection.ToggleDatabase.JoinEmulator.IndexOf(messageCollection));
            change.EditConfig = activeMessage;
            messageCollection.ToggleDatabase.AddAssembly(change, null);
        }
        /// <summary>
        /// All flags come from looked-up values. Subclass constructors run after this one and
        /// overwrite lockMap, and in FileScope also rootUri.
        /// </summary>
        protected ContextInvoker(SymbolStack lineAvailable)
        {
            childVariable = lineAvailable;
            addressAvailable = PaneManagerContextEditor.SaveLine(16889) != 0;
            lockMap = PaneManagerContextEditor.SaveLine(16893) != 0;
            rootUri = PaneManagerContextEditor.SaveLine(16897) != 0;
            managerInitialized = PaneManagerContextEditor.SaveLine(16901) != 0;
            activeMessage = PaneManagerContextEditor.SaveLine(16905) != 0;
        }
        /// <summary>
        /// Empty by default. OptionsStack overrides it to move its end points from an old scope to
        /// a new one.
        /// </summary>
        internal virtual void ExitToolbar(NetworkScope lineAvailable, NetworkScope managerInitialized)
        {
        }
        /// <summary>
        /// Chooses the subclass from the stack's ChangeDevice, measured as an offset from a
        /// looked-up base value. Each case casts the stack with as, which yields null when the
        /// stack is not of that type. Offsets without a case, such as 11 to 14 or anything outside
        /// the list, produce a plain ContextInvoker. For example, an offset of 16 yields an
        /// ActionEditor around a DriveTree.
        /// </summary>
        internal static ContextInvoker CleanComponent(SymbolStack lineAvailable)
        {
            ContextInvoker created = null;
            StoreContext kind = lineAvailable.ChangeDevice;
            switch ((int)kind - PaneManagerContextEditor.SaveLine(16885))
            {
                case 0:
                    created = new DomainLayout(lineAvailable as GroupProvider);
                    break;
                case 3:
                    created = new StreamSite(lineAvailable as WindowSerializer);
                    break;
                case 6:
                    created = new ToolbarTable(lineAvailable as MethodCollection);
                    break;
                case 4:
                    created = new MenuItemEventArgs(lineAvailable as BuilderStack);
                    break;
                case 5:
                    created = new MemoryHelper(lineAvailable as IconCollection);
                    break;
                case 8:
                    created = new DriveEditor(lineAvailable as PathLoader);
                    break;
                case 2:
                    created = new FileScope(lineAvailable as TextFileProvider);
                    break;
                case 7:
                    created = new OptionsStack(lineAvailable as EditorList);
                    break;
                case 9:
                    created = new EditorService(lineAvailable as ConfigProvider);
                    break;
                case 15:
                    created = new SelectionAttribute(lineAvailable as OutlineLoader);
                    break;
                case 16:
                    created = new ActionEditor(lineAvailable as DriveTree);
                    break;
                case 17:
                    created = new WindowQueue(lineAvailable as AddinInvoker);
                    break;
                case 10:
                    created = new TextFileDesigner(lineAvailable as StubType);
                    break;
                case 1:
                    created = new DiskQueue(lineAvailable as ActivatorSite);
                    break;
                default:
                    created = new ContextInvoker(lineAvailable);
                    break;
            }
            return created;
        }
    }
}
