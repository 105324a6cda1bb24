/*
 * Holds pack URIs into the viewer's own resource assembly: the resource folder, a loading GIF, and
 * two patterns whose {0} and {1} placeholders name .raw and .info files. The last one points to a
 * XAML resource dictionary of context menus.
 */
namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Provides the resource locations for the wpf view.
    /// </summary>
    internal class SelectionSerializer
    {
        internal const string dataPosition = "pack://application:,,,/MivaFen.View.Wpf;component/mivoza.pdf/viewers2/wpf/resources/";
        internal const string activeNode = "pack://application:,,,/MivaFen.View.Wpf;component/mivoza.pdf/viewers2/wpf/resources/loading.gif";
        internal const string previousVersion = "pack://application:,,,/MivaFen.View.Wpf;component/mivoza.pdf/viewers2/wpf/resources/{0}.{1}.raw";
        internal const string firstUserData = "pack://application:,,,/MivaFen.View.Wpf;component/mivoza.pdf/viewers2/wpf/resources/{0}.{1}.info";
        internal const string syncObjectHeader = "pack://application:,,,/MivaFen.View.Wpf;component/mivoza.pdf/viewers2/wpf/resources/AllContextMenus.xaml";
    }
}
