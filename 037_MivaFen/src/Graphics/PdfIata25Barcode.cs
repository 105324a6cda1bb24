using MivaFen.Wpf;

namespace MivaFen.Graphics;

/// <summary>
/// Represents IATA 2 of 5 barcode.
/// </summary>
public class PdfIata25Barcode : PdfCode25Barcode {

    #region Constructors

    /// <overloads>
    /// Initializes a new instance of the PdfIata25Barcode class.
    /// </overloads>
    public PdfIata25Barcode() {
    }

    /// <summary>
    /// Initializes a new instance of the PdfIata25Barcode class with the specified data.
    /// </summary>
    /// <param name="data">A System.String value that represents the data to be encoded.</param>
    public PdfIata25Barcode(string data) : base(data) {

    }

    #endregion

    /// <summary>
    /// Base initialization is not called, so this replaces all settings of the parent with the IATA
    /// patterns.
    /// </summary>
    protected override void Initialize() {
        startSymbol = 'þ';
        stopSymbol = 'ÿ';
        allowedSymbols = "0123456789";
        // Wide elements are twice the narrow width.
        wideToNarrowRatio = 2;

        // Each digit pattern has nine elements alternating bar and space, with exactly two wide
        // bars and all spaces narrow.
        symbolPatterns['0'] = new BarcodeSymbol('0', 0, new byte[9] { 1, 1, 1, 1, 2, 1, 2, 1, 1 });
        symbolPatterns['1'] = new BarcodeSymbol('1', 1, new byte[9] { 2, 1, 1, 1, 1, 1, 1, 1, 2 });
        symbolPatterns['2'] = new BarcodeSymbol('2', 2, new byte[9] { 1, 1, 2, 1, 1, 1, 1, 1, 2 });
        symbolPatterns['3'] = new BarcodeSymbol('3', 3, new byte[9] { 2, 1, 2, 1, 1, 1, 1, 1, 1 });
        symbolPatterns['4'] = new BarcodeSymbol('4', 4, new byte[9] { 1, 1, 1, 1, 2, 1, 1, 1, 2 });
        symbolPatterns['5'] = new BarcodeSymbol('5', 5, new byte[9] { 2, 1, 1, 1, 2, 1, 1, 1, 1 });
        symbolPatterns['6'] = new BarcodeSymbol('6', 6, new byte[9] { 1, 1, 2, 1, 2, 1, 1, 1, 1 });
        symbolPatterns['7'] = new BarcodeSymbol('7', 7, new byte[9] { 1, 1, 1, 1, 1, 1, 2, 1, 2 });
        symbolPatterns['8'] = new BarcodeSymbol('8', 8, new byte[9] { 2, 1, 1, 1, 1, 1, 2, 1, 1 });
        symbolPatterns['9'] = new BarcodeSymbol('9', 9, new byte[9] { 1, 1, 2, 1, 1, 1, 2, 1, 1 });
        // The start and stop symbols carry value 0 and use three elements; they differ only in the
        // first bar being wide.
        symbolPatterns['þ'] = new BarcodeSymbol('þ', 0, new byte[3] { 1, 1, 1 });
        symbolPatterns['ÿ'] = new BarcodeSymbol('ÿ', 0, new byte[3] { 2, 1, 1 });
    }
}
