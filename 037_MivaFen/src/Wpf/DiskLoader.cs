/*
 * Declares a void delegate taking a Stream, an ActivatorAttribute and a 64-bit number.
 */
using System;
using System.IO;

namespace MivaFen.Wpf
{
    internal delegate void DiskLoader(Stream sourceStream, ActivatorAttribute saveContext, Int64 objectNumber);
}
