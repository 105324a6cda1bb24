/*
 * Holds two virtual members with default bodies: FindPath returns 0 and SplitDatabase does
 * nothing.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class AspectEditor
    {
        public AspectEditor()
        {
        }
        internal virtual int FindPath(ref double uriCount, ref double pathToken)
        {
            return 0;
        }
        internal virtual void SplitDatabase(int uriCount)
        {
        }
    }
}
