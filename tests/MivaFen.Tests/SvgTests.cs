using System;
using System.IO;
using System.Linq;
using System.Text;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Graphics.Svg;
using Xunit;

namespace MivaFen.Tests
{
    public class SvgTests
    {
        static MemoryStream Svg(string body) => new MemoryStream(Encoding.UTF8.GetBytes(body));

        [Fact]
        public void SvgDrawingDrawsShapesAndText()
        {
            var svg = new PdfSvgDrawing(Svg("<svg xmlns='http://www.w3.org/2000/svg' width='200' height='100' viewBox='0 0 200 100'>"
                + "<rect x='10' y='10' width='80' height='40' fill='#ff0000'/>"
                + "<circle cx='150' cy='50' r='30' fill='blue' stroke='black' stroke-width='2'/>"
                + "<text x='10' y='90' font-size='12'>SVG text</text></svg>"));
            var doc = new PdfFixedDocument();
            doc.Pages.Add().Graphics.DrawFormXObject(svg, 50, 50, 400, 200);

            var page = StructureTests.Reload(doc).Pages[0];
            Assert.Equal("SVG text", new PdfContentExtractor(page).ExtractText().Trim());
            // The red rectangle and the blue circle, filled, and the circle stroked in black.
            var paths = new PdfContentExtractor(page).ExtractVisualObjects(false).OfType<PdfPathVisualObject>().ToArray();
            var fills = paths.Where(p => p.Brush != null).Select(p => (PdfRgbColor)p.Brush.Color).Select(c => $"{c.R} {c.G} {c.B}").ToArray();
            Assert.Contains("255 0 0", fills);
            Assert.Contains("0 0 255", fills);
            Assert.Contains(paths, p => p.Pen != null && p.Pen.Width > 0);
            Assert.Throws<ArgumentException>(() => new PdfSvgDrawing(Svg("<html/>")));
        }

        [Fact]
        public void SvgTextWithoutAFontSizeIsDrawn()
        {
            var svg = new PdfSvgDrawing(Svg("<svg xmlns='http://www.w3.org/2000/svg' width='100' height='100'><text x='10' y='50'>Plain</text></svg>"));
            var doc = new PdfFixedDocument();
            doc.Pages.Add().Graphics.DrawFormXObject(svg, 50, 50, 100, 100);
            Assert.Equal("Plain", new PdfContentExtractor(StructureTests.Reload(doc).Pages[0]).ExtractText().Trim());
        }

        [Fact]
        public void BatesNumbersCountUpOverThePagesAndCanBeRemoved()
        {
            var doc = new PdfFixedDocument();
            for (int i = 0; i < 3; i++)
                doc.Pages.Add();
            PdfBatesNumber.WriteBatesNumber(doc, new PdfBatesNumberProvider { Prefix = "ABC", Suffix = "-X", StartNumber = 7, NumberOfDigits = 5 }, new PdfBatesNumberAppearance());

            var loaded = StructureTests.Reload(doc);
            Assert.Equal(new[] { "ABC00007-X", "ABC00008-X", "ABC00009-X" }, loaded.Pages.Select(p => PdfBatesNumber.ReadBatesNumber(p)));
            Assert.Equal("ABC00008-X", new PdfContentExtractor(loaded.Pages[1]).ExtractText().Trim());

            PdfBatesNumber.RemoveBatesNumber(loaded.Pages[1]);
            var removed = StructureTests.Reload(loaded).Pages[1];
            Assert.Equal("", PdfBatesNumber.ReadBatesNumber(removed));
            Assert.Equal("", new PdfContentExtractor(removed).ExtractText().Trim());
            Assert.Throws<ArgumentNullException>(() => PdfBatesNumber.WriteBatesNumber(doc, null, new PdfBatesNumberAppearance()));
        }

        [Fact]
        public void BatesNumberWrittenOnALoadedPageIsRemovedAgain()
        {
            var doc = new PdfFixedDocument();
            doc.Pages.Add().Graphics.DrawString("Body", new PdfStandardFont(PdfStandardFontFace.Helvetica, 12), new PdfBrush(new PdfRgbColor(0, 0, 0)), 50, 50);
            var loaded = StructureTests.Reload(doc);
            PdfBatesNumber.WriteBatesNumber(loaded, new PdfBatesNumberProvider { Prefix = "B" }, new PdfBatesNumberAppearance());

            PdfBatesNumber.RemoveBatesNumber(loaded.Pages[0]);
            Assert.Equal("Body", new PdfContentExtractor(StructureTests.Reload(loaded).Pages[0]).ExtractText().Trim());
        }

        [Fact]
        public void SvgGradientNamedInAStyleFillsTheShape()
        {
            // A use whose target is missing draws nothing; the rectangle takes its gradient from the style attribute.
            var svg = new PdfSvgDrawing(Svg("<svg xmlns='http://www.w3.org/2000/svg' xmlns:xlink='http://www.w3.org/1999/xlink' width='100' height='100'>"
                + "<defs><linearGradient id='g' x2='100%' y2='0%'><stop offset='0' stop-color='red'/><stop offset='1' stop-color='blue'/></linearGradient></defs>"
                + "<use xlink:href='#missing' transform='translate(5,5)'/>"
                + "<rect x='10' y='10' width='80' height='80' style='fill:url(#g)'/></svg>"));
            var doc = new PdfFixedDocument();
            doc.Pages.Add().Graphics.DrawFormXObject(svg, 50, 50, 200, 200);

            var paths = new PdfContentExtractor(StructureTests.Reload(doc).Pages[0]).ExtractVisualObjects(false).OfType<PdfPathVisualObject>();
            Assert.Contains(paths, p => p.Brush != null && p.Brush.Color is PdfPatternColor);
        }

        [Fact]
        public void SvgRadialGradientTakingTheStopsOfALinearOneStaysRadial()
        {
            var svg = new PdfSvgDrawing(Svg("<svg xmlns='http://www.w3.org/2000/svg' xmlns:xlink='http://www.w3.org/1999/xlink' width='100' height='100'>"
                + "<defs><linearGradient id='stops'><stop offset='0' stop-color='red'/><stop offset='1' stop-color='blue'/></linearGradient>"
                + "<radialGradient id='g' xlink:href='#stops'/></defs>"
                + "<rect x='10' y='10' width='80' height='80' fill='url(#g)'/></svg>"));
            var doc = new PdfFixedDocument();
            doc.Pages.Add().Graphics.DrawFormXObject(svg, 50, 50, 200, 200);
            var ms = new MemoryStream();
            doc.Save(ms);

            string text = Encoding.Latin1.GetString(ms.ToArray());
            Assert.Matches(@"/ShadingType\s+3\b", text);
            Assert.DoesNotMatch(@"/ShadingType\s+2\b", text);
        }

        [Fact]
        public void SvgGradientWithoutStopsPaintsNothingAndTheStrokeStays()
        {
            // A gradient with no stops paints as none.
            var svg = new PdfSvgDrawing(Svg("<svg xmlns='http://www.w3.org/2000/svg' width='100' height='100'>"
                + "<defs><linearGradient id='g'/></defs><rect x='10' y='10' width='80' height='80' fill='url(#g)' stroke='black'/></svg>"));
            var doc = new PdfFixedDocument();
            doc.Pages.Add().Graphics.DrawFormXObject(svg, 50, 50, 200, 200);

            var paths = new PdfContentExtractor(StructureTests.Reload(doc).Pages[0]).ExtractVisualObjects(false).OfType<PdfPathVisualObject>();
            Assert.Contains(paths, p => p.Pen != null && p.Brush == null);
        }

        [Fact]
        public void SvgEllipticalArcEndsWhereTheNextPathStarts()
        {
            // An arc of the ellipse with radii 100 and 50 centred at (50,50), from angle 0 to 45
            // degrees, ends at (120.7107,85.3553), where the second path starts.
            var svg = new PdfSvgDrawing(Svg("<svg xmlns='http://www.w3.org/2000/svg' width='200' height='100' viewBox='0 0 200 100'>"
                + "<path d='M 150 50 A 100 50 0 0 1 120.7107 85.3553' fill='none' stroke='black'/>"
                + "<path d='M 120.7107 85.3553 L 10 10' fill='none' stroke='black'/></svg>"));
            var doc = new PdfFixedDocument();
            doc.Pages.Add().Graphics.DrawFormXObject(svg, 0, 0, 200, 100);

            var paths = new PdfContentExtractor(StructureTests.Reload(doc).Pages[0]).ExtractVisualObjects(false).OfType<PdfPathVisualObject>().ToArray();
            PdfPoint arcEnd = paths[0].PathItems.Last(i => i.Points != null && i.Points.Length > 0).Points.Last();
            PdfPoint lineStart = paths[1].PathItems[0].Points[0];
            Assert.Equal(lineStart.X, arcEnd.X, 1);
            Assert.Equal(lineStart.Y, arcEnd.Y, 1);
        }

        [Fact]
        public void NestedSvgWithoutPreserveAspectRatioKeepsTheViewBoxUniform()
        {
            // The default preserveAspectRatio is xMidYMid meet: the square viewBox is drawn as a
            // 100 by 100 square centred in the 200 by 100 viewport, not stretched to 200 by 100.
            var svg = new PdfSvgDrawing(Svg("<svg xmlns='http://www.w3.org/2000/svg' width='200' height='100'>"
                + "<svg width='200' height='100' viewBox='0 0 100 100'><rect x='0' y='0' width='100' height='100' fill='red'/></svg></svg>"));
            var doc = new PdfFixedDocument();
            doc.Pages.Add().Graphics.DrawFormXObject(svg, 0, 0, 200, 100);

            var rect = new PdfContentExtractor(StructureTests.Reload(doc).Pages[0]).ExtractVisualObjects(false).OfType<PdfPathVisualObject>().Single(p => p.Brush != null);
            var points = rect.PathItems.Where(i => i.Points != null).SelectMany(i => i.Points).ToArray();
            Assert.Equal(points.Max(p => p.Y) - points.Min(p => p.Y), points.Max(p => p.X) - points.Min(p => p.X), 1);
            Assert.Equal(50, points.Min(p => p.X), 1);
        }

        [Fact]
        public void SvgInlineStyleWinsOverTheFillAttribute()
        {
            var svg = new PdfSvgDrawing(Svg("<svg xmlns='http://www.w3.org/2000/svg' width='100' height='100'>"
                + "<rect x='10' y='10' width='80' height='80' fill='#00ff00' style='fill:#ff0000'/></svg>"));
            var doc = new PdfFixedDocument();
            doc.Pages.Add().Graphics.DrawFormXObject(svg, 50, 50, 200, 200);

            var paths = new PdfContentExtractor(StructureTests.Reload(doc).Pages[0]).ExtractVisualObjects(false).OfType<PdfPathVisualObject>();
            Assert.Equal("255 0 0", paths.Select(p => (PdfRgbColor)p.Brush.Color).Select(c => $"{c.R} {c.G} {c.B}").Single());
        }

        [Fact]
        public void SvgGradientStopColourGivenInAStyleIsUsed()
        {
            var svg = new PdfSvgDrawing(Svg("<svg xmlns='http://www.w3.org/2000/svg' width='100' height='100'>"
                + "<defs><linearGradient id='g'><stop offset='0' style='stop-color:#ff0000'/><stop offset='1' style='stop-color:#0000ff'/></linearGradient></defs>"
                + "<rect x='10' y='10' width='80' height='80' fill='url(#g)'/></svg>"));
            var doc = new PdfFixedDocument();
            doc.Pages.Add().Graphics.DrawFormXObject(svg, 50, 50, 200, 200);
            var ms = new MemoryStream();
            doc.Save(ms);

            Assert.Matches(@"/C0\s*\[\s*1\s+0\s+0\s*\]", Encoding.Latin1.GetString(ms.ToArray()));
        }

        [Fact]
        public void SvgStrokeWidthInAnUnknownUnitKeepsTheDefaultWidth()
        {
            var svg = new PdfSvgDrawing(Svg("<svg xmlns='http://www.w3.org/2000/svg' width='100' height='100'>"
                + "<rect x='10' y='10' width='80' height='80' fill='none' stroke='black' stroke-width='2ex'/></svg>"));
            var doc = new PdfFixedDocument();
            doc.Pages.Add().Graphics.DrawFormXObject(svg, 0, 0, 100, 100);

            var paths = new PdfContentExtractor(StructureTests.Reload(doc).Pages[0]).ExtractVisualObjects(false).OfType<PdfPathVisualObject>();
            Assert.Equal(1, paths.Single(p => p.Pen != null).Pen.Width, 3);
        }
    }
}
