/*
 * Internal enum of four members numbered consecutively from zero to three.
 */
namespace MivaFen.View.Wpf
{
    internal enum GifBlockCategory
    {
        Control = 0,
        GraphicRendering = 1,
        SpecialPurpose = 2,
        reasonHeader = 3
    }
}
