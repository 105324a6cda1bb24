/*
 * Base type whose virtual members default to no-ops: LoadDevice leaves x and y unchanged and
 * returns 0, and DeleteOptions ignores its value.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class MethodSettings
    {
        public MethodSettings()
        {
        }

        internal virtual int LoadDevice(ref double x, ref double y)
        {
            return 0;
        }

        internal virtual void DeleteOptions(int value)
        {
        }
    }
}
