/*
 * Grip positions reported by PluginLoader.ExitDevice; RectangleAppearance means no grip was hit.
 */
namespace MivaFen.View.Win
{
    internal enum SymbolSet
    {
        RectangleAppearance,
        OnInnerStyle,
        OnInnerThick,
        OnLeftCenter,
        OnRightCenter,
        OnCenterTop,
        OnCenterBottom,
        OnLeftTop,
        OnRightTop,
        OnLeftBottom,
        OnRightBottom
    }
}
