/*
 * Kinds of logged event: change, creation or destruction.
 */
namespace MivaFen.View.Wpf
{
    enum LogEntryType
    {
        Change,
        Create,
        Destroy
    }
}
