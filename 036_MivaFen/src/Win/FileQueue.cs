/*
 * Decodes JBIG2 image data from a PDF stream into bytes. The constructor decodes the optional
 * JBIG2Globals stream from the decode parameters once and keeps the resulting state. Each
 * SplitSolution call passes that state when it creates its own decoder for the page data. Every
 * decoded byte is bit-inverted before it is written out.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
    internal class FileQueue
    {
        internal FileQueue(PdfCosDictionary decodeParameters)
        {
            this.globals = null;
            bool hasParameters = decodeParameters != null;
            if (hasParameters)
            {
                PdfCosStream pdfCosStream = decodeParameters[PdfNames.JBIG2Globals] as PdfCosStream;
                bool hasGlobals = pdfCosStream != null;
                if (hasGlobals)
                {
                    byte[] data = (pdfCosStream.DecodedStream as PdfBlockStream).ToArray();
                    // The globals state is created with null as its second argument, while each
                    // page decoder below receives this state there.
                    this.globals = PaneQueue.NavigateComponent(SymbolStack.nodeDisposed, null);
                    PaneQueue.BuildProcess(this.globals, data);
                }
            }
        }

        internal PdfBlockStream SplitSolution(Stream input)
        {
            PdfBlockStream pdfBlockStream = new PdfBlockStream();
            this.SplitSolution(input, pdfBlockStream);
            return pdfBlockStream;
        }

        internal void SplitSolution(Stream input, PdfStream output)
        {
            // The whole input is read into one array sized from input.Length.
            byte[] data = new byte[input.Length];
            input.Read(data, 0, data.Length);
            TeltanexLayout decoder = PaneQueue.NavigateComponent(SymbolStack.nodeDisposed, this.globals);
            PaneQueue.BuildProcess(decoder, data);
            BitmapScope.CheckContext(decoder);
            DirectorySettings image = BitmapScope.ConnectActivator(decoder);
            for (int i = 0; i < image.nextLog.Length; i++)
            {
                // Every bit is flipped, so 0x0F becomes 0xF0 and 0x00 becomes 0xFF.
                image.nextLog[i] = (byte)((int)image.nextLog[i] ^ 255);
            }
            output.Write(image.nextLog, 0, image.nextLog.Length);
            // Rewound so the caller can read the output from the start.
            output.Position = 0L;
        }

        private TeltanexLayout globals;
    }
}
