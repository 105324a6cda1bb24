/*
 * Holds version strings as compile-time constants; the class has no other members besides an empty
 * constructor.
 */
namespace Mivoza.Graphics.Uwp.Skia {
    internal class WindowDictionary {
        private const string shortVersion = "15.2.1";
        internal const string nextContainer = "15.2.1.0";
        internal const string valuesMap = "15.2.1";
        public WindowDictionary() {
        }
    }
}
