/*
 * Wraps a PDF file-specification dictionary. The name is read from one key with a fallback key and
 * written to both F and UF, and the description lives in Desc. The EF dictionary is exposed as a
 * CommandInfo. Loading wraps EF only when it is a dictionary, and setting DisconnectMemory writes
 * the wrapper's dictionary back to EF or assigns null.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Win
{
  [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly"),
   SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]
  internal class StreamLoader
  {
    private PdfCosDictionary dictionary;
    private CommandInfo embeddedFiles;

    internal StreamLoader() : this(new PdfCosDictionaryContainer())
    {
      // A new specification built here is marked with Type Filespec.
      dictionary[PdfNames.Type] = PdfNames.Filespec;
    }

    internal StreamLoader(PdfCosDictionary dictionary)
    {
      this.dictionary = dictionary;
      PdfCosDictionary pdfCosDictionary = this.dictionary[PdfNames.EF] as PdfCosDictionary;

      if(pdfCosDictionary != null)
      {
        embeddedFiles = new CommandInfo(pdfCosDictionary);
      }
    }

    internal PdfCosDictionary RegisterClient
    {
      get
      {
        return this.dictionary;
      }
    }

    internal string OrderDockingPane
    {
      get
      {
        // A null fallback lets a missing result trigger the second lookup, whose own fallback is
        // the empty string.
        string text = this.dictionary.ClearEditor(ActivatorEditor.ConnectActivity(1120), null);

        if(text == null)
        {
          text = this.dictionary.ClearEditor(ActivatorEditor.ConnectActivity(648), "");
        }

        return text;
      }
      set
      {
        // Empty names are rejected as well as null, and both cases throw ArgumentNullException.
        if(string.IsNullOrEmpty(value))
        {
          throw new ArgumentNullException(ActivatorEditor.ConnectActivity(1127));
        }

        dictionary[PdfNames.F]  = new PdfCosString(value);
        dictionary[PdfNames.UF] = new PdfCosString(value);
      }
    }

    internal string SelectSolution
    {
      get
      {
        return this.dictionary.ClearEditor(ActivatorEditor.ConnectActivity(1144), "");
      }
      set
      {
        // Null assigns null to Desc, and any other string, including an empty one, is stored as it
        // is.
        if(value != null)
        {
          dictionary[PdfNames.Desc] = new PdfCosString(value);
        }
        else
        {
          dictionary[PdfNames.Desc] = null;
        }
      }
    }

    internal CommandInfo DisconnectMemory
    {
      get
      {
        return this.embeddedFiles;
      }
      set
      {
        this.embeddedFiles = value;

        if(this.embeddedFiles != null)
        {
          dictionary[PdfNames.EF] = this.embeddedFiles.RegisterClient;
        }
        else
        {
          dictionary[PdfNames.EF] = null;
        }
      }
    }
  }
}
