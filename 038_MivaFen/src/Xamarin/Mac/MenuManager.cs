/*
 * Reads a fixed header of two 16-bit values and one 32-bit value from the current stream position
 * and exposes them as read-only properties, with no seeking or nested parsing.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Xamarin.Mac
{
    internal class MenuManager : OtfTable
    {
        private ushort wrapperAvailable;
        private ushort parentNames;
        private uint firstCategory;

        internal MenuManager()
        {
        }//constructor

        internal ushort SavePlugin
        {
            get { return this.wrapperAvailable; }
        }

        internal ushort ReduceBitmap
        {
            get { return this.parentNames; }
        }

        internal uint DeleteForm
        {
            get { return this.firstCategory; }
        }

        internal static MenuManager BuildComponent(Stream addressInstance, uint queryHeader)
        {
            long map_stream_pos = addressInstance.Position;

            MenuManager map = new MenuManager();

            if (queryHeader > 0)
            {
                map.IsValid = ((map_stream_pos + queryHeader) <= addressInstance.Length);
            }//if

            // These calls run in this order against one stream, which fixes the layout: two 16-bit
            // values, then a 32-bit value.
            map.wrapperAvailable = BuildStream(addressInstance, ref map.isValid);
            map.parentNames = BuildStream(addressInstance, ref map.isValid);
            map.firstCategory = DeletePackage(addressInstance, ref map.isValid);

            return map;
        }//method
    }//class
}//namespace
