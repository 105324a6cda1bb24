/*
 * Every method body is empty except RebuildBitmap, which leaves its ref coordinates as they are
 * and returns 0.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class StubProvider
    {
        public StubProvider()
        {
        }

        internal void QuoteCommand()
        {
        }

        internal void GeneratePackage(double x, double y, int segment)
        {
        }

        void ResolveClient()
        {
        }

        void UpdateWindow(int segment)
        {
        }

        internal int RebuildBitmap(ref double x, ref double y)
        {
            return 0;
        }
    }
}
