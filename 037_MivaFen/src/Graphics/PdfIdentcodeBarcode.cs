namespace MivaFen.Graphics;

/// <summary>
/// Represents identcode (also known as Deutsche Post Identcode, or Identification Code) barcode.
/// </summary>
public class PdfIdentcodeBarcode : PdfCode25InterleavedBarcode {

    #region Constructors

    /// <overloads>
    /// Initializes a new instance of the PdfIdentcodeBarcode class.
    /// </overloads>
    public PdfIdentcodeBarcode() {
    }

    /// <summary>
    /// Initializes a new instance of the PdfIdentcodeBarcode class with the specified data.
    /// </summary>
    /// <param name="data">A System.String value that represents the data to be encoded.</param>
    public PdfIdentcodeBarcode(string data) : base(data) {
    }

    #endregion

    protected override void Initialize() {
        base.Initialize();
        // Eleven data digits plus one check digit give the twelve characters the text formatting
        // below expects.
        requiredLength = new int[] { 11 };
        showCheckSum = true;
    }

    protected internal override char[] GetCheckSumSymbols() {
        char[] checksum = new char[1];

        int sum = 0;

        // Weights alternate 4 and 9 from the first digit; for example digits 1,2 contribute 4 + 18
        // = 22.
        int[] weights = new int[] { 4, 9 };

        for (int i = 0; i < data.Length; i++) {
            sum += ((data[i] - '0') * weights[i % 2]);
        }

        sum = sum % 10;

        // Reduces a remainder of 0 to check digit 0 instead of 10.
        sum = (10 - sum) % 10; //this is a checksum character
        checksum[0] = (char)('0' + sum);
        return checksum;
    }

    protected override string GetBarcodeText() {
        string barcodeText = base.GetBarcodeText();

        // Formats as NN.NNN-NNN.NNN-C, which requires the base text to include the check digit; a
        // shorter string throws.
        barcodeText = barcodeText.Substring(0, 2) + "." + barcodeText.Substring(2, 3) + "-" + barcodeText.Substring(5, 3) + "." + barcodeText.Substring(8, 3) + "-" + barcodeText.Substring(11, 1);
        return barcodeText;
    }
}
