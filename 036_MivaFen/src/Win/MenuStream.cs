/*
 * Delegate for callbacks that receive a source stream, a StoreInfo and a long object number.
 */
using System.IO;

namespace MivaFen.Win
{
    internal delegate void MenuStream(Stream sourceStream, StoreInfo saveContext, long objectNumber);
}
