/*
 * Holds one fixed-size record of two 16-bit fields followed by one 32-bit field, read in that
 * order from the stream's current position and exposed through read-only properties.
 */
using System.IO;

namespace MivaFen.Mono {
    internal class FunctionStack : MivaFen.Graphics.Fonts.Otf.OtfTable {
        private ushort locationValue;
        private ushort directoryOption;
        private uint rootSession;

        internal FunctionStack() {
        }

        internal ushort RebuildBitmap {
            get {return locationValue;}
        }

        internal ushort SplitDatabase {
            get {return directoryOption;}
        }

        internal uint FreeEditor {
            get {return rootSession;}
        }

        internal static FunctionStack RegisterStore (Stream addressCache, uint assetCounter) {
            long pos = addressCache.Position;

            FunctionStack itemTempl = new FunctionStack();

            // A zero size skips the bounds check. A nonzero size marks the record invalid when it
            // would run past the end of the stream. The three fields below are still read when the
            // check fails.
            if (assetCounter > 0u) {
                itemTempl.IsValid = pos + assetCounter <= addressCache.Length;
            }

            itemTempl.locationValue = ExtractProcess(addressCache, ref itemTempl.isValid);
            itemTempl.directoryOption = ExtractProcess(addressCache, ref itemTempl.isValid);
            itemTempl.rootSession = SearchNetwork(addressCache, ref itemTempl.isValid);

            return itemTempl;
        }
    }
}
