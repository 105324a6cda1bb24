/*
 * Holds shared numeric constants: bounds of minus and plus 2^20, double machine epsilon (2^-52),
 * the square root of two, pi as a float, and several bit sizes with their masks.
 */
namespace MivaFen.Inspector
{
internal class ToolbarDictionary
{
    internal const int lineAvailable = -1 * 1024 * 1024; // -((1 << 20))
    internal const int managerInitialized = 1 * 1024 * 1024; // 1 << 20
    internal const double activeMessage = 2.220446049250313E-16;
    internal const double lastPropStore = 1.4142135623730951;
    internal const int childVariable = 32;
    internal const float messageCollection = 3.1415927f;
    internal const int activeManager = 0x11;
    internal const int addressAvailable = 0xf;
    internal const int lockMap = 1 << 8;
    internal const int rootUri = 1 << 3;
    internal const int currentName = 1 << 8;
    /// <summary>
    /// 255, the mask for the low 8 bits.
    /// </summary>
    internal const int categoryEnabled = (1 << 8) - 1; // 8 bits
    internal const int childAddress = 3 << 2;
    internal const int logHeader = 1 << 12;
    /// <summary>
    /// 4095, the mask for the low 12 bits, one less than logHeader.
    /// </summary>
    internal const int sessionEnabled = (1 << 12) - 1; // 12 bits
}
}
