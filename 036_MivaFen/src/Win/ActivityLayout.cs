/*
 * Default handler whose two checks both answer false, so a subclass overrides only the check it
 * supports.
 */
namespace MivaFen.Win {
    internal class ActivityLayout : ViewDesigner {
        public ActivityLayout() {
        }

        public virtual bool FormatReference(DomainContext previousMessage) {
            return false;
        }

        public virtual bool UnregisterPartition(TeltanexType previousMessage) {
            return false;
        }
    }
}
