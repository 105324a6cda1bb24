/*
 * Parses a small table of two 16-bit values followed by an array of 16-bit values whose length is
 * the second value. All three are exposed through properties. Every read updates the shared
 * isValid flag, so one failed read marks the whole table invalid.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Mono
{
    internal class DeploymentTable : OtfTable
    {
        private ushort previousUserData;
        private ushort nodeCache;
        private ushort[] lineInstance;

        internal DeploymentTable()
        {
        }

        internal ushort DisableDeployment
        {
            get
            {
                return previousUserData;
            }
            set
            {
                previousUserData = value;
            }
        }

        internal ushort ChangeStub
        {
            get
            {
                return nodeCache;
            }
            set
            {
                nodeCache = value;
            }
        }

        internal ushort[] PrintBuilder
        {
            get
            {
                return lineInstance;
            }
            set
            {
                lineInstance = value;
            }
        }

        internal static DeploymentTable RebuildGroup(Stream wrapper, int pathEnabled)
        {
            long
                messageMemory = wrapper.Position;

            DeploymentTable
                listWindow = new DeploymentTable();

            // With a positive length, the table is marked invalid up front if it would run past
            // the end of the stream. For example, position 100 with length 20 on a 110-byte stream
            // gives 120 > 110, so IsValid is false. Zero or a negative length skips this check.
            if (pathEnabled > 0)
            {
                listWindow.IsValid = messageMemory + pathEnabled <= wrapper.Length;
            }

            listWindow.previousUserData = OtfTable.AddContext(wrapper, ref listWindow.isValid);

            listWindow.nodeCache = OtfTable.AddContext(wrapper, ref listWindow.isValid);

            // A count of zero gives an empty array rather than null.
            listWindow.lineInstance = new ushort[listWindow.nodeCache];

            OtfTable.SaveTemplate(wrapper, listWindow.lineInstance, ref listWindow.isValid);

            return listWindow;
        }
    }
}
