#if (WINDOWS_GDI || WINFX || WIN_UI)
namespace Mivoza.Graphics.Win.Gdi
{
	
	internal class VersionInfo
	{
		private const string ShortVersion = "15.3.2";

		internal const string AssemblyVersion = "15.3.2.0";

		internal const string ProductVersion = "15.3.2";
	}
}
#endif
