/*
 * Declares one Boolean method taking a BuilderProvider, an OTF font and OptionsEventArgs.
 */
namespace MivaFen.Xamarin.Mac
{
    internal interface MemoryTable
    {
        bool SplitAddin(BuilderProvider fontHeader, Pdf.Graphics.Fonts.Otf.OtfFont reasonPosition, OptionsEventArgs messageToken);
    }
}
