/*
 * Reads one rule record from a font stream: a glyph count, a record count, one value for every
 * glyph after the first, and then the record pairs. AspectSerializer compares FreeBookmark with
 * the glyphs that follow a covered glyph, then applies the ViewComponent pairs.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class DeviceService : OtfTable
    {
        ushort fontLength;
        int[] propStoreList;
        int[] managerInstance;

        public DeviceService()
        {
        }

        internal int[] FreeBookmark
        {
            get { return propStoreList; }
        }

        internal int[] ViewComponent
        {
            get { return managerInstance; }
        }

        internal static DeviceService PrintComponent(Stream activeMessage)
        {
            DeviceService strBase = new DeviceService();
            strBase.fontLength = OtfTable.SearchNetwork(activeMessage, ref strBase.isValid);
            ushort propUndo = OtfTable.SearchNetwork(activeMessage, ref strBase.isValid);
            // A count of zero marks the rule invalid and gives an empty FreeBookmark instead of a
            // negative array size. No value is stored for the first glyph. Example: a count of 3
            // with 2 records gives a FreeBookmark of 2 entries and a ViewComponent of 4.
            if (strBase.fontLength == 0)
            {
                strBase.isValid = false;
            }
            strBase.propStoreList = new int[strBase.fontLength > 0 ? strBase.fontLength - 1 : 0];
            OtfTable.NavigateProject(activeMessage, strBase.propStoreList, ref strBase.isValid);
            // Each record takes two values: a position within the match, then a lookup index.
            strBase.managerInstance = new int[propUndo * 2];
            OtfTable.NavigateProject(activeMessage, strBase.managerInstance, ref strBase.isValid);
            return strBase;
        }
    }
}
