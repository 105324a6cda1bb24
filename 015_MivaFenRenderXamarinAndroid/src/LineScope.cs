/*
 * Holds a stroke color-space name, a ServerInvoker paint and a PDF blend mode that starts as
 * Normal. The copy constructor builds a new ServerInvoker from the other scope's paint and copies
 * the blend mode, but leaves _strokeColorSpace unset.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class LineScope
    {
        internal LineScope()
        {
            _blendMode = Graphics.PdfBlendMode.Normal;
        }

        internal LineScope(LineScope blendScope)
        {
            _paint = new ServerInvoker(blendScope._paint);
            _blendMode = blendScope._blendMode;
        }

        internal string _strokeColorSpace;
        internal ServerInvoker _paint;
        internal Graphics.PdfBlendMode _blendMode;
    }
}
