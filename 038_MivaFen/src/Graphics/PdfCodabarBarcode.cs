/*
 * Configures a one-dimensional barcode for Codabar. Initialize sets 'A' as the start symbol and
 * 'B' as the stop symbol, and loads the allowed characters from FileCollection.DetachQueue. It
 * then fills windowCache with one seven-element GroupStream pattern per character, where 1 marks a
 * narrow element and 2 a wide one, as GroupStream.JoinPlugin reads them.
 */
using System;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a PDF Codabar barcode.
    /// </summary>
    public class PdfCodabarBarcode : Pdf1DBarcode
    {
        /// <summary>
        /// Initialize a new instance of the PdfCodabarBarcode class.
        /// </summary>        
        public PdfCodabarBarcode()
        {
        }
        /// <summary>
        /// Initialize a new instance of the PdfCodabarBarcode class with the specified data.
        /// </summary>
        /// <param name="data">Codabar barcode data.</param>
        public PdfCodabarBarcode(String data)
        {
            // Unlike PdfCode11Barcode, this constructor chains to the parameterless base
            // constructor and only then assigns Data.
            this.Data = data;
        }

        /// <summary>
        /// Initializes the barcode parameters.
        /// </summary>
        protected override void Initialize()
        {
            startSymbol = 'A'; 
            stopSymbol = 'B'; 
            // The allowed character set is fetched by its numeric id rather than written out here.
            allowedSymbols = FileCollection.DetachQueue(29468);

            // Every entry gets symbol value 0, and nothing in this class reads that value. With
            // ratio 1, GroupStream.JoinPlugin sums this pattern to 9 units (five 1s plus two 2s).
            windowCache['0'] = new GroupStream('0', 0, new byte[] { 1, 1, 1, 1, 1, 2, 2 });
            windowCache['1'] = new GroupStream('1', 0, new byte[] { 1, 1, 1, 1, 2, 2, 1 });
            windowCache['2'] = new GroupStream('2', 0, new byte[] { 1, 1, 1, 2, 1, 1, 2 });
            windowCache['3'] = new GroupStream('3', 0, new byte[] { 2, 2, 1, 1, 1, 1, 1 });
            windowCache['4'] = new GroupStream('4', 0, new byte[] { 1, 1, 2, 1, 1, 2, 1 });
            windowCache['5'] = new GroupStream('5', 0, new byte[] { 2, 1, 1, 1, 1, 2, 1 });
            windowCache['6'] = new GroupStream('6', 0, new byte[] { 1, 2, 1, 1, 1, 1, 2 });
            windowCache['7'] = new GroupStream('7', 0, new byte[] { 1, 2, 1, 1, 2, 1, 1 });
            windowCache['8'] = new GroupStream('8', 0, new byte[] { 1, 2, 2, 1, 1, 1, 1 });
            windowCache['9'] = new GroupStream('9', 0, new byte[] { 2, 1, 1, 2, 1, 1, 1 });
            windowCache['-'] = new GroupStream('-', 0, new byte[] { 1, 1, 1, 2, 2, 1, 1 });
            windowCache['$'] = new GroupStream('$', 0, new byte[] { 1, 1, 2, 2, 1, 1, 1 });
            windowCache[':'] = new GroupStream(':', 0, new byte[] { 2, 1, 1, 1, 2, 1, 2 });
            windowCache['/'] = new GroupStream('/', 0, new byte[] { 2, 1, 2, 1, 1, 1, 2 });
            windowCache['.'] = new GroupStream('.', 0, new byte[] { 2, 1, 2, 1, 2, 1, 1 });
            windowCache['+'] = new GroupStream('+', 0, new byte[] { 1, 1, 2, 1, 2, 1, 2 });
            // 'A' and 'B' need entries of their own because they are the start and stop symbols
            // set above.
            windowCache['A'] = new GroupStream('A', 0, new byte[] { 1, 1, 2, 2, 1, 2, 1 });
            windowCache['B'] = new GroupStream('B', 0, new byte[] { 1, 2, 1, 2, 1, 1, 2 });
        }
    }
}
