/*
 * Groups three unsigned integer constants; the class has no state or behavior.
 */
namespace MivaFen.Inspector
{
     internal class PathFactory
    {
    public const uint firstContainer = 0x1000u;
    public const uint activeAddress = 33u;
    public const uint userDataDisposed = 97u;
    public PathFactory()
{
}
}
}
