/*
 * Builds pack URIs that point into this assembly's component resources by joining constants at
 * compile time.
 */
namespace MivaFen.View.Wpf
{
    internal class EditorToken
    {
        internal const string logPosition = "pack://application:,,,/MivaFen.View.Wpf;component/mivoza.pdf/viewers2/wpf/";
        internal const string managerInitialized = logPosition + "resources/";
        internal const string pathHeader = managerInitialized + "loading.gif";
        /// <summary>
        /// The two placeholders are filled with string.Format; arguments a and b give a path ending
        /// in resources/a.b.raw.
        /// </summary>
        internal const string firstWindow = managerInitialized + "{0}.{1}.raw";
        internal const string lockMap = managerInitialized + "{0}.{1}.info";
        internal const string generatorDisposed = managerInitialized + "AllContextMenus.xaml";
        internal const string nextPath = logPosition + "PdfDocumentOutlineViewStyle.xaml";
    }
}
