/*
 * A generic FormAttribute accepts only byte or int as T0 and builds an inner object: a
 * QueueInvoker for byte or a TeltanexToken for int. It keeps that object in sessionEnabled and
 * caches the inner object's TestOutline array. Sizes, ExtractStub, stream creation and ViewVector
 * are forwarded to the inner object, and BuildBitmap refreshes the cached array after the inner
 * rebuild. FormatTeltanex and QuoteComponent copy pixel rows as bytes; for int they also reorder
 * bytes within each step-sized group.
 */
namespace MivaFen.Inspector {
  using System;
  using System.ComponentModel;
  using System.Security;


  public class LineConverter<T0> : FormAttribute where T0 : struct {
    /// <summary>
    /// Held as object; TestOutline casts it to T0[] and yields null if the stored array has a
    /// different element type.
    /// </summary>
    private object lineAvailable;

    /// <summary>
    /// These constructors all chain into the four-int constructor, filling missing positions from
    /// SaveLine constants.
    /// </summary>
    public LineConverter(int lineAvailable, int managerInitialized) : this(PaneManagerContextEditor.SaveLine(40405), PaneManagerContextEditor.SaveLine(40409), lineAvailable, managerInitialized) {
    }

    public LineConverter() : this(PaneManagerContextEditor.SaveLine(40413), PaneManagerContextEditor.SaveLine(40417), PaneManagerContextEditor.SaveLine(40421), PaneManagerContextEditor.SaveLine(40425)) {
    }

    internal LineConverter(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore)
        : this(null, lineAvailable, managerInitialized, activeMessage, lastPropStore) {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal LineConverter(T0[] lineAvailable, int managerInitialized, int activeMessage, int lastPropStore, int childVariable) {
      this.currentName = PaneManagerContextEditor.SaveLine(40429) != 0;
      if (typeof(T0) == typeof(byte)) {
        this.sessionEnabled = new QueueInvoker(managerInitialized, activeMessage, lastPropStore, childVariable);
        this.lineAvailable = ((QueueInvoker)this.sessionEnabled).TestOutline;
      } else if (typeof(T0) == typeof(int)) {
        int[] managerVariable = lineAvailable as int[];
        this.sessionEnabled = new TeltanexToken(managerVariable, managerInitialized, activeMessage, lastPropStore, childVariable);
        this.lineAvailable = ((TeltanexToken)this.sessionEnabled).TestOutline;
      } else { throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(34349)); }
      // Copies the inner object's mode and NavigateAssembly value so base members reading these
      // fields match the delegate.
      this.activeManager = this.sessionEnabled.PublishPane;
      this.addressAvailable = this.sessionEnabled.NavigateAssembly;
    }

    public override int SelectIcon => this.sessionEnabled.SelectIcon;

    public override int SaveDevice => this.sessionEnabled.SaveDevice;

    public T0[] TestOutline => this.lineAvailable as T0[];

    internal override Boolean ExtractStub { get => this.sessionEnabled.ExtractStub; set => this.sessionEnabled.ExtractStub = value; }
    internal override void BuildBitmap(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore) {
      this.sessionEnabled.BuildBitmap(lineAvailable, managerInitialized, activeMessage, lastPropStore);
      // The cached array is re-read after the inner rebuild so TestOutline reflects the inner
      // object's current array.
      if (typeof(T0) == typeof(byte)) {
        this.lineAvailable = ((QueueInvoker)this.sessionEnabled).TestOutline;
      } else if (typeof(T0) == typeof(int)) {
        this.lineAvailable = ((TeltanexToken)this.sessionEnabled).TestOutline;
      }
    }

    internal override ImageBufferStream CreateStream() => this.sessionEnabled.CreateStream();

    internal override bool ViewVector(int lineAvailable, int managerInitialized) => this.sessionEnabled.ViewVector(lineAvailable, managerInitialized);

    internal override void FormatTeltanex(System.IO.Stream lineAvailable, int[] managerInitialized, int[] activeMessage) {
      int memory = this.lockMap.ReplaceComponent;
      int pixelData = this.lockMap.AttachDrive;
      // span is a byte count per row: ReplaceComponent times a SaveLine factor.
      int span = memory * PaneManagerContextEditor.SaveLine(40317);
      if (typeof(T0) == typeof(byte)) {
        byte[] pixels = this.TestOutline as byte[];
        // For byte, all rows go out in one write of span times AttachDrive bytes.
        lineAvailable.Write(pixels, PaneManagerContextEditor.SaveLine(40321), span * pixelData);
      } else {
        byte[] bits = new byte[span];
        int[] pixels = this.TestOutline as int[];
        for (int row = PaneManagerContextEditor.SaveLine(40325); row < pixelData; row += PaneManagerContextEditor.SaveLine(40369)) {
          // Buffer.BlockCopy counts offsets in bytes, so row * span addresses the row inside the
          // int array.
          Buffer.BlockCopy(pixels, row * span, bits, PaneManagerContextEditor.SaveLine(40329), span);
          // Within each step-sized group, two pairs of byte positions are exchanged before the row
          // is written.
          for (int cell = PaneManagerContextEditor.SaveLine(40333); cell < bits.Length; cell += PaneManagerContextEditor.SaveLine(40361)) {
            byte temp = bits[cell + PaneManagerContextEditor.SaveLine(40337)];
            bits[cell + PaneManagerContextEditor.SaveLine(40341)] = bits[cell];
            bits[cell] = temp;
            temp = bits[cell + PaneManagerContextEditor.SaveLine(40345)];
            bits[cell + PaneManagerContextEditor.SaveLine(40349)] = bits[cell + PaneManagerContextEditor.SaveLine(40353)];
            bits[cell + PaneManagerContextEditor.SaveLine(40357)] = temp;
          }
          lineAvailable.Write(bits, PaneManagerContextEditor.SaveLine(40365), span);
        }
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void QuoteComponent(int lineAvailable, byte[] managerInitialized, int activeMessage, int lastPropStore) {
      // Copies one row, selected by lineAvailable, into the caller's buffer at byte offset
      // activeMessage; pixels is that row's length in bytes.
      int pixels = this.lockMap.ReplaceComponent * PaneManagerContextEditor.SaveLine(40373);
      if (typeof(T0) == typeof(byte)) {
        byte[] pixel = this.TestOutline as byte[];
        Buffer.BlockCopy(pixel, lineAvailable * pixels, managerInitialized, activeMessage, pixels);
      } else {
        int[] pixel = this.TestOutline as int[];
        Buffer.BlockCopy(pixel, lineAvailable * pixels, managerInitialized, activeMessage, pixels);
        // The swap covers only the bytes just copied, from activeMessage up to activeMessage plus
        // pixels.
        for (int index = activeMessage; index < pixels + activeMessage; index += PaneManagerContextEditor.SaveLine(40401)) {
          byte temp = managerInitialized[index + PaneManagerContextEditor.SaveLine(40377)];
          managerInitialized[index + PaneManagerContextEditor.SaveLine(40381)] = managerInitialized[index];
          managerInitialized[index] = temp;
          temp = managerInitialized[index + PaneManagerContextEditor.SaveLine(40385)];
          managerInitialized[index + PaneManagerContextEditor.SaveLine(40389)] = managerInitialized[index + PaneManagerContextEditor.SaveLine(40393)];
          managerInitialized[index + PaneManagerContextEditor.SaveLine(40397)] = temp;
        }
      }
    }
  }
}
