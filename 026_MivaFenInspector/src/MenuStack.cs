/*
 * Keeps a buffer of two bytes per element: an averaged value at even indices and a second byte at
 * odd indices, sized from the width and height passed to DisposeActivator. Each constructor goes
 * through DisposeActivator, which also records the bounds in generatorCache. CheckTeltanex and
 * InsertProject reduce three byte values to their average for the even bytes, and FindBuilder
 * recomputes the odd bytes from the even ones. NavigateIcon copies a sub-rectangle into a new
 * instance, using the origin stored in generatorCache.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;

namespace MivaFen.Inspector
{
  internal class MenuStack : NodeSettings
  {

    /// <summary>
    /// handler is set after the chained constructor has run DisposeActivator, which does not assign
    /// it in this class.
    /// </summary>
    internal MenuStack(int firstContainer, int activeAddress) : this(127, 127, firstContainer, activeAddress)
    {
      handler = true;
    }

    internal MenuStack()
    {
      DisposeActivator(255, 255, 255, 255);
    }

    internal MenuStack(int firstContainer, int activeAddress, int userDataDisposed, int currentNode)
    {
      DisposeActivator(firstContainer, activeAddress, userDataDisposed, currentNode);
    }


    internal override void DisposeActivator(int firstContainer, int activeAddress, int userDataDisposed, int currentNode)
    {
      timer = userDataDisposed;
      managerInstance = currentNode;
      // Width 4 and height 3 give 4 * 3 * 2 = 24 bytes.
      this.firstContainer = new byte[userDataDisposed * currentNode * 2];
      previousContainer = 0;
      addressMap = default(DirectoryList);
      generatorCache = new LineList(firstContainer, activeAddress, firstContainer + timer, activeAddress + managerInstance);
    }
    internal override void GenerateResource(int firstContainer)
    {
      // Builds firstContainer editors, each bound to this instance; a count of zero gives an empty
      // array.
      queryHeader = new XmlFileEditor[firstContainer];

      for (int i = 0; i < firstContainer; i += 1)
      {
        queryHeader[i] = new XmlFileEditor(this);
      }
    }
    public override void InsertProject(int firstContainer)
    {
      // Takes the three low bytes of the packed value, so 0x306090 gives 48, 96 and 144, which
      // average to 96.
      byte r1 = (byte)((firstContainer >> 16) & 0xff);
      byte r2 = (byte)((firstContainer >> 8) & 0xff);
      byte r3 = (byte)(firstContainer & 0xff);
      byte scan = (byte)((r1 + r2 + r3) / 3);

      for (int i = 0; i < timer * managerInstance * 2; i += 2)
      {
        // Only elements whose odd byte is above zero take the new value; the rest keep their
        // current one.
        if (this.firstContainer[i + 1] > 0)
        {
          this.firstContainer[i] = scan;
        }
      }
    }
    internal override void PublishServer()
    {
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override ConfigFactory NavigateIcon(int firstContainer, int activeAddress, int userDataDisposed, int currentNode, bool addressSet)
    {
      // The new instance gets its own origin and size, and without addressSet it keeps its freshly
      // allocated, zeroed bytes.
      MenuStack newBits = new MenuStack(firstContainer, activeAddress, userDataDisposed, currentNode);

      if (addressSet)
      {
        for (int row = 0; row < currentNode; row += 1)
        {
          // The source offset counts rows and columns relative to this instance's origin in
          // generatorCache, doubled for two bytes per element. For example, origin 0,0 with timer
          // 10 and a request at 2,1 starts row 0 at (1 * 10 + 2) * 2 = 24, and each row copies
          // userDataDisposed * 2 bytes.
          Array.Copy(this.firstContainer, ((activeAddress - generatorCache.activeAddress + row) * timer + (firstContainer - generatorCache.firstContainer)) * 2, newBits.firstContainer, row * userDataDisposed * 2, userDataDisposed * 2);
        }
      }

      return newBits;
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void CheckTeltanex(byte firstContainer, byte activeAddress, byte userDataDisposed, byte currentNode)
    {
      // The average is computed in int before the cast, so 255, 255, 255 stays 255 without
      // wrapping.
      byte r = (byte)((firstContainer + activeAddress + userDataDisposed) / 3);

      for (int i = 0; i < this.firstContainer.Length; i += 2)
      {
        this.firstContainer[i] = r;
        this.firstContainer[i + 1] = currentNode;
      }
    }
    internal override void QuoteView(Stream firstContainer)
    {
      // Writes the timer * managerInstance * 2 bytes sized by DisposeActivator, which need not be
      // the whole array.
      firstContainer.Write(this.firstContainer, 0, timer * managerInstance * 2);
    }
    internal override bool EditStub(int firstContainer, int activeAddress)
    {
      // Returns true when a width-by-height request at two bytes per element fits the current
      // array.
      return (firstContainer * activeAddress * 2 > this.firstContainer.Length) == false;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void FindBuilder(byte firstContainer)
    {
      for (int i = 0; i < this.firstContainer.Length; i += 2)
      {
        // Scales each even byte by firstContainer out of 256, so an even byte of 255 with 128
        // gives (1 + 32640) >> 8 = 127.
        this.firstContainer[i + 1] = (byte)((1 + this.firstContainer[i] * firstContainer) >> 8);
      }
    }
  }

}
