/*
 * Pairs four integer fields with a PathHelper built by each constructor; the two-argument one
 * hands its values to PathHelper swapped, storing neither itself.
 */
namespace MivaFen.Uwp {
    internal class ConditionInvoker {
        internal int versionID = 0;
        internal int lastData;
        internal int colorInitialized;
        internal int reasonHeader;
        internal PathHelper currentData;

        internal ConditionInvoker() {
            this.currentData = new PathHelper();
        }

        internal ConditionInvoker(int versionID, int lastData) {
            this.currentData = new PathHelper(lastData, versionID);
        }
    }
}
