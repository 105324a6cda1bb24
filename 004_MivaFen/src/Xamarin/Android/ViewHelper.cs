/*
 * A delegate type for callbacks that take an AspectResolver and return an int.
 */
namespace MivaFen.Xamarin.Android
{ 
    internal delegate int ViewHelper(AspectResolver context);
}
