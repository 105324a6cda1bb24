/*
 * Encodes 12 or 14 digits between '*' start and stop symbols, with each digit as a five-element
 * OptionsFactory pattern and '*' as a single element. It appends one check digit from
 * GetCheckSumSymbols, which Initialize enables.
 */
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
    public class PdfPlanetBarcode : PdfPostalBarcode
    {
        public PdfPlanetBarcode()
        {
        }

        public PdfPlanetBarcode(string data)
            : base(data)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            startSymbol = stopSymbol = '*';
            enableCheckSum = true;
            allowedSymbols = "0123456789";
            requiredLength = new int[] { 12, 14 };

            rootNode['0'] = new OptionsFactory('0', 0, new byte[] { 1, 1, 2, 2, 2 });
            rootNode['1'] = new OptionsFactory('1', 1, new byte[] { 2, 2, 2, 1, 1 });
            rootNode['2'] = new OptionsFactory('2', 2, new byte[] { 2, 2, 1, 2, 1 });
            rootNode['3'] = new OptionsFactory('3', 3, new byte[] { 2, 2, 1, 1, 2 });
            rootNode['4'] = new OptionsFactory('4', 4, new byte[] { 2, 1, 2, 2, 1 });
            rootNode['5'] = new OptionsFactory('5', 5, new byte[] { 2, 1, 2, 1, 2 });
            rootNode['6'] = new OptionsFactory('6', 6, new byte[] { 2, 1, 1, 2, 2 });
            rootNode['7'] = new OptionsFactory('7', 7, new byte[] { 1, 2, 2, 2, 1 });
            rootNode['8'] = new OptionsFactory('8', 8, new byte[] { 1, 2, 2, 1, 2 });
            rootNode['9'] = new OptionsFactory('9', 9, new byte[] { 1, 2, 1, 2, 2 });
            rootNode['*'] = new OptionsFactory('*', 0, new byte[] { 2 });
        }

        internal protected override char[] GetCheckSumSymbols()
        {
            // Returns null when enableCheckSum is false. Otherwise it returns exactly one digit
            // character.
            if (enableCheckSum)
            {
                char[] checkSumSymbols = new char[1];
                int csSum = 0;

                // The digits are summed without weights, so the right-to-left loop order does not
                // change the result. data[i] - '0' relies on data holding only digits. For
                // example, "123456789012" sums to 48.
                for (int i = data.Length - 1; i >= 0; i--)
                {
                    int d = data[i] - '0';

                    csSum += d;

                }

                // Continuing the example, 48 % 10 = 8, so the check is 10 - 8 = 2. A sum already
                // divisible by 10 gives '0', because 10 - 0 would give 10 rather than a single
                // digit.
                if (csSum % 10 == 0)
                {
                    checkSumSymbols[0] = ((char)('0' + 0));
                }
                else
                {
                    checkSumSymbols[0] = ((char)('0' + (10 - (csSum % 10))));
                }

                return checkSumSymbols;
            }
            else
            {
                return null;
            }
        }
    }
}
