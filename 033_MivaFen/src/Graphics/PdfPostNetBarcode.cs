using MivaFen.Uwp;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Generates barcode with PostNet symbology.
    /// </summary>
    public class PdfPostNetBarcode : PdfPostalBarcode
    {
        /// <summary>
        /// Creates a new instance of PdfPostNetBarcode class.
        /// </summary>
        public PdfPostNetBarcode() : base()
        {
        }

        /// <summary>
        /// Creates a new instance of PdfPostNetBarcode class.
        /// </summary>
        /// <param name="data">Data to include to barcode.</param>
        public PdfPostNetBarcode(string data) : base(data)
        {
        }

        /// <summary>
        /// Initializes barcode after construction.
        /// </summary>
        protected override void Initialize()
        {
            // The base settings are applied first so the fields set below override them.
            base.Initialize();

            startSymbol = stopSymbol = '*';
            enableCheckSum = true;
            allowedSymbols = "0123456789";
            // The accepted lengths are 5 (ZIP), 9 (ZIP+4) and 11 (with the delivery point).
            requiredLength = new int[] { 5, 9, 11 };

            // These patterns are the reverse of PLANET's: each PostNet digit has two tall bars (2)
            // and three short bars (1).
            filterEnabled['0'] = new FunctionSettings('0', 0, new byte[] { 2, 2, 1, 1, 1 }); //TTDDD
            filterEnabled['1'] = new FunctionSettings('1', 1, new byte[] { 1, 1, 1, 2, 2 }); //DDDTT
            filterEnabled['2'] = new FunctionSettings('2', 2, new byte[] { 1, 1, 2, 1, 2 }); //DDTDT
            filterEnabled['3'] = new FunctionSettings('3', 3, new byte[] { 1, 1, 2, 2, 1 }); //DDTTD
            filterEnabled['4'] = new FunctionSettings('4', 4, new byte[] { 1, 2, 1, 1, 2 }); //DTDDT
            filterEnabled['5'] = new FunctionSettings('5', 5, new byte[] { 1, 2, 1, 2, 1 }); //DTDTD
            filterEnabled['6'] = new FunctionSettings('6', 6, new byte[] { 1, 2, 2, 1, 1 }); //DTTDD
            filterEnabled['7'] = new FunctionSettings('7', 7, new byte[] { 2, 1, 1, 1, 2 }); //TDDDT
            filterEnabled['8'] = new FunctionSettings('8', 8, new byte[] { 2, 1, 1, 2, 1 }); //TDDTD
            filterEnabled['9'] = new FunctionSettings('9', 9, new byte[] { 2, 1, 2, 1, 1 }); //TDTDD

            filterEnabled['*'] = new FunctionSettings('*', 0, new byte[] { 2 }); //T
        }

        /// <summary>
        /// Gets check sum symbols depending on input data. Base class method overwritten.
        /// </summary>
        /// <returns>Check sum symbols or null. In PostNet(USPS) barcode returns C check digit.</returns>
        protected internal override char[] GetCheckSumSymbols()
        {
            if (enableCheckSum)
            {
                char[] result = new char[1];
                int sum = 0;

                // This is a plain digit sum with no weights, so the order of the loop does not
                // matter.
                for (int i = data.Length - 1; i >= 0; i--)//iterate from last char
                {
                    int currentChar = data[i] - '0';
                    sum = sum + currentChar;
                }

                // The check digit brings the total to a multiple of ten. For example, for "12345"
                // the sum is 15 and the check digit is 5.
                if (sum % 10 == 0) result[0] = '0';
                else result[0] = (char)('0' + (10 - sum % 10));

                return result;
            }
            else return null;
        }
    }
}
