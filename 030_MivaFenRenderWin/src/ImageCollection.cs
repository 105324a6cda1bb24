/*
 * Holds a text value, a PackageQueue and a blend mode that starts as Normal.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Win
{
    internal class ImageCollection
    {
        internal string namesList;
        internal PackageQueue nextUri;
        internal PdfBlendMode nameInstance;

        internal ImageCollection()
        {
            this.nameInstance = PdfBlendMode.Normal;
        }

        /// <summary>
        /// Copies the queue through PackageQueue's constructor; namesList stays null.
        /// </summary>
        internal ImageCollection(ImageCollection other)
        {
            this.nextUri = new PackageQueue(other.nextUri);
            this.nameInstance = other.nameInstance;
        }
    }
}
