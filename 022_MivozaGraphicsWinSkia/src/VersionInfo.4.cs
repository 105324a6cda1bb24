using MivaFen.Rendering;
using MivaFen.Encryption;
#if UWP
using System.Reflection;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
#else
using MivaFen.Rendering.RenderingVisitors;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using MivaFen.PdfFunctions;
#endif

#if UWP
namespace Mivoza.Graphics.Win.Skia
#else
namespace Mivoza.Graphics.Win.Skia
#endif
{
	internal class VersionInfo
	{
		private const string ProductVersion = "15.2.0";
		internal const string AssemblyVersion = "15.2.0.0";
		internal const string FileVersion = "15.2.0";
		public VersionInfo()
		{

		}
	}
}
