/*
 * Builds a static table of XmlFileDesigner entries and serves several PluginManager hooks from it.
 * TestOutline fills a TextFileCollection by resolving each entry through the caller's SaveAspect,
 * unless a flag bit in the entry is set. ExtractTemplate registers, in order, ActivityCollection,
 * DatabaseConverter, two CopyLine items, and then the table entries in two runs separated by a
 * HidePartition(null) call. AddAspect and DeployNode answer a few codes themselves and hand every
 * other code to ServerConverter. QuoteWindow writes each node's AddAssembly byte from
 * ImageAttribute.EditView; ActivityCollection.ToggleDatabase reads that byte.
 */
using DevExpress.XtraBars;
using DevExpress.XtraTreeList.Nodes;
using MivaFen;
using MivaFen.Inspector;

namespace MivaFen.Inspector {
    internal class OutlineAttribute : PluginManager {
        /// <summary>
        /// Filled once by the static constructor and read by index in TestOutline and
        /// ExtractTemplate. Array slots that are never assigned stay null, so every read assumes
        /// its slot was filled.
        /// </summary>
        internal static XmlFileDesigner[] sessionDisposed;
        internal const int firstPath = 0x00;
        internal const int lineHeader = 0x01;
        internal const int reasonPosition = 0x02;
        internal const int nameCount = 0x03;
        internal const int currentCategory  = 0x04;
        internal const int currentSyncObject = 0x05;
        internal const int pathCount = 0x06;
        internal const int windowSet = 0x07;
        internal const int captionCache = 0x08;
        internal const int lastUrl = 0x09;
        /// <summary>
        /// childContainer has the same value, 0x05, as currentSyncObject, so the two compare equal.
        /// </summary>
        internal const int childContainer  = 0x05; 

        /// <summary>
        /// Sets flags and two enum-typed settings declared in the PluginManager base chain; the
        /// class is not partial, so they cannot be declared here. Each bool is true when its
        /// SaveLine value is nonzero. The last two ints are cast straight to ClientResolver and
        /// DiskSettings, and C# enum casts never check the range.
        /// </summary>
        internal OutlineAttribute () {
            this.childVariable = PaneManagerContextEditor.SaveLine(1477664) != 0;
            this.messageCollection = PaneManagerContextEditor.SaveLine(1477668) != 0;
            this.activeManager = PaneManagerContextEditor.SaveLine(1477672) != 0;
            this.addressAvailable = PaneManagerContextEditor.SaveLine(1477676) != 0;
            this.lockMap = PaneManagerContextEditor.SaveLine(1477680) != 0;
            this.rootUri = PaneManagerContextEditor.SaveLine(1477684) != 0;
            this.currentName = PaneManagerContextEditor.SaveLine(1477688) != 0;
            this.childAddress = PaneManagerContextEditor.SaveLine(1477692) != 0;
            this.categoryEnabled = PaneManagerContextEditor.SaveLine(1477696) != 0;
            this.activeMessage = (ClientResolver)PaneManagerContextEditor.SaveLine(1477700);
            this.managerInitialized = (DiskSettings)PaneManagerContextEditor.SaveLine(1477704);
        }

        /// <summary>
        /// Runs once, before the type is first used, so sessionDisposed is ready before any
        /// instance hook indexes it.
        /// </summary>
        static OutlineAttribute () {
            // Both the array length and each slot index below come from SaveLine. Any slot not
            // covered by the nine assignments keeps null.
            var designers = new XmlFileDesigner [PaneManagerContextEditor.SaveLine(1477708)];
            // Each entry is built from StubLayout.AttachDrive over four uint values plus a
            // TeltanexInvoker value. TestOutline and ExtractTemplate later read the entry's
            // SaveLine and RebuildAddin members.
            designers [PaneManagerContextEditor.SaveLine(1477712)] = 
                new XmlFileDesigner(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1477716), (uint)PaneManagerContextEditor.SaveLine(1477720), (uint)PaneManagerContextEditor.SaveLine(1477724), (uint)PaneManagerContextEditor.SaveLine(1477728)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1477732));
            designers [PaneManagerContextEditor.SaveLine(1477736)] = 
                new XmlFileDesigner(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1477740), (uint)PaneManagerContextEditor.SaveLine(1477744), (uint)PaneManagerContextEditor.SaveLine(1477748), (uint)PaneManagerContextEditor.SaveLine(1477752)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1477756));
            designers [PaneManagerContextEditor.SaveLine(1477760)] = 
                new XmlFileDesigner(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1477764), (uint)PaneManagerContextEditor.SaveLine(1477768), (uint)PaneManagerContextEditor.SaveLine(1477772), (uint)PaneManagerContextEditor.SaveLine(1477776)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1477780));
            designers [PaneManagerContextEditor.SaveLine(1477784)] = 
                new XmlFileDesigner(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1477788), (uint)PaneManagerContextEditor.SaveLine(1477792), (uint)PaneManagerContextEditor.SaveLine(1477796), (uint)PaneManagerContextEditor.SaveLine(1477800)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1477804));
            designers [PaneManagerContextEditor.SaveLine(1477808)] = 
                new XmlFileDesigner(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1477812), (uint)PaneManagerContextEditor.SaveLine(1477816), (uint)PaneManagerContextEditor.SaveLine(1477820), (uint)PaneManagerContextEditor.SaveLine(1477824)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1477828));
            designers [PaneManagerContextEditor.SaveLine(1477832)] = 
                new XmlFileDesigner(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1477836), (uint)PaneManagerContextEditor.SaveLine(1477840), (uint)PaneManagerContextEditor.SaveLine(1477844), (uint)PaneManagerContextEditor.SaveLine(1477848)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1477852));
            designers [PaneManagerContextEditor.SaveLine(1477856)] = 
                new XmlFileDesigner(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1477860), (uint)PaneManagerContextEditor.SaveLine(1477864), (uint)PaneManagerContextEditor.SaveLine(1477868), (uint)PaneManagerContextEditor.SaveLine(1477872)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1477876));
            designers [PaneManagerContextEditor.SaveLine(1477880)] = 
                new XmlFileDesigner(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1477884), (uint)PaneManagerContextEditor.SaveLine(1477888), (uint)PaneManagerContextEditor.SaveLine(1477892), (uint)PaneManagerContextEditor.SaveLine(1477896)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1477900));
            designers [PaneManagerContextEditor.SaveLine(1477904)] = 
                new XmlFileDesigner(StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1477908), (uint)PaneManagerContextEditor.SaveLine(1477912), (uint)PaneManagerContextEditor.SaveLine(1477916), (uint)PaneManagerContextEditor.SaveLine(1477920)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1477924));
            // The field is assigned only after all nine slots are filled, so no reader can see a
            // partly built table through it.
            OutlineAttribute.sessionDisposed = designers;
        }

        /// <summary>
        /// Builds a new TextFileCollection on each call and fills its array in place; the returned
        /// object owns that array. The loop bound is the collection's length, so sessionDisposed
        /// must have at least that many entries, or indexing it throws IndexOutOfRangeException.
        /// </summary>
        internal override object TestOutline (MethodHelper lineAvailable) {
            var collection = new TextFileCollection ();
            for (int index = PaneManagerContextEditor.SaveLine(1477448); index < collection.NavigateXmlFile.Length; index += PaneManagerContextEditor.SaveLine(1477460)) {
                int [] values = collection.NavigateXmlFile;
                int value;
                // If the masked RebuildAddin bits are all zero, the entry's SaveLine member goes
                // through int to TeltanexSite and is resolved by the caller's
                // SaveAspect.ReduceDialog. If any masked bit is set, a fixed value is used
                // instead. Example: RebuildAddin 0b0110 under a mask of 0b0010 gives a nonzero
                // result, so the else branch runs.
                if (((int)sessionDisposed [index].RebuildAddin & PaneManagerContextEditor.SaveLine(1477452)) == 0) {
                    value = lineAvailable.SaveAspect.ReduceDialog ((TeltanexSite)(int)OutlineAttribute.sessionDisposed [index].SaveLine);
                } else {
                    value = PaneManagerContextEditor.SaveLine(1477456);
                }
                int position = index;
                values [position] = value;
            }
            return collection;
        }

        /// <summary>
        /// Registration order is fixed here: two partition objects, then two CopyLine items, then
        /// table entries up to the first bound, then HidePartition(null), then the remaining
        /// entries.
        /// </summary>
        internal override void ExtractTemplate (StubLoader lineAvailable) {
            lineAvailable.ExitAssistant.HidePartition (new ActivityCollection ());
            lineAvailable.ExitAssistant.HidePartition (new DatabaseConverter ());
            lineAvailable.ExitAssistant.CopyLine (StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1477464), (uint)PaneManagerContextEditor.SaveLine(1477468), (uint)PaneManagerContextEditor.SaveLine(1477472), (uint)PaneManagerContextEditor.SaveLine(1477476)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1477480), (uint)PaneManagerContextEditor.SaveLine(1477484));
            lineAvailable.ExitAssistant.CopyLine (StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1477488), (uint)PaneManagerContextEditor.SaveLine(1477492), (uint)PaneManagerContextEditor.SaveLine(1477496), (uint)PaneManagerContextEditor.SaveLine(1477500)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1477504), (uint)PaneManagerContextEditor.SaveLine(1477508));
            // Both while loops share index. The second loop resumes where the first stopped, so
            // resetting index between them would register entries twice or skip them.
            int index = PaneManagerContextEditor.SaveLine(1477512);
            while (index < PaneManagerContextEditor.SaveLine(1477524)) {
                // Each JoinEmulator call passes the entry's SaveLine and RebuildAddin members plus
                // a third uint. The second loop reads its third argument from a different SaveLine
                // value.
                lineAvailable.ExitAssistant.JoinEmulator (OutlineAttribute.sessionDisposed [index].SaveLine, OutlineAttribute.sessionDisposed [index].RebuildAddin, (uint)PaneManagerContextEditor.SaveLine(1477516));
                index += PaneManagerContextEditor.SaveLine(1477520);
            }
            lineAvailable.ExitAssistant.HidePartition (null);
            while (index < PaneManagerContextEditor.SaveLine(1477536)) {
                lineAvailable.ExitAssistant.JoinEmulator (OutlineAttribute.sessionDisposed [index].SaveLine, OutlineAttribute.sessionDisposed [index].RebuildAddin, (uint)PaneManagerContextEditor.SaveLine(1477528));
                index += PaneManagerContextEditor.SaveLine(1477532);
            }
        }

        /// <summary>
        /// Adds one CopyLine item and then one ReplaceTextFile item to the same ExitAssistant, in
        /// that order. Each item gets a StubLayout.AttachDrive result built from four uint values.
        /// </summary>
        internal override void OpenQueue (StubLoader lineAvailable) {
            lineAvailable.ExitAssistant.CopyLine (StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1477540), (uint)PaneManagerContextEditor.SaveLine(1477544), (uint)PaneManagerContextEditor.SaveLine(1477548), (uint)PaneManagerContextEditor.SaveLine(1477552)), (TeltanexInvoker)PaneManagerContextEditor.SaveLine(1477556), (uint)PaneManagerContextEditor.SaveLine(1477560));
            lineAvailable.ExitAssistant.ReplaceTextFile (StubLayout.AttachDrive((uint)PaneManagerContextEditor.SaveLine(1477564), (uint)PaneManagerContextEditor.SaveLine(1477568), (uint)PaneManagerContextEditor.SaveLine(1477572), (uint)PaneManagerContextEditor.SaveLine(1477576)));
        }

        /// <summary>
        /// Both out parameters are assigned on every path. The listed cases set them directly, and
        /// the default passes them through to ServerConverter.ReplaceTextFile.
        /// </summary>
        internal override bool AddAspect (MethodSettings lineAvailable, int managerInitialized, out int activeMessage, out int lastPropStore) {
            int code = managerInitialized;
            // Case labels are offsets from a base. A managerInitialized of base + 6 selects case
            // 6. The values base + 3, base + 4 and base + 5, anything below the base and anything
            // above base + 7 fall to the default.
            switch (code - PaneManagerContextEditor.SaveLine(1477580)) {
                case 0:
                    activeMessage = PaneManagerContextEditor.SaveLine(1477584);
                    lastPropStore = PaneManagerContextEditor.SaveLine(1477588);
                    return PaneManagerContextEditor.SaveLine(1477592) != 0;
                case 1:
                    activeMessage = PaneManagerContextEditor.SaveLine(1477596);
                    lastPropStore = PaneManagerContextEditor.SaveLine(1477600);
                    return PaneManagerContextEditor.SaveLine(1477604) != 0;
                case 2:
                    activeMessage = PaneManagerContextEditor.SaveLine(1477608);
                    lastPropStore = PaneManagerContextEditor.SaveLine(1477612);
                    return PaneManagerContextEditor.SaveLine(1477616) != 0;
                case 6:
                    activeMessage = PaneManagerContextEditor.SaveLine(1477620);
                    lastPropStore = PaneManagerContextEditor.SaveLine(1477624);
                    return PaneManagerContextEditor.SaveLine(1477628) != 0;
                case 7:
                    activeMessage = PaneManagerContextEditor.SaveLine(1477632);
                    lastPropStore = PaneManagerContextEditor.SaveLine(1477636);
                    return PaneManagerContextEditor.SaveLine(1477640) != 0;
                default:
                    return ServerConverter.ReplaceTextFile (lineAvailable, managerInitialized, out activeMessage, out lastPropStore);
            }
        }

        /// <summary>
        /// If AddinContext.RemoveGroup accepts ServerConverter.DisposeMethod's mapping of the code,
        /// a fixed answer is returned. Only the fallback path uses activeMessage, forwarding it
        /// with the other arguments to ServerConverter.HidePartition.
        /// </summary>
        internal override bool DeployNode (MethodSettings lineAvailable, int managerInitialized, int activeMessage, out int lastPropStore) {
            if (AddinContext.RemoveGroup (ServerConverter.DisposeMethod (managerInitialized))) {
                lastPropStore = PaneManagerContextEditor.SaveLine(1477644);
                return PaneManagerContextEditor.SaveLine(1477648) != 0;
            } else {
                return ServerConverter.HidePartition(lineAvailable, managerInitialized, activeMessage, out lastPropStore);
            }
        }

        /// <summary>
        /// Loops over the first ExitToolbar nodes of OrderComponent, so that array must hold at
        /// least that many entries. The loop's start and step come from SaveLine.
        /// </summary>
        internal override void QuoteWindow (MethodHelper lineAvailable, PackageSettings managerInitialized, NetworkDictionary activeMessage) {
            int managerSwitch = managerInitialized.ExitToolbar;
            VectorTree [] renderWorkflow = managerInitialized.OrderComponent;
            for (int i = PaneManagerContextEditor.SaveLine(1477652); i < managerSwitch; i += PaneManagerContextEditor.SaveLine(1477656)) {
                SearchControl (renderWorkflow [i]);
            }
        }

        /// <summary>
        /// Sets the node's AddAssembly byte from its JoinEmulator code. ImageAttribute.EditView
        /// maps the code, the mask keeps chosen bits, and the byte cast drops everything above the
        /// low eight bits.
        /// </summary>
        private void SearchControl (VectorTree lineAvailable) {
            int nodeCode = lineAvailable.JoinEmulator;
            int moreStatus = ImageAttribute.EditView(nodeCode);

            lineAvailable.AddAssembly = (byte)(moreStatus & PaneManagerContextEditor.SaveLine(1477660));
        }
    }
}
