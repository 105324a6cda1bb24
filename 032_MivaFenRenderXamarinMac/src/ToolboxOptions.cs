/*
 * Holds one scanline span: start column, length, cover offset.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class ToolboxOptions
    {
        internal int idLength;

        internal int windowID;

        internal int messageLength;
    }
}
