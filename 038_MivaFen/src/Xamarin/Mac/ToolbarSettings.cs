/*
 * Reads two 16-bit values and a 32-bit byte length, then that many raw bytes into PrintPage. All
 * four are settable, so they can be replaced after parsing. ConfigLoader calls BuildComponent with
 * a length of 0 after seeking to the record, which skips the fit check.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Xamarin.Mac
{
    internal class ToolbarSettings : OtfTable
    {
        private ushort firstUri;
        private ushort handlerAvailable;
        private uint activeTimer;
        private byte[] namePosition;

        internal ToolbarSettings()
        {
        }//constructor

        internal ushort CloseDevice
        {
            get { return this.firstUri; }
            set { this.firstUri = value; }
        }

        internal ushort SaveBuilder
        {
            get { return this.handlerAvailable; }
            set { this.handlerAvailable = value; }
        }

        internal uint RegisterPlugin
        {
            get { return this.activeTimer; }
            set { this.activeTimer = value; }
        }

        internal byte[] PrintPage
        {
            get { return this.namePosition; }
            set { this.namePosition = value; }
        }

        internal static ToolbarSettings BuildComponent(Stream addressInstance, int queryHeader)
        {
            ToolbarSettings map = new ToolbarSettings();

            if (queryHeader > 0)
            {
                map.IsValid = ((addressInstance.Position + queryHeader) <= addressInstance.Length);
            }//if

            map.firstUri = BuildStream(addressInstance, ref map.isValid);
            map.handlerAvailable = BuildStream(addressInstance, ref map.isValid);
            map.activeTimer = DeletePackage(addressInstance, ref map.isValid);
            // RegisterPlugin keeps the length as stored even when the array is clamped, so the two
            // can differ on a truncated stream.
            uint map_length = map.activeTimer;
            long map_remaining = addressInstance.Length - addressInstance.Position;

            if (map_remaining < 0)
            {
                map_remaining = 0;
            }//if

            // With 5 bytes left and a stored length of 12, only 5 bytes are allocated and isValid
            // is cleared.
            if (map_length > map_remaining)
            {
                map.isValid = false;
                map_length = (uint)map_remaining;
            }//if

            map.namePosition = new byte[map_length];

            InsertXmlFile(addressInstance, map.namePosition, ref map.isValid);

            return map;
        }//method
    }//class
}//namespace
