/*
 * Keeps an image as an array of byte rows, where each pixel is a group of bytes, and builds on the
 * shared DiskSet<byte> storage. All four constructors end in the five-argument one, which calls
 * the base and then allocates rows only when none were passed in. Several methods swap two bytes
 * inside each group: RemoveGroup does it in place, FormatTeltanex and QuoteComponent on copies,
 * and IncreaseDockingPane before encoding and again afterwards. DetachRegistry copies a rectangle
 * into a new ToolboxManager<byte>. FormatTeltanex and IncreaseDockingPane write rows to a stream
 * and record each row's offset and length in arrays the caller supplies.
 */
using System;
using System.IO;

namespace MivaFen.Inspector
{
    public class BitmapSettings : DiskSet<byte>
    {
        /// <summary>
        /// The caller's two values become the third and fourth arguments of the four-value
        /// constructor, and the first two come from the lookup table.
        /// </summary>
        public BitmapSettings(int lineAvailable, int managerInitialized)
            : this(PaneManagerContextEditor.SaveLine(38749), PaneManagerContextEditor.SaveLine(38753), lineAvailable, managerInitialized)
        {
        }

        /// <summary>
        /// All four size and position values come from the lookup table, so every store built this
        /// way starts with the same shape.
        /// </summary>
        public BitmapSettings()
            : this(PaneManagerContextEditor.SaveLine(38757), PaneManagerContextEditor.SaveLine(38761), PaneManagerContextEditor.SaveLine(38765), PaneManagerContextEditor.SaveLine(38769))
        {
        }

        /// <summary>
        /// Passing a null row array tells the main constructor to allocate new rows through
        /// BuildBitmap.
        /// </summary>
        internal BitmapSettings(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore)
            : this((byte[][])null, lineAvailable, managerInitialized, activeMessage, lastPropStore)
        {

        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal BitmapSettings(byte[][] lineAvailable, int managerInitialized, int activeMessage, int lastPropStore, int childVariable)
            : base(lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable)
        {
            // categorySet is the multiplier that ViewVector applies to the requested width, so it
            // must be set before anything calls that check.
            activeManager = (ImageResolver)PaneManagerContextEditor.SaveLine(38773);
            categorySet = PaneManagerContextEditor.SaveLine(38777);

            // When the caller passes rows, they go to the base unchanged and no new storage is
            // allocated.
            if (lineAvailable == null)
            {
                BuildBitmap(managerInitialized, activeMessage, lastPropStore, childVariable);
            }
            // These two fields are assigned after the optional allocation, so these are the values
            // the object keeps, whatever BuildBitmap may have set.
            currentName = PaneManagerContextEditor.SaveLine(38781) != 0;

            addressAvailable = PaneManagerContextEditor.SaveLine(38785);
        }

        /// <summary>
        /// Allocates one StripRgbSurfaceRenderer per index, each bound back to this store. Any earlier array is
        /// replaced, not extended.
        /// </summary>
        internal override void ShowConnection(int lineAvailable)
        {
            messageCollection = new StripRgbSurfaceRenderer[lineAvailable];

            for (int managerInitialized = PaneManagerContextEditor.SaveLine(38493); managerInitialized < lineAvailable; managerInitialized += PaneManagerContextEditor.SaveLine(38497))
            {
                messageCollection[managerInitialized] = new StripRgbSurfaceRenderer(this);
            }
        }

        /// <summary>
        /// Adds nothing to the base allocation; it exists only as the override that the constructor
        /// reaches.
        /// </summary>
        internal override void BuildBitmap(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore)
        {
            base.BuildBitmap(lineAvailable, managerInitialized, activeMessage, lastPropStore);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void ResolveNetwork(byte lineAvailable, byte managerInitialized, byte activeMessage, byte lastPropStore)
        {
            // In every group, the first three arguments are written to consecutive positions; the
            // group step comes from the lookup table.
            byte[][] outline = TestOutline;

            for (int pageLink = PaneManagerContextEditor.SaveLine(38501); pageLink < outline.Length; pageLink += PaneManagerContextEditor.SaveLine(38521))
            {
                byte[] tableList = outline[pageLink];

                for (int controlService = PaneManagerContextEditor.SaveLine(38505); controlService < tableList.Length; controlService += PaneManagerContextEditor.SaveLine(38517))
                {
                    tableList[controlService] = lineAvailable;
                    tableList[controlService + PaneManagerContextEditor.SaveLine(38509)] = managerInitialized;
                    tableList[controlService + PaneManagerContextEditor.SaveLine(38513)] = activeMessage;
                }
            }
        }

        internal override void RemoveGroup()
        {
            // Swaps two bytes inside each group in place on every row, so calling it twice gives
            // back the original order.
            byte[][] outline = TestOutline;

            for (int pageLink = PaneManagerContextEditor.SaveLine(38525); pageLink < outline.Length; pageLink += PaneManagerContextEditor.SaveLine(38545))
            {
                byte[] tableList = outline[pageLink];

                for (int controlService = PaneManagerContextEditor.SaveLine(38529); controlService < tableList.Length; controlService += PaneManagerContextEditor.SaveLine(38541))
                {
                    byte spaceAvailable = tableList[controlService + PaneManagerContextEditor.SaveLine(38533)];
                    tableList[controlService + PaneManagerContextEditor.SaveLine(38537)] = tableList[controlService];
                    tableList[controlService] = spaceAvailable;
                }
            }
        }

        internal override bool ViewVector(int lineAvailable, int managerInitialized)
        {
            byte[][] outline = TestOutline;

            // If the store has fewer rows than managerInitialized, a fixed result from the lookup
            // table is returned. Otherwise the answer depends on whether row 0 is shorter than
            // lineAvailable times categorySet.
            return outline.Length < managerInitialized
                ? PaneManagerContextEditor.SaveLine(38557) != 0
                : (outline[PaneManagerContextEditor.SaveLine(38549)].Length < lineAvailable * categorySet ? 1 : 0) == PaneManagerContextEditor.SaveLine(38553);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override FormAttribute DetachRegistry(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore, bool childVariable)
        {
            // The new store is sized by the requested rectangle, and its pixels stay as allocated
            // unless childVariable asks for a copy.
            ToolboxManager<byte> image = new ToolboxManager<byte>(lineAvailable, managerInitialized, activeMessage, lastPropStore);

            if (childVariable)
            {
                // These starting values are overwritten on every inner pass, so they never reach a
                // read.
                int displayManager = PaneManagerContextEditor.SaveLine(38561);
                int globalProp = PaneManagerContextEditor.SaveLine(38565);

                byte[][] directoryList = TestOutline;
                byte[][] tableRow = image.TestOutline;

                for (int systemProp = PaneManagerContextEditor.SaveLine(38569); systemProp < lastPropStore; systemProp += PaneManagerContextEditor.SaveLine(38613))
                {
                    for (int lockMap = PaneManagerContextEditor.SaveLine(38573); lockMap < activeMessage; lockMap += PaneManagerContextEditor.SaveLine(38609))
                    {
                        // The source column adds the rectangle's x offset (lineAvailable) but the
                        // destination column does not, so the destination starts at column zero.
                        // For example, with lineAvailable 5 and lockMap 2, source group 7 is read
                        // into destination group 2. The source row is also shifted by
                        // managerInitialized.
                        globalProp = PaneManagerContextEditor.SaveLine(38577) * (lockMap + lineAvailable);
                        displayManager = PaneManagerContextEditor.SaveLine(38581) * lockMap;

                        tableRow[systemProp][displayManager] = directoryList[systemProp + managerInitialized][globalProp];
                        tableRow[systemProp][displayManager + PaneManagerContextEditor.SaveLine(38585)] = directoryList[systemProp + managerInitialized][globalProp + PaneManagerContextEditor.SaveLine(38589)];
                        tableRow[systemProp][displayManager + PaneManagerContextEditor.SaveLine(38593)] = directoryList[systemProp + managerInitialized][globalProp + PaneManagerContextEditor.SaveLine(38597)];
                        // The fourth byte of each destination group gets a fixed value from the
                        // lookup table, whatever the source held.
                        tableRow[systemProp][displayManager + PaneManagerContextEditor.SaveLine(38601)] = (byte)PaneManagerContextEditor.SaveLine(38605);
                    }
                }
            }

            return image;
        }

        internal override void FormatTeltanex(Stream lineAvailable, int[] managerInitialized, int[] activeMessage)
        {
            // One scratch buffer serves every row. BlockCopy fills all lastPropStore bytes of it
            // each time, so no bytes from the previous row carry over.
            int lastPropStore = SelectIcon * PaneManagerContextEditor.SaveLine(38617);

            byte[] indication = new byte[lastPropStore];

            byte[][] directoryList = TestOutline;

            for (int systemProp = PaneManagerContextEditor.SaveLine(38621); systemProp < SaveDevice; systemProp += PaneManagerContextEditor.SaveLine(38653))
            {
                Buffer.BlockCopy(directoryList[systemProp], PaneManagerContextEditor.SaveLine(38625), indication, PaneManagerContextEditor.SaveLine(38629), lastPropStore);

                // The byte swap runs on the scratch copy, so the stored rows keep their own order.
                for (int lockMap = PaneManagerContextEditor.SaveLine(38633); lockMap < indication.Length; lockMap += PaneManagerContextEditor.SaveLine(38645))
                {
                    byte spaceAvailable = indication[lockMap + PaneManagerContextEditor.SaveLine(38637)];
                    indication[lockMap + PaneManagerContextEditor.SaveLine(38641)] = indication[lockMap];
                    indication[lockMap] = spaceAvailable;
                }

                // The offset is recorded before the write and the length is always lastPropStore.
                // Both arrays need at least SaveDevice entries.
                managerInitialized[systemProp] = (int)lineAvailable.Position;
                lineAvailable.Write(indication, PaneManagerContextEditor.SaveLine(38649), lastPropStore);
                activeMessage[systemProp] = lastPropStore;
            }
        }

        internal override void IncreaseDockingPane(Stream lineAvailable, LineInfo managerInitialized, int[] activeMessage, int[] lastPropStore)
        {
            // The row width and the number of rows come from lockMap, not from the stored arrays.
            int bytesInOneLine = lockMap.ReplaceComponent * PaneManagerContextEditor.SaveLine(38657);
            int lines = lockMap.AttachDrive;

            byte[][] outline = TestOutline;

            // Rows are swapped in place before encoding, because both encoders below read straight
            // from the stored arrays.
            for (int pageLink = PaneManagerContextEditor.SaveLine(38661); pageLink < lines; pageLink += PaneManagerContextEditor.SaveLine(38681))
            {
                for (int controlService = PaneManagerContextEditor.SaveLine(38665); controlService < bytesInOneLine; controlService += PaneManagerContextEditor.SaveLine(38677))
                {
                    byte spaceAvailable = outline[pageLink][controlService];
                    outline[pageLink][controlService] = outline[pageLink][controlService + PaneManagerContextEditor.SaveLine(38669)];
                    outline[pageLink][controlService + PaneManagerContextEditor.SaveLine(38673)] = spaceAvailable;
                }
            }

            // The LineInfo value, cast to int and compared with a lookup constant, chooses between
            // the two encoders.
            if ((int)managerInitialized == PaneManagerContextEditor.SaveLine(38685))
            {
                for (int systemProp = PaneManagerContextEditor.SaveLine(38689); systemProp < lines; systemProp += PaneManagerContextEditor.SaveLine(38693))
                {
                    activeMessage[systemProp] = (int)lineAvailable.Position;

                    MemoryStream textFile = new MemoryStream(outline[systemProp]);

                    // DisposeMethod returns the encoded byte count, and the stream position is set
                    // explicitly to the row start plus that count, so the next row begins right
                    // after it.
                    long linkType = StubService.DisposeMethod(textFile, lineAvailable);

                    lineAvailable.Position = activeMessage[systemProp] + linkType;
                    lastPropStore[systemProp] = (int)linkType;
                }
            }
            else
            {
                for (int physicalDisplay = PaneManagerContextEditor.SaveLine(38697); physicalDisplay < lines; physicalDisplay += PaneManagerContextEditor.SaveLine(38701))
                {
                    activeMessage[physicalDisplay] = (int)lineAvailable.Position;

                    MemoryStream pending = new MemoryStream(outline[physicalDisplay]);

                    // A new EditorStack is made for each row, and the row's length is measured as
                    // the change in the stream position.
                    EditorStack displayManager = new EditorStack(new AddinHelper());
                    displayManager.ReduceDialog(pending, lineAvailable);

                    lastPropStore[physicalDisplay] = (int)(lineAvailable.Position - activeMessage[physicalDisplay]);
                }
            }

            // The same swap runs a second time and puts the original order back, so after a normal
            // return the stored rows are as they were before the call.
            for (int inputStream = PaneManagerContextEditor.SaveLine(38705); inputStream < lines; inputStream += PaneManagerContextEditor.SaveLine(38725))
            {
                for (int controlService = PaneManagerContextEditor.SaveLine(38709); controlService < bytesInOneLine; controlService += PaneManagerContextEditor.SaveLine(38721))
                {
                    byte spaceAvailable = outline[inputStream][controlService];
                    outline[inputStream][controlService] = outline[inputStream][controlService + PaneManagerContextEditor.SaveLine(38713)];
                    outline[inputStream][controlService + PaneManagerContextEditor.SaveLine(38717)] = spaceAvailable;
                }
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void QuoteComponent(int lineAvailable, byte[] managerInitialized, int activeMessage, int lastPropStore)
        {
            // Copies one row's bytes into the caller's buffer at offset activeMessage.
            int bytesInOneLine = lockMap.ReplaceComponent * PaneManagerContextEditor.SaveLine(38729);
            byte[][] outline = TestOutline;

            Buffer.BlockCopy(outline[lineAvailable], PaneManagerContextEditor.SaveLine(38733), managerInitialized, activeMessage, bytesInOneLine);

            // The swap covers only the copied range of the destination, starting at activeMessage,
            // so the stored row is left unchanged.
            for (int systemProp = activeMessage; systemProp < bytesInOneLine + activeMessage; systemProp += PaneManagerContextEditor.SaveLine(38745))
            {
                byte spaceAvailable = managerInitialized[systemProp + PaneManagerContextEditor.SaveLine(38737)];
                managerInitialized[systemProp + PaneManagerContextEditor.SaveLine(38741)] = managerInitialized[systemProp];
                managerInitialized[systemProp] = spaceAvailable;
            }
        }
    }
}
