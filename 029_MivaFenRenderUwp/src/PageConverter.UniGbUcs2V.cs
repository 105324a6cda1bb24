/*
 * Builds a PageConverter preset labelled "UniGB-UCS2-V", with a static factory that fills its
 * ShowBuilder, SearchToolbox and CloneVector lists from inline tables and returns it.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace MivaFen.Render.Uwp
{
    /** provides translation maps, etc */
    internal partial class PageConverter
    {

        private static PageConverter OpenPartition()
        {
            var R = new PageConverter
            {
                FormatAssembly = "UniGB-UCS2-V",
                FindMenu = true
            };

            R.ShowBuilder.Add(new SelectionTable(0, 0, 0));

            ushort[,] data = {
                { 8212, 0, 598}, { 8230, 0, 599}, { 8741, 0, 7708}, {12289, 6,   0}, {12296,29, 584}, 
                {12304, 5, 594}, {12307, 0, 7706}, {12308, 5, 582}, {12310, 5, 592}, {65281, 0, 578}, 
                {65288, 5, 580}, {65292, 0, 573}, {65294, 0, 7707}, {65306, 5, 576}, {65309, 0, 7708}, 
                {65311, 0, 579}, {65339, 0, 7709}, {65341, 0, 7710}, {65343, 0, 600}, {65371, 0, 596}, 
                {65373, 6,   2}, {65507, 0, 7711},};
            int n = data.GetLength(0);
            for(int i=0; i < n; i++)
            {
                // The middle value of each row packs two fields: the bits above the lowest two
                // become the second argument, and the lowest two bits become the AssistantSite, so
                // 29 gives 7 and 1.
                R.SearchToolbox.Add(new ConnectionStream(data[i, 0], (ushort)((data[i, 1] >> 2) & 0xffff), (AssistantSite)(data[i, 1] & 3), data[i, 2]));

            }
            
            // These four values are appended after the table rows, in this order.
            ushort[] data2= { 575, 574, 597, 7704 };
            R.CloneVector.AddRange(data2);

            return R;
        }

    }

}
