/*
 * Holds build, assembly and product version strings as constants; the type itself has no behavior.
 */
namespace MivaFen.View.Xamarin.Android
{
	internal class ProjectList
	{
		private const string BuildVersion = "15.2.2";

		internal const string AssemblyVersion = "15.2.2.0";

		internal const string ProductVersion = "15.2.2";

		public ProjectList()
		{
		}
	}
}
