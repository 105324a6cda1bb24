/*
 * Holds version strings as constants; only two are visible outside the class.
 */
using Android.Graphics;
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Android
{
	internal class Dialog
	{
		const string productVersion = "14.1.0";
		internal const string activeCaption = "14.1.0.0";
		internal const string keywordsInitialized = "14.1.0";
	}
}
