/*
 * Parses a table whose header holds two 16-bit values and a count, followed by that many
 * ConfigResolver entries, and resolves a 16-bit id through them in BuildDatabase. Each entry gets
 * the table's start position as its base, so offsets inside are taken from the table start.
 * BuildDatabase walks two levels of inclusive id ranges, ConfigResolver and then its
 * BuilderDictionary list, and stops at the first match.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Xamarin.Mac
{
    internal class MethodDictionary : OtfTable
    {
        private ushort addressInstance;
        private ushort queryHeader;
        private ConfigResolver[] lineSet;

        internal MethodDictionary()
        {
            base.tag = 0x43424C43;
        }//method

        internal static MethodDictionary BuildComponent(Stream addressInstance, uint queryHeader)
        {
            long map_stream_pos = addressInstance.Position;

            MethodDictionary map = new MethodDictionary();

            if (queryHeader > 0)
            {
                map.IsValid = (map_stream_pos + queryHeader) <= addressInstance.Length;
            }//if

            map.addressInstance = BuildStream(addressInstance, ref map.isValid);
            map.queryHeader = BuildStream(addressInstance, ref map.isValid);

            uint map_count = DeletePackage(addressInstance, ref map.isValid);

            long map_remaining = addressInstance.Length - addressInstance.Position;

            if (map_remaining < 0)
            {
                map_remaining = 0;
            }//if

            // The count is capped at one entry per remaining byte, a loose bound that ties the
            // array allocation to the stream size.
            if (map_count > map_remaining)
            {
                map.isValid = false;
                map_count = (uint)map_remaining;
            }//if

            map.lineSet = new ConfigResolver[map_count];

            for (int i = 0; i < map_count; i++)
            {
                map.lineSet[i] = ConfigResolver.BuildComponent(addressInstance, 0, (uint)map_stream_pos);
            }//for

            return map;
        }//method

        internal void BuildDatabase(ushort addressInstance, out uint queryHeader, out ushort currentCategory)
        {
            // Both outputs start at 0, which is what callers get when no range contains the id.
            queryHeader=0;
            currentCategory=0;

            for (int i = 0; i < lineSet.Length; i++)
            {
                // An outer range that matches but holds no matching inner range lets the search go
                // on with the next entry.
                if (lineSet[i].UncheckToolbox <= addressInstance && addressInstance <= lineSet[i].UnregisterPackage)
                {
                    BuilderDictionary[] map_sub_tables = lineSet[i].PrintToolbox;

                    for (int j = 0; j < map_sub_tables.Length; j++)
                    {
                        if (map_sub_tables[j].RemoveContext <= addressInstance && addressInstance <= map_sub_tables[j].ViewFunction)
                        {
                            // The result is SplitComponent's DeleteForm value plus CloseIcon's
                            // answer for the id, given the range's first id; SplitComponent's
                            // ReduceBitmap goes to currentCategory.
                            queryHeader = map_sub_tables[j].UncheckServer.SplitComponent.DeleteForm + map_sub_tables[j].UncheckServer.CloseIcon(addressInstance, map_sub_tables[j].RemoveContext);
                            currentCategory = map_sub_tables[j].UncheckServer.SplitComponent.ReduceBitmap;
                            return;
                        }//if
                    }//for
                }//if
            }//for
        }//method
    }//class
}//namespace
