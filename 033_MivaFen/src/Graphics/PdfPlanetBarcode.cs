using MivaFen.Uwp;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Generates barcode with PLANET symbology.
    /// </summary>
    public class PdfPlanetBarcode : PdfPostalBarcode
    {
        /// <summary>
        /// Creates a new instance of PdfPlanetBarcode class.
        /// </summary>
        public PdfPlanetBarcode() : base()
        {
        }

        /// <summary>
        /// Creates a new instance of PdfPlanetBarcode class.
        /// </summary>
        /// <param name="data">Data to include to barcode.</param>
        public PdfPlanetBarcode(string data) : base(data)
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
            // Only 12 or 14 digits are accepted, and the check digit is added to that.
            requiredLength = new int[] { 12, 14 };

            // In each digit 2 is a tall bar (T) and 1 a short bar (D); PLANET uses three tall bars
            // for each digit.
            filterEnabled['0'] = new FunctionSettings('0', 0, new byte[] { 1, 1, 2, 2, 2 }); //DDTTT
            filterEnabled['1'] = new FunctionSettings('1', 1, new byte[] { 2, 2, 2, 1, 1 }); //TTTDD
            filterEnabled['2'] = new FunctionSettings('2', 2, new byte[] { 2, 2, 1, 2, 1 }); //TTDTD
            filterEnabled['3'] = new FunctionSettings('3', 3, new byte[] { 2, 2, 1, 1, 2 }); //TTDDT
            filterEnabled['4'] = new FunctionSettings('4', 4, new byte[] { 2, 1, 2, 2, 1 }); //TDTTD
            filterEnabled['5'] = new FunctionSettings('5', 5, new byte[] { 2, 1, 2, 1, 2 }); //TDTDT
            filterEnabled['6'] = new FunctionSettings('6', 6, new byte[] { 2, 1, 1, 2, 2 }); //TDDTT
            filterEnabled['7'] = new FunctionSettings('7', 7, new byte[] { 1, 2, 2, 2, 1 }); //DTTTD
            filterEnabled['8'] = new FunctionSettings('8', 8, new byte[] { 1, 2, 2, 1, 2 }); //DTTDT
            filterEnabled['9'] = new FunctionSettings('9', 9, new byte[] { 1, 2, 1, 2, 2 }); //DTDTT

            // The start and stop frame bar is a single tall bar with value 0.
            filterEnabled['*'] = new FunctionSettings('*', 0, new byte[] { 2 }); //T
        }

        /// <summary>
        /// Gets check sum symbols depending on input data. Base class method overwritten.
        /// </summary>
        /// <returns>Check sum symbols or null. For PLANET barcode returns C check digit.</returns>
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

                // The check digit brings the total to a multiple of ten. For example, a sum of 43
                // gives 7.
                if (sum % 10 == 0) result[0] = '0';
                else result[0] = (char)('0' + (10 - sum % 10));

                return result;
            }
            else return null;
        }
    }
}
