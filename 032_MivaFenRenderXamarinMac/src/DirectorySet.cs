/*
 * Names five internal constants, zero through four, extending BuilderTree's members with
 * captionList.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal enum DirectorySet
    {
        optionsDisposed = 0,
        nextOptions = 1,
        pathMap = 2,
        sessionCollection = 3,
        captionList = 4
    }
}
