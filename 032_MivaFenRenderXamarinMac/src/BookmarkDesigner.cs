/*
 * Declares an int-backed enum with four values, numbered zero to three in order.
 */
namespace MivaFen.Render.Xamarin.Mac
{
internal enum BookmarkDesigner : int
{
previousFilter,
firstValues,
lockHandle,
nextPath
}
}
