/*
 * Holds version strings as compile-time constants; one of them is private.
 */
namespace Mivoza.Graphics.Win.Aurora
{
	internal class ProcessProvider
	{
		private const string productVersion = "14.0.5";
		internal const string childManager = "14.0.5.0";
		internal const string firstId = "14.0.5";
	}
}
