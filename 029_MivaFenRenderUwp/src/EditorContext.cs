using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Uwp
{
    #region ==================================================================
    // Class EditorContext
    //
    /// <summary>
    /// Helper class for images which has indexed colors with 8 bits per component.
    /// </summary>
    internal class EditorContext : DirectoryLayout
    {
        internal EditorContext(PdfVisualImage image, ConfigProvider mapper, byte alpha)
            : base(image, mapper, image.Palette, alpha)
        {
            categoryCache = 1;
        }

        /// <summary>
        /// One byte per pixel, so the index is the byte at y times width plus x.
        /// </summary>
        internal override int OpenDirectory(int x, int y)
        {
            return (syncObjectHandle.ImageStream as PdfImageStream).Strips[0][y * syncObjectHandle.Width + x];
        }
    };
    #endregion
}
