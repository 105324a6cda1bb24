/*
 * Holds three version-style string constants, two of them visible to the assembly, and has an
 * empty constructor; the class has no other behavior.
 */
using Android.App;
using Android.Content;
using Android.Views.InputMethods;
using Android.Content.PM;
using Android.OS;
using Android.Provider;
using Java.IO;
namespace MivaFen.View.Xamarin.Android
{
    class ActivityHelper
    {
        internal const string firstHandler = "13.0.1.0";
        const string productVersion = "13.0.1";
        internal const string captionToken = "13.0.1";
        public ActivityHelper() { }
    }
}
