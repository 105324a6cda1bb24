/*
 * Keeps a grid of byte rows (RemoveToolbar) tied to a rectangular region (generatorCache, a
 * LineList), and works on it region by region. ClearDomain crops the grid to a smaller region and
 * Allocate pads it into a larger one. The two NavigateDevice overloads blend two grids cell by
 * cell with a scaled product, and SearchConnection merges two grids into their combined bounds
 * with a capped sum. Other methods rewrite every cell in place, copy cells out to event arguments
 * or buffers, or write rows to a Stream. Most methods turn a position in region coordinates into
 * an array index by subtracting generatorCache's origin fields, so generatorCache must match the
 * grid before they run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

namespace MivaFen.Inspector
{
   /// <summary>
   /// Byte-valued component whose cells live in the inherited RemoveToolbar rows. The row and
   /// column origin of those cells is kept in generatorCache, and managerInstance and timer give
   /// the row count and row length that the loops use.
   /// </summary>
   public class Client : ComponentInfo<byte>, DeploymentTree
   {
      /// <summary>
      /// The two ints become the last two arguments of the four-int constructor, and the first two
      /// come from HideSolution. ClearDomain and Allocate pass (Publish, ReduceAspect) here, so
      /// these two ints act as the width and height of the new grid.
      /// </summary>
      public Client(int firstContainer, int activeAddress)
         : this(PaneScopeAspectDesigner.HideSolution(40188), PaneScopeAspectDesigner.HideSolution(40192), firstContainer, activeAddress)
      {
      }

      /// <summary>
      /// Every size argument comes from HideSolution, so this constructor takes no input from the
      /// caller.
      /// </summary>
      public Client()
         : this(PaneScopeAspectDesigner.HideSolution(40196), PaneScopeAspectDesigner.HideSolution(40200), PaneScopeAspectDesigner.HideSolution(40204), PaneScopeAspectDesigner.HideSolution(40208))
      {
      }

      /// <summary>
      /// Passes a null row array to the five-argument constructor, which then builds the grid
      /// through DisposeActivator. SearchConnection calls this with an origin followed by a width
      /// and height.
      /// </summary>
      internal Client(int firstContainer, int activeAddress, int userDataDisposed, int currentNode)
         : this(null, firstContainer, activeAddress, userDataDisposed, currentNode)
      {
      }

      /// <summary>
      /// The base class is handed the rows or null first, and only then are the per-instance fields
      /// filled. outputLength is the stride that CheckTeltanex and EditStub use across a row.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      internal Client(byte[][] firstContainer, int activeAddress, int userDataDisposed, int currentNode, int addressSet) : base(firstContainer, activeAddress, userDataDisposed, currentNode, addressSet)
      {
         this.addressMap = (DirectoryList)PaneScopeAspectDesigner.HideSolution(40212);
         this.outputLength = PaneScopeAspectDesigner.HideSolution(40216);
         // Only a caller that supplied no rows gets them set up through DisposeActivator, using
         // the four size arguments.
         if (firstContainer == null)
         {
            DisposeActivator(activeAddress, userDataDisposed, currentNode, addressSet);
         }
         this.handler = PaneScopeAspectDesigner.HideSolution(40220) != 0;
         this.previousContainer = PaneScopeAspectDesigner.HideSolution(40224);
      }

      /// <summary>
      /// Makes firstContainer OutlineSet objects, each bound to this Client. Any slot the loop
      /// skips because of its start or step stays null.
      /// </summary>
      internal override void GenerateResource(int firstContainer)
      {
         this.queryHeader = new OutlineSet[firstContainer];
         for (int j = PaneScopeAspectDesigner.HideSolution(39812); j < firstContainer; j += PaneScopeAspectDesigner.HideSolution(39816))
         {
            this.queryHeader[j] = new OutlineSet(this);
         }
      }

      internal override void DisposeActivator(int firstContainer, int activeAddress, int userDataDisposed, int currentNode)
      {
         base.DisposeActivator(firstContainer, activeAddress, userDataDisposed, currentNode);
      }

      [EditorBrowsable(EditorBrowsableState.Never)]
      public override void CheckTeltanex(byte firstContainer, byte activeAddress, byte userDataDisposed, byte currentNode)
      {
         // The three bytes are added as an int, so a sum of up to 765 cannot overflow. The
         // quotient is then cut down to a byte.
         byte firstContainer2 = (byte)((firstContainer + activeAddress + userDataDisposed) / PaneScopeAspectDesigner.HideSolution(39820));
         byte[][] array = this.RemoveToolbar;
         for (int i = PaneScopeAspectDesigner.HideSolution(39824); i < array.Length; i += PaneScopeAspectDesigner.HideSolution(39832))
         {
            byte[] array2 = array[i];
            // Only every outputLength-th cell in each row gets the value, starting from the index
            // given by HideSolution(39828).
            for (int j = PaneScopeAspectDesigner.HideSolution(39828); j < array2.Length; j += this.outputLength)
            {
               array2[j] = firstContainer2;
            }
         }
      }

      public override void InsertProject(int firstContainer)
      {
      }

      internal override void PublishServer()
      {
      }

      /// <summary>
      /// Checks capacity against the current rows. If RemoveToolbar has fewer rows than
      /// activeAddress, the result is the value from HideSolution(39844). Otherwise the result
      /// depends on whether the first row is shorter than firstContainer times outputLength,
      /// compared against HideSolution(39840).
      /// </summary>
      internal override bool EditStub(int firstContainer, int activeAddress)
      {
         byte[][] removeToolbar = this.RemoveToolbar;
         return (removeToolbar.Length < activeAddress ? PaneScopeAspectDesigner.HideSolution(39844) : (removeToolbar[PaneScopeAspectDesigner.HideSolution(39836)].Length < firstContainer * this.outputLength ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(39840) ? 1 : 0) != 0;
      }

      [EditorBrowsable(EditorBrowsableState.Never)]
      public override ConfigFactory NavigateIcon(int firstContainer, int activeAddress, int userDataDisposed, int currentNode, bool addressSet)
      {
         // The new arguments object has the requested size. It is returned unfilled when
         // addressSet is false.
         AspectEventArgs aspectEventArgs = new AspectEventArgs(firstContainer, activeAddress, userDataDisposed, currentNode);
         if (addressSet)
         {
            byte[][] removeToolbar = this.RemoveToolbar;
            byte[][] removeToolbar2 = aspectEventArgs.RemoveToolbar;
            for (int i = PaneScopeAspectDesigner.HideSolution(39848); i < currentNode; i += PaneScopeAspectDesigner.HideSolution(39876))
            {
               // The row index is made relative by subtracting the top offset. The column index
               // advances with j.
               byte[] array = removeToolbar[activeAddress - this.generatorCache.activeAddress + i];
               byte[] array2 = removeToolbar2[i];
               for (int j = PaneScopeAspectDesigner.HideSolution(39852); j < userDataDisposed; j += PaneScopeAspectDesigner.HideSolution(39872))
               {
                  array2[PaneScopeAspectDesigner.HideSolution(39856) * j] = array[firstContainer - this.generatorCache.firstContainer + j];
                  array2[PaneScopeAspectDesigner.HideSolution(39860) * j + PaneScopeAspectDesigner.HideSolution(39864)] = (byte)PaneScopeAspectDesigner.HideSolution(39868);
               }
            }
         }
         return aspectEventArgs;
      }

      /// <summary>
      /// Writes managerInstance rows one after another, timer bytes from each, with no separator or
      /// length prefix. A reader must know both counts to split the data again.
      /// </summary>
      internal override void QuoteView(Stream firstContainer)
      {
         byte[][] removeToolbar = this.RemoveToolbar;
         int timer = this.timer;
         for (int i = PaneScopeAspectDesigner.HideSolution(39880); i < this.managerInstance; i += PaneScopeAspectDesigner.HideSolution(39888))
         {
            firstContainer.Write(removeToolbar[i], PaneScopeAspectDesigner.HideSolution(39884), timer);
         }
      }

      /// <summary>
      /// Exposes RemoveToolbar typed only as object.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public object CopyConfig
      {
         get
         {
            return this.RemoveToolbar;
         }
      }

      /// <summary>
      /// Exposes generatorCache, the region this grid covers.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public LineList RemoveEmulator
      {
         get
         {
            return this.generatorCache;
         }
      }

      /// <summary>
      /// Crops the grid to the region in firstContainer. This instance is returned as is when all
      /// four bounds match generatorCache. If the first three bounds differ, the choice falls to
      /// the value from HideSolution(39892).
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public DeploymentTree ClearDomain(LineList firstContainer)
      {
         if ((byte)(!(firstContainer.firstContainer == this.generatorCache.firstContainer && firstContainer.activeAddress == this.generatorCache.activeAddress && firstContainer.userDataDisposed == this.generatorCache.userDataDisposed) ? PaneScopeAspectDesigner.HideSolution(39892) : firstContainer.currentNode == this.generatorCache.currentNode ? 1 : 0) != 0)
         {
            return this;
         }
         Client dataBindings = new Client(firstContainer.Publish, firstContainer.ReduceAspect);
         // The new grid's region is set straight after construction, because the offsets below and
         // any later call on the result read generatorCache.
         dataBindings.generatorCache = firstContainer;
         int reduceAspect = firstContainer.ReduceAspect;
         int publish = firstContainer.Publish;
         // Example: with the current region starting at row 10 and the target at row 13, num is 3,
         // so new row 0 comes from old row 3. The target must lie inside the current region or the
         // indexing goes out of range.
         int num = firstContainer.activeAddress - this.generatorCache.activeAddress;
         byte[][] removeToolbar = this.RemoveToolbar;
         byte[][] array = dataBindings.RemoveToolbar;
         for (int i = PaneScopeAspectDesigner.HideSolution(39896); i < reduceAspect; i += PaneScopeAspectDesigner.HideSolution(39904))
         {
            Buffer.BlockCopy(removeToolbar[i + num], firstContainer.firstContainer - this.generatorCache.firstContainer, array[i], PaneScopeAspectDesigner.HideSolution(39900), publish);
         }
         return dataBindings;
      }

      /// <summary>
      /// Pads the grid into the larger region in firstContainer. Every cell of the new grid is
      /// first filled with one value from HideSolution, then the old rows are copied in at their
      /// offset. The early return works the same way as in ClearDomain.
      /// </summary>
      public DeploymentTree Allocate(LineList firstContainer)
      {
         if ((byte)(!(firstContainer.firstContainer == this.generatorCache.firstContainer && firstContainer.activeAddress == this.generatorCache.activeAddress && firstContainer.userDataDisposed == this.generatorCache.userDataDisposed) ? PaneScopeAspectDesigner.HideSolution(39908) : firstContainer.currentNode == this.generatorCache.currentNode ? 1 : 0) != 0)
         {
            return this;
         }
         Client dataBindings = new Client(firstContainer.Publish, firstContainer.ReduceAspect);
         dataBindings.generatorCache = firstContainer;
         byte[][] array = dataBindings.RemoveToolbar;
         for (int i = PaneScopeAspectDesigner.HideSolution(39912); i < array.Length; i += PaneScopeAspectDesigner.HideSolution(39928))
         {
            for (int j = PaneScopeAspectDesigner.HideSolution(39916); j < array[i].Length; j += PaneScopeAspectDesigner.HideSolution(39924))
            {
               array[i][j] = (byte)PaneScopeAspectDesigner.HideSolution(39920);
            }
         }
         int publish = this.generatorCache.Publish;
         int reduceAspect = this.generatorCache.ReduceAspect;
         byte[][] removeToolbar = this.RemoveToolbar;
         for (int k = PaneScopeAspectDesigner.HideSolution(39932); k < reduceAspect; k += PaneScopeAspectDesigner.HideSolution(39940))
         {
            // The source is read from the start of each row. The destination row and column are
            // shifted by how far the old origin lies from the new one. Example: old origin column
            // 5 and new origin column 2 put old cells from column 3 onward.
            Buffer.BlockCopy(removeToolbar[k], PaneScopeAspectDesigner.HideSolution(39936), array[k + this.generatorCache.activeAddress - dataBindings.generatorCache.activeAddress], this.generatorCache.firstContainer - dataBindings.generatorCache.firstContainer, publish);
         }
         return dataBindings;
      }

      /// <summary>
      /// Copies this grid into a fresh Client with the same region, then blends it with
      /// firstContainer over activeAddress. This leaves the current instance's cells unchanged.
      /// </summary>
      public DeploymentTree NavigateDevice(DeploymentTree firstContainer, LineList activeAddress)
      {
         Client dataBindings = new Client(this.generatorCache.Publish, this.generatorCache.ReduceAspect);
         dataBindings.generatorCache = this.generatorCache;
         byte[][] removeToolbar = this.RemoveToolbar;
         byte[][] array = dataBindings.RemoveToolbar;
         for (int i = PaneScopeAspectDesigner.HideSolution(39944); i < this.managerInstance; i += PaneScopeAspectDesigner.HideSolution(39956))
         {
            Buffer.BlockCopy(removeToolbar[i], PaneScopeAspectDesigner.HideSolution(39948), array[i], PaneScopeAspectDesigner.HideSolution(39952), this.timer);
         }
         return this.NavigateDevice(firstContainer, dataBindings, activeAddress);
      }

      /// <summary>
      /// Blends this grid with firstContainer over the region userDataDisposed and writes the
      /// result into activeAddress, which it also returns. Both inputs must be Client instances,
      /// since the casts throw on any other DeploymentTree. All three grids must cover the region.
      /// </summary>
      public DeploymentTree NavigateDevice(DeploymentTree firstContainer, DeploymentTree activeAddress, LineList userDataDisposed)
      {
         int reduceAspect = userDataDisposed.ReduceAspect;
         int publish = userDataDisposed.Publish;
         Client dataBindings = (Client)firstContainer;
         Client dataBindings2 = (Client)activeAddress;
         int num = userDataDisposed.firstContainer - this.generatorCache.firstContainer;
         int num2 = userDataDisposed.activeAddress - this.generatorCache.activeAddress;
         int publish2 = this.generatorCache.Publish;
         int num3 = userDataDisposed.firstContainer - dataBindings.generatorCache.firstContainer;
         int num4 = userDataDisposed.activeAddress - dataBindings.generatorCache.activeAddress;
         int disconnectDirectory = dataBindings.DisconnectDirectory;
         byte[][] removeToolbar = this.RemoveToolbar;
         byte[][] array = dataBindings.RemoveToolbar;
         byte[][] array2 = dataBindings2.RemoveToolbar;
         for (int i = PaneScopeAspectDesigner.HideSolution(39960); i < reduceAspect; i += PaneScopeAspectDesigner.HideSolution(40000))
         {
            for (int j = PaneScopeAspectDesigner.HideSolution(39964); j < publish; j += PaneScopeAspectDesigner.HideSolution(39996))
            {
               // num5 and num6 index firstContainer's grid, and num7 and num8 index both this grid
               // and the output. Each region position is therefore read from two grids that may
               // have different origins.
               int num5 = i + num4;
               int num6 = j + num3;
               int num7 = i + num2;
               int num8 = j + num;
               // A zero in this grid, or a match with a HideSolution value in the other grid, sets
               // the output cell to a fixed value. The next two branches pass one side through
               // unchanged when the other equals a HideSolution value.
               if ((byte)(removeToolbar[num7][num8] == 0 ? PaneScopeAspectDesigner.HideSolution(39972) : array[num5][num6] == PaneScopeAspectDesigner.HideSolution(39968) ? 1 : 0) != 0)
               {
                  array2[num7][num8] = (byte)PaneScopeAspectDesigner.HideSolution(39976);
               }
               else if (removeToolbar[num7][num8] == PaneScopeAspectDesigner.HideSolution(39980))
               {
                  array2[num7][num8] = array[num5][num6];
               }
               else if (array[num5][num6] == PaneScopeAspectDesigner.HideSolution(39984))
               {
                  array2[num7][num8] = removeToolbar[num7][num8];
               }
               else
               {
                  // In every other case the two cells are multiplied, an offset is added, and the
                  // total is shifted right. The result then goes back into a byte.
                  array2[num7][num8] = (byte)(PaneScopeAspectDesigner.HideSolution(39988) + removeToolbar[num7][num8] * array[num5][num6] >> PaneScopeAspectDesigner.HideSolution(39992));
               }
            }
         }
         return dataBindings2;
      }

      /// <summary>
      /// Merges two Client grids into a new one whose region comes from LineList.IncreaseDatabase
      /// over both regions. The second grid is copied in first at its offset. The first is then
      /// either block-copied or added cell by cell.
      /// </summary>
      public DeploymentTree SearchConnection(DeploymentTree firstContainer, DeploymentTree activeAddress)
      {
         Client dataBindings = (Client)firstContainer;
         Client dataBindings2 = (Client)activeAddress;
         LineList lineList = LineList.IncreaseDatabase(dataBindings.generatorCache, dataBindings2.generatorCache);
         Client dataBindings3 = new Client(lineList.firstContainer, lineList.activeAddress, lineList.Publish, lineList.ReduceAspect);
         byte[][] array = dataBindings3.RemoveToolbar;
         for (int i = PaneScopeAspectDesigner.HideSolution(40004); i < dataBindings2.generatorCache.ReduceAspect; i += PaneScopeAspectDesigner.HideSolution(40012))
         {
            Buffer.BlockCopy(dataBindings2.RemoveToolbar[i], PaneScopeAspectDesigner.HideSolution(40008), array[i + dataBindings2.generatorCache.activeAddress - dataBindings3.generatorCache.activeAddress], dataBindings2.generatorCache.firstContainer - dataBindings3.generatorCache.firstContainer, dataBindings2.generatorCache.Publish);
         }
         // The first three tests compare the two regions' bounds. When they all hold, a block copy
         // is chosen only if the first region's currentNode is below the second's activeAddress,
         // so the rows do not meet and the copy cannot overwrite the second grid. When the tests
         // do not all hold, the choice falls to the value from HideSolution(40016).
         if ((byte)(!(dataBindings.generatorCache.firstContainer <= dataBindings2.generatorCache.userDataDisposed && dataBindings.generatorCache.userDataDisposed >= dataBindings2.generatorCache.firstContainer && dataBindings.generatorCache.activeAddress <= dataBindings2.generatorCache.currentNode) ? PaneScopeAspectDesigner.HideSolution(40016) : dataBindings.generatorCache.currentNode < dataBindings2.generatorCache.activeAddress ? 1 : 0) != 0)
         {
            for (int j = PaneScopeAspectDesigner.HideSolution(40020); j < dataBindings.generatorCache.ReduceAspect; j += PaneScopeAspectDesigner.HideSolution(40024))
            {
               Buffer.BlockCopy(dataBindings.RemoveToolbar[j], 0, array[j + dataBindings.generatorCache.activeAddress - dataBindings3.generatorCache.activeAddress], dataBindings.generatorCache.firstContainer - dataBindings3.generatorCache.firstContainer, dataBindings.generatorCache.Publish);
            }
         }
         else
         {
            byte[][] removeToolbar = dataBindings.RemoveToolbar;
            for (int k = PaneScopeAspectDesigner.HideSolution(40028); k < dataBindings.generatorCache.ReduceAspect; k += PaneScopeAspectDesigner.HideSolution(40064))
            {
               for (int l = PaneScopeAspectDesigner.HideSolution(40032); l < dataBindings.generatorCache.Publish; l += PaneScopeAspectDesigner.HideSolution(40060))
               {
                  // Where the merged cell or the incoming cell equals a HideSolution value, the
                  // cell is set to a fixed value and no sum is taken.
                  if ((byte)(array[k + dataBindings.generatorCache.activeAddress - dataBindings3.generatorCache.activeAddress][dataBindings.generatorCache.firstContainer - dataBindings3.generatorCache.firstContainer + l] == PaneScopeAspectDesigner.HideSolution(40036) ? PaneScopeAspectDesigner.HideSolution(40044) : removeToolbar[k][l] == PaneScopeAspectDesigner.HideSolution(40040) ? 1 : 0) != 0)
                  {
                     array[k + dataBindings.generatorCache.activeAddress - dataBindings3.generatorCache.activeAddress][dataBindings.generatorCache.firstContainer - dataBindings3.generatorCache.firstContainer + l] = (byte)PaneScopeAspectDesigner.HideSolution(40048);
                  }
                  else
                  {
                     // The sum is taken in int so it cannot wrap. It is capped at a limit before
                     // the cast back to byte.
                     int num = (int)array[k + dataBindings.generatorCache.activeAddress - dataBindings3.generatorCache.activeAddress][dataBindings.generatorCache.firstContainer - dataBindings3.generatorCache.firstContainer + l] + (int)removeToolbar[k][l];
                     if (num > PaneScopeAspectDesigner.HideSolution(40052))
                     {
                        num = PaneScopeAspectDesigner.HideSolution(40056);
                     }
                     array[k + dataBindings.generatorCache.activeAddress - dataBindings3.generatorCache.activeAddress][dataBindings.generatorCache.firstContainer - dataBindings3.generatorCache.firstContainer + l] = (byte)num;
                  }
               }
            }
         }
         return dataBindings3;
      }

      /// <summary>
      /// Returns the first argument minus the third, with the others unused. Example: (15, _, 10,
      /// _, _) gives 5.
      /// </summary>
      public int FreeCommand(int firstContainer, int activeAddress, int userDataDisposed, int currentNode, int addressSet)
      {
         return firstContainer - userDataDisposed;
      }

      /// <summary>
      /// Turns a region row into an array row. Example: (12, 10) returns row 2. A difference
      /// outside 0 to Length-1 throws.
      /// </summary>
      public byte[] AllocatePane(int firstContainer, int activeAddress)
      {
         return this.RemoveToolbar[firstContainer - activeAddress];
      }

      /// <summary>
      /// Scales every cell in place by firstContainer, using the same offset-and-shift product as
      /// the blend in NavigateDevice. It runs only when the comparison of firstContainer with
      /// HideSolution(40068) equals HideSolution(40072).
      /// </summary>
      public void SortActivator(byte firstContainer)
      {
         if ((firstContainer == PaneScopeAspectDesigner.HideSolution(40068) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(40072))
         {
            byte[][] removeToolbar = this.RemoveToolbar;
            for (int i = PaneScopeAspectDesigner.HideSolution(40076); i < this.managerInstance; i += PaneScopeAspectDesigner.HideSolution(40096))
            {
               for (int j = PaneScopeAspectDesigner.HideSolution(40080); j < this.timer; j += PaneScopeAspectDesigner.HideSolution(40092))
               {
                  removeToolbar[i][j] = (byte)(PaneScopeAspectDesigner.HideSolution(40084) + removeToolbar[i][j] * firstContainer >> PaneScopeAspectDesigner.HideSolution(40088));
               }
            }
         }
      }

      /// <summary>
      /// Remaps every cell through firstContainer.SplitBookmark. Each result is cached under the
      /// cell's original byte, so SplitBookmark runs at most 256 times however large the grid is.
      /// </summary>
      public void ChangeNetwork(Directory firstContainer)
      {
         Dictionary<byte, byte> dictionary = new Dictionary<byte, byte>();
         double[] array = new double[PaneScopeAspectDesigner.HideSolution(40100)];
         byte[][] removeToolbar = this.RemoveToolbar;
         for (int i = PaneScopeAspectDesigner.HideSolution(40104); i < this.managerInstance; i += PaneScopeAspectDesigner.HideSolution(40148))
         {
            for (int j = PaneScopeAspectDesigner.HideSolution(40108); j < this.timer; j += PaneScopeAspectDesigner.HideSolution(40144))
            {
               // The lookup uses the cell's value before it is rewritten. Cells already remapped
               // are never looked up again, because each cell is visited only once.
               if (dictionary.ContainsKey(removeToolbar[i][j]))
               {
                  removeToolbar[i][j] = dictionary[removeToolbar[i][j]];
               }
               else
               {
                  byte key = removeToolbar[i][j];
                  // The byte is scaled into a double before the call. The returned value is scaled
                  // back and offset, then cut to a byte.
                  array[PaneScopeAspectDesigner.HideSolution(40112)] = (double)removeToolbar[i][j] / PaneScopeAspectDesigner.ReduceAspect(40116);
                  double[] array2 = firstContainer.SplitBookmark(array);
                  removeToolbar[i][j] = (byte)(array2[PaneScopeAspectDesigner.HideSolution(40124)] * PaneScopeAspectDesigner.ReduceAspect(40128) + PaneScopeAspectDesigner.ReduceAspect(40136));
                  dictionary[key] = removeToolbar[i][j];
               }
            }
         }
      }

      /// <summary>
      /// Wraps this Client in a new ActivatorOptions.
      /// </summary>
      public object DisconnectXmlFile()
      {
         return new ActivatorOptions(this);
      }

      /// <summary>
      /// Writes each row like QuoteView and also records where each row starts and how long it is.
      /// Both arrays need at least managerInstance slots. Stream positions past int.MaxValue do not
      /// fit the int cast.
      /// </summary>
      internal override void DisablePane(Stream firstContainer, int[] activeAddress, int[] userDataDisposed)
      {
         int timer = this.timer;
         byte[][] removeToolbar = this.RemoveToolbar;
         for (int i = PaneScopeAspectDesigner.HideSolution(40152); i < this.managerInstance; i += PaneScopeAspectDesigner.HideSolution(40160))
         {
            activeAddress[i] = (int)firstContainer.Position;
            firstContainer.Write(removeToolbar[i], PaneScopeAspectDesigner.HideSolution(40156), timer);
            userDataDisposed[i] = timer;
         }
      }

      internal override void OpenDeployment(Stream firstContainer, GroupToken activeAddress, int[] userDataDisposed, int[] currentNode)
      {
         int publish = this.generatorCache.Publish;
         int reduceAspect = this.generatorCache.ReduceAspect;
         byte[][] removeToolbar = this.RemoveToolbar;
         // The GroupToken value picks one of two encoders. Both wrap each row in a MemoryStream
         // and record the row's start position and written length in the arrays, which need at
         // least ReduceAspect slots.
         if ((int)activeAddress == PaneScopeAspectDesigner.HideSolution(40164))
         {
            for (int i = PaneScopeAspectDesigner.HideSolution(40168); i < reduceAspect; i += PaneScopeAspectDesigner.HideSolution(40172))
            {
               userDataDisposed[i] = (int)firstContainer.Position;
               MemoryStream firstContainer2 = new MemoryStream(removeToolbar[i]);
               // This branch takes the length from ToolbarLayout.ReplaceConnection's return value
               // and moves Position to start plus that length. The other branch measures the
               // length as the change in Position.
               long num = ToolbarLayout.ReplaceConnection(firstContainer2, firstContainer);
               firstContainer.Position = userDataDisposed[i] + num;
               currentNode[i] = (int)num;
            }
         }
         else
         {
            for (int j = PaneScopeAspectDesigner.HideSolution(40176); j < reduceAspect; j += PaneScopeAspectDesigner.HideSolution(40180))
            {
               userDataDisposed[j] = (int)firstContainer.Position;
               MemoryStream firstContainer3 = new MemoryStream(removeToolbar[j]);
               new ProjectSite(new QueueType()).UncheckEmulator(firstContainer3, firstContainer);
               currentNode[j] = (int)(firstContainer.Position - userDataDisposed[j]);
            }
         }
      }

      /// <summary>
      /// Copies Publish bytes from row firstContainer into activeAddress starting at offset
      /// userDataDisposed. The buffer needs at least userDataDisposed + Publish bytes.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public override void UpdateIcon(int firstContainer, byte[] activeAddress, int userDataDisposed, int currentNode)
      {
         int publish = this.generatorCache.Publish;
         Buffer.BlockCopy(this.RemoveToolbar[firstContainer], PaneScopeAspectDesigner.HideSolution(40184), activeAddress, userDataDisposed, publish);
      }
   }
}
