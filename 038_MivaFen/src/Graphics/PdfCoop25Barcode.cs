using MivaFen.Internal;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents Code 2 of 5 COOP barcode.
    /// </summary>
    public class PdfCoop25Barcode : PdfCode25Barcode
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCoop25Barcode"/> class.
        /// </summary>
        public PdfCoop25Barcode()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCoop25Barcode"/> class.
        /// </summary>
        /// <param name="data">The data to encode as barcode.</param>
		public PdfCoop25Barcode(string data)
            : base(data)
        {

        }

        /// <summary>
        /// Initializes barcode encoding of start stop and text binary encoding.
        /// </summary>
        protected override void Initialize()
        {
            // 'þ' and 'ÿ' are private start and stop markers. They must match the keys added at
            // the end of this method.
            this.startSymbol = 'þ';
            this.stopSymbol = 'ÿ';
            this.allowedSymbols = CodeConstants.Code25CoopAllowedCharacters;
            // Wide elements are drawn at twice the narrow width, so the value 2 in the patterns
            // below means wide.
            this.wideToNarrowRatio = 2;
            // COOP 25 BARCODE SYMBOLS
            this.windowCache['0'] = new GroupStream('0', 0, new byte[] { 2, 2, 1, 1, 1 });
            // Each digit is five elements with exactly two wide ones. The index argument is the
            // digit's value.
            this.windowCache['1'] = new GroupStream('1', 1, new byte[] { 1, 1, 1, 2, 2 });
            this.windowCache['2'] = new GroupStream('2', 2, new byte[] { 1, 1, 2, 1, 2 });
            this.windowCache['3'] = new GroupStream('3', 3, new byte[] { 1, 1, 2, 2, 1 });
            this.windowCache['4'] = new GroupStream('4', 4, new byte[] { 1, 2, 1, 1, 2 });
            this.windowCache['5'] = new GroupStream('5', 5, new byte[] { 1, 2, 1, 2, 1 });
            this.windowCache['6'] = new GroupStream('6', 6, new byte[] { 1, 2, 2, 1, 1 });
            this.windowCache['7'] = new GroupStream('7', 7, new byte[] { 2, 1, 1, 1, 2 });
            this.windowCache['8'] = new GroupStream('8', 8, new byte[] { 2, 1, 1, 2, 1 });
            this.windowCache['9'] = new GroupStream('9', 9, new byte[] { 2, 1, 2, 1, 1 });
            //The Code 2 of 5 contains two non-data characters, Start and Stop. 
            this.windowCache['þ'] = new GroupStream('þ', 0, new byte[] { 2, 1, 2 });
            // Start and stop are three elements each and are mirror images of each other. Their
            // index of 0 is not a digit value.
            this.windowCache['ÿ'] = new GroupStream('ÿ', 0, new byte[] { 1, 2, 2 });
        }
    }
}
