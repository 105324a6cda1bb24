/*
 * Builds and returns a preset ResourceEditor: it sets two fields, adds one ActivityService, turns
 * each row of a fixed table into a ProcessResolver in JoinNode, then appends four values to
 * ChangeActivity.
 */
using System;
using System.Collections.Generic;


namespace SeldaZo
{
    internal partial class ResourceEditor
    {
        private static ResourceEditor TestCommand()
        {
            int len;

            ResourceEditor info = new ResourceEditor();
            info.PrintResource = ProcessEditor.RebuildConfig(1466);
            info.LoadView = true;
            info.FormatResource.Add(new ActivityService(0, 0, 0));

            ushort[,] oTagText = {
    {0x2014, 0, 598},
    {0x2026, 0, 599},
    {0x2225, 0, 0x1E1C},
    {0x3001, 6, 0},
    {0x3008, 29, 584},
    {0x3010, 5, 594},
    {0x3013, 0, 0x1E1A},
    {0x3014, 5, 582},
    {0x3016, 5, 592},
    {0xFF01, 0, 578},
    {0xFF08, 5, 580},
    {0xFF0C, 0, 573},
    {0xFF0E, 0, 0x1E1B},
    {0xFF1A, 5, 576},
    {0xFF1D, 0, 0x1E1C},
    {0xFF1F, 0, 579},
    {0xFF3B, 0, 0x1E1D},
    {0xFF3D, 0, 0x1E1E},
    {0xFF3F, 0, 600},
    {0xFF5B, 0, 596},
    {0xFF5D, 6, 2},
    {0xFFE3, 0, 0x1E1F}
};
            // GetLength(0) counts rows rather than cells, so the loop runs once per three-value
            // row.
            len = oTagText.GetLength(0);
            for (int i = 0; i < len; i++)
            {
                // The middle column packs two values: its low two bits become the PluginToken, and
                // the bits above them, shifted right by two, become the second argument; for 29
                // that gives 7 and token 1.
                info.JoinNode.Add(new ProcessResolver((UInt16)oTagText[i, 0], (UInt16)(oTagText[i, 1] >> 2 & UInt16.MaxValue), (PluginToken)(oTagText[i, 1] & 3), oTagText[i, 2]));
            }

             ushort[] tdChars = { 0x023F, 0x023E, 0x0255, 0x1E18 };
             info.ChangeActivity.AddRange(tdChars);
            return info;
        }
    }
}
