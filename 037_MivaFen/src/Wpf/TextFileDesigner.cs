/*
 * Serializes a signature dictionary as an indirect object and records stream offsets while
 * writing: where its Contents value starts and ends, and where its ByteRange value starts. These
 * offsets are exposed through JoinActivator, AddAddin and SplitPartition. When the object was
 * built from a signature, writing first stores a zero-filled Contents whose length the signature
 * reports. A fixed ByteRange value is then set before the entries are written.
 */
namespace MivaFen.Wpf
{
  using System.Collections.Generic;
  using System.ComponentModel;
  using MivaFen.Core;
  using MivaFen.Core.Cos;
  using MivaFen.DigitalSignatures;

  internal class TextFileDesigner : PdfCosDictionaryContainer
  {
    private PdfBaseDigitalSignature signature;

    private long contentsStartPosition;

    private long contentsEndPosition;

    private long byteRangePosition;

    internal TextFileDesigner(PdfBaseDigitalSignature mediaHandler)
    {
      signature = mediaHandler;
    }

    /// <summary>
    /// Copies each entry through ChangeServer, with keys validated by the string indexer, then
    /// replaces a string Contents with a ResourceTree built from its bytes.
    /// </summary>
    internal TextFileDesigner(PdfCosDictionary mediaHandler)
    {
      foreach (var key in mediaHandler.Keys)
      {
        this[key] = mediaHandler[key].ChangeServer();
      }

      var str = mediaHandler[PdfNames.Contents] as PdfCosString;
      if (str != null)
      {
        var resource = TextFileCollection.ConnectPath(str.BinaryValue);
        this[PdfNames.Contents] = new ResourceTree(resource);
      }
    }

    internal long JoinActivator
    {
      get
      {
        return contentsStartPosition;
      }
      set
      {
        contentsStartPosition = value;
      }
    }

    internal long AddAddin
    {
      get
      {
        return contentsEndPosition;
      }
      set
      {
        contentsEndPosition = value;
      }
    }

    internal long SplitPartition
    {
      get
      {
        return byteRangePosition;
      }
      set
      {
        byteRangePosition = value;
      }
    }

    /// <summary>
    /// Bypasses the base class's dirty and per-pass checks, so each call writes the object again.
    /// </summary>
    internal override void ConnectClient(ComponentTable saveContext, long objectNumber)
    {
      WriteNoCheck(saveContext, objectNumber);
      return;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void WriteNoCheck(object saveContextObj, long objectNumber)
    {
      var saveContext = saveContextObj as ComponentTable;

      if (signature != null)
      {
        // Sizes Contents from the signature so its value has the same written length as long as
        // that length does not change.
        var ckLength = signature.AttachEmulator();

        var resource = TextFileCollection.ConnectPath(new byte[ckLength]);
        this[PdfNames.Contents] = new ResourceTree(resource);
      }
      this[PdfNames.ByteRange] = new ResourceTree(MemoryInfo.BatchBuildMethod(141216));

      saveContext.ShowDockingPane[this.TestDisk] = saveContext.SelectAssistant.Position;
      PackageInvoker.AttachEmulator(saveContext.SelectAssistant, this.TestDisk);
      PackageInvoker.BatchBuildMethod(saveContext.SelectAssistant, MemoryInfo.BatchBuildMethod(610190));
      PackageInvoker.BatchBuildMethod(saveContext.SelectAssistant, MemoryInfo.BatchBuildMethod(31783));
      // Referenced containers are written as key, separator, number and a fixed suffix. Other
      // values are written inline, and the offsets are taken after the key and separator, so they
      // point at the value itself.
      foreach (KeyValuePair<PdfCosName, PdfCosObject> dictEntry in this.CloseFunction)
      {
        var reference = dictEntry.Value as PdfCosDictionaryContainer;
        if (reference != null)
        {
          PackageInvoker.BatchBuildMethod(saveContext.SelectAssistant, dictEntry.Key.Value + MemoryInfo.BatchBuildMethod(18305));
          PackageInvoker.AttachEmulator(saveContext.SelectAssistant, reference.TestDisk);
          PackageInvoker.BatchBuildMethod(saveContext.SelectAssistant, MemoryInfo.BatchBuildMethod(610203));
        }
        else
        {
          PackageInvoker.BatchBuildMethod(saveContext.SelectAssistant, dictEntry.Key.Value + MemoryInfo.BatchBuildMethod(18305));

          if (dictEntry.Key.Equals(PdfNames.ByteRange))
            SplitPartition = saveContext.SelectAssistant.Position;
          if (dictEntry.Key.Equals(PdfNames.Contents))
            JoinActivator = saveContext.SelectAssistant.Position;

          dictEntry.Value.ConnectClient(saveContext, objectNumber);

          // Taken after the Contents value is written, so AddAddin minus JoinActivator is the
          // written length of that value.
          if (dictEntry.Key.Equals(PdfNames.Contents))
            AddAddin = saveContext.SelectAssistant.Position;
        }
      }
      PackageInvoker.BatchBuildMethod(saveContext.SelectAssistant, MemoryInfo.BatchBuildMethod(609997));
      PackageInvoker.BatchBuildMethod(saveContext.SelectAssistant, MemoryInfo.BatchBuildMethod(610212));
    }
  }
}
