/*
 * Keeps three version-string constants, two of them visible within the assembly.
 */
namespace Mivoza.Graphics.Win.Gdi
{
	internal class TextFileSettings
	{
		private const string shortVersion = "15.3.3";
		internal const string wrapperInitialized = "15.3.3.0";
		internal const string fontCollection = "15.3.3";
	}
}
