/*
 * Holds version strings as constants; instances carry no state.
 */
namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	internal class DiskLayout
	{
		private const string productVersion = "15.1.0";
		internal const string childLog = "15.1.0.0";
		internal const string childMessage = "15.1.0";

		public DiskLayout()
		{
		}
	}
}
