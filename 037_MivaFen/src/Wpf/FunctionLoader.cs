/*
 * Wraps a caller-supplied Stream as a PDF stream object whose Length is filled in while it is
 * written. WriteNoCheck records the object's offset, writes the surrounding bytes and passes the
 * source to the lineLength delegate. It then sets the Length entry to the number of bytes that
 * delegate produced. DisposeProcess writes the object at most once per LoadView value.
 */
using System.ComponentModel;
using System.Globalization;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
  internal class FunctionLoader : PdfCosStream
  {
    protected Stream rootKeywords;

    private bool uriInstance;

    internal DiskList lineLength;

    internal FunctionLoader(Stream activeCancel, bool optionsHandle)
    {
      rootKeywords = activeCancel;
      uriInstance = optionsHandle;
      // WriteNoCheck casts this entry back to AspectSettings holding a PdfCosNumber, so it must
      // keep this shape.
      AspectSettings patternHandle = new AspectSettings(new PdfCosNumber());
      this[PdfNames.Length] = patternHandle;
    }

    internal bool ShowTextFile
    {
      get { return uriInstance; }
      set { uriInstance = value; }
    }

    public override string ToString()
    {
      return string.Format(CultureInfo.InvariantCulture, StubEventArgs.RebuildConfig(609370), ReduceCondition, SequenceNumber, base.ToString());
    }

    internal override void DisposeProcess(ToolbarHelper activeCancel, long optionsHandle)
    {
      // Writes when RegisterTreeNode is set or UnregisterProcess is false, and only if this
      // LoadView has not already written it.
      if (RegisterTreeNode || !activeCancel.UnregisterProcess)
      {
        if (activeCancel.LoadView != saveContextID)
          WriteNoCheck(activeCancel, optionsHandle);
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void WriteNoCheck(object saveContextObj, long objectNumber)
    {
      var processSet = saveContextObj as ToolbarHelper;

      saveContextID = processSet.LoadView;

      // Records the offset before any bytes, so the entry points at the object's start.
      processSet.ChangeActivity[ReduceCondition] = processSet.FormatResource.Position;

      AssemblyResolver.DeleteBookmark(processSet.FormatResource, new long[] { ReduceCondition });

      processSet.FormatResource.Write(currentHandler, 0, fontLength);

      SelectEditor(processSet, ReduceCondition);

      processSet.FormatResource.Write(uriCollection, 0, valuesInstance);

      long isValid = processSet.FormatResource.Position;

      // With no delegate, both positions match and Length becomes zero.
      if (lineLength != null)
        lineLength(rootKeywords, processSet, ReduceCondition);

      long dockStack = processSet.FormatResource.Position;

      processSet.FormatResource.Write(childManager, 0, previousLock);

      processSet.FormatResource.Write(wrapperAvailable, 0, generatorInstance);

      ((this[PdfNames.Length] as AspectSettings).RegisterContext as PdfCosNumber).Value = dockStack - isValid;

      // The source is disposed only when the constructor flag or ShowTextFile says this object
      // owns it.
      if (uriInstance)
        rootKeywords.Dispose();
    }
  }
}
