/*
 * Stores two integers, highIndex and lowIndex, given at construction, and has no behaviour of its
 * own.
 */
using MivaFen;
using Java.IO;
using Android.Graphics;
using MivaFen.View;

namespace MivaFen.View.Xamarin.Android
{
    /// <summary>
    /// Pair of indices.
    /// </summary>
    /// <remarks>
    /// Used internally.
    /// </remarks>
    internal class SymbolHelper
    {
        internal int highIndex;
        internal int lowIndex;

        internal SymbolHelper(int highIndex, int lowIndex)
        {
            this.highIndex = highIndex;
            this.lowIndex = lowIndex;
        }
    }
}
