/*
 * Builds a QR code symbol and draws it into a PDF content stream. GetActualHeight, GetActualWidth
 * and Render each regenerate the module matrix from one of three inputs: binaryData if it is set,
 * otherwise the UTF-8 bytes of Data with the encoding's preamble in front, otherwise Data with the
 * chosen character set. The quiet zones go to the encoder as whole module counts. The sizes are
 * the matrix dimensions times xDimension. Render paints an optional background over the matrix
 * area and then one square per module whose value is 0.
 */
using System.Text;
using MivaFen.NetCore;

namespace MivaFen.Graphics
{
    public class PdfQrBarcode : Pdf2DBarcode
    {
        #region Private members

        /// <summary>
        /// Created once in the constructor and reused for every generation.
        /// </summary>
        private QrEncoder qrCodeGenerator;
        /// <summary>
        /// Holds the matrix from the latest generation; each method overwrites it before reading
        /// it, so no call order is needed.
        /// </summary>
        private ByteMatrix qrCode;
        private PdfQrBarcodeErrorCorrectionLevel errorCorrectionLevelField;
        private PdfQrBarcodeCharacterSet characterSet;
        #endregion

        public PdfQrBarcode()
        {
            errorCorrectionLevelField = PdfQrBarcodeErrorCorrectionLevel.L;
            characterSet = PdfQrBarcodeCharacterSet.ISO88591;
            data = " ";
            qrCodeGenerator = new QrEncoder();
            // Quiet zones default to 4 modules per side; the later int casts truncate fractional
            // values, so 4.7 would become 4.
            QuietZones.Left = QuietZones.Right = QuietZones.Top = QuietZones.Bottom = 4;
        }

        public PdfQrBarcodeErrorCorrectionLevel ErrorCorrectionLevel
        {
            get
            {
                return errorCorrectionLevelField;
            }
            set
            {
                errorCorrectionLevelField = value;
            }
        }

        public PdfQrBarcodeCharacterSet CharacterSet
        {
            get
            {
                return characterSet;
            }
            set
            {
                characterSet = value;
            }
        }

        #region Protected methods

        /// <summary>
        /// Returns the matrix row count times xDimension, e.g. 29 rows at xDimension 2 gives 58.
        /// </summary>
        protected override double GetActualHeight()
        {
            // binaryData takes precedence, so CharacterSet and Data are ignored while it is set.
            if (binaryData != null)
            {
                qrCode = qrCodeGenerator.Generate(binaryData, errorCorrectionLevelField, (int) QuietZones.Left,
                                                    (int) QuietZones.Right, (int) QuietZones.Top,
                                                    (int) QuietZones.Bottom);
            }
            else if (characterSet == PdfQrBarcodeCharacterSet.UTF8)
            {
                var textBytes = System.Text.Encoding.UTF8.GetBytes(Data);
                // Encoding.UTF8 supplies a three-byte preamble, so "é" (two UTF-8 bytes) becomes a
                // five-byte input.
                var preamble = System.Text.Encoding.UTF8.GetPreamble();
                var encodedBytes = new byte[preamble.Length + textBytes.Length];
                System.Array.Copy(preamble, encodedBytes, preamble.Length);
                System.Array.Copy(textBytes, 0, encodedBytes, preamble.Length, textBytes.Length);
                qrCode = qrCodeGenerator.Generate(encodedBytes, errorCorrectionLevelField, (int) QuietZones.Left, (int) QuietZones.Right, (int) QuietZones.Top, (int) QuietZones.Bottom);
            }
            else
            {
                // For the other character sets the encoder receives the string itself along with
                // characterSet.
                qrCode = qrCodeGenerator.Generate(Data, errorCorrectionLevelField, characterSet, (int) QuietZones.Left, (int) QuietZones.Right, (int) QuietZones.Top, (int) QuietZones.Bottom);
            }

            return xDimension*qrCode.GetHeight();
        }

        /// <summary>
        /// Same three-way generation as GetActualHeight, measured by column count instead of row
        /// count.
        /// </summary>
        protected override double GetActualWidth()
        {
            if (binaryData != null)
            {
                qrCode = qrCodeGenerator.Generate(binaryData, errorCorrectionLevelField, (int) QuietZones.Left,
                                                    (int) QuietZones.Right, (int) QuietZones.Top,
                                                    (int) QuietZones.Bottom);
            }
            else if (characterSet == PdfQrBarcodeCharacterSet.UTF8)
            {
                var textBytes = System.Text.Encoding.UTF8.GetBytes(Data);
                var preamble = System.Text.Encoding.UTF8.GetPreamble();
                var encodedBytes = new byte[preamble.Length + textBytes.Length];
                System.Array.Copy(preamble, encodedBytes, preamble.Length);
                System.Array.Copy(textBytes, 0, encodedBytes, preamble.Length, textBytes.Length);
                qrCode = qrCodeGenerator.Generate(encodedBytes, errorCorrectionLevelField, (int) QuietZones.Left, (int) QuietZones.Right, (int) QuietZones.Top, (int) QuietZones.Bottom);
            }
            else
            {
                qrCode = qrCodeGenerator.Generate(Data, errorCorrectionLevelField, characterSet, (int) QuietZones.Left, (int) QuietZones.Right, (int) QuietZones.Top, (int) QuietZones.Bottom);
            }

            // For a square symbol this equals the height.
            return xDimension*qrCode.GetWidth();
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Regenerates the matrix rather than reusing the one from measuring, so changes to Data or
        /// settings made after sizing still appear in the drawing.
        /// </summary>
        protected internal override void Render()
        {
            if (binaryData != null)
            {
                qrCode = qrCodeGenerator.Generate(binaryData, errorCorrectionLevelField, (int) QuietZones.Left,
                                                    (int) QuietZones.Right, (int) QuietZones.Top,
                                                    (int) QuietZones.Bottom);
            }
            else if (characterSet == PdfQrBarcodeCharacterSet.UTF8)
            {
                var textBytes = System.Text.Encoding.UTF8.GetBytes(Data);
                var preamble = System.Text.Encoding.UTF8.GetPreamble();
                var encodedBytes = new byte[preamble.Length + textBytes.Length];
                System.Array.Copy(preamble, encodedBytes, preamble.Length);
                System.Array.Copy(textBytes, 0, encodedBytes, preamble.Length, textBytes.Length);
                qrCode = qrCodeGenerator.Generate(encodedBytes, errorCorrectionLevelField, (int) QuietZones.Left, (int) QuietZones.Right, (int) QuietZones.Top, (int) QuietZones.Bottom);
            }
            else
            {
                qrCode = qrCodeGenerator.Generate(Data, errorCorrectionLevelField, characterSet, (int) QuietZones.Left, (int) QuietZones.Right, (int) QuietZones.Top, (int) QuietZones.Bottom);
            }

            var symbol = qrCode.GetArray();

            // A null backgroundColor leaves the area unpainted, so whatever is beneath shows
            // through the unfilled modules.
            if (backgroundColor != null)
            {
                // The rectangle spans the whole matrix, including any quiet-zone modules the
                // encoder added.
                renderer.DrawBar(left, top, qrCode.GetWidth()*xDimension, qrCode.GetHeight()*xDimension, backgroundColor);
            }

            if (barColor != null)
            {
                // Every module square is added as a subpath of one path, which is filled once
                // after the loops.
                var drawingRing = new PdfContentStream(renderer.PdfGraphics);
                drawingRing.SetFillColorSpace(barColor.ColorSpace);
                drawingRing.SetFillColor(barColor.Components);

                for (var x = 0; x < symbol.Length; x++)
                {
                    for (var y = 0; y < symbol[x].Length; y++)
                    {
                        // Only modules equal to 0 are filled. The first index is the row, offset
                        // from top; the second is the column, offset from left.
                        if (symbol[x][y] == 0)
                        {
                            // Row 2, column 5 at xDimension 3 starts at (left + 15, top + 6).
                            drawingRing.Rectangle(left + (y*xDimension), top + (x*xDimension), xDimension, xDimension);
                        }
                    }
                }

                // The squares never overlap, so the fill rule does not change which areas are
                // painted.
                drawingRing.FillPath(PdfFillMode.NonZeroWinding);
            }
        }

        #endregion
    }
}
