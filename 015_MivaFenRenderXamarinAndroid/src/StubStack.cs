namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// A vertex node with a point, a flags word and a Next link, which ViewSettings uses to chain
    /// its pool.
    /// </summary>
    internal class StubStack
    {
        internal int Flags;
        internal double X;
        internal double Y;
        internal StubStack Next;

        internal StubStack(double x, double y, int flags)
        {
            this.Flags = flags;
            this.X = x;
            this.Y = y;
        }
    }
}
