/*
 * Holds six named integer constants: one positive value, zero, and four negatives from -1 to -4.
 */
using System.Windows;

namespace MivaFen.Wpf
{
    internal class FunctionService
    {
        internal const int firstFont = 1;

        internal const int categoryMap = 0;

        internal const int fontInstance = -1;

        internal const int childNode = -2;

        internal const int rootFilter = -3;

        internal const int activeFont = -4;
    }
}
