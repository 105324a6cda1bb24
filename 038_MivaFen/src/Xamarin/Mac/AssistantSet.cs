/*
 * Parses a fixed record of eight values, each returned by FindVector as a byte, four kept unsigned
 * and four reinterpreted as signed, and exposes each through a read-only property. All eight calls
 * run in order against one stream, so their order fixes the field layout, and the same validity
 * flag is passed by reference to every call. GroupTable reads one of these inline with a length of
 * 0.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Xamarin.Mac
{
    internal class AssistantSet : OtfTable
    {
        private byte lineMap;
        private byte rootData;
        private sbyte managerCache;
        private sbyte pathInitialized;
        private byte uriEnabled;
        private sbyte windowSet;
        private sbyte captionID;
        private byte variableAvailable;

        internal AssistantSet()
        {
            // This is the same tag value MethodDictionary sets in its constructor.
            tag = 0x43424C43;
        }

        internal byte DisposeActivity
        {
            get { return this.lineMap; }
        }

        internal byte ListActivity
        {
            get { return this.rootData; }
        }

        internal sbyte BatchBuildContext
        {
            get { return this.managerCache; }
        }

        internal sbyte PrintSymbol
        {
            get { return this.pathInitialized; }
        }

        internal byte HideDockingPane
        {
            get { return this.uriEnabled; }
        }

        internal sbyte FreeDirectory
        {
            get { return this.windowSet; }
        }

        internal sbyte TestQueue
        {
            get { return this.captionID; }
        }

        internal byte SearchView
        {
            get { return this.variableAvailable; }
        }

        internal static AssistantSet BuildComponent(Stream addressInstance, uint queryHeader)
        {
            long map_stream_pos = addressInstance.Position;

            AssistantSet map = new AssistantSet();

            // Only a positive queryHeader triggers the fit check; GroupTable passes 0, so its
            // inline record skips it.
            if (queryHeader > 0)
            {
                map.IsValid = ((map_stream_pos + queryHeader) <= addressInstance.Length);
            }//if

            map.lineMap = FindVector(addressInstance, ref map.isValid);
            map.rootData = FindVector(addressInstance, ref map.isValid);
            // The cast reinterprets the byte as signed, so 0xFF becomes -1 and 0x80 becomes -128.
            map.managerCache = (sbyte)FindVector(addressInstance, ref map.isValid);
            map.pathInitialized = (sbyte)FindVector(addressInstance, ref map.isValid);
            map.uriEnabled = FindVector(addressInstance, ref map.isValid);
            map.windowSet = (sbyte)FindVector(addressInstance, ref map.isValid);
            map.captionID = (sbyte)FindVector(addressInstance, ref map.isValid);
            map.variableAvailable = FindVector(addressInstance, ref map.isValid);

            return map;
        }//method
    }//class
}//namespace
