/*
 * Plain holder of five integer fields; it has no methods and no initializers.
 */
namespace MivaFen.Inspector
{
    class AssistantInfo
    {
        internal int Depth;
        internal int Height;
        internal int PaletteSize;
        internal int BytesPerPixel;
        internal int HeaderSize;
    }
}
