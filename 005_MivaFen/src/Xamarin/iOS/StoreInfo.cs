/*
 * Packs a string of ASCII digits two per byte, each byte 130 plus the pair's value; SplitClient
 * gives the packed size, or int.MaxValue when any byte is not a digit.
 */
using System;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.iOS
{
  internal class StoreInfo : StubLayout
  {
    internal StoreInfo()
    {
    }

    internal override byte[] PrintTeltanex(byte[] sessionCount)
    {
      if (sessionCount == null)
        return null;

      byte[] numArray = sessionCount;

      // Odd lengths get a leading '0': "123" becomes "0123" and packs to 131, 153.
      if (numArray.Length % 2 == 1)
      {
        numArray = new byte[sessionCount.Length + 1];

        numArray[0] = (byte) 48;

        Array.Copy(sessionCount, 0, numArray, 1, sessionCount.Length);
      }

      var buffer = new byte[numArray.Length / 2];

      for (int index = 0; index < buffer.Length; ++index)
      {
        // The index in the message refers to the padded array, so for odd input it is one past the
        // original position.
        if ((int) numArray[2 * index] < 48 || (int) numArray[2 * index] > 57)
          throw new PdfBarcodeException(PaneToken.SplitClient(28234) + (2 * index).ToString());

        if ((int) numArray[2 * index + 1] < 48 || (int) numArray[2 * index + 1] > 57)
          throw new PdfBarcodeException(PaneToken.SplitClient(28234) + (2 * index + 1).ToString());

        buffer[index] = (byte) (((int) numArray[2 * index] - 48) * 10 + ((int) numArray[2 * index + 1] - 48) + 130);
      }

      return buffer;
    }

    internal override int SplitClient(byte[] sessionCount)
    {
      if (sessionCount == null)
        return base.SplitClient(sessionCount);

      int num = (sessionCount.Length + 1) / 2;

      for (int index = 0; index < sessionCount.Length; ++index)
      {
        if (((int) sessionCount[index] < 48 || (int) sessionCount[index] > 57))
        {
          num = int.MaxValue;

          break;
        }
      }

      return num;
    }
  }
}
