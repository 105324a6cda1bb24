/*
 * Reads a list of ushort offsets, measured from the current stream position, and parses the
 * sub-table at each offset into nodeCache. When a ResourceService is given, each sub-table is
 * parsed with CommandCollection; otherwise, when a DialogTable is given, MenuItemToken is used.
 * When neither is given, the offsets are still read but every nodeCache slot stays null.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

// Disable missing comments warning
#pragma warning disable 1591

namespace MivaFen.Xamarin.Android
{
    internal class TeltanexTree : OtfTable
    {
        private ushort generatorToken;
        private ushort[] lineCollection;
        private ContextConverter[] nodeCache;

        internal TeltanexTree()
        {
        }

        internal ushort DisableSymbol
        {
            get { return generatorToken; }
            set { generatorToken = value; }
        }

        internal ushort[] NavigatePlugin
        {
            get { return lineCollection; }
            set { lineCollection = value; }
        }

        internal ContextConverter[] TestActivity
        {
            get { return nodeCache; }
            set { nodeCache = value; }
        }

        internal static TeltanexTree UnregisterDomain(Stream rootSyncObject, int childReason, ResourceService uriLength, DialogTable timerList)
        {
            long position = rootSyncObject.Position;
            TeltanexTree table = new TeltanexTree();

            // A positive declared length is checked against the stream. Example: start 200 and
            // length 50 need a stream of at least 250 bytes, or the table is marked invalid. Zero
            // or a negative length skips the check.
            if (childReason > 0)
            {
                table.IsValid = position + childReason <= rootSyncObject.Length;
            }

            table.generatorToken = EnableProject(rootSyncObject, ref table.isValid);
            table.lineCollection = new ushort[table.generatorToken];
            AllocateDomain(rootSyncObject, table.lineCollection, ref table.isValid);
            table.nodeCache = new ContextConverter[table.generatorToken];

            if (uriLength != null)
            {
                for (int i = 0; i < table.generatorToken; i++)
                {
                    // Example: with the table starting at 200, an offset of 14 seeks to 214 before
                    // that entry's sub-table is parsed.
                    long currentPosition = rootSyncObject.Seek(position + table.lineCollection[i], SeekOrigin.Begin);
                    // Each sub-table is parsed with a length of 0, so its own size check is
                    // skipped.
                    table.nodeCache[i] = CommandCollection.UnregisterDomain(rootSyncObject, 0, uriLength);
                }
            }
            else if (timerList != null)
            {
                for (int i = 0; i < table.generatorToken; i++)
                {
                    long startOpenTypeTableParse = rootSyncObject.Seek(position + table.lineCollection[i], SeekOrigin.Begin);
                    table.nodeCache[i] = MenuItemToken.UnregisterDomain(rootSyncObject, 0, timerList);
                }
            }

            return table;
        }
    }
}
