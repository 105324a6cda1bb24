/*
 * Holds three version string constants, two of them internal, and an empty public constructor.
 */
namespace MivaFen.View.Win {
    internal class OutlineFactory {
        
        private const string previousMessage = "15.3.3";
        
        internal const string wrapperInitialized = "15.3.3.0";

        internal const string fontCollection = "15.3.3";

        public OutlineFactory() {
        }
    }
}
