/*
 * Holds a font name, a FileCollection and a blend mode, which defaults to Normal. The copy
 * constructor builds a new FileCollection from the source's collection and copies its blend mode,
 * but it leaves fontName null.
 */
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Render.Uwp
{
    class ProjectSerializer
    {
        internal string fontName;
        internal FileCollection textGraphics;
        internal PdfBlendMode colorChar;

        internal ProjectSerializer()
        {
            colorChar = PdfBlendMode.Normal;
        }

        internal ProjectSerializer(ProjectSerializer collector)
        {
            textGraphics = new FileCollection(collector.textGraphics);
            colorChar = collector.colorChar;
        }
    }
}
