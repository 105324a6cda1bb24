using System;

using MivaFen.Graphics;

namespace MivaFen.NetCore
{
    internal class ImageSet : StubHelper
    {
        internal ImageSet()
        {
        }

        internal override byte[] ReducePage(byte[] data)
        {
            if (data == null)
            {
                return null;
            }

            byte[] inputBytes = data;
            
            if (inputBytes.Length % 2 == 1)
            {
                inputBytes = new byte[data.Length + 1];

                inputBytes[0] = 48;

                Array.Copy(data, 0, inputBytes, 1, data.Length);
            }
                        
            byte[] result = new byte[inputBytes.Length / 2];

            for (int i = 0; i < result.Length; i ++)
            {
                if ((inputBytes[2 * i] < 48) || (inputBytes[2 * i] > 57))
                {
                    throw new PdfBarcodeException("Data can not be encoded using DataMatrix Numeric encoding because it contains an invalid character in position " + (2 * i).ToString());
                }

                if ((inputBytes[2 * i + 1] < 48) || (inputBytes[2 * i + 1] > 57))
                {
                    throw new PdfBarcodeException("Data can not be encoded using DataMatrix Numeric encoding because it contains an invalid character in position " + (2 * i + 1).ToString());
                }

                result[i] = (byte)((inputBytes[2 * i] - 48) * 10 + (inputBytes[2 * i + 1] - 48) + 130); 
            }

            return result;
        }
    }
}
