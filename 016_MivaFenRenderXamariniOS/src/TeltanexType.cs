/*
 * Base with four overridable hooks taking coordinates and direction flags; every default does
 * nothing, and ReplaceStub returns 0.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    class TeltanexType
    {
        internal virtual void OpenPath(double x, double y, int dir)
        {
        }
        internal virtual void RemoveCommand(int dir)
        {
        }
        internal virtual int ReplaceStub(ref double x, ref double y)
        {
            return 0;
        }
        internal virtual void ReduceOutline()
        {
        }
    }
}
