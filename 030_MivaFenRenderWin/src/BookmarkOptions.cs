/*
 * Reads palette indices for NodeAttribute from the first strip of the image's stream, so
 * NodeAttribute.EditPane can turn them into colours through the image's own palette.
 */
namespace MivaFen.Render.Win
{
    internal class BookmarkOptions :
        NodeAttribute
    {
        internal BookmarkOptions(
            MivaFen.Content.PdfVisualImage
                image,
            BitmapOptions options,
            byte mode)
            : base(image, options,
                   image.Palette,
                   mode)
        {
            rootHandler = 1;
        }

        /// <summary>
        /// The strip is row-major with previousPropStore.Width entries per row, so (x = 3, y = 2)
        /// on a 10-wide image reads entry 23.
        /// </summary>
        internal override int
            UpdateDatabase(int x,
                              int y)
        {
            return
                (previousPropStore.ImageStream as
                 MivaFen.Core.PdfImageStream).
                    Strips[0][
                        (y*
                         previousPropStore.Width) +
                        x];
        }
    }
}
