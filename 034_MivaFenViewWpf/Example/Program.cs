using System;
using System.Windows;
using MivaFen.View;
using Mivoza.Graphics.Skia;

namespace MivaFen.View.Wpf.Example
{
    /// <summary>
    /// Shows the PDF file given on the command line in a window hosting PdfDocumentView, drawn
    /// with the Skia backend: MivaFen.View.Wpf.Example.exe file.pdf
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: MivaFen.View.Wpf.Example file.pdf");
                return 2;
            }

            PdfDocumentView view = new PdfDocumentView();
            // The viewer takes its graphics backend from the caller.
            view.GraphicRendererFactory = new SkiaRendererFactory();

            PdfVisualDocument document = new PdfVisualDocument();
            view.Document = document;
            document.Load(args[0]);

            Window window = new Window();
            window.Title = args[0];
            window.Width = 900;
            window.Height = 1000;
            window.Content = view;
            window.Closed += (sender, e) => document.Close();

            return new Application().Run(window);
        }
    }
}
