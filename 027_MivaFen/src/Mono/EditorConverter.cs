/*
 * Values 5, 7, 9, 10, 12; default(EditorConverter) is zero and matches no member.
 */
namespace MivaFen.Mono
{
    internal enum EditorConverter
    {
        A = 5,
        B = 7,
        C = 9,
        D = 10,
        E = 12
    }
}
