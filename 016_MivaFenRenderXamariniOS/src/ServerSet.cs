/*
 * Shared numeric constants only; the class holds const fields and an empty constructor.
 */
namespace MivaFen.Render.Xamarin.iOS;

internal class ServerSet
{
    public ServerSet() : base()
    {
    }

    /// <summary>
    /// These two constants are opposite values, -1048576 and 1048576.
    /// </summary>
    internal const int ChangeCachedValue = -(1 << 20);
    internal const int ChangeCachedWidth = 1 << 20;
    internal const double KAPPA = 2.2204460492503130808472633361816E-16;
    internal const double PatternHorizSpaceMultiplication = 1.41421356237309514547462185873883;

    internal const int WorkQueue = 0x20;
    internal const float ObjectsMemory = 3.14159265358979311599796346854418f;

    internal const int ExtractionsId = 0x11;

    internal const int ConvertFontIndex = 0xF;

    internal const int GenerateLog = 0x100;
    internal const int CategoryType = 0x8;
    internal const int TestMeValue = 0x100;
    internal const int LogFile = 0xFF;
    internal const int TabSize = 0xC;

    internal const int UnregisterMaps = 0x1000;

    /// <summary>
    /// 0xFF and 0xFFF are one less than 0x100 and 0x1000, so each can mask values below those
    /// powers of two.
    /// </summary>
    internal const int WindowsCommand = 0xFFF;
}
