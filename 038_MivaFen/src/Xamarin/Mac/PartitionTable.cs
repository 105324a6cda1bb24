/*
 * Encodes a string of ASCII digits two per output byte and reports how many bytes that takes,
 * marking input with any non-digit as unusable for this encoding.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
	internal class PartitionTable : SolutionLoader
	{
        internal PartitionTable()
        {
        }

        /// <summary>
        /// Odd-length input first gets a leading '0', then each digit pair becomes 130 plus its
        /// value. For example, "123" becomes "0123" and then {131, 153}. A non-digit throws
        /// PdfBarcodeException, with the position counted in the padded buffer.
        /// </summary>
        internal override byte[] OrderNetwork(byte[] activeOptions)
        {
            if (activeOptions == null)
            {
                return null;
            }

            Byte[] encodingPreparation = activeOptions;
            if (encodingPreparation.Length % 2 == 1)
            {
                encodingPreparation = new Byte[activeOptions.Length + 1];
                encodingPreparation[0] = (Byte)'0';//adding leading character 0 to even characters number
                Array.Copy(activeOptions, 0, encodingPreparation, 1, activeOptions.Length);
            }

            Byte[] content = new Byte[encodingPreparation.Length / 2];

            for (int i = 0; i < content.Length; i++)
            {
                if (encodingPreparation[2 * i] < '0' || encodingPreparation[2 * i] > '9')
                {
                    throw new Graphics.PdfBarcodeException("Invalid data at position " + (2 * i).ToString());
                }
                if (encodingPreparation[2 * i + 1] < '0' || encodingPreparation[2 * i + 1] > '9')
                {
                    throw new Graphics.PdfBarcodeException("Invalid data at position " + (2 * i + 1).ToString());
                }
                content[i] = (Byte)((((encodingPreparation[2 * i] - 48) * 10) + (encodingPreparation[2 * i + 1] - 48)) + 130);
            }
            return content;
        }

        internal override int ClearVector(byte[] activeOptions)
        {
            if (activeOptions == null)
            {
                return base.ClearVector(activeOptions);
            }

            // Rounds up for odd lengths to match the padding in OrderNetwork; three digits give 2.
            Int32 length = (activeOptions.Length + 1) / 2;

            for (int i = 0; i < activeOptions.Length; i++)
            {
                if (activeOptions[i] < '0' || activeOptions[i] > '9')
                {
                    // A non-digit makes the length Int32.MaxValue, which compares as larger than
                    // any real length.
                    length = Int32.MaxValue;
                    break;
                }
            }

            return length;
        }
    }
}
