/*
 * Base class whose virtual members do nothing or give back a neutral result. EditReference returns
 * its input unchanged, PublishPlugin returns no mask, and the void methods have empty bodies.
 * Derived classes override only the hooks they need. The previousVariable field is not set here.
 */
#region Using Directives

using MivaFen.Rendering.RenderingSurfaces;

#endregion

namespace MivaFen.Render.Mono
{
    internal class TemplateConverter
    {
        #region Fields

        internal DeviceAttribute previousVariable;

        #endregion

        #region Constructors

        public TemplateConverter()
        {
        }

        #endregion

        #region Methods

        internal virtual void UpdateControl(StreamDictionary dictionary)
        {
        }

        internal virtual void OrderToolbar(int x, int y, int count, int[] destination, int destinationOffset, byte[] source, int sourceOffset)
        {
        }

        internal virtual void FreeWindow(PdfRenderingSurface surface, int x, int y, int width, int height, int sourceX, int sourceY, IMaskRenderingSurface mask, int flags)
        {
        }

        internal virtual IMaskRenderingSurface PublishPlugin()
        {
            return null;
        }

        internal virtual int EditReference(int value)
        {
            return value;
        }

        #endregion
    }
}
