/*
 * Declares a callback taking a Stream, a FunctionService and a long.
 */
using System.IO;

namespace MivaFen.Uwp
{
    internal delegate void ProjectOptions(Stream sourceStream, FunctionService saveContext, long objectNumber);
}
