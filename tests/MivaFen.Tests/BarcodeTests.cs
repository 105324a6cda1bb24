using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using Xunit;

namespace MivaFen.Tests
{
    public class BarcodeTests
    {
        // Draws the barcode on a page, saves and reloads the document, and reads back the dark modules
        // from the filled rectangles of the page content (re, or m with three l), background removed.
        static List<double[]> DrawnBars(PdfBarcode barcode)
        {
            var doc = new PdfFixedDocument();
            doc.Pages.Add().Graphics.DrawBarcode(barcode, 50, 50);
            var ms = new MemoryStream();
            doc.Save(ms);
            ms.Position = 0;
            var rects = new List<double[]>();
            var path = new List<double[]>();
            foreach (var op in new PdfContentExtractor(new PdfFixedDocument(ms).Pages[0]).ExtractContentStreamOperators())
            {
                if (op is PdfRectangleOperator r)
                    rects.Add(new[] { r.X, r.Y, r.X + r.Width, r.Y + r.Height });
                else if (op is PdfMoveToOperator m)
                    path = new List<double[]> { new[] { m.X, m.Y } };
                else if (op is PdfLineToOperator l && path.Count > 0)
                {
                    path.Add(new[] { l.X, l.Y });
                    if (path.Count == 4)
                        rects.Add(new[] { path.Min(p => p[0]), path.Min(p => p[1]), path.Max(p => p[0]), path.Max(p => p[1]) });
                }
            }
            var background = rects.OrderByDescending(b => (b[2] - b[0]) * (b[3] - b[1])).First();
            rects.Remove(background);
            return rects;
        }

        static bool Dark(List<double[]> bars, double x, double y) => bars.Any(b => b[0] < x && x < b[2] && b[1] < y && y < b[3]);

        // A 1D barcode as one character a module, '1' dark, from the first bar to the last.
        static string Modules(PdfBarcode barcode)
        {
            var bars = DrawnBars(barcode);
            double x0 = bars.Min(b => b[0]), x1 = bars.Max(b => b[2]), y = bars[0][1] + 1;
            int n = (int)Math.Round((x1 - x0) / barcode.XDimension);
            return new string(Enumerable.Range(0, n).Select(i => Dark(bars, x0 + (i + 0.5) * barcode.XDimension, y) ? '1' : '0').ToArray());
        }

        // A 2D barcode as one row of characters a module row, '1' dark.
        static string[] Matrix(Pdf2DBarcode barcode)
        {
            var bars = DrawnBars(barcode);
            double x0 = bars.Min(b => b[0]), y0 = bars.Min(b => b[1]), d = barcode.XDimension;
            int n = (int)Math.Round((bars.Max(b => b[2]) - x0) / d), rows = (int)Math.Round((bars.Max(b => b[3]) - y0) / d);
            return Enumerable.Range(0, rows).Select(r => new string(Enumerable.Range(0, n).Select(c => Dark(bars, x0 + (c + 0.5) * d, y0 + (r + 0.5) * d) ? '1' : '0').ToArray())).ToArray();
        }

        // The GS1 barcodes also draw with their checksum off.
        [Fact]
        public void Gs1BarcodesDrawWithTheirCheckSumOff()
        {
            foreach (PdfBarcode barcode in new PdfBarcode[] { new PdfScc14Barcode { Data = "0061414112345", EnableCheckSum = false }, new PdfSscc18Barcode { Data = "00614141123456789", EnableCheckSum = false }, new PdfEan128Barcode { Data = "(10)ABC123", EnableCheckSum = false } })
                Assert.NotEmpty(DrawnBars(barcode));
        }

        // A barcode with no font draws its bars without the text.
        [Fact]
        public void ABarcodeWithNoFontDrawsItsBars()
        {
            Assert.Equal("100101101101011010100101101101001010110100101101101", Modules(new PdfCode39Barcode { Data = "A1", WideToNarrowRatio = 2, Font = null }));
        }

        // Expected modules: the drawn output, each decoded with zbarimg (1D, QR) or dmtxread (DataMatrix) to its value.
        [Fact]
        public void BarcodesDrawTheModulesOfTheirValues()
        {
            Assert.Equal("11010010000110001010001000011010010011011100100111001101100111001011101001100100110111001100011101011", Modules(new PdfCode128Barcode { Data = "Hi-128" }));
            Assert.Equal("100101101101011010100101101101001010110100101101101", Modules(new PdfCode39Barcode { Data = "A1", WideToNarrowRatio = 2 }));
            Assert.Equal("10100011010100111010111101111010001001011001101010100001010000101000010111010010000101100110101", Modules(new PdfEan13Barcode { Data = "400638133393" }));
            // Code 93 "12": its check symbols are 4 and B.
            Assert.Equal("1010111101010010001010001001001010001101001001010111101", Modules(new PdfCode93Barcode { Data = "12" }));
            // SSCC-18 (Code 128C with FNC1): (00)006141411234567890.
            Assert.Equal("110100111001111010111011011001100110110011001100100001011000100010110001000101011001110010001011000111000101101100001010011011110110110110110001100011101011", Modules(new PdfSscc18Barcode { Data = "00614141123456789" }));
            // Codabar framed by its start A and stop B.
            Assert.Equal("10110010010101011001010100101101001001011", Modules(new PdfCodabarBarcode { Data = "12" }));
            Assert.Equal(new[]
            {
                "111111100001001111111",
                "100000101100101000001",
                "101110100101101011101",
                "101110101111101011101",
                "101110101101001011101",
                "100000100100101000001",
                "111111101010101111111",
                "000000001101100000000",
                "010111101100111011010",
                "101111010000111101110",
                "001010110001001100000",
                "101101000101100011000",
                "110111111110111011111",
                "000000001000100101000",
                "111111100110011001111",
                "100000101010010010111",
                "101110101101001000111",
                "101110101011100010100",
                "101110100100001000011",
                "100000101110011100110",
                "111111100101000000010"
            }, Matrix(new PdfQrBarcode { Data = "HELLO WORLD", ErrorCorrectionLevel = PdfQrBarcodeErrorCorrectionLevel.Q }));
            Assert.Equal(new[]
            {
                "10101010101010",
                "10111110011001",
                "11010101001100",
                "10100000011101",
                "11011111100010",
                "10100001110101",
                "11110010000100",
                "10101110111011",
                "11110111000000",
                "11100010011111",
                "11010100011000",
                "10010010101111",
                "11001101100110",
                "11111111111111"
            }, Matrix(new PdfDataMatrixBarcode { Data = "MivaFen" }));
        }

        [Fact]
        public void Code39FamilyEncodesThroughTheCode39Table()
        {
            PdfCode39Barcode Code39(string data, bool checkSum = false) => new PdfCode39Barcode { Data = data, EnableCheckSum = checkSum };
            // Mod 43 check symbol: A (10) + 1 (1) = 11, the symbol B.
            Assert.Equal(Modules(Code39("A1B")), Modules(Code39("A1", true)));
            // Full ASCII: a lower-case letter is '+' and its capital.
            Assert.Equal(Modules(Code39("+A")), Modules(new PdfCode39ExtendedBarcode { Data = "a" }));
            // PZN: '-' in front and the weighted mod 11 check digit (1*2+2*3+...+6*7 = 112, 112 mod 11 = 2).
            Assert.Equal(Modules(Code39("-1234562")), Modules(new PdfPznBarcode { Data = "123456" }));
        }

        // Postal bars by height, left to right: 'T' tall, 's' short (the text's box below them left out).
        static string Heights(PdfBarcode barcode)
        {
            var bars = DrawnBars(barcode).OrderBy(b => b[0]).ToList();
            double top = bars.Min(b => b[1]), bottom = bars[0][3];
            return new string(bars.Where(b => b[1] < bottom).Select(b => b[1] - top < (bottom - top) / 4 ? 'T' : 's').ToArray());
        }

        [Fact]
        public void PlanetBarsAreThePostnetBarsWithTallAndShortSwapped()
        {
            // Frame bar, then five bars a digit.
            Assert.Equal("TTTsss" + "sssTT" + "ssTsT", Heights(new PdfPostNetBarcode { Data = "01234" }).Substring(0, 16));
            Assert.Equal("TssTTT" + "TTTss" + "TTsTs", Heights(new PdfPlanetBarcode { Data = "012345678901" }).Substring(0, 16));
        }

        [Fact]
        public void DataTheSymbologyCannotHoldIsRefusedAndTheOldDataKept()
        {
            var ean = new PdfEan13Barcode { Data = "400638133393" };
            Assert.Throws<ArgumentOutOfRangeException>(() => ean.Data = "40063813339X");
            Assert.Throws<ArgumentOutOfRangeException>(() => ean.Data = "4006381");
            Assert.Equal("400638133393", ean.Data);
            Assert.Throws<ArgumentOutOfRangeException>(() => new PdfCode39Barcode { Data = "abc" });
        }

        [Fact]
        public void CheckedBarcodesDrawEveryAllowedValue()
        {
            // Code 32 always encodes six base-32 symbols, whatever the size of the value.
            Assert.Equal(Modules(new PdfCode32Barcode { Data = "00000001" }).Length, Modules(new PdfCode32Barcode { Data = "99999999" }).Length);
            // MSI "6": its weighted sum 12 leaves 1, so the check value 10 is written as "10".
            Assert.Equal(Modules(new PdfMsiPlesseyBarcode { Data = "610", EnableCheckSum = false }), Modules(new PdfMsiPlesseyBarcode { Data = "6" }));
            // A 21-digit USPS tracking number that does not start with 91.
            Assert.NotEmpty(DrawnBars(new PdfUspsPicBarcode { Data = "420221539101026837331" }));
        }

        [Fact]
        public void DataMatrixOddDigitCountEncodesTheGivenDigits()
        {
            // Digits alone take the numeric scheme: "12", "34" as pairs and "5" as a single ASCII digit, as ASCII encodes them.
            Assert.Equal(Matrix(new PdfDataMatrixBarcode { Data = "12345", DataEncoding = DataMatrixEncoding.Auto }), Matrix(new PdfDataMatrixBarcode { Data = "12345" }));
        }

        [Fact]
        public void DataMatrixAsciiEncodesByte127AsOneCodeword()
        {
            // DEL (127) is the one ASCII codeword 128, so "ab" and DEL fill the three data codewords of a 10x10 symbol as "abc" does.
            Assert.Equal(Matrix(new PdfDataMatrixBarcode { Data = "abc" }).Length, Matrix(new PdfDataMatrixBarcode { Data = "ab\u007f" }).Length);
        }

        [Fact]
        public void EanSupplementBesideEmbeddedTextKeepsItsPlaceWhenQuietZonesAreAdded()
        {
            // Quiet zones above and below move the main bars and the supplement alike.
            Func<double, double[]> offsets = zone =>
            {
                var ean = new PdfEan13Barcode { Data = "400638133393", Supplement = "12", BarcodeTextPosition = PdfBarcodeTextPosition.BottomEmbedded };
                ean.QuietZones.Top = zone;
                ean.QuietZones.Bottom = zone;
                var bars = DrawnBars(ean);
                double[] first = bars.OrderBy(b => b[0]).First(), last = bars.OrderBy(b => b[2]).Last();
                return new[] { Math.Round(last[1] - first[1], 3), Math.Round(last[3] - first[3], 3) };
            };
            Assert.Equal(offsets(0), offsets(10));
        }
    }
}
