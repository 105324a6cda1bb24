/*
 * Callback taking a source Stream, a TextFileProvider and a long object number.
 */
using System.IO;

namespace MivaFen.Inspector {
    internal delegate void PaneTree(Stream sourceStream,
                                    TextFileProvider saveContext,
                                    long objectNumber);
}
