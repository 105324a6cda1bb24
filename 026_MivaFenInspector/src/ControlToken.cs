/*
 * Left is 0 and the default; Right is 1.
 */
namespace MivaFen.Inspector
{
    public enum ControlToken
    {
        Left,

        Right
    }
}
