/*
 * Extends PdfCode128CBarcode with a mod-10 check digit appended to the data, grouped display text,
 * and char 240 placed after the start symbol. GetDataForChecksum feeds both GetBarcodeText and
 * GetBarcodeSymbols, so the check digit appears in both the text and the bars.
 */
using System;
using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics
{
    public class PdfUspsPicBarcode : PdfCode128CBarcode
    {
        public PdfUspsPicBarcode()
        {

        }

        public PdfUspsPicBarcode(string data) :
            base(data)
        {

        }

        protected override void Initialize()
        {
            base.Initialize();

            allowedSymbols = FunctionResolver.OpenNode(30232);
            // Allowed raw lengths are 21 or 29; with the check digit the string becomes 22 or 30.
            requiredLength = new[] { 21, 29 };

            showCheckSum = true;
            enableCheckSum = true;
        }

        protected override string GetBarcodeText()
        {
            var s = GetDataForChecksum();

            if (s.StartsWith(FunctionResolver.OpenNode(31173)))
            {
                // Groups of four, with everything from index 20 on as the last group; shorter
                // strings make Substring throw.
                return s.Substring(0, 4) + FunctionResolver.OpenNode(18305) + s.Substring(4, 4) + FunctionResolver.OpenNode(18305) + s.Substring(8, 4) + FunctionResolver.OpenNode(18305) + s.Substring(12, 4) + FunctionResolver.OpenNode(18305) + s.Substring(16, 4) + FunctionResolver.OpenNode(18305) + s.Substring(20);
            }
            else
            {
                // Groups of 3, 5 and then five groups of 4, with the rest from index 28.
                return s.Substring(0, 3) + FunctionResolver.OpenNode(18305) + s.Substring(3, 5) + FunctionResolver.OpenNode(18305) + s.Substring(8, 4) + FunctionResolver.OpenNode(18305) + s.Substring(12, 4) + FunctionResolver.OpenNode(18305) + s.Substring(16, 4) + FunctionResolver.OpenNode(18305) + s.Substring(20, 4) + FunctionResolver.OpenNode(18305) + s.Substring(24, 4) + FunctionResolver.OpenNode(18305) + s.Substring(28);
            }
        }

        protected internal override string GetDataForChecksum()
        {
            var tempData = this.data;
            // With this prefix the first 8 characters are left out of the sum, but the full data
            // still gets the digit appended.
            if (tempData.StartsWith(FunctionResolver.OpenNode(31178)))
            {
                tempData = tempData.Substring(8);
            }

            int n1 = 0;
            int n2 = 0;

            // Weights 3 on even indices and 1 on odd, reading each char as a digit (char minus
            // 48). Example: "1234" gives 3*1+3*3 = 12 and 2+4 = 6, so the sum is 18 and the check
            // digit is (10-8)%10 = 2.
            for (int i = 0; i < tempData.Length; i++)
            {
                if (i % 2 == 0)
                {
                    n2 = n2 + (int)3 * ((int)tempData[i] - 48);
                }
                else
                {
                    n1 = n1 + (int)tempData[i] - 48;
                }
            }

            int sum = (n1 + n2) % 10;
            // The outer % 10 turns a sum of 0 into check digit 0 instead of 10.
            sum = (10 - sum) % 10;

            return this.data + ((char)(sum + 48)).ToString();
        }

        protected override string GetBarcodeSymbols()
        {
            var startsym = this.startSymbol == (char)0x0 || this.showStartStopCharacters == false ? FunctionResolver.OpenNode(170) : new string(startSymbol, 1);
            var stopsym = this.stopSymbol == (char)0x0 || this.showStartStopCharacters == false ? FunctionResolver.OpenNode(170) : new string(stopSymbol, 1);
            var fnc1 = new string((char)240, 1);
            char[] ck = GetCheckSumSymbols();
            var datatoreturn = GetDataForChecksum();
            datatoreturn = startsym + fnc1 + GetDataToEncode(datatoreturn) + ck[0] + stopsym;
            return datatoreturn;
        }
    }
}
