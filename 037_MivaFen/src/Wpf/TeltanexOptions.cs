/*
 * Declares a void delegate taking a source Stream, a MethodSet context and a long object number.
 */
using System.IO;

namespace MivaFen.Wpf
{
	internal delegate void TeltanexOptions(Stream sourceStream, MethodSet saveContext, long objectNumber);
}
