/*
 * Reads a counted array of ControlFactory records: a 16-bit count, then that many records. Each
 * record is parsed by ControlFactory.LoadGroup with the array's start position, so offsets inside
 * a record resolve against the array, not against the record.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
    internal class AspectStack : OtfTable
    {
        public AspectStack()
        {
        }

        internal static ControlFactory[] LoadGroup(Stream activeUserData)
        {
            ControlFactory [] hStyle = null;

            // The flag is local and thrown away, so a short read of the count never marks a
            // caller's table invalid.
            bool isValid = true;

            //startPosition is used to calculate the offset of the lookupTable
            uint startPosition = (uint)activeUserData.Position;
            ushort offsetCount = ExitBitmap(activeUserData, ref isValid);
            hStyle = new ControlFactory[offsetCount];

            for (ushort i = 0; i < offsetCount; i++)
            {
                hStyle[i] = ControlFactory.LoadGroup(activeUserData, startPosition);
            }

            return hStyle;
        }
    }
}
