using System;
using System.IO;
using MivaFen;
using MivaFen.Graphics;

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
