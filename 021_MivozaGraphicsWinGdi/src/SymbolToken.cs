/*
 * Holds three fixed string constants, two of them readable across this assembly.
 */
namespace Mivoza.Graphics.Win.Gdi
{
    class SymbolToken
    {
        const string version = "15.3.1";
        internal const string generator = "15.3.1.0";
        internal const string parentCaption = "15.3.1";
    }
}
