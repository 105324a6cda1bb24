/*
 * Keeps a byte bitmap as a jagged array of rows (TestOutline) placed at the rectangle lockMap, and
 * provides the MenuItemTable operations on it: cropping, enlarging, multiplying two bitmaps,
 * merging with a capped sum, scaling, remapping values through a ResourceSerializer, and writing
 * rows to a stream. Methods that take a PartitionAttribute find rows relative to
 * lockMap.managerInitialized and columns relative to lockMap.lineAvailable, so that rectangle has
 * to lie inside every bitmap being read. Most operations return a new PaneDesigner and set its
 * lockMap with an object initializer; that runs after the constructor and replaces the rectangle
 * BuildBitmap assigned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

namespace MivaFen.Inspector
{
    public class PaneDesigner : DiskSet<byte>, MenuItemTable
    {
        /// <summary>
        /// Builds a bitmap of the given size. The two arguments go into the last two slots of the
        /// four-value constructor, after two SaveLine values, and ProcessMenu, SelectMenuItem and
        /// DisableAssistant pass a width and a height here.
        /// </summary>
        public PaneDesigner(int lineAvailable, int managerInitialized)
            : this(PaneManagerContextEditor.SaveLine(39941), PaneManagerContextEditor.SaveLine(39945), lineAvailable, managerInitialized)
        {
        }

        public PaneDesigner()
            : this(PaneManagerContextEditor.SaveLine(39949), PaneManagerContextEditor.SaveLine(39953), PaneManagerContextEditor.SaveLine(39957), PaneManagerContextEditor.SaveLine(39961))
        {

        }       
        
        /// <summary>
        /// Passes null as the row array, so the five-argument constructor allocates storage through
        /// BuildBitmap.
        /// </summary>
        internal PaneDesigner(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore)
            :this(null, lineAvailable, managerInitialized, activeMessage, lastPropStore)
        {
          
        }

        /// <summary>
        /// Sets activeManager and categorySet first. BuildBitmap then allocates rows only when
        /// lineAvailable is null; a supplied row array goes to the base constructor and allocation
        /// is skipped. currentName and addressAvailable are set last, after any allocation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal PaneDesigner(byte[][] lineAvailable, int managerInitialized, int activeMessage, int lastPropStore, int childVariable)
            :base(lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable)
        {
            this.activeManager = (ImageResolver)PaneManagerContextEditor.SaveLine(39965);
            this.categorySet = PaneManagerContextEditor.SaveLine(39969);
            if (lineAvailable == null)
            {
                BuildBitmap(managerInitialized, activeMessage, lastPropStore, childVariable);
            }
            this.currentName = PaneManagerContextEditor.SaveLine(39973) != 0;
            this.addressAvailable = PaneManagerContextEditor.SaveLine(39977);
        }

        /// <summary>
        /// Replaces messageCollection with lineAvailable new StripGraySurfaceRenderer instances,
        /// each bound to this bitmap. A count of zero gives an empty array, and a negative count
        /// makes the array allocation throw OverflowException.
        /// </summary>
        internal  override void ShowConnection(int lineAvailable)
        {
            this.messageCollection = new StripGraySurfaceRenderer[lineAvailable];
            for (int i = PaneManagerContextEditor.SaveLine(39565); i < lineAvailable; i += PaneManagerContextEditor.SaveLine(39569))
            {
                messageCollection[i] = new StripGraySurfaceRenderer(this);
            }
        }

        internal  override void BuildBitmap(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore)
        {
            base.BuildBitmap(lineAvailable, managerInitialized, activeMessage, lastPropStore);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ResolveNetwork(byte lineAvailable, byte managerInitialized, byte activeMessage, byte lastPropStore)
        {
            // The three bytes are added as ints, so the sum cannot wrap before the division. The
            // quotient is then written into every categorySet-th byte of each row, starting at a
            // SaveLine offset.
            byte num = (byte)((lineAvailable + managerInitialized + activeMessage) / PaneManagerContextEditor.SaveLine(39573));
            byte[][] array = TestOutline;
            for (int i = PaneManagerContextEditor.SaveLine(39577); i < array.Length; i += PaneManagerContextEditor.SaveLine(39585))
            {
                byte[] array2 = array[i];
                for (int j = PaneManagerContextEditor.SaveLine(39581); j < array2.Length; j += categorySet)
                {
                    array2[j] = num;
                }
            }
        }

        public override void EditBuilder(int lineAvailable)
        {
        }

        internal  override void RemoveGroup()
        {
        }

        /// <summary>
        /// Checks whether the rows can hold lineAvailable by managerInitialized values at
        /// categorySet bytes each. With fewer rows than managerInitialized the answer is a SaveLine
        /// flag; otherwise one row's length is compared with lineAvailable * categorySet, and that
        /// test is matched against another SaveLine value.
        /// </summary>
        internal  override bool ViewVector(int lineAvailable, int managerInitialized)
        {
            byte[][] array = TestOutline;
            return array.Length < managerInitialized
                ? PaneManagerContextEditor.SaveLine(39597) != 0
                : (array[PaneManagerContextEditor.SaveLine(39589)].Length < lineAvailable * categorySet ? 1 : 0) == PaneManagerContextEditor.SaveLine(39593);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override FormAttribute DetachRegistry(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore, bool childVariable)
        {
            // The SymbolFactory is sized to the requested region; pixels are only copied into it
            // when childVariable is true.
            SymbolFactory symbolFactory = new SymbolFactory(lineAvailable, managerInitialized, activeMessage, lastPropStore);
            if (childVariable)
            {
                byte[][] array = TestOutline;
                byte[][] array2 = symbolFactory.TestOutline;
                for (int i = PaneManagerContextEditor.SaveLine(39601); i < lastPropStore; i += PaneManagerContextEditor.SaveLine(39629))
                {
                    // The source row is the region's top offset from lockMap plus i, so the region
                    // must start at or below lockMap's top edge.
                    byte[] array3 = array[managerInitialized - lockMap.managerInitialized + i];
                    byte[] array4 = array2[i];
                    for (int j = PaneManagerContextEditor.SaveLine(39605); j < activeMessage; j += PaneManagerContextEditor.SaveLine(39625))
                    {
                        // Each output pixel in the row reads the source byte at column j of the
                        // region.
                        array4[PaneManagerContextEditor.SaveLine(39609) * j] = array3[lineAvailable - lockMap.lineAvailable + j];
                        // Each destination pixel is SaveLine(39613) bytes wide. The second byte
                        // written per pixel is a fixed SaveLine value instead of anything from the
                        // source.
                        array4[PaneManagerContextEditor.SaveLine(39613) * j + PaneManagerContextEditor.SaveLine(39617)] = (byte)PaneManagerContextEditor.SaveLine(39621);
                    }
                }
            }
            return symbolFactory;
        }

        internal  override void DetachVector(Stream lineAvailable)
        {
            // Writes SaveDevice rows, each SelectIcon bytes long from a SaveLine start offset, in
            // row order with no separators.
            byte[][] array = TestOutline;
            int num = SelectIcon;
            for (int i = PaneManagerContextEditor.SaveLine(39633); i < SaveDevice; i += PaneManagerContextEditor.SaveLine(39641))
            {
                lineAvailable.Write(array[i], PaneManagerContextEditor.SaveLine(39637), num);
            }
        }

        /// <summary>
        /// Returns the row array itself, not a copy, so writing through it changes this bitmap.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object DetachStore
        {
            get
            {
                return TestOutline;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PartitionAttribute PublishReference
        {
            get
            {
                return lockMap;
            }
        }

        /// <summary>
        /// Crops to the rectangle lineAvailable. If all four edges equal lockMap's, this instance
        /// itself is returned; if any of the first three differ, a SaveLine flag decides that test.
        /// Otherwise the rows are copied into a new bitmap. For example, with lockMap at top 10 and
        /// left 5 and a request at top 12, left 8, width 4, height 3, source rows 2 to 4 are read
        /// from column 3, with 4 bytes each.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public MenuItemTable ProcessMenu(PartitionAttribute lineAvailable)
        {
            if (lineAvailable.lineAvailable == lockMap.lineAvailable && lineAvailable.managerInitialized == lockMap.managerInitialized && lineAvailable.activeMessage == lockMap.activeMessage
                ? lineAvailable.lastPropStore == lockMap.lastPropStore
                : PaneManagerContextEditor.SaveLine(39645) != 0)
            {
                return this;
            }
            // The initializer sets lockMap after the constructor runs, so the copy is addressed by
            // the requested rectangle.
            PaneDesigner obj = new PaneDesigner(lineAvailable.ReplaceComponent, lineAvailable.AttachDrive)
            {
                lockMap = lineAvailable
            };
            int attachDrive = lineAvailable.AttachDrive;
            int replaceComponent = lineAvailable.ReplaceComponent;
            int num = lineAvailable.managerInitialized - lockMap.managerInitialized;
            byte[][] testOutline = TestOutline;
            byte[][] testOutline2 = obj.TestOutline;
            for (int i = PaneManagerContextEditor.SaveLine(39649); i < attachDrive; i += PaneManagerContextEditor.SaveLine(39657))
            {
                // Buffer.BlockCopy throws if the request reaches outside this bitmap's rows or
                // columns, so the request must lie inside lockMap.
                Buffer.BlockCopy(testOutline[i + num], lineAvailable.lineAvailable - lockMap.lineAvailable, testOutline2[i], PaneManagerContextEditor.SaveLine(39653), replaceComponent);
            }
            return obj;
        }

        /// <summary>
        /// Enlarges to the rectangle lineAvailable. The new bitmap is first filled with a SaveLine
        /// byte, and this bitmap's rows are then copied in at its offset from the new top-left. The
        /// new rectangle must contain lockMap, or the row index or BlockCopy goes out of range.
        /// </summary>
        public MenuItemTable SelectMenuItem(PartitionAttribute lineAvailable)
        {
            if (lineAvailable.lineAvailable == lockMap.lineAvailable && lineAvailable.managerInitialized == lockMap.managerInitialized && lineAvailable.activeMessage == lockMap.activeMessage
                ? lineAvailable.lastPropStore == lockMap.lastPropStore
                : PaneManagerContextEditor.SaveLine(39661) != 0)
            {
                return this;
            }
            PaneDesigner obj = new PaneDesigner(lineAvailable.ReplaceComponent, lineAvailable.AttachDrive)
            {
                lockMap = lineAvailable
            };
            byte[][] testOutline = obj.TestOutline;
            for (int i = PaneManagerContextEditor.SaveLine(39665); i < testOutline.Length; i += PaneManagerContextEditor.SaveLine(39681))
            {
                for (int j = PaneManagerContextEditor.SaveLine(39669); j < testOutline[i].Length; j += PaneManagerContextEditor.SaveLine(39677))
                {
                    testOutline[i][j] = (byte)PaneManagerContextEditor.SaveLine(39673);
                }
            }
            int replaceComponent = lockMap.ReplaceComponent;
            int attachDrive = lockMap.AttachDrive;
            byte[][] testOutline2 = TestOutline;
            for (int i = PaneManagerContextEditor.SaveLine(39685); i < attachDrive; i += PaneManagerContextEditor.SaveLine(39693))
            {
                // Destination row is i plus the top difference, and the destination column is the
                // left difference. With lockMap at top 5 and left 4 inside a new rectangle at top
                // 2 and left 1, source row 0 lands in row 3 at column 3.
                Buffer.BlockCopy(testOutline2[i], PaneManagerContextEditor.SaveLine(39689), testOutline[i + lockMap.managerInitialized - obj.lockMap.managerInitialized], lockMap.lineAvailable - obj.lockMap.lineAvailable, replaceComponent);
            }
            return obj;
        }

        /// <summary>
        /// Copies this bitmap into a new one of the same size and lockMap, then blends
        /// lineAvailable into that copy, so this instance stays unchanged.
        /// </summary>
        public MenuItemTable DisableAssistant(MenuItemTable lineAvailable, PartitionAttribute managerInitialized)
        {
            PaneDesigner obj = new PaneDesigner(lockMap.ReplaceComponent, lockMap.AttachDrive)
            {
                lockMap = lockMap
            };
            byte[][] testOutline = TestOutline;
            byte[][] testOutline2 = obj.TestOutline;
            for (int i = PaneManagerContextEditor.SaveLine(39697); i < SaveDevice; i += PaneManagerContextEditor.SaveLine(39709))
            {
                Buffer.BlockCopy(testOutline[i], PaneManagerContextEditor.SaveLine(39701), testOutline2[i], PaneManagerContextEditor.SaveLine(39705), SelectIcon);
            }
            return DisableAssistant(lineAvailable, obj, managerInitialized);
        }

        /// <summary>
        /// Blends this bitmap with lineAvailable over the region activeMessage and writes the
        /// result into managerInitialized. The destination is indexed with this bitmap's
        /// coordinates, so it needs the same lockMap; the two-argument overload guarantees that.
        /// </summary>
        public MenuItemTable DisableAssistant(MenuItemTable lineAvailable, MenuItemTable managerInitialized, PartitionAttribute activeMessage)
        {
            int attachDrive = activeMessage.AttachDrive;
            int replaceComponent = activeMessage.ReplaceComponent;
            PaneDesigner paneDesigner = (PaneDesigner)lineAvailable;
            PaneDesigner paneDesigner2 = (PaneDesigner)managerInitialized;
            int num = activeMessage.lineAvailable - lockMap.lineAvailable;
            int num2 = activeMessage.managerInitialized - lockMap.managerInitialized;
            int num3 = lockMap.ReplaceComponent;
            int num4 = activeMessage.lineAvailable - paneDesigner.lockMap.lineAvailable;
            int num5 = activeMessage.managerInitialized - paneDesigner.lockMap.managerInitialized;
            int num6 = paneDesigner.SelectIcon;
            byte[][] testOutline = TestOutline;
            byte[][] testOutline2 = paneDesigner.TestOutline;
            byte[][] testOutline3 = paneDesigner2.TestOutline;
            for (int i = PaneManagerContextEditor.SaveLine(39713); i < attachDrive; i += PaneManagerContextEditor.SaveLine(39753))
            {
                for (int j = PaneManagerContextEditor.SaveLine(39717); j < replaceComponent; j += PaneManagerContextEditor.SaveLine(39749))
                {
                    // num7 and num8 address lineAvailable relative to its own lockMap, and num9
                    // and num10 address this bitmap and the destination.
                    int num7 = i + num5;
                    int num8 = j + num4;
                    int num9 = i + num2;
                    int num10 = j + num;
                    // Chooses per pixel in this order: a fixed output value, then the other input
                    // when this pixel equals a SaveLine value, then this pixel when the other one
                    // does. Only when none of those apply is the scaled product computed.
                    if (testOutline[num9][num10] == 0
                        ? PaneManagerContextEditor.SaveLine(39725) != 0
                        : testOutline2[num7][num8] == PaneManagerContextEditor.SaveLine(39721))
                    {
                        testOutline3[num9][num10] = (byte)PaneManagerContextEditor.SaveLine(39729);
                        continue;
                    }
                    if (testOutline[num9][num10] == PaneManagerContextEditor.SaveLine(39733))
                    {
                        testOutline3[num9][num10] = testOutline2[num7][num8];
                        continue;
                    }
                    if (testOutline2[num7][num8] == PaneManagerContextEditor.SaveLine(39737))
                    {
                        testOutline3[num9][num10] = testOutline[num9][num10];
                        continue;
                    }
                    // Multiplies the two bytes as ints, adds a SaveLine constant and shifts right,
                    // which scales the product back into byte range with rounding set by the
                    // constant.
                    testOutline3[num9][num10] = (byte)((PaneManagerContextEditor.SaveLine(39741) + testOutline[num9][num10] * testOutline2[num7][num8]) >> PaneManagerContextEditor.SaveLine(39745));
                }
            }
            return paneDesigner2;
        }

        /// <summary>
        /// Merges two bitmaps into a new one covering both rectangles. The second input is copied
        /// in first, and the first input is then either copied over it or added to it pixel by
        /// pixel.
        /// </summary>
        public MenuItemTable AddAssembly(MenuItemTable lineAvailable, MenuItemTable managerInitialized)
        {
            PaneDesigner paneDesigner = (PaneDesigner)lineAvailable;
            PaneDesigner paneDesigner2 = (PaneDesigner)managerInitialized;
            // JoinEmulator gives the rectangle that BuildBitmap allocates. Both inputs are placed
            // at their offsets from its top-left.
            PartitionAttribute partitionAttribute = PartitionAttribute.JoinEmulator(paneDesigner.lockMap, paneDesigner2.lockMap);
            PaneDesigner paneDesigner3 = new PaneDesigner(partitionAttribute.lineAvailable, partitionAttribute.managerInitialized, partitionAttribute.ReplaceComponent, partitionAttribute.AttachDrive);
            byte[][] testOutline = paneDesigner3.TestOutline;
            for (int i = PaneManagerContextEditor.SaveLine(39757); i < paneDesigner2.lockMap.AttachDrive; i += PaneManagerContextEditor.SaveLine(39765))
            {
                Buffer.BlockCopy(paneDesigner2.TestOutline[i], PaneManagerContextEditor.SaveLine(39761), testOutline[i + paneDesigner2.lockMap.managerInitialized - paneDesigner3.lockMap.managerInitialized], paneDesigner2.lockMap.lineAvailable - paneDesigner3.lockMap.lineAvailable, paneDesigner2.lockMap.ReplaceComponent);
            }
            // When the first three edge comparisons hold, the branch is taken only if the first
            // input's bottom is above the second's top. Otherwise a SaveLine flag decides, and a
            // false result leads to the pixel-by-pixel merge.
            if (paneDesigner.lockMap.lineAvailable <= paneDesigner2.lockMap.activeMessage && paneDesigner.lockMap.activeMessage >= paneDesigner2.lockMap.lineAvailable && paneDesigner.lockMap.managerInitialized <= paneDesigner2.lockMap.lastPropStore
                ? paneDesigner.lockMap.lastPropStore < paneDesigner2.lockMap.managerInitialized
                : PaneManagerContextEditor.SaveLine(39769) != 0)
            {
                for (int j = PaneManagerContextEditor.SaveLine(39773); j < paneDesigner.lockMap.AttachDrive; j += PaneManagerContextEditor.SaveLine(39777))
                {
                    // In this branch each source row is copied into the result row at the first
                    // input's offset.
                    Buffer.BlockCopy(paneDesigner.TestOutline[j], PaneManagerContextEditor.SaveLine(39761), paneDesigner3.TestOutline[j + paneDesigner.lockMap.managerInitialized - paneDesigner3.lockMap.managerInitialized], paneDesigner.lockMap.lineAvailable - paneDesigner3.lockMap.lineAvailable, paneDesigner.lockMap.ReplaceComponent);
                }
            }
            else
            {
                // The merge reads the value already in the result, which is the second input's
                // pixel wherever the rectangles overlap.
                byte[][] testOutline2 = paneDesigner.TestOutline;
                for (int k = PaneManagerContextEditor.SaveLine(39781); k < paneDesigner.lockMap.AttachDrive; k += PaneManagerContextEditor.SaveLine(39817))
                {
                    for (int l = PaneManagerContextEditor.SaveLine(39785); l < paneDesigner.lockMap.ReplaceComponent; l += PaneManagerContextEditor.SaveLine(39813))
                    {
                        // Source row k is read and written at the result row given by the first
                        // input's top offset plus k.
                        if (testOutline[k + paneDesigner.lockMap.managerInitialized - paneDesigner3.lockMap.managerInitialized][paneDesigner.lockMap.lineAvailable - paneDesigner3.lockMap.lineAvailable + l] == PaneManagerContextEditor.SaveLine(39789)
                            ? PaneManagerContextEditor.SaveLine(39797) != 0
                            : testOutline2[k][l] == PaneManagerContextEditor.SaveLine(39793))
                        {
                            testOutline[k + paneDesigner.lockMap.managerInitialized - paneDesigner3.lockMap.managerInitialized][paneDesigner.lockMap.lineAvailable - paneDesigner3.lockMap.lineAvailable + l] = (byte)PaneManagerContextEditor.SaveLine(39801);
                            continue;
                        }
                        // Adds as ints, so the sum can exceed 255. Sums above one SaveLine
                        // threshold are replaced by another SaveLine value before the byte cast.
                        int num = testOutline[k + paneDesigner.lockMap.managerInitialized - paneDesigner3.lockMap.managerInitialized][paneDesigner.lockMap.lineAvailable - paneDesigner3.lockMap.lineAvailable + l] + testOutline2[k][l];
                        if (num > PaneManagerContextEditor.SaveLine(39805))
                        {
                            num = PaneManagerContextEditor.SaveLine(39809);
                        }
                        testOutline[k + paneDesigner.lockMap.managerInitialized - paneDesigner3.lockMap.managerInitialized][paneDesigner.lockMap.lineAvailable - paneDesigner3.lockMap.lineAvailable + l] = (byte)num;
                    }
                }
            }
            return paneDesigner3;
        }

        /// <summary>
        /// Returns the first argument minus the third.
        /// </summary>
        public int CopyMethod(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore, int childVariable)
        {
            return lineAvailable - activeMessage;
        }

        /// <summary>
        /// Returns the row array at index lineAvailable - managerInitialized by reference, so
        /// callers writing into it change the bitmap. An index outside the rows throws
        /// IndexOutOfRangeException.
        /// </summary>
        public byte[] DisposeGroup(int lineAvailable, int managerInitialized)
        {
            return TestOutline[lineAvailable - managerInitialized];
        }

        /// <summary>
        /// Runs only when comparing lineAvailable with a SaveLine value matches another SaveLine
        /// value. Each of SaveDevice by SelectIcon pixels is then scaled by lineAvailable with the
        /// same add-and-shift rounding as the blend.
        /// </summary>
        public void SaveAspect(byte lineAvailable)
        {
            if ((lineAvailable == PaneManagerContextEditor.SaveLine(39821) ? 1 : 0) == PaneManagerContextEditor.SaveLine(39825))
            {
                byte[][] array = TestOutline;
                for (int i = PaneManagerContextEditor.SaveLine(39829); i < SaveDevice; i += PaneManagerContextEditor.SaveLine(39849))
                {
                    for (int j = PaneManagerContextEditor.SaveLine(39833); j < SelectIcon; j += PaneManagerContextEditor.SaveLine(39845))
                    {
                        array[i][j] = (byte)((PaneManagerContextEditor.SaveLine(39837) + array[i][j] * lineAvailable) >> PaneManagerContextEditor.SaveLine(39841));
                    }
                }
            }
        }

        /// <summary>
        /// Remaps every pixel value through lineAvailable.ToggleDatabase. The dictionary caches
        /// each original byte's output, so ToggleDatabase runs once per distinct value rather than
        /// once per pixel.
        /// </summary>
        public void OrderComponent(ResourceSerializer lineAvailable)
        {
            Dictionary<byte, byte> dictionary = new Dictionary<byte, byte>();
            double[] array = new double[PaneManagerContextEditor.SaveLine(39853)];
            byte[][] array2 = TestOutline;
            for (int i = PaneManagerContextEditor.SaveLine(39857); i < SaveDevice; i += PaneManagerContextEditor.SaveLine(39901))
            {
                for (int j = PaneManagerContextEditor.SaveLine(39861); j < SelectIcon; j += PaneManagerContextEditor.SaveLine(39897))
                {
                    if (dictionary.ContainsKey(array2[i][j]))
                    {
                        array2[i][j] = dictionary[array2[i][j]];
                        continue;
                    }
                    byte value = array2[i][j];
                    // The same one-element-or-more buffer is reused for every call; only one slot
                    // is filled, with the pixel divided by an AttachDrive value as a double.
                    array[PaneManagerContextEditor.SaveLine(39865)] = array2[i][j] / PaneManagerContextEditor.AttachDrive(39869);
                    double[] array3 = lineAvailable.ToggleDatabase(array);
                    // Scales and offsets the ToggleDatabase result, then truncates it to a byte.
                    array2[i][j] = (byte)(array3[PaneManagerContextEditor.SaveLine(39877)] * PaneManagerContextEditor.AttachDrive(39881) + PaneManagerContextEditor.AttachDrive(39889));
                    // The key is the value before remapping. Each pixel is visited once, so a
                    // later lookup sees original values only.
                    dictionary[value] = array2[i][j];
                }
            }
        }

        /// <summary>
        /// Wraps this bitmap in a new StripMaskSurfaceRenderer on each call.
        /// </summary>
        public object ExitToolbar()
        {
            return new StripMaskSurfaceRenderer(this);
        }

        /// <summary>
        /// Writes each row uncompressed. managerInitialized[i] receives the stream position before
        /// the write and activeMessage[i] the byte count, so both arrays need at least SaveDevice
        /// entries and the stream must report Position.
        /// </summary>
        internal  override void FormatTeltanex(Stream lineAvailable, int[] managerInitialized, int[] activeMessage)
        {
            int num = SelectIcon;
            byte[][] array = TestOutline;
            for (int i = PaneManagerContextEditor.SaveLine(39905); i < SaveDevice; i += PaneManagerContextEditor.SaveLine(39913))
            {
                managerInitialized[i] = (int)lineAvailable.Position;
                lineAvailable.Write(array[i], PaneManagerContextEditor.SaveLine(39909), num);
                activeMessage[i] = num;
            }
        }

        /// <summary>
        /// Compresses each row into the stream and records its start position in activeMessage and
        /// its length in lastPropStore. The mode value selects StubService.DisposeMethod when it
        /// equals a SaveLine value, and EditorStack otherwise.
        /// </summary>
        internal  override void IncreaseDockingPane(Stream lineAvailable, LineInfo managerInitialized, int[] activeMessage, int[] lastPropStore)
        {
            int replaceComponent = lockMap.ReplaceComponent;
            int attachDrive = lockMap.AttachDrive;
            byte[][] testOutline = TestOutline;
            if ((int)managerInitialized == PaneManagerContextEditor.SaveLine(39917))
            {
                for (int i = PaneManagerContextEditor.SaveLine(39921); i < attachDrive; i += PaneManagerContextEditor.SaveLine(39925))
                {
                    activeMessage[i] = (int)lineAvailable.Position;
                    MemoryStream inputStream = new MemoryStream(testOutline[i]);
                    long num = StubService.DisposeMethod(inputStream, lineAvailable);
                    // Position is set explicitly to start plus the returned length, so the next
                    // row begins right after this one; that requires a seekable stream.
                    lineAvailable.Position = activeMessage[i] + num;
                    lastPropStore[i] = (int)num;
                }
                return;
            }
            for (int j = PaneManagerContextEditor.SaveLine(39929); j < attachDrive; j += PaneManagerContextEditor.SaveLine(39933))
            {
                activeMessage[j] = (int)lineAvailable.Position;
                MemoryStream memoryStream = new MemoryStream(testOutline[j]);
                EditorStack editorStack = new EditorStack(new AddinHelper());
                editorStack.ReduceDialog(memoryStream, lineAvailable);
                // In this path the length is measured from how far the stream position moved.
                lastPropStore[j] = (int)(lineAvailable.Position - activeMessage[j]);
            }
        }

        /// <summary>
        /// Copies ReplaceComponent bytes of row lineAvailable into managerInitialized starting at
        /// index activeMessage. The target must have room for that many bytes past the offset, or
        /// BlockCopy throws.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void QuoteComponent(int lineAvailable, byte[] managerInitialized, int activeMessage, int lastPropStore)
        {
            int replaceComponent = lockMap.ReplaceComponent;
            Buffer.BlockCopy(TestOutline[lineAvailable], PaneManagerContextEditor.SaveLine(39937), managerInitialized, activeMessage, replaceComponent);
        }
    }
}
