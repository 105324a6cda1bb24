/*
 * Six members valued zero through five; explicit values match the implicit numbering.
 */
namespace MivaFen.Mono
{
    internal enum DriveDesigner
    {
        A = 0,
        B,
        C,
        D = 3,
        E = 4,
        F
    }
}
