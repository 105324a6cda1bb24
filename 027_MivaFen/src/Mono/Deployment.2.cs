/*
 * Builds one Deployment from fixed values: a single zeroed DialogTable, one WindowQueue per row of
 * an inline ushort table, and four values appended to CloneTextFile.
 */
using System.Collections.Generic;

namespace MivaFen.Mono
{
    internal partial class Deployment
    {

        private static Deployment AllocateCondition()
        {
            Deployment deployment = new Deployment();
        deployment.DisconnectFile = ClientSettings.CloneDirectory(619458);
            deployment.SelectTreeNode = true;
            deployment.UncheckNode.Add(new DialogTable(0, 0, 0));
            ushort[,] table = new ushort[,]
            {
            {0x2014, 0, 0x256},
            {0x2026, 0, 0x257},
            {0x2225, 0, 0x1e1c},
            {0x3001, 6, 0},
            {0x3008, 29, 0x248},
            {0x3010, 5, 0x252},
            {0x3013, 0, 0x1e1a},
            {0x3014, 5, 0x246},
            {0x3016, 5, 0x250},
            {0xff01, 0, 0x242},
            {0xff08, 5, 0x244},
            {0xff0c, 0, 0x23d},
            {0xff0e, 0, 0x1e1b},
            {0xff1a, 5, 0x240},
            {0xff1d, 0, 0x1e1c},
            {0xff1f, 0, 0x243},
            {0xff3b, 0, 0x1e1d},
            {0xff3d, 0, 0x1e1e},
            {0xff3f, 0, 0x258},
            {0xff5b, 0, 0x254},
            {0xff5d, 6, 2},
            {0xffe3, 0, 0x1e1f}
            };
            // The row count comes from dimension 0, so rows can be added or removed without other
            // changes.
            int count = table.GetLength(0);
            for (int i = 0; i < count; i++)
                {
                // The first and third columns pass straight through, while the middle one packs
                // two fields: bits above the lowest two become a ushort and the low two become the
                // AddinToken, so 29 gives 7 and 1.
                deployment.DeleteNode.Add(new WindowQueue(table[i, 0], (ushort)((table[i, 1] >> 2) & 0xffff), (AddinToken)(table[i, 1] & 3), table[i, 2]));
                }

            ushort[] extra = { 0x023f, 0x023e, 0x0255, 0x1e18 };
            deployment.CloneTextFile.AddRange(extra);
            return deployment;
            }

        }
} // namespace MivaFen.Mono
