/*
 * Reads a record from a font stream: a ushort kept as an int, then a count, then count − 1 values.
 * No value is stored for the first item.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class PartitionService : OtfTable
    {
        int previousMessage;
        int[] containerMap;

        public PartitionService()
        {
        }

        internal int EditProcess
        {
            get { return previousMessage; }
            set { previousMessage = value; }
        }

        internal int[] RebuildMemory
        {
            get { return containerMap; }
            set { containerMap = value; }
        }

        internal static PartitionService PrintComponent(Stream activeMessage)
        {
            PartitionService strBase = new PartitionService();
            strBase.previousMessage = OtfTable.SearchNetwork(activeMessage, ref strBase.isValid);
            ushort trailerList = OtfTable.SearchNetwork(activeMessage, ref strBase.isValid);
            // A count of zero marks the record invalid and leaves RebuildMemory empty instead of
            // sizing it at -1. Example: a count of 4 reads 3 values.
            if (trailerList == 0)
            {
                strBase.isValid = false;
            }
            strBase.containerMap = new int[trailerList > 0 ? trailerList - 1 : 0];
            OtfTable.NavigateProject(activeMessage, strBase.containerMap, ref strBase.isValid);
            return strBase;
        }
    }
}
