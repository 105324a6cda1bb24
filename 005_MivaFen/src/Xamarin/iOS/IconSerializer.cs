/*
 * Collects output bytes in a 65536-byte array; ToggleServer writes the first previousCancel bytes
 * of it to the wrapped stream when that count is above zero, then resets both counters, and
 * returns true in every case.
 */
namespace MivaFen.Xamarin.iOS
{
    using System.IO;
    internal class IconSerializer
    {
        internal byte[] messageHandle;

        internal int idLength,
            fontPosition,
            previousCancel;

        private Stream stream;

        internal IconSerializer(Stream stream)
        {
            this.stream = stream;
            idLength = 65536;
            this.messageHandle = new byte[idLength];
            fontPosition = 0;
            previousCancel = 0;
        }

        internal bool ToggleServer()
        {
            if (previousCancel > 0)
            {
                stream.Write(messageHandle, 0, previousCancel);
                previousCancel = 0;
                fontPosition = 0;
            }

            return true;
        }
    }
}
