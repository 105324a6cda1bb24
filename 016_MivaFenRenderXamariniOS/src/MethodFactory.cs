/*
 * Holds a blend mode that starts as Normal, plus a ClientTree and a string; copying builds a new
 * ClientTree from the source's and copies the mode, leaving the string null.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class MethodFactory
    {

        internal string previousMessage;
        internal ClientTree firstColor;
        internal MivaFen.Graphics.PdfBlendMode generatorList;

        internal MethodFactory()
        {
            generatorList = MivaFen.Graphics.PdfBlendMode.Normal;
        }

        internal MethodFactory(MethodFactory source)
        {
            firstColor = new ClientTree(source.firstColor);
            generatorList = source.generatorList;
        }
    }
}
