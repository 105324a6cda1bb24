/*
 * Parses a table of string records and keeps at most three of them, chosen by record id 1, 4 or 6,
 * as three strings that default to a sentinel taken from ResourceList. The header gives a record
 * count and the offset of the string storage. The records are read back to back, and then each one
 * is used to seek to and read its own bytes. DisconnectPath and RebuildDirectory each return the
 * first of the three strings that differs from the sentinel, trying them in different orders. Both
 * fall back to urlPosition even if it still equals the sentinel.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace MivaFen.Mono {
    internal class StoreEventArgs : MivaFen.Graphics.Fonts.Otf.OtfTable {
        private string categoryLength;
        private string lastOutput;
        private string urlPosition;
        private ushort addressInstance;
        private ushort fontPosition;
        private ushort propStoreLength;
        private IconTable[] generatorSet;

        /// <summary>
        /// All three strings start equal to the value that the lookup methods treat as unset.
        /// </summary>
        internal StoreEventArgs() {
            tag = 1851878757;
            urlPosition = ResourceList.FindBuilder(891);
            categoryLength = ResourceList.FindBuilder(891);
            lastOutput = ResourceList.FindBuilder(891);
        }

        internal string ResolveDomain {
            get {return categoryLength;}
            set {categoryLength = value;}
        }

        internal string IncreaseNode {
            get {return lastOutput;}
            set {lastOutput = value;}
        }

        internal string RegisterNode {
            get {return urlPosition;}
            set {urlPosition = value;}
        }

        internal ushort PrintMenuItem {
            get {return addressInstance;}
            set {addressInstance = value;}
        }

        internal ushort RemoveDomain {
            get {return fontPosition;}
            set {fontPosition = value;}
        }

        internal ushort UnregisterActivator {
            get {return propStoreLength;}
            set {propStoreLength = value;}
        }

        internal IconTable[] SaveRegistry {
            get {return generatorSet;}
            set {generatorSet = value;}
        }

        /// <summary>
        /// Tries lastOutput (id 6) first, then categoryLength (id 1), then urlPosition (id 4).
        /// </summary>
        internal string DisconnectPath() {
            string versionConverter = lastOutput;

            if (versionConverter == ResourceList.FindBuilder(891)) {
                versionConverter = categoryLength;
            }

            if (versionConverter == ResourceList.FindBuilder(891)) {
                versionConverter = urlPosition;
            }

            return versionConverter;
        }

        /// <summary>
        /// Same fallback as DisconnectPath, except that categoryLength (id 1) is tried before
        /// lastOutput (id 6).
        /// </summary>
        internal string RebuildDirectory() {
            string versionConverter = categoryLength;

            if (versionConverter == ResourceList.FindBuilder(891)) {
                versionConverter = lastOutput;
            }

            if (versionConverter == ResourceList.FindBuilder(891)) {
                versionConverter = urlPosition;
            }

            return versionConverter;
        }

        internal static StoreEventArgs RegisterStore (Stream addressCache, uint assetCounter) {
            long pos = addressCache.Position;

            StoreEventArgs itemTempl = new StoreEventArgs();

            if (assetCounter > 0u) {
                itemTempl.IsValid = pos + assetCounter <= addressCache.Length;
            }

            itemTempl.addressInstance = ExtractProcess(addressCache, ref itemTempl.isValid);
            itemTempl.fontPosition = ExtractProcess(addressCache, ref itemTempl.isValid);
            // Offset of the string storage from the table start. Each record's own offset is added
            // to it.
            itemTempl.propStoreLength = ExtractProcess(addressCache, ref itemTempl.isValid);
            itemTempl.generatorSet = new IconTable[itemTempl.fontPosition];

            int i;

            for(i = 0; i < itemTempl.fontPosition; i++) {
                itemTempl.generatorSet[i] = IconTable.RegisterStore(addressCache, 0);
            }

            Dictionary<int, string> queueData = new Dictionary<int, string>();

            // Bytes are read for every record before its id is checked, so records with other ids
            // still move the stream.
            for(i = 0; i < itemTempl.fontPosition; i++) {
                int toolboxInstance = itemTempl.generatorSet[i].UncheckDisk;
                int idMin = itemTempl.generatorSet[i].ListMethod;
                int messageHost = itemTempl.generatorSet[i].QuoteLine;
                int urlDirectory = itemTempl.generatorSet[i].QuoteStub;

                // Example: a table at 200, a storage offset of 50 and a record offset of 10 give
                // 260.
                long pos12 = addressCache.Seek(pos + itemTempl.propStoreLength + urlDirectory, SeekOrigin.Begin);

                byte[] dataThree = new byte[messageHost];

                int bytesRead2 = addressCache.Read(dataThree, 0, messageHost);

                switch(idMin) {
                    case 1:
                        break;
                    case 4:
                        break;
                    case 6:
                        break;
                    default:
                        continue;
                }

                string value;

                // Types 0 and 3 with an even byte count are decoded as big-endian UTF-16, two
                // bytes per character. An odd count cannot be UTF-16, so it goes to the other
                // decoder, as do all other types.
                if (toolboxInstance == 0 || toolboxInstance == 3) {
                    value = messageHost % 2 == 0 ? Encoding.BigEndianUnicode.GetString(dataThree, 0, dataThree.Length) : QueueProvider.DisconnectPartition.UpdateNetwork(dataThree, 0, dataThree.Length);
                } else {
                    value = QueueProvider.DisconnectPartition.UpdateNetwork(dataThree, 0, dataThree.Length);
                }

                // The first record with a given id wins, and later duplicates are dropped.
                if (!queueData.ContainsKey(idMin)) {
                    queueData[idMin] = value;
                }

                // Once all three ids are found the loop stops early, leaving the remaining records
                // unread.
                if (queueData.Count == 3) {
                    break;
                }
            }

            // In each kept value, every occurrence of one ResourceList string is replaced by the
            // sentinel before storing. Ids that were not found keep the sentinel.
            if (queueData.ContainsKey(1)) {
                itemTempl.categoryLength = queueData[1].Replace(ResourceList.FindBuilder(127024), ResourceList.FindBuilder(891));
            }

            if (queueData.ContainsKey(6)) {
                itemTempl.lastOutput = queueData[6].Replace(ResourceList.FindBuilder(127024), ResourceList.FindBuilder(891));
            }

            if (queueData.ContainsKey(4)) {
                itemTempl.urlPosition = queueData[4].Replace(ResourceList.FindBuilder(127024), ResourceList.FindBuilder(891));
            }

            return itemTempl;
        }
    }
}
