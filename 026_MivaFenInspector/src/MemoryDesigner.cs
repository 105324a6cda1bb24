/*
 * Keeps a packed buffer with one bit per element, where each row takes a whole number of bytes.
 * Its size comes from the width and height passed to DisposeActivator, which every constructor
 * calls. DisposeActivator also builds generatorCache from the origin and size, and later members
 * read Publish and ReduceAspect from it to size rows. CheckTeltanex fills the buffer, QuoteView
 * writes it out raw, and UpdateIcon and DisablePane read from RemoveToolbar.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;

namespace MivaFen.Inspector
{
  public class MemoryDesigner : NodeSettings
  {
    public MemoryDesigner(int firstContainer, int activeAddress) : this(127, 127, firstContainer, activeAddress)
    {
    }

    public MemoryDesigner()
    {
      DisposeActivator(255, 255, 255, 255);
    }

    internal MemoryDesigner(int firstContainer, int activeAddress, int userDataDisposed, int currentNode)
    {
      DisposeActivator(firstContainer, activeAddress, userDataDisposed, currentNode);
    }

    internal override long DisposeDirectory
    {
      get
      {
        // Rows round up to whole bytes, so a Publish of 10 gives (10 + 7) / 8 = 2 bytes per row,
        // times ReduceAspect rows; the long arithmetic keeps the product from overflowing int.
        return ((generatorCache.Publish + 7L) / 8) * generatorCache.ReduceAspect;
      }
    }
    public EmulatorOptions SortConfig
    {
      get
      {
        return addressSet;
      }
      set
      {
        // Null is rejected here, and DisposeActivator always assigns a fresh collection, so
        // SortConfig does not return null after construction.
        if (value == null)
        {
          throw new ArgumentNullException("value");
        }

        addressSet = value;
      }
    }

    private EmulatorOptions addressSet;

    internal override void DisposeActivator(int firstContainer, int activeAddress, int userDataDisposed, int currentNode)
    {
      handler = true;
      addressSet = new TreeNodeCollection();

      timer = userDataDisposed;
      managerInstance = currentNode;
      // This uses the same rounding as DisposeDirectory: width 10 and height 3 give 2 * 3 = 6
      // bytes.
      this.firstContainer = new byte[(userDataDisposed + 7) / 8 * currentNode];
      previousContainer = 0;
      addressMap = default(DirectoryList);
      // The bounds run from the origin to the origin plus the size, so origin 127,127 with size
      // 10,3 gives 127,127 to 137,130.
      generatorCache = new LineList(firstContainer, activeAddress, firstContainer + timer, activeAddress + managerInstance);
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void CheckTeltanex(byte firstContainer, byte activeAddress, byte userDataDisposed, byte currentNode)
    {
      // The buffer is cleared only when the first three arguments are all zero; any other
      // combination sets every bit, and the fourth argument is not consulted.
      byte b = (byte)((firstContainer == 0 && userDataDisposed == 0 && activeAddress == 0) ? 0 : 255);

      for (int i = 0; i < this.firstContainer.Length; i += 1)
      {
        this.firstContainer[i] = b;
      }
    }
    internal override void QuoteView(Stream firstContainer)
    {
      firstContainer.Write(this.firstContainer, 0, this.firstContainer.Length);
    }

    internal override ControlScope ExitReference()
    {
      return new BookmarkService(this);
    }
    internal override bool EditStub(int firstContainer, int activeAddress)
    {
      // Returns true when a width of firstContainer and a height of activeAddress, rounded to
      // whole bytes per row, fit the current array.
      return ((firstContainer + 7L) / 8 * activeAddress > this.firstContainer.Length) == false;
    }
    internal override void ListConfig(object firstContainer)
    {
      // No size check is made, and the cast throws if the object is not a byte array.
      this.firstContainer = (byte[])firstContainer;
    }
    internal override int CopyAddin()
    {
      return 0;
    }
    internal override void DisablePane(Stream firstContainer, int[] activeAddress, int[] userDataDisposed)
    {
      // RemoveToolbar is wrapped in a stream so DatabaseLayout can build a tree from it, sized by
      // Publish and ReduceAspect, which is then written to the target stream.
      byte[] data = RemoveToolbar;
      MemoryStream memoryStream = new MemoryStream(data);
      DatabaseLayout layout = new DatabaseLayout(generatorCache.Publish, generatorCache.ReduceAspect, memoryStream, false);
      MemoryTree tree = layout.AllocatePane();
      tree.WriteTo(firstContainer);
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void UpdateIcon(int firstContainer, byte[] activeAddress, int userDataDisposed, int currentNode)
    {
      // Row firstContainer starts at firstContainer * stride, so row 2 with a stride of 2 starts
      // at byte 4; that row is copied into activeAddress at offset userDataDisposed.
      int num = (generatorCache.Publish + 7) / 8;
      Buffer.BlockCopy(RemoveToolbar, firstContainer * num, activeAddress, userDataDisposed, num);
    }
  }
}
