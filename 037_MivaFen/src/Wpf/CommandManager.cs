/*
 * A single shared ComponentProvider: its character table is a ReferenceConverter string, and its
 * byte table maps each position to the same byte value, so code n reads character n.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
    class CommandManager : ComponentProvider
    {
        internal CommandManager()
        {
            versionPosition = ReferenceConverter.ShowStub(608619);

            for (int i = 0; i < valuesLength.Length; i++)
            {
                valuesLength[i] = (byte)i;
            }
        }

        static CommandManager keywordsHandle = new CommandManager();
        internal static CommandManager EditSolution
        {
            get
            {
                return keywordsHandle;
            }
        }
    }
}
