/*
 * Reads the leading format value of a subtable and hands the stream to one of three parsers chosen
 * by it. The GroupFactory passed in is stored on the result, where later processing reaches it
 * through UncheckBuilder. The base ViewContext returns null, and subclasses such as StubManager
 * supply the real processing of ushort arrays.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class ConnectionFactory : TreeNodeStream
    {
        protected ushort nameEnabled;

        private GroupFactory activeManager;

        public ConnectionFactory() { }

        internal ushort SearchResource
        {
            get { return nameEnabled; }
            set { nameEnabled = value; }
        }

        internal GroupFactory UncheckBuilder
        {
            get { return activeManager; }
            set { activeManager = value; }
        }

        internal static ConnectionFactory SelectMenu(Stream namesList, GroupFactory nextUri)
        {
            long startPosition = namesList.Position;
            bool isValid = true;
            ConnectionFactory table = null;

            var format = CloneProject(namesList, ref isValid);
            // If reading the format failed, no parser runs and null is returned.
            if (isValid)
            {
                // Steps back over the two-byte format value so each format parser starts at the
                // subtable's first byte and reads the format itself.
                long endPosition = namesList.Seek(-2, SeekOrigin.Current);
                // Formats other than 1, 2 and 3 leave table null.
                switch (format)
                {
                    case 1:
                        table = DatabaseToken.UnregisterFile(namesList);
                        break;
                    case 2:
                        table = StubManager.ReduceDatabase(namesList);
                        break;
                    case 3:
                        table = FileManager.HideReference(namesList);
                        break;
                }
            }

            if (table != null)
            {
                table.activeManager = nextUri;
            }

            return table;
        }

        internal override ushort[] ViewContext(params ushort[] namesList)
        {
            return null;
        }

        public override string ToString()
        {
            return DeploymentList.DeleteControl(0x2818c);
        }
    }
}
