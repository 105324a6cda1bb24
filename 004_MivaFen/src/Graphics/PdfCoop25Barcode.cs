namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents Coop25 barcode.
    /// </summary>
    /// <remarks>
    /// <para>The COOP 25 is a numeric only barcode format consisting of five black bars which represent a numeric code between 0 and 9.
    /// All bars have the same height.
    /// </para>
    /// </remarks>
    /// <example>
    /// This example shows how to create Coop25 barcode.
    /// <code>
    /// 	// create a graphics
    /// 	PdfGraphics g = new PdfGraphics();
    ///
    /// 	PdfColor blackColor = new PdfColor(0, 0, 0);
    ///
    /// 	// create text format and set alignment to center
    /// 	PdfStringFormat format = new PdfStringFormat();
    /// 	format.Alignment = PdfStringAlignment.Center;
    ///
    /// 	// create font.
    /// 	PdfStandardFont font = new PdfStandardFont(PdfStandardFonts.Helvetica, 16);
    ///
    /// 	// mark work area
    /// 	g.DrawLine(PdfPens.Brown, new PdfPoint(195, 55), new PdfPoint(205, 55));
    /// 	g.DrawLine(PdfPens.Brown, new PdfPoint(200, 50), new PdfPoint(200, 60));
    ///
    /// 	g.DrawLine(PdfPens.Brown, new PdfPoint(295, 155), new PdfPoint(305, 155));
    /// 	g.DrawLine(PdfPens.Brown, new PdfPoint(300, 150), new PdfPoint(300, 160));
    ///
    /// 	g.DrawLine(PdfPens.Brown, new PdfPoint(115, 255), new PdfPoint(125, 255));
    /// 	g.DrawLine(PdfPens.Brown, new PdfPoint(120, 250), new PdfPoint(120, 260));
    ///
    /// 	//------------------------------------------------
    /// 	// COOP 25 barcode
    ///
    /// 	PdfCoop25Barcode barcode = new PdfCoop25Barcode();
    /// 	barcode.Data = "0123456";
    /// 	g.DrawString("COOP25 Barcode.  Wide to narrow ratio = 2.0", font, new PdfSolidBrush(blackColor), 200, 40, format);
    /// 	g.DrawBarcode(barcode, new PdfPoint(200, 50));
    ///
    /// 	barcode = new PdfCoop25Barcode();
    /// 	barcode.Data = "0123456";
    /// 	barcode.WideToNarrowRatio = 3.5;
    /// 	g.DrawString("COOP25 Barcode.  Wide to narrow ratio = 3.5", font, new PdfSolidBrush(blackColor), 300, 140, format);
    /// 	g.DrawBarcode(barcode, new PdfPoint(300, 150));
    ///
    /// 	barcode = new PdfCoop25Barcode();
    /// 	barcode.Data = "0123456";
    /// 	barcode.WideToNarrowRatio = 5.0;
    /// 	g.DrawString("COOP25 Barcode.  Wide to narrow ratio = 5.0", font, new PdfSolidBrush(blackColor), 120, 240, format);
    /// 	g.DrawBarcode(barcode, new PdfPoint(120, 250));
    /// </code>
    /// </example>
    public class PdfCoop25Barcode : PdfCode25Barcode
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCoop25Barcode" /> class.
        /// </summary>
        public PdfCoop25Barcode()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCoop25Barcode" /> class.
        /// </summary>
        /// <param name="data">Barcode data.</param>
        public PdfCoop25Barcode(string data)
            : base(data)
        {
        }

        /// <summary>
        /// Initialize default barcode properties.
        /// </summary>
        /// <remarks>Method called in class constructor</remarks>
        protected override void Initialize()
        {
            // This override does not call base.Initialize, so the values below are the ones this
            // class sets itself. firstVariable must already exist when this runs, because entries
            // are added through its indexer. The start and stop characters must equal the keys of
            // the two three-element entries added at the end.
            startSymbol = 'þ';
            stopSymbol = 'ÿ';

            allowedSymbols = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(30232);

            // This is the default ratio. Callers may change it through WideToNarrowRatio after
            // construction.
            wideToNarrowRatio = 2.0;

            // For each digit the second argument equals its numeric value, and each digit entry
            // has five elements.
            firstVariable['0'] = new MivaFen.Xamarin.Android.PathAttribute('0', 0, new byte[] { 2, 2, 1, 1, 1 });
            firstVariable['1'] = new MivaFen.Xamarin.Android.PathAttribute('1', 1, new byte[] { 1, 1, 1, 2, 2 });
            firstVariable['2'] = new MivaFen.Xamarin.Android.PathAttribute('2', 2, new byte[] { 1, 1, 2, 1, 2 });
            firstVariable['3'] = new MivaFen.Xamarin.Android.PathAttribute('3', 3, new byte[] { 1, 1, 2, 2, 1 });
            firstVariable['4'] = new MivaFen.Xamarin.Android.PathAttribute('4', 4, new byte[] { 1, 2, 1, 1, 2 });
            firstVariable['5'] = new MivaFen.Xamarin.Android.PathAttribute('5', 5, new byte[] { 1, 2, 1, 2, 1 });
            firstVariable['6'] = new MivaFen.Xamarin.Android.PathAttribute('6', 6, new byte[] { 1, 2, 2, 1, 1 });
            firstVariable['7'] = new MivaFen.Xamarin.Android.PathAttribute('7', 7, new byte[] { 2, 1, 1, 1, 2 });
            firstVariable['8'] = new MivaFen.Xamarin.Android.PathAttribute('8', 8, new byte[] { 2, 1, 1, 2, 1 });
            firstVariable['9'] = new MivaFen.Xamarin.Android.PathAttribute('9', 9, new byte[] { 2, 1, 2, 1, 1 });

            // The start and stop entries take 0 as their value and have three elements each. Their
            // keys must stay equal to startSymbol and stopSymbol set above.
            firstVariable['þ'] = new MivaFen.Xamarin.Android.PathAttribute('þ', 0, new byte[] { 2, 1, 2 });
            firstVariable['ÿ'] = new MivaFen.Xamarin.Android.PathAttribute('ÿ', 0, new byte[] { 1, 2, 2 });
        }
    }
}
