using System;

namespace MivaFen.Graphics
{

    /// <summary>
    /// Represents FedEx Ground 96 barcode.
    /// </summary>
    public class PdfFedExGround96Barcode : PdfCode128CBarcode
    {
        /// <summary>
        /// Initializes a new instance of the PdfFedExGround96Barcode class.
        /// </summary>
        public PdfFedExGround96Barcode()
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfFedExGround96Barcode class.
        /// </summary>
        /// <param name="data"></param>
        public PdfFedExGround96Barcode(string data)
            : base(data)
        { 
        }

        #region Protected Methods

        /// <summary>
        /// Initialize.
        /// </summary>
        protected override void Initialize()
        {
            // The base runs first so the length, checksum and allowed-symbol settings below
            // override its values.
            base.Initialize();

            allowedSymbols = "0123456789";
            requiredLength = new int[] { 21 };
            showCheckSum = true;
            enableCheckSum = true;
        }

        /// <summary>
        /// Returns barcode text.
        /// </summary>
        /// <returns></returns>
        protected override string GetBarcodeText()
        {
            string encode = GetDataForChecksum();

            // Shown as "(first 7) next 7 rest", taken from the data with its check digit. This
            // needs at least 14 characters.
            return "(" + encode.Substring(0, 7) + ") " + encode.Substring(7, 7) + " " + encode.Substring(14);
        }

        /// <summary>
        /// Returns data to be used for checksum calculation.
        /// </summary>
        /// <returns></returns>
        protected internal override string GetDataForChecksum()
        {
            // Only characters 7 to 20 count towards the check. The first seven are left out. This
            // throws when the data is shorter than 21 characters.
            string encode = data.Substring(7, 14);
            int sumOdd = 0;
            int sumEver = 0;
            int i;
            for (i = 0; i < encode.Length; i++)
            {
                // Even positions have weight 1 and odd positions weight 3. The outer % 10 turns a
                // 10 into 0.
                if (i % 2 == 0)
                {
                    sumOdd += (encode[i] - '0');
                }
                else
                {
                    sumEver += 3 * (encode[i] - '0');
                }
            }

            int checkSum = (sumOdd + sumEver) % 10;
            checkSum = (10 - checkSum) % 10;

            return (data + ((char)(checkSum + '0')).ToString());
        }

        /// <summary>
        /// Returns barcode symbols to encode.
        /// </summary>
        /// <returns>Returns barcode symbols to encode.</returns>
        protected override string GetBarcodeSymbols()
        {
            string start = startSymbol != 0 && showStartStopCharacters ? new String(startSymbol, 1) : "";
            string stop = stopSymbol != 0 && showStartStopCharacters ? new String(stopSymbol, 1) : "";
            // The code starts with the 'ð' symbol before the data, then the check symbol cs[0] and
            // the stop symbol.
            string startC = new String('ð', 1);

            char[] cs = GetCheckSumSymbols();

            string encode = GetDataForChecksum();
            encode = start + startC + GetDataToEncode(encode) + cs[0] + stop;

            return encode;
        }

        #endregion
    }
}
