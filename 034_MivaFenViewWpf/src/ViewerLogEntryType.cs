/*
 * Three internal log entry kinds numbered zero, one and two.
 */
namespace MivaFen.View.Wpf
{
    internal enum ViewerLogEntryType
    {
        Change = 0,
        Create = 1,
        Destroy = 2
    }
}
