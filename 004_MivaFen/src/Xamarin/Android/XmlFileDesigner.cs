/*
 * Holds four bytes and writes them to a stream in construction order; the static keywordsInstance
 * is set to 4, the number of bytes DeleteOptions writes.
 */
using System.IO;

namespace MivaFen.Xamarin.Android
{
    internal class XmlFileDesigner
    {
        internal static readonly int keywordsInstance;
        private readonly byte thirdByte;
        private readonly byte fourthByte;
        internal byte logInitialized;
        internal byte namesPosition;

        static XmlFileDesigner()
        {
            keywordsInstance = 4;
        }

        internal XmlFileDesigner(byte first, byte second, byte third, byte fourth)
        {
            logInitialized = first;
            namesPosition = second;
            thirdByte = third;
            fourthByte = fourth;
        }

        /// <summary>
        /// Writes the bytes as first, second, third, fourth, with no length prefix or separator.
        /// </summary>
        internal virtual void DeleteOptions(Stream output)
        {
            output.WriteByte(logInitialized);
            output.WriteByte(namesPosition);
            output.WriteByte(thirdByte);
            output.WriteByte(fourthByte);
        }
    }
}
