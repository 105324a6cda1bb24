/*
 * Defines a base with two overridable members that do nothing by default: OpenPackage returns 0
 * and leaves both ref arguments unchanged, and FindDisk is empty.
 */
using MivaFen;
using MivaFen.Content;
using System.Runtime.CompilerServices;
using System.Runtime;

namespace MivaFen.Render.Xamarin.Android
{
    class ActionTable
    {
        public ActionTable()
        {
        }

        internal virtual int OpenPackage(ref double versionCache, ref double currentHandler)
        {
            return 0;
        }

        internal virtual void FindDisk(int versionCache)
        {
        }
    }
}
