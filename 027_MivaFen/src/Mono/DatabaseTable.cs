/*
 * Callback signature that takes a source stream, a DialogSet context and a long object number, and
 * returns nothing.
 */
using System.IO;
using MivaFen;

namespace MivaFen.Mono
{
	internal delegate void DatabaseTable(Stream sourceStream, DialogSet saveContext, long objectNumber);
}
