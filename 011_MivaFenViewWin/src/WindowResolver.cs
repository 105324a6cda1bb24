/*
 * Holds the embedded resource name prefix and the full name of the loading GIF resource.
 */
namespace MivaFen.View.Win {
    internal class WindowResolver {
        internal const string namesList = "MivaFen.View.MivaFen.Viewers2.WinForms.Resources.";

        internal const string nextUri = "MivaFen.View.MivaFen.Viewers2.WinForms.Resources.loading.gif";
    }
}
