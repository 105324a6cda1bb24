/*
 * Parses a table whose header gives two 16-bit fields and then up to four 16-bit offsets from the
 * table's start. From these it builds up to two ToolbarLayout lookups, an IconFactory and a
 * PartitionType, and a zero offset leaves that part null. IncreaseDockingPane then turns a lookup
 * in the first ToolbarLayout into one of the flag constants declared here. It uses the second
 * ToolbarLayout only for one result. The stream is left wherever the last parsed part ended.
 */
using System.IO;

namespace MivaFen.Mono {
    internal class MenuItemCollection : MivaFen.Graphics.Fonts.Otf.OtfTable {
        /// <summary>
        /// These are single-bit flags. optionsLength equals 16 | 32 | 64 = 112, the three highest
        /// of them combined.
        /// </summary>
        internal const int activeKeywords = 2;
        internal const int currentColor = 4;
        internal const int queryID = 8;
        internal const int logEnabled = 16;
        internal const int syncObjectList = 32;
        internal const int sessionInstance = 64;
        internal const int optionsLength = 112;
        private ushort treePath;
        private ushort pathHint;
        private ToolbarLayout childUri;
        private IconFactory rootManager;
        private ushort versionCache;
        private ToolbarLayout valuesAvailable;
        private PartitionType firstHandler;

        internal MenuItemCollection() {
            tag = 1195656518;
        }

        internal ushort DeployDisk {
            get {return treePath;}
            set {treePath = value;}
        }

        internal ushort OrderContext {
            get {return pathHint;}
            set {pathHint = value;}
        }

        internal ToolbarLayout NavigateToolbox {
            get {return childUri;}
            set {childUri = value;}
        }

        internal IconFactory DetachDatabase {
            get {return rootManager;}
            set {rootManager = value;}
        }

        internal ushort CloseDockingPane {
            get {return versionCache;}
            set {versionCache = value;}
        }

        internal ToolbarLayout ConnectAddin {
            get {return valuesAvailable;}
            set {valuesAvailable = value;}
        }

        internal PartitionType ChangeAssistant {
            get {return firstHandler;}
            set {firstHandler = value;}
        }

        /// <summary>
        /// IncreaseDockingPane dereferences childUri directly, so it throws when this property is
        /// false.
        /// </summary>
        internal bool NavigateEditor {
            get {return childUri != null;}
        }

        internal static MenuItemCollection RegisterStore (Stream addressCache, uint assetCounter) {
            long pos = addressCache.Position;

            MenuItemCollection itemTempl = new MenuItemCollection();

            if (assetCounter > 0u) {
                itemTempl.IsValid = pos + assetCounter <= addressCache.Length;
            }

            itemTempl.treePath = ExtractProcess(addressCache, ref itemTempl.isValid);
            itemTempl.pathHint = ExtractProcess(addressCache, ref itemTempl.isValid);

            // Offsets of the parts, in header order. The versionCache field read between them
            // holds a stored value, not an offset.
            ushort versionHigh = ExtractProcess(addressCache, ref itemTempl.isValid);
            ushort queueEnabled = ExtractProcess(addressCache, ref itemTempl.isValid);
            itemTempl.versionCache = ExtractProcess(addressCache, ref itemTempl.isValid);

            ushort queueUri = ExtractProcess(addressCache, ref itemTempl.isValid);

            // This local shares a name with the field but holds the PartitionType offset. It is
            // present in the header only when pathHint is 2 or more, so with a lower pathHint the
            // header is one field shorter.
            ushort versionCache = 0;

            if (itemTempl.pathHint >= 2) {
                versionCache = ExtractProcess(addressCache, ref itemTempl.isValid);
            }

            if (versionHigh > 0) {
                // Example: a table at 500 with versionHigh 12 reads the ToolbarLayout from 512.
                long pos0 = addressCache.Seek(pos + versionHigh, SeekOrigin.Begin);

                itemTempl.childUri = ToolbarLayout.RegisterStore(addressCache);
            }

            if (queueEnabled > 0) {
                long pos1 = addressCache.Seek(pos + queueEnabled, SeekOrigin.Begin);

                itemTempl.DetachDatabase = IconFactory.RegisterStore(addressCache);
            }

            if (queueUri > 0) {
                long pos3 = addressCache.Seek(pos + queueUri, SeekOrigin.Begin);

                itemTempl.valuesAvailable = ToolbarLayout.RegisterStore(addressCache);
            }

            if (versionCache > 0) {
                long pos5 = addressCache.Seek(pos + versionCache, SeekOrigin.Begin);

                itemTempl.firstHandler = PartitionType.RegisterStore(addressCache);
            }

            return itemTempl;
        }

        /// <summary>
        /// Maps the first layout's result: 1 gives 2, 2 gives 4, and 3 gives 8 with the second
        /// layout's result in bits 8 and up. Any other result gives 0. Example: results of 3 and
        /// then 5 give 8 | (5 &lt;&lt; 8) = 1288. A missing second layout leaves the high bits
        /// zero.
        /// </summary>
        internal short IncreaseDockingPane (int rootPath) {
            int eventPath = childUri.IncreaseAssistant(rootPath);

            switch(eventPath) {
                case 1:
                    return MenuItemCollection.activeKeywords;
                case 2:
                    return MenuItemCollection.currentColor;
                case 3:
                    eventPath = 0;

                    if (valuesAvailable != null) {
                        eventPath = valuesAvailable.IncreaseAssistant(rootPath);
                    }
                    return (short)(MenuItemCollection.queryID|(eventPath<<8));
            }

            return 0;
        }
    }
}
