/*
 * Version strings held as constants; the internal one has four parts.
 */
namespace Mivoza.Graphics.Wpf.Aurora {
    internal class FunctionList {
        private const string version = "15.3.2";
        internal const string optionsCollection = "15.3.2.0";
        internal const string currentMessage = "15.3.2";
    }
}
