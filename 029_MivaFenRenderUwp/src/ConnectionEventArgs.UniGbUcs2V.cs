/*
 * Builds one ConnectionEventArgs preset from literal data and returns it. It sets a name and a
 * flag, then adds one NetworkDesigner entry, one RegistryScope per table row, and four codes to
 * ExitDockingPane.
 */
using System.Collections.Generic;
namespace MivaFen.Render.Uwp
{
    internal partial class ConnectionEventArgs
    {
        private static ConnectionEventArgs TestOutline()
        {
            ConnectionEventArgs eventArgs = new ConnectionEventArgs();
            eventArgs.UnregisterNetwork = "UniGB-UCS2-V";
            eventArgs.CopyDeployment = true;
            eventArgs.AddMenu.Add(new NetworkDesigner(0,0,0));
            // Each row is three values. The first and third go to RegistryScope unchanged. The
            // middle value packs two fields: its top bits and its low two bits.
            ushort[,] vertical = new ushort[,] { 
                                            {0x2014,0,598},
                                            {0x2026,0,599},
                                            {0x2225,0,7708},
                                            {0x3001,6,0},
                                            {0x3008,29,584},
                                            {0x3010,5,594},
                                            {0x3013,0,7706},
                                            {0x3014,5,582},
                                            {0x3016,5,592},
                                            {0xFF01,0,578},
                                            {0xFF08,5,580},
                                            {0xFF0C,0,573},
                                            {0xFF0E,0,7707},
                                            {0xFF1A,5,576},
                                            {0xFF1D,0,7708},
                                            {0xFF1F,0,579},
                                            {0xFF3B,0,7709},
                                            {0xFF3D,0,7710},
                                            {0xFF3F,0,600},
                                            {0xFF5B,0,596},
                                            {0xFF5D,6,2},
                                            {0xFFE3,0,7711},
            };
            // GetLength(0) counts rows, not elements, so the loop runs 22 times.
            var length = vertical.GetLength(0);
            // The middle column is split. For example, 29 gives 29 >> 2 = 7 and 29 & 3 = 1, so row
            // {0x3008,29,584} becomes RegistryScope(0x3008, 7, (QueueSerializer)1, 584). A middle
            // value of 0 yields 0 for both fields.
            for (var i = 0; i < length; i++) eventArgs.AddPlugin.Add(new RegistryScope(vertical[i, 0], (ushort)((vertical[i, 1] >> 2) & 0xFFFF), (QueueSerializer)(vertical[i, 1] & 0x3), vertical[i, 2]));
            ushort[] code = { 575, 574, 597, 7704 };
            // AddRange appends the four codes in array order after any existing items.
            eventArgs.ExitDockingPane.AddRange(code);
            return eventArgs;
        }
    }
}
