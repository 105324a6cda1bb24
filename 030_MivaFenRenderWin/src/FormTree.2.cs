/*
 * Builds and returns a preconfigured FormTree: it sets two properties, seeds SaveNode with a
 * zero-valued entry, turns each row of a three-column table into a DiskManager added to
 * DeployAction, then appends four fixed values to TestEmulator.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
    internal partial class FormTree
    {
        private static FormTree ResolveProject()
        {
            FormTree formTreeProjection = new FormTree();
            formTreeProjection.HideBuilder = ProjectList.DeployAspect(45844);
            formTreeProjection.FormatBookmark = true;
            formTreeProjection.SaveNode.Add(new RegistryEventArgs(0, '\0', '\0'));
            ushort[,] array = new ushort[,]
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
                    { 65373, 6, 2 },
                    { 65507, 0, 7711 }
                };
            for (int i = 0; i < array.GetLength(0); i++)
            {
                // The middle column packs two fields: its low two bits become the
                // ProcessDictionary value, and the remaining bits, shifted right by two and masked
                // to 14 bits, become the second argument; the row holding 29 yields 7 and 1.
                formTreeProjection.DeployAction.Add(new DiskManager(array[i, 0], (ushort)(array[i, 1] >> 2 & 16383), (ProcessDictionary)(array[i, 1] & 3), array[i, 2]));
            }

            ushort[] array2 = { 575, 574, 597, 7704 };
            formTreeProjection.TestEmulator.AddRange(array2);
            return formTreeProjection;
        }
    }
}
