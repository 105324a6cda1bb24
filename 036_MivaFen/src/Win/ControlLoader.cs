/*
 * Wraps a PdfCosStream and exposes its decoded bytes, a subtype string and two dates kept in a
 * Params sub-dictionary. Setting the bytes compresses them through Filter.FindComponent, marks the
 * stream FlateDecode, and records the raw length. It also stamps the modification date with the
 * current time, so assigning RegisterClient changes DisconnectMemory too. Each setter that writes
 * into Params creates that dictionary first if it is missing.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Win
{
  [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly"),
   SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]
  internal class ControlLoader
  {
    private PdfCosStream stream;

    internal ControlLoader()
    {
      this.stream = new PdfCosStream();
    }

    internal ControlLoader(PdfCosStream stream)
    {
      this.stream = stream;
    }

    internal PdfCosStream ConnectActivity
    {
      get
      {
        return this.stream;
      }
    }

    internal byte[] RegisterClient
    {
      get
      {
        // The decoded stream is cast with as to PdfBlockStream so that its bytes can be copied
        // out.
        return (this.stream.DecodedStream as PdfBlockStream).ToArray();
      }
      set
      {
        if(value == null)
        {
          throw new ArgumentNullException(ActivatorEditor.ConnectActivity(1037), ActivatorEditor.ConnectActivity(1054));
        }

        this.stream.InternalStream = Filter.FindComponent(new MemoryStream(value));
        this.stream[PdfNames.Filter] = PdfNames.FlateDecode;
        // DL and Params/Size both record the uncompressed length. For example, a 1,000-byte array
        // stores 1000 however small the compressed data turns out to be.
        this.stream[PdfNames.DL] = new PdfCosNumber((double)value.Length);
        PdfCosDictionary pdfCosDictionary = this.stream[PdfNames.Params] as PdfCosDictionary;

        if(pdfCosDictionary == null)
        {
          pdfCosDictionary = new PdfCosDictionary();
          this.stream[PdfNames.Params] = pdfCosDictionary;
        }

        pdfCosDictionary[PdfNames.Size] = new PdfCosNumber((double)value.Length);
        // Goes through the DisconnectMemory setter, so the time is written as a formatted string
        // into Params.
        this.DisconnectMemory = DateTime.Now;
      }
    }

    internal string OrderDockingPane
    {
      get
      {
        string text = this.stream.ClearEditor(ActivatorEditor.ConnectActivity(1103), "");

        // An empty value is returned as it is. Otherwise the first character is dropped before the
        // conversion.
        if(text.Length > 0)
        {
          text = PaneAttribute.GenerateToolbar(text.Substring(1));
        }

        return text;
      }
      set
      {
        string text = PaneAttribute.DisconnectMemory(value);
        // The subtype is stored as a name made of a fixed prefix string followed by the value as
        // passed in.
        this.stream[PdfNames.Subtype] = new PdfCosName(ActivatorEditor.ConnectActivity(525) + value);
      }
    }

    internal DateTime SelectSolution
    {
      get
      {
        // DateTime.MinValue is the result when Params is missing or the entry comes back empty.
        DateTime result = DateTime.MinValue;
        PdfCosDictionary pdfCosDictionary = this.stream[PdfNames.Params] as PdfCosDictionary;

        if(pdfCosDictionary != null)
        {
          string text = pdfCosDictionary.ClearEditor(ActivatorEditor.ConnectActivity(914), "");

          if(text != "")
          {
            result = RegistryCollection.BatchBuildDatabase(text);
          }
        }

        return result;
      }
      set
      {
        PdfCosDictionary pdfCosDictionary = this.stream[PdfNames.Params] as PdfCosDictionary;

        if(pdfCosDictionary == null)
        {
          pdfCosDictionary = new PdfCosDictionary();
          this.stream[PdfNames.Params] = pdfCosDictionary;
        }

        // The date is written as text formatted by RegistryCollection.ReduceGroup. The getter
        // parses such text with RegistryCollection.BatchBuildDatabase.
        pdfCosDictionary[PdfNames.CreationDate] = new PdfCosString(RegistryCollection.ReduceGroup(value));
      }
    }

    public DateTime DisconnectMemory
    {
      get
      {
        DateTime result = DateTime.MinValue;
        PdfCosDictionary pdfCosDictionary = this.stream[PdfNames.Params] as PdfCosDictionary;

        if(pdfCosDictionary != null)
        {
          string text = pdfCosDictionary.ClearEditor(ActivatorEditor.ConnectActivity(941), "");

          if(text != "")
          {
            result = RegistryCollection.BatchBuildDatabase(text);
          }
        }

        return result;
      }
      set
      {
        PdfCosDictionary pdfCosDictionary = this.stream[PdfNames.Params] as PdfCosDictionary;

        if(pdfCosDictionary == null)
        {
          pdfCosDictionary = new PdfCosDictionary();
          this.stream[PdfNames.Params] = pdfCosDictionary;
        }

        pdfCosDictionary[PdfNames.ModDate] = new PdfCosString(RegistryCollection.ReduceGroup(value));
      }
    }
  }
}
