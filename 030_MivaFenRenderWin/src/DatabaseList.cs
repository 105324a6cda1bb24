/*
 * Wraps a mask surface together with the origin and width needed to find its bytes, and serves as
 * ControlScope's clip mask. ConnectGroup, or the five-argument constructor, must set the surface
 * before JoinSelection or EditMethod is called. The parameterless constructor leaves the surface
 * null.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    class DatabaseList
    {
        int userDataCollection;
        int urlDisposed;
        int valuesAvailable;
        int captionSet;
        internal IMaskRenderingSurface parentWrapper;

        internal DatabaseList()
        {
            this.userDataCollection = 0;
            this.urlDisposed = 0;
            this.valuesAvailable = 0;
            this.captionSet = 0;
            this.parentWrapper = null;
        }

        internal DatabaseList(IMaskRenderingSurface userDataCollection, int urlDisposed, int valuesAvailable, int captionSet, int parentWrapper)
        {
            ConnectGroup(userDataCollection, urlDisposed, valuesAvailable, captionSet, parentWrapper);
        }

        internal int JoinSelection(int userDataCollection, int urlDisposed)
        {
            // Passes the stored X1, Y1 and width to the surface's index lookup.
            return this.parentWrapper.GetIndexForPixel(userDataCollection, urlDisposed, this.userDataCollection, this.urlDisposed, this.valuesAvailable);
        }

        internal byte[] EditMethod(int userDataCollection)
        {
            // The argument fills GetMaskLine's first parameter, and the second stored field fills
            // the second.
            return this.parentWrapper.GetMaskLine(userDataCollection, this.urlDisposed);
        }

        internal void ConnectGroup(IMaskRenderingSurface userDataCollection, int urlDisposed, int valuesAvailable, int captionSet, int parentWrapper)
        {
            // Stores the surface, then the four ints in order into the four int fields.
            this.parentWrapper = userDataCollection;
            this.userDataCollection = urlDisposed;
            this.urlDisposed = valuesAvailable;
            this.valuesAvailable = captionSet;
            this.captionSet = parentWrapper;
        }
    }
}
