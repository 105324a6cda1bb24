/*
 * Builds and returns a new ActionTable filled entirely from fixed data, with no input and no
 * shared state. The instance gets a BatchBuildAction value from ConfigStream.SplitClient and
 * FindClient set to true. It also gets one zeroed PageSite in OpenAddin, one DeviceSettings per
 * row of a 22-row table in EnableForm, and four values appended to NavigateNode.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class ActionTable
    {
        private static ActionTable UpdateAction()
        {
            ActionTable actionTable = new ActionTable();
            actionTable.BatchBuildAction = ConfigStream.SplitClient(1466);
            actionTable.FindClient = true;
            // OpenAddin receives a single PageSite whose three arguments are all zero.
            actionTable.OpenAddin.Add(new PageSite(0, 0, 0));
            // Each row is a triple. The first and third values go to DeviceSettings unchanged, and
            // the middle value packs two fields that the loop unpacks.
            ushort[,] array = new ushort[,]
            {
                {
                    8212,
                    0,
                    598
                },
                {
                    8230,
                    0,
                    599
                },
                {
                    8741,
                    0,
                    7708
                },
                {
                    12289,
                    6,
                    0
                },
                {
                    12296,
                    29,
                    584
                },
                {
                    12304,
                    5,
                    594
                },
                {
                    12307,
                    0,
                    7706
                },
                {
                    12308,
                    5,
                    582
                },
                {
                    12310,
                    5,
                    592
                },
                {
                    65281,
                    0,
                    578
                },
                {
                    65288,
                    5,
                    580
                },
                {
                    65292,
                    0,
                    573
                },
                {
                    65294,
                    0,
                    7707
                },
                {
                    65306,
                    5,
                    576
                },
                {
                    65309,
                    0,
                    7708
                },
                {
                    65311,
                    0,
                    579
                },
                {
                    65339,
                    0,
                    7709
                },
                {
                    65341,
                    0,
                    7710
                },
                {
                    65343,
                    0,
                    600
                },
                {
                    65371,
                    0,
                    596
                },
                {
                    65373,
                    6,
                    2
                },
                {
                    65507,
                    0,
                    7711
                }
            };
            // GetLength(0) counts rows, 22 here, not total elements, so each loop pass handles one
            // triple.
            int length = array.GetLength(0);
            for (int i = 0; i < length; i++)
            {
                // The middle value splits into a shifted part and a two-bit ClientLayout. For 29,
                // 29 >> 2 gives 7 and 29 & 3 gives 1; for 6 they give 1 and 2; for 0 both give 0.
                // Entries are added in row order.
                actionTable.EnableForm.Add(new DeviceSettings(array[i, 0], (UInt16)((Int32)array[i, 1] >> 2), (ClientLayout)(array[i, 1] & 3), array[i, 2]));
            }
            ushort[] collection = new ushort[]
            {
                575,
                574,
                597,
                7704
            };
            // AddRange appends these four values to whatever NavigateNode already holds, keeping
            // this order.
            actionTable.NavigateNode.AddRange(collection);
            return actionTable;
        }
    }
}
