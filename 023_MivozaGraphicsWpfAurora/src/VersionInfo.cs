/*
 * Keeps version strings as compile-time constants; ProductVersion is private to this class.
 */
using System.Reflection;

namespace Mivoza.Graphics.Wpf.Aurora
{
	internal class VersionInfo
	{
		private const string ProductVersion = "15.1.2";

		internal const string AssemblyVersion = "15.1.2.0";

		internal const string FileVersion = "15.1.2";
	}
}
