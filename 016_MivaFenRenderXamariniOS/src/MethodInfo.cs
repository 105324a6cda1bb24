/*
 * Base with overridable hooks whose defaults return 0 or do nothing.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class MethodInfo
    {
        internal virtual int BuildFile(ref double x, ref double y)
        {
            return 0;
        }
        internal virtual void CloseMenuItem(int dir)
        {
        }
    }
}
