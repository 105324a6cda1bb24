/*
 * Parses a table of SelectionSerializer records and answers a range lookup over them.
 * OrderDirectory reads two ushorts and a record count, then reads each record, handing it the
 * table start position. BatchBuildFunction searches the records for a value and combines fields of
 * the matching inner ActionStream into its two outputs.
 */
namespace MivaFen.Uwp
{
    using MivaFen.Graphics.Fonts.Otf;
    using System.IO;

    internal class PluginService : OtfTable
    {
        private ushort versionID;
        private ushort lastData;
        private SelectionSerializer[] outputMap;

        internal PluginService()
        {
            this.tag = 1128418371;
        }

        internal static PluginService OrderDirectory(Stream versionID, uint lastData)
        {
            long systemPosition = versionID.Position;
            var v = new PluginService();

            if (lastData > 0)
            {
                v.IsValid = systemPosition + lastData <= versionID.Length;
            }

            v.versionID = QuoteFile(versionID, ref v.isValid);
            v.lastData = QuoteFile(versionID, ref v.isValid);

            uint detachPath = BuildReference(versionID, ref v.isValid);
            // A count above the bytes still in the stream marks the table invalid and is cut down
            // to that byte count, which bounds the array allocated below; with 10 bytes left, a
            // count of 1000 becomes 10.
            long remainingBytes = versionID.Length - versionID.Position;
            if (detachPath > remainingBytes)
            {
                v.IsValid = false;
                detachPath = remainingBytes > 0 ? (uint)remainingBytes : 0;
            }

            v.outputMap = new SelectionSerializer[detachPath];
            for (int i = 0; i < detachPath; i++)
            {
                v.outputMap[i] = SelectionSerializer.OrderDirectory(versionID, 0, (uint)systemPosition);
            }

            return v;
        }

        /// <summary>
        /// Finds the first outer record whose inclusive range RebuildFunction to SearchMethod holds
        /// versionID, then within it the first ActionStream whose range JoinServer to
        /// DeployCondition holds it. lastData becomes CleanControl plus
        /// GeneratePartition(versionID, JoinServer), and colorInitialized becomes ViewConfig. If an
        /// outer range matches but none of its inner ranges do, the search moves on to the next
        /// outer record; with no match both outputs stay 0.
        /// </summary>
        internal void BatchBuildFunction(ushort versionID, out uint lastData, out ushort colorInitialized)
        {
            lastData = 0;
            colorInitialized = 0;
            for (int i = 0; i < this.outputMap.Length; i++)
            {
                if (this.outputMap[i].RebuildFunction <= versionID && versionID <= this.outputMap[i].SearchMethod)
                {
                    ActionStream[] partIndex = this.outputMap[i].DeleteCommand;
                    for (int j = 0; j < partIndex.Length; j++)
                    {
                        if (partIndex[j].JoinServer <= versionID && versionID <= partIndex[j].DeployCondition)
                        {
                            lastData = partIndex[j].SelectProcess.ConnectContext.CleanControl
                                + partIndex[j].SelectProcess.GeneratePartition(versionID, partIndex[j].JoinServer);
                            colorInitialized = partIndex[j].SelectProcess.ConnectContext.ViewConfig;
                            return;
                        }
                    }
                }
            }
        }
    }
}
