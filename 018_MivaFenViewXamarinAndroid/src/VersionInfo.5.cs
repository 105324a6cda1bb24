/*
 * Holds the assembly and product version strings as constants; only the internal ones are readable
 * outside this class.
 */
using Android.Graphics;

namespace MivaFen.View.Xamarin.Android
{
	/// <summary>
	/// Contains application constants.
	/// </summary>
	internal class VersionInfo
	{
		public VersionInfo()
		{
		}

		private const string ProductVersion = "10.2.1";

		internal const string AssemblyVersion = "10.2.1.1";

		internal const string InformationalVersion = "10.2.1";
	}
}
