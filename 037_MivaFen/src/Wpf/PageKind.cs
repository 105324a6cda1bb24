/*
 * Page kinds valued 0 to 6 and 16 to 21; values 7 to 15 have no member.
 */
namespace MivaFen.Wpf
{
    internal enum PageKind
    {
        Kind0,
        Kind1,
        Kind2,
        Kind3,
        Kind4,
        Kind5,
        Kind6,
        Kind16 = 16,
        Kind17,
        Kind18,
        Kind19,
        Kind20,
        Kind21,
    }
}
