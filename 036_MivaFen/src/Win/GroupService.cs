/*
 * Holds one shared GroupService, which the static initializer creates. Its constructor sets
 * session and fills versionList so that each entry equals its own index as a byte.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
    internal class GroupService : XmlFileResolver
    {
        internal GroupService()
        {
            session = ProcessAttribute.JoinLine(641791);
            for (int counter = 0; counter < versionList.Length; counter++)
            {
                versionList[counter] = (byte)counter;
            }
        }

        private static GroupService wrapperSet = new GroupService();

        internal static GroupService ResolveTeltanex
        {
            get { return wrapperSet; }
        }
    }
}
