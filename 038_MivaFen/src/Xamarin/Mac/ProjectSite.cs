/*
 * Holds two unsigned and two signed integers and a byte array, which stays null until assigned.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class ProjectSite
	{
		internal uint addressInstance;
		internal uint queryHeader;
		internal int currentCategory;
		internal int urlHandle;
		internal byte[] lockHeader;

		/// <summary>
		/// Each of these constants sets a different single bit, so any mix of them adds up to a
		/// distinct value.
		/// </summary>
		internal const int parentManager = 1;
		internal const int logHandle = 2;
		internal const int activeUrl = 4;

		public ProjectSite ()
		{
		}
	}
}
