/*
 * Holds three version-style string constants, two of them visible to the assembly.
 */
namespace Mivoza.Graphics.Uwp.Skia
{
	internal class ResourceFactory
	{
		internal const string firstMessage = "14.0.3.0";
		private const string shortVersion = "14.0.3";
		internal const string previousUrl = "14.0.3";
	}
}
