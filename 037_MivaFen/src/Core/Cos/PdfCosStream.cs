/*
 * Keeps a PDF stream object as a COS dictionary plus raw bytes held in internalStream. The bytes
 * are filled through Stream, InternalStream or SetStreamContent, which encodes with Flate or LZW
 * and sets the Filter entry. DecodedStream runs the bytes back through the filter chain that
 * Filter.ConnectTemplate collects. On save, ConnectClient decides whether to write, and
 * WriteNoCheck runs the bytes through Encrypt, stores their length, records the object's offset,
 * writes the object through ViewCommand and then the data. The saveContextID that WriteNoCheck
 * stamps is what stops a second write in the same session.
 */
using MivaFen.Core.Filters;
using MivaFen.Wpf;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;

namespace MivaFen.Core.Cos {
  public class PdfCosStream : PdfCosDictionaryContainer {

    #region proprties

    /// <summary>
    /// Works on a clone, so in normal mode internalStream is not moved and decoding starts at 0. In
    /// queued mode (CloseStub) the clone starts at internalStream's current position, and
    /// afterwards internalStream is moved to where decoding stopped, so the next read continues
    /// from there. Filter.ConnectTemplate receives this object and two empty arrays, which
    /// BatchBuildMethod then takes as the filters and their parameters.
    /// </summary>
    public PdfStream DecodedStream {
      get {
        if (internalStream == null) return null;
        PdfStream dataStream = internalStream.Clone();

        if (!queueOutput) dataStream.Position = 0;
        var filters = new PdfCosArray();
        var parameters = new PdfCosArray();

        Filter.ConnectTemplate(this, filters, parameters);

        if (queueOutput) dataStream.Position = internalStream.Position;
        PdfStream resultStream = MivaFen.Core.Filters.Filter.BatchBuildMethod(dataStream, filters, parameters, queueOutput);
        if (queueOutput) internalStream.Position = dataStream.Position;
        return resultStream;
      }
    }

    public byte[] Stream {
      get {
        if (internalStream == null) return null;
        return (internalStream as PdfBlockStream).ToArray();
      }
      // Setting writes the bytes into a fresh PdfBlockStream that replaces the old content; null
      // drops the content entirely.
      set {
        if (value != null) {
          internalStream = new PdfBlockStream();
          internalStream.Write(value, 0, value.Length);
        } else {
          internalStream = null;
        }
      }
    }

    #endregion

    #region public

    
    public PdfCosStream() {
    }

    
    internal PdfCosStream(Dictionary<PdfCosName, PdfCosObject> cosPropertiesMap)
      : base(cosPropertiesMap) {
    }

    /// <summary>
    /// Sets stream content.
    /// </summary>
    public void SetStreamContent(System.IO.Stream sourceStream, PdfFilterType pdfFilter) {
      if (sourceStream == null) throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(610447));
      // Only FlateDecode and LZWDecode are handled; any other value leaves both the Filter entry
      // and the content as they were.
      switch (pdfFilter) {
        case PdfFilterType.FlateDecode:
          this[PdfNames.Filter] = PdfNames.FlateDecode;
          this.InternalStream = Filter.SelectAssistant(sourceStream);
          break;
        case PdfFilterType.LZWDecode:
          this[PdfNames.Filter] = PdfNames.LZWDecode;
          var lzwFilter = new LzwFilter(new PdfCosDictionary());
          PdfBlockStream stream = new PdfBlockStream();
          lzwFilter.Encode(sourceStream, stream);
          this.InternalStream = stream;
          break;
      }
    }

    public override string ToString() {
      return string.Format(CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(609686), new object[] { TestDisk, SequenceNumber, base.ToString() });
    }

    #endregion

    #region internal

    internal override void ConnectClient(ComponentTable replicationSession, long repeatCount) {
      // Writes when BatchBuildDomain is set, when the session's EditToolbar flag is off, or when
      // QuoteSymbol differs from TestDisk. Even then, it is skipped if WriteNoCheck already
      // stamped this session's CloseConnection, so one save writes it once.
      if (BatchBuildDomain || (!replicationSession.EditToolbar || QuoteSymbol != TestDisk)) {
        if (replicationSession.CloseConnection != saveContextID)
          this.WriteNoCheck(replicationSession, repeatCount);
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public PdfStream InternalStream {
      get { return internalStream; }
      set { internalStream = value; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void WriteNoCheck(object saveContextObj, long objectNumber) {
      ComponentTable context = saveContextObj as ComponentTable;
      this.saveContextID = context.CloseConnection;
      PdfStream internalStreamDecrypted = internalStream;
      if (internalStreamDecrypted != null) {
        // Unless ReplaceFile is an ImageInvoker, the bytes are run through Encrypt with
        // (int)TestDisk and 0. The result goes only into the local, and the internalStream field
        // is not reassigned.
        if (!(context.ReplaceFile is ImageInvoker)) {
          internalStreamDecrypted = internalStreamDecrypted.Encrypt(context.ReplaceFile, (int)TestDisk, 0);
        }
        // Set before ViewCommand runs, so the length entry matches the possibly encrypted bytes
        // written below rather than the stored ones.
        this[MemoryInfo.BatchBuildMethod(450191)] = new PdfCosNumber(internalStreamDecrypted.Length);
      }

      context.ShowDockingPane[TestDisk] = context.SelectAssistant.Position;
      PackageInvoker.AttachEmulator(context.SelectAssistant, new long[] { TestDisk });
      context.SelectAssistant.Write(PdfCosObject.userDataCollection, 0, PdfCosObject.filterDisposed);

      ViewCommand(context, TestDisk);

      if (internalStreamDecrypted != null) {
        context.SelectAssistant.Write(PdfCosObject.activeLine, 0, PdfCosObject.propStoreMap);
        if (internalStreamDecrypted.Length > 0) {
          internalStreamDecrypted.WriteTo(context.SelectAssistant);
        } else {
          // For empty content the output steps back one byte, so the next write overwrites the
          // last byte written just before.
          var position = context.SelectAssistant.Seek(-1, SeekOrigin.Current);
        }
        context.SelectAssistant.Write(PdfCosObject.rootSession, 0, PdfCosObject.nameDisposed);
      }
      context.SelectAssistant.Write(PdfCosObject.childCategory, 0, PdfCosObject.rootKeywords);
    }

    /// <summary>
    /// Streams match only when both hold content of equal length and the base comparison agrees;
    /// bytes are not compared here. Two streams without content never match, and lengths 10 and 12
    /// return false before the dictionaries are looked at.
    /// </summary>
    protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch) {
      PdfCosStream objStream = objectToMatch as PdfCosStream;
      if (objStream == null) return false;
      if (objStream.InternalStream != null) {
        if (this.InternalStream != null) {
          if (objStream.InternalStream.Length != this.InternalStream.Length) {
            return false;
          }
        } else {
          return false;
        }
      } else {
        return false;
      }
      return base.IsLogicalMatch(objectToMatch);
    }

    #endregion

    #region private fields

    private bool formatNarrow;
    private bool geometryFormat;
    /// <summary>
    /// Exposed as CloseStub; when true, DecodedStream reads on from internalStream's current
    /// position and advances it.
    /// </summary>
    private bool queueOutput;
    private long quotationInformation;
    private PdfStream internalStream;
    
    internal bool PrintAspect { get { return formatNarrow; } set { formatNarrow = value; } }
    internal bool BuildTeltanex { get { return geometryFormat; } set { geometryFormat = value; } }
    internal bool CloseStub { get { return queueOutput;} set { queueOutput = value; } }
    internal long SearchForm { get { return quotationInformation; } set { quotationInformation = value; } }
    #endregion
  }
}
