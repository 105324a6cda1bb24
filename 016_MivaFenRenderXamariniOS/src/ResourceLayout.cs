/*
 * Holds two long values and a long array behind read-write properties, with no checks or side
 * effects. The array property stores and returns the caller's own array, so changes to its
 * elements are shared.
 */
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Fonts.Otf.Tables;
using MivaFen.Services;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class ResourceLayout
    {
        private long nodeInitialized;
        private long linkLocation;
        private long[] childId;

        public ResourceLayout()
        {
        }

        internal long ResolveServer
        {
            get
            {
                return nodeInitialized;
            }
            set
            {
                nodeInitialized = value;
            }
        }

        internal long EditAspect
        {
            get
            {
                return linkLocation;
            }
            set
            {
                linkLocation = value;
            }
        }

        internal long[] DeleteAddin
        {
            get
            {
                return childId;
            }
            set
            {
                childId = value;
            }
        }
    }
}
