/*
 * Delegate for a void callback that receives a source Stream, a FileManager and a long object
 * number.
 */
using System.IO;

namespace MivaFen.Win
{
    internal delegate void ProjectResolver(Stream sourceStream, FileManager saveContext, long objectNumber);
}
