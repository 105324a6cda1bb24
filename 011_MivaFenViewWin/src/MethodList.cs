/*
 * Resource name constants; lastPath is lastFont's prefix followed by an image file name.
 */
namespace MivaFen.View.Win
{
    internal class MethodList
    {
        //Constants
        internal const string lastFont = "MivaFen.View.MivaFen.Viewers2.WinForms.Resources.";
        internal const string lastPath = lastFont + "loading.gif";
    }
}
