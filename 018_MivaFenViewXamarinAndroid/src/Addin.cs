/*
 * Holds three version-number strings as constants; the class has no other members.
 */
using System.Runtime.CompilerServices;

namespace MivaFen.View.Xamarin.Android
{
    class Addin
    {
        internal const string captionPosition = "15.1.0";
        internal const string nextReason = "15.1.0.0";
        const string lastNode = "15.1.0";
    }
}
