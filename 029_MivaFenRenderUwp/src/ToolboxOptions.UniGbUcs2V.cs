/*
 * Builds a ToolboxOptions from fixed constants: a name, a flag, one DriveEventArgs,
 * PluginDictionary entries decoded from a three-column table, and four CloneOptions values.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace MivaFen.Render.Uwp
{
    internal partial class ToolboxOptions
    {
        private static ToolboxOptions FreeTeltanex()
        {
            ToolboxOptions RefindMac = new ToolboxOptions();
            RefindMac.OrderConnection = "UniGB-UCS2-V";
            RefindMac.ReducePackage = true;
            RefindMac.ExitToolbox.Add(new DriveEventArgs(0, 0, 0));
            // Each row holds a first value, a packed second value, and a third value passed
            // through unchanged.
            UInt16[,] NoMetadat = new UInt16[,] { { 0x2014, 0, 0x256 } , { 0x2026, 0, 0x257 } , { 0x2225, 0, 0x1E1C } , { 0x3001, 0x6, 0 } , { 0x3008, 0x1D, 0x248 } , { 0x3010, 0x5, 0x252 } , { 0x3013, 0, 0x1E1A } , { 0x3014, 0x5, 0x246 } , { 0x3016, 0x5, 0x250 } , { 0xFF01, 0, 0x242 } , { 0xFF08, 0x5, 0x244 } , { 0xFF0C, 0, 0x23D } , { 0xFF0E, 0, 0x1E1B } , { 0xFF1A, 0x5, 0x240 } , { 0xFF1D, 0, 0x1E1C } , { 0xFF1F, 0, 0x243 } , { 0xFF3B, 0, 0x1E1D } , { 0xFF3D, 0, 0x1E1E } , { 0xFF3F, 0, 0x258 } , { 0xFF5B, 0, 0x254 } , { 0xFF5D, 0x6, 0x2 } , { 0xFFE3, 0, 0x1E1F } };
            for (int nextInec = 0, endLocal = NoMetadat.GetLength(0); nextInec < endLocal; nextInec++)
            {
                // Column 1 is split in two: the bits above the lowest two become the second
                // argument and the lowest two become the ServerInfo, so 0x1D (29) gives 7 and 1,
                // and 0x6 gives 1 and 2.
                RefindMac.ToggleToolbar.Add(new PluginDictionary(NoMetadat[nextInec, 0x00], (UInt16)((NoMetadat[nextInec, 1] >> 0x02) & 0x3FFF), (ServerInfo)(NoMetadat[nextInec, 1] & 0x3), (UInt16)NoMetadat[nextInec, 2]));
            }
            UInt16[] fragmesh = new UInt16[] { 0x23F, 0x23E, 0x255, 0x1E18 };
            RefindMac.CloneOptions.AddRange(fragmesh);
            return RefindMac;
        }
    }
}
