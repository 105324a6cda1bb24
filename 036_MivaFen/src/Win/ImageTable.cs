/*
 * Delegate receiving a stream, a ClientEditor and a long object number.
 */
using System.IO;

namespace MivaFen.Win
{
	internal delegate void ImageTable(Stream sourceStream, ClientEditor saveContext, long objectNumber);
}
