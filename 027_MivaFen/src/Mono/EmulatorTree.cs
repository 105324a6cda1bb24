/*
 * Delegate type for callbacks receiving a stream, save context and object number.
 */
using System.IO;

namespace MivaFen.Mono
{
    internal delegate void EmulatorTree(Stream sourceStream, AssistantScope saveContext, long objectNumber);
}
