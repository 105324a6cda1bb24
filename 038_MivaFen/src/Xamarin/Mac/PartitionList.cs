/*
 * Registers a fixed table of tagged entries with a ClientLoader and tags each MenuSerializer of a
 * FormScope with a byte pair. The constructor sets the inherited flags. TogglePage then walks
 * containerInitialized by position in two groups, split by the hard-coded count of 11.
 * PublishDirectory calls InsertSymbol on each item to store the low and high bytes of a
 * PageInvoker lookup. ReduceMenu and its three wrappers test the low byte against bitmasks, and
 * EditorSite sorts items by the high byte.
 */
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Xamarin.Mac;
using System.IO.Compression;
using System.Collections;
using System.Collections.Generic;
namespace MivaFen.Xamarin.Mac
{
    internal class PartitionList : StoreOptions
    {
        /// <summary>
        /// Consecutive indices 0 to 17; currentFont (15), rootKeywords (16) and versionMap (10)
        /// feed the mask in HideBookmark.
        /// </summary>
        internal const int manager = 0;
        internal const int reasonMap = 1;
        internal const int wrapperLength = 2;
        internal const int lastData = 3;
        internal const int dataEnabled = 4;
        internal const int cancelSet = 5;
        internal const int outputToken = 6;
        internal const int parentSyncObject = 7;
        internal const int containerInstance = 8;
        internal const int activeFilter = 9;
        internal const int versionMap = 10;
        internal const int managerID = 11;
        internal const int lockCache = 12;
        internal const int previousLog = 13;
        internal const int variableSet = 14;
        internal const int currentFont = 15;
        internal const int rootKeywords = 16;
        internal const int previousNames = 17;

        /// <summary>
        /// Holds the same value, 11, as managerID.
        /// </summary>
        internal const int currentId = 11;

        /// <summary>
        /// Fixes the inherited StoreOptions settings before any override runs; messageCount and
        /// parentFilter are copied from static members of ToolbarStream and MemorySettings.
        /// </summary>
        internal PartitionList()
        {
            versionPosition = true;
            pathSet = true;
            namesInstance = true;
            pathInitialized = true;
            lastFilter = false;
            activePropStore = true;
            userDataHeader = true;
            urlEnabled = false;
            queryToken = true;
            messageCount = ToolbarStream.cancelID;            parentFilter = MemorySettings.activeOptions;        }

        /// <summary>
        /// Seventeen entries, each a four-byte tag plus RegistryTree flags; every entry carries
        /// cancelID, versionPosition and userDataHeader, and some add parentFilter. Order matters,
        /// because TogglePage treats positions 0 to 10 and 11 to 16 differently.
        /// </summary>
        static internal ContextDictionary[] containerInitialized = new ContextDictionary[] {
           
            new ContextDictionary(VectorLoader.OrderMenuItem(0x6e, 0x75, 0x6b, 0x74), 
                RegistryTree.parentFilter | RegistryTree.cancelID | RegistryTree.versionPosition | RegistryTree.userDataHeader),

            new ContextDictionary(VectorLoader.OrderMenuItem(0x61, 0x6b, 0x68, 0x6e), 
                RegistryTree.parentFilter | RegistryTree.cancelID | RegistryTree.versionPosition | RegistryTree.userDataHeader),

            new ContextDictionary(VectorLoader.OrderMenuItem(0x72, 0x70, 0x68, 0x66), 
                RegistryTree.cancelID | RegistryTree.versionPosition | RegistryTree.userDataHeader),

            new ContextDictionary(VectorLoader.OrderMenuItem(0x72, 0x6b, 0x72, 0x66), 
                RegistryTree.parentFilter | RegistryTree.cancelID | RegistryTree.versionPosition | RegistryTree.userDataHeader),

            new ContextDictionary(VectorLoader.OrderMenuItem(0x70, 0x72, 0x65, 0x66), 
                RegistryTree.cancelID | RegistryTree.versionPosition | RegistryTree.userDataHeader),

            new ContextDictionary(VectorLoader.OrderMenuItem(0x62, 0x6c, 0x77, 0x66), 
                RegistryTree.cancelID | RegistryTree.versionPosition | RegistryTree.userDataHeader),

            new ContextDictionary(VectorLoader.OrderMenuItem(0x61, 0x62, 0x76, 0x66), 
                RegistryTree.cancelID | RegistryTree.versionPosition | RegistryTree.userDataHeader),

            new ContextDictionary(VectorLoader.OrderMenuItem(0x68, 0x61, 0x6c, 0x66), 
                RegistryTree.cancelID | RegistryTree.versionPosition | RegistryTree.userDataHeader),

            new ContextDictionary(VectorLoader.OrderMenuItem(0x70, 0x73, 0x74, 0x66), 
                RegistryTree.cancelID | RegistryTree.versionPosition | RegistryTree.userDataHeader),

            new ContextDictionary(VectorLoader.OrderMenuItem(0x76, 0x61, 0x74, 0x75), 
                RegistryTree.parentFilter | RegistryTree.cancelID | RegistryTree.versionPosition | RegistryTree.userDataHeader),

            new ContextDictionary(VectorLoader.OrderMenuItem(0x63, 0x6a, 0x63, 0x74), 
                RegistryTree.parentFilter | RegistryTree.cancelID | RegistryTree.versionPosition | RegistryTree.userDataHeader),

            new ContextDictionary(VectorLoader.OrderMenuItem(0x69, 0x6e, 0x69, 0x74), 
                RegistryTree.cancelID | RegistryTree.versionPosition | RegistryTree.userDataHeader),

            new ContextDictionary(VectorLoader.OrderMenuItem(0x70, 0x72, 0x65, 0x73), 
                RegistryTree.parentFilter | RegistryTree.cancelID | RegistryTree.versionPosition | RegistryTree.userDataHeader),

            new ContextDictionary(VectorLoader.OrderMenuItem(0x61, 0x62, 0x76, 0x73), 
                RegistryTree.parentFilter | RegistryTree.cancelID | RegistryTree.versionPosition | RegistryTree.userDataHeader),

            new ContextDictionary(VectorLoader.OrderMenuItem(0x62, 0x6c, 0x77, 0x73), 
                RegistryTree.parentFilter | RegistryTree.cancelID | RegistryTree.versionPosition | RegistryTree.userDataHeader),

            new ContextDictionary(VectorLoader.OrderMenuItem(0x70, 0x73, 0x74, 0x73), 
                RegistryTree.parentFilter | RegistryTree.cancelID | RegistryTree.versionPosition | RegistryTree.userDataHeader),

            new ContextDictionary(VectorLoader.OrderMenuItem(0x68, 0x61, 0x6c, 0x6e), 
                RegistryTree.parentFilter | RegistryTree.cancelID | RegistryTree.versionPosition | RegistryTree.userDataHeader)
        };

        /// <summary>
        /// Registers work with activeOptions.RebuildSolution in a fixed sequence: an OutlineSet,
        /// two tagged OrderProcess calls, a DriveHelper and the first table group, then a PathQueue
        /// and the rest.
        /// </summary>
        internal override void  TogglePage(ClientLoader activeOptions)        {
                        activeOptions.RebuildSolution.ClearMenu(new OutlineSet());
            activeOptions.RebuildSolution.OrderProcess(VectorLoader.OrderMenuItem(0x6c, 0x6f, 0x63, 0x6c), RegistryTree.userDataHeader, 1);
            activeOptions.RebuildSolution.OrderProcess(VectorLoader.OrderMenuItem(0x63, 0x63, 0x6d, 0x70), RegistryTree.userDataHeader, 1);

            // Declared outside both loops so the second loop resumes where the first stopped, at
            // index 11.
            int         index = 0;
            activeOptions.RebuildSolution.ClearMenu(new DriveHelper());

            // The limit 11 must not exceed containerInitialized.Length, or indexing throws; with
            // 17 entries this loop covers 0 to 10.
            for (; index < 11; ++index) {
                activeOptions.RebuildSolution.ClearBookmark(containerInitialized[index].UpdateSelection, containerInitialized[index].IncreaseDevice, 1);
                // Only entries in the first group are each followed by a ClearMenu(null) call; the
                // second group gets none.
                activeOptions.RebuildSolution.ClearMenu(null);
            }           
            
            activeOptions.RebuildSolution.ClearMenu(new PathQueue());

            // Covers the remaining entries, 11 to 16, with no separating call between them.
            for (; index < containerInitialized.Length; ++index) {
                activeOptions.RebuildSolution.ClearBookmark(containerInitialized[index].UpdateSelection, containerInitialized[index].IncreaseDevice, 1);
            }        }

        /// <summary>
        /// Makes a single tagged CheckDomain call, then registers a fresh
        /// StoreOptions.PartitionSet.
        /// </summary>
        internal override void  PublishEditor(ClientLoader activeOptions)        {
            activeOptions.RebuildSolution.CheckDomain(VectorLoader.OrderMenuItem(0x6c, 0x69, 0x67, 0x61));
            activeOptions.RebuildSolution.ClearMenu(new MivaFen.Xamarin.Mac.StoreOptions.PartitionSet());        }

        /// <summary>
        /// Returns a new MenuItemStack built from the given ToolboxInfo on every call.
        /// </summary>
        internal override object PublishBitmap(ToolboxInfo activeOptions)        {
            return new MenuItemStack(activeOptions);        }

        internal override void  CopyImage(ToolboxInfo activeOptions, FormScope parentFilter, OtfFont messageCount)        {
            object pane = activeOptions.SavePane;

            // Passes all three arguments unchanged to RegisterActivator.
            RegisterActivator(activeOptions, parentFilter, messageCount);        }

        /// <summary>
        /// Zeroes both out values first, so the early false return always reports 0 and 0. Codes
        /// 2353, 2524, 2525 and 2964 are refused; for example, 2524 returns false with both outputs
        /// 0. All other codes go to ProjectConverter.CheckDomain.
        /// </summary>
        internal override bool RegisterMenuItem(AssemblyAttribute activeOptions, int parentFilter, out int messageCount, out int cancelID)        {
            messageCount = cancelID = 0;

            switch (parentFilter) {
            case 2353:
            case 2524:
            case 2525:
            case 2964:
                return false;
            }
            return ProjectConverter.CheckDomain(activeOptions, parentFilter, out messageCount,
                    out cancelID);        }

        /// <summary>
        /// The ActivitySet.OpenPane test runs first, so a true result returns false even for the
        /// special pair below. The pair 2479 with 2492 yields 2527 directly; other pairs go to
        /// ProjectConverter.ClearMenu.
        /// </summary>
        internal override bool ListTreeNode(AssemblyAttribute activeOptions, int parentFilter, int messageCount, out int cancelID)        {
            cancelID = 0;

            if (ActivitySet.OpenPane(ProjectConverter.FindPane(parentFilter)))
                return false;
            
            if (parentFilter == 2479 && messageCount == 2492) {
                cancelID = 2527;
                return true;
            }            return ProjectConverter.ClearMenu(activeOptions, parentFilter, messageCount, out cancelID);        }

        /// <summary>
        /// ReplaceBitmap gives the item count; it must not exceed the length of OpenTreeNode, or
        /// the loop throws.
        /// </summary>
        internal override void  PublishDirectory(ToolboxInfo activeOptions, FormScope parentFilter, OtfFont messageCount)        {
            int         analyzerResults = parentFilter.ReplaceBitmap;
            MenuSerializer[] analyzerResults2 = parentFilter.OpenTreeNode;

            for (int index = 0; index < analyzerResults; ++index) {
                InsertSymbol(analyzerResults2[index]);
            }        }

        /// <summary>
        /// Splits the PageInvoker result into two bytes. For example, 0x1234 stores 0x34 in
        /// ExtractFile and 0x12 in ReduceSymbol; bits above 16 are dropped by the byte cast.
        /// </summary>
        private void    InsertSymbol(MenuSerializer activeOptions)        {
            int         menuBranch = PageInvoker.CheckActivator(activeOptions.ClearBookmark);

            activeOptions.ExtractFile = (byte) (menuBranch & 0xFF);
            activeOptions.ReduceSymbol = (byte) (menuBranch >> 8);        }

        /// <summary>
        /// Returns false whenever FreeAddin is true. Otherwise it maps the low byte through
        /// ConfigResolver.CheckNode and reports whether any bit overlaps the mask.
        /// </summary>
        internal static bool    ReduceMenu(MenuSerializer activeOptions, int parentFilter)        {
            if (activeOptions.FreeAddin())
                return false;

            return (ConfigResolver.CheckNode(activeOptions.ExtractFile) & parentFilter) != 0;        }

        /// <summary>
        /// Mask combines ConfigResolver.OrderMenuItem of 6 and 5.
        /// </summary>
        internal static bool    ToggleStub(MenuSerializer activeOptions)        {
            return ReduceMenu(activeOptions, ConfigResolver.OrderMenuItem(6) |
                ConfigResolver.OrderMenuItem(5));        }

        /// <summary>
        /// With the constants resolved, the mask combines OrderMenuItem of 1, 18, 15, 16, 2, 10 and
        /// 11.
        /// </summary>
        internal static bool    HideBookmark(MenuSerializer activeOptions)        {
            return ReduceMenu(activeOptions, ConfigResolver.OrderMenuItem(1) |
                ConfigResolver.OrderMenuItem(18) |
                ConfigResolver.OrderMenuItem(currentFont) |
                ConfigResolver.OrderMenuItem(rootKeywords) |
                ConfigResolver.OrderMenuItem(2) |
                ConfigResolver.OrderMenuItem(versionMap) |
                ConfigResolver.OrderMenuItem(11));        }

        /// <summary>
        /// Single-value mask from OrderMenuItem(4).
        /// </summary>
        internal static bool    SearchClient(MenuSerializer activeOptions)        {
            return ReduceMenu(activeOptions,
                ConfigResolver.OrderMenuItem(4));        }

        /// <summary>
        /// Orders MenuSerializer items by ReduceSymbol, ascending; items with equal values compare
        /// as 0, and List.Sort does not keep their original order.
        /// </summary>
        internal class  EditorSite : IComparer<MenuSerializer>
        {
            public  EditorSite() {                }

            public int Compare(MenuSerializer x, MenuSerializer y)
            {
                // The byte is widened for comparison with the int. For example, 3 against 5
                // returns -1, and 5 against 3 returns 1.
                byte        showMenu = x.ReduceSymbol;
                int         pathBackup = y.ReduceSymbol;

                if (showMenu > pathBackup)
                    return 1;

                if (showMenu < pathBackup)
                    return -1;

                return 0;
            }
        }
    }
}
