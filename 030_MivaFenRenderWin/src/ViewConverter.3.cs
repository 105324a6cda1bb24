/*
 * Builds and returns one preconfigured ViewConverter: it sets a search context and a flag, seeds
 * one zeroed FunctionLayout, unpacks a table of triples into OutlineResolver entries, then appends
 * four values to DeployDirectory.
 */
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using MivaFen.Render.Win;

namespace MivaFen.Render.Win
{
    internal partial class ViewConverter
    {
        private static ViewConverter QuoteForm()
        {
            ViewConverter charCategory = new ViewConverter();
            charCategory.SearchContext = AssemblyResolver.DeleteControl(45844);
            charCategory.EnableEmulator = true;
            charCategory.CloseTextFile.Add(new FunctionLayout(0, 0, 0));
            ushort[,,] ubuff = new ushort[,,]{{{8212, 0, 598}, {8230, 0, 599}, {8741, 0, 7708}, {12289, 6, 0}, {12296, 29, 584}, {12304, 5, 594}, {12307, 0, 7706}, {12308, 5, 582}, {12310, 5, 592}, {65281, 0, 578}, {65288, 5, 580}, {65292, 0, 573}, {65294, 0, 7707}, {65306, 5, 576}, {65309, 0, 7708}, {65311, 0, 579}, {65339, 0, 7709}, {65341, 0, 7710}, {65343, 0, 600}, {65371, 0, 596}, {65373, 6, 2}, {65507, 0, 7711}}};
            int elen;
            ushort[] earr;
            {
                // The table has a single outer slice, so dimension 1 is the row count.
                elen = ubuff.GetLength(1);
                // Each row's middle value packs two fields: the bits above the low two become the
                // second argument and the low two bits the ClientHelper, so 29 yields 7 and 1.
                for (int i = 0; i < elen; i++)
                    charCategory.UncheckConnection.Add(new OutlineResolver(ubuff[0, i, 0], (ushort)(ubuff[0, i, 1] >> 2 & 0xFFFF), (ClientHelper)(ubuff[0, i, 1] & 0x3), ubuff[0, i, 2]));
            }
            earr = new ushort[] { 575, 574, 597, 7704 };
            charCategory.DeployDirectory.AddRange(earr);
            // Each call builds a fresh instance; nothing here caches it.
            return charCategory;
        }
    }
}
