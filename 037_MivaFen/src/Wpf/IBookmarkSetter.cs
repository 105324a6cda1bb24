/*
 * Declares a void callback type that takes a stream, a SymbolInfo and a long object number.
 */
using System.IO;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
	delegate void ClientQueue(Stream sourceStream, SymbolInfo saveContext, long objectNumber);
}
