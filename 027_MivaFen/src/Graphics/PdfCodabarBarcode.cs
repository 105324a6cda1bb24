/*
 * Defines the Codabar symbol set for the shared 1D barcode base. Initialize sets 'A' and 'B' as
 * the framing characters, loads the allowed-symbol set from a numbered client setting, and fills
 * currentOptions with one EditorSettings per character. Each entry carries a seven-element module
 * array of 1s and 2s. EditorSettings.DeployDatabase turns that array into a width.
 */
using MivaFen.Mono;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Describes CODABAR barkode.
    /// </summary>
    public class PdfCodabarBarcode : Pdf1DBarcode
    {

        /// <summary>
        /// Creates a PdfCodabarBarcode instance.
        /// </summary>
        public PdfCodabarBarcode()
            : base()
        { }

        /// <summary>
        /// Creates a PdfCodabarBarcode instance.
        /// </summary>
        public PdfCodabarBarcode(string data)
            : base()
        {
            // The data is set through the Data property after the parameterless base constructor
            // runs, not passed to base(data).
            this.Data = data;
        }

        /// <summary>
        /// Initializes instance of the class.
        /// </summary>
        protected override void Initialize()
        {
            // Both framing characters also appear in the table below, so they get module arrays
            // like data characters.
            this.startSymbol = 'A';
            this.stopSymbol = 'B';

            this.allowedSymbols = ClientSettings.CloneDirectory(29337);
            // Every ID here is 0 and this class does not override GetCheckSumSymbols. Width
            // example for '0': at xDimension 1 DeployDatabase sums the array to 8. At xDimension
            // 2.5 it counts the two 2s as 2.5 each and the five 1s as 1 each, giving 10.
            currentOptions['0'] = new EditorSettings('0', 0, new byte[] { 1, 1, 1, 1, 1, 2, 2 });
            currentOptions['1'] = new EditorSettings('1', 0, new byte[] { 1, 1, 1, 1, 2, 2, 1 });
            currentOptions['2'] = new EditorSettings('2', 0, new byte[] { 1, 1, 1, 2, 1, 1, 2 });
            currentOptions['3'] = new EditorSettings('3', 0, new byte[] { 2, 2, 1, 1, 1, 1, 1 });
            currentOptions['4'] = new EditorSettings('4', 0, new byte[] { 1, 1, 2, 1, 1, 2, 1 });
            currentOptions['5'] = new EditorSettings('5', 0, new byte[] { 2, 1, 1, 1 ,1, 2, 1 });
            currentOptions['6'] = new EditorSettings('6', 0, new byte[] { 1, 2, 1, 1, 1, 1, 2 });
            currentOptions['7'] = new EditorSettings('7', 0, new byte[] { 1, 2, 1, 1, 2, 1, 1 });
            currentOptions['8'] = new EditorSettings('8', 0, new byte[] { 1, 2, 2, 1, 1, 1, 1 });
            currentOptions['9'] = new EditorSettings('9', 0, new byte[] { 2, 1, 1, 2, 1, 1, 1 });
            currentOptions['-'] = new EditorSettings('-', 0, new byte[] { 1, 1, 1, 2, 2, 1, 1 });
            currentOptions['$'] = new EditorSettings('$', 0, new byte[] { 1, 1, 2, 2, 1, 1, 1 });
            currentOptions[':'] = new EditorSettings(':', 0, new byte[] { 2, 1, 1, 1, 2, 1, 2 });
            currentOptions['/'] = new EditorSettings('/', 0, new byte[] { 2, 1, 2, 1, 1, 1, 2 });
            currentOptions['.'] = new EditorSettings('.', 0, new byte[] { 2, 1, 2, 1, 2, 1, 1 });
            currentOptions['+'] = new EditorSettings('+', 0, new byte[] { 1, 1, 2, 1, 2, 1, 2 });
            currentOptions['A'] = new EditorSettings('A', 0, new byte[] { 1, 1, 2, 2, 1, 2, 1 });
            currentOptions['B'] = new EditorSettings('B', 0, new byte[] { 1, 2, 1, 2, 1, 1, 2 });
        }
    }
}
