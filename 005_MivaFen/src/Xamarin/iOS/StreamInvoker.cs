/*
 * Callback taking a source stream, a MemoryInvoker context and an object number.
 */
namespace MivaFen.Xamarin.iOS
{
	internal delegate void StreamInvoker(System.IO.Stream sourceStream, MemoryInvoker saveContext, long objectNumber);
}
