/*
 * Holds shared numeric constants only; the empty constructor does nothing.
 */
using MivaFen.Rendering;

namespace SeldaZo
{
  internal class SolutionEventArgs
  {
    /// <summary>
    /// Equals -0x100000, the negative of categoryMap.
    /// </summary>
    internal const int firstFont = -1048576;
    internal const int categoryMap = 0x100000;
    /// <summary>
    /// Equals the machine epsilon of double; childNode equals the square root of 2, and activeFont
    /// is π narrowed to float.
    /// </summary>
    internal const double fontInstance = 2.220446049250313E-16;
    internal const double childNode = 1.4142135623730951;
    internal const int rootFilter = 32;
    internal const float activeFont = (float)System.Math.PI;
    internal const int namesDisposed = 17;
    internal const int outputDisposed = 15;
    internal const int cancelToken = 0x100;
    internal const int pathInstance = 8;
    internal const int nextId = 0x100;
    internal const int childValues = 255;
    internal const int variableID = 12;
    internal const int fontCount = 4096;
    internal const int activeSyncObject = 0xFFF;

    public SolutionEventArgs()
    {
    }
  }
}
