/*
 * Exactly two shared instances exist, distinguishable only by reference, since the constructor is
 * private.
 */
namespace MivaFen.Wpf
{
    internal sealed class Sentinel
    {
        internal static readonly Sentinel First = new Sentinel();
        internal static readonly Sentinel Second = new Sentinel();

        private Sentinel()
        { 
        }
    }
}
