/*
 * Holds only compile-time numeric constants, some derived from others; the class has no instance
 * state or behavior beyond an empty constructor.
 */
namespace MivaFen.Render.Uwp
{
  internal class ResourceLoader
  {
    /// <summary>
    /// -1048576, the negation of syncObject.
    /// </summary>
    internal const int captionPosition = -1 * (1 << 20);
    internal const int syncObject = 1048576;
    internal const double nextTimer = 2.220446049250313E-16;
    internal const double wrapperCache = 1.4142135623730951;
    internal const int filterCache = 32;
    internal const float uriList = 3.1415926535897931f;
    internal const int activeQuery = 17;
    internal const int currentOutput = 15;
    internal const int versionInstance = 1 << 8;
    internal const int lastHandler = 1 << 3;
    internal const int urlID = 1 << 8;
    /// <summary>
    /// 255, a mask for the low eight bits.
    /// </summary>
    internal const int currentVersion = urlID - 1;
    internal const int windowPosition = 12;
    internal const int rootValues = 1 << windowPosition;
    /// <summary>
    /// 4095, masking the low windowPosition (twelve) bits.
    /// </summary>
    internal const int generatorInstance = rootValues - 1;

    public ResourceLoader() { }
  }
}
