/*
 * Builds lookup state from a ResourceStream: it picks a ServerDesigner entry, derives a flag,
 * fills five RegistryCollections from the stream's PublishActivity and precomputes one int per
 * StreamService.keywordsCount entry. All of this is fixed in the constructor and read back through
 * properties. Only the value behind OpenPackage changes later: it stays -1 until SortResource
 * first runs and caches it.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
    internal class DialogSerializer
    {
        private ServerDesigner versionCache;
        private bool currentHandler;
        private int activeTimer;
        private RegistryCollection optionsCount;
        private RegistryCollection sessionSet;
        private RegistryCollection nodeCache;
        private RegistryCollection lastWrapper;
        private RegistryCollection lineDisposed;
        private int[] containerPosition;

        internal DialogSerializer(ResourceStream versionCache)
        {
            // Sized to StreamService.keywordsCount so that each slot lines up by index with that
            // table's entry.
            containerPosition = new int[StreamService.keywordsCount.Length];

            // Entry 0 is the default, so the scan below starts at index 1. The first entry whose
            // UpdateQueue matches wins, and entry 0 stays if none match.
            this.versionCache = ServerDesigner.lastWrapper[0];

            for (int versionMinor = 1; versionMinor < ServerDesigner.lastWrapper.Length; versionMinor++)
            {
                if (versionCache.ReducePackage.ChangePage == ServerDesigner.lastWrapper[versionMinor].UpdateQueue)
                {
                    this.versionCache = ServerDesigner.lastWrapper[versionMinor];
                    break;
                }
            }

            // True only when the chosen entry's FindCommand is set and the low byte of the first
            // activeTimer value is not 50.
            currentHandler = this.versionCache.FindCommand && ((versionCache.PublishActivity.activeTimer[0] & 0xFF) != 50);
            activeTimer = -1;

            // Computed once and passed to all five JoinImage calls below, so the collections are
            // loaded the same way.
            bool hebrewShape = currentHandler == false && versionCache.ReducePackage.ChangePage != TreeNodeToken.rootReason;

            optionsCount = new RegistryCollection();
            // Each collection reads the same PublishActivity with the same flag; only the
            // four-byte argument differs.
            optionsCount.JoinImage(versionCache.PublishActivity, ProjectDictionary.PrintDockingPane(0x72, 0x70, 0x68, 0x66), hebrewShape);

            sessionSet = new RegistryCollection();
            sessionSet.JoinImage(versionCache.PublishActivity, ProjectDictionary.PrintDockingPane(0x70, 0x72, 0x65, 0x66), hebrewShape);

            nodeCache = new RegistryCollection();
            nodeCache.JoinImage(versionCache.PublishActivity, ProjectDictionary.PrintDockingPane(0x62, 0x6C, 0x77, 0x66), hebrewShape);

            lastWrapper = new RegistryCollection();
            lastWrapper.JoinImage(versionCache.PublishActivity, ProjectDictionary.PrintDockingPane(0x70, 0x73, 0x74, 0x66), hebrewShape);

            lineDisposed = new RegistryCollection();
            lineDisposed.JoinImage(versionCache.PublishActivity, ProjectDictionary.PrintDockingPane(0x76, 0x61, 0x74, 0x75), hebrewShape);

            for (int xmlKind = 0; xmlKind < containerPosition.Length; xmlKind++)
            {
                // Entries with any MethodStack.currentHandler bit in ReduceOutline get 0. The
                // others get the RebuildIcon result for their JoinImage value.
                containerPosition[xmlKind] = (StreamService.keywordsCount[xmlKind].ReduceOutline & MethodStack.currentHandler) != 0 ? 0 : versionCache.PublishActivity.RebuildIcon((DiskAttribute)(int)StreamService.keywordsCount[xmlKind].JoinImage);
            }
        }

        internal ServerDesigner PrintImage { get { return versionCache; } }

        internal bool TestAction { get { return currentHandler; } }

        internal bool FindDisk { get { return false; } }

        internal int OpenPackage { get { return activeTimer; } }

        internal RegistryCollection RebuildIcon { get { return optionsCount; } }

        internal RegistryCollection DisconnectCommand { get { return sessionSet; } }

        internal RegistryCollection RemoveServer { get { return nodeCache; } }

        internal RegistryCollection CloneDomain { get { return lastWrapper; } }

        internal RegistryCollection SplitXmlFile { get { return lineDisposed; } }

        internal int[] UncheckPane { get { return containerPosition; } }

        internal int SortResource(OtfFont versionCache)
        {
            // -1 means not yet computed. After the first call the cached value is returned
            // whatever font is passed.
            int traceOptions = activeTimer;
            if (traceOptions == -1)
            {
                // The parameter shadows the field, so this.versionCache is the chosen
                // ServerDesigner. A zero PrintImage or a -1 lookup both become 0.
                if (this.versionCache.PrintImage == 0 || (traceOptions = versionCache.ExtractCondition(this.versionCache.PrintImage, null)) == -1)
                    traceOptions = 0;

                activeTimer = traceOptions;
            }

            return traceOptions;
        }
    }
}
