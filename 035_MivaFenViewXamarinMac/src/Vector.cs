/*
 * Holds a pair of integer coordinates and has no other behaviour.
 */
namespace MivaFen.View.Xamarin.Mac
{
    using MivaFen;
    using MivaFen.Graphics;

    internal class Vector 
    {
        internal int x;
        internal int y;

        internal Vector(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
