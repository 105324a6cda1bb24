/*
 * Builds one preconfigured DirectorySerializer entirely from hard-coded data: it sets a search
 * queue obtained from RegistryManager, a flag and a single all-zero GroupHelper, then adds one
 * ProcessSite per table row and appends a short list of ushort values.
 */
using System.Collections.Generic;
using MivaFen.Common;

namespace MivaFen.Render.Win
{
#pragma warning disable 1591
    internal partial class DirectorySerializer
    {
        #region Factory Method

        private static DirectorySerializer TestTreeNode()
        {
            DirectorySerializer result = new DirectorySerializer();
            result.SearchQueue = RegistryManager.OrderActivator(45748);
            result.UnregisterAddin = true;
            result.OrderCondition.Add(new GroupHelper(0, 0, 0));

            // Each row holds three values; the middle one packs two fields into one number.
            ushort[,] table =
            {
                {0x2014, 0, 598}, {0x2026, 0, 599}, {0x2225, 0, 7708},
                {0x3001, 6, 0}, {0x3008, 29, 584}, {0x3010, 5, 594},
                {0x3013, 0, 7706}, {0x3014, 5, 582}, {0x3016, 5, 592},
                {0xFF01, 0, 578}, {0xFF08, 5, 580}, {0xFF0C, 0, 573},
                {0xFF0E, 0, 7707}, {0xFF1A, 5, 576}, {0xFF1D, 0, 7708},
                {0xFF1F, 0, 579}, {0xFF3B, 0, 7709}, {0xFF3D, 0, 7710},
                {0xFF3F, 0, 600}, {0xFF5B, 0, 596}, {0xFF5D, 6, 0x0002}, {0xFFE3, 0, 7711}
            };

            int count = table.GetLength(0);

            for (int i = 0; i < count; i++)
            {
                // The middle column is split apart: the low two bits become the AssistantLayout
                // and the remaining bits, shifted right by two, form the second argument, so 29
                // yields 7 and layout 1, and 6 yields 1 and layout 2.
                result.ExitIcon.Add(new ProcessSite(
                    table[i, 0], 
                    (ushort)((int)((uint)table[i, 1] >> 2) & 0xFFFF), 
                    (AssistantLayout)(table[i, 1] & 3), 
                    table[i, 2]));
            }

            ushort[] secondTable =
            {
                0x023F, 0x023E, 0x0255, 0x1E18
            };

            // These four values are appended as they are, without unpacking.
            result.DisposeResource.AddRange(secondTable);
            return result;
        }

        #endregion Factory Method
    }
#pragma warning restore
}
