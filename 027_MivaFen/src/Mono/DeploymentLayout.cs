/*
 * Parses an OpenType-style table from a stream in one pass. It reads activeUrl, a ushort offset,
 * reasonHandle and a ushort record count, then count records, each parsed with reasonHandle. If
 * the offset is nonzero, it seeks to that offset and parses colorCollection from there. Every
 * header read shares the isValid flag, passed by reference.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
    internal class DeploymentLayout : OutlineSettings
    {
        private TreeNodeEventArgs[] records;

        internal DeploymentLayout() : base()
        {
            
        }

        internal TreeNodeEventArgs[] FindIcon
        {
            get { return this.records; }
        }

        internal static DeploymentLayout RebuildDisk(Stream stream)
        {
            // The position is captured before any read, so the offset is measured from the start
            // of this table.
            long start = stream.Position;

            DeploymentLayout retVal = new DeploymentLayout();
            retVal.activeUrl = OtfTable.OrderCondition(stream, ref retVal.isValid);
            ushort offset = OtfTable.BatchBuildEditor(stream, ref retVal.isValid);
            retVal.reasonHandle = OtfTable.OrderCondition(stream, ref retVal.isValid);
            ushort count = OtfTable.BatchBuildEditor(stream, ref retVal.isValid);
            // A count of 0 yields an empty array, and the loop does not run.
            retVal.records = new TreeNodeEventArgs[count];

            for (int i = 0; i < count; i++)
            {
                retVal.records[i] = TreeNodeEventArgs.FormatQueue(stream, retVal.reasonHandle);
            }

            // An offset of 0 leaves colorCollection unset. After the seek, the stream is left
            // wherever EditVector stops reading, not after the records.
            if (offset > 0)
            {
                stream.Seek(start + offset, SeekOrigin.Begin);
                retVal.colorCollection = StoreList.EditVector(stream);
            }

            return retVal;
        }

        public override string ToString()
        {
            return TeltanexType.OrderToolbar(131878);
        }
    }
}
