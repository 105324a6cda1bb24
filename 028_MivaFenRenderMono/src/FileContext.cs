/*
 * Declares four virtual hooks with empty base bodies; HideDockingPane returns 0 until a subclass
 * overrides it.
 */
namespace MivaFen.Render.Mono
{
    internal class FileContext
    {
        internal virtual void DeployPackage(double x, double y, int value) { }
        internal virtual void CheckToolbar(int value) { }
        internal virtual int HideDockingPane(ref double x, ref double y)
        {
            return 0;
        }
        internal virtual void SelectReference() { }
    }
}
