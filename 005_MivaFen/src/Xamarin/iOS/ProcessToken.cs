/*
 * Declares a delegate that receives a source Stream, a BuilderCollection and a long object number,
 * and returns nothing.
 */
namespace MivaFen.Xamarin.iOS
{
    using System.IO;

    internal delegate void ProcessToken(Stream sourceStream, BuilderCollection saveContext, long objectNumber);
}
