/*
 * Turns an eight-digit number plus a computed check digit into a six-character base-32 string
 * written with the characters of activeData, then frames it with '*' start and stop keys.
 * Initialize gives each activeData character a rootNode entry whose value equals its position in
 * activeData. GetCheckSumSymbols derives the ninth digit from data, and GetBarcodeSymbols hands
 * all nine digits to GetDataToEncode for the base conversion. GetBarcodeText adds a "(" in front
 * of the base class's text.
 */
using System.Text;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
    public class PdfCode32Barcode : PdfCode39Barcode
    {
        private string activeData = "0123456789BCDFGHJKLMNPQRSTUVWXYZ";

        public PdfCode32Barcode()
        {
        }

        public PdfCode32Barcode(string data)
        {
            Data = data;
        }

        protected override void Initialize()
        {
            startSymbol = '*';
            stopSymbol = '*';
            wideToNarrowRatio = 3.0;

            allowedSymbols = "1234567890";
            // A required length of 8 matches GetCheckSumSymbols, which reads data[0] to data[7]
            // directly and throws IndexOutOfRangeException when fewer characters are present.
            requiredLength = new int[] { 8 };
            showCheckSum = true;

            rootNode['0'] = new QueueType('0', 0, new byte[] { 1, 1, 1, 3, 3, 1, 3, 1, 1 });
            rootNode['1'] = new QueueType('1', 1, new byte[] { 3, 1, 1, 3, 1, 1, 1, 1, 3 });
            rootNode['2'] = new QueueType('2', 2, new byte[] { 1, 1, 3, 3, 1, 1, 1, 1, 3 });
            rootNode['3'] = new QueueType('3', 3, new byte[] { 3, 1, 3, 3, 1, 1, 1, 1, 1 });
            rootNode['4'] = new QueueType('4', 4, new byte[] { 1, 1, 1, 3, 3, 1, 1, 1, 3 });
            rootNode['5'] = new QueueType('5', 5, new byte[] { 3, 1, 1, 3, 3, 1, 1, 1, 1 });
            rootNode['6'] = new QueueType('6', 6, new byte[] { 1, 1, 3, 3, 3, 1, 1, 1, 1 });
            rootNode['7'] = new QueueType('7', 7, new byte[] { 1, 1, 1, 3, 1, 1, 3, 1, 3 });
            rootNode['8'] = new QueueType('8', 8, new byte[] { 3, 1, 1, 3, 1, 1, 3, 1, 1 });
            rootNode['9'] = new QueueType('9', 9, new byte[] { 1, 1, 3, 3, 1, 1, 3, 1, 1 });
            rootNode['B'] = new QueueType('B', 10, new byte[] { 1, 1, 3, 1, 1, 3, 1, 1, 3 });
            rootNode['C'] = new QueueType('C', 11, new byte[] { 3, 1, 3, 1, 1, 3, 1, 1, 1 });
            rootNode['D'] = new QueueType('D', 12, new byte[] { 1, 1, 1, 1, 3, 3, 1, 1, 3 });
            rootNode['F'] = new QueueType('F', 13, new byte[] { 1, 1, 3, 1, 3, 3, 1, 1, 1 });
            rootNode['G'] = new QueueType('G', 14, new byte[] { 1, 1, 1, 1, 1, 3, 3, 1, 3 });
            rootNode['H'] = new QueueType('H', 15, new byte[] { 3, 1, 1, 1, 1, 3, 3, 1, 1 });
            rootNode['J'] = new QueueType('J', 16, new byte[] { 1, 1, 1, 1, 3, 3, 3, 1, 1 });
            rootNode['K'] = new QueueType('K', 17, new byte[] { 3, 1, 1, 1, 1, 1, 1, 3, 3 });
            rootNode['L'] = new QueueType('L', 18, new byte[] { 1, 1, 3, 1, 1, 1, 1, 3, 3 });
            rootNode['M'] = new QueueType('M', 19, new byte[] { 3, 1, 3, 1, 1, 1, 1, 3, 1 });
            rootNode['N'] = new QueueType('N', 20, new byte[] { 1, 1, 1, 1, 3, 1, 1, 3, 3 });
            rootNode['P'] = new QueueType('P', 21, new byte[] { 1, 1, 3, 1, 3, 1, 1, 3, 1 });
            rootNode['Q'] = new QueueType('Q', 22, new byte[] { 1, 1, 1, 1, 1, 1, 3, 3, 3 });
            rootNode['R'] = new QueueType('R', 23, new byte[] { 3, 1, 1, 1, 1, 1, 3, 3, 1 });
            rootNode['S'] = new QueueType('S', 24, new byte[] { 1, 1, 3, 1, 1, 1, 3, 3, 1 });
            rootNode['T'] = new QueueType('T', 25, new byte[] { 1, 1, 1, 1, 3, 1, 3, 3, 1 });
            rootNode['U'] = new QueueType('U', 26, new byte[] { 3, 3, 1, 1, 1, 1, 1, 1, 3 });
            rootNode['V'] = new QueueType('V', 27, new byte[] { 1, 3, 3, 1, 1, 1, 1, 1, 3 });
            rootNode['W'] = new QueueType('W', 28, new byte[] { 3, 3, 3, 1, 1, 1, 1, 1, 1 });
            rootNode['X'] = new QueueType('X', 29, new byte[] { 1, 3, 1, 1, 3, 1, 1, 1, 3 });
            rootNode['Y'] = new QueueType('Y', 30, new byte[] { 3, 3, 1, 1, 3, 1, 1, 1, 1 });
            rootNode['Z'] = new QueueType('Z', 31, new byte[] { 1, 3, 3, 1, 3, 1, 1, 1, 1 });
            // '*' serves as both start and stop key. Its value 0 is the same as that of '0', but
            // the keys differ.
            rootNode['*'] = new QueueType('*', 0, new byte[] { 1, 3, 1, 1, 3, 1, 3, 1, 1 });
        }

        /// <summary>
        /// Digits at even indexes are added as they are, while digits at odd indexes are doubled
        /// and the digits of each product are summed. Example "12345678": 1+3+5+7=16, and the
        /// doubled digits 4, 8, 12, 16 give 4+8+1+2+1+6=22, so (16+22) % 10 = 8 and the check char
        /// is '8'.
        /// </summary>
        protected internal override char[] GetCheckSumSymbols()
        {
            int v, w, x, y, z, s;
            v = (data[0] - '0');
            w = 2 * (data[1] - '0');
            x = (data[2] - '0');
            y = 2 * (data[3] - '0');
            z = (data[4] - '0');
            s = 2 * (data[5] - '0');
            int t, u;
            u = (data[6] - '0');
            t = 2 * (data[7] - '0');

            // A doubled digit is at most 18, so adding its tens and its units gives its digit sum:
            // 16 gives 1 + 6.
            int evenSum = w / 10 + y / 10 + s / 10 + t / 10 + w % 10 + y % 10 + s % 10 + t % 10;
            int oddSum = v + x + z + u;
            int checkDigit = (evenSum + oddSum) % 10;
            char[] charList = { (char)(checkDigit + '0') };

            return charList;
        }

        protected override string GetBarcodeSymbols()
        {
            string startStopData = startSymbol == '\0' || !showStartStopCharacters ? "" : new string(startSymbol, 1);
            string endStopData = stopSymbol == '\0' || !showStartStopCharacters ? "" : new string(stopSymbol, 1);

            char[] checksumChars = null;
            string checksumData = "";

            // The check digit is appended before the base-32 step, so the number converted has
            // nine digits, and 999999999 still fits in an int.
            checksumChars = GetCheckSumSymbols();
            if (checksumChars != null)
            {
                for (int index = 0; index < checksumChars.Length; index++)
                {
                    checksumData += checksumChars[index];
                }
            }

            // Example: data "12345678" with check digit '8' gives 123456788, which GetDataToEncode
            // turns into "3PRM8N", framed by '*' when start and stop are shown.
            return (startStopData + GetDataToEncode(data + checksumData) + endStopData);
        }

        protected override string GetDataToEncode(string originalData)
        {
            StringBuilder result = new StringBuilder();

            // int.Parse needs the whole string to be numeric. Six base-32 places hold values up to
            // 32^6 - 1 = 1073741823, so any nine-digit number fits in six symbols.
            int temp = int.Parse(originalData);

            // A zero value leaves the loop at once, so the result is all padding zeros.
            while (temp != 0)
            {
                int remainder = temp % 32;
                temp = temp / 32;
                // Inserting each remainder at the front puts the most significant digit first.
                // Example: 123456788 gives remainders 20, 8, 19, 23, 21 and 3, which read "3PRM8N"
                // front to back, and a value of 10 gives "B", padded to "00000B".
                result.Insert(0, activeData[remainder]);
            }

            // The base-32 digits are padded in front with "0" chars to exactly six symbols.
            return result.ToString().PadLeft(6, '0');
        }

        /// <summary>
        /// Only the opening "(" is added here; the rest of the text comes from the base class.
        /// </summary>
        protected override string GetBarcodeText()
        {
            return "(" + base.GetBarcodeText();
        }
    }
}
