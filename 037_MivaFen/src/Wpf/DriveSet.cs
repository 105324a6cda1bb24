/*
 * Packs a string of ASCII digits into codewords, two digits per byte, with ConnectTemplate doing
 * the packing and BatchBuildMethod returning how many codewords that packing yields, or
 * int.MaxValue when any byte is not a digit.
 */
using System;
using MivaFen.Graphics;
namespace MivaFen.Wpf
{
    class DriveSet : TeltanexLoader
    {
        internal DriveSet()
        {
        }

        internal override byte[] ConnectTemplate(byte[] data)
        {
            if (data == null)
            {
                return null;
            }
            byte[] array = data;
            // An odd digit count gets a leading '0' (byte 48) so every digit has a partner; for
            // example "123" becomes "0123".
            if (array.Length % 2 == 1)
            {
                array = new byte[data.Length + 1];
                array[0] = 48;
                Array.Copy(data, 0, array, 1, data.Length);
            }
            byte[] array2 = new byte[array.Length / 2];
            for (int i = 0; i < array2.Length; i++)
            {
                if (array[2 * i] < 48 || array[2 * i] > 57)
                {
                    throw new PdfBarcodeException("Invalid symbol value at position '" + (2 * i).ToString());
                }
                if (array[2 * i + 1] < 48 || array[2 * i + 1] > 57)
                {
                    throw new PdfBarcodeException("Invalid symbol value at position '" + (2 * i + 1).ToString());
                }
                // Each pair maps to 130 plus its two-digit value, so "0123" gives 1 + 130 = 131
                // and 23 + 130 = 153, and outputs range from 130 to 229.
                array2[i] = (byte)((array[2 * i] - 48) * 10 + (array[2 * i + 1] - 48) + 130);
            }
            return array2;
        }

        internal override int BatchBuildMethod(byte[] data)
        {
            if (data == null)
            {
                return base.BatchBuildMethod(data);
            }
            // Rounds up to match the padding in ConnectTemplate; 5 digits need 3 codewords.
            int num = (data.Length + 1) / 2;
            for (int i = 0; i < data.Length; i++)
            {
                if (data[i] < 48 || data[i] > 57)
                {
                    // int.MaxValue reports the data as not encodable here, where ConnectTemplate
                    // would throw instead.
                    num = int.MaxValue;
                    break;
                }
            }
            return num;
        }
    }
}
