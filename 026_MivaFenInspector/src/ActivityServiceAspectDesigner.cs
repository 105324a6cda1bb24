/*
 * Three values numbered from one, so the default zero matches no member.
 */
namespace MivaFen.Inspector
{
    enum ActivityServiceAspectDesigner
    {
        firstContainer = 1,
        activeAddress = 2,
        userDataDisposed = 3
    }
}
