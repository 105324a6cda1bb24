/*
 * Reads a table header of a 32-bit value and two 16-bit fields. The first 16-bit field counts the
 * XmlFileLoader records that follow, which are parsed in sequence. Each record is given the
 * table's start position as its base. rootMessage is stored but plays no part in the parsing.
 */
using System.IO;

namespace MivaFen.Mono {
    internal class PaneLoader : MivaFen.Graphics.Fonts.Otf.OtfTable {
        private uint addressInstance;
        private ushort childOutput;
        private ushort rootMessage;
        private XmlFileLoader[] windowHeader;

        internal PaneLoader() {
            tag = 1146308935;
        }

        internal uint PrintMenuItem {
            get {return addressInstance;}
            set {addressInstance = value;}
        }

        internal ushort IncreaseConnection {
            get {return childOutput;}
            set {childOutput = value;}
        }

        internal ushort ExtractResource {
            get {return rootMessage;}
            set {rootMessage = value;}
        }

        internal XmlFileLoader[] AllocateFunction {
            get {return windowHeader;}
            set {windowHeader = value;}
        }

        internal static PaneLoader RegisterStore (Stream addressCache, uint assetCounter) {
            PaneLoader messagePriority = new PaneLoader();

            if (assetCounter > 0u) {
                messagePriority.IsValid = addressCache.Position + assetCounter <= addressCache.Length;
            }

            // Captured before any field is read, so it is the table start. It is the same position
            // used by the size check above.
            long pos = addressCache.Position;

            messagePriority.addressInstance = SearchNetwork(addressCache, ref messagePriority.isValid);
            messagePriority.childOutput = ExtractProcess(addressCache, ref messagePriority.isValid);
            messagePriority.rootMessage = ExtractProcess(addressCache, ref messagePriority.isValid);

            // A count of 0 gives an empty array.
            messagePriority.windowHeader = new XmlFileLoader[messagePriority.childOutput];

            for(int i = 0; i < messagePriority.childOutput; i++) {
                messagePriority.windowHeader[i] = XmlFileLoader.RegisterStore(addressCache, 0, pos);
            }

            return messagePriority;
        }
    }
}
