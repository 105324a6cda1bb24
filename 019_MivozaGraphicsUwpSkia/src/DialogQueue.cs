/*
 * Holds version strings as constants; only the two internal ones can be read outside the class.
 */
namespace Mivoza.Graphics.Uwp.Skia
{
	class DialogQueue
	{
		const string version = "15.1.1";
		internal const string filterCount = "15.1.1.0";
		internal const string filterInitialized = "15.1.1";
	}
}
