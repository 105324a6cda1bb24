/*
 * Encodes a byte array as a block led by a fixed marker byte and a one- or two-byte length, then
 * scrambles every byte after the marker with a position-dependent addend; SplitClient predicts the
 * resulting size without encoding.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
  internal class BuilderList : StubLayout
  {
    internal BuilderList()
    {
    }

    /// <summary>
    /// Adds 149*(position+1) mod 255 plus 1, a value in 1..255, wrapping past 255; e.g. value 10 at
    /// position 1 gets 44, giving 54.
    /// </summary>
    private byte UncheckTemplate(int sessionCount, int activePath)
    {
      int num1 = 149 * (activePath + 1) % byte.MaxValue + 1;
      int num2 = sessionCount + num1;

      if (num2 <= (int) byte.MaxValue)
        return (byte) num2;

      return (byte) (num2 - 256);
    }

    internal override byte[] PrintTeltanex(byte[] sessionCount)
    {
      if (sessionCount == null)
        return null;

      int index1 = 1;

      if (sessionCount.Length > 249)
        ++index1;

      byte[] numArray = new byte[1 + index1 + sessionCount.Length];

      numArray[0] = (byte) 231;

      if (sessionCount.Length <= 249)
      {
        numArray[1] = (byte) sessionCount.Length;
      }
      else
      {
        // Lengths above 249 take two bytes; 300 becomes 250 then 50.
        numArray[1] = (byte) (sessionCount.Length / 250 + 249);
        numArray[2] = (byte) (sessionCount.Length % 250);
      }

      Array.Copy(sessionCount, 0, numArray, 1 + index1, sessionCount.Length);

      for (int index2 = 1; index2 < numArray.Length; ++index2)
        numArray[index2] = UncheckTemplate(numArray[index2], index2);

      return numArray;
    }

    internal override int SplitClient(byte[] sessionCount)
    {
      if (sessionCount == null)
        return base.SplitClient(sessionCount);

      int num = 1;

      if (sessionCount.Length > 249)
        ++num;

      return 1 + num + sessionCount.Length;
    }
  }
}
