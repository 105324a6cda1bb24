/*
 * Gathers compile-time WPF pack URIs for resources built into this assembly, all under one base
 * folder. Two of them are composite format strings, and the others each name a single file or
 * folder.
 */
using System.Runtime.CompilerServices;
using System.Security;

namespace MivaFen.View.Wpf
{
    internal class AssistantResolver
    {
        internal const string basePath = "pack://application:,,,/MivaFen.View.Wpf;component/mivoza.pdf/viewers2/wpf/";
        internal const string resourcesPath = "pack://application:,,,/MivaFen.View.Wpf;component/mivoza.pdf/viewers2/wpf/resources/";
        internal const string gifSource = "pack://application:,,,/MivaFen.View.Wpf;component/mivoza.pdf/viewers2/wpf/resources/loading.gif";
        /// <summary>
        /// Composite format string: the two arguments become the two dot-separated name parts in
        /// front of the extension, and the info format below follows the same pattern.
        /// </summary>
        internal const string rawFileFormat = "pack://application:,,,/MivaFen.View.Wpf;component/mivoza.pdf/viewers2/wpf/resources/{0}.{1}.raw";
        internal const string infoFileFormat = "pack://application:,,,/MivaFen.View.Wpf;component/mivoza.pdf/viewers2/wpf/resources/{0}.{1}.info";
        internal const string defaultMenusSource = "pack://application:,,,/MivaFen.View.Wpf;component/mivoza.pdf/viewers2/wpf/resources/AllContextMenus.xaml";
        internal const string outlineTemplateSource = "pack://application:,,,/MivaFen.View.Wpf;component/mivoza.pdf/viewers2/wpf/PdfDocumentOutlineViewStyle.xaml";
    }
}
