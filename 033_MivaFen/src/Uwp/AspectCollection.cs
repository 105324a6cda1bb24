/*
 * Declares an interface extending LineAttribute with a DriveResolver factory taking two integers,
 * two ImageType operations and two integer properties.
 */
namespace MivaFen.Uwp
{
    internal interface AspectCollection : LineAttribute
    {
        DriveResolver AddAssembly(int first, int second);

        ImageType OrderTreeNode(int first, int second, int third, DriveResolver resolver, ImageType type);

        ImageType ListPane(int first, int second, int third, DriveResolver resolver, ImageType type);

        int ResolveResource { get; }

        int LoadNode { get; }
    }
}
