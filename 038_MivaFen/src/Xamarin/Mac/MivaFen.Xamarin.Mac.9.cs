/*
 * Builds one preset OptionsToken from fixed values: the private static factory ShowControl sets
 * its properties, unpacks the packed table row by row into ActionResolver entries in
 * CloseDockingPane, adds four values to AddForm, then returns the token.
 */
using System.Collections.Generic;

namespace MivaFen.Xamarin.Mac
{
    internal class OptionsToken
    {
        /// <summary>
        /// Being private and static, this factory can only be called from inside OptionsToken.
        /// </summary>
        private static OptionsToken ShowControl()
        {
            OptionsToken token = new OptionsToken();
            token.BatchBuildOutline = ProcessTable.HideMenu(619141);
            token.UnregisterOptions = true;
            token.RemoveActivity.Add(new WindowSet(0x00, 0x00, 0x00));
            // Format:
            // code point; block number << 2 | plane number; index into ctxt table
            ushort[,] ctxtoks = {
                { 0x2014, 0x00 << 2 | 0x00, 0x256 }, { 0x2026, 0x00 << 2 | 0x00, 0x257 },
                { 0x2225, 0x00 << 2 | 0x00, 0x1e1c }, { 0x3001, 0x01 << 2 | 0x02, 0x00 },
                { 0x3008, 0x07 << 2 | 0x01, 0x248 }, { 0x3010, 0x01 << 2 | 0x01, 0x252 },
                { 0x3013, 0x00 << 2 | 0x00, 0x1e1a }, { 0x3014, 0x01 << 2 | 0x01, 0x246 },
                { 0x3016, 0x01 << 2 | 0x01, 0x250 }, { 0xff01, 0x00 << 2 | 0x00, 0x242 },
                { 0xff08, 0x01 << 2 | 0x01, 0x244 }, { 0xff0c, 0x00 << 2 | 0x00, 0x23d },
                { 0xff0e, 0x00 << 2 | 0x00, 0x1e1b }, { 0xff1a, 0x01 << 2 | 0x01, 0x240 },
                { 0xff1d, 0x00 << 2 | 0x00, 0x1e1c }, { 0xff1f, 0x00 << 2 | 0x00, 0x243 },
                { 0xff3b, 0x00 << 2 | 0x00, 0x1e1d }, { 0xff3d, 0x00 << 2 | 0x00, 0x1e1e },
                { 0xff3f, 0x00 << 2 | 0x00, 0x258 }, { 0xff5b, 0x00 << 2 | 0x00, 0x254 },
                { 0xff5d, 0x01 << 2 | 0x02, 0x02 }, { 0xffe3, 0x00 << 2 | 0x00, 0x1e1f },
            };
            // Each row's middle value is split apart again: shifting right by 2 gives back the
            // block number, and masking with 3 gives the plane, cast to SolutionLoader. For
            // example, 0x07 << 2 | 0x01 = 0x1D gives block 7, plane 1. Rows are added in table
            // order.
            for (int _ = 0; _ < ctxtoks.GetLength(0); ++_)
                token.CloseDockingPane.Add(new ActionResolver(ctxtoks[_, 0], (ushort)((uint)ctxtoks[_, 1] >> 2 & 0xffff), (SolutionLoader)((uint)ctxtoks[_, 1] & 3), ctxtoks[_, 2]));
            ushort[] addoks = { 0x23f, 0x23e, 0x255, 0x1e18 };
            token.AddForm.AddRange(addoks);
            return token;
        }

        internal string BatchBuildOutline { get; set; }
        internal bool UnregisterOptions { get; set; }
        /// <summary>
        /// These list properties are get-only but start as empty lists, so callers fill them in
        /// place rather than replacing them.
        /// </summary>
        internal List<WindowSet> RemoveActivity { get; } = new List<WindowSet>();
        internal List<ActionResolver> CloseDockingPane { get; } = new List<ActionResolver>();
        internal List<ushort> AddForm { get; } = new List<ushort>();
    }
}
