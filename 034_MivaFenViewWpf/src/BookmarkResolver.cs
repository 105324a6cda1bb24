/*
 * Pack URIs into this assembly's resources: a base folder, a loading image, a context-menu XAML
 * dictionary, and two templates whose {0} and {1} placeholders are filled to build .raw and .info
 * resource paths.
 */
using System.Collections.Concurrent;
using MivaFen.Content;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Wpf
{
	internal class BookmarkResolver
	{
		internal const string previousName = "pack://application:,,,/MivaFen.View.Wpf;component/mivoza.pdf/viewers2/wpf/resources/";

		internal const string nextLog = "pack://application:,,,/MivaFen.View.Wpf;component/mivoza.pdf/viewers2/wpf/resources/loading.gif";

		internal const string versionList = "pack://application:,,,/MivaFen.View.Wpf;component/mivoza.pdf/viewers2/wpf/resources/{0}.{1}.raw";

		internal const string lockAvailable = "pack://application:,,,/MivaFen.View.Wpf;component/mivoza.pdf/viewers2/wpf/resources/{0}.{1}.info";

		internal const string lockInstance = "pack://application:,,,/MivaFen.View.Wpf;component/mivoza.pdf/viewers2/wpf/resources/AllContextMenus.xaml";
	}
}
