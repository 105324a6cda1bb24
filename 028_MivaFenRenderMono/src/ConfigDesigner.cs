/*
 * Interprets glyph programs written as Type 2 charstring-style byte code and turns them into path
 * calls for one glyph, returned inside a GlyphDefinition. DeployDatabase resolves the glyph id and
 * its program bytes through the TextFileEventArgs kept from construction, runs AddOutline over
 * those bytes, then gives the path its font matrix and stores the path's model. AddOutline adds
 * decoded numbers to an ActivityConverter operand store and sends each operator byte to a private
 * handler; most handlers read operands in order, issue line or curve calls on the
 * ExtensibleGraphicPath, and clear the store. The subroutine and composite handlers re-enter
 * AddOutline with the same store, stem count and path. Nesting is counted in _subroutineDepth and
 * capped at ten, and _storageConfigLock is shared across every call.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Instances keep _subroutineDepth and _storageConfigLock across every DeployDatabase call. The
    /// finally blocks return the depth counter to its starting value after each nested program, so
    /// it is back at its entry value once a glyph finishes. Values written into storage stay there
    /// from one glyph to the next.
    /// </summary>
    internal class ConfigDesigner
    {
        private byte[] _outlineConfigLock;
        /// <summary>
        /// Font source for glyph programs, subroutine bytes, glyph id mapping, the glyph count
        /// limit and the font matrices.
        /// </summary>
        private TextFileEventArgs _consumerConfigLock;
        /// <summary>
        /// Slot array written by escape operator 20 and read by escape operator 21. Both handlers
        /// ignore indices outside 0..63.
        /// </summary>
        private double[] _storageConfigLock;
        /// <summary>
        /// Number of nested program runs in progress. Enable, ResolveAspect and AttachConfig refuse
        /// to nest once it reaches MaxSubroutineDepth, which bounds the recursion that self-calling
        /// subroutines would otherwise cause.
        /// </summary>
        private int _subroutineDepth;
        private const int MaxSubroutineDepth = 10;

        /// <summary>
        /// Allocates the 64 storage slots up front, so the slot handlers only need a bounds check
        /// and never a null check.
        /// </summary>
        internal ConfigDesigner(TextFileEventArgs tabAggregate)
        {
            _outlineConfigLock = new byte[32];
            _storageConfigLock = new double[64];
            _consumerConfigLock = tabAggregate;
        }

        /// <summary>
        /// Builds the definition for one glyph id. The id is first mapped or range-checked, then
        /// its program bytes are interpreted into path, and the path's model is added to
        /// CloneDirectory. Every early exit returns an empty definition rather than null.
        /// </summary>
        internal GlyphDefinition DeployDatabase(int outline, ExtensibleGraphicPath path)
        {
            var aggregate = new GlyphDefinition();
            // Mapping through EditAspect happens only when keywordsInitialized differs from
            // ushort.MaxValue and nodeInstance exists. Otherwise the id is used as given, and any
            // id at or above CheckFunction yields an empty definition.
            if (_consumerConfigLock.BatchBuildActivity.keywordsInitialized != ushort.MaxValue && _consumerConfigLock.EditAspect.nodeInstance != null)
            {
                // A nonzero id is replaced by the result of EditAspect.AddOutline, and a result of
                // 0 means the glyph is treated as absent. Id 0 skips the lookup and stays 0.
                if (outline != 0 && (outline = _consumerConfigLock.EditAspect.AddOutline((ushort)outline)) == 0)
                    return aggregate;
            }
            else if (outline >= _consumerConfigLock.CheckFunction)
                return aggregate;

            // Program bytes for the glyph. A null result means nothing is interpreted, and the
            // empty definition comes back.
            var cloneConfig = _consumerConfigLock.GenerateToolbar(outline);
            if (cloneConfig != null)
            {
                // This value travels into every CopyControl lookup made by operator 10 while this
                // glyph runs, including lookups from nested subroutines.
                var pageNode = _consumerConfigLock.ViewRegistry(outline);
                // Running stem count shared by reference through all nested AddOutline calls. The
                // hint-mask handlers use it to work out how many mask bytes to skip.
                int outlineTypeID = 0;
                var lastWindow = new ActivityConverter();
                path.ResolveActivity();

                // Any exception thrown during interpretation, matrix selection or model creation
                // is caught and discarded. Because the model is added last, the caller then gets a
                // definition whose CloneDirectory has no new entry.
                try
                {
                    AddOutline(cloneConfig, pageNode, lastWindow, ref outlineTypeID, path);

                    // Starts from the font-level matrix. The first FormatPlugin entry can then
                    // replace it or be combined with it.
                    var matrix = _consumerConfigLock.BatchBuildActivity.rootTimer;
                    if (_consumerConfigLock.FormatPlugin != null)
                    {
                        if (_consumerConfigLock.FormatPlugin.Count > 0)
                        {
                            var repository = _consumerConfigLock.FormatPlugin[0];
                            if (repository != null && repository.rootTimer != null)
                            {
                                // When variableCollection is set, the font-level matrix is copied
                                // and multiplied by the entry's matrix, so the shared rootTimer
                                // object is not multiplied in place. Otherwise the entry's matrix
                                // is used as it stands.
                                if (_consumerConfigLock.BatchBuildActivity.variableCollection)
                                {
                                    matrix = new PdfMatrix(matrix);
                                    matrix.Multiply(repository.rootTimer);
                                }
                                else
                                    matrix = repository.rootTimer;
                            }
                        }
                    }
                    var context = new PdfMatrix(matrix);
                    path.SelectTreeNode(context);

                    // The model is taken only after the whole program has run and the matrix has
                    // been set on the path.
                    var model = path.Enable();
                    aggregate.CloneDirectory.Add(model);
                }
                catch
                {
                }
            }
            return aggregate;
        }

        /// <summary>
        /// Walks one byte program from its start. Bytes 32 to 255 and byte 28 are numbers, added
        /// with ListPage; every other byte is an operator. The swap flag starts as true on each
        /// call and means a leading width operand may still sit in front of the first stem or move
        /// operands. handlerID is the stem count, shared by reference with callers and nested
        /// calls. firstNode is only passed on to the subroutine and composite handlers.
        /// </summary>
        private void AddOutline(byte[] syncObjectHandle, int firstNode, ActivityConverter nodeInstance, ref int handlerID, ExtensibleGraphicPath nodeID)
        {
            bool swap = true;
            int type = 0;
            double data = 0;

            for (int i = 0; i < syncObjectHandle.Length; i++)
            {
                type = syncObjectHandle[i];
                if (type >= 32 && type <= 246)
                {
                    // One-byte number: byte 139 gives 0, byte 32 gives -107 and byte 246 gives
                    // 107.
                    data = type - 139;
                    nodeInstance.ListPage(data);
                }
                else if (type >= 247 && type <= 250)
                {
                    var buffer = syncObjectHandle[i + 1];
                    // Two-byte positive number equal to (b0-247)*256+b1+108. So 247,0 gives 108
                    // and 250,255 gives 3*256+255+108 = 1131. The extra i++ skips the second byte.
                    data = (type - 247)*256 + buffer + 108;
                    nodeInstance.ListPage(data);
                    i++;
                }
                else if (type >= 251 && type <= 254)
                {
                    var buffer = syncObjectHandle[i + 1];
                    // Negative mirror of the previous range: 251,0 gives -108 and 254,255 gives
                    // -(3*256)-255-108 = -1131.
                    data = -(type - 251)*256 - buffer - 108;
                    nodeInstance.ListPage(data);
                    i++;
                }
                else
                {
                    switch (type)
                    {
                        case 28:
                            // Signed 16-bit big-endian value. The cast to short makes bytes
                            // 0xFF,0xFE come out as -2. i += 2 together with the loop increment
                            // steps past the operator and both data bytes.
                            data = (short) ((syncObjectHandle[i + 1] << 8) + syncObjectHandle[i + 2]);
                            nodeInstance.ListPage(data);
                            i += 2;
                            break;
                        case 255:
                            // 16.16 fixed-point value: the high half is signed and the low half is
                            // an unsigned fraction. Bytes 00 01 80 00 give 1 + 32768/65536 = 1.5,
                            // and the four data bytes are skipped.
                            var hi = (short) ((syncObjectHandle[i + 1] << 8) + syncObjectHandle[i + 2]);
                            var lo = (syncObjectHandle[i + 3] << 8) + syncObjectHandle[i + 4];
                            var fraction = hi + lo/65536f;
                            data = fraction;
                            nodeInstance.ListPage(data);
                            i += 4;
                            break;
                        // These operator bytes are passed over without effect. Their operands stay
                        // in the store until a later operator uses or clears them.
                        case 9:
                        case 13:
                        case 2:
                        case 11:
                        case 17:
                        case 15:
                        case 16:
                            continue;
                        case 1:
                            // Stem operators only count stems here; no hint geometry reaches the
                            // path. The width flag may be cleared as a side effect.
                            ListPage(nodeInstance, ref handlerID, ref swap);
                            continue;
                        case 18:
                            ListPage(nodeInstance, ref handlerID, ref swap);
                            continue;
                        case 19:
                            // Hint-mask operators return the number of mask bytes that follow.
                            // Adding that count to i makes the loop step over the mask instead of
                            // reading it as numbers.
                            i += DisposeMethod(nodeInstance, ref handlerID, ref swap);
                            continue;
                        case 20:
                            i += SelectTreeNode(nodeInstance, ref handlerID, ref swap);
                            continue;
                        case 3:
                        case 23:
                            // Counted the same way as 1 and 18, through DisconnectFile, which has
                            // the same body as ListPage.
                            DisconnectFile(nodeInstance, ref handlerID, ref swap);
                            continue;
                        case 4:
                            CloneTextFile(nodeInstance, nodeID, ref swap);
                            continue;
                        case 21:
                            UncheckNode(nodeInstance, nodeID, ref swap);
                            continue;
                        case 5:
                            ReplaceGroup(nodeInstance, nodeID);
                            continue;
                        case 22:
                            DeleteNode(nodeInstance, nodeID, ref swap);
                            continue;
                        case 6:
                            ResolveActivity(nodeInstance, nodeID);
                            continue;
                        case 7:
                            UncheckGroup(nodeInstance, nodeID);
                            continue;
                        case 8:
                            FindPlugin(nodeInstance, nodeID);
                            continue;
                        case 24:
                            DisableDevice(nodeInstance, nodeID);
                            continue;
                        case 25:
                            NavigateLine(nodeInstance, nodeID);
                            continue;
                        case 26:
                            ExitActivity(nodeInstance, nodeID);
                            continue;
                        case 27:
                            CloneReference(nodeInstance, nodeID);
                            continue;
                        case 30:
                            TestAction(nodeInstance, nodeID);
                            continue;
                        case 31:
                            ListBuilder(nodeInstance, nodeID);
                            continue;
                        case 10:
                            // Subroutine and composite handlers get firstNode for the nested
                            // lookups and handlerID so that stems declared inside a subroutine
                            // stay counted for the caller.
                            Enable(firstNode, nodeInstance, ref handlerID, nodeID);
                            continue;
                        case 14:
                            AttachConfig(firstNode, nodeInstance, ref handlerID, nodeID);
                            continue;
                        case 29:
                            ResolveAspect(firstNode, nodeInstance, ref handlerID, nodeID);
                            continue;
                        case 12:
                            // Escape operator: the following byte selects the action, and the i++
                            // after the switch skips it. An unlisted second byte does nothing and
                            // leaves the operands where they are.
                            switch (syncObjectHandle[i + 1])
                            {
                                case 3:
                                    CloseDockingPane(nodeInstance);
                                    break;
                                case 4:
                                    HideTeltanex(nodeInstance);
                                    break;
                                case 5:
                                    AllocateMethod(nodeInstance);
                                    break;
                                case 36:
                                    ClearServer(nodeInstance, nodeID);
                                    break;
                                case 9:
                                    ResolveEmulator(nodeInstance);
                                    break;
                                case 10:
                                    SortTemplate(nodeInstance);
                                    break;
                                case 11:
                                    ConnectSymbol(nodeInstance);
                                    break;
                                case 12:
                                    ConnectIcon(nodeInstance);
                                    break;
                                case 14:
                                    OpenMenuItem(nodeInstance);
                                    break;
                                case 15:
                                    EnableAssembly(nodeInstance);
                                    break;
                                case 37:
                                    SortBuilder(nodeInstance, nodeID);
                                    break;
                                case 35:
                                    NavigatePage(nodeInstance, nodeID);
                                    break;
                                case 34:
                                    CleanSolution(nodeInstance, nodeID);
                                    break;
                                case 18:
                                    FreeServer(nodeInstance);
                                    break;
                                case 20:
                                    AllocateCondition(nodeInstance);
                                    break;
                                case 21:
                                    CleanDockingPane(nodeInstance);
                                    break;
                                case 22:
                                    GenerateImage(nodeInstance);
                                    break;
                                case 23:
                                    HideGroup(nodeInstance);
                                    break;
                                case 24:
                                    ResolveDisk(nodeInstance);
                                    break;
                                case 26:
                                    AddWindow(nodeInstance);
                                    break;
                                case 27:
                                    IncreasePackage(nodeInstance);
                                    break;
                                case 28:
                                    CopyTreeNode(nodeInstance);
                                    break;
                                case 29:
                                    EnableToolbox(nodeInstance);
                                    break;
                                case 30:
                                    SaveMenu(nodeInstance);
                                    break;
                            }
                            i++;
                            continue;
                    }
                }
            }
        }

        /// <summary>
        /// Counts stems in pairs: each pass adds one to firstNode and removes two operands. If the
        /// width flag is still set and the count is odd, the first operand is dropped with
        /// SelectTreeNode and the flag cleared. Example: with 5 operands the first is dropped, then
        /// two stems are counted. An even count leaves the flag set.
        /// </summary>
        private void ListPage(ActivityConverter syncObjectHandle, ref int firstNode, ref bool nodeInstance)
        {
            if (nodeInstance && syncObjectHandle.AddOutline % 2 == 1)
            {
                nodeInstance = false;
                syncObjectHandle.SelectTreeNode();
            }

            while (syncObjectHandle.AddOutline > 0)
            {
                firstNode++;
                syncObjectHandle.DisposeMethod();
                syncObjectHandle.DisposeMethod();
            }
        }

        /// <summary>
        /// Same counting as ListPage. It is reached from operators 3 and 23, and from both mask
        /// handlers when operands remain in front of a mask.
        /// </summary>
        private void DisconnectFile(ActivityConverter syncObjectHandle, ref int firstNode, ref bool nodeInstance)
        {
            if (nodeInstance && syncObjectHandle.AddOutline % 2 == 1)
            {
                nodeInstance = false;
                syncObjectHandle.SelectTreeNode();
            }

            while (syncObjectHandle.AddOutline > 0)
            {
                firstNode++;
                syncObjectHandle.DisposeMethod();
                syncObjectHandle.DisposeMethod();
            }
        }

        /// <summary>
        /// Operands still waiting in front of the mask are counted as stems first. The mask then
        /// takes one byte per eight stems, rounded up: 10 stems give (9/8)+1 = 2 bytes, 8 stems
        /// give 1 byte, and 0 stems give 0 bytes. The store is cleared before returning.
        /// </summary>
        private int DisposeMethod(ActivityConverter syncObjectHandle, ref int firstNode, ref bool nodeInstance)
        {
            int count = 0;
            if (syncObjectHandle.AddOutline > 0)
                DisconnectFile(syncObjectHandle, ref firstNode, ref nodeInstance);
            if (firstNode > 0)
                count = ((firstNode - 1)/8) + 1; // get number of bytes
            syncObjectHandle.UncheckNode();

            return count;
        }

        /// <summary>
        /// Same computation as the other mask handler, reached from operator 20. The caller adds
        /// the returned byte count to its index.
        /// </summary>
        private int SelectTreeNode(ActivityConverter syncObjectHandle, ref int firstNode, ref bool nodeInstance)
        {
            int count = 0;

            if (syncObjectHandle.AddOutline > 0)
                DisconnectFile(syncObjectHandle, ref firstNode, ref nodeInstance);
            if (firstNode > 0)
                count = ((firstNode - 1)/8) + 1; // get number of bytes
            syncObjectHandle.UncheckNode();

            return count;
        }

        /// <summary>
        /// Two-operand move. An odd count means a leading width, which is dropped only while the
        /// flag is set. The next two values go to TestAction as horizontal and vertical deltas, and
        /// the store is cleared afterwards.
        /// </summary>
        private void UncheckNode(ActivityConverter syncObjectHandle, ExtensibleGraphicPath firstNode, ref bool nodeInstance)
        {
            if (nodeInstance)
            {
                if (syncObjectHandle.AddOutline%2 == 1)
                {
                    nodeInstance = false;
                    syncObjectHandle.SelectTreeNode();
                }
            }

            var dx = syncObjectHandle.SelectTreeNode();
            var dy = syncObjectHandle.SelectTreeNode();
            firstNode.TestAction(dx, dy);
            syncObjectHandle.UncheckNode();
        }

        /// <summary>
        /// One-operand horizontal move. Here an even count marks a leading width: with 2 operands
        /// the first is dropped and the second is sent as (dx, 0).
        /// </summary>
        private void DeleteNode(ActivityConverter syncObjectHandle, ExtensibleGraphicPath firstNode, ref bool nodeInstance)
        {
            if (nodeInstance)
            {
                if (syncObjectHandle.AddOutline%2 == 0)
                {
                    nodeInstance = false;
                    syncObjectHandle.SelectTreeNode();
                }
            }

            double dx = syncObjectHandle.SelectTreeNode();
            firstNode.TestAction(dx, 0);
            syncObjectHandle.UncheckNode();
        }

        /// <summary>
        /// One-operand vertical move, sent as (0, dy). As in DeleteNode, an even count means a
        /// width is waiting in front and is dropped while the flag is set.
        /// </summary>
        private void CloneTextFile(ActivityConverter syncObjectHandle, ExtensibleGraphicPath firstNode, ref bool nodeInstance)
        {
            if (nodeInstance)
            {
                if (syncObjectHandle.AddOutline%2 == 0)
                {
                    syncObjectHandle.SelectTreeNode();
                    nodeInstance = false;
                }
            }

            double dy = syncObjectHandle.SelectTreeNode();
            firstNode.TestAction(0, dy);
            syncObjectHandle.UncheckNode();
        }

        /// <summary>
        /// Relative lines taken in pairs. A single leftover value, from an odd count, is removed by
        /// the final clear.
        /// </summary>
        private void ReplaceGroup(ActivityConverter syncObjectHandle, ExtensibleGraphicPath firstNode)
        {
            while (syncObjectHandle.AddOutline >= 2)
            {
                var dx = syncObjectHandle.SelectTreeNode();
                var dy = syncObjectHandle.SelectTreeNode();
                firstNode.NavigatePage(dx, dy);
            }

            syncObjectHandle.UncheckNode();
        }

        /// <summary>
        /// Alternating lines that start horizontal. An odd count draws one horizontal line first so
        /// the loop can then read (dy, dx) pairs. An even count reads (dx, dy) pairs from the
        /// start. For example, 3 operands give h, v, h and 4 give h, v, h, v.
        /// </summary>
        private void ResolveActivity(ActivityConverter syncObjectHandle, ExtensibleGraphicPath firstNode)
        {
            if (syncObjectHandle.AddOutline%2 == 1)
            {
                var dx = syncObjectHandle.SelectTreeNode();
                firstNode.NavigatePage(dx, 0);

                while (syncObjectHandle.AddOutline > 0)
                {
                    var dy = syncObjectHandle.SelectTreeNode();
                    firstNode.NavigatePage(0, dy);
                    dx = syncObjectHandle.SelectTreeNode();
                    firstNode.NavigatePage(dx, 0);
                }
            }
            else
            {
                while (syncObjectHandle.AddOutline > 0)
                {
                    var dx = syncObjectHandle.SelectTreeNode();
                    firstNode.NavigatePage(dx, 0);
                    var dy = syncObjectHandle.SelectTreeNode();
                    firstNode.NavigatePage(0, dy);
                }
            }
        }

        /// <summary>
        /// Mirror of ResolveActivity that starts vertical. An odd count draws one vertical line
        /// first, then the loop reads (dx, dy) pairs.
        /// </summary>
        private void UncheckGroup(ActivityConverter syncObjectHandle, ExtensibleGraphicPath firstNode)
        {
            if (syncObjectHandle.AddOutline%2 == 1)
            {
                var dy = syncObjectHandle.SelectTreeNode();
                firstNode.NavigatePage(0, dy);

                while (syncObjectHandle.AddOutline > 0)
                {
                    var dx = syncObjectHandle.SelectTreeNode();
                    firstNode.NavigatePage(dx, 0);
                    dy = syncObjectHandle.SelectTreeNode();
                    firstNode.NavigatePage(0, dy);
                }
            }
            else
            {
                while (syncObjectHandle.AddOutline > 0)
                {
                    var dy = syncObjectHandle.SelectTreeNode();
                    firstNode.NavigatePage(0, dy);
                    var dx = syncObjectHandle.SelectTreeNode();
                    firstNode.NavigatePage(dx, 0);
                }
            }
        }

        /// <summary>
        /// Curves made from each group of six operands, passed to AttachConfig in order. A
        /// remainder of fewer than six values is discarded by the clear.
        /// </summary>
        private void FindPlugin(ActivityConverter syncObjectHandle, ExtensibleGraphicPath firstNode)
        {
            while (syncObjectHandle.AddOutline >= 6)
            {
                var dx1 = syncObjectHandle.SelectTreeNode();
                var dy1 = syncObjectHandle.SelectTreeNode();
                var dx2 = syncObjectHandle.SelectTreeNode();
                var dy2 = syncObjectHandle.SelectTreeNode();
                var dx3 = syncObjectHandle.SelectTreeNode();
                var dy3 = syncObjectHandle.SelectTreeNode();

                firstNode.AttachConfig(dx1, dy1, dx2, dy2, dx3, dy3);
            }
            syncObjectHandle.UncheckNode();
        }

        /// <summary>
        /// Curves are drawn while at least eight values remain, then the last two make one line.
        /// Example: 8 operands give one curve from six values, then a line from the final two. Note
        /// that the line is drawn unconditionally, even if fewer than two values are left.
        /// </summary>
        private void DisableDevice(ActivityConverter syncObjectHandle, ExtensibleGraphicPath firstNode)
        {
            while (syncObjectHandle.AddOutline >= 8)
            {
                var dx1 = syncObjectHandle.SelectTreeNode();
                var dy1 = syncObjectHandle.SelectTreeNode();
                var dx2 = syncObjectHandle.SelectTreeNode();
                var dy2 = syncObjectHandle.SelectTreeNode();
                var dx3 = syncObjectHandle.SelectTreeNode();
                var dy3 = syncObjectHandle.SelectTreeNode();

                firstNode.AttachConfig(dx1, dy1, dx2, dy2, dx3, dy3);
            }

            var dxm = syncObjectHandle.SelectTreeNode();
            var dym = syncObjectHandle.SelectTreeNode();
            firstNode.NavigatePage(dxm, dym);
            syncObjectHandle.UncheckNode();
        }

        /// <summary>
        /// Lines are drawn while at least eight values remain, then the last six make one curve.
        /// Example: 10 operands give 10 to 8 (a line), 8 to 6 (another line), then the curve.
        /// </summary>
        private void NavigateLine(ActivityConverter syncObjectHandle, ExtensibleGraphicPath firstNode)
        {
            while (syncObjectHandle.AddOutline >= 8)
            {
                var dx1 = syncObjectHandle.SelectTreeNode();
                var dy1 = syncObjectHandle.SelectTreeNode();
                firstNode.NavigatePage(dx1, dy1);
            }

            double dx = syncObjectHandle.SelectTreeNode();
            double dy = syncObjectHandle.SelectTreeNode();
            double dxm = syncObjectHandle.SelectTreeNode();
            double dym = syncObjectHandle.SelectTreeNode();
            double dxd = syncObjectHandle.SelectTreeNode();
            double dyd = syncObjectHandle.SelectTreeNode();

            firstNode.AttachConfig(dx, dy, dxm, dym, dxd, dyd);
            syncObjectHandle.UncheckNode();
        }

        /// <summary>
        /// An odd count supplies an extra first value r, which is used only by the first curve.
        /// Each group of four a, b, c, d becomes control offsets (r, a) and (b, c) with end offset
        /// (0, d). Example: 5 operands 2,10,3,4,8 give (2,10), (3,4), (0,8).
        /// </summary>
        private void ExitActivity(ActivityConverter syncObjectHandle, ExtensibleGraphicPath firstNode)
        {
            double r = 0;
            if (syncObjectHandle.AddOutline%2 == 1)
                r = syncObjectHandle.SelectTreeNode();
            while (syncObjectHandle.AddOutline >= 4)
            {
                var dx = syncObjectHandle.SelectTreeNode();
                var dy = syncObjectHandle.SelectTreeNode();
                var dxm = syncObjectHandle.SelectTreeNode();
                var dym = syncObjectHandle.SelectTreeNode();
                firstNode.AttachConfig(r, dx, dy, dxm, 0, dym);
                r = 0;
            }
            syncObjectHandle.UncheckNode();
        }

        /// <summary>
        /// Counterpart of ExitActivity. Each group of four a, b, c, d becomes (a, r), (b, c), (d,
        /// 0), so the optional extra value r shifts only the first curve vertically.
        /// </summary>
        private void CloneReference(ActivityConverter syncObjectHandle, ExtensibleGraphicPath firstNode)
        {
            double r = 0;
            if (syncObjectHandle.AddOutline%2 == 1)
                r = syncObjectHandle.SelectTreeNode();
            while (syncObjectHandle.AddOutline >= 4)
            {
                var dx = syncObjectHandle.SelectTreeNode();
                var dy = syncObjectHandle.SelectTreeNode();
                var dxm = syncObjectHandle.SelectTreeNode();
                var dym = syncObjectHandle.SelectTreeNode();
                firstNode.AttachConfig(dx, r, dy, dxm, dym, 0);
                r = 0;
            }
            syncObjectHandle.UncheckNode();
        }

        /// <summary>
        /// Curves whose tangents alternate direction, beginning vertical. The branch is chosen from
        /// the operand count taken before anything is read.
        /// </summary>
        private void TestAction(ActivityConverter syncObjectHandle, ExtensibleGraphicPath firstNode)
        {
            var position = syncObjectHandle.AddOutline;

            // Counts 4, 5, 12, 13 and so on start with one vertical-first curve before the paired
            // loop. Counts 8, 9, 16, 17 and so on go straight to the loop. Any other count, such
            // as 6, draws nothing and is only cleared.
            if ((position - 4)%8 == 0 || (position - 4)%8 == 1)
            {
                double xYCount;

                // With exactly five operands, DisposeMethod removes one value before the remaining
                // four are read in order, and that value becomes the closing delta of the curve.
                if (position == 5)
                    xYCount = syncObjectHandle.DisposeMethod();
                else
                    xYCount = 0;

                // Offsets are built as (0, a), (b, c), (d, extra), where extra is the value
                // removed earlier or 0.
                firstNode.AttachConfig(0, syncObjectHandle.SelectTreeNode(), syncObjectHandle.SelectTreeNode(),
                                      syncObjectHandle.SelectTreeNode(),
                                      syncObjectHandle.SelectTreeNode(), xYCount);

                // Each pass draws a horizontal-first curve and then a vertical-first one. Trace
                // for 13 operands: the first curve uses 4, leaving 9. In the loop the next curve
                // uses 4, leaving 5, so one value is removed as the closing delta and the final
                // curve uses the other 4.
                while (syncObjectHandle.AddOutline >= 8)
                {
                    firstNode.AttachConfig(syncObjectHandle.SelectTreeNode(), 0, syncObjectHandle.SelectTreeNode(),
                                          syncObjectHandle.SelectTreeNode(),
                                          0, syncObjectHandle.SelectTreeNode());

                    if (syncObjectHandle.AddOutline == 5)
                        xYCount = syncObjectHandle.DisposeMethod();
                    else
                        xYCount = 0;

                    firstNode.AttachConfig(0, syncObjectHandle.SelectTreeNode(), syncObjectHandle.SelectTreeNode(),
                                          syncObjectHandle.SelectTreeNode(),
                                          syncObjectHandle.SelectTreeNode(), xYCount);
                }
            }
            else if (position % 8 == 0 || position % 8 == 1)
            {
                // Counts that are a multiple of eight, or one more, begin with the vertical-first
                // curve of each pair. A fifth value left in front of the second curve becomes its
                // closing x delta.
                while (syncObjectHandle.AddOutline >= 8)
                {
                    firstNode.AttachConfig(0, syncObjectHandle.SelectTreeNode(), syncObjectHandle.SelectTreeNode(),
                                          syncObjectHandle.SelectTreeNode(),
                                          syncObjectHandle.SelectTreeNode(), 0);

                    double buffer;
                    if (syncObjectHandle.AddOutline == 5)
                        buffer = syncObjectHandle.DisposeMethod();
                    else
                        buffer = 0;

                    firstNode.AttachConfig(syncObjectHandle.SelectTreeNode(), 0, syncObjectHandle.SelectTreeNode(),
                                          syncObjectHandle.SelectTreeNode(),
                                          buffer, syncObjectHandle.SelectTreeNode());
                }
            }
            syncObjectHandle.UncheckNode();
        }

        /// <summary>
        /// Mirror of TestAction that begins horizontal. The same count tests choose the branch, and
        /// the optional extra value becomes the closing y delta instead of the closing x delta.
        /// </summary>
        private void ListBuilder(ActivityConverter syncObjectHandle, ExtensibleGraphicPath firstNode)
        {
            var position = syncObjectHandle.AddOutline;

            if ((position - 4)%8 == 0 || (position - 4)%8 == 1)
            {
                double xYCount;

                if (position == 5)
                    xYCount = syncObjectHandle.DisposeMethod();
                else
                    xYCount = 0;

                firstNode.AttachConfig(syncObjectHandle.SelectTreeNode(), 0, syncObjectHandle.SelectTreeNode(),
                                      syncObjectHandle.SelectTreeNode(),
                                      xYCount, syncObjectHandle.SelectTreeNode());

                while (syncObjectHandle.AddOutline >= 8)
                {
                    firstNode.AttachConfig(0, syncObjectHandle.SelectTreeNode(), syncObjectHandle.SelectTreeNode(),
                                          syncObjectHandle.SelectTreeNode(),
                                          syncObjectHandle.SelectTreeNode(), 0);

                    if (syncObjectHandle.AddOutline == 5)
                        xYCount = syncObjectHandle.DisposeMethod();
                    else
                        xYCount = 0;

                    firstNode.AttachConfig(syncObjectHandle.SelectTreeNode(), 0, syncObjectHandle.SelectTreeNode(),
                                          syncObjectHandle.SelectTreeNode(),
                                          xYCount, syncObjectHandle.SelectTreeNode());
                }
            }
            else if (position % 8 == 0 || position % 8 == 1)
            {
                while (syncObjectHandle.AddOutline >= 8)
                {
                    firstNode.AttachConfig(syncObjectHandle.SelectTreeNode(), 0, syncObjectHandle.SelectTreeNode(),
                                          syncObjectHandle.SelectTreeNode(),
                                          0, syncObjectHandle.SelectTreeNode());

                    double buffer;
                    if (syncObjectHandle.AddOutline == 5)
                        buffer = syncObjectHandle.DisposeMethod();
                    else
                        buffer = 0;

                    firstNode.AttachConfig(0, syncObjectHandle.SelectTreeNode(), syncObjectHandle.SelectTreeNode(),
                                          syncObjectHandle.SelectTreeNode(),
                                          syncObjectHandle.SelectTreeNode(), buffer );
                }
            }
            syncObjectHandle.UncheckNode();
        }

        /// <summary>
        /// Two curves built from the first twelve operands, read in order. Any further operand,
        /// such as a thirteenth, is never read and disappears with the clear.
        /// </summary>
        private void NavigatePage(ActivityConverter syncObjectHandle, ExtensibleGraphicPath firstNode)
        {
            var dx1 = syncObjectHandle.SelectTreeNode();
            var dy1 = syncObjectHandle.SelectTreeNode();
            var dx2 = syncObjectHandle.SelectTreeNode();
            var dy2 = syncObjectHandle.SelectTreeNode();
            var dx3 = syncObjectHandle.SelectTreeNode();
            var dy3 = syncObjectHandle.SelectTreeNode();

            firstNode.AttachConfig(dx1, dy1, dx2, dy2, dx3, dy3);

            dx1 = syncObjectHandle.SelectTreeNode();
            dy1 = syncObjectHandle.SelectTreeNode();
            dx2 = syncObjectHandle.SelectTreeNode();
            dy2 = syncObjectHandle.SelectTreeNode();
            dx3 = syncObjectHandle.SelectTreeNode();
            dy3 = syncObjectHandle.SelectTreeNode();

            firstNode.AttachConfig(dx1, dy1, dx2, dy2, dx3, dy3);
            syncObjectHandle.UncheckNode();
        }


        /// <summary>
        /// Seven operands make two curves that both start and end with zero vertical movement. The
        /// third value read (named dx2) is used as +dx2 in the first curve and -dx2 in the second,
        /// so the net vertical change is zero.
        /// </summary>
        private void CleanSolution(ActivityConverter syncObjectHandle, ExtensibleGraphicPath firstNode)
        {
             double dx1 = syncObjectHandle.SelectTreeNode();
             double dy1 = syncObjectHandle.SelectTreeNode();
             double dx2 = syncObjectHandle.SelectTreeNode();
             double dy2 = syncObjectHandle.SelectTreeNode();
             double dx3 = syncObjectHandle.SelectTreeNode();
             double dx4 = syncObjectHandle.SelectTreeNode();
             double dy3 = syncObjectHandle.SelectTreeNode();

            firstNode.AttachConfig(dx1, 0, dy1, dx2, dy2, 0);
            firstNode.AttachConfig(dx3, 0, dx4, -dx2, dy3, 0);
            syncObjectHandle.UncheckNode();
        }

        /// <summary>
        /// Eleven operands. The first ten make five offset pairs. Their summed x and y movement
        /// decides whether the eleventh value is the last x delta or the last y delta, and the
        /// other axis gets 0.
        /// </summary>
        private void SortBuilder(ActivityConverter syncObjectHandle, ExtensibleGraphicPath firstNode)
        {
            double dx1 = syncObjectHandle.SelectTreeNode();
            double dy1 = syncObjectHandle.SelectTreeNode();
            double dx2 = syncObjectHandle.SelectTreeNode();
            double dy2 = syncObjectHandle.SelectTreeNode();
            double dx3 = syncObjectHandle.SelectTreeNode();
            double dy3 = syncObjectHandle.SelectTreeNode();
            double dx4 = syncObjectHandle.SelectTreeNode();
            double dy4 = syncObjectHandle.SelectTreeNode();
            double dx5 = syncObjectHandle.SelectTreeNode();
            double dy5 = syncObjectHandle.SelectTreeNode();

            double dxt = dx1 + dx2 + dx3 + dx4 + dx5;
            double dyt = dy1 + dy2 + dy3 + dy4 + dy5;

            // Example: if the pairs sum to dxt = 20 and dyt = 5, this value goes to x. A tie, with
            // |dxt| equal to |dyt|, sends it to y.
            double buffer = syncObjectHandle.SelectTreeNode();
            // this one goes to bigger number y or x
            double dxb = 0;
            double dyb = 0;
            if (Math.Abs(dxt) > Math.Abs(dyt))
                dxb = buffer;
            else
                dyb = buffer;

            firstNode.AttachConfig(dx1, dy1, dx2, dy2, dx3, dy3);
            firstNode.AttachConfig(dx4, dy4, dx5, dy5, dxb, dyb);
            syncObjectHandle.UncheckNode();
        }

        /// <summary>
        /// Horizontal flex with nine operands. The last y delta cancels the earlier ones, so the
        /// curve ends at the starting height.
        /// </summary>
        private void ClearServer(ActivityConverter syncObjectHandle, ExtensibleGraphicPath firstNode)
        {
            double dx1 = syncObjectHandle.SelectTreeNode();
            double dy1 = syncObjectHandle.SelectTreeNode();
            double dx2 = syncObjectHandle.SelectTreeNode();
            double dy2 = syncObjectHandle.SelectTreeNode();
            double dx3 = syncObjectHandle.SelectTreeNode();
            double dy3 = syncObjectHandle.SelectTreeNode();
            double dx4 = syncObjectHandle.SelectTreeNode();
            double dy4 = syncObjectHandle.SelectTreeNode();
            double dx5 = syncObjectHandle.SelectTreeNode();

            firstNode.AttachConfig(dx1, dy1, dx2, dy2, dx3, 0);
            // The sixth value read, named dy3, is actually the second curve's first x offset.
            // Worked closing delta: dy1 = 10, dy2 = 5 and dy4 = -3 give -(10+5-3) = -12.
            firstNode.AttachConfig(dy3, 0, dx4, dy4, dx5, -(dy1 + dy2 + dy4));
            syncObjectHandle.UncheckNode();
        }

        /// <summary>
        /// Composite glyph operator. It draws a second glyph program, applies the offsets, then
        /// draws the first program, using codes taken from the operands. With fewer than four
        /// operands, or when either program is missing, nothing is drawn.
        /// </summary>
        private void AttachConfig(int syncObjectHandle, ActivityConverter firstNode, ref int nodeInstance, ExtensibleGraphicPath handlerID)
        {
            byte[] firstFont;
            byte[] fontGlyph;
            double fontOffsetX;
            double fontOffsetY;
            ReduceResource(firstNode, out firstFont, out fontGlyph, out fontOffsetX, out fontOffsetY);
            // The depth check comes after ReduceResource, so the operands are consumed even when
            // nesting is refused.
            if (_subroutineDepth >= MaxSubroutineDepth)
                return;
            if (firstFont != null)
            {
                if (fontGlyph != null)
                {
                    _subroutineDepth++;
                    try
                    {
                        AddOutline(fontGlyph, syncObjectHandle, firstNode, ref nodeInstance, handlerID);
                        // The path gets the two offsets through ExitActivity between the two
                        // programs. The stem count is reset so the second program sizes its hint
                        // masks from its own stems.
                        handlerID.ExitActivity(fontOffsetX, fontOffsetY);
                        nodeInstance = 0;
                        AddOutline(firstFont, syncObjectHandle, firstNode, ref nodeInstance, handlerID);
                    }
                    finally
                    {
                        _subroutineDepth--;
                    }
                }
            }
        }

        /// <summary>
        /// With fewer than four operands both outputs stay null and nothing is removed. Otherwise
        /// extra leading operands are discarded until four remain. Those four are read in order as
        /// the x offset, y offset, the code drawn first (returned in nodeInstance) and the code
        /// drawn second (returned in firstNode). Each code is mapped by FormatSelection before
        /// GenerateToolbar fetches its bytes.
        /// </summary>
        private void ReduceResource(ActivityConverter syncObjectHandle, out byte[] firstNode, out byte[] nodeInstance, out double handlerID, out double nodeID)
        {
            int nextBlockOffset = 0;
            int currBlockOffset = 0;
            firstNode = nodeInstance = null;
            handlerID = nodeID = 0;

            if (syncObjectHandle.AddOutline >= 4)
            {
                while (syncObjectHandle.AddOutline >= 5)
                {
                    double bias = syncObjectHandle.SelectTreeNode();
                }

                handlerID = syncObjectHandle.SelectTreeNode();
                nodeID = syncObjectHandle.SelectTreeNode();
                currBlockOffset = (int)syncObjectHandle.SelectTreeNode();
                nextBlockOffset = (int)syncObjectHandle.SelectTreeNode();

                nextBlockOffset = _consumerConfigLock.FormatSelection(nextBlockOffset);
                firstNode = _consumerConfigLock.GenerateToolbar(nextBlockOffset);
                currBlockOffset = _consumerConfigLock.FormatSelection(currBlockOffset);
                nodeInstance = _consumerConfigLock.GenerateToolbar(currBlockOffset);
            }
        }

        private void Enable(int syncObjectHandle, ActivityConverter firstNode, ref int nodeInstance, ExtensibleGraphicPath handlerID)
        {
            // The index is taken before the depth check, so it is consumed even when the call is
            // refused.
            var index = (int) firstNode.DisposeMethod();
            if (_subroutineDepth >= MaxSubroutineDepth)
                return;
            // The lookup uses this glyph's value from ViewRegistry together with the index. A null
            // result runs nothing. The nested run shares the store and the path, so operands left
            // behind by the subroutine are still there for the caller.
            var data = _consumerConfigLock.CopyControl(syncObjectHandle, index, true);
            if (data != null)
            {
                _subroutineDepth++;
                try
                {
                    AddOutline(data, syncObjectHandle, firstNode, ref nodeInstance, handlerID);
                }
                finally
                {
                    _subroutineDepth--;
                }
            }
        }

        /// <summary>
        /// Same flow as Enable, but the bytes come from EditDrive, which receives only the index
        /// and not the glyph's value.
        /// </summary>
        private void ResolveAspect(int syncObjectHandle, ActivityConverter firstNode, ref int nodeInstance,ExtensibleGraphicPath handlerID)
        {
            var index = (int) firstNode.DisposeMethod();
            if (_subroutineDepth >= MaxSubroutineDepth)
                return;
            var data = _consumerConfigLock.EditDrive(index, true);
            if (data != null)
            {
                _subroutineDepth++;
                try
                {
                    AddOutline(data, syncObjectHandle, firstNode, ref nodeInstance,handlerID);
                }
                finally
                {
                    _subroutineDepth--;
                }
            }
        }

        /// <summary>
        /// Adds 1 only when both taken values are nonzero, otherwise 0.
        /// </summary>
        private void CloseDockingPane(ActivityConverter syncObjectHandle)
        {
            double dx = syncObjectHandle.DisposeMethod();
            double dy = syncObjectHandle.DisposeMethod();
            if (dx == 0 || dy == 0)
                syncObjectHandle.ListPage(0);
            else
                syncObjectHandle.ListPage(1);
        }

        /// <summary>
        /// Adds 1 when either taken value is nonzero, and 0 when both are zero.
        /// </summary>
        private void HideTeltanex(ActivityConverter syncObjectHandle)
{
            double dx = syncObjectHandle.DisposeMethod();
            double dy = syncObjectHandle.DisposeMethod();
            if (dx != 0 || dy != 0)
                syncObjectHandle.ListPage(1);
            else
                syncObjectHandle.ListPage(0);
        }

        /// <summary>
        /// Logical negation: adds 1 for a zero value and 0 for anything else.
        /// </summary>
        private void AllocateMethod(ActivityConverter syncObjectHandle)
        {
            double dy = syncObjectHandle.DisposeMethod();
            if (dy == 0)
                syncObjectHandle.ListPage(1);
            else
                syncObjectHandle.ListPage(0);
        }

        /// <summary>
        /// Adds 1 when the two taken values are exactly equal, otherwise 0.
        /// </summary>
        private void EnableAssembly(ActivityConverter syncObjectHandle)
        {
            double dx = syncObjectHandle.DisposeMethod();
            double dy = syncObjectHandle.DisposeMethod();
            if (dx == dy)
                syncObjectHandle.ListPage(1);
            else
                syncObjectHandle.ListPage(0);
        }

        /// <summary>
        /// Takes four values, and the names follow the taking order. If the second taken (l1) is
        /// greater than the first (l2), the third taken (r1) is added, otherwise the fourth (r2).
        /// Example: taken 3, 5, 10, 20 gives 5 &gt; 3, so 10 is added.
        /// </summary>
        private void GenerateImage(ActivityConverter syncObjectHandle)
        {
            double l2 = syncObjectHandle.DisposeMethod();
            double l1 = syncObjectHandle.DisposeMethod();

            double r1 = syncObjectHandle.DisposeMethod();
            double r2 = syncObjectHandle.DisposeMethod();

            if (l1 > l2)
                syncObjectHandle.ListPage(r1);
            else
                syncObjectHandle.ListPage(r2);
        }

        /// <summary>
        /// Stores the second taken value at the index given by the first, truncated toward zero, so
        /// 2.7 becomes slot 2. Indices outside 0..63 are ignored, though both values are still
        /// consumed.
        /// </summary>
        private void AllocateCondition(ActivityConverter syncObjectHandle)
        {
            double dst =  syncObjectHandle.DisposeMethod();
            double i = syncObjectHandle.DisposeMethod();
            int dest = (int) dst;

            if (dest >= 0 && dest < _storageConfigLock.Length)
                _storageConfigLock[dest] = i;
        }

        /// <summary>
        /// Adds the stored value at the truncated index. An index below 0 or above 63 adds nothing,
        /// which leaves the store one value shorter than a normal read would.
        /// </summary>
        private void CleanDockingPane(ActivityConverter syncObjectHandle)
        {
            double src = syncObjectHandle.DisposeMethod();
            var ii = (int) src;
            if (ii >= 0)
            {
                if (ii < _storageConfigLock.Length)
                    syncObjectHandle.ListPage(_storageConfigLock[ii]);
            }
        }

        /// <summary>
        /// Adds the absolute value of the taken value.
        /// </summary>
        private void ResolveEmulator(ActivityConverter syncObjectHandle)
        {
            double dx = syncObjectHandle.DisposeMethod();
            syncObjectHandle.ListPage(Math.Abs(dx));
        }

        /// <summary>
        /// Adds the sum of the two taken values.
        /// </summary>
        private void SortTemplate(ActivityConverter syncObjectHandle)
        {
            double dx = syncObjectHandle.DisposeMethod();
            double dy = syncObjectHandle.DisposeMethod();
            syncObjectHandle.ListPage(dy + dx);
        }

        /// <summary>
        /// Adds the second taken value minus the first: taken 3 then 10 gives 7.
        /// </summary>
        private void ConnectSymbol(ActivityConverter syncObjectHandle)
        {
            double dx = syncObjectHandle.DisposeMethod();
            double dy = syncObjectHandle.DisposeMethod();
            syncObjectHandle.ListPage(dy - dx);
        }


        /// <summary>
        /// Adds the second taken value divided by the first. A zero divisor gives 0 instead of
        /// infinity or NaN. Taken 4 then 10 gives 2.5.
        /// </summary>
        private void ConnectIcon(ActivityConverter syncObjectHandle)
        {
            double dx = syncObjectHandle.DisposeMethod();
            double dy = syncObjectHandle.DisposeMethod();
            if (dx == 0)
                syncObjectHandle.ListPage(0);
            else
                syncObjectHandle.ListPage(dy/dx);
        }

        /// <summary>
        /// Adds the negation of the taken value.
        /// </summary>
        private void OpenMenuItem(ActivityConverter syncObjectHandle)
        {
            double dx = syncObjectHandle.DisposeMethod();
            syncObjectHandle.ListPage(-dx);
        }

        /// <summary>
        /// Adds a pseudo-random value in (0, 1]. NextDouble returns [0, 1), and a result of exactly
        /// 0 becomes 1. A new Random is created on each call.
        /// </summary>
        private void HideGroup(ActivityConverter syncObjectHandle)
        {
            var rangeRandom = new Random();
            float number = (float)rangeRandom.NextDouble();
            if(number == 0)
                number = 1;
            syncObjectHandle.ListPage(number);
        }

        /// <summary>
        /// Adds the product of the two taken values.
        /// </summary>
        private void ResolveDisk(ActivityConverter syncObjectHandle)
        {
            double dx = syncObjectHandle.DisposeMethod();
            double dy = syncObjectHandle.DisposeMethod();
            syncObjectHandle.ListPage(dy*dx);
        }

        /// <summary>
        /// Negative inputs are clamped to 0 before the root, so -4 gives 0. The result passes
        /// through float, so 2 gives about 1.4142135.
        /// </summary>
        private void AddWindow(ActivityConverter syncObjectHandle)
        {
            double dx = syncObjectHandle.DisposeMethod();
            if (dx < 0)
                dx = 0;
            syncObjectHandle.ListPage(Convert.ToSingle(Math.Sqrt(dx)));
        }

        /// <summary>
        /// Removes one value and discards it.
        /// </summary>
        private void FreeServer(ActivityConverter syncObjectHandle)
        {
            double dx = syncObjectHandle.DisposeMethod();
        }

        /// <summary>
        /// Adds the two values back in the order they were taken.
        /// </summary>
        private void CopyTreeNode(ActivityConverter syncObjectHandle)
        {
            double dx = syncObjectHandle.DisposeMethod();
            double dy = syncObjectHandle.DisposeMethod();
            syncObjectHandle.ListPage(dx);
            syncObjectHandle.ListPage(dy);
        }

        /// <summary>
        /// n is taken first, so AddOutline already excludes it. An n outside the remaining count
        /// becomes 0. The value at position AddOutline - n - 1 is added again: with 5 values left
        /// and n = 2 it copies position 2, and n = 0 copies position 4, the last.
        /// </summary>
        private void EnableToolbox(ActivityConverter syncObjectHandle)
        {
            var n = (int)syncObjectHandle.DisposeMethod();
            if (n < 0 || n >= syncObjectHandle.AddOutline)
                n = 0;
            syncObjectHandle.ListPage(syncObjectHandle[(syncObjectHandle.AddOutline - n) - 1]);
        }

        /// <summary>
        /// Takes n, then p. Only a positive p leads to CloneTextFile(p, n); otherwise both values
        /// are simply consumed.
        /// </summary>
        private void SaveMenu(ActivityConverter syncObjectHandle)
        {
            var n = (int)syncObjectHandle.DisposeMethod();
            var p = (int)syncObjectHandle.DisposeMethod();
            if (p > 0)
                syncObjectHandle.CloneTextFile(p, n);
        }

        /// <summary>
        /// Adds back the value returned by DisconnectFile, so the operand count rises by one.
        /// </summary>
        private void IncreasePackage(ActivityConverter syncObjectHandle)
        {
            var dx = syncObjectHandle.DisconnectFile();
            syncObjectHandle.ListPage(dx);
        }
    }
}
