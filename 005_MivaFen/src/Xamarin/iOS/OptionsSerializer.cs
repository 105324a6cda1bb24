/*
 * Re-encodes bytes so each adjacent pair of ASCII digits collapses into one byte, other bytes
 * below 127 shift up by one, and bytes of 127 or more become a two-byte escape; SplitClient
 * applies the same rules to count output bytes.
 */
using System.IO;

namespace MivaFen.Xamarin.iOS
{
  internal class OptionsSerializer : StubLayout
  {
    internal OptionsSerializer()
    {
    }

    internal override byte[] PrintTeltanex(byte[] sessionCount)
    {
      if (sessionCount == null)
        return null;

      var memoryStream = new MemoryStream();

      for (int index = 0; index < sessionCount.Length; ++index)
      {
        if ((int) sessionCount[index] < 127)
        {
          bool flag = false;

          // Digits pair greedily from the left: "12" becomes 130+12 = 142, while in "123" the
          // trailing 3 is written alone as 52.
          if ((int) sessionCount[index] >= 48 && (int) sessionCount[index] <= 57 && index + 1 < sessionCount.Length && ((int) sessionCount[index + 1] >= 48 && (int) sessionCount[index + 1] <= 57))
          {
            byte num = (byte) (130 + ((int) sessionCount[index] - 48) * 10 + ((int) sessionCount[index + 1] - 48));

            memoryStream.WriteByte(num);

            ++index;
            flag = true;
          }

          if (!flag)
            memoryStream.WriteByte((byte) ((uint) sessionCount[index] + 1U));
        }
        else
        {
          // Byte 200 becomes 235 then 73; 127 itself lands here as 235 then 0.
          memoryStream.WriteByte((byte) 235);
          memoryStream.WriteByte((byte) ((uint) sessionCount[index] - 128U + 1U));
        }
      }

      return memoryStream.ToArray();
    }

    internal override int SplitClient(byte[] sessionCount)
    {
      if (sessionCount == null)
        return base.SplitClient(sessionCount);

      int num = 0;

      for (int index = 0; index < sessionCount.Length; ++index)
      {
        if ((int) sessionCount[index] < 127)
        {
          bool flag = false;

          if ((int) sessionCount[index] >= 48 && (int) sessionCount[index] <= 57 && index + 1 < sessionCount.Length && ((int) sessionCount[index + 1] >= 48 && (int) sessionCount[index + 1] <= 57))
          {
            ++num;
            ++index;
            flag = true;
          }

          if (!flag)
            ++num;
        }
        else
          num += 2;
      }

      return num;
    }
  }
}
