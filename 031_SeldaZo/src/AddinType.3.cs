/*
 * Builds and returns a preset AddinType: it sets two properties, adds one DiskFactory, turns each
 * row of a three-column table into a VectorScope appended to InsertPartition, and then appends
 * four fixed values to CopyNetwork.
 */
using System.Collections.Generic;
namespace SeldaZo
{
    partial class AddinType
    {
        private static AddinType ExitReference()
        {
            AddinType addinType = new AddinType();
            addinType.FindStub = ReferenceAttribute.CopyFunction(1466);
            addinType.LoadEditor = true;
            addinType.DeployTextFile.Add(new DiskFactory(0, 0, 0));
            // Each row holds a first value, a packed middle value and a last value; rows are read
            // top to bottom, so InsertPartition gets them in this order.
            ushort[,] nextSq = new ushort[,]
            {
                {8212,0,598},
                {8230,0,599},
                {8741,0,7708},
                {12289,6,0},
                {12296,29,584},
                {12304,5,594},
                {12307,0,7706},
                {12308,5,582},
                {12310,5,592},
                {65281,0,578},
                {65288,5,580},
                {65292,0,573},
                {65294,0,7707},
                {65306,5,576},
                {65309,0,7708},
                {65311,0,579},
                {65339,0,7709},
                {65341,0,7710},
                {65343,0,600},
                {65371,0,596},
                {65373,6,2},
                {65507,0,7711}
            };
            int length;
            checked
            {
                length = nextSq.GetLength(0);
                int num2;
                for (int i = 0; i < length; i = num2 + 1)
                {
                    // The middle column packs two values: its low two bits become the
                    // ActivityStream and the rest, shifted right by two, becomes the second
                    // argument. For example, 29 gives 7 with stream 1, and 6 gives 1 with stream
                    // 2.
                    addinType.InsertPartition.Add(new VectorScope(nextSq[i, 0], (ushort)((int)nextSq[i, 1] >> 2 & 65535), (ActivityStream)((int)nextSq[i, 1] & 3), nextSq[i, 2]));
                    num2 = i;
                }
            }
            ushort[] collection2 = new ushort[]
            {
                575,
                574,
                597,
                7704
            };
            // AddRange appends the four values in the order listed.
            addinType.CopyNetwork.AddRange(collection2);
            return addinType;
        }
    }
}
