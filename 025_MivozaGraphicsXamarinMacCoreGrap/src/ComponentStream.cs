/*
 * Declares version string constants for this component's file, assembly and product.
 */
namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	class ComponentStream
	{
		private const string FileVersion = "15.3.1";
		internal const string AssemblyVersion = "15.3.1.0";
		internal const string ProductVersion = "15.3.1";

		public ComponentStream()
		{
		}
	}
}
