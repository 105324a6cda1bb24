/*
 * Mutable pair of ints without checks: ReplaceReference and CopyEmulator each read and write their
 * own backing field.
 */
namespace MivaFen.Win {
    internal class LineInfo {
        private int previousMessage;
        private int wrapperInitialized;

        public LineInfo() {
        }

        internal int ReplaceReference {
            get {
                return previousMessage;
            }
            set {
                previousMessage = value;
            }
        }

        internal int CopyEmulator {
            get {
                return wrapperInitialized;
            }
            set {
                wrapperInitialized = value;
            }
        }
    }
}
