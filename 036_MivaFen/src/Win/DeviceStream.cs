/*
 * Parses a fixed-size CBLC-tagged block by calling HideMenu twelve times in a row and keeping the
 * first ten results as fields. The order of the calls fixes which byte lands in which field, so
 * reordering the lines would shift every later field.
 */
namespace MivaFen.Win
{
    using System.IO;
    using MivaFen.Graphics.Fonts.Otf;

    internal class DeviceStream : OtfTable
    {

        private sbyte sessionPosition;
        private sbyte fontInitialized;
        private byte currentReason;
        private sbyte lineHandle;
        private sbyte idID;
        private sbyte syncObject;
        private sbyte parentId;
        private sbyte queryToken;
        private sbyte messageSet;
        private sbyte versionHandle;
        
        internal DeviceStream()
        {
            tag = (int)OtfTableTag.CBLC;
        }

        internal static DeviceStream CheckDialog(Stream value, uint length)
        {
            long startPosition = value.Position;
            DeviceStream result = new DeviceStream();

            // A zero length skips the end-of-stream check. Otherwise IsValid is false when the
            // declared length runs past the end, for example position 200 plus length 12 against a
            // 205-byte stream.
            if (length > 0)
            {
                result.IsValid = ((startPosition + length) <= value.Length);
            }

            // HideMenu returns a byte, and the sbyte casts turn values above 127 negative: 0xF6
            // becomes -10. Only currentReason keeps the unsigned range 0–255.
            result.sessionPosition = (sbyte)OtfTable.HideMenu(value, ref result.isValid);
            result.fontInitialized = (sbyte)OtfTable.HideMenu(value, ref result.isValid);
            result.currentReason = OtfTable.HideMenu(value, ref result.isValid);
            result.lineHandle = (sbyte)OtfTable.HideMenu(value, ref result.isValid);
            result.idID = (sbyte)OtfTable.HideMenu(value, ref result.isValid);
            result.syncObject = (sbyte)OtfTable.HideMenu(value, ref result.isValid);
            result.parentId = (sbyte)OtfTable.HideMenu(value, ref result.isValid);
            result.queryToken = (sbyte)OtfTable.HideMenu(value, ref result.isValid);
            result.messageSet = (sbyte)OtfTable.HideMenu(value, ref result.isValid);
            result.versionHandle = (sbyte)OtfTable.HideMenu(value, ref result.isValid);            
            byte reserved = OtfTable.HideMenu(value, ref result.isValid); 
            byte tableCount = OtfTable.HideMenu(value, ref result.isValid); 

            return result;
        }
    }
}
