/*
 * Callback that takes one DirectoryLoader and returns nothing.
 */
namespace MivaFen.Inspector {
    internal delegate void SymbolToken(DirectoryLoader gs);
}
