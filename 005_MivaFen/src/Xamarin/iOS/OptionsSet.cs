/*
 * Encodes a byte string into code bytes and, separately, predicts how many bytes that encoding
 * yields; both overrides use the same branching and must stay in step.
 */
using System.IO;

namespace MivaFen.Xamarin.iOS
{
    internal class OptionsSet : DirectorySettings
    {
        internal OptionsSet() : base() { }

        internal override byte[] BatchBuildLine(byte[] buffer)
        {
            if (buffer == null)
                return null;

            MemoryStream encodedString = new MemoryStream();

            for (int bufferIndex = 0; bufferIndex < buffer.Length; bufferIndex++)
            {
                byte symbol = buffer[bufferIndex];

                // Two adjacent ASCII digits pack into one byte 130 + 10 * first + second (130 to
                // 229), so "12" becomes 142; any other byte below 127 is written plus one, so 'A'
                // (65) becomes 66.
                if (symbol < 127)
                {
                    bool isNumberSymbol = false;
                    if (symbol >= 48 && symbol <= 57 && bufferIndex + 1 < buffer.Length && buffer[bufferIndex + 1] >= 48 && buffer[bufferIndex + 1] <= 57)
                    {
                        byte codedNumberSymbol = (byte)(130 + (symbol - 48) * 10 + (buffer[bufferIndex + 1] - 48));
                        encodedString.WriteByte(codedNumberSymbol);
                        bufferIndex++;
                        isNumberSymbol = true;
                    }

                    if (!isNumberSymbol)
                    {
                        encodedString.WriteByte((byte)(symbol + 1));
                    }
                }
                else
                {
                    // Bytes of 127 and above take two output bytes, 235 then value - 127: 200
                    // becomes 235, 73 and 127 becomes 235, 0.
                    encodedString.WriteByte((byte)235);
                    encodedString.WriteByte((byte)(symbol - 128 + 1));
                }
            }

            return encodedString.ToArray();
        }

        internal override int NavigateProcess(byte[] buffer)
        {
            // Null goes to the base class here, whereas BatchBuildLine returns null for it.
            if (buffer == null)
                return base.NavigateProcess(buffer);

            int countByIndex = 0;

            for (int bufferIndex = 0; bufferIndex < buffer.Length; bufferIndex++)
            {
                byte symbol = buffer[bufferIndex];

                if (symbol < 127)
                {
                    bool isNumberSymbol = false;

                    if (symbol >= 48 && symbol <= 57 && bufferIndex + 1 < buffer.Length && buffer[bufferIndex + 1] >= 48 && buffer[bufferIndex + 1] <= 57)
                    {
                        // A digit pair counts as one output byte but consumes two input bytes, as
                        // in the packing above.
                        countByIndex++;
                        bufferIndex++;
                        isNumberSymbol = true;
                    }

                    if (!isNumberSymbol)
                    {
                        countByIndex++;
                    }
                }
                else
                {
                    countByIndex += 2;
                }
            }

            return countByIndex;
        }
    }
}
