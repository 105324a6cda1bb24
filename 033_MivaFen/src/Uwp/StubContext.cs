/*
 * Named integer constants for the values plus one, zero, and minus one through minus four.
 */
namespace MivaFen.Uwp
{
    internal class StubContext
    {
        internal const int PlusOne = 1;
        internal const int Zero = 0;

        internal const int MinusOne = -1;
        internal const int MinusTwo = -2;
        internal const int MinusThree = -3;
        internal const int MinusFour = -4;
    }
}
