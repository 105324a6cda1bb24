/*
 * Delegate type taking a source stream, a save context and an object number.
 */
using System.IO;
using MivaFen.Core;

namespace MivaFen.Win
{
	internal delegate void SymbolList(Stream sourceStream, ContextDictionary saveContext, long objectNumber);
}
