/*
 * PropertyKind lists coordinate, size and value kinds, and SettingsKind lists groups of settings
 * plus a debug-data kind.
 */
namespace MivaFen.View.Wpf
{
    internal enum PropertyKind
    {
        X,
        Y,
        Width,
        Height,
        NoType,
        BoolType,
        ClipType,
        SizeType,
        MarginType,
        SquareSize,
        ColorType
    }

    internal enum SettingsKind
    {
        StandardSettings,
        MapSettings,
        ImageSettings,
        RectSettings,
        DebugData
    }
}
