/*
 * Records a sequence of operations as a singly linked chain of DialogOptions nodes. WindowSettings
 * keeps the chain's head in sessionEnabled and its tail in dataHeader, and declares every
 * recording operation as an empty virtual. Method overrides most of them. Each override builds a
 * node of a kind read from PaneManagerContextEditor.SaveLine, fills it from its arguments and from
 * an OptionsInvoker's current members, links it after the tail and makes it the new tail. Nodes
 * therefore appear in call order, and DetachVector also resets part of the invoker, which changes
 * what later calls record.
 */
using System;
using System.ComponentModel;
using MivaFen.Graphics;
namespace MivaFen.Inspector {
    internal class WindowSettings {
        /// <summary>
        /// Head of the chain, exposed through SelectIcon.
        /// </summary>
        protected DialogOptions sessionEnabled;
        /// <summary>
        /// Tail of the chain. Every append in Method links after this node and then moves it
        /// forward, so it must always be the last node.
        /// </summary>
        protected DialogOptions dataHeader;
        /// <summary>
        /// Starts the chain with one node whose childVariable is a fresh ActionEventArgs; head and
        /// tail both point at that node.
        /// </summary>
        internal WindowSettings() {
            sessionEnabled = new DialogOptions((RegistryTable)PaneManagerContextEditor.SaveLine(53881));
            sessionEnabled.childVariable = new ActionEventArgs();
            dataHeader = sessionEnabled;
        }
        internal DialogOptions SelectIcon {
            get {
                return sessionEnabled;
            }
            // Replaces only the head. dataHeader is left where it was, so later appends still link
            // after the old tail.
            set {
                sessionEnabled = value;
            }
        }
        /// <summary>
        /// Read-only view of the tail, which is the most recently appended node.
        /// </summary>
        internal DialogOptions SaveDevice {
            get {
                return dataHeader;
            }
        }
        /// <summary>
        /// Each base version does nothing, so a plain WindowSettings accepts every call and records
        /// nothing. EditorBrowsable(Never) only hides these members from editor completion lists.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DetachStore(OptionsInvoker lineAvailable) {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void PublishReference(OptionsInvoker lineAvailable) {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ProcessMenu(OptionsInvoker lineAvailable) {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SelectMenuItem(BuilderSerializer lineAvailable, OptionsInvoker managerInitialized,
        Boolean activeMessage) {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DisableAssistant(BuilderSerializer lineAvailable, OptionsInvoker managerInitialized,
        MenuLoader activeMessage, Boolean lastPropStore) {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DetachRegistry(BuilderSerializer lineAvailable, OptionsInvoker managerInitialized,
        MenuLoader activeMessage, Boolean lastPropStore) {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void AddAssembly(BuilderSerializer lineAvailable, OptionsInvoker managerInitialized, MenuLoader activeMessage,
        Boolean lastPropStore) {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void CopyMethod(BuilderSerializer lineAvailable, OptionsInvoker managerInitialized) {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ResolveNetwork() {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DisposeGroup(ActionDictionary lineAvailable, OptionsInvoker managerInitialized, Boolean activeMessage,
        Boolean lastPropStore) {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SaveAspect(ActivitySet lineAvailable, OptionsInvoker managerInitialized) {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void OrderComponent(ActivitySet lineAvailable, OptionsInvoker managerInitialized) {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ExitToolbar(ResourceEditor lineAvailable, OptionsInvoker managerInitialized) {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void EditBuilder(ResourceEditor lineAvailable) {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void FreeView(BuilderSerializer lineAvailable, OptionsInvoker managerInitialized, ActionEventArgs activeMessage,
        Boolean lastPropStore) {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void RemoveGroup(Double[] lineAvailable, OptionsInvoker managerInitialized) {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ShowConnection(OptionsInvoker lineAvailable) {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SelectProcess(OptionsInvoker lineAvailable) {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ViewVector(Double[] lineAvailable, OptionsInvoker managerInitialized) {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void LoadReference(OptionsInvoker lineAvailable) {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DetachVector(Double[] lineAvailable, Double[] managerInitialized, OptionsInvoker activeMessage,
        TextFileService lastPropStore) {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void BuildBitmap(OptionsInvoker lineAvailable, TextFileService managerInitialized) {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void QuoteComponent() {
        }
    }
    /// <summary>
    /// Concrete recorder in which each override appends at most one node. DetachRegistry,
    /// ResolveNetwork, ViewVector and LoadReference are not overridden, so on a Method they still
    /// record nothing.
    /// </summary>
    internal class Method : WindowSettings {
        /// <summary>
        /// The base constructor has already run and built its own head node. Both fields are
        /// replaced here, so that node is dropped. A supplied node becomes head and tail at once,
        /// and the first append overwrites its nextWrapper. Without a supplied node, a new head is
        /// built and no childVariable is set on it here.
        /// </summary>
        internal Method(DialogOptions lineAvailable) {
            sessionEnabled = lineAvailable != null ? lineAvailable : new DialogOptions((RegistryTable)PaneManagerContextEditor.SaveLine(54153));
            dataHeader = sessionEnabled;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DetachStore(OptionsInvoker lineAvailable) {
            // Reads the invoker's members at the moment of the call; the node takes whatever those
            // members hold then.
            DialogOptions name = new DialogOptions((RegistryTable)PaneManagerContextEditor.SaveLine(53885));
            name.lastPropStore = lineAvailable.IncreaseDockingPane;
            name.childVariable = new ActionEventArgs(lineAvailable.SortRegistry);
            name.messageCollection = lineAvailable.PublishPane;
            name.activeManager = lineAvailable.FormatTeltanex;
            name.addressAvailable = lineAvailable.ProcessControl;
            name.lockMap = lineAvailable.CheckAddin;
            name.currentName = lineAvailable.FindIcon;
            name.categoryEnabled = lineAvailable.FreeActivator;
            // The new node is linked first and the tail moved second. Swapping these two lines
            // would set name.nextWrapper to name itself and leave the old tail unlinked.
            dataHeader.nextWrapper = name;
            dataHeader = name;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void PublishReference(OptionsInvoker lineAvailable) {
            // Fills the same members as DetachStore and differs only in the node kind read from
            // SaveLine.
            DialogOptions name = new DialogOptions((RegistryTable)PaneManagerContextEditor.SaveLine(53889));
            name.lastPropStore = lineAvailable.IncreaseDockingPane;
            name.childVariable = new ActionEventArgs(lineAvailable.SortRegistry);
            name.messageCollection = lineAvailable.PublishPane;
            name.activeManager = lineAvailable.FormatTeltanex;
            name.addressAvailable = lineAvailable.ProcessControl;
            name.lockMap = lineAvailable.CheckAddin;
            name.currentName = lineAvailable.FindIcon;
            name.categoryEnabled = lineAvailable.FreeActivator;
            dataHeader.nextWrapper = name;
            dataHeader = name;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ProcessMenu(OptionsInvoker lineAvailable) {
            // Sets only an ActionEventArgs built from SortRegistry and FindIcon; every other
            // member keeps what the DialogOptions constructor gave it.
            DialogOptions name = new DialogOptions((RegistryTable)PaneManagerContextEditor.SaveLine(53893));
            name.childVariable = new ActionEventArgs(lineAvailable.SortRegistry);
            name.currentName = lineAvailable.FindIcon;
            dataHeader.nextWrapper = name;
            dataHeader = name;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SelectMenuItem(BuilderSerializer lineAvailable, OptionsInvoker managerInitialized, Boolean activeMessage) {
            DialogOptions name = new DialogOptions((RegistryTable)PaneManagerContextEditor.SaveLine(53897));
            // ResolveImage fills the node's four box members through ref, and the widening below
            // then changes them in place.
            lineAvailable.ResolveImage(ref name.logHeader, ref name.sessionEnabled, ref name.dataHeader, ref name.categorySet);
            // Widens the box on every side by ExtractSelection divided by a divisor from
            // AttachDrive: the first two members go down and the last two go up. For example, if
            // the quotient comes out as 0.5, a box 0,0,10,10 becomes -0.5,-0.5,10.5,10.5 before
            // its corners are mapped.
            Double number = managerInitialized.ExtractSelection / PaneManagerContextEditor.AttachDrive(53901);
            name.logHeader -= number;
            name.sessionEnabled -= number;
            name.dataHeader += number;
            name.categorySet += number;
            Double begin, end;
            // All four corners are mapped through the current transform separately, and the
            // min and max of the results below rebuild an axis-aligned box, which stays correct
            // when the transform rotates or flips the box.
            managerInitialized.SortRegistry.CopyMethod(name.logHeader, name.sessionEnabled, out begin, out end);
            Double number2, end2;
            managerInitialized.SortRegistry.CopyMethod(name.dataHeader, name.categorySet, out number2, out end2);
            Double number3, end3, number4, end4;
            managerInitialized.SortRegistry.CopyMethod(name.logHeader, name.categorySet, out number3, out end3);
            managerInitialized.SortRegistry.CopyMethod(name.dataHeader, name.sessionEnabled, out number4, out end4);
            name.logHeader = Math.Min(Math.Min(begin, number2), Math.Min(number3, number4));
            name.sessionEnabled = Math.Min(Math.Min(end, end2), Math.Min(end3, end4));
            name.dataHeader = Math.Max(Math.Max(begin, number2), Math.Max(number3, number4));
            name.categorySet = Math.Max(Math.Max(end, end2), Math.Max(end3, end4));
            // lastPropStore holds whatever the BuilderSerializer's ResolveNetwork returns at this
            // point.
            name.lastPropStore = lineAvailable.ResolveNetwork();
            name.childVariable = new ActionEventArgs(managerInitialized.SortRegistry);
            // childAddress is assigned only when the flag is set; otherwise it keeps the value the
            // DialogOptions constructor gave it.
            if (activeMessage) {
                name.childAddress = (UInt32)PaneManagerContextEditor.SaveLine(53909);
            }
            name.messageCollection = managerInitialized.PublishPane;
            name.activeManager = managerInitialized.FormatTeltanex;
            name.addressAvailable = managerInitialized.ProcessControl;
            name.lockMap = managerInitialized.CheckAddin;
            // rootUri gets a new FunctionEditor that mixes invoker members with fixed values from
            // SaveLine and AttachDrive. CopyMethod fills one from the same invoker members with
            // its own constants.
            name.rootUri = new FunctionEditor();
            name.rootUri.managerInitialized = managerInitialized.SaveEmulator;
            name.rootUri.activeMessage = managerInitialized.AddMethod;
            name.rootUri.lastPropStore = managerInitialized.ExtractSelection;
            name.rootUri.childVariable = managerInitialized.SavePage;
            name.rootUri.addressAvailable = PaneManagerContextEditor.SaveLine(53913);
            name.rootUri.lockMap = PaneManagerContextEditor.SaveLine(53917);
            name.rootUri.rootUri = PaneManagerContextEditor.SaveLine(53921) != 0;
            name.rootUri.currentName = managerInitialized.PublishProcess;
            name.rootUri.categoryEnabled = managerInitialized.PublishBookmark;
            name.rootUri.childAddress = PaneManagerContextEditor.SaveLine(53925) != 0;
            name.rootUri.logHeader = PaneManagerContextEditor.SaveLine(53929);
            name.rootUri.sessionEnabled = PaneManagerContextEditor.AttachDrive(53933);
            name.currentName = managerInitialized.FindIcon;
            name.categoryEnabled = managerInitialized.FreeActivator;
            dataHeader.nextWrapper = name;
            dataHeader = name;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DisableAssistant(BuilderSerializer lineAvailable, OptionsInvoker managerInitialized, MenuLoader activeMessage,
        Boolean lastPropStore) {
            // Maps the corners in the same way as SelectMenuItem, but without widening the box
            // first.
            DialogOptions name = new DialogOptions((RegistryTable)PaneManagerContextEditor.SaveLine(53941));
            lineAvailable.ResolveImage(ref name.logHeader, ref name.sessionEnabled, ref name.dataHeader, ref name.categorySet);
            Double begin, end;
            managerInitialized.SortRegistry.CopyMethod(name.logHeader, name.sessionEnabled, out begin, out end);
            Double number, end2;
            managerInitialized.SortRegistry.CopyMethod(name.dataHeader, name.categorySet, out number, out end2);
            Double number3, end3, number4, end4;
            managerInitialized.SortRegistry.CopyMethod(name.logHeader, name.categorySet, out number3, out end3);
            managerInitialized.SortRegistry.CopyMethod(name.dataHeader, name.sessionEnabled, out number4, out end4);
            // Worked example: with a mapping that sends (x,y) to (-y,x), the box 0,0 to 2,1 gives
            // the corners (0,0), (-1,2), (-1,0) and (0,2). The stored box becomes -1,0 to 0,2.
            name.logHeader = Math.Min(Math.Min(begin, number), Math.Min(number3, number4));
            name.sessionEnabled = Math.Min(Math.Min(end, end2), Math.Min(end3, end4));
            name.dataHeader = Math.Max(Math.Max(begin, number), Math.Max(number3, number4));
            name.categorySet = Math.Max(Math.Max(end, end2), Math.Max(end3, end4));
            name.lastPropStore = lineAvailable.ResolveNetwork();
            name.childVariable = new ActionEventArgs(managerInitialized.SortRegistry);
            // Takes DetachClient, LoadCommand, EditView and NavigateAssembly where SelectMenuItem
            // takes PublishPane, FormatTeltanex, ProcessControl and CheckAddin, so the two node
            // kinds carry different invoker state.
            name.messageCollection = managerInitialized.DetachClient;
            name.activeManager = managerInitialized.LoadCommand;
            name.addressAvailable = managerInitialized.EditView;
            name.lockMap = managerInitialized.NavigateAssembly;
            name.currentName = managerInitialized.FindIcon;
            name.categoryEnabled = managerInitialized.FreeActivator;
            // childAddress starts from a base value, and each true condition adds one more
            // constant. The flag and the MenuLoader match are tested independently, so all four
            // combinations can occur.
            name.childAddress = (UInt32)PaneManagerContextEditor.SaveLine(53945);
            if (lastPropStore) {
                name.childAddress += (UInt32)PaneManagerContextEditor.SaveLine(53949);
            }
            if ((Int32)activeMessage == PaneManagerContextEditor.SaveLine(53953)) {
                name.childAddress += (UInt32)PaneManagerContextEditor.SaveLine(53957);
            }
            dataHeader.nextWrapper = name;
            dataHeader = name;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddAssembly(BuilderSerializer lineAvailable, OptionsInvoker managerInitialized, MenuLoader activeMessage,
        Boolean lastPropStore) {
            // Increments the invoker's AttachSymbol before building the node, so the invoker
            // changes even though the node never reads that member. CopyMethod does the same.
            managerInitialized.AttachSymbol = managerInitialized.AttachSymbol + PaneManagerContextEditor.SaveLine(53961);
            DialogOptions name = new DialogOptions((RegistryTable)PaneManagerContextEditor.SaveLine(53965));
            name.lastPropStore = lineAvailable.ResolveNetwork();
            name.childVariable = new ActionEventArgs(managerInitialized.SortRegistry);
            name.messageCollection = managerInitialized.DetachClient;
            name.activeManager = managerInitialized.LoadCommand;
            name.addressAvailable = managerInitialized.EditView;
            name.currentName = managerInitialized.FindIcon;
            name.categoryEnabled = managerInitialized.FreeActivator;
            name.childAddress = (UInt32)PaneManagerContextEditor.SaveLine(53969);
            if ((Int32)activeMessage == PaneManagerContextEditor.SaveLine(53973)) {
                name.childAddress += (UInt32)PaneManagerContextEditor.SaveLine(53977);
            }
            if (lastPropStore) {
                name.childAddress += (UInt32)PaneManagerContextEditor.SaveLine(53981);
                // OpenQueue is masked by one constant and shifted left by another before being
                // added. Only the masked bits, moved to a fixed position, enter childAddress, and
                // only when lastPropStore is set.
                UInt32 number = (UInt32)(managerInitialized.OpenQueue & PaneManagerContextEditor.SaveLine(53985));
                name.childAddress += number << PaneManagerContextEditor.SaveLine(53989);
            }
            dataHeader.nextWrapper = name;
            dataHeader = name;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CopyMethod(BuilderSerializer lineAvailable, OptionsInvoker managerInitialized) {
            // Like AddAssembly, this changes the caller's invoker on every call through
            // AttachSymbol.
            managerInitialized.AttachSymbol = managerInitialized.AttachSymbol + PaneManagerContextEditor.SaveLine(53993);
            DialogOptions name = new DialogOptions((RegistryTable)PaneManagerContextEditor.SaveLine(53997));
            name.lastPropStore = lineAvailable.ResolveNetwork();
            name.childVariable = new ActionEventArgs(managerInitialized.SortRegistry);
            name.messageCollection = managerInitialized.PublishPane;
            name.activeManager = managerInitialized.FormatTeltanex;
            name.addressAvailable = managerInitialized.ProcessControl;
            name.rootUri = new FunctionEditor();
            name.rootUri.managerInitialized = managerInitialized.SaveEmulator;
            name.rootUri.activeMessage = managerInitialized.AddMethod;
            name.rootUri.lastPropStore = managerInitialized.ExtractSelection;
            name.rootUri.childVariable = managerInitialized.SavePage;
            name.rootUri.addressAvailable = PaneManagerContextEditor.SaveLine(54001);
            name.rootUri.lockMap = PaneManagerContextEditor.SaveLine(54005);
            name.rootUri.rootUri = PaneManagerContextEditor.SaveLine(54009) != 0;
            name.rootUri.currentName = managerInitialized.PublishProcess;
            name.rootUri.categoryEnabled = managerInitialized.PublishBookmark;
            name.rootUri.childAddress = PaneManagerContextEditor.SaveLine(54013) != 0;
            name.rootUri.logHeader = PaneManagerContextEditor.SaveLine(54017);
            name.rootUri.sessionEnabled = PaneManagerContextEditor.AttachDrive(54021);
            name.currentName = managerInitialized.FindIcon;
            name.categoryEnabled = managerInitialized.FreeActivator;
            dataHeader.nextWrapper = name;
            dataHeader = name;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DisposeGroup(ActionDictionary lineAvailable, OptionsInvoker managerInitialized, Boolean activeMessage,
        Boolean lastPropStore) {
            DialogOptions name = new DialogOptions((RegistryTable)PaneManagerContextEditor.SaveLine(54029));
            name.lastPropStore = lineAvailable;
            name.childVariable = new ActionEventArgs(managerInitialized.SortRegistry);
            // lastPropStore chooses the source of addressAvailable: ProcessControl when true,
            // EditView when false. FreeView makes the same choice.
            name.addressAvailable = lastPropStore ? managerInitialized.ProcessControl : managerInitialized.EditView;
            name.currentName = managerInitialized.FindIcon;
            name.categoryEnabled = managerInitialized.FreeActivator;
            // childAddress is not assigned first, so the constant is added to whatever the
            // DialogOptions constructor left in it.
            if (activeMessage) {
                name.childAddress += (UInt32)PaneManagerContextEditor.SaveLine(54033);
            }
            dataHeader.nextWrapper = name;
            dataHeader = name;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SaveAspect(ActivitySet lineAvailable, OptionsInvoker managerInitialized) {
            DialogOptions name = new DialogOptions((RegistryTable)PaneManagerContextEditor.SaveLine(54037));
            name.lastPropStore = lineAvailable;
            name.childVariable = new ActionEventArgs(managerInitialized.SortRegistry);
            name.addressAvailable = managerInitialized.EditView;
            name.currentName = managerInitialized.FindIcon;
            name.categoryEnabled = managerInitialized.FreeActivator;
            // ORing sets the constant's bits without carrying into other bits, whatever the
            // constructor left in childAddress.
            name.childAddress = name.childAddress | (UInt32)PaneManagerContextEditor.SaveLine(54041);
            dataHeader.nextWrapper = name;
            dataHeader = name;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void OrderComponent(ActivitySet lineAvailable, OptionsInvoker managerInitialized) {
            DialogOptions name = new DialogOptions((RegistryTable)PaneManagerContextEditor.SaveLine(54045));
            name.lastPropStore = lineAvailable;
            name.childVariable = new ActionEventArgs(managerInitialized.SortRegistry);
            name.messageCollection = managerInitialized.DetachClient;
            name.activeManager = managerInitialized.LoadCommand;
            name.addressAvailable = managerInitialized.EditView;
            name.lockMap = managerInitialized.NavigateAssembly;
            name.currentName = managerInitialized.FindIcon;
            name.categoryEnabled = managerInitialized.FreeActivator;
            dataHeader.nextWrapper = name;
            dataHeader = name;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ExitToolbar(ResourceEditor lineAvailable, OptionsInvoker managerInitialized) {
            DialogOptions name = new DialogOptions((RegistryTable)PaneManagerContextEditor.SaveLine(54049));
            // Only FreeActivator and an ActionEventArgs built from SortRegistry accompany the
            // ResourceEditor.
            name.lastPropStore = lineAvailable;
            name.childVariable = new ActionEventArgs(managerInitialized.SortRegistry);
            name.categoryEnabled = managerInitialized.FreeActivator;
            dataHeader.nextWrapper = name;
            dataHeader = name;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void EditBuilder(ResourceEditor lineAvailable) {
            DialogOptions name = new DialogOptions((RegistryTable)PaneManagerContextEditor.SaveLine(54053));
            name.lastPropStore = lineAvailable;
            // No invoker is passed, so childVariable is a fresh ActionEventArgs rather than one
            // built from SortRegistry.
            name.childVariable = new ActionEventArgs();
            dataHeader.nextWrapper = name;
            dataHeader = name;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FreeView(BuilderSerializer lineAvailable, OptionsInvoker managerInitialized, ActionEventArgs activeMessage, Boolean lastPropStore) {
            DialogOptions name = new DialogOptions((RegistryTable)PaneManagerContextEditor.SaveLine(54057));
            // Packs two values into an Object array stored as lastPropStore. The array's length
            // and both slot indexes come from SaveLine, so those values must agree for the writes
            // to stay in range.
            Object[] values = new Object[PaneManagerContextEditor.SaveLine(54061)];
            values[PaneManagerContextEditor.SaveLine(54065)] = lineAvailable.ResolveNetwork();
            // The one flag drives three choices: CheckAddin or NavigateAssembly here, a constant
            // for childAddress, and ProcessControl or EditView below. Those choices therefore
            // always stay in step.
            values[PaneManagerContextEditor.SaveLine(54069)] = lastPropStore ? managerInitialized.CheckAddin : managerInitialized.NavigateAssembly;
            name.lastPropStore = values;
            name.childVariable = new ActionEventArgs(managerInitialized.SortRegistry);
            name.childAddress = (UInt32)(lastPropStore ? PaneManagerContextEditor.SaveLine(54077) : PaneManagerContextEditor.SaveLine(54073));
            // Only lastPropStore and childVariable of this FunctionEditor are filled; its other
            // members keep the values its constructor gave them.
            name.rootUri = new FunctionEditor();
            name.rootUri.lastPropStore = managerInitialized.ExtractSelection;
            name.rootUri.childVariable = managerInitialized.SavePage;
            name.addressAvailable = lastPropStore ? managerInitialized.ProcessControl : managerInitialized.EditView;
            name.categoryEnabled = managerInitialized.FreeActivator;
            dataHeader.nextWrapper = name;
            dataHeader = name;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RemoveGroup(Double[] lineAvailable, OptionsInvoker managerInitialized) {
            // With no FreeActivator the call appends nothing, so the chain can hold fewer nodes
            // than there were recording calls. ShowConnection behaves the same way.
            if (managerInitialized.FreeActivator != null) {
                DialogOptions name = new DialogOptions((RegistryTable)PaneManagerContextEditor.SaveLine(54081));
                // The array holds FreeActivator and the Double array reference as received.
                Object[] values = new Object[PaneManagerContextEditor.SaveLine(54085)];
                values[PaneManagerContextEditor.SaveLine(54089)] = managerInitialized.FreeActivator;
                values[PaneManagerContextEditor.SaveLine(54093)] = lineAvailable;
                name.lastPropStore = values;
                name.categoryEnabled = managerInitialized.FreeActivator;
                name.childVariable = new ActionEventArgs(managerInitialized.SortRegistry);
                dataHeader.nextWrapper = name;
                dataHeader = name;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ShowConnection(OptionsInvoker lineAvailable) {
            if (lineAvailable.FreeActivator != null) {
                DialogOptions name = new DialogOptions((RegistryTable)PaneManagerContextEditor.SaveLine(54097));
                name.lastPropStore = lineAvailable.FreeActivator;
                name.categoryEnabled = lineAvailable.FreeActivator;
                name.childVariable = new ActionEventArgs(lineAvailable.SortRegistry);
                dataHeader.nextWrapper = name;
                dataHeader = name;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SelectProcess(OptionsInvoker lineAvailable) {
            // There is no null check here, so a null FreeActivator is stored in the node.
            DialogOptions name = new DialogOptions((RegistryTable)PaneManagerContextEditor.SaveLine(54101));
            name.lastPropStore = lineAvailable.FreeActivator;
            name.categoryEnabled = lineAvailable.FreeActivator;
            name.childVariable = new ActionEventArgs(lineAvailable.SortRegistry);
            dataHeader.nextWrapper = name;
            dataHeader = name;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DetachVector(Double[] lineAvailable, Double[] managerInitialized, OptionsInvoker activeMessage,
        TextFileService lastPropStore) {
            DialogOptions name = new DialogOptions((RegistryTable)PaneManagerContextEditor.SaveLine(54105));
            // Stores the TextFileService and both Double arrays in one Object array, in slots
            // chosen by SaveLine.
            Object[] values = new Object[PaneManagerContextEditor.SaveLine(54109)];
            values[PaneManagerContextEditor.SaveLine(54113)] = lastPropStore;
            values[PaneManagerContextEditor.SaveLine(54117)] = managerInitialized;
            values[PaneManagerContextEditor.SaveLine(54121)] = lineAvailable;
            name.lastPropStore = values;
            name.childVariable = new ActionEventArgs(activeMessage.SortRegistry);
            // These members are read into the node before the reset below, so the node keeps the
            // invoker state that was in force before this call.
            name.addressAvailable = activeMessage.EditView;
            name.currentName = activeMessage.FindIcon;
            name.categoryEnabled = activeMessage.FreeActivator;
            dataHeader.nextWrapper = name;
            dataHeader = name;
            // After recording, the invoker's EditView, ProcessControl and FindIcon get fixed
            // values and FreeActivator becomes null. Later nodes built from the same invoker see
            // these values, and RemoveGroup and ShowConnection append nothing until FreeActivator
            // is set again.
            activeMessage.EditView = PaneManagerContextEditor.AttachDrive(54125);
            activeMessage.ProcessControl = PaneManagerContextEditor.AttachDrive(54133);
            activeMessage.FindIcon = (PdfBlendMode)PaneManagerContextEditor.SaveLine(54141);
            activeMessage.FreeActivator = null;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BuildBitmap(OptionsInvoker lineAvailable, TextFileService managerInitialized) {
            // Leaves the invoker untouched and stores the TextFileService directly rather than
            // inside an array.
            DialogOptions name = new DialogOptions((RegistryTable)PaneManagerContextEditor.SaveLine(54145));
            name.lastPropStore = managerInitialized;
            name.childVariable = new ActionEventArgs();
            name.addressAvailable = lineAvailable.EditView;
            name.currentName = lineAvailable.FindIcon;
            name.categoryEnabled = lineAvailable.FreeActivator;
            dataHeader.nextWrapper = name;
            dataHeader = name;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void QuoteComponent() {
            // Appends a node that carries only its kind, with nothing read from arguments or
            // state.
            DialogOptions name = new DialogOptions((RegistryTable)PaneManagerContextEditor.SaveLine(54149));
            dataHeader.nextWrapper = name;
            dataHeader = name;
        }
    }
}
