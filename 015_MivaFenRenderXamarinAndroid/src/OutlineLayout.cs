/*
 * Copies the already-rendered bytes of each segment of a line straight into a flat surface that
 * stores one byte per pixel in rows of Width bytes. It also hands out that same surface as a mask.
 */
namespace MivaFen.Render.Xamarin.Android
{
    using System.Runtime.CompilerServices;
    using MivaFen.Rendering.RenderingSurfaces;

    #region Struct: Gray8 - 1 BYTE

    internal class OutlineLayout : StubSerializer
    {
        #region Fields
        private readonly PdfGray8RenderingSurface surface;
        #endregion Fields

        #region Constructors
        internal OutlineLayout(PdfGray8RenderingSurface surface)
        {
            this.surface = surface;
        }
        #endregion Constructors

        #region Methods
        /// <summary>
        /// Returns the surface as a mask.
        /// </summary>
        internal override IMaskRenderingSurface SplitTextFile()
        {
            return surface;
        }

        /// <summary>
        /// Renders the segments of a line.
        /// </summary>
        internal override void EnableMenu(ViewStack line)
        {
            int y = line.AttachAspect;

            // Segments are read from index 1 through the count inclusive, so slot 0 of
            // parentValues is never copied.
            for (int count = line.SplitTeltanex(), i = 1; i <= count; i++)
            {
                AspectLayout segment = line.parentValues[i];
                // With one byte per pixel, the byte offset equals the pixel index: for Bounds.Y1
                // 10, Width 100, y 12, versionCache 5 and X1 0, rootContainer bytes from lastName
                // at containerCache land from offset 205.
                System.Buffer.BlockCopy(line.lastName, segment.containerCache,
                    surface.Bitmap, (y - surface.Bounds.Y1) * surface.Width + (segment.versionCache - surface.Bounds.X1), segment.rootContainer);
            }
        }
        #endregion
    }
    #endregion
}
