/*
 * Holds three string constants and an empty constructor, with no per-instance data.
 */
namespace MivaFen.Render.Uwp {
    internal class NodeEventArgs {
        private const string productVersion = "15.4.1";
        internal const string lastData = "15.4.1.0";
        internal const string colorInitialized = "15.4.1";

        public NodeEventArgs() {
        }
    }
}
