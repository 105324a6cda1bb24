/*
 * Holds pack URI strings for resources embedded in this assembly: the resource folder, a loading
 * image, a context-menu dictionary, and two composite-format templates whose two placeholders pick
 * a name for .raw and .info resources.
 */
namespace MivaFen.View.Wpf;

internal class ProcessEditor
{
    internal const string valuesEnabled = "pack://application:,,,/MivaFen.View.Wpf;component/mivoza.pdf/viewers2/wpf/resources/";

    internal const string optionsCollection = "pack://application:,,,/MivaFen.View.Wpf;component/mivoza.pdf/viewers2/wpf/resources/loading.gif";

    internal const string currentMessage = "pack://application:,,,/MivaFen.View.Wpf;component/mivoza.pdf/viewers2/wpf/resources/{0}.{1}.raw";

    internal const string currentLog = "pack://application:,,,/MivaFen.View.Wpf;component/mivoza.pdf/viewers2/wpf/resources/{0}.{1}.info";

    internal const string firstId = "pack://application:,,,/MivaFen.View.Wpf;component/mivoza.pdf/viewers2/wpf/resources/AllContextMenus.xaml";
}
