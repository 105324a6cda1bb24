/*
 * Sets the assembly version attribute and keeps the matching version strings as internal
 * constants.
 */
using System.Reflection;

[assembly: AssemblyVersion("15.1.2.0")]
namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	internal class VersionInfo
	{
		private const string ShortVersion = "15.1.2";
		internal const string FullVersion = "15.1.2.0";
		internal const string ProductVersion = "15.1.2";
	}
}
