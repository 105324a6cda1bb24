namespace MivaFen.Graphics;

/// <summary>
/// Encodes 21 digits as Code 128C and appends one mod-10 check digit, computed only over digits 8
/// to 21.
/// </summary>
public class PdfFedExGround96Barcode : PdfCode128CBarcode {

    #region Constructors

    /// <overloads>
    /// Initializes a new instance of the PdfFedExGround96Barcode class.
    /// </overloads>
    public PdfFedExGround96Barcode() {
    }

    /// <summary>
    /// Initializes a new instance of the PdfFedExGround96Barcode class with the specified data.
    /// </summary>
    /// <param name="data">A System.String value that represents the data to be encoded.</param>
    public PdfFedExGround96Barcode(string data) : base(data) {

    }

    #endregion

    protected override void Initialize() {
        base.Initialize();

        allowedSymbols = "0123456789";

        requiredLength = new int[] { 21 };
        showCheckSum = true;
        enableCheckSum = true;
    }

    protected override string GetBarcodeText() {
        string barcodeText = GetDataForChecksum();
        // Lays the 22 digits out as "+", 7 digits, 7 digits in parentheses, then the last 8
        // including the check digit; needs at least 14 characters or Substring throws.
        return "+" + barcodeText.Substring(0, 7) + "(" + barcodeText.Substring(7, 7) + ")" + barcodeText.Substring(14);
    }

    protected internal override string GetDataForChecksum() {
        // Only the 14 digits from index 7 onward take part in the checksum; the first seven are
        // skipped.
        string dataString = data.Substring(7, 14);
        int sumEven = 0;
        int sumOdd = 0;
        int index = 0;
        while (index < dataString.Length) {
            if (((index) % 2) == 0) {
                sumOdd += (dataString[index] - '0');
            }
            else {
                sumEven += (3 * (dataString[index] - '0'));
            }
            index++;
        }

        // Example: sum 47 gives 7, so the check digit is 3; a sum of 50 gives 0, not 10.
        int sum = (sumOdd + sumEven) % 10;
        sum = (10 - sum) % 10; //this is a checksum character
        return data + ((char)(sum + '0')).ToString();
    }

    protected override string GetBarcodeSymbols() {
        string start = (((startSymbol == '\0') || (!showStartStopCharacters))) ? "" : new string(startSymbol, 1);
        string stop = ((stopSymbol == '\0') || (!showStartStopCharacters)) ? "" : new string(stopSymbol, 1);

        const string codeBsymbol = "ð";

        char[] checkSum = GetCheckSumSymbols();

        string datastr = GetDataForChecksum();

        // The check symbol is read from GetCheckSumSymbols, while datastr already carries the
        // check digit computed here.
        datastr = start + codeBsymbol + GetDataToEncode(datastr) + checkSum[0] + stop;
        return datastr;
    }
}
