/*
 * Holds the state of one item, most of it packed into small bit fields. ResolveSelection fills the
 * packed generatorDisposed from the value in managerInitialized. Later accessors read or rewrite
 * parts of it: the low five bits as a category, bits 32 to 512 as flags, and bits 8 and up as a
 * value that only some categories carry. nextPath and addressInstance are packed the same way, and
 * several byte properties share two backing fields. The nested classes are small predicates and a
 * comparer built on these accessors.
 */
using System;

namespace MivaFen.Wpf
{
    internal class StreamContext
    {
        private byte logPosition;
        private Int32 managerInitialized;
        private Int32 pathHeader;
        private Int32 firstWindow;
        private Int32 lockMap;
        /// <summary>
        /// Packed layout: bits 0-4 hold a category from 0 to 31, and bits 5, 6, 7, 8 and 9 are flags.
        /// Bits 8 and up also hold a value whose meaning depends on the category, so bits 256 and
        /// 512 are shared.
        /// </summary>
        private Int16 generatorDisposed;
        /// <summary>
        /// nextPath flag bits: 2 for AllocateBuilder, 4 for SavePlugin, 8 for AttachBitmap, 16
        /// (currentNames) for DeployBuilder, 32 for ListStream and 64 for ToggleDevice.
        /// </summary>
        private Int16 nextPath;
        /// <summary>
        /// addressInstance packs a 3-bit value in bits 5 to 7, a flag at bit 16 and a 4-bit value
        /// in bits 0 to 3.
        /// </summary>
        private byte addressInstance;
        private byte filterMap;
        /// <summary>
        /// nextReason backs BuildResource, UncheckEditor, ReduceNode, PrintDrive and ViewAspect.
        /// nextHandler backs FindPage, ReduceMenuItem, ViewXmlFile and FindSymbol. A write through
        /// any of these properties shows up in all the others that share its field.
        /// </summary>
        private byte nextReason;
        private byte nextHandler;
        private Int32 keywordsList;

        internal StreamContext()
        {

        }

        /// <summary>
        /// Copies every field of the given instance, so the two start equal and then change
        /// independently; a null argument throws NullReferenceException.
        /// </summary>
        internal StreamContext(StreamContext logPosition)
        {
            DisablePackage(logPosition);
        }

        internal byte RegisterMemory
        {
            get { return logPosition; }
            set { logPosition = value; }
        }

        internal Int32 ListCondition
        {
            get { return managerInitialized; }
            set { managerInitialized = value; }
        }

        internal Int32 ClearDisk
        {
            get { return pathHeader; }
            set { pathHeader = value; }
        }

        internal Int32 UpdateWindow
        {
            get { return firstWindow; }
            set { firstWindow = value; }
        }

        internal Int32 UncheckGroup
        {
            get { return lockMap; }
            set { lockMap = value; }
        }

        internal Int16 CleanContext
        {
            get { return nextPath; }
            set { nextPath = value; }
        }

        internal byte OrderContext
        {
            get { return addressInstance; }
            set { addressInstance = value; }
        }

        internal byte CleanBuilder
        {
            get { return filterMap; }
            set { filterMap = value; }
        }

        internal byte BuildResource
        {
            get { return nextReason; }
            set { nextReason = value; }
        }

        internal byte FindPage
        {
            get { return nextHandler; }
            set { nextHandler = value; }
        }

        internal byte UncheckEditor
        {
            get { return nextReason; }
            set { nextReason = value; }
        }

        internal byte ReduceNode
        {
            get { return nextReason; }
            set { nextReason = value; }
        }

        internal byte ReduceMenuItem
        {
            get { return nextHandler; }
            set { nextHandler = value; }
        }

        internal byte PrintDrive
        {
            get { return nextReason; }
            set { nextReason = value; }
        }

        internal byte ViewXmlFile
        {
            get { return nextHandler; }
            set { nextHandler = value; }
        }

        internal byte ViewAspect
        {
            get { return nextReason; }
            set { nextReason = value; }
        }

        internal byte FindSymbol
        {
            get { return nextHandler; }
            set { nextHandler = value; }
        }

        internal Int32 DetachOutline
        {
            get { return keywordsList; }
            set { keywordsList = value; }
        }

        /// <summary>
        /// Used as bit 16 in nextPath, in addressInstance and in the buffer's lineSet.
        /// </summary>
        internal const Int32 currentNames = 16;

        public override string ToString()
        {
            return managerInitialized.ToString();
        }

        internal void DisablePackage(StreamContext logPosition)
        {
            managerInitialized = logPosition.managerInitialized;
            this.logPosition = logPosition.RegisterMemory;
            pathHeader = logPosition.ClearDisk;
            firstWindow = logPosition.firstWindow;
            lockMap = logPosition.lockMap;
            generatorDisposed = logPosition.generatorDisposed;
            nextPath = logPosition.nextPath;
            addressInstance = logPosition.addressInstance;
            filterMap = logPosition.filterMap;
            nextReason = logPosition.nextReason;
            nextHandler = logPosition.nextHandler;
            keywordsList = logPosition.keywordsList;
        }

        internal void ResolveSelection(BuilderStream logPosition)
        {
            // selectControl is the category; num collects the category plus flags for one write to
            // generatorDisposed. That write replaces the whole packed field, so bits set earlier
            // by ToggleActivator, SelectSolution or HideAddin are lost. Values below 128 end with
            // just the category and leave the buffer unchanged.
            Int32 selectControl = PaneTree.SelectControl(managerInitialized);
            Int32 num = selectControl;

            if (managerInitialized >= 128)
            {
                // Any value of 128 or more sets bit 1 on the buffer, whether or not the tests
                // below pass.
                logPosition.lineSet |= 1;
                // Only values that PaneTree.PrintDisk accepts get bit 32 and buffer bit 2. Some of
                // those then add 512, 256 or 64, and 847 also sets currentNames on the buffer.
                if (PaneTree.PrintDisk(managerInitialized))
                {
                    logPosition.lineSet |= 2;
                    num |= 32;
                    // Example: 8204 accepted by PrintDisk gives category | 32 | 512. If the
                    // category also passes DatabaseSettings.DisablePackage, the shifted
                    // TestAssembly value is ORed over those same upper bits.
                    if (managerInitialized == 8204)
                    {
                        num |= 512;
                    }
                    else if (managerInitialized == 8205)
                    {
                        num |= 256;
                    }
                    else if (CommandSet.CopyAddin(managerInitialized, 6155, 6157, 6159, 6159))
                    {
                        num |= 64;
                    }
                    else if (CommandSet.CopyAddin(managerInitialized, 917536, 917631))
                    {
                        num |= 64;
                    }
                    else if (managerInitialized == 847)
                    {
                        logPosition.lineSet |= currentNames;
                        num |= 64;
                    }
                }

                // Bit 128 and the upper-byte value come from the same test that CheckPath later
                // applies to the stored category.
                if (DatabaseSettings.DisablePackage(selectControl))
                {
                    num |= 128;
                    num |= PaneTree.TestAssembly(managerInitialized) << 8;
                }
            }
            // The cast keeps 16 bits, so a shifted value of 128 or more lands in the sign bit;
            // readers mask the result of >> 8 back to 8 bits.
            generatorDisposed = (Int16)num;
        }

        internal Int32 UncheckMethod()
        {
            return generatorDisposed & 31;
        }

        /// <summary>
        /// Replaces the category, keeps bits 32, 64 and 128, and clears bits 8 and up. The argument
        /// isn't masked, so a value above 31 also sets flag bits. Example: 419 (256+128+32+3) with
        /// 5 gives 5 | 160 = 165.
        /// </summary>
        internal void ToggleToolbar(Int32 logPosition)
        {
            generatorDisposed = (Int16)(logPosition | (generatorDisposed & 224));
        }

        internal Int32 RebuildTeltanex()
        {
            // Returns 0 for categories that CheckPath rejects, so a result of 0 doesn't tell a
            // missing value from a stored 0.
            if (!CheckPath()) { return 0; }
            return (generatorDisposed >> 8) & 0xFF;
        }

        internal void HideAddin(Int32 logPosition)
        {
            if (!CheckPath()) { return; }
            // Keeps the low byte (category and bits 32 to 128) and replaces everything above it.
            // Nothing is written for rejected categories.
            generatorDisposed = (Int16)((logPosition << 8) | (generatorDisposed & 255));
        }

        internal Boolean CheckPath()
        {
            // Tests the category stored now, so it follows later ToggleToolbar changes, not the
            // value ResolveSelection saw.
            return DatabaseSettings.DisablePackage(generatorDisposed & 31);
        }

        internal Boolean AttachBitmap()
        {
            return (nextPath & 8) != 0;
        }

        internal Boolean ChangeVector()
        {
            // Category 29 is the only one whose upper bits CopyForm and SelectSolution read or
            // write as an AspectEventArgs.
            return UncheckMethod() == 29;
        }

        internal AspectEventArgs CopyForm()
        {
            // Any other category reads as AspectEventArgs.logPosition, whatever its upper bits
            // hold.
            if (!ChangeVector()) { return AspectEventArgs.logPosition; }
            return (AspectEventArgs)(generatorDisposed >> 8);
        }

        internal void SelectSolution(AspectEventArgs logPosition)
        {
            if (!ChangeVector()) { return; }
            generatorDisposed = (Int16)(((Int32)logPosition << 8) | (generatorDisposed & 255));
        }

        internal void ToggleActivator()
        {
            // Sets the same bit 128 that ResolveSelection sets for categories passing
            // DatabaseSettings.DisablePackage; DockingPane reads it through RebuildOptions.
            generatorDisposed |= 128;
        }

        internal void NavigateReference()
        {
            // -129 has every bit set except 128, so only that flag is cleared.
            generatorDisposed &= (-129);
        }

        internal Boolean RebuildOptions()
        {
            return (generatorDisposed & 128) != 0;
        }

        internal Boolean ProcessRegistry()
        {
            return UncheckMethod() == 1;
        }

        /// <summary>
        /// The category test matters because bits 256 and 512 belong to the upper-byte value in
        /// other categories; only in category 1 are they read as these flags.
        /// </summary>
        internal Boolean ExitFunction()
        {
            return ProcessRegistry() && (generatorDisposed & 256) != 0;
        }

        internal Boolean IncreaseToolbar()
        {
            return ProcessRegistry() && (generatorDisposed & 512) != 0;
        }

        internal Boolean DisposeResource()
        {
            // True when either 256 or 512 is set, that is, when ExitFunction or IncreaseToolbar
            // would be true.
            return ProcessRegistry() && (generatorDisposed & (512 + 256)) != 0;
        }

        internal Boolean SavePlugin()
        {
            return (nextPath & 4) != 0;
        }

        internal Boolean ListStream()
        {
            return (nextPath & 32) != 0;
        }

        internal Boolean ToggleDevice()
        {
            return (nextPath & 64) != 0;
        }

        internal void EnableTextFile()
        {
            // -97 clears bits 32 and 64 together, so afterwards both ListStream and ToggleDevice
            // read false.
            nextPath &= (-97);
        }

        internal Boolean QuoteCommand()
        {
            // True only when bit 32 is set and bit 64 is clear.
            if (ListStream())
            {
                return !ToggleDevice();
            }
            return false;
        }

        internal Boolean SplitSelection()
        {
            // Combines two fields: bit 32 of the packed value from ResolveSelection, which the
            // currentNames bit of nextPath overrides.
            if ((generatorDisposed & 32) != 0)
            {
                return !DeployBuilder();
            }
            return false;
        }

        internal Boolean DeployBuilder()
        {
            return (nextPath & currentNames) != 0;
        }

        internal void OpenEmulator()
        {
            nextPath &= (~currentNames);
        }

        internal Boolean AllocateBuilder()
        {
            return (nextPath & 0x02) != 0;
        }

        internal Boolean UpdateStub()
        {
            // Like SplitSelection, but also false when bit 64 is set, as in a packed value where
            // ResolveSelection added 64 next to 32.
            if ((generatorDisposed & (32 + 64)) == 32)
            {
                return !DeployBuilder();
            }
            return false;
        }


        /// <summary>
        /// Same as the two-argument form with 0, so a change of UncheckGroup clears the low three
        /// bits of firstWindow.
        /// </summary>
        internal void RebuildMenu(Int32 logPosition)
        {
            RebuildMenu(logPosition, 0);
        }

        internal void RebuildMenu(Int32 logPosition, Int32 managerInitialized)
        {
            // Only a change of lockMap touches firstWindow: its low three bits become the second
            // argument's low three bits, and the rest stay. Example: firstWindow 45, lockMap 3 and
            // RebuildMenu(4, 10) give 40 | 2 = 42 and lockMap 4. Calling it again with 4 leaves
            // firstWindow at 42.
            if (lockMap != logPosition)
            {
                firstWindow = (firstWindow & (-8)) | (managerInitialized & 0x07);
            }
            lockMap = logPosition;
        }

        internal void ConnectMemory()
        {
            // -65 clears only bit 64 of the packed field, the bit ResolveSelection adds for some
            // accepted values.
            generatorDisposed &= (-65);
        }


        internal Int32 CleanWindow()
        {
            // Bits 5 to 7 of addressInstance, so the result is 0 to 7.
            return addressInstance >> 5;
        }

        internal Int32 ExitComponent()
        {
            // Returns the low nibble only when nextPath bit 4 and the addressInstance flag are
            // both set; otherwise it returns 1.
            if ((nextPath & 4) != 0)
            {
                if (GenerateCommand())
                {
                    return (addressInstance & 15);
                }
            }
            return 1;
        }

        internal Int32 FormatDrive()
        {
            // The reverse case: 0 while the flag is set, else the low nibble.
            if (GenerateCommand())
            {
                return 0;
            }
            return (addressInstance & 15);
        }

        internal void RebuildTextFile(Int32 logPosition, Int32 managerInitialized)
        {
            // Only the low three bits of the first argument survive the byte cast. Example:
            // RebuildTextFile(3, 5) stores 96 | 16 | 5 = 117, after which CleanWindow gives 3 and
            // FormatDrive gives 0.
            addressInstance = (byte)((logPosition << 5) | currentNames | (managerInitialized & 0x0F));
        }

        internal void FindDeployment(Int32 logPosition)
        {
            // Clears bits 5 to 7 and the flag, and sets the low nibble.
            DeletePane(0, logPosition);
        }

        internal void DeletePane(Int32 logPosition, Int32 managerInitialized)
        {
            // Same packing without the flag, so it also clears the bit that GenerateCommand tests.
            addressInstance = (byte)((logPosition << 5) | (managerInitialized & 0x0F));
        }

        private Boolean GenerateCommand()
        {
            return ((addressInstance & currentNames) != 0);
        }



        internal class MemoryContext
        {
            /// <summary>
            /// Base predicate over two contexts; it returns false unless a subclass overrides it.
            /// </summary>
            internal virtual Boolean QuoteAction(StreamContext logPosition, StreamContext managerInitialized)
            {
                return false;
            }
        }

        internal class DockingPane : MemoryContext
        {

            internal override Boolean QuoteAction(StreamContext logPosition, StreamContext managerInitialized)
            {
                // Looks only at bit 128 of the second context and ignores the first.
                return managerInitialized.RebuildOptions();
            }
        }


        internal class ToolboxEditor : MemoryContext
        {
            internal override Boolean QuoteAction(StreamContext logPosition, StreamContext managerInitialized)
            {
                // Compares UncheckGroup, the same field whose change RebuildMenu watches.
                return logPosition.UncheckGroup == managerInitialized.UncheckGroup;
            }
        }


        internal class MenuTree : System.Collections.Generic.IComparer<StreamContext>
        {
            public Int32 Compare(StreamContext x, StreamContext y)
            {
                // Sorts ascending by RebuildTeltanex. Every category that CheckPath rejects yields
                // 0, so all of those compare equal.
                Int32 p1 = x.RebuildTeltanex();
                Int32 p2 = y.RebuildTeltanex();
                if (p1 < p2)
                    return (-1);

                return (p1 == p2) ? 0 : 1;
            }
        }

        internal class StubType
        {
            /// <summary>
            /// Base single-context predicate; it returns false unless overridden.
            /// </summary>
            internal virtual Boolean QuoteAction(StreamContext logPosition)
            {
                return false;
            }
        }

        internal class StubResolver : StubType
        {
            internal override Boolean QuoteAction(StreamContext logPosition)
            {
                return logPosition.SplitSelection();
            }
        }
    }

}
