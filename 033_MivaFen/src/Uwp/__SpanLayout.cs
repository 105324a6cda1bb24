/*
 * Declares two internal types. One is a mutable holder of five values, exposed through plain
 * get/set properties with no checks. The other holds five integer constants.
 */
namespace MivaFen.Uwp {
    /// <summary>
    /// The constructor sets nothing, so the fields start as null, 0 and 0.0 until assigned.
    /// </summary>
    internal class SelectionFactory {
        private PageEditor versionID;
        private VectorOptions lastData;
        private uint colorInitialized;
        private double reasonHeader;
        private int currentData;

        internal  SelectionFactory() { }
        internal  PageEditor RebuildActivity {
            get { return versionID; }
            set { versionID = value; }
        }
        internal  VectorOptions RegisterView {
            get { return lastData; }
            set { lastData = value; }
        }
        internal  uint ExtractResource {
            get { return colorInitialized; }
            set { colorInitialized = value; }
        }
        internal  double Allocate {
            get { return reasonHeader; }
            set { reasonHeader = value; }
        }
        internal  int RemoveProject {
            get { return currentData; }
            set { currentData = value; }
        }
    }
    /// <summary>
    /// Being const, these values are copied into each place that reads them, not looked up at run
    /// time.
    /// </summary>
    internal class ConfigOptions {
        internal const int versionID = 1229472850;
        internal const int lastData = 1347179589;
        internal const int colorInitialized = 1229209940;
        internal const int reasonHeader = 1229278788;
        internal const int currentData = 1951551059;
    }
}
