/*
 * Holds a named graphics state, made of a DeploymentContext and a PDF blend mode that defaults to
 * Normal.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class GraphicsStateEntry
    {
        internal string name;
        internal DeploymentContext state;
        internal MivaFen.Graphics.PdfBlendMode blendMode;

        internal GraphicsStateEntry()
        {
            blendMode = MivaFen.Graphics.PdfBlendMode.Normal;
        }

        /// <summary>
        /// Builds a new DeploymentContext from the source's state and keeps its blend mode; name is
        /// not copied and stays null.
        /// </summary>
        internal GraphicsStateEntry(GraphicsStateEntry source)
        {
            state = new DeploymentContext(source.state);
            blendMode = source.blendMode;
        }
    }
}
