/*
 * Maps 16-bit ids to 16-bit values through a dictionary built from key/value pairs stored after a
 * count, and answers lookups through CloseIcon, returning 0 for ids not present.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;
using System.Collections.Generic;

namespace MivaFen.Xamarin.Mac
{
    internal class FormDictionary : AddinHelper
    {
        private Dictionary<ushort, ushort> firstManager;

        internal FormDictionary()
        {
        }//constructor

        internal static FormDictionary BuildComponent(Stream addressInstance)
        {
            FormDictionary map = new FormDictionary();
            // The stored value is one less than the pair count: a stored 2 means 3 pairs.
            long map_pairs = (long)DeletePackage(addressInstance, ref map.isValid) + 1;
            long map_remaining = addressInstance.Length - addressInstance.Position;

            if (map_remaining < 0)
            {
                map_remaining = 0;
            }//if

            // Each pair takes 4 bytes; with 8 bytes left, 3 pairs shrink to 2 and isValid is
            // cleared.
            if (map_pairs > map_remaining / 4)
            {
                map.isValid = false;
                map_pairs = map_remaining / 4;
            }//if

            ushort[] map_keys_values = new ushort[map_pairs * 2];

            CloseDialog(addressInstance, map_keys_values, ref map.isValid);

            map.firstManager = new Dictionary<ushort, ushort>();

            for (int i = 0; i < map_keys_values.Length; i += 2)
            {
                // Indexer assignment makes a repeated key keep its last value instead of throwing.
                map.firstManager[map_keys_values[i]] = map_keys_values[i + 1];
            }//for

            return map;
        }//method

        internal override uint CloseIcon(ushort addressInstance, ushort queryHeader)
        {
            if (firstManager.ContainsKey(addressInstance))
            {
                return firstManager[addressInstance];
            }
            else
            {
                return 0;
            }//if
        }//method
    }//class
}//namespace
