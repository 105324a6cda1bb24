/*
 * Builds and returns one preconfigured VectorSet: it sets two properties, adds a single
 * DeploymentSite, turns each row of a fixed three-column table into an ImageProvider, and appends
 * four values to DisableDrive.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
    internal partial class VectorSet
    {
        private static VectorSet EnableForm()
        {
            VectorSet o = new VectorSet();

            o.BuildPage = SelectionResolver.NavigateProcess(619765);
            o.ReplaceFile = true;

            o.BatchBuildTreeNode.Add(new DeploymentSite(0, 0, 0));

            // Each row holds a key, a packed middle value and a third value that is passed on
            // unchanged.
            ushort[,] keys = new ushort[,]
            {
                { 8212, 0, 598 },
                { 8230, 0, 599 },
                { 8741, 0, 7708 },
                { 12289, 6, 0 },
                { 12296, 29, 584 },
                { 12304, 5, 594 },
                { 12307, 0, 7706 },
                { 12308, 5, 582 },
                { 12310, 5, 592 },
                { 65281, 0, 578 },
                { 65288, 5, 580 },
                { 65292, 0, 573 },
                { 65294, 0, 7707 },
                { 65306, 5, 576 },
                { 65309, 0, 7708 },
                { 65311, 0, 579 },
                { 65339, 0, 7709 },
                { 65341, 0, 7710 },
                { 65343, 0, 600 },
                { 65371, 0, 596 },
                { 65373, 6, 0x0002 },
                { 65507, 0, 7711 }
            };

            int keysLength = keys.GetLength(0);
            for (int i = 0; i < keysLength; i++)
            {
                // The middle column is split: its low two bits become the CommandTable and the
                // rest, shifted right by two, the second argument; for 29 that gives 7 and
                // CommandTable 1.
                o.UpdateOptions.Add(new ImageProvider(keys[i, 0], (ushort)((keys[i, 1] >> 2) & UInt16.MaxValue), (CommandTable)(keys[i, 1] & 3), keys[i, 2]));
            }

            ushort[] repeats =
            {
                575, 574, 597, 7704
            };
            // AddRange keeps the array's order.
            o.DisableDrive.AddRange(repeats);

            return o;
        }
    }
}
