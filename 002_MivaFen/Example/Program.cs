using System;
using System.IO;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering;
using Mivoza.Graphics.Skia;

var file = args.Length > 0 ? args[0] : "hello.pdf";
var doc = new PdfFixedDocument();
doc.DocumentInformation = new PdfDocumentInformation { Title = "Hello" };
var page = doc.Pages.Add();
page.Graphics.DrawString("Hello, PDF!", new PdfStandardFont(PdfStandardFontFace.Helvetica, 24),
    new PdfBrush(new PdfRgbColor(0, 0, 0)), 50, 50);
page.Graphics.DrawRectangle(new PdfPen(new PdfRgbColor(0, 0, 255), 2), new PdfBrush(new PdfRgbColor(255, 255, 0)),
    50, 100, 200, 100);
using (var stream = File.Create(file))
    doc.Save(stream);
Console.WriteLine("Saved " + Path.GetFullPath(file));

// Render page 1 to a PNG at 96 DPI with the Skia backend.
var png = Path.ChangeExtension(file, ".png");
var renderer = new PdfPageRenderer(doc.Pages[0]) { GraphicRenderer = new SkiaRenderer() };
using (var stream = File.Create(png))
    renderer.ConvertPageToImage(96, stream, PdfPageImageFormat.Png);
Console.WriteLine("Rendered page 1 to " + Path.GetFullPath(png));
