/*
 * Int-backed enum: None is zero, then First, Second and Third numbered one to three.
 */
namespace MivaFen.Xamarin.Mac
{
    internal enum CommandProvider : int
    {
        None = 0,
        First = 1,
        Second = 2,
        Third = 3,
    }
}
