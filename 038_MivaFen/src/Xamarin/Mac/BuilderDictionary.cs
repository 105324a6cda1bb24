/*
 * Reads a range header, a first and a last 16-bit id plus a 32-bit offset, then jumps to that
 * offset measured from a caller-supplied base and parses an AddinHelper sized for the range.
 * MethodDictionary.BuildDatabase treats RemoveContext and ViewFunction as inclusive bounds and
 * uses UncheckServer to map an id. The stream ends wherever the nested parse stops, not after the
 * header.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Xamarin.Mac
{
    internal class BuilderDictionary : OtfTable
    {
        private ushort windowCache;
        private ushort lastManager;
        private AddinHelper captionEnabled;

        internal BuilderDictionary()
        {
        }//constructor

        internal ushort RemoveContext
        {
            get { return this.windowCache; }
        }

        internal ushort ViewFunction
        {
            get { return this.lastManager; }
        }

        internal AddinHelper UncheckServer
        {
            get { return this.captionEnabled; }
        }

        internal static BuilderDictionary BuildComponent(Stream addressInstance, uint queryHeader, uint currentCategory)
        {
            long map_stream_pos = addressInstance.Position;

            BuilderDictionary map = new BuilderDictionary();

            if (queryHeader > 0)
            {
                map.IsValid = ((map_stream_pos + queryHeader) <= addressInstance.Length);
            }//if

            map.windowCache = BuildStream(addressInstance, ref map.isValid);
            map.lastManager = BuildStream(addressInstance, ref map.isValid);

            uint map_sub_offset = DeletePackage(addressInstance, ref map.isValid);

            // currentCategory is the base the offset is measured from; with base 200 and offset
            // 16, parsing continues at byte 216.
            long map_pos = addressInstance.Seek(currentCategory + map_sub_offset, SeekOrigin.Begin);

            // The count is inclusive: first id 10 and last id 14 give 5 entries.
            map.captionEnabled = AddinHelper.BuildComponent(addressInstance, (uint)(map.lastManager - map.windowCache + 1));

            return map;
        }//method
    }//class
}//namespace
