/*
 * Wraps a byte string in a marker byte and a length header, then offsets every byte after the
 * marker by an amount tied to its position; NavigateProcess returns the length BatchBuildLine
 * produces.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
    internal class ToolbarResolver : DirectorySettings
    {
        internal ToolbarResolver() : base() { }

        private byte RandomizeByte(int value, int position)
        {
            // The offset is (149 * (position + 1)) % 255 + 1, between 1 and 255; at position 1 it
            // is 298 % 255 + 1 = 44, and sums above 255 wrap by subtracting 256.
            int charOffset = (149 * (position + 1)) % 255 + 1;
            int newValue = value + charOffset;
            if (newValue <= 255)
                return (byte)newValue;
            else
                return (byte)(newValue - 256);
        }

        internal override byte[] BatchBuildLine(byte[] buffer)
        {
            if (buffer == null)
                return null;

            int headerSize = 1;
            if (buffer.Length > 249)
                headerSize++;

            byte[] encodedString = new byte[1 + headerSize + buffer.Length];

            encodedString[0] = (byte)231;

            // Lengths up to 249 take one header byte; longer ones take two, len / 250 + 249 and
            // len % 250, so 300 becomes 250, 50.
            if (buffer.Length <= 249)
            {
                encodedString[1] = (byte)buffer.Length;
            }
            else
            {
                encodedString[1] = (byte)((buffer.Length / 250) + 249);
                encodedString[2] = (byte)(buffer.Length % 250);
            }

            Array.Copy(buffer, 0, encodedString, 1 + headerSize, buffer.Length);

            // Starting at 1 leaves the marker byte 231 unchanged.
            for (int i = 1; i < encodedString.Length; i++)
            {
                encodedString[i] = RandomizeByte(encodedString[i], i);
            }

            return encodedString;
        }

        internal override int NavigateProcess(byte[] buffer)
        {
            if (buffer == null)
                return base.NavigateProcess(buffer);

            int headerSize = 1;

            if (buffer.Length > 249)
                headerSize++;

            return 1 + headerSize + buffer.Length;
        }
    }
}
