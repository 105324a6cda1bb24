using MivaFen.Graphics;

namespace SeldaZo
{
    /// <summary>
    /// Rendering resource.
    /// </summary>
    internal class Resource
    {
        internal string Name;
        internal PdfGraphicsState GState;
        internal PdfBlendMode BlendMode;

        /// <summary>
        /// Creates instance of rendering resource.
        /// </summary>
        internal Resource()
        {
            // A new resource starts with the Normal blend mode, while GState is left null.
            BlendMode = PdfBlendMode.Normal;
        }

        /// <summary>
        /// Creates  instance of rendering resource.
        /// </summary>
        /// <param name="copy">Rendering resource to copy.</param>
        internal Resource(Resource copy)
        {
            // Only the graphics state is copied into a new PdfGraphicsState; Name is not copied
            // and stays null in the new resource.
            GState = new PdfGraphicsState(copy.GState);
            BlendMode = copy.BlendMode;
        }
    }
}
