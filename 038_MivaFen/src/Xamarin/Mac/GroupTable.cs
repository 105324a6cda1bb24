/*
 * Reads a multiplier, an inline AssistantSet record with its own validity flag, then a counted
 * list of 16-bit ids. CloseIcon returns an id's position in that list times the multiplier.
 */
using System;
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Xamarin.Mac
{
    internal class GroupTable : AddinHelper
    {
        private uint nodeInstance;
        private AssistantSet childAddress;
        private ushort[] lastKeywords;

        internal GroupTable()
        {
        }//constructor

        internal static GroupTable BuildComponent(Stream addressInstance)
        {
            GroupTable map = new GroupTable();

            map.nodeInstance = DeletePackage(addressInstance, ref map.isValid);

            map.childAddress = AssistantSet.BuildComponent(addressInstance, 0);

            uint map_glyph_count = DeletePackage(addressInstance, ref map.isValid);

            long map_remaining = Math.Max(0L, addressInstance.Length - addressInstance.Position);

            // Each id takes 2 bytes, so the count is capped at half the remaining bytes.
            if (map_glyph_count > map_remaining / 2)
            {
                map.isValid = false;
                map_glyph_count = (uint)(map_remaining / 2);
            }//if

            map.lastKeywords = new ushort[map_glyph_count];

            CloseDialog(addressInstance, map.lastKeywords, ref map.isValid);

            return map;
        }//method

        internal override uint CloseIcon(ushort addressInstance, ushort queryHeader)
        {
            // Array.IndexOf finds the first match; with multiplier 12, an id at index 3 yields 36,
            // and an absent id yields 0 just as index 0 does.
            int index = Array.IndexOf(lastKeywords, addressInstance);

            return (uint)(index != -1 ? index * nodeInstance : 0);
        }//method
    }//class
}//namespace
