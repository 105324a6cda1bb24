/*
 * Interface with two boolean methods, one on DiskQueue, one on ImageCollection.
 */
namespace MivaFen.Mono
{
    internal interface SelectionDictionary
    {
        bool FormatActivity(DiskQueue activeUserData);

        bool SearchTemplate(ImageCollection activeUserData);
    }
}
