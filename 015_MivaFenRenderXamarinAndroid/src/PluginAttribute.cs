/*
 * Reads one-byte palette indices from handlerPosition for ConnectionLayout's sampling, with
 * coordinates clamped to activeWrapper columns and rootWrapper rows.
 */
using MivaFen.Core.Postscript;
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Android
{
    internal class PluginAttribute : ConnectionLayout
    {
        #region Constructors

        internal PluginAttribute(PdfVisualImage image, MethodStack stack, ControlFactory factory, byte alpha)
        : base(image, stack, factory, image.Palette, alpha)
        {
            sessionCollection = 1;
        }

        #endregion

        internal override int IncreaseDialog(int column, int row)
        {
            // Out-of-range requests land on the nearest edge: column -2 becomes 0, and column
            // activeWrapper becomes activeWrapper - 1.
            if (column < 0)
                column = 0;
            if (column >= activeWrapper)
                column = activeWrapper - 1;
            if (row < 0)
                row = 0;
            if (row >= rootWrapper)
                row = rootWrapper - 1;
            return handlerPosition[row * lastHandler.Width + column];
        }
    }
}
