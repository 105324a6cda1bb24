/*
 * Names what a point can hit on a shape: nothing, its inside, a rotation handle, or one of eight
 * border handles.
 */
namespace MivaFen.View.Win
{
    internal enum DatabaseInvoker
    {
        None = 0,
        InsideShape = 1,
        RotationHandle = 2,
        LeftCenter = 3,
        RightCenter = 4,
        TopCenter = 5,
        BottomCenter = 6,
        TopLeft = 7,
        TopRight = 8,
        BottomLeft = 9,
        BottomRight = 10,
    }
}
