/*
 * Restricts PdfCode39Barcode to six digits with a shown checksum. It computes a weighted modulo-11
 * check symbol from the encoded symbols' table values, inserts "-" after the first barcode symbol,
 * and renders the text as "PZN" followed by the data and the check symbol.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Security;
using MivaFen.Win;

namespace MivaFen.Graphics
{
    public class PdfPznBarcode : PdfCode39Barcode
    {
        protected override void Initialize()
        {
            base.Initialize();
            allowedSymbols = "0123456789";
            requiredLength = new int[] { 6 };
            showCheckSum = true;
        }

        public PdfPznBarcode()
        {
        }

        public PdfPznBarcode(string data)
        {
            Data = data;
        }

        protected internal override char[] GetCheckSumSymbols()
        {
            int sum = 0;
            int offset = 2;
            // Weights start at 2 for the first encoded symbol and rise by one; if "123456" has
            // table values 1 to 6, the sum is 2+6+12+20+30+42 = 112 and 112 % 11 = 2.
            string encodedData = GetDataToEncode(data);
            for (int i = 0; i < encodedData.Length; i++)
            {
                ComponentSet command = activeLock[encodedData[i]];
                sum += (command.DisconnectMemory * offset);
                offset++;
            }
            sum = sum % 11;
            // A remainder of 10 has no single check symbol, so the method returns null; it also
            // returns null when GetSymbolByValue gives (char)0.
            if (sum != 10)
            {
                char checksum = GetSymbolByValue(sum);
                if (checksum != (char)0)
                {
                    return new char[] { checksum };
                }
            }
            return null;
        }

        protected override string GetBarcodeSymbols()
        {
            return base.GetBarcodeSymbols().Insert(1, "-");
        }

        protected override string GetBarcodeText()
        {
            char checkSumSymbol = (char)0;
            if (showCheckSum)
            {
                char[] checkSum = GetCheckSumSymbols();
                if (checkSum != null)
                {
                    checkSumSymbol = checkSum[0];
                }
            }
            // With data "123456" and check '2' this produces "PZN1234562"; the check is left off
            // when showCheckSum is false or no check exists.
            string output = "PZN" + data;
            if (checkSumSymbol != (char)0)
            {
                output += checkSumSymbol.ToString();
            }
            return output;
        }
    }
}
