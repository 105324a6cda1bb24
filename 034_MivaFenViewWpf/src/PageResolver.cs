/*
 * Holds pack URI constants for resources embedded in the viewer assembly: a base folder, a loading
 * image, a context-menu XAML dictionary, and two format templates whose placeholders {0} and {1}
 * build .raw and .info file names.
 */
namespace MivaFen.View.Wpf
{
    internal class PageResolver
    {
        internal const string activeCancel = "pack://application:,,,/MivaFen.View.Wpf;component/mivoza.pdf/viewers2/wpf/resources/";
        internal const string optionsHandle = "pack://application:,,,/MivaFen.View.Wpf;component/mivoza.pdf/viewers2/wpf/resources/loading.gif";
        internal const string handlerToken = "pack://application:,,,/MivaFen.View.Wpf;component/mivoza.pdf/viewers2/wpf/resources/{0}.{1}.raw";
        internal const string dataCount = "pack://application:,,,/MivaFen.View.Wpf;component/mivoza.pdf/viewers2/wpf/resources/{0}.{1}.info";
        internal const string managerDisposed = "pack://application:,,,/MivaFen.View.Wpf;component/mivoza.pdf/viewers2/wpf/resources/AllContextMenus.xaml";
    }
}
