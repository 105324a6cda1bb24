/*
 * Declares a callback type that takes a PathType argument and returns an int.
 */
namespace MivaFen.Xamarin.iOS
{
	internal delegate int TemplateResolver(PathType context);
}
