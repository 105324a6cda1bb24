/*
 * Configures a 2 of 5 barcode that accepts only digits, with its own start and stop symbols, a
 * wide-to-narrow ratio of 2 and one nine-element width pattern per digit; encoding and drawing
 * come from PdfCode25Barcode.
 */
using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics
{
    public class PdfIata25Barcode : PdfCode25Barcode
    {
        public PdfIata25Barcode()
        {
        }

        public PdfIata25Barcode(string data)
            : base(data)
        {
        }

        /// <summary>
        /// base.Initialize is not called, so this method sets only the symbols, ratio and patterns
        /// assigned here.
        /// </summary>
        protected override void Initialize()
        {
            this.startSymbol = 'þ';
            this.stopSymbol = 'ÿ';

            this.allowedSymbols = "0123456789";
            this.wideToNarrowRatio = 2;

            // Pattern widths are only 1 and 2, the 2 matching wideToNarrowRatio.
            this.symbolPatterns['0'] = new BarcodePattern('0', 0, new byte[9] { 1, 1, 1, 1, 2, 1, 2, 1, 1 });
            this.symbolPatterns['1'] = new BarcodePattern('1', 1, new byte[9] { 2, 1, 1, 1, 1, 1, 1, 1, 2 });
            this.symbolPatterns['2'] = new BarcodePattern('2', 2, new byte[9] { 1, 1, 2, 1, 1, 1, 1, 1, 2 });
            this.symbolPatterns['3'] = new BarcodePattern('3', 3, new byte[9] { 2, 1, 2, 1, 1, 1, 1, 1, 1 });
            this.symbolPatterns['4'] = new BarcodePattern('4', 4, new byte[9] { 1, 1, 1, 1, 2, 1, 1, 1, 2 });
            this.symbolPatterns['5'] = new BarcodePattern('5', 5, new byte[9] { 2, 1, 1, 1, 2, 1, 1, 1, 1 });
            this.symbolPatterns['6'] = new BarcodePattern('6', 6, new byte[9] { 1, 1, 2, 1, 2, 1, 1, 1, 1 });
            this.symbolPatterns['7'] = new BarcodePattern('7', 7, new byte[9] { 1, 1, 1, 1, 1, 1, 2, 1, 2 });
            this.symbolPatterns['8'] = new BarcodePattern('8', 8, new byte[9] { 2, 1, 1, 1, 1, 1, 2, 1, 1 });
            this.symbolPatterns['9'] = new BarcodePattern('9', 9, new byte[9] { 1, 1, 2, 1, 1, 1, 2, 1, 1 });

            this.symbolPatterns['þ'] = new BarcodePattern('þ', 0, new byte[3] { 1, 1, 1 });
            this.symbolPatterns['ÿ'] = new BarcodePattern('ÿ', 0, new byte[3] { 2, 1, 1 });
        }
    }
}
