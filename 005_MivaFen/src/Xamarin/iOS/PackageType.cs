/*
 * Declares one part of an internal partial class with an empty parameterless constructor.
 */
using global::Foundation;
using global::UIKit;

namespace MivaFen.Xamarin.iOS
{
	internal partial class PackageType
	{
		public PackageType ()
		{
		}
	}
}
