/*
 * Holds a string, a ClientQueue and a blend mode starting at Normal; copying builds a new
 * ClientQueue from the source's and takes its blend mode, not its string.
 */
namespace MivaFen.Render.Uwp
{
    internal class CommandStack
    {
        internal string nameMap;

        internal ClientQueue currentHandler;

        internal MivaFen.Graphics.PdfBlendMode containerInstance;

        internal CommandStack()
        {
            this.containerInstance = MivaFen.Graphics.PdfBlendMode.Normal;
        }

        internal CommandStack(CommandStack nameMap)
        {
            this.currentHandler = new ClientQueue(nameMap.currentHandler);
            this.containerInstance = nameMap.containerInstance;
        }
    }
}
