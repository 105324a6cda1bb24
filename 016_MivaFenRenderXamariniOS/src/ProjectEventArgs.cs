/*
 * Carries a string, a DatabaseSettings and a PDF blend mode; a new instance starts in Normal mode,
 * and copying builds a fresh DatabaseSettings from the source's.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using ImageBlending = global::MivaFen.Graphics.PdfBlendMode;

    internal class ProjectEventArgs
    {
        internal string previousOutput;
        internal DatabaseSettings activeLock;
        internal ImageBlending lastNames;

        internal ProjectEventArgs()
        {
            this.lastNames = ImageBlending.Normal;
        }

        internal ProjectEventArgs(ProjectEventArgs previousOutput)
        {
            this.activeLock = new DatabaseSettings(previousOutput.activeLock);
            this.lastNames = previousOutput.lastNames;
        }
    }
}
