/*
 * Holds three version-number strings as compile-time constants.
 */
#pragma warning disable 1591
namespace Mivoza.Graphics.Wpf.Aurora
{
	internal class ControlConverter
	{
		private const string colorAvailable = "13.0.1";
		internal const string outputCount = "13.0.1.0", session = "13.0.1";
	}
}
