/*
 * Fills the PdfCode25Barcode symbol table for this variant: digits only, wideToNarrowRatio 2, one
 * entry for each digit with values 0 to 9, and a single 0xFF entry that serves as both start and
 * stop symbol.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Security;
using MivaFen.Win;

namespace MivaFen.Graphics
{
    public class PdfMatrix25Barcode : PdfCode25Barcode
    {
        protected override void Initialize()
        {
            // Start and stop share the character 0xFF, so the one '\xFF' entry at the end covers
            // both. 0xFF is not in allowedSymbols.
            startSymbol = stopSymbol = (char)0xFF;
            allowedSymbols = "0123456789";
            wideToNarrowRatio = 2;
            // Each entry is keyed by a digit character, and its second argument is that digit's
            // numeric value.
            activeLock['0'] = new ComponentSet('0', 0, new byte[] { 1, 1, 2, 2, 1 });
            activeLock['1'] = new ComponentSet('1', 1, new byte[] { 2, 1, 1, 1, 2 });
            activeLock['2'] = new ComponentSet('2', 2, new byte[] { 1, 2, 1, 1, 2 });
            activeLock['3'] = new ComponentSet('3', 3, new byte[] { 2, 2, 1, 1, 1 });
            activeLock['4'] = new ComponentSet('4', 4, new byte[] { 1, 1, 2, 1, 2 });
            activeLock['5'] = new ComponentSet('5', 5, new byte[] { 2, 1, 2, 1, 1 });
            activeLock['6'] = new ComponentSet('6', 6, new byte[] { 1, 2, 2, 1, 1 });
            activeLock['7'] = new ComponentSet('7', 7, new byte[] { 1, 1, 1, 2, 2 });
            activeLock['8'] = new ComponentSet('8', 8, new byte[] { 2, 1, 1, 2, 1 });
            activeLock['9'] = new ComponentSet('9', 9, new byte[] { 1, 2, 1, 2, 1 });
            activeLock['\xFF'] = new ComponentSet('\xFF', 0, new byte[] { 2, 1, 1, 1, 1 });
        }

        public PdfMatrix25Barcode()
        {
        }

        public PdfMatrix25Barcode(string data)
            : base(data)
        {
        }
    }
}
