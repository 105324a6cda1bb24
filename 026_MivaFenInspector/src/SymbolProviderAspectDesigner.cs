/*
 * Values 1 and 2 only, so the zero default has no member.
 */
namespace MivaFen.Inspector {
    internal enum SymbolProviderAspectDesigner {
        firstContainer = 1,
        activeAddress = 2,
    }
}
