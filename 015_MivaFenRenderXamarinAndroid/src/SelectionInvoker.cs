/*
 * Holds version strings as constants; the internal ones are copied into calling code at compile
 * time.
 */
using Android.App;
using Android.Content;
using Android.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
    internal class SelectionInvoker
    {
        private const string productVersion = "14.0.3";
        internal const string categoryInitialized = "14.0.3.0";
        internal const string activeWindow = "14.0.3";
    }
}
