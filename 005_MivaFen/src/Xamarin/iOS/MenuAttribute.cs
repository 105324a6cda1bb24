/*
 * Encodes a byte array into a compacted form and predicts the encoded length. TestLine walks the
 * input with the same branching as ConnectComponent, so the two must change together.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class MenuAttribute : ContextType
    {
        internal MenuAttribute()
        {
        }
        internal override byte[] ConnectComponent(byte[] data)
        {
            if (data == null)
            {
                return null;
            }
            System.IO.MemoryStream output      = new System.IO.MemoryStream();
            for (int i = 0 ; i < data.Length ; i++)
            {
                // A byte below 127 takes one output byte. Two adjacent ASCII digits pack into 130
                // plus their two-digit value ("42" gives 172); any other such byte is shifted up
                // by one. A lone digit takes the plus-one path.
                if (data[i] < 127)
                {
                    bool encoded;
                    encoded = false;
                    if (data[i] >= 48 && data[i] <= 57 && i + 1 < data.Length && data[i + 1] >= 48 && data[i + 1] <= 57)
                    {
                        byte digitPair              = (byte)(130 + ((data[i] - 48) * 10) + (data[i + 1] - 48));
                        output.WriteByte(digitPair);
                        i++;
                        encoded = true;
                    }
                    if (!encoded)
                    {
                        output.WriteByte((byte       )(data[i] + 1));
                    }
                    continue;
                }
                // A byte of 127 or above takes two output bytes: 235, then the value minus 127. So
                // 200 becomes 235, 73, and 127 becomes 235, 0.
                output.WriteByte(235);
                output.WriteByte((byte       )(data[i] - 128 + 1));
            }
            return output.ToArray();
        }
        internal override int TestLine(byte[] data)
        {
            if (data == null)
            {
                // Null input defers to the base class count instead of returning zero.
                return base.TestLine(data);
            }
            int length      = 0;
            for (int i = 0 ; i < data.Length ; i++)
            {
                if (data[i] < 127)
                {
                    bool encoded   = false;
                    if (data[i] >= 48 && data[i] <= 57 && i + 1 < data.Length && data[i + 1] >= 48 && data[i + 1] <= 57)
                    {
                        length++;
                        i++;
                        encoded = true;
                    }
                    if (!encoded)
                    {
                        length++;
                    }
                    continue;
                }
                length += 2;
            }
            return length;
        }
    }
}
