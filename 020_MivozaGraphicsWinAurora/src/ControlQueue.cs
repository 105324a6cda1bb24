/*
 * One decoded vertex: transformed x and y, then r, g, b in 0..1.
 */
namespace Mivoza.Graphics.Win.Aurora;

internal class ControlQueue
{
    internal  double captionLength;
    internal  double previousUrl;
    internal  double childCancel;
    internal  double wrapperDisposed;
    internal  double childCategory;
}
