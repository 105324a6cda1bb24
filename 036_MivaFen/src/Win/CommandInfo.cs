/*
 * Wraps a PDF dictionary and keeps its F entry in step with a ControlLoader around the stream
 * stored there. Loading from an existing dictionary wraps F only when it holds a stream. Setting
 * OrderDockingPane writes the loader's stream back into F, or assigns null when the loader is
 * null.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
  internal class CommandInfo
  {
    private PdfCosDictionary dictionary;
    private ControlLoader fileStream;

    internal CommandInfo()
    {
      this.dictionary = new PdfCosDictionary();
    }

    internal CommandInfo(PdfCosDictionary dictionary)
    {
      this.dictionary = dictionary;
      // The as-cast gives null when F is absent or is not a stream, and in that case fileStream
      // stays null.
      PdfCosStream pdfCosStream = this.dictionary[PdfNames.F] as PdfCosStream;

      if(pdfCosStream != null)
      {
        fileStream = new ControlLoader(pdfCosStream);
      }
    }

    internal PdfCosDictionary RegisterClient
    {
      get
      {
        return this.dictionary;
      }
    }

    internal ControlLoader OrderDockingPane
    {
      get
      {
        return this.fileStream;
      }
      set
      {
        this.fileStream = value;

        if(this.fileStream != null)
        {
          dictionary[PdfNames.F] = this.fileStream.ConnectActivity;
        }
        else
        {
          dictionary[PdfNames.F] = null;
        }
      }
    }
  }
}
