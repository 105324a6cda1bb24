/*
 * An EmulatorConverter variant holding a 32-bit multiplier and a PaneService record, read back to
 * back.
 */
using System.IO;

namespace MivaFen.Mono {
    internal class FileList : EmulatorConverter {
        private uint urlHeader;
        private PaneService syncObjectEnabled;

        internal FileList() {
        }

        internal static FileList RegisterStore (Stream addressCache) {
            FileList qualityVersion = new FileList();

            qualityVersion.urlHeader = SearchNetwork(addressCache, ref qualityVersion.isValid);
            qualityVersion.syncObjectEnabled = PaneService.RegisterStore(addressCache, 0);

            return qualityVersion;
        }

        /// <summary>
        /// Scales the distance of rootPath from the start code. rootPath 12, start 10 and urlHeader
        /// 4 give (12 - 10) * 4 = 8. The product is computed as a long and then truncated to uint.
        /// </summary>
        internal override uint GenerateSymbol (ushort rootPath, ushort assetCounter) {
            return (uint)(((int)rootPath - assetCounter) * (long)urlHeader);
        }
    }
}
