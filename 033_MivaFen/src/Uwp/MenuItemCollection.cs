/*
 * Interface with one boolean check over a context, OtfFont and DirectorySet.
 */
namespace MivaFen.Uwp
{
    using Graphics.Fonts.Otf;

    internal interface MenuItemCollection
    {
        bool CheckToolbox(ActivityContext context, OtfFont font, DirectorySet directories);
    }
}
