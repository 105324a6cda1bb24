/*
 * Four explicit values: All is 0, then 1 to 3 follow consecutively.
 */
namespace MivaFen.Inspector
{
    public enum ConnectionEditor
    {
        All = 0,

        TextOperation = 1,

        GraphicsState = 2,

        PathOperation = 3
    }
}
