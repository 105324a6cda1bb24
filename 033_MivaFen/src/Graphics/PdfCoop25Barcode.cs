/*
 * Configures a digits-only barcode in which each digit is five elements, exactly two of them wide.
 * It sets the start and stop symbols, the allowed digits, a wide-to-narrow ratio of 2 and each
 * symbol's element widths itself, without calling base.Initialize.
 */
using MivaFen.Uwp;

namespace MivaFen.Graphics
{
    public class PdfCoop25Barcode : PdfCode25Barcode
    {
        public PdfCoop25Barcode()
        {
        }

        public PdfCoop25Barcode(string data)
            : base(data)
        {
        }

        protected override void Initialize()
        {
            startSymbol = (char)254;
            stopSymbol = (char)255;
            allowedSymbols = "0123456789";
            wideToNarrowRatio = 2;

            // Each entry gives the character, its value and its widths, where 2 marks a wide
            // element. Every digit pattern has exactly two 2s; '4', for example, is 1,2,1,1,2.
            filterEnabled['0'] = new PaneConverter('0', 0, new byte[] { 2, 2, 1, 1, 1 });
            filterEnabled['1'] = new PaneConverter('1', 1, new byte[] { 1, 1, 1, 2, 2 });
            filterEnabled['2'] = new PaneConverter('2', 2, new byte[] { 1, 1, 2, 1, 2 });
            filterEnabled['3'] = new PaneConverter('3', 3, new byte[] { 1, 1, 2, 2, 1 });
            filterEnabled['4'] = new PaneConverter('4', 4, new byte[] { 1, 2, 1, 1, 2 });
            filterEnabled['5'] = new PaneConverter('5', 5, new byte[] { 1, 2, 1, 2, 1 });
            filterEnabled['6'] = new PaneConverter('6', 6, new byte[] { 1, 2, 2, 1, 1 });
            filterEnabled['7'] = new PaneConverter('7', 7, new byte[] { 2, 1, 1, 1, 2 });
            filterEnabled['8'] = new PaneConverter('8', 8, new byte[] { 2, 1, 1, 2, 1 });
            filterEnabled['9'] = new PaneConverter('9', 9, new byte[] { 2, 1, 2, 1, 1 });

            // The start and stop symbols, codes 254 and 255, have three elements each and carry
            // value 0.
            filterEnabled[(char)254] = new PaneConverter((char)254, 0, new byte[] { 2, 1, 2 });
            filterEnabled[(char)255] = new PaneConverter((char)255, 0, new byte[] { 1, 2, 2 });
        }
    }
}
