using System.Drawing;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Turns a GDI+ bitmap into an image dictionary for the image classes (PluginToken, SymbolProvider,
    /// VectorLayout), by pixel format as the Windows copy of the library does: 32-bit colour with an
    /// alpha soft mask, 24-bit as JPEG, 8-, 4- and 1-bit indexed. Every entry of that dictionary is
    /// written under a key name this part reads from its hidden table (SelectionLoader), and the callers
    /// show none of them, so both conversions throw that the table is not shipped.
    /// </summary>
    internal static class TeltanexScope
    {
        /// <summary>The given frame of the bitmap.</summary>
        internal static WindowType NavigateXmlFile(Bitmap lineAvailable, int managerInitialized)
        {
            throw HiddenTable.NotShipped();
        }

        /// <summary>The bitmap as the vector image's dictionary.</summary>
        internal static WindowType RebuildAddin(Bitmap lineAvailable)
        {
            throw HiddenTable.NotShipped();
        }
    }
}
