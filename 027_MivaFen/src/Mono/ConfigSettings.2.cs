/*
 * Builds typed records from byte regions read through logCount, and each ConfigScope subclass
 * parses its region once, in its constructor, via ResolveAspect. Each reader passes a start offset
 * (activeNode or a point after it) to logCount.CleanDockingPane. It then has ConnectIcon copy a
 * fixed count of bytes into a buffer and pulls fields out at fixed offsets with
 * ActivityHelper.InsertEmulator or ResolveToolbox. StubSettings keeps three-value records keyed by
 * their first value, ConfigOptions yields a kind plus a Component or a byte payload,
 * TextFileInvoker keeps raw four-byte records, and ActivitySettings unpacks one fourteen-byte
 * block. SelectionAttribute adjusts what filterHeader.EditDrive returns for two ReplaceGroup
 * values.
 */
using System.Collections.Generic;
using MivaFen;

namespace MivaFen.Mono {
    /// <summary>
    /// Holds records laid out as a two-byte count at activeNode, followed by that many six-byte
    /// entries starting two bytes later.
    /// </summary>
    internal sealed class StubSettings : ConfigScope {
        static StubSettings() {
            urlInstance = 1667523942;
        }

        /// <summary>
        /// Maps each record's boxed first value to its int[3]; a repeated first value replaces the
        /// earlier record.
        /// </summary>
        private readonly Dictionary<object, object> initializeTag = new Dictionary<object, object>();

        internal StubSettings(PackageStack contextString, int argsNodes) : base(contextString, argsNodes) {
            ResolveAspect();
        }

        internal int ClearServer { get; private set; }

        /// <summary>
        /// Reverse lookup: scans the records for one whose third value equals selector and returns
        /// that record's first value, or selector itself if none matches. With record {5, 9, 40},
        /// AttachConfig(40) gives 5 and AttachConfig(41) gives 41.
        /// </summary>
        internal int AttachConfig(int selector) {
            var keys = (IEnumerator<object>)this.initializeTag.Keys.GetEnumerator();
            while (keys.MoveNext()) {
                var config = (int[])this.initializeTag[keys.Current];
                if (selector == Enable(config)) {
                    return AttachConfig(config);
                }
            }
            return selector;
        }

        /// <summary>
        /// Returns the second value of the record keyed by selector; the Dictionary indexer throws
        /// KeyNotFoundException when no record has that first value.
        /// </summary>
        internal int ReduceResource(int selector) {
            return ReduceResource((int[])this.initializeTag[selector]);
        }

        /// <summary>
        /// Same keyed lookup as ReduceResource, but returns the third value.
        /// </summary>
        internal int Enable(int selector) {
            return Enable((int[])this.initializeTag[selector]);
        }

        private void ResolveAspect() {
            var remote = new byte[8];

            logCount.CleanDockingPane(activeNode);
            logCount.ConnectIcon(remote, 0, 2);
            // The count is masked to sixteen bits, so the loop below runs between 0 and 65535
            // times.
            ClearServer = ActivityHelper.InsertEmulator(remote, 0) & 65535;
            
            // Entries start right after the two count bytes, and each pass reuses the first six
            // bytes of remote, taking values at offsets 0, 2 and 4.
            var config = activeNode + 2;
            logCount.CleanDockingPane(config);
            for (int i = 0; i < ClearServer; i++) {
                logCount.ConnectIcon(remote, 0, 6);
                var c = new int[3];
                c[0] = AttachConfig(remote);
                c[1] = ReduceResource(remote);
                c[2] = Enable(remote);
                // Keyed by the first value, which is what ReduceResource and Enable look up by.
                initializeTag[c[0]] = c;
            }
        }

        private static int AttachConfig(byte[] helper) {
            return ActivityHelper.InsertEmulator(helper, 0);
        }

        private static int ReduceResource(byte[] helper) {
            return ActivityHelper.InsertEmulator(helper, 2);
        }

        private static int Enable(byte[] helper) {
            return ActivityHelper.InsertEmulator(helper, 4);
        }

        private static int AttachConfig(int[] helper) {
            return helper[0];
        }

        private static int ReduceResource(int[] helper) {
            return helper[1];
        }

        private static int Enable(int[] helper) {
            return helper[2];
        }
    }

    /// <summary>
    /// Reads eleven bytes at activeNode. Byte 0 selects the kind; for kind 1 the value at offset 3
    /// selects HideTeltanex, and for kind 2 it is the length of a payload read into AllocateMethod.
    /// </summary>
    internal sealed class ConfigOptions : ConfigScope {
        static ConfigOptions() {
            urlInstance = 1668246642;
        }

        internal ConfigOptions(PackageStack contextString, int argsNodes) : base(contextString, argsNodes) {
            ResolveAspect();
        }

        internal ViewOptions CloseDockingPane { get; private set; }
        internal Component HideTeltanex { get; private set; }
        internal byte[] AllocateMethod { get; private set; }

        private void ResolveAspect() {
            var remote = new byte[256];
            logCount.CleanDockingPane(activeNode);
            logCount.ConnectIcon(remote, 0, 11);

            // Any other kind leaves all three properties at their defaults, with AllocateMethod
            // null.
            switch (remote[0]) {
                case 1:
                    CloseDockingPane = ViewOptions.firstNode;
                    // Only 16, 17, 18 and 20 map to specific members; any other value, 19
                    // included, falls back to Component.lastCaption.
                    switch (ActivityHelper.ResolveToolbox(remote, 3)) {
                        case 16:
                            HideTeltanex = Component.syncObjectHandle;
                            break;
                        case 17:
                            HideTeltanex = Component.firstNode;
                            break;
                        case 18:
                            HideTeltanex = Component.nodeInstance;
                            break;
                        case 20:
                            HideTeltanex = Component.handlerID;
                            break;
                        default:
                            HideTeltanex = Component.lastCaption;
                            break;
                    }
                    break;
                case 2:
                    CloseDockingPane = ViewOptions.syncObjectHandle;
                    var chars = ActivityHelper.ResolveToolbox(remote, 3);
                    // The payload must fit between activeNode + 3 and firstLine. With firstLine -
                    // activeNode = 20 the largest accepted length is 17, and a negative or larger
                    // value throws.
                    if (chars < 0 || chars > firstLine - activeNode - 3) {
                        throw new System.Exception();
                    }
                    AllocateMethod = new byte[chars];
                    // Reading restarts at activeNode + 3, so the payload begins inside the eleven
                    // bytes already read into remote.
                    logCount.CleanDockingPane(activeNode + 3);
                    logCount.ConnectIcon(AllocateMethod, 0, chars);
                    break;
            }
        }
    }

    /// <summary>
    /// Splits the span from activeNode up to firstLine into four-byte records kept in
    /// displaySwitch, and reads fields of a record by its index.
    /// </summary>
    internal sealed class TextFileInvoker : ConfigScope {
        static TextFileInvoker() {
            urlInstance = 1668112752;
        }

        private readonly List<object> displaySwitch = new List<object>(10);

        internal TextFileInvoker(PackageStack contextString, int argsNodes) : base(contextString, argsNodes) {
            ResolveAspect();
        }

        internal int EnableAssembly { get; private set; }

        /// <summary>
        /// Takes InsertEmulator's value at offset 0 of the chosen record, masked to 0..65535; an
        /// index outside the list makes the List indexer throw ArgumentOutOfRangeException.
        /// </summary>
        internal int GenerateImage(int number) {
            return ActivityHelper.InsertEmulator((byte[])displaySwitch[number], 0) & 65535;
        }

        /// <summary>
        /// Byte 2 of the record, widened as unsigned to 0..255; CleanDockingPane below does the
        /// same for byte 3.
        /// </summary>
        internal short AllocateCondition(int number) {
            return (short)(((byte[])displaySwitch[number])[2] & 255);
        }

        internal short CleanDockingPane(int number) {
            return (short)(((byte[])displaySwitch[number])[3] & 255);
        }

        internal void ResolveAspect() {
            // Record count for the span: a 24-byte span gives 6.
            EnableAssembly = (firstLine - activeNode) / 4;
            logCount.CleanDockingPane(activeNode);

            // Each read gets a fresh array, so the stored records share no storage.
            for (int i = activeNode; i < firstLine; i += 4) {
                var each = new byte[4];
                logCount.ConnectIcon(each, 0, 4);
                displaySwitch.Add(each);
            }
        }
    }

    /// <summary>
    /// Wraps DriveTree so results of filterHeader.EditDrive are adjusted for ReplaceGroup values 3
    /// and 4.
    /// </summary>
    internal class SelectionAttribute : DriveTree {
        protected internal SelectionAttribute(AspectFactory allocateValues, TemplateSite firstNode) : base(allocateValues, firstNode) {
            CloseCondition();
        }

        internal static AspectFactory FormatSelection(AspectFactory allocateValues, TemplateSite firstNode) {
            return new SelectionAttribute(allocateValues, firstNode);
        }

        /// <summary>
        /// pageWidth w is 2 raised to filterHeader.FreeDeployment(left), and pageHeight h is three
        /// eighths of it. For ReplaceGroup 3, each rootTimer entry v becomes (v + w/2 - h) * 2 -
        /// w/2, with w/2 and h truncated to int; w = 256, h = 96, v = 100 steps through 228, 132
        /// and 264 to 136. ReplaceGroup 4 casts the delegated result to ReferenceSet, throwing
        /// InvalidCastException for another type. Other values return rect without calling
        /// filterHeader.
        /// </summary>
        internal override ResourceList CopyControl(ResourceList rect, int left) {
            var rotation = rect.ReplaceGroup;
            var pageWidth = System.Math.Pow(2, filterHeader.FreeDeployment(left));
            var pageHeight = pageWidth * 0.375;
            switch (rotation) {
                case 3:
                    var editTeltanex = (FunctionSite)filterHeader.EditDrive(rect, left);
                    for (int i = 0; i < editTeltanex.rootTimer.Length; i++) {
                        var value = editTeltanex.rootTimer[i];
                        value += (int)(pageWidth / 2);
                        value -= (int)pageHeight;
                        value *= 2;
                        value -= (int)(pageWidth / 2);
                        editTeltanex.rootTimer[i] = value;
                    }
                    // Entries were changed in place in the object filterHeader returned, and that
                    // object replaces rect.
                    rect = editTeltanex;
                    break;
                case 4:
                    rect = (ReferenceSet)filterHeader.EditDrive(rect, left);
                    break;
            }
            return rect;
        }

        /// <summary>
        /// Routes EditDrive through CopyControl so both entry points apply the same adjustment.
        /// </summary>
        internal override ResourceList EditDrive(ResourceList just, int left) {
            return CopyControl(just, left);
        }

        /// <summary>
        /// Only cancelInitialized 1 or 3 is accepted; any other value throws a plain
        /// System.Exception, so no instance is built in another state.
        /// </summary>
        private void CloseCondition() {
            if (cancelInitialized != 1 && cancelInitialized != 3) {
                throw new System.Exception();
            }
        }
    }

    /// <summary>
    /// Reads one fourteen-byte block at activeNode: ResolveToolbox values at offsets 0 and 4, an
    /// InsertEmulator value at 8, then single bytes 10 through 13.
    /// </summary>
    internal sealed class ActivitySettings : ConfigScope {
        internal short outputList;
        internal short nodePosition;
        internal long nodeAvailable;
        internal bool colorCount;
        internal int filterHeader;
        internal bool rootTimer;
        internal long variableCollection;

        static ActivitySettings() {
            urlInstance = 69686472;
        }

        internal ActivitySettings(PackageStack contextString, int argsNodes) : base(contextString, argsNodes) {
            ResolveAspect();
        }

        internal void ResolveAspect() {
            var remote = new byte[14];
            logCount.CleanDockingPane(activeNode);
            logCount.ConnectIcon(remote, 0, 14);

            nodeAvailable = ActivityHelper.ResolveToolbox(remote, 0);
            variableCollection = ActivityHelper.ResolveToolbox(remote, 4);
            filterHeader = ActivityHelper.InsertEmulator(remote, 8);
            // Bytes 10 and 11 are widened as unsigned, so each ranges 0..255.
            outputList = (short)(remote[10] & 255);
            nodePosition = (short)(remote[11] & 255);
            // True only when byte 12 is zero.
            rootTimer = remote[12] == 0;
            // True only when byte 13 is exactly 1; any other value, such as 2, gives false.
            colorCount = remote[13] == 1 ? true : false;
        }
    }

    /// <summary>
    /// Plain field holder with no behavior of its own.
    /// </summary>
    internal class ProcessDictionary {
        internal uint syncObjectHandle;
        internal int firstNode;
        internal int nodeInstance;
        internal uint handlerID;
        internal int nodeID;
        internal byte[] lastCaption;
        internal int optionsLength;
    }
}
