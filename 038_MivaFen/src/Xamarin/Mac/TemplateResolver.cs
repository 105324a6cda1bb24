/*
 * Holds a caller-sized array of 16-bit values, indexed in CloseIcon by an id's distance from a
 * range's first id.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Xamarin.Mac
{
    internal class TemplateResolver : AddinHelper
    {
        private ushort[] idInitialized;

        internal TemplateResolver()
        {
        }//constructor

        internal static TemplateResolver BuildComponent(Stream addressInstance, uint queryHeader)
        {
            TemplateResolver map = new TemplateResolver();
            // The count comes from the caller, not the stream, and is capped at half the remaining
            // bytes because each value takes 2 bytes.
            uint map_count = queryHeader;
            long map_remaining = addressInstance.Length - addressInstance.Position;

            if (map_remaining < 0)
            {
                map_remaining = 0;
            }//if

            if (map_count > map_remaining / 2)
            {
                map.isValid = false;
                map_count = (uint)(map_remaining / 2);
            }//if

            map.idInitialized = new ushort[map_count];

            CloseDialog(addressInstance, map.idInitialized, ref map.isValid);

            return map;
        }//method

        internal override uint CloseIcon(ushort addressInstance, ushort queryHeader)
        {
            // With first id 100, id 103 reads slot 3; an offset at or past the array's end returns
            // 0.
            if (addressInstance - queryHeader >= idInitialized.Length)
            {
                return 0;
            }//if

            return idInitialized[addressInstance - queryHeader];
        }//method
    }//class
}//namespace
