/*
 * Reads a 16-bit count and then that many AddinQueue records packed one after another from the
 * current stream position, and exposes both through settable properties.
 */
using System.IO;

namespace MivaFen.Mono {
    internal class ConnectionConverter : MivaFen.Graphics.Fonts.Otf.OtfTable {
        private ushort emailDir;
        private AddinQueue[] ipStack;
        internal ConnectionConverter() {
        }

        internal ushort ListConnection {
            get {return emailDir;}
            set {emailDir = value;}
        }

        internal AddinQueue[] AddCondition {
            get {return ipStack;}
            set {ipStack = value;}
        }

        internal static ConnectionConverter RegisterStore (Stream addressCache, int assetCounter) {
            ConnectionConverter itemTempl = new ConnectionConverter();

            // Only a nonzero size is checked against the stream length. A size of 0 leaves
            // validity untouched, and the fields are read either way.
            if (assetCounter > 0) {
                itemTempl.IsValid = addressCache.Position + assetCounter <= addressCache.Length;
            }

            itemTempl.emailDir = ExtractProcess(addressCache, ref itemTempl.isValid);
            // A count of 0 gives an empty array rather than null.
            itemTempl.ipStack = new AddinQueue[itemTempl.emailDir];

            for(int i = 0; i < itemTempl.emailDir; i++) {
                itemTempl.ipStack[i] = AddinQueue.RegisterStore(addressCache, 0);
            }

            return itemTempl;
        }
    }
}
