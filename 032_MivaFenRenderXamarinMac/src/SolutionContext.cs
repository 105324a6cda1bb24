/*
 * Every method here has an empty body; SaveTextFile returns 0 and leaves x and y unchanged.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class SolutionContext
    {
        public SolutionContext()
        {
        }

        internal void AddClient() { }
        internal void FindView(double x, double y, int value) { }
        void DeployCommand() { }
        void PublishDatabase(int value) { }
        internal int SaveTextFile(ref double x, ref double y) { return 0; }
    }
}
