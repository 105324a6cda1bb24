/*
 * Two-member enumeration: activeNode is 0 and sessionEnabled is 1.
 */
namespace MivaFen.Mono
{
    internal enum SymbolToken
    {
        activeNode,
        sessionEnabled
    }
}
