/*
 * Reads one-byte indexes from versionHeader and uses image.Palette as the palette.
 */
using MivaFen.Content;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class SolutionSet : ToolboxDictionary
    {
        internal SolutionSet(PdfVisualImage image, LineService transform, TemplateSettings settings, byte opacity)
            : base(image, transform, settings, image.Palette, opacity)
        {
            base.sessionLength = 1;
        }

        internal override int CloseActivity(int x, int y)
        {
            if (x < 0)
                x = 0;

            if (x >= categorySet)
                x = categorySet - 1;

            if (y < 0)
                y = 0;

            if (y >= variableEnabled)
                y = variableEnabled - 1;

            // Coordinates are clamped to categorySet columns and variableEnabled rows, so
            // out-of-range points return edge entries; the row stride is the image's Width.
            return versionHeader[y * variableToken.Width + x];
        }
    }
}
