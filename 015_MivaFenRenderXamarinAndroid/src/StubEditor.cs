/*
 * Base with do-nothing virtual members; BatchBuildDockingPane returns 0 and leaves xx and yy
 * unchanged unless overridden.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class StubEditor
    {
        internal virtual void LoadPackage(double x, double y, int type)
        {
        }

        internal virtual void CleanPage(int type)
        {
        }

        internal virtual int BatchBuildDockingPane(ref double xx, ref double yy)
        {
            return 0;
        }

        internal virtual void DeleteMenu()
        {
        }
    }
}
