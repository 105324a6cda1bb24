/*
 * An abstract base holds its sizes in a PartitionAttribute (lockMap), keeps a few flags and a
 * GCHandle, and keeps a sessionEnabled link that points at itself unless a subclass replaces it.
 * The DetachVector overloads open a file or take a stream, then switch on AddinEventArgs to pick
 * PublishBookmark, PublishProcess or the stream-only virtual. Both private publishers may swap the
 * source for a BitmapStream or StreamType taken from a ResourceList before building a
 * ContextEventArgs or OptionsTable that writes to the stream. ProcessControl pins a subclass's
 * TestOutline array and returns its address, and EditView must later free that handle.
 */
namespace MivaFen.Inspector {
   using System;
   using System.Runtime.InteropServices;
   using System.ComponentModel;
   using System.Security;

   public abstract class FormAttribute : XmlFileCollection {
      /// <summary>
      /// Read only through FindIcon, which indexes it directly, so an index outside the array
      /// throws IndexOutOfRangeException.
      /// </summary>
      internal SurfaceRenderer[] messageCollection;
      protected ImageResolver activeManager;
      protected int addressAvailable;
      [EditorBrowsable(EditorBrowsableState.Never)]
      public PartitionAttribute lockMap;
      private bool rootUri;

      protected bool currentName;

      private bool categoryEnabled;
      private bool childAddress;
      private double logHeader;
      /// <summary>
      /// Starts as this object, so AddMethod returns the instance itself; LineConverter replaces it
      /// with an inner object and forwards most members to it.
      /// </summary>
      protected FormAttribute sessionEnabled;
      /// <summary>
      /// Set by the parameterless ProcessControl and freed by the parameterless EditView; it holds
      /// a single handle, so pair each call with EditView before pinning again.
      /// </summary>
      private System.Runtime.InteropServices.GCHandle dataHeader;

      public FormAttribute() {
         this.sessionEnabled = this;
      }

      public ImageResolver PublishPane => this.activeManager;

      /// <summary>
      /// The enum's int value minus a SaveLine base picks one of three ConnectionStream results by
      /// offset group; any other offset, including a negative one, throws NotImplementedException.
      /// </summary>
      internal ConnectionStream BatchBuildNetwork =>
         ((int)this.activeManager - PaneManagerContextEditor.SaveLine(40149)) switch {
            0 or 2 or 5 => (ConnectionStream)PaneManagerContextEditor.SaveLine(40153),
            1 or 3 or 6 => (ConnectionStream)PaneManagerContextEditor.SaveLine(40157),
            4 or 7 or 8 or 9 => (ConnectionStream)PaneManagerContextEditor.SaveLine(40161),
            _ => throw new NotImplementedException()
         };

      [EditorBrowsable(EditorBrowsableState.Never)]
      public int AddStub => this.lockMap.lineAvailable;

      [EditorBrowsable(EditorBrowsableState.Never)]
      public int DetachClient => this.lockMap.managerInitialized;

      public virtual int SelectIcon => this.lockMap.ReplaceComponent;

      public virtual int SaveDevice => this.lockMap.AttachDrive;

      [EditorBrowsable(EditorBrowsableState.Never)]
      public virtual int NavigateAssembly { get => this.addressAvailable; internal set => this.addressAvailable = value; }

      /// <summary>
      /// The three int values are multiplied in int arithmetic and only then widened to long, e.g.
      /// 100 * 50 * 3 gives 15000.
      /// </summary>
      internal virtual long CheckAddin => this.lockMap.ReplaceComponent * this.lockMap.AttachDrive * this.NavigateAssembly;

      internal virtual bool ExtractStub { get => this.rootUri; set => this.rootUri = value; }

      [EditorBrowsable(EditorBrowsableState.Never)]
      public bool ViewPane => this.currentName;

      [EditorBrowsable(EditorBrowsableState.Never)]
      public bool ListControl { get => this.categoryEnabled; set => this.categoryEnabled = value; }

      [EditorBrowsable(EditorBrowsableState.Never)]
      public bool ExtractSelection { get => this.childAddress; set => this.childAddress = value; }

      [EditorBrowsable(EditorBrowsableState.Never)]
      public double SavePage { get => this.logHeader; set => this.logHeader = value; }

      [EditorBrowsable(EditorBrowsableState.Never)]
      public FormAttribute AddMethod => this.sessionEnabled;

      [EditorBrowsable(EditorBrowsableState.Never)]
      public void BuildBitmap(int lineAvailable, int managerInitialized) =>
         this.BuildBitmap(PaneManagerContextEditor.SaveLine(40165), PaneManagerContextEditor.SaveLine(40169), lineAvailable, managerInitialized);

      [EditorBrowsable(EditorBrowsableState.Never)]
      public void SaveEmulator(int lineAvailable, int managerInitialized) {
         // activeMessage and lastPropStore move by the same delta as the new values, keeping their
         // offsets, e.g. lineAvailable 10 to 15 turns activeMessage 30 into 35. These two lines
         // must run before the old values are overwritten below.
         this.lockMap.activeMessage = lineAvailable + (this.lockMap.activeMessage - this.lockMap.lineAvailable);
         this.lockMap.lastPropStore = managerInitialized + (this.lockMap.lastPropStore - this.lockMap.managerInitialized);
         this.lockMap.lineAvailable = lineAvailable;
         this.lockMap.managerInitialized = managerInitialized;
      }

      [EditorBrowsable(EditorBrowsableState.Never)]
      public virtual void EditBuilder(int lineAvailable) { }

      [EditorBrowsable(EditorBrowsableState.Never)]
      public virtual void ChangeDomain(int lineAvailable) { }

      internal virtual void BuildBitmap(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore) { }

      [EditorBrowsable(EditorBrowsableState.Never)]
      public virtual void FreeView(byte lineAvailable) {
      }

      internal virtual void ShowConnection(int lineAvailable) {
      }

      internal SurfaceRenderer FindIcon(int lineAvailable) => this.messageCollection[lineAvailable];

      internal virtual void RemoveGroup() { }

      public virtual void CleanComponent() { }

      public virtual void CloneMenuItem() { }

      public virtual void ResolveImage() { }

      /// <summary>
      /// Default factory methods; subclasses may override them to build other MenuItemTable or
      /// FormAttribute types from the same four ints.
      /// </summary>
      internal virtual MenuItemTable FreeActivator(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore) => new ImageSet(lineAvailable, managerInitialized, activeMessage, lastPropStore);

      internal virtual FormAttribute ExtractTemplate(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore) => new TreeNodeToken(lineAvailable, managerInitialized, activeMessage, lastPropStore);

      [EditorBrowsable(EditorBrowsableState.Never)]
      [System.Security.SecuritySafeCritical]
      public nint ProcessControl() => this.ProcessControl(out this.dataHeader);

      [System.Security.SecuritySafeCritical]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public nint ProcessControl(out GCHandle lineAvailable) {
         Array pinnedArray = null;
         // Any type that is neither ControlHelper nor ControlSerializer fails the cast on the else
         // branch with InvalidCastException.
         if (this is ControlHelper) { pinnedArray = ((ControlHelper)this).TestOutline; } else {
            pinnedArray = ((ControlSerializer)this).TestOutline;
         }
         // Pinning keeps the array from moving, so the returned address stays valid until the
         // handle is freed through EditView.
         lineAvailable = GCHandle.Alloc(pinnedArray, GCHandleType.Pinned);
         return Marshal.UnsafeAddrOfPinnedArrayElement(pinnedArray, 0);
      }

      [EditorBrowsable(EditorBrowsableState.Never)]
      [System.Security.SecuritySafeCritical]
      public void EditView() {
         // The IsAllocated check makes a second call, or a call made without a prior
         // ProcessControl, do nothing.
         if (this.dataHeader.IsAllocated) {
            this.dataHeader.Free();
         }
      }

      [EditorBrowsable(EditorBrowsableState.Never)]
      [System.Security.SecuritySafeCritical]
      public void EditView(GCHandle lineAvailable) {
         // GCHandle is a struct, so this frees through a copy; the caller's variable still reports
         // IsAllocated afterwards and must not be passed again.
         if (lineAvailable.IsAllocated) {
            lineAvailable.Free();
         }
      }

      [EditorBrowsable(EditorBrowsableState.Never)]
      public FormAttribute DetachRegistry(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore) => this.DetachRegistry(lineAvailable, managerInitialized, activeMessage, lastPropStore, true);

      [EditorBrowsable(EditorBrowsableState.Never)]
      public virtual FormAttribute DetachRegistry(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore, bool childVariable) => throw new NotImplementedException();

      [EditorBrowsable(EditorBrowsableState.Never)]
      public void ResolveNetwork(int lineAvailable) => this.ResolveNetwork((byte)((lineAvailable >> 16) & 0xff), (byte)((lineAvailable >> 8) & 0xff), (byte)(lineAvailable & 0xff), (byte)((lineAvailable >> 24) & 0xff));

      [EditorBrowsable(EditorBrowsableState.Never)]
      public virtual void ResolveNetwork(byte lineAvailable, byte managerInitialized, byte activeMessage, byte lastPropStore) { }

      internal virtual void DetachVector(System.IO.Stream lineAvailable) { }

      public void DetachVector(string lineAvailable, AddinEventArgs managerInitialized) =>
          this.DetachVector(lineAvailable, null, managerInitialized);

      public void DetachVector(string lineAvailable, ResourceList managerInitialized, AddinEventArgs activeMessage) {
         // File.Create replaces any existing file, and the using declaration disposes the stream
         // after the flush below.
         using var file = System.IO.File.Create(lineAvailable);
         this.DetachVector(file, managerInitialized, activeMessage);
         file.Flush();
      }

      public void DetachVector(System.IO.Stream lineAvailable, AddinEventArgs managerInitialized) => this.DetachVector(lineAvailable, null, managerInitialized);

      public void DetachVector(System.IO.Stream lineAvailable, ResourceList managerInitialized, AddinEventArgs activeMessage) {
         // lastPropStore goes to PublishBookmark; the other three named values go to
         // PublishProcess with their int value; anything else falls to the stream-only virtual,
         // which does nothing here.
         switch (activeMessage) {
         case AddinEventArgs.lastPropStore:
            this.PublishBookmark(this, managerInitialized, lineAvailable);
            break;
         case AddinEventArgs.lineAvailable or AddinEventArgs.managerInitialized or AddinEventArgs.activeMessage:
            this.PublishProcess(this, managerInitialized, lineAvailable, (int)activeMessage);
            break;
         default:
            this.DetachVector(lineAvailable);
            break;
         }
      }

      internal virtual ImageBufferStream CreateStream() => null;

      internal virtual bool ViewVector(int lineAvailable, int managerInitialized) => throw new NotImplementedException();

      internal virtual void LoadReference(object lineAvailable) { }

      [EditorBrowsable(EditorBrowsableState.Never)]
      public virtual MenuItemTable ClearResource(bool lineAvailable) => throw new NotImplementedException();

      internal virtual int OpenQueue() => this.lockMap.AttachDrive;

      /// <summary>
      /// Multiplies both lockMap dimensions by a SaveLine factor in int arithmetic.
      /// </summary>
      internal virtual int LoadCommand() => this.lockMap.AttachDrive * this.lockMap.ReplaceComponent * PaneManagerContextEditor.SaveLine(40221);

      internal virtual void FormatTeltanex(System.IO.Stream lineAvailable, int[] managerInitialized, int[] activeMessage) { }

      internal virtual void IncreaseDockingPane(System.IO.Stream lineAvailable, LineInfo managerInitialized, int[] activeMessage, int[] lastPropStore) { }

      [EditorBrowsable(EditorBrowsableState.Never)]
      public virtual void QuoteComponent(int lineAvailable, byte[] managerInitialized, int activeMessage, int lastPropStore) => throw new NotSupportedException();

      /// <summary>
      /// When conversion applies, it changes the menu value, registers the source with the list's
      /// BitmapStream or StreamType, and publishes that stream object instead of the source; the
      /// ContextEventArgs then takes its sizes from whichever object remains.
      /// </summary>
      private void PublishBookmark(FormAttribute lineAvailable, ResourceList managerInitialized, System.IO.Stream activeMessage) {
         int menu = PaneManagerContextEditor.SaveLine(40225);
         // With a list and a stored stream, conversion depends on that stream's PublishPane value;
         // otherwise the low byte of a SaveLine constant decides.
         bool converted = managerInitialized?.DetachVector != null
            ? (int)managerInitialized.DetachVector.PublishPane == PaneManagerContextEditor.SaveLine(40229)
            : (byte)PaneManagerContextEditor.SaveLine(40233) != 0;
         if (converted) {
            menu = PaneManagerContextEditor.SaveLine(40237);
            if (managerInitialized.DetachVector is BitmapStream bitmapStream) {
               // The as cast hands ToggleDatabase null when the source is not a ControlHelper.
               bitmapStream.AttachBitmap.ToggleDatabase(lineAvailable as ControlHelper, bitmapStream);
               lineAvailable = bitmapStream;
            } else if (managerInitialized.DetachVector is StreamType streamType) {
               streamType.AttachBitmap.ToggleDatabase(lineAvailable as PaneDesigner, streamType);
               lineAvailable = streamType;
            }
         }
         ContextEventArgs args = new(lineAvailable.SelectIcon, lineAvailable.SaveDevice, lineAvailable, lineAvailable.CheckAddin);
         args.ProcessMenu = menu;
         args.ReduceDialog(activeMessage);
      }

      /// <summary>
      /// Its defaults for aspect, menu, connection and process come from constants, and the aspect
      /// changes when the source's PublishPane matches a set value. Conversion re-encodes the
      /// chosen stream through Group4Encoder, and the OptionsTable is then built from the encoder's
      /// result or, without it, from the source itself.
      /// </summary>
      private void PublishProcess(FormAttribute lineAvailable, ResourceList managerInitialized, System.IO.Stream activeMessage, int lastPropStore) {
         short aspect = (short)PaneManagerContextEditor.SaveLine(40241);
         int menu = PaneManagerContextEditor.SaveLine(40245);
         TeltanexManager manager = null;
         int connection = PaneManagerContextEditor.SaveLine(40249);
         int process = PaneManagerContextEditor.SaveLine(40253);
         if ((int)lineAvailable.PublishPane == PaneManagerContextEditor.SaveLine(40257)) {
            aspect = (short)PaneManagerContextEditor.SaveLine(40261);
         }
         bool converted = managerInitialized?.DetachVector != null
            ? (int)managerInitialized.DetachVector.PublishPane == PaneManagerContextEditor.SaveLine(40265)
            : (byte)PaneManagerContextEditor.SaveLine(40269) != 0;
         if (converted) {
            menu = PaneManagerContextEditor.SaveLine(40273);
            System.IO.Stream options;
            if (managerInitialized.DetachVector is StreamType streamType) {
               // When the ViewVector result compares equal to the constant, a new StreamType sized
               // to the source replaces the stored one in the list, so later calls reuse it.
               if ((streamType.ViewVector(lineAvailable.SelectIcon, lineAvailable.SaveDevice) ? 1 : 0) == PaneManagerContextEditor.SaveLine(40277)) {
                  streamType = new StreamType(lineAvailable.SelectIcon, lineAvailable.SaveDevice);
                  managerInitialized.DetachVector = streamType;
               }

               streamType.AttachBitmap.ToggleDatabase(lineAvailable as PaneDesigner, streamType);
               // The created stream is cast to RowImageStream, and its RowLength is SelectIcon
               // plus a constant, divided by a constant with integer truncation.
               options = streamType.CreateStream();
               (options as RowImageStream).RowLength = (lineAvailable.SelectIcon + PaneManagerContextEditor.SaveLine(40281)) / PaneManagerContextEditor.SaveLine(40285);
               lineAvailable = streamType;
            } else {
               BitmapStream bitmapStream = managerInitialized.DetachVector as BitmapStream;
               if ((bitmapStream.ViewVector(lineAvailable.SelectIcon, lineAvailable.SaveDevice) ? 1 : 0) == PaneManagerContextEditor.SaveLine(40289)) {
                  bitmapStream = new BitmapStream(lineAvailable.SelectIcon, lineAvailable.SaveDevice);
                  managerInitialized.DetachVector = bitmapStream;
               }
               // Resets the bitmap stream's lockMap to a partition spanning the source's two sizes
               // before registering and reading it.
               bitmapStream.lockMap = new PartitionAttribute(PaneManagerContextEditor.SaveLine(40293), PaneManagerContextEditor.SaveLine(40297), lineAvailable.SelectIcon, lineAvailable.SaveDevice);
               bitmapStream.AttachBitmap.ToggleDatabase(lineAvailable as ControlHelper, bitmapStream);
               options = bitmapStream.CreateStream();
               lineAvailable = bitmapStream;
            }
            // The encoder reads the sizes of the stream object that now replaces the source; after
            // encoding, lastPropStore is overwritten and connection and process come from the
            // list.
            Group4Encoder site = new(lineAvailable.SelectIcon, lineAvailable.SaveDevice, options, PaneManagerContextEditor.SaveLine(40301) != 0);
            manager = site.Encode();
            lastPropStore = PaneManagerContextEditor.SaveLine(40305);
            connection = (int)managerInitialized.ShowConnection;
            process = (int)managerInitialized.SelectProcess;
         }
         OptionsTable table = null;
         // An encoded result feeds the table directly; without one, the table reads the source
         // object and its CheckAddin value.
         if (manager != null) { table = new OptionsTable(lineAvailable.SelectIcon, lineAvailable.SaveDevice, manager); } else {
            table = new OptionsTable(lineAvailable.SelectIcon, lineAvailable.SaveDevice, lineAvailable, lineAvailable.CheckAddin);
         }
         table.DisableAssistant = connection;
         table.AddAssembly = process;
         table.SaveAspect = aspect;
         table.DisposeGroup = lineAvailable.ViewPane;
         table.ProcessMenu = menu;
         // Writing starts only after every table property above is set.
         table.OrderComponent(activeMessage, PaneManagerContextEditor.SaveLine(40309), lastPropStore, PaneManagerContextEditor.SaveLine(40313));
      }
   }
}
