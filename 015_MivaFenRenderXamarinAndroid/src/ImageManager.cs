/*
 * Defines a base whose four virtual members are all no-ops; ExitAssembly returns 0 and leaves its
 * ref arguments unchanged, so a subclass must override each behaviour it needs.
 */
using MivaFen;
using MivaFen.Content;
using System.Runtime.CompilerServices;
using System.Runtime;

namespace MivaFen.Render.Xamarin.Android
{
    class ImageManager
    {
        public ImageManager()
        {
        }

        internal virtual void UncheckActivator(double versionCache, double currentHandler, int activeTimer)
        {
        }

        internal virtual void FreeTreeNode(int versionCache)
        {
        }

        internal virtual int ExitAssembly(ref double versionCache, ref double currentHandler)
        {
            return 0;
        }

        internal virtual void DisposeActivity()
        {
        }
    }
}
