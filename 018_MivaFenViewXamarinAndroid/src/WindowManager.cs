/*
 * Holds three version strings as constants, two of them visible across the assembly.
 */
namespace MivaFen.View.Xamarin.Android {
    internal class WindowManager {
        private const string versionText = "15.1.2";
        internal const string valuesID = "15.1.2.0";
        internal const string userDataHandle = "15.1.2";
    }
}
