/*
 * Default is pinned to 0, and Center and Justify follow as 1 and 2.
 */
namespace MivaFen.Inspector
{
    public enum BuilderToken
    {
        Default = 0,

        Center,

        Justify
    }
}
