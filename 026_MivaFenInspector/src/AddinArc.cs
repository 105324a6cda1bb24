/*
 * Holds one image record's settings and data, writes that data to a stream, and fills spans of
 * pixels in its buffer. LoadReference is the writing entry point. Depending on the mode it copies
 * categoryEnabled out unchanged, passes it to QuoteComponent for an OptionsTable encoder, or
 * passes it to ChangeDomain for a ContextEventArgs exporter. Both helpers read the size fields
 * lastPropStore and childVariable, the component count sessionEnabled and the colour description
 * dataHeader. ClearResource and the span writers reached through ResolveImage and SelectIcon write
 * the four fill bytes straight into the buffer of categoryEnabled, which must be a CommandQueue.
 * StubToken exposes a list of these records as a read-only collection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace MivaFen.Inspector {
  public class StubDictionary {
    /// <summary>
    /// Keyed store, read by index with SelectionLoader keys and queried through SaveMemory, that
    /// decides the CopyMethod result and the format QuoteComponent passes to its encoder.
    /// </summary>
    WindowType lineAvailable;
    bool managerInitialized;
    TextFileStream activeMessage;
    /// <summary>
    /// Number of columns per row: the pixel loops run column from their start up to this value, and
    /// the span writers multiply it by the row index to find a row's first byte.
    /// </summary>
    int lastPropStore;
    /// <summary>
    /// Number of rows: the pixel loops run row up to this value, and the masking loop covers
    /// lastPropStore times this many pixels.
    /// </summary>
    int childVariable;
    double messageCollection;
    double activeManager;
    double addressAvailable;
    double lockMap;
    string rootUri;
    ActionList[] currentName;

    /// <summary>
    /// The record's data: LoadReference writes it out, and ClearResource and the span writers cast
    /// it to CommandQueue and write into its buffer.
    /// </summary>
    TeltanexManager categoryEnabled;
    /// <summary>
    /// Optional second record; ChangeDomain reads its data as a per-pixel mask byte only when its
    /// size matches this record's size.
    /// </summary>
    StubDictionary childAddress;
    /// <summary>
    /// Bounds that ChangeDomain compares pixel channels against to choose each pixel's alpha byte,
    /// and whose presence and length also decide applyColorKey.
    /// </summary>
    int[] logHeader;
    /// <summary>
    /// Component count per pixel: it picks the fill pattern in ClearResource, is multiplied into
    /// the span width in SelectIcon, and is passed to each writer as ProcessMenu.
    /// </summary>
    int sessionEnabled;
    /// <summary>
    /// Colour description: gives the colour-space kind (ResolveNetwork), the number of input bytes
    /// per pixel (SelectMenuItem) and the AddAssembly conversion the write paths use.
    /// </summary>
    SolutionOptions dataHeader;

    byte[] categorySet;
    /// <summary>
    /// Four fill bytes that make up the colour value ClearResource and the span writers store, in
    /// order nextWrapper, managerEnabled, idAvailable, rootWindow; the writers use one, three or
    /// four of them.
    /// </summary>
    byte nextWrapper;
    byte managerEnabled;
    byte idAvailable;
    byte rootWindow;
    internal StubDictionary() {
      // All four fill bytes start with the same value, so a freshly built record fills with a
      // single repeated byte until they are set.
      this.rootWindow = this.idAvailable = this.managerEnabled = this.nextWrapper = (byte)PaneManagerContextEditor.SaveLine(2630529);
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public StubDictionary(StubDictionary lineAvailable) : this() {
      this.lineAvailable = (WindowType)lineAvailable.lineAvailable;
      this.managerInitialized = lineAvailable.managerInitialized;
      this.activeMessage = lineAvailable.activeMessage;
      this.lastPropStore = lineAvailable.lastPropStore;
      this.childVariable = lineAvailable.childVariable;
      this.messageCollection = lineAvailable.messageCollection;
      this.activeManager = lineAvailable.activeManager;
      this.addressAvailable = lineAvailable.addressAvailable;
      this.lockMap = lineAvailable.lockMap;
      this.rootUri = lineAvailable.rootUri;
      this.currentName = lineAvailable.currentName;
      // Takes the result of SelectProcess() on the source's data instead of the field itself; a
      // source whose categoryEnabled is null makes this line throw NullReferenceException.
      this.categoryEnabled = lineAvailable.categoryEnabled.SelectProcess();
      this.sessionEnabled = lineAvailable.sessionEnabled;
      this.dataHeader = lineAvailable.dataHeader;
      this.logHeader = lineAvailable.logHeader;
      // The child record is copied by calling this constructor again, so a chain of child records
      // is copied to its full depth.
      if (lineAvailable.childAddress != null) {
        this.childAddress = new StubDictionary(lineAvailable.childAddress);
      }
    }

    public WindowType DisableAssistant {
      get { return (this.lineAvailable); }
      internal set { this.lineAvailable = value; }
    }
    public bool AddAssembly {
      get { return (this.managerInitialized); }
      internal set { this.managerInitialized = value; }
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool CopyMethod {
      // Starts from a default value and returns StubResolver.AddMethod instead only when the entry
      // stored under SelectionLoader.wrapperCount is a StubResolver; any other type or a null
      // entry keeps the default.
      get {
        bool result = PaneManagerContextEditor.SaveLine(2629477) != 0;
        StubResolver resolver = (this.lineAvailable[SelectionLoader.wrapperCount] as StubResolver);
        if (resolver != null) {
          result = resolver.AddMethod;
        }
        return (result);
      }
    }
    public TextFileStream DisposeGroup {
      get { return (this.activeMessage); }
      internal set { this.activeMessage = value; }
    }
    public int SaveAspect {
      get { return (this.lastPropStore); }
      internal set { this.lastPropStore = value; }
    }
    public int OrderComponent {
      get { return (this.childVariable); }
      internal set { this.childVariable = value; }
    }
    public double ExitToolbar {
      get { return (this.messageCollection); }
      internal set { this.messageCollection = value; }
    }
    public double EditBuilder {
      get { return (this.activeManager); }
      internal set { this.activeManager = value; }
    }
    public double FreeView {
      get { return (this.addressAvailable); }
      internal set { this.addressAvailable = value; }
    }
    public double RemoveGroup {
      get { return (this.lockMap); }
      internal set { this.lockMap = value; }
    }
    public string ShowConnection {
      get { return (this.rootUri); }
      internal set { this.rootUri = value; }
    }
    public ActionList[] SelectProcess {
      get { return (this.currentName); }
      // Setting the array also recomputes ExitToolbar and EditBuilder. Each is the square root of
      // a sum of two products of differences, SaveLine values in one product and RebuildAddin
      // values in the other, taken from fixed positions in the array. Earlier values set through
      // those two properties are overwritten. A null array, or one too short for those positions,
      // makes the setter throw.
      internal set {
        this.currentName = value;
        this.messageCollection = Math.Sqrt(((this.currentName[PaneManagerContextEditor.SaveLine(2629481)].SaveLine - this.currentName[PaneManagerContextEditor.SaveLine(2629485)].SaveLine)
          * (this.currentName[PaneManagerContextEditor.SaveLine(2629489)].SaveLine - this.currentName[PaneManagerContextEditor.SaveLine(2629493)].SaveLine))
          + ((this.currentName[PaneManagerContextEditor.SaveLine(2629497)].RebuildAddin - this.currentName[PaneManagerContextEditor.SaveLine(2629501)].RebuildAddin)
          * (this.currentName[PaneManagerContextEditor.SaveLine(2629505)].RebuildAddin - this.currentName[PaneManagerContextEditor.SaveLine(2629509)].RebuildAddin)));
        this.activeManager = Math.Sqrt(((this.currentName[PaneManagerContextEditor.SaveLine(2629513)].SaveLine - this.currentName[PaneManagerContextEditor.SaveLine(2629517)].SaveLine)
          * (this.currentName[PaneManagerContextEditor.SaveLine(2629521)].SaveLine - this.currentName[PaneManagerContextEditor.SaveLine(2629525)].SaveLine))
          + ((this.currentName[PaneManagerContextEditor.SaveLine(2629529)].RebuildAddin - this.currentName[PaneManagerContextEditor.SaveLine(2629533)].RebuildAddin)
          * (this.currentName[PaneManagerContextEditor.SaveLine(2629537)].RebuildAddin - this.currentName[PaneManagerContextEditor.SaveLine(2629541)].RebuildAddin)));
      }
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public TeltanexManager DetachVector {
      get { return (this.categoryEnabled); }
      set { this.categoryEnabled = value; }
    }
    public StubDictionary BuildBitmap {
      get { return (this.childAddress); }
      internal set { this.childAddress = value; }
    }
    public int[] CloneMenuItem {
      get { return (this.logHeader); }
      internal set { this.logHeader = value; }
    }
    public int DetachRegistry {
      get { return (this.sessionEnabled); }
      internal set { this.sessionEnabled = value; }
    }
    public SolutionOptions ResolveNetwork {
      get { return (this.dataHeader); }
      internal set { this.dataHeader = value; }
    }
    public byte[] ViewVector {
      get { return (this.categorySet); }
      internal set { this.categorySet = value; }
    }

    /// <summary>
    /// Writes the record's data to the stream in the format chosen by the mode argument. Any mode
    /// the switch does not list writes nothing. In every completed call the Position of this
    /// record's own data is reset at the end, even when another record's data was the one written.
    /// </summary>
    public void LoadReference(System.IO.Stream lineAvailable, ProcessScope managerInitialized) {
      // Without data there is nothing to write, so the call fails before it touches the stream.
      if (this.categoryEnabled == null) {
        throw new InvalidOperationException(IconConverterContextEditor.NavigateXmlFile(651250));
      }
      // One mode value skips all checks and copies the data unchanged through WriteTo.
      if ((int)managerInitialized == PaneManagerContextEditor.SaveLine(2629545)) {
        this.categoryEnabled.WriteTo(lineAvailable);
      }
      else {
        TeltanexManager source = this.categoryEnabled;
        // Depending on activeMessage, the data source can be swapped for the DetachVector of the
        // record AddinLoader.OrderPartition returns for lineAvailable. Only the modes handled in
        // the switch below use the swapped source.
        if ((int)this.activeMessage == PaneManagerContextEditor.SaveLine(2629549)
          ? (byte)PaneManagerContextEditor.SaveLine(2629557) != 0
          : (int)this.activeMessage == PaneManagerContextEditor.SaveLine(2629553)) {
          StubDictionary original = AddinLoader.OrderPartition(this.lineAvailable);
          source = original.DetachVector;
        }
        switch (managerInitialized) {
          // This mode writes the chosen source unchanged. The three modes below go through the
          // encoder path and carry their numeric value along, and the last listed mode goes
          // through the exporter path.
          case ProcessScope.messageCollection:
            source.WriteTo(lineAvailable);
            break;
          case ProcessScope.lineAvailable:
          case ProcessScope.managerInitialized:
          case ProcessScope.activeMessage:
            this.QuoteComponent(source, lineAvailable, (int)managerInitialized);
            break;
          case ProcessScope.lastPropStore:
            this.ChangeDomain(source, lineAvailable);
            break;
        }
      }
      // The reset happens after any of the branches, so the next reader of categoryEnabled starts
      // from the same fixed position whatever was written.
      this.categoryEnabled.Position = (long)PaneManagerContextEditor.SaveLine(2629561);
    }
    /// <summary>
    /// Writes the image through an OptionsTable encoder. The first branch passes the data through
    /// Group4Encoder and re-encodes it. Otherwise the raw samples are written, converted first when
    /// the colour space has no direct encoder setting.
    /// </summary>
    void QuoteComponent(TeltanexManager lineAvailable, System.IO.Stream managerInitialized, int activeMessage) {
      // The colour-space kind starts from a default and is replaced by dataHeader's kind. One kind
      // means dataHeader wraps another description, so it is cast to EditorManager and its
      // CleanComponent's kind is used; a dataHeader of another type makes that cast yield null and
      // the call throw.
      PaneLoader colorSpace = (PaneLoader)PaneManagerContextEditor.SaveLine(2629565);
      if (this.dataHeader != null) {
        colorSpace = this.dataHeader.ResolveNetwork;
      }
      if ((int)colorSpace == PaneManagerContextEditor.SaveLine(2629569)) {
        colorSpace = ((this.dataHeader as EditorManager).CleanComponent.ResolveNetwork);
      }
      // Whether the re-encoding branch runs depends on sessionEnabled and, for one component
      // count, on the resolved colour-space kind.
      if (this.sessionEnabled != PaneManagerContextEditor.SaveLine(2629573)
        ? (byte)PaneManagerContextEditor.SaveLine(2629581) != 0
        : (int)colorSpace == PaneManagerContextEditor.SaveLine(2629577)) {
        Group4Encoder decoder = new Group4Encoder(this.lastPropStore, this.childVariable, lineAvailable, PaneManagerContextEditor.SaveLine(2629585) != 0);
        TeltanexManager decoded = decoder.Encode();
        short format = (short)PaneManagerContextEditor.SaveLine(2629589);
        // The format code comes from lineAvailable.SaveMemory when an entry exists under
        // sessionPosition. Otherwise it comes from an AddinHelper stored under windowToken, and if
        // neither is present the default stays.
        if (this.lineAvailable[SelectionLoader.sessionPosition] != null) {
          format = (short)(this.lineAvailable.SaveMemory(IconConverterContextEditor.NavigateXmlFile(501756), PaneManagerContextEditor.SaveLine(2629593) != 0) ? PaneManagerContextEditor.SaveLine(2629601) : PaneManagerContextEditor.SaveLine(2629597));
        }
        else {
          AddinHelper filter = this.lineAvailable[SelectionLoader.windowToken] as AddinHelper;
          if (filter != null) {
            format = (short)(filter.SaveMemory(IconConverterContextEditor.NavigateXmlFile(499237), PaneManagerContextEditor.SaveLine(2629605) != 0) ? PaneManagerContextEditor.SaveLine(2629613) : PaneManagerContextEditor.SaveLine(2629609));
          }
        }
        // The encoder gets the Group4Encoder output rather than the original data, with the same
        // size and component count.
        OptionsTable encoder = new OptionsTable(this.lastPropStore, this.childVariable, decoded);
        encoder.ProcessMenu = this.sessionEnabled;
        encoder.SaveAspect = format;
        encoder.OrderComponent(managerInitialized, PaneManagerContextEditor.SaveLine(2629617), activeMessage, PaneManagerContextEditor.SaveLine(2629621));
      }
      else {
        OptionsTable writer = new OptionsTable(this.lastPropStore, this.childVariable, lineAvailable);
        writer.ProcessMenu = this.sessionEnabled;
        // This branch reads dataHeader directly, so it needs a non-null dataHeader and uses its
        // own kind, not the kind resolved above.
        PaneLoader kind = this.dataHeader.ResolveNetwork;
        // The kind is shifted by a base value so the cases are offsets. For example a kind equal
        // to base + 2 or base + 3 shares one setting, and base + 7 takes the indexed path.
        switch ((int)kind - PaneManagerContextEditor.SaveLine(2629625)) {
          case 0:
          case 4:
            writer.SaveAspect = (short)PaneManagerContextEditor.SaveLine(2629629);
            break;
          case 2:
          case 3:
            writer.SaveAspect = (short)PaneManagerContextEditor.SaveLine(2629633);
            break;
          case 7:
            writer.SaveAspect = (short)PaneManagerContextEditor.SaveLine(2629637);
            // For the indexed kind, ControlAttribute.OrderComponent runs before FreeActivator is
            // read, and its result is handed to the writer as CopyMethod.
            ControlAttribute indexed = this.dataHeader as ControlAttribute;
            indexed.OrderComponent();
            writer.CopyMethod = indexed.FreeActivator;
            break;
          case 1:
            writer.SaveAspect = (short)PaneManagerContextEditor.SaveLine(2629641);
            break;
          default:
            // Any other kind is converted pixel by pixel into a new DirectoryContext, which the
            // writer then receives through SelectMenuItem in place of the raw data.
            DirectoryContext converted = new DirectoryContext();
            byte[] pixel = new byte[PaneManagerContextEditor.SaveLine(2629645)];
            byte[] components = new byte[this.dataHeader.SelectMenuItem];
            double[] values = new double[this.dataHeader.SelectMenuItem];
            for (int row = PaneManagerContextEditor.SaveLine(2629649); row < this.childVariable; row += PaneManagerContextEditor.SaveLine(2629697)) {
              for (int column = PaneManagerContextEditor.SaveLine(2629653); column < this.lastPropStore; column += PaneManagerContextEditor.SaveLine(2629693)) {
                // Each pixel takes SelectMenuItem bytes from the source. For example, three
                // components on a 4 by 2 image gives eight reads of three bytes.
                lineAvailable.Read(components, PaneManagerContextEditor.SaveLine(2629657), components.Length);
                for (int k = PaneManagerContextEditor.SaveLine(2629661); k < values.Length; k += PaneManagerContextEditor.SaveLine(2629673)) {
                  // Each byte is divided by the AttachDrive value into a double, and
                  // dataHeader.AddAssembly turns these doubles into the output pixel buffer.
                  values[k] = components[k] / PaneManagerContextEditor.AttachDrive(2629665);
                }
                this.dataHeader.AddAssembly(values, PaneManagerContextEditor.SaveLine(2629677), pixel, PaneManagerContextEditor.SaveLine(2629681));
                converted.Write(pixel, PaneManagerContextEditor.SaveLine(2629685), PaneManagerContextEditor.SaveLine(2629689));
              }
            }
            // The converted data's position is reset before it is handed over, so the writer reads
            // it from that fixed position rather than from where the last write ended.
            converted.Position = (long)PaneManagerContextEditor.SaveLine(2629701);
            writer.SelectMenuItem = converted;
            writer.SaveAspect = (short)PaneManagerContextEditor.SaveLine(2629705);
            break;
        }
        writer.OrderComponent(managerInitialized, PaneManagerContextEditor.SaveLine(2629709), activeMessage, PaneManagerContextEditor.SaveLine(2629713));
      }
    }
    /// <summary>
    /// Writes the data through a ContextEventArgs exporter and attaches per-pixel alpha where it
    /// can. The alpha comes from childAddress as a mask, or it is computed from the logHeader
    /// bounds when applyColorKey stays set. Kinds outside the exporter's accepted set are first
    /// converted through dataHeader.AddAssembly.
    /// </summary>
    void ChangeDomain(TeltanexManager lineAvailable, System.IO.Stream managerInitialized) {
      bool applyColorKey = PaneManagerContextEditor.SaveLine(2629717) != 0;
      TeltanexManager softMask = null;
      // The child record is used as a mask only when its column and row counts match this record's
      // counts; its DetachRegistry then decides whether it qualifies.
      if (this.childAddress != null
        && (this.childAddress.SaveAspect == this.SaveAspect && this.childAddress.OrderComponent == this.OrderComponent
          ? this.childAddress.DetachRegistry == PaneManagerContextEditor.SaveLine(2629721)
          : (byte)PaneManagerContextEditor.SaveLine(2629725) != 0)) {
        // The mask is read one byte per pixel with ReadByte, so its position is reset before the
        // loops start reading it.
        softMask = this.childAddress.categoryEnabled;
        softMask.Position = (long)PaneManagerContextEditor.SaveLine(2629729);
        applyColorKey = PaneManagerContextEditor.SaveLine(2629733) != 0;
      }
      // Whether the bound comparison stays enabled depends on logHeader: null, and a length below
      // a fixed threshold, each lead to a fixed outcome for applyColorKey.
      if (this.logHeader == null
        ? (byte)PaneManagerContextEditor.SaveLine(2629745) != 0
        : (this.logHeader.Length < PaneManagerContextEditor.SaveLine(2629737) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2629741)) {
        applyColorKey = PaneManagerContextEditor.SaveLine(2629749) != 0;
      }
      PaneLoader colorSpace = (PaneLoader)PaneManagerContextEditor.SaveLine(2629753);
      if (this.dataHeader != null) {
        colorSpace = this.dataHeader.ResolveNetwork;
      }
      if ((int)colorSpace == PaneManagerContextEditor.SaveLine(2629757)) {
        colorSpace = ((this.dataHeader as EditorManager).CleanComponent.ResolveNetwork);
      }
      // A small set of colour-space kinds, plus one further kind tested on its own, goes to the
      // exporter with the data left in its own format. All other kinds are converted first in the
      // else branch.
      if (((int)colorSpace == PaneManagerContextEditor.SaveLine(2629761) || (int)colorSpace == PaneManagerContextEditor.SaveLine(2629765)
          || (int)colorSpace == PaneManagerContextEditor.SaveLine(2629769) || (int)colorSpace == PaneManagerContextEditor.SaveLine(2629773))
        ? (byte)PaneManagerContextEditor.SaveLine(2629781) != 0
        : (int)colorSpace == PaneManagerContextEditor.SaveLine(2629777)) {
        // The masking pass runs only when dataHeader is set and applyColorKey holds, and then only
        // for particular dataHeader kinds.
        if (this.dataHeader != null && applyColorKey
          ? ((int)this.dataHeader.ResolveNetwork == PaneManagerContextEditor.SaveLine(2629785)
            ? (byte)PaneManagerContextEditor.SaveLine(2629793) != 0
            : (int)this.dataHeader.ResolveNetwork == PaneManagerContextEditor.SaveLine(2629789))
          : (byte)PaneManagerContextEditor.SaveLine(2629797) != 0) {
          byte[] pixel = new byte[PaneManagerContextEditor.SaveLine(2629801)];
          lineAvailable.Position = (long)PaneManagerContextEditor.SaveLine(2629805);
          DirectoryContext masked = new DirectoryContext();
          // The loop visits lastPropStore times childVariable pixels. Each read fills the pixel
          // buffer with a fixed number of bytes, and the alpha slot is then overwritten.
          for (int i = PaneManagerContextEditor.SaveLine(2629809); i < this.lastPropStore * this.childVariable; i += PaneManagerContextEditor.SaveLine(2629897)) {
            lineAvailable.Read(pixel, PaneManagerContextEditor.SaveLine(2629813), PaneManagerContextEditor.SaveLine(2629817));
            if (softMask != null) {
              pixel[PaneManagerContextEditor.SaveLine(2629821)] = (byte)softMask.ReadByte();
            }
            else {
              byte alpha = (byte)PaneManagerContextEditor.SaveLine(2629825);
              // Each channel is compared with a pair of logHeader entries. The default alpha byte
              // is replaced by the other value only when all of these range tests hold.
              if (pixel[PaneManagerContextEditor.SaveLine(2629829)] >= this.logHeader[PaneManagerContextEditor.SaveLine(2629833)]
                && pixel[PaneManagerContextEditor.SaveLine(2629837)] <= this.logHeader[PaneManagerContextEditor.SaveLine(2629841)]
                && pixel[PaneManagerContextEditor.SaveLine(2629845)] >= this.logHeader[PaneManagerContextEditor.SaveLine(2629849)]
                && pixel[PaneManagerContextEditor.SaveLine(2629853)] <= this.logHeader[PaneManagerContextEditor.SaveLine(2629857)]
                && pixel[PaneManagerContextEditor.SaveLine(2629861)] >= this.logHeader[PaneManagerContextEditor.SaveLine(2629865)]
                ? (pixel[PaneManagerContextEditor.SaveLine(2629869)] > this.logHeader[PaneManagerContextEditor.SaveLine(2629873)] ? 1 : 0) == PaneManagerContextEditor.SaveLine(2629877)
                : (byte)PaneManagerContextEditor.SaveLine(2629881) != 0) {
                alpha = (byte)PaneManagerContextEditor.SaveLine(2629885);
              }
              pixel[PaneManagerContextEditor.SaveLine(2629889)] = alpha;
            }
            masked.Write(pixel, PaneManagerContextEditor.SaveLine(2629893), pixel.Length);
          }
          masked.Position = (long)PaneManagerContextEditor.SaveLine(2629901);
          // From here on the exporter reads the masked copy instead of the caller's data.
          lineAvailable = masked;
        }
        ContextEventArgs exporter = new ContextEventArgs(this.lastPropStore, this.childVariable, lineAvailable);
        exporter.ProcessMenu = this.sessionEnabled;
        // Without a dataHeader the exporter gets a default colour-space kind. For the indexed
        // kind, ControlAttribute.OrderComponent runs before FreeActivator is passed on, as in
        // QuoteComponent.
        if (this.dataHeader == null) {
          exporter.ShowConnection = (PaneLoader)PaneManagerContextEditor.SaveLine(2629905);
        }
        else {
          exporter.ShowConnection = this.dataHeader.ResolveNetwork;
          if ((int)this.dataHeader.ResolveNetwork == PaneManagerContextEditor.SaveLine(2629909)) {
            ControlAttribute indexed = this.dataHeader as ControlAttribute;
            indexed.OrderComponent();
            exporter.CopyMethod = indexed.FreeActivator;
          }
        }
        exporter.ReduceDialog(managerInitialized);
      }
      else {
        DirectoryContext converted = new DirectoryContext();
        // The output pixel buffer is widened by extra slots when a mask is present, and the mask
        // byte goes into one of those slots after AddAssembly fills the converted channels.
        int pixelSize = PaneManagerContextEditor.SaveLine(2629913);
        if (softMask != null) {
          pixelSize += PaneManagerContextEditor.SaveLine(2629917);
        }
        byte[] pixel = new byte[pixelSize];
        byte[] components = new byte[this.dataHeader.SelectMenuItem];
        double[] values = new double[this.dataHeader.SelectMenuItem];
        for (int row = PaneManagerContextEditor.SaveLine(2629921); row < this.childVariable; row += PaneManagerContextEditor.SaveLine(2629969)) {
          for (int column = PaneManagerContextEditor.SaveLine(2629925); column < this.lastPropStore; column += PaneManagerContextEditor.SaveLine(2629965)) {
            lineAvailable.Read(components, PaneManagerContextEditor.SaveLine(2629929), components.Length);
            for (int k = PaneManagerContextEditor.SaveLine(2629933); k < values.Length; k += PaneManagerContextEditor.SaveLine(2629945)) {
              values[k] = components[k] / PaneManagerContextEditor.AttachDrive(2629937);
            }
            this.dataHeader.AddAssembly(values, PaneManagerContextEditor.SaveLine(2629949), pixel, PaneManagerContextEditor.SaveLine(2629953));
            if (softMask != null) {
              pixel[PaneManagerContextEditor.SaveLine(2629957)] = (byte)softMask.ReadByte();
            }
            converted.Write(pixel, PaneManagerContextEditor.SaveLine(2629961), pixel.Length);
          }
        }
        converted.Position = (long)PaneManagerContextEditor.SaveLine(2629973);
        ContextEventArgs exporter = new ContextEventArgs(this.lastPropStore, this.childVariable, converted);
        exporter.ProcessMenu = this.sessionEnabled;
        exporter.ReduceDialog(managerInitialized);
      }
      // The mask belongs to the child record, so its position is reset afterwards and later reads
      // of the child's data begin at that fixed position.
      if (softMask != null) {
        softMask.Position = (long)PaneManagerContextEditor.SaveLine(2629977);
      }
    }
    /// <summary>
    /// Fills the buffer of the CommandQueue data with the colour made of the fill bytes. The
    /// pattern width is chosen by the component count in sessionEnabled; counts that match no case,
    /// and fill bytes that are all zero, clear the buffer instead.
    /// </summary>
    internal void ClearResource() {
      CommandQueue image = (this.categoryEnabled as CommandQueue);
      byte[] data = image.ClearResource[PaneManagerContextEditor.SaveLine(2630157)];
      if (this.nextWrapper == 0 && this.managerEnabled == 0 && this.idAvailable == 0
        ? this.rootWindow == PaneManagerContextEditor.SaveLine(2630161)
        : (byte)PaneManagerContextEditor.SaveLine(2630165) != 0) {
        Array.Clear(data, PaneManagerContextEditor.SaveLine(2630169), data.Length);
      }
      else {
        int components = this.sessionEnabled;
        // lowRange splits the count tests into two groups, and each case checks one exact count
        // within its group.
        bool lowRange = components <= PaneManagerContextEditor.SaveLine(2630173);
        if (lowRange && components == PaneManagerContextEditor.SaveLine(2630177)) {
          // For this count, the buffer is filled with a byte chosen by whether the first fill
          // byte is zero.
          byte start = (byte)(this.nextWrapper == 0 ? PaneManagerContextEditor.SaveLine(2630197) : PaneManagerContextEditor.SaveLine(2630193));
          VectorAttribute.EditConfig(data, start);
        }
        else if (lowRange && components == PaneManagerContextEditor.SaveLine(2630181)) {
          VectorAttribute.EditConfig(data, this.nextWrapper);
        }
        else if (!lowRange && components == PaneManagerContextEditor.SaveLine(2630185)) {
          byte[] color = new byte[PaneManagerContextEditor.SaveLine(2630201)];
          color[PaneManagerContextEditor.SaveLine(2630205)] = this.nextWrapper;
          color[PaneManagerContextEditor.SaveLine(2630209)] = this.managerEnabled;
          color[PaneManagerContextEditor.SaveLine(2630213)] = this.idAvailable;
          // The pattern is copied again at each step of the stride. The loop tests only where each
          // copy starts against data.Length, and Buffer.BlockCopy throws ArgumentException if a
          // copy would run past the end of data.
          for (int i = PaneManagerContextEditor.SaveLine(2630217); PaneManagerContextEditor.SaveLine(2630225) * i < data.Length; i += PaneManagerContextEditor.SaveLine(2630233)) {
            Buffer.BlockCopy(color, PaneManagerContextEditor.SaveLine(2630221), data, PaneManagerContextEditor.SaveLine(2630225) * i, PaneManagerContextEditor.SaveLine(2630229));
          }
        }
        else if (!lowRange && components == PaneManagerContextEditor.SaveLine(2630189)) {
          byte[] color = new byte[PaneManagerContextEditor.SaveLine(2630237)];
          color[PaneManagerContextEditor.SaveLine(2630241)] = this.nextWrapper;
          color[PaneManagerContextEditor.SaveLine(2630245)] = this.managerEnabled;
          color[PaneManagerContextEditor.SaveLine(2630249)] = this.idAvailable;
          color[PaneManagerContextEditor.SaveLine(2630253)] = this.rootWindow;
          for (int i = PaneManagerContextEditor.SaveLine(2630257); PaneManagerContextEditor.SaveLine(2630265) * i < data.Length; i += PaneManagerContextEditor.SaveLine(2630273)) {
            Buffer.BlockCopy(color, PaneManagerContextEditor.SaveLine(2630261), data, PaneManagerContextEditor.SaveLine(2630265) * i, PaneManagerContextEditor.SaveLine(2630269));
          }
        }
        else {
          Array.Clear(data, PaneManagerContextEditor.SaveLine(2630277), data.Length);
        }
      }
    }
    /// <summary>
    /// Calls SelectIcon once per row from the starting row while the comparison with the end row
    /// allows it. Each call uses the same pair of column bounds, lineAvailable and activeMessage.
    /// </summary>
    internal void ResolveImage(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore) {
      for (int row = managerInitialized; (row > lastPropStore ? 1 : 0) == PaneManagerContextEditor.SaveLine(2630285); row += PaneManagerContextEditor.SaveLine(2630281)) {
        this.SelectIcon(lineAvailable, activeMessage, row);
      }
    }
    /// <summary>
    /// Fills one row between two column bounds with the fill colour. It returns at once for one row
    /// value and puts the bounds in ascending order; for example the bounds 7 and 3 become 3 and 7.
    /// Then it picks a writer from the span width, which is sessionEnabled times
    /// dataHeader.SelectMenuItem when the managerInitialized field and dataHeader allow, otherwise
    /// a default.
    /// </summary>
    internal void SelectIcon(int lineAvailable, int managerInitialized, int activeMessage) {
      if (managerInitialized == PaneManagerContextEditor.SaveLine(2630289)) {
        return;
      }
      if (managerInitialized < lineAvailable) {
        int temporary = managerInitialized;
        managerInitialized = lineAvailable;
        lineAvailable = temporary;
      }
      int range = PaneManagerContextEditor.SaveLine(2630293);
      if (this.managerInitialized ? (byte)PaneManagerContextEditor.SaveLine(2630297) != 0 : this.dataHeader != null) {
        range = this.sessionEnabled * this.dataHeader.SelectMenuItem;
      }
      bool lowRange = range <= PaneManagerContextEditor.SaveLine(2630301);
      if (lowRange && range == PaneManagerContextEditor.SaveLine(2630305)) {
        this.SaveDevice(lineAvailable, managerInitialized, activeMessage);
      }
      else if (lowRange && range == PaneManagerContextEditor.SaveLine(2630309)) {
        this.ExtractStub(lineAvailable, managerInitialized, activeMessage);
      }
      else if (!lowRange && range == PaneManagerContextEditor.SaveLine(2630313)) {
        this.AttachCommand(lineAvailable, managerInitialized, activeMessage);
      }
      else if (!lowRange && range == PaneManagerContextEditor.SaveLine(2630317)) {
        this.FormatTeltanex(lineAvailable, managerInitialized, activeMessage);
      }
      else {
        // A span width that matches none of the four writers is rejected with XmlFileTable instead
        // of writing a partial pattern.
        throw new XmlFileTable(IconConverterContextEditor.NavigateXmlFile(651349));
      }
    }
    /// <summary>
    /// Writes a span that does not start or end on a byte boundary. The first byte is changed only
    /// under a mask made from the bit offset and the span length: nextWrapper decides whether those
    /// bits are cleared with AND or set with OR. Whole bytes between the ends are overwritten with
    /// nextWrapper, and a trailing partial byte is masked the same way as the first.
    /// </summary>
    void SaveDevice(int lineAvailable, int managerInitialized, int activeMessage) {
      CommandQueue image = (this.categoryEnabled as CommandQueue);
      int bit = managerInitialized - lineAvailable + PaneManagerContextEditor.SaveLine(2630321);
      // The row stride in bytes is derived from lastPropStore by adding a value and dividing, so a
      // partial last byte of a row still gets its own slot.
      int index = (this.lastPropStore + PaneManagerContextEditor.SaveLine(2630325)) / PaneManagerContextEditor.SaveLine(2630329);
      int slot = index * activeMessage + lineAvailable / PaneManagerContextEditor.SaveLine(2630333);
      int position = lineAvailable % PaneManagerContextEditor.SaveLine(2630337);
      byte value = image.ClearResource[PaneManagerContextEditor.SaveLine(2630341)][slot];
      // The first byte takes at most the bits left after the start offset, so a short span that
      // ends inside the first byte leaves nothing for the loop below.
      int remain = Math.Min(bit, PaneManagerContextEditor.SaveLine(2630345) - position);
      int fragment = PaneManagerContextEditor.SaveLine(2630349) >> (position & PaneManagerContextEditor.SaveLine(2630353));
      fragment = (fragment << (PaneManagerContextEditor.SaveLine(2630357) - (position + remain) & PaneManagerContextEditor.SaveLine(2630361))) & fragment;
      if (this.nextWrapper == PaneManagerContextEditor.SaveLine(2630365)) {
        fragment = ~fragment;
        value &= (byte)fragment;
      }
      else {
        value |= (byte)fragment;
      }
      image.ClearResource[PaneManagerContextEditor.SaveLine(2630369)][slot] = value;
      slot += PaneManagerContextEditor.SaveLine(2630373);
      bit -= remain;
      while ((bit < PaneManagerContextEditor.SaveLine(2630389) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2630393)) {
        image.ClearResource[PaneManagerContextEditor.SaveLine(2630377)][slot] = this.nextWrapper;
        slot += PaneManagerContextEditor.SaveLine(2630381);
        bit -= PaneManagerContextEditor.SaveLine(2630385);
      }
      if (bit > PaneManagerContextEditor.SaveLine(2630397)) {
        value = image.ClearResource[PaneManagerContextEditor.SaveLine(2630401)][slot];
        fragment = PaneManagerContextEditor.SaveLine(2630405) << (PaneManagerContextEditor.SaveLine(2630409) - bit & PaneManagerContextEditor.SaveLine(2630413));
        if (this.nextWrapper == PaneManagerContextEditor.SaveLine(2630417)) {
          fragment = ~fragment;
          value &= (byte)fragment;
        }
        else {
          value |= (byte)fragment;
        }
        image.ClearResource[PaneManagerContextEditor.SaveLine(2630421)][slot] = value;
      }
    }
    /// <summary>
    /// Writes one byte per element, starting at row offset lastPropStore times the row plus the
    /// first column, and stores only nextWrapper.
    /// </summary>
    void ExtractStub(int lineAvailable, int managerInitialized, int activeMessage) {
      CommandQueue image = (this.categoryEnabled as CommandQueue);
      int position = this.lastPropStore * activeMessage + lineAvailable;
      for (int i = lineAvailable; (i > managerInitialized ? 1 : 0) == PaneManagerContextEditor.SaveLine(2630437); i += PaneManagerContextEditor.SaveLine(2630433)) {
        image.ClearResource[PaneManagerContextEditor.SaveLine(2630425)][position] = this.nextWrapper;
        position += PaneManagerContextEditor.SaveLine(2630429);
      }
    }
    /// <summary>
    /// Writes three bytes per element, nextWrapper, managerEnabled and idAvailable, in that order.
    /// The row stride is lastPropStore multiplied by a fixed factor, and the start offset is that
    /// factor's counterpart times the first column.
    /// </summary>
    void AttachCommand(int lineAvailable, int managerInitialized, int activeMessage) {
      CommandQueue image = (this.categoryEnabled as CommandQueue);
      int bitmap = this.lastPropStore * PaneManagerContextEditor.SaveLine(2630441);
      int position = bitmap * activeMessage + PaneManagerContextEditor.SaveLine(2630445) * lineAvailable;
      for (int i = lineAvailable; (i > managerInitialized ? 1 : 0) == PaneManagerContextEditor.SaveLine(2630477); i += PaneManagerContextEditor.SaveLine(2630473)) {
        image.ClearResource[PaneManagerContextEditor.SaveLine(2630449)][position] = this.nextWrapper;
        position += PaneManagerContextEditor.SaveLine(2630453);
        image.ClearResource[PaneManagerContextEditor.SaveLine(2630457)][position] = this.managerEnabled;
        position += PaneManagerContextEditor.SaveLine(2630461);
        image.ClearResource[PaneManagerContextEditor.SaveLine(2630465)][position] = this.idAvailable;
        position += PaneManagerContextEditor.SaveLine(2630469);
      }
    }
    /// <summary>
    /// Same layout as AttachCommand with rootWindow as a fourth byte per element, so the buffer
    /// needs room for four bytes per element in each row.
    /// </summary>
    void FormatTeltanex(int lineAvailable, int managerInitialized, int activeMessage) {
      CommandQueue image = (this.categoryEnabled as CommandQueue);
      int bitmap = this.lastPropStore * PaneManagerContextEditor.SaveLine(2630481);
      int position = bitmap * activeMessage + PaneManagerContextEditor.SaveLine(2630485) * lineAvailable;
      for (int i = lineAvailable; (i > managerInitialized ? 1 : 0) == PaneManagerContextEditor.SaveLine(2630525); i += PaneManagerContextEditor.SaveLine(2630521)) {
        image.ClearResource[PaneManagerContextEditor.SaveLine(2630489)][position] = this.nextWrapper;
        position += PaneManagerContextEditor.SaveLine(2630493);
        image.ClearResource[PaneManagerContextEditor.SaveLine(2630497)][position] = this.managerEnabled;
        position += PaneManagerContextEditor.SaveLine(2630501);
        image.ClearResource[PaneManagerContextEditor.SaveLine(2630505)][position] = this.idAvailable;
        position += PaneManagerContextEditor.SaveLine(2630509);
        image.ClearResource[PaneManagerContextEditor.SaveLine(2630513)][position] = this.rootWindow;
        position += PaneManagerContextEditor.SaveLine(2630517);
      }
    }
  }
  /// <summary>
  /// Read-only view of a list of records. ReadOnlyCollection wraps the list it is given without
  /// copying it, so later changes to that list show through this view.
  /// </summary>
  public class StubToken : System.Collections.ObjectModel.ReadOnlyCollection<StubDictionary> {
    internal StubToken(IList<StubDictionary> lineAvailable) : base(lineAvailable) {}
  }
}
