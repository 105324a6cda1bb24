/*
 * Reads the rest of a stream into a byte array after a four-byte header, and inverts every byte
 * when one bit of the last header byte asks for it.
 */
using System.IO;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    class AddinService
    {
        internal static byte[] BatchBuildMenu(long fontHeader, Stream reasonPosition)
        {
            // Three header bytes are read and dropped so that the next read gets the flag byte.
            for (int messageToken = 1; messageToken < 4; messageToken++)
            {
                int outputHeader = reasonPosition.ReadByte();
            }

            ushort dataList = (ushort) reasonPosition.ReadByte();
            // A stored flag of 0x00 becomes 0xFFFF here and the data is inverted; a stored 0x20
            // becomes 0xFFDF and the data is left as read.
            dataList = (ushort) ~dataList;

            byte[] nodeCollection = new byte[reasonPosition.Length - reasonPosition.Position];
            reasonPosition.Read(nodeCollection, 0, nodeCollection.Length);

            if ((dataList & 0x20) != 0)
            {
                for (int variableList = 0; variableList < nodeCollection.Length; variableList++)
                {
                    nodeCollection[variableList] = (byte)~nodeCollection[variableList];
                }
            }

            return nodeCollection;
        }
    }
}
