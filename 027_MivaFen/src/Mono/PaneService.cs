/*
 * Reads eight single-byte fields in a fixed order from the current stream position, with no
 * offsets or nested parts, and exposes them through read-only properties. Four of the fields are
 * kept signed and four unsigned. ServerResolver parses one of these inside its format-18 records,
 * and FileList parses one right after its multiplier.
 */
using System.IO;

namespace MivaFen.Mono {
    internal class PaneService : MivaFen.Graphics.Fonts.Otf.OtfTable {
        private byte variableHandle;
        private byte querySet;
        private sbyte valuesPosition;
        private sbyte wrapperToken;
        private byte windowEnabled;
        private sbyte propStoreHeader;
        private sbyte currentFont;
        private byte addressLength;

        internal PaneService() {
            tag = 1128418371;
        }

        internal byte SplitNetwork {
            get {return variableHandle;}
        }

        internal byte ListDirectory {
            get {return querySet;}
        }

        internal sbyte HideDatabase {
            get {return valuesPosition;}
        }

        internal sbyte CopyDockingPane {
            get {return wrapperToken;}
        }

        internal byte SaveAssistant {
            get {return windowEnabled;}
        }

        internal sbyte CheckAssembly {
            get {return propStoreHeader;}
        }

        internal sbyte OpenDisk {
            get {return currentFont;}
        }

        internal byte SelectCondition {
            get {return addressLength;}
        }

        internal static PaneService RegisterStore (Stream addressCache, uint assetCounter) {
            long pos = addressCache.Position;

            PaneService itemTempl = new PaneService();

            // A zero size skips the bounds check. Each field is still read when the check fails.
            if (assetCounter > 0u) {
                itemTempl.IsValid = pos + assetCounter <= addressCache.Length;
            }

            itemTempl.variableHandle = ShowToolbox(addressCache, ref itemTempl.isValid);
            itemTempl.querySet = ShowToolbox(addressCache, ref itemTempl.isValid);
            // Casting to sbyte reinterprets the byte, so values from 128 to 255 become negative:
            // 240 becomes -16 and 255 becomes -1. The same applies to wrapperToken,
            // propStoreHeader and currentFont.
            itemTempl.valuesPosition = (sbyte)ShowToolbox(addressCache, ref itemTempl.isValid);
            itemTempl.wrapperToken = (sbyte)ShowToolbox(addressCache, ref itemTempl.isValid);
            itemTempl.windowEnabled = ShowToolbox(addressCache, ref itemTempl.isValid);
            itemTempl.propStoreHeader = (sbyte)ShowToolbox(addressCache, ref itemTempl.isValid);
            itemTempl.currentFont = (sbyte)ShowToolbox(addressCache, ref itemTempl.isValid);
            itemTempl.addressLength = ShowToolbox(addressCache, ref itemTempl.isValid);

            return itemTempl;
        }
    }
}
