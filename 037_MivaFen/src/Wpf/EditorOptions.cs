/*
 * Integer constants: 1, 2 and 4 as single bits, and 7 as all three combined.
 */
namespace MivaFen.Wpf
{
    internal class EditorOptions
    {
        internal const int generator = 1;
        internal const int currentManager = 2;
        internal const int parentAddress = 4;
        internal const int syncObjectLength = 7;
    }
}
