/*
 * Default is 0, the zero value; Always is 1 and Never is 2.
 */
namespace MivaFen.Inspector
{
    public enum ConnectionTree
    {
        Default,

        Always,

        Never
    }
}
