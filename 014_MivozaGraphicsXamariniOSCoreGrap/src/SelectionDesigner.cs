/*
 * Groups version-number strings as constants, two visible across the assembly.
 */
namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	internal class SelectionDesigner
	{
		const string productVersion = "15.4.0";

		internal const string nextData = "15.4.0.0";
		internal const string childId = "15.4.0";
	}
}
