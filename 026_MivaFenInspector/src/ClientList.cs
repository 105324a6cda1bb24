/*
 * Only 1 and 3 are named, so default(ClientList), which is 0, names no member.
 */
namespace MivaFen.Inspector
{
    public enum ClientList
    {
        All = 1,

        DisplayCharsOnly = 3
    }
}
