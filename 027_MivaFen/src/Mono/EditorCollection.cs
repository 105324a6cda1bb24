/*
 * Delegate type that receives a stream, bitmap event arguments and an object number.
 */
namespace MivaFen.Mono
{
    using System;
    using System.IO;
    internal delegate void EditorCollection(Stream sourceStream, BitmapEventArgs saveContext, Int64 objectNumber);
}
