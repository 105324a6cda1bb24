/*
 * Five doubles where the shading reader stores vertex position and color.
 */
namespace Mivoza.Graphics.Uwp.Skia
{
    internal class TextFileType
    {
        internal double dataHeader, wrapperSet, variableHandle, firstLine, keywordsHeader;
    }
}
