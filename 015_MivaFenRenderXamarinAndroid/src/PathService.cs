using MivaFen;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Holds three version-string constants; LIC_VERSION and PRODUCT_VERSION are visible across the
	/// assembly.
	/// </summary>
	class PathService
	{
		internal const string LIC_VERSION = "14.0.4.0";
		internal const string PRODUCT_VERSION = "14.0.4";
		const string VER_NAMESPACE = "14.0.4";
	}
}
