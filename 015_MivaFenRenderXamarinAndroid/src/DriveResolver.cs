using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Holds one set of blend settings; the blend mode starts as Normal and the copy constructor
    /// clones the pathHeader rather than sharing it.
    /// </summary>
    internal class DriveResolver
    {
        /// <summary>
        /// lockID
        /// </summary>
        internal string lockID;

        /// <summary>
        /// pathHeader
        /// </summary>
        internal ToolbarFactory pathHeader;

        /// <summary>
        /// lastUri
        /// </summary>
        internal PdfBlendMode lastUri;

        /// <summary>
        /// DriveResolver.
        /// </summary>
        internal DriveResolver()
        {
            this.lastUri = PdfBlendMode.Normal;
        }

        /// <summary>
        /// DriveResolver.
        /// </summary>
        /// <param name="source">source.</param>
        internal DriveResolver(DriveResolver source)
        {
            // A new ToolbarFactory is built from the source's, so changes to the copy do not reach
            // the original.
            this.pathHeader = new ToolbarFactory(source.pathHeader);
            this.lastUri = source.lastUri;
        }
    }
}
