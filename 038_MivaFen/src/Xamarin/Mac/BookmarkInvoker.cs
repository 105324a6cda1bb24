/*
 * Interface with one boolean method taking IconScope, OtfFont and OutlineStack arguments.
 */
namespace MivaFen.Xamarin.Mac
{
    internal interface BookmarkInvoker
    {
        bool ExtractWindow(IconScope addressInstance, Graphics.Fonts.Otf.OtfFont queryHeader, OutlineStack currentCategory);
    }
}
