/*
 * DeviceCollection reads the common StubInfo header, then parses one subtable at each offset in
 * that header, choosing the parser from the header's type word. SplitDisk asks each parsed
 * subtable in turn and stops at the first one that answers true. VectorEditor holds only
 * constants; their values 1 to 9 match the type numbers handled by the switch.
 */
namespace MivaFen.Xamarin.Android {
    using System.IO;
    using MivaFen.Graphics;

    internal class DeviceCollection : StubInfo {
        private OutlineHelper[] width;
        internal DeviceCollection() : base() {
        }
        internal OutlineHelper[] ExitRegistry {
            get {
                return this.width;
            }
        }

        internal static DeviceCollection ResolveCommand(Stream windowSet, int currentHandler, PaneEditor activeTimer) {
            long widthOffset = windowSet.Position;
            var result = new DeviceCollection();
            if (currentHandler > 0)
                result.IsValid = widthOffset + currentHandler <= windowSet.Length;
            StubInfo.ConnectDialog(result, windowSet);

            ushort lookupFlag = 0;
            result.width = new OutlineHelper[result.nodePosition.Length];
            for (int i = 0; i < result.nodePosition.Length; i++) {
                // Offsets in nodePosition are relative to widthOffset, the position on entry,
                // because ConnectDialog has already moved the stream past the header.
                windowSet.Seek(widthOffset + result.nodePosition[i], SeekOrigin.Begin);
                switch (result.previousQuery) {
                    case 1: result.width[i] = Component.ResolveCommand(windowSet); break;
                    case 2: result.width[i] = OutlineLayout.ResolveCommand(windowSet); break;
                    case 3: result.width[i] = ToolbarSet.ResolveCommand(windowSet); break;
                    case 4: result.width[i] = ImageAttribute.ResolveCommand(windowSet); break;
                    case 5: result.width[i] = PartitionScope.ResolveCommand(windowSet); break;
                    case 6: result.width[i] = ToolboxSerializer.ResolveCommand(windowSet); break;
                    case 7: result.width[i] = PackageFactory.ResolveCommand(windowSet, null); break;
                    case 8: result.width[i] = ViewToken.ResolveCommand(windowSet, null); break; 
                    // Type 9 wraps another subtable. Its parser reports the inner type through
                    // lookupFlag, and that value, not 9, is what gets stored in HidePage.
                    case 9: result.width[i] = ToolbarSettings.ResolveCommand(windowSet, activeTimer, out lookupFlag); break;
                    default: break;
                }
                // Unknown types leave a null entry, which SplitDisk skips.
                if (result.width[i] != null)
                    result.width[i].HidePage = result.previousQuery == 9 ? lookupFlag : result.previousQuery;
            }

            return result;
        }

        internal override bool CopyBookmark() {
            return false;
        }

        /// <summary>
        /// Returns false when the array is empty or when every entry is null or answers false.
        /// </summary>
        internal override bool SplitDisk(int windowSet) {
            bool result = false;
            for (int i = 0; i < this.width.Length; i++) {
                if (this.width[i] == null)
                    continue;
                result = this.width[i].SplitDisk(windowSet);
                if (result)
                    break;
            }
            return result;
        }

        public override string ToString() {
            string str = TextFileStack.ShowDomain(131197);
            return str;
        }
    }

    internal class VectorEditor {
        internal const ushort versionCache = 1;
        internal const ushort currentHandler = 2;
        internal const ushort activeTimer = 3; 
        internal const ushort optionsCount = 4;  
        internal const ushort sessionSet = 5;
        internal const ushort nodeCache = 6;
        internal const ushort lastWrapper = 7;
        internal const ushort lineDisposed = 8;
        internal const ushort containerPosition = 9; 
    }
}
