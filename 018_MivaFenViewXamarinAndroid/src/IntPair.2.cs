/*
 * Holds two integers as a mutable pair; the constructor only assigns both fields.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Android
{
    internal class IntPair
    {
        internal int first;
        internal int second;

        internal IntPair(int first, int second)
        {
            this.first = first;
            this.second = second;
        }
    }
}
