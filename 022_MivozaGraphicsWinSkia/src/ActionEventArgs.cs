/*
 * Holds the assembly's version strings as constants on an otherwise empty internal class.
 */
namespace Mivoza.Graphics.Win.Skia {
    internal class ActionEventArgs {
        private const string ShortVersion = "15.2.2";
        internal const string AssemblyVersion = "15.2.2.0";
        internal const string InformationalVersion = "15.2.2";
        public ActionEventArgs() {
        }
    }
}
