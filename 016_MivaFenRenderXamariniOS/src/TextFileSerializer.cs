/*
 * Holds a string, a DriveLoader and a PdfBlendMode. A new instance starts with the Normal blend
 * mode, and the copy constructor builds its own DriveLoader from the other's.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    #region Namespaces

    using MivaFen.Graphics;

    #endregion

    internal class TextFileSerializer
    {
        #region Instance Variables

        internal string sessionCount;
        internal DriveLoader activePath;
        internal PdfBlendMode filterInitialized;

        #endregion

        #region Constructors and Destructors

        internal TextFileSerializer()
        {
            this.filterInitialized = PdfBlendMode.Normal;
        }

        internal TextFileSerializer(TextFileSerializer other)
        {
            this.activePath = new DriveLoader(other.activePath);
            this.filterInitialized = other.filterInitialized;
        }

        #endregion
    }
}
