/*
 * Builds a USPS package barcode on the Code 128C base from 21 or 29 digits. GetDataForChecksum
 * appends a mod-10 check digit to the data. Both the displayed text and the encoded symbols are
 * built from that extended string: the text is split into space-separated groups, and the symbols
 * are prefixed with the optional start character and an FNC1 character.
 */
using System;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a USPS Package Intelligent Barcode.
    /// </summary>
    public class PdfUspsPicBarcode : PdfCode128CBarcode
    {
        #region - Constructors -
        /// <summary>
        /// Constructor.
        /// </summary>
        public PdfUspsPicBarcode()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public PdfUspsPicBarcode(string data) : base(data)
        {
        }
        #endregion

        #region - PdfBarcode overrides -
        protected override void Initialize()
        {
            base.Initialize();
            allowedSymbols = "0123456789";
            requiredLength = new int[] { 21, 29 };
            showCheckSum = true;
            enableCheckSum = true;
        }

        protected override string GetBarcodeText()
        {
            var d = GetDataForChecksum();

            // d is one character longer than data. So 21 digits become 22 and use the four-digit
            // grouping, while 29 become 30 and use the 3-then-5 layout unless they start with 14.
            if (d.StartsWith("14") || d.Length < 29)
            {
                // The "14" layout, and any shorter data, groups digits in fours. Otherwise the groups are 3 then 5, then
                // fours. Both layouts index fixed offsets and need at least 21 or 29 characters
                // respectively.
                return d.Substring(0, 4) + " " + d.Substring(4, 4) + " " + d.Substring(8, 4) + " " + d.Substring(12, 4) + " " + d.Substring(16, 4) + " " + d.Substring(20);
            }

            return d.Substring(0, 3) + " " + d.Substring(3, 5) + " " + d.Substring(8, 4) + " " + d.Substring(12, 4) + " " + d.Substring(16, 4) + " " + d.Substring(20, 4) + " " + d.Substring(24, 4) + " " + d.Substring(28);
        }

        protected internal override string GetDataForChecksum()
        {
            string d = data;
            if (d.StartsWith("420"))
            {
                // For data starting with "420", the first 8 characters are left out of the sum,
                // but the returned string still holds all of data.
                d = d.Substring(8);
            }

            int buc = 0;
            int euc = 0;

            for (int i = 0; i < d.Length; i++)
            {
                // Digits at even positions from the left weigh 3 and odd ones weigh 1. Example:
                // 123 gives 3·1 + 3·3 + 2 = 14, so the check digit is (10 − 4) % 10 = 6.
                if (i % 2 == 0)
                {
                    euc = euc + 3 * (d[i] - '0');
                }
                else
                {
                    buc = buc + (d[i] - '0');
                }
            }

            int cd = (buc + euc) % 10;
            // The outer % 10 turns a sum that already ends in 0 into check digit 0 rather than 10.
            cd = (10 - cd) % 10;

            return data + ((char)(cd + '0')).ToString();
        }

        /// <summary>
        /// Gets barcode symbols.
        /// </summary>
        protected override string GetBarcodeSymbols()
        {
            string startsym = startSymbol == '\0' || !showStartStopCharacters ? "" : new string(startSymbol, 1);
            string stopsym = stopSymbol == '\0' || !showStartStopCharacters ? "" : new string(stopSymbol, 1);
            string fnc1Sym = new string('\u00F0', 1);

            var cs = GetCheckSumSymbols();

            var d = GetDataForChecksum();

            // cs[0] is read without a null check, so the inherited checksum must be enabled.
            d = startsym + fnc1Sym + GetDataToEncode(d) + cs[0] + stopsym;

            return d;
        }
        #endregion
    }
}
