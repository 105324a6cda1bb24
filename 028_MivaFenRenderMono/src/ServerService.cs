/*
 * Decodes a font glyph's CFF Type 2 charstring bytes into path commands on an
 * ExtensibleGraphicPath, and returns the resulting outline in a GlyphDefinition. RebuildTreeNode
 * resolves the glyph index, fetches its bytes from the PageDictionary and runs EnableView over
 * them. EnableView turns operand bytes into numbers pushed on a MemoryScope and sends each
 * operator byte to a private handler. The handlers read their operands from that stack and either
 * emit line or curve calls on the path or push computed results back. Subroutine handlers call
 * EnableView again on nested byte arrays, sharing the same stack, path and hint counter, and
 * subrDepth bounds that nesting.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Mono
{
    internal class ServerService
    {
        private byte[] activeNode;
        /// <summary>
        /// Source of everything the decoder looks up: glyph bytes, index mapping, local and global
        /// subroutines, font matrices and encoding lookups.
        /// </summary>
        private PageDictionary sessionEnabled;
        /// <summary>
        /// Scratch slots for EditMemory and CopyVector. The array is allocated once in the
        /// constructor, so values stored while decoding one glyph are still there for later
        /// RebuildTreeNode calls on the same instance.
        /// </summary>
        private double[] syncObjectID;
        /// <summary>
        /// Upper bound on subroutine nesting checked by DetachStore and QuoteMenuItem; a call found
        /// at this depth is skipped instead of run.
        /// </summary>
        private const int MaxSubrDepth = 10;
        /// <summary>
        /// Current subroutine nesting level; it is raised before each nested EnableView and lowered
        /// in a finally block, so it returns to its old value even when decoding throws.
        /// </summary>
        private int subrDepth;

        /// <summary>
        /// The parameter becomes the sessionEnabled field; the activeNode field is a separate
        /// 32-byte buffer created here.
        /// </summary>
        internal ServerService(PageDictionary activeNode)
        {
            sessionEnabled = activeNode;
            this.activeNode = new byte[32];
            syncObjectID = new double[64];
        }

        /// <summary>
        /// Builds the outline for one glyph index and draws it into the given path. It returns a
        /// GlyphDefinition with nothing added to UpdateDrive when the index is rejected, has no
        /// bytes, or decoding throws; otherwise one item from the path's QuoteMenuItem is added.
        /// </summary>
        internal GlyphDefinition RebuildTreeNode(int activeNode, ExtensibleGraphicPath sessionEnabled)
        {
            var glyphDefinition = new GlyphDefinition();

            // The remapping branch is taken only when ChangeAspect.firstUri isn't UInt16.MaxValue
            // and ReplaceFunction has its syncObjectID set. In every other case the index is only
            // range-checked against DisconnectAssistant.
            if (this.sessionEnabled.ChangeAspect.firstUri != UInt16.MaxValue && this.sessionEnabled.ReplaceFunction.syncObjectID != null)
            {
                // Index 0 is passed through unmapped, so it is always looked up as is.
                if (activeNode != 0)
                {
                    // The cast to UInt16 keeps only the low 16 bits of the index before the
                    // lookup.
                    activeNode = this.sessionEnabled.ReplaceFunction.EnableTreeNode((UInt16)activeNode);

                    // A mapped result of 0 for a nonzero input is treated as "no glyph", and an
                    // empty definition is returned.
                    if (activeNode == 0)
                    {
                        return glyphDefinition;
                    }
                }
            }
            else if (activeNode >= this.sessionEnabled.DisconnectAssistant)
            {
                return glyphDefinition; // empty glyph
            }

            // A null result skips decoding entirely, and the empty definition is returned.
            byte[] charStrData = this.sessionEnabled.GeneratePane(activeNode);

            if (charStrData != null)
            {
                // startPos is not an offset into charStrData; EnableView only forwards it to the
                // subroutine and composite-glyph handlers.
                var startPos = this.sessionEnabled.ConnectAddin(activeNode);
                // Counts hint pairs seen so far. The hint handlers increment it and the mask
                // handlers use it to know how many mask bytes follow.
                var currentPos = 0;
                // A fresh operand stack for every glyph, so nothing left on it by an earlier glyph
                // is seen here.
                var memoryScope = new MemoryScope();
                // Called on the path before any drawing command for this glyph is issued.
                sessionEnabled.UnregisterAddin();

                try
                {
                    EnableView(charStrData, startPos, memoryScope, ref currentPos, sessionEnabled);

                    // Default transform is the font's own matrix. The block below may combine it
                    // with, or replace it by, the matrix of the first DisposePlugin entry.
                    PdfMatrix transform = this.sessionEnabled.ChangeAspect.propStoreEnabled;

                    if (this.sessionEnabled.DisposePlugin != null && this.sessionEnabled.DisposePlugin.Count > 0)
                    {
                        var charString = this.sessionEnabled.DisposePlugin[0];

                        if (charString != null && charString.propStoreEnabled != null)
                        {
                            // With parentMessage set, the result is the font matrix multiplied by
                            // the entry's matrix. Multiply is called on the new instance built on
                            // the previous line, not on ChangeAspect.propStoreEnabled itself.
                            if (this.sessionEnabled.ChangeAspect.parentMessage)
                            {
                                transform = new PdfMatrix(transform);
                                transform.Multiply(charString.propStoreEnabled);
                            }
                            else
                            {
                                // Without parentMessage, the entry's matrix is used alone and the
                                // font matrix is ignored.
                                transform = charString.propStoreEnabled;
                            }
                        }
                    }

                    var scaleMatrixInverted = new PdfMatrix(transform);
                    // The matrix is applied to the path only after all commands have been emitted,
                    // so the charstring handlers work in unscaled charstring units.
                    sessionEnabled.ProcessGroup(scaleMatrixInverted);
                    // Only reached when decoding finished without an exception. Any exception
                    // thrown inside the try block is caught and discarded, and the definition is
                    // returned without this item.
                    glyphDefinition.UpdateDrive.Add(sessionEnabled.QuoteMenuItem());
                }
                catch
                {
                }
            }

            // Reached on every path that doesn't return early, with or without an added item.
            return glyphDefinition;
        }

        /// <summary>
        /// Interprets one charstring byte array. activeNode holds the bytes, sessionEnabled is
        /// forwarded to the subroutine handlers, syncObjectID is the shared operand stack,
        /// currentWrapper is the shared hint count and firstTimer is the target path. It calls
        /// itself again through DetachStore, QuoteMenuItem and UpdateQueue.
        /// </summary>
        private void EnableView(byte[] activeNode, int sessionEnabled, MemoryScope syncObjectID, ref int currentWrapper, ExtensibleGraphicPath firstTimer)
        {
            // True until a leading extra operand has been taken off the stack by a hint or move
            // handler. Each EnableView call starts with its own flag, including nested subroutine
            // calls.
            var flag = true;
            var c = 0;
            var d = 0.0;

            // Multi-byte operands and mask operators advance i themselves, so i always lands on
            // the next operator or operand start. The loop ends only at the end of the array.
            for (int i = 0; i < activeNode.Length; i++)
            {
                c = activeNode[i];

                // Single-byte integer: value is c - 139, so byte 32 gives -107, 139 gives 0 and
                // 246 gives 107.
                if (c >= 32 && c <= 246)
                {
                    d = c - 139;
                    syncObjectID.SearchReference(d);
                }
                else if (c >= 247 && c <= 250)
                {
                    int v = activeNode[i + 1];
                    // Two-byte positive integer. For example c=247 and v=0 gives 108, and c=250
                    // and v=255 gives 3*256+255+108 = 1131.
                    d = ((c - 247) * 256) + v + 108;
                    syncObjectID.SearchReference(d);
                    i++;
                }
                else if (c >= 251 && c <= 254)
                {
                    int v = activeNode[i + 1];
                    // Two-byte negative integer, the mirror of the range above. For example c=251
                    // and v=0 gives -108, and c=254 and v=255 gives -1131.
                    d = (-(c - 251) * 256) - v - 108;
                    syncObjectID.SearchReference(d);
                    i++;
                }
                else if (c == 28)
                {
                    // Big-endian 16-bit value; the cast to short makes high-bit values negative.
                    // For example bytes 0x01 0x00 give 256.
                    d = (short)((activeNode[i + 1] << 8) + activeNode[i + 2]);
                    syncObjectID.SearchReference(d);
                    i += 2;
                }
                else if (c == 255)
                {
                    short ab = (short)((activeNode[i + 1] << 8) + activeNode[i + 2]);

                    int b1 = (activeNode[i + 3] << 8) + activeNode[i + 4];
                    // 16.16 fixed-point: a signed integer part plus the unsigned fraction
                    // b1/65536. For example ab=1 and b1=32768 give 1.5, and ab=-2 and b1=32768
                    // give -1.5.
                    d = ab + (b1 / 65536f);
                    syncObjectID.SearchReference(d);
                    i += 4;
                }
                else
                {
                    // Operator bytes. Any value without a case below is consumed with no effect on
                    // the stack or the path.
                    switch (c)
                    {
                        case 1:
                            EnableTreeNode(syncObjectID, ref currentWrapper, ref flag);
                            break;
                        case 3:
                            SearchReference(syncObjectID, ref currentWrapper, ref flag);
                            break;
                        case 4:
                            ConnectControl(syncObjectID, firstTimer, ref flag);
                            break;
                        case 5:
                            IncreaseDockingPane(syncObjectID, firstTimer);
                            break;
                        case 6:
                            OrderClient(syncObjectID, firstTimer);
                            break;
                        case 7:
                            UnregisterAddin(syncObjectID, firstTimer);
                            break;
                        case 8:
                            UncheckDatabase(syncObjectID, firstTimer);
                            break;
                        case 10:
                            DetachStore(sessionEnabled, syncObjectID, ref currentWrapper, firstTimer);
                            break;
                        case 12:
                            // Two-byte operator: the next byte picks the handler. The byte after
                            // 12 is skipped by the i++ below even when no case matches it.
                            switch (activeNode[i + 1])
                            {
                                case 3:
                                    LoadDeployment(syncObjectID);
                                    break;

                                case 4:
                                    DisconnectXmlFile(syncObjectID);
                                    break;

                                case 5:
                                    CleanDeployment(syncObjectID);
                                    break;

                                case 9:
                                    ChangeDatabase(syncObjectID);
                                    break;

                                case 10:
                                    EditVector(syncObjectID);
                                    break;

                                case 11:
                                    SavePane(syncObjectID);
                                    break;

                                case 12:
                                    IncreaseAddin(syncObjectID);
                                    break;

                                case 14:
                                    ShowMenu(syncObjectID);
                                    break;

                                case 15:
                                    UnregisterView(syncObjectID);
                                    break;

                                case 18:
                                    DeployEmulator(syncObjectID);
                                    break;

                                case 20:
                                    EditMemory(syncObjectID);
                                    break;

                                case 21:
                                    CopyVector(syncObjectID);
                                    break;

                                case 22:
                                    DisableAddin(syncObjectID);
                                    break;

                                case 23:
                                    ExtractAssistant(syncObjectID);
                                    break;

                                case 24:
                                    RemoveStore(syncObjectID);
                                    break;

                                case 26:
                                    CheckRegistry(syncObjectID);
                                    break;

                                case 27:
                                    AttachPage(syncObjectID);
                                    break;

                                case 28:
                                    JoinTeltanex(syncObjectID);
                                    break;

                                case 29:
                                    RebuildQueue(syncObjectID);
                                    break;

                                case 30:
                                    JoinDisk(syncObjectID);
                                    break;

                                case 34:
                                    CheckPath(syncObjectID, firstTimer);
                                    break;

                                case 35:
                                    ExtractDeployment(syncObjectID, firstTimer);
                                    break;

                                case 36:
                                    RemoveCondition(syncObjectID, firstTimer);
                                    break;

                                case 37:
                                    JoinForm(syncObjectID, firstTimer);
                                    break;
                            }
                            i++;
                            break;
                        case 14:
                            UpdateQueue(sessionEnabled, syncObjectID, ref currentWrapper, firstTimer);
                            break;
                        case 18:
                            EnableTreeNode(syncObjectID, ref currentWrapper, ref flag);
                            break;
                        case 19:
                            // The mask handlers return how many mask bytes follow the operator,
                            // and adding that to i skips them unread.
                            i += QuoteAspect(syncObjectID, ref currentWrapper, ref flag);
                            break;
                        case 20:
                            i += ExitBookmark(syncObjectID, ref currentWrapper, ref flag);
                            break;
                        case 21:
                            ProcessGroup(syncObjectID, firstTimer, ref flag);
                            break;
                        case 22:
                            SplitWindow(syncObjectID, firstTimer, ref flag);
                            break;
                        case 23:
                            SearchReference(syncObjectID, ref currentWrapper, ref flag);
                            break;
                        case 24:
                            InsertTemplate(syncObjectID, firstTimer);
                            break;
                        case 25:
                            IncreasePartition(syncObjectID, firstTimer);
                            break;
                        case 26:
                            SavePartition(syncObjectID, firstTimer);
                            break;
                        case 27:
                            AttachActivator(syncObjectID, firstTimer);
                            break;
                        case 29:
                            QuoteMenuItem(sessionEnabled, syncObjectID, ref currentWrapper, firstTimer);
                            break;
                        case 30:
                            DeployPage(syncObjectID, firstTimer);
                            break;
                        case 31:
                            DetachToolbox(syncObjectID, firstTimer);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Consumes hint operands two at a time and adds one to the hint count per pair. When the
        /// flag is still set and the count is odd, the extra leading value is removed first with
        /// ProcessGroup and the flag is cleared.
        /// </summary>
        private void EnableTreeNode(MemoryScope activeNode, ref int sessionEnabled, ref bool syncObjectID)
        {
            if (syncObjectID && (activeNode.EnableTreeNode % 2) == 1)
            {
                var v = activeNode.ProcessGroup();
                syncObjectID = false;
            }

            // Relies on each ExitBookmark call lowering EnableTreeNode, so the loop runs once per
            // pair.
            while (activeNode.EnableTreeNode > 0)
            {
                sessionEnabled++;

                activeNode.ExitBookmark();
                var dy = activeNode.ExitBookmark();
            }
        }

        /// <summary>
        /// Same counting as EnableTreeNode above; it is also used by the mask handlers for stems
        /// left on the stack before a mask.
        /// </summary>
        private void SearchReference(MemoryScope activeNode, ref int sessionEnabled, ref bool syncObjectID)
        {
            if (syncObjectID && (activeNode.EnableTreeNode % 2) == 1)
            {
                var v = activeNode.ProcessGroup();
                syncObjectID = false;
            }

            while (activeNode.EnableTreeNode > 0)
            {
                sessionEnabled++;

                var dx = activeNode.ExitBookmark();
                var dy = activeNode.ExitBookmark();
            }
        }

        /// <summary>
        /// Treats any operands still on the stack as stem pairs, then returns the mask length in
        /// bytes: ceil(hints/8). For example 8 hints give 1 byte, 9 give 2, and 0 give 0.
        /// </summary>
        private int QuoteAspect(MemoryScope activeNode, ref int sessionEnabled, ref bool syncObjectID)
        {
            var returnValue = 0;

            if (activeNode.EnableTreeNode > 0)
            {
                SearchReference(activeNode, ref sessionEnabled, ref syncObjectID);
            }

            if (sessionEnabled > 0)
            {
                returnValue = ((sessionEnabled - 1) / 8) + 1;
            }

            // Called after reading, as at the end of the other operand-consuming handlers here.
            activeNode.SplitWindow();

            return returnValue;
        }

        /// <summary>
        /// Same as QuoteAspect; both mask operators need the same byte count so EnableView can skip
        /// the mask.
        /// </summary>
        private int ExitBookmark(MemoryScope activeNode, ref int sessionEnabled, ref bool syncObjectID)
        {
            var returnValue = 0;

            if (activeNode.EnableTreeNode > 0)
            {
                SearchReference(activeNode, ref sessionEnabled, ref syncObjectID);
            }

            if (sessionEnabled > 0)
            {
                returnValue = ((sessionEnabled - 1) / 8) + 1;
            }

            activeNode.SplitWindow();

            return returnValue;
        }

        /// <summary>
        /// Reads dx and dy and passes them to the path's DetachToolbox. Two operands are expected,
        /// so an odd count means one extra leading value, which is dropped once when the flag is
        /// still set.
        /// </summary>
        private void ProcessGroup(MemoryScope activeNode, ExtensibleGraphicPath sessionEnabled, ref bool syncObjectID)
        {
            if (syncObjectID)
            {
                if ((activeNode.EnableTreeNode % 2) == 1)
                {
                    var v = activeNode.ProcessGroup();
                    syncObjectID = false;
                }
            }

            var dx = activeNode.ProcessGroup();
            var dy = activeNode.ProcessGroup();
            sessionEnabled.DetachToolbox(dx, dy);

            activeNode.SplitWindow();
        }

        /// <summary>
        /// Horizontal-only variant of ProcessGroup: one operand is expected, so an even count means
        /// an extra leading value. The y offset is passed as 0.
        /// </summary>
        private void SplitWindow(MemoryScope activeNode, ExtensibleGraphicPath sessionEnabled, ref bool syncObjectID)
        {
            if (syncObjectID)
            {
                if ((activeNode.EnableTreeNode % 2) == 0)
                {
                    var v = activeNode.ProcessGroup();
                    syncObjectID = false;
                }
            }

            var dx = activeNode.ProcessGroup();
            sessionEnabled.DetachToolbox(dx, 0);

            activeNode.SplitWindow();
        }

        /// <summary>
        /// Vertical-only variant: one operand is expected, so an extra leading value shows as an
        /// even count. The x offset is passed as 0.
        /// </summary>
        private void ConnectControl(MemoryScope activeNode, ExtensibleGraphicPath sessionEnabled, ref bool syncObjectID)
        {
            if (syncObjectID)
            {
                if ((activeNode.EnableTreeNode % 2) == 0)
                {
                    var v = activeNode.ProcessGroup();
                    syncObjectID = false;
                }
            }

            var dy = activeNode.ProcessGroup();
            sessionEnabled.DetachToolbox(0, dy);

            activeNode.SplitWindow();
        }

        /// <summary>
        /// Each pair of operands becomes one CheckPath(dx, dy). A single odd value left at the end
        /// isn't read here.
        /// </summary>
        private void IncreaseDockingPane(MemoryScope activeNode, ExtensibleGraphicPath sessionEnabled)
        {
            while (activeNode.EnableTreeNode >= 2)
            {
                var dx = activeNode.ProcessGroup();
                var dy = activeNode.ProcessGroup();
                sessionEnabled.CheckPath(dx, dy);
            }

            activeNode.SplitWindow();
        }

        /// <summary>
        /// Alternating horizontal and vertical segments. With an odd count the first value is a
        /// lone horizontal step, and the loop then reads vertical and horizontal pairs. With an
        /// even count it reads horizontal and vertical pairs. For example 3 values a, b, c give
        /// (a,0), (0,b), (c,0).
        /// </summary>
        private void OrderClient(MemoryScope activeNode, ExtensibleGraphicPath sessionEnabled)
        {
            var dx = 0d;
            var dy = 0d;

            if ((activeNode.EnableTreeNode % 2) == 1)
            {
                dx = activeNode.ProcessGroup();
                sessionEnabled.CheckPath(dx, 0);

                // Relies on ProcessGroup lowering EnableTreeNode; after the odd leading value the
                // count is even, so both reads in each pass have a value.
                while (activeNode.EnableTreeNode > 0)
                {
                    dy = activeNode.ProcessGroup();
                    sessionEnabled.CheckPath(0, dy);
                    dx = activeNode.ProcessGroup();
                    sessionEnabled.CheckPath(dx, 0);
                }
            }
            else
            {
                while (activeNode.EnableTreeNode > 0)
                {
                    dx = activeNode.ProcessGroup();
                    sessionEnabled.CheckPath(dx, 0);
                    dy = activeNode.ProcessGroup();
                    sessionEnabled.CheckPath(0, dy);
                }
            }
        }

        /// <summary>
        /// Mirror of OrderClient that starts with a vertical step. For example 3 values a, b, c
        /// give (0,a), (b,0), (0,c).
        /// </summary>
        private void UnregisterAddin(MemoryScope activeNode, ExtensibleGraphicPath sessionEnabled)
        {
            double v = 0d;

            if ((activeNode.EnableTreeNode % 2) == 1)
            {
                v = activeNode.ProcessGroup();
                sessionEnabled.CheckPath(0, v);

                while (activeNode.EnableTreeNode > 0)
                {
                    var dx = activeNode.ProcessGroup();
                    sessionEnabled.CheckPath(dx, 0);
                    v = activeNode.ProcessGroup();
                    sessionEnabled.CheckPath(0, v);
                }
            }
            else
            {
                while (activeNode.EnableTreeNode > 0)
                {
                    v = activeNode.ProcessGroup();
                    sessionEnabled.CheckPath(0, v);
                    var dx = activeNode.ProcessGroup();
                    sessionEnabled.CheckPath(dx, 0);
                }
            }
        }

        /// <summary>
        /// Each group of six operands becomes one BatchBuildCommand call; fewer than six left over
        /// are not read here.
        /// </summary>
        private void UncheckDatabase(MemoryScope activeNode, ExtensibleGraphicPath sessionEnabled)
        {
            while (activeNode.EnableTreeNode >= 6)
            {
                var dyb = activeNode.ProcessGroup();
                var daa = activeNode.ProcessGroup();
                var dcb = activeNode.ProcessGroup();
                var dbb = activeNode.ProcessGroup();
                var db = activeNode.ProcessGroup();
                var da = activeNode.ProcessGroup();
                sessionEnabled.BatchBuildCommand(dyb, daa, dcb, dbb, db, da);
            }

            activeNode.SplitWindow();
        }

        /// <summary>
        /// Curves are read while at least 8 values remain, which leaves exactly 2 for the closing
        /// line when the count fits 6n+2. For example 14 values: 14 to 8 to 2, giving two curves
        /// and then one line.
        /// </summary>
        private void InsertTemplate(MemoryScope activeNode, ExtensibleGraphicPath sessionEnabled)
        {
            while (activeNode.EnableTreeNode >= 8)
            {
                var dyb = activeNode.ProcessGroup();
                var daa = activeNode.ProcessGroup();
                var dcb = activeNode.ProcessGroup();
                var dbb = activeNode.ProcessGroup();
                var db = activeNode.ProcessGroup();
                var da = activeNode.ProcessGroup();
                sessionEnabled.BatchBuildCommand(dyb, daa, dcb, dbb, db, da);
            }

            var dx = activeNode.ProcessGroup();
            var dy = activeNode.ProcessGroup();
            sessionEnabled.CheckPath(dx, dy);

            activeNode.SplitWindow();
        }

        /// <summary>
        /// Lines are read while at least 8 remain, leaving 6 for the final curve. For example 10
        /// values: 10 to 8 to 6, giving two lines and then one curve.
        /// </summary>
        private void IncreasePartition(MemoryScope activeNode, ExtensibleGraphicPath sessionEnabled)
        {
            while (activeNode.EnableTreeNode >= 8)
            {
                var dx = activeNode.ProcessGroup();
                var dy = activeNode.ProcessGroup();
                sessionEnabled.CheckPath(dx, dy);
            }

            var dc1 = activeNode.ProcessGroup();
            var dd1 = activeNode.ProcessGroup();
            var dc2 = activeNode.ProcessGroup();
            var dd2 = activeNode.ProcessGroup();
            var dx3 = activeNode.ProcessGroup();
            var dy3 = activeNode.ProcessGroup();
            sessionEnabled.BatchBuildCommand(dc1, dd1, dc2, dd2, dx3, dy3);

            activeNode.SplitWindow();
        }

        /// <summary>
        /// An odd count puts one extra value in front, used as the x value of the first curve only;
        /// v is reset to 0 after the first group of four. Each group of four fills the remaining
        /// slots with the fifth slot fixed at 0.
        /// </summary>
        private void SavePartition(MemoryScope activeNode, ExtensibleGraphicPath sessionEnabled)
        {
            var v = 0d;

            if ((activeNode.EnableTreeNode % 2) == 1)
            {
                v = activeNode.ProcessGroup();
            }

            while (activeNode.EnableTreeNode >= 4)
            {
                var dc1 = activeNode.ProcessGroup();
                var dd1 = activeNode.ProcessGroup();
                var dc2 = activeNode.ProcessGroup();
                var dd2 = activeNode.ProcessGroup();
                sessionEnabled.BatchBuildCommand(v, dc1, dd1, dc2, 0, dd2);
                v = 0;
            }

            activeNode.SplitWindow();
        }

        /// <summary>
        /// Counterpart of SavePartition: the optional leading value goes into the second slot of
        /// the first curve, and the last slot is fixed at 0.
        /// </summary>
        private void AttachActivator(MemoryScope activeNode, ExtensibleGraphicPath sessionEnabled)
        {
            var v = 0d;

            if ((activeNode.EnableTreeNode % 2) == 1)
            {
                v = activeNode.ProcessGroup();
            }

            while (activeNode.EnableTreeNode >= 4)
            {
                var dc1 = activeNode.ProcessGroup();
                var dd1 = activeNode.ProcessGroup();
                var dc2 = activeNode.ProcessGroup();
                var dd2 = activeNode.ProcessGroup();
                sessionEnabled.BatchBuildCommand(dc1, v, dd1, dc2, dd2, 0);
                v = 0;
            }

            activeNode.SplitWindow();
        }

        /// <summary>
        /// Curves that alternate direction, starting with one whose first tangent goes into the
        /// second slot. Counts of the form 8k+4 or 8k+5 take the first branch and 8k or 8k+1 take
        /// the second. Any other count, for example 6, draws nothing and only reaches SplitWindow.
        /// </summary>
        private void DeployPage(MemoryScope activeNode, ExtensibleGraphicPath sessionEnabled)
        {
            var activeNodeSyncObjectID = activeNode.EnableTreeNode;

            if ((activeNodeSyncObjectID - 4) % 8 == 0 || ((activeNodeSyncObjectID - 4) % 8) == 1)
            {
                var dc = 0d;

                // With exactly five operands the last value is taken first with ExitBookmark and
                // goes into the final slot of the only curve.
                if (activeNodeSyncObjectID == 5)
                {
                    dc = activeNode.ExitBookmark();
                }

                // C# evaluates arguments left to right, so the four ProcessGroup calls fill the
                // slots in stream order.
                sessionEnabled.BatchBuildCommand(0, activeNode.ProcessGroup(), activeNode.ProcessGroup(), activeNode.ProcessGroup(), activeNode.ProcessGroup(), dc);

                while (activeNode.EnableTreeNode >= 8)
                {
                    sessionEnabled.BatchBuildCommand(activeNode.ProcessGroup(), 0, activeNode.ProcessGroup(), activeNode.ProcessGroup(), 0, activeNode.ProcessGroup());

                    // A count of exactly 5 after the first curve of a pass means the closing curve
                    // has an extra final value, taken off with ExitBookmark before its four other
                    // operands.
                    if (activeNode.EnableTreeNode == 5)
                    {
                        dc = activeNode.ExitBookmark();
                    }
                    else
                    {
                        dc = 0;
                    }

                    sessionEnabled.BatchBuildCommand(0, activeNode.ProcessGroup(), activeNode.ProcessGroup(), activeNode.ProcessGroup(), activeNode.ProcessGroup(), dc);
                }
            }
            else if (activeNodeSyncObjectID % 8 == 0 || activeNodeSyncObjectID % 8 == 1)
            {
                // Count 8k or 8k+1: curves come in pairs, and an extra final value is possible
                // only on the last curve. For example 9 values: the first curve takes 4, 5 remain,
                // so dc is read before the second.
                while (activeNode.EnableTreeNode >= 8)
                {
                    sessionEnabled.BatchBuildCommand(0, activeNode.ProcessGroup(), activeNode.ProcessGroup(), activeNode.ProcessGroup(), activeNode.ProcessGroup(), 0);

                    var dc = 0d;

                    if (activeNode.EnableTreeNode == 5)
                    {
                        dc = activeNode.ExitBookmark();
                    }

                    sessionEnabled.BatchBuildCommand(activeNode.ProcessGroup(), 0, activeNode.ProcessGroup(), activeNode.ProcessGroup(), dc, activeNode.ProcessGroup());
                }
            }

            activeNode.SplitWindow();
        }

        /// <summary>
        /// Same structure as DeployPage, with the curve order swapped so the sequence starts with
        /// the other direction. The same count rules and the same ExitBookmark handling of a final
        /// extra value apply.
        /// </summary>
        private void DetachToolbox(MemoryScope activeNode, ExtensibleGraphicPath sessionEnabled)
        {
            var activeNodeSyncObjectID = activeNode.EnableTreeNode;

            if ((activeNodeSyncObjectID - 4) % 8 == 0 || ((activeNodeSyncObjectID - 4) % 8) == 1)
            {
                var dc = 0d;

                if (activeNodeSyncObjectID == 5)
                {
                    dc = activeNode.ExitBookmark();
                }

                sessionEnabled.BatchBuildCommand(activeNode.ProcessGroup(), 0, activeNode.ProcessGroup(), activeNode.ProcessGroup(), dc, activeNode.ProcessGroup());

                while (activeNode.EnableTreeNode >= 8)
                {
                    sessionEnabled.BatchBuildCommand(0, activeNode.ProcessGroup(), activeNode.ProcessGroup(), activeNode.ProcessGroup(), activeNode.ProcessGroup(), 0);

                    if (activeNode.EnableTreeNode == 5)
                    {
                        dc = activeNode.ExitBookmark();
                    }
                    else
                    {
                        dc = 0;
                    }

                    sessionEnabled.BatchBuildCommand(activeNode.ProcessGroup(), 0, activeNode.ProcessGroup(), activeNode.ProcessGroup(), dc, activeNode.ProcessGroup());
                }
            }
            else if (activeNodeSyncObjectID % 8 == 0 || activeNodeSyncObjectID % 8 == 1)
            {
                while (activeNode.EnableTreeNode >= 8)
                {
                    sessionEnabled.BatchBuildCommand(activeNode.ProcessGroup(), 0, activeNode.ProcessGroup(), activeNode.ProcessGroup(), 0, activeNode.ProcessGroup());

                    var dc = 0d;

                    if (activeNode.EnableTreeNode == 5)
                    {
                        dc = activeNode.ExitBookmark();
                    }

                    sessionEnabled.BatchBuildCommand(0, activeNode.ProcessGroup(), activeNode.ProcessGroup(), activeNode.ProcessGroup(), activeNode.ProcessGroup(), dc);
                }
            }

            activeNode.SplitWindow();
        }

        /// <summary>
        /// Reads twelve values as two consecutive six-value curves. Only those twelve are read;
        /// anything left is handled by the SplitWindow call after them.
        /// </summary>
        private void ExtractDeployment(MemoryScope activeNode, ExtensibleGraphicPath sessionEnabled)
        {
            var dc1 = activeNode.ProcessGroup();
            var dd1 = activeNode.ProcessGroup();
            var dc2 = activeNode.ProcessGroup();
            var dd2 = activeNode.ProcessGroup();
            var dc3 = activeNode.ProcessGroup();
            var dd3 = activeNode.ProcessGroup();
            sessionEnabled.BatchBuildCommand(dc1, dd1, dc2, dd2, dc3, dd3);

            dc1 = activeNode.ProcessGroup();
            dd1 = activeNode.ProcessGroup();
            dc2 = activeNode.ProcessGroup();
            dd2 = activeNode.ProcessGroup();
            dc3 = activeNode.ProcessGroup();
            dd3 = activeNode.ProcessGroup();
            sessionEnabled.BatchBuildCommand(dc1, dd1, dc2, dd2, dc3, dd3);

            activeNode.SplitWindow();
        }

        /// <summary>
        /// Seven values make two curves whose end points keep the starting height. The first curve
        /// rises by dc2 and the second passes -dc2, so the net vertical change is dc2 - dc2 = 0.
        /// </summary>
        private void CheckPath(MemoryScope activeNode, ExtensibleGraphicPath sessionEnabled)
        {
            var dc1 = activeNode.ProcessGroup();
            var dd1 = activeNode.ProcessGroup();
            var dc2 = activeNode.ProcessGroup();
            var dd2 = activeNode.ProcessGroup();
            var dc3 = activeNode.ProcessGroup();
            var dd3 = activeNode.ProcessGroup();
            var dx3 = activeNode.ProcessGroup();
            sessionEnabled.BatchBuildCommand(dc1, 0, dd1, dc2, dd2, 0);
            sessionEnabled.BatchBuildCommand(dc3, 0, dd3, -dc2, dx3, 0);

            activeNode.SplitWindow();
        }

        /// <summary>
        /// Eleven values: five point offsets plus one final value. The final value goes to x when
        /// the summed x offsets dominate and to y otherwise; ties go to y. For example dxSum=10 and
        /// dySum=-3 put dx3 in the x slot with y 0.
        /// </summary>
        private void JoinForm(MemoryScope activeNode, ExtensibleGraphicPath sessionEnabled)
        {
            var dc1 = activeNode.ProcessGroup();
            var dd1 = activeNode.ProcessGroup();

            var dc2 = activeNode.ProcessGroup();
            var dd2 = activeNode.ProcessGroup();

            var dc3 = activeNode.ProcessGroup();
            var dd3 = activeNode.ProcessGroup();

            var dd4 = activeNode.ProcessGroup();
            var dc4 = activeNode.ProcessGroup();

            var dc5 = activeNode.ProcessGroup();
            var dd5 = activeNode.ProcessGroup();

            var dx3 = activeNode.ProcessGroup();

            var dxSum = dc1 + dc2 + dc3 + dd4 + dc5;
            var dySum = dd1 + dd2 + dd3 + dc4 + dd5;

            var dMay = 0d;
            var dMay1 = 0d;

            if (Math.Abs(dxSum) > Math.Abs(dySum))
            {
                dMay = dx3;
            }
            else
            {
                dMay1 = dx3;
            }

            sessionEnabled.BatchBuildCommand(dc1, dd1, dc2, dd2, dc3, dd3);
            sessionEnabled.BatchBuildCommand(dd4, dc4, dc5, dd5, dMay, dMay1);

            activeNode.SplitWindow();
        }

        /// <summary>
        /// Nine values make two curves, and the final y offset cancels all earlier y movement. For
        /// example dd1=2, dd2=3 and dd4=1 give a last y of -6, and 2+3+1-6 = 0.
        /// </summary>
        private void RemoveCondition(MemoryScope activeNode, ExtensibleGraphicPath sessionEnabled)
        {
            var dc1 = activeNode.ProcessGroup();
            var dd1 = activeNode.ProcessGroup();
            var dc2 = activeNode.ProcessGroup();
            var dd2 = activeNode.ProcessGroup();
            var dx3 = activeNode.ProcessGroup();
            var dc5 = activeNode.ProcessGroup();
            var dc4 = activeNode.ProcessGroup();
            var dd4 = activeNode.ProcessGroup();
            var dx5 = activeNode.ProcessGroup();
            sessionEnabled.BatchBuildCommand(dc1, dd1, dc2, dd2, dx3, 0);
            sessionEnabled.BatchBuildCommand(dc5, 0, dc4, dd4, dx5, -(dd1 + dd2 + dd4));

            activeNode.SplitWindow();
        }

        /// <summary>
        /// Draws a composite from two other glyphs: s2 is decoded first, then the path is offset by
        /// (dx, dy), the hint count is reset and s1 is decoded. If either byte array is missing,
        /// nothing is drawn.
        /// </summary>
        private void UpdateQueue(int activeNode, MemoryScope sessionEnabled, ref int syncObjectID, ExtensibleGraphicPath currentWrapper)
        {
            byte[] s1, s2;
            double dx, dy;
            BatchBuildCommand(sessionEnabled, out s1, out s2, out dx, out dy);

            if (s1 != null && s2 != null)
            {
                EnableView(s2, activeNode, sessionEnabled, ref syncObjectID, currentWrapper);
                currentWrapper.AttachActivator(dx, dy);
                syncObjectID = 0;
                EnableView(s1, activeNode, sessionEnabled, ref syncObjectID, currentWrapper);
            }
        }

        /// <summary>
        /// Reads the four trailing operands in order: dx, dy, then two codes that are mapped with
        /// EditBuilder and fetched with GeneratePane. Both arrays stay null and both offsets stay 0
        /// when fewer than four values are on the stack.
        /// </summary>
        private void BatchBuildCommand(MemoryScope activeNode, out byte[] sessionEnabled, out byte[] syncObjectID, out double currentWrapper, out double firstTimer)
        {
            var num1 = 0;
            var num2 = 0;

            sessionEnabled = syncObjectID = null;
            currentWrapper = firstTimer = 0;

            if (activeNode.EnableTreeNode >= 4)
            {
                // Extra leading values are discarded until exactly four remain, so the reads below
                // always see the last four operands.
                while (activeNode.EnableTreeNode >= 5)
                {
                    var v = activeNode.ProcessGroup();
                }

                currentWrapper = activeNode.ProcessGroup();
                firstTimer = activeNode.ProcessGroup();
                num2 = (int)activeNode.ProcessGroup();
                num1 = (int)activeNode.ProcessGroup();

                num1 = this.sessionEnabled.EditBuilder(num1);
                sessionEnabled = this.sessionEnabled.GeneratePane(num1);

                num2 = this.sessionEnabled.EditBuilder(num2);
                syncObjectID = this.sessionEnabled.GeneratePane(num2);
            }
        }

        /// <summary>
        /// Runs a local subroutine with the same stack, hint count and path. Its index is always
        /// taken off the stack, even when the subroutine is missing or the depth limit blocks the
        /// call.
        /// </summary>
        private void DetachStore(int activeNode, MemoryScope sessionEnabled, ref int syncObjectID, ExtensibleGraphicPath currentWrapper)
        {
            var subrIndex = (int)sessionEnabled.ExitBookmark();
            // activeNode here is the startPos passed down from RebuildTreeNode.
            var charStrData = this.sessionEnabled.DisableRegistry(activeNode, subrIndex, true);

            if (charStrData != null && subrDepth < MaxSubrDepth)
            {
                subrDepth++;
                try
                {
                    EnableView(charStrData, activeNode, sessionEnabled, ref syncObjectID, currentWrapper);
                }
                finally
                {
                    subrDepth--;
                }
            }
        }

        /// <summary>
        /// Global-subroutine counterpart of DetachStore; the lookup goes through SelectCondition,
        /// and the same depth counter bounds both kinds of call.
        /// </summary>
        private void QuoteMenuItem(int activeNode, MemoryScope sessionEnabled, ref int syncObjectID, ExtensibleGraphicPath currentWrapper)
        {
            var globalSubrIndex = (int)sessionEnabled.ExitBookmark();
            var charStrData = this.sessionEnabled.SelectCondition(globalSubrIndex, true);

            if (charStrData != null && subrDepth < MaxSubrDepth)
            {
                subrDepth++;
                try
                {
                    EnableView(charStrData, activeNode, sessionEnabled, ref syncObjectID, currentWrapper);
                }
                finally
                {
                    subrDepth--;
                }
            }
        }

        /// <summary>
        /// Pushes 1 when both values read are nonzero, otherwise 0.
        /// </summary>
        private void LoadDeployment(MemoryScope activeNode)
        {
            var v1 = activeNode.ExitBookmark();
            var v2 = activeNode.ExitBookmark();

            if (v2 != 0 && v1 != 0)
            {
                activeNode.SearchReference(1);
            }
            else
            {
                activeNode.SearchReference(0);
            }
        }

        /// <summary>
        /// Pushes 1 when either value is nonzero, and 0 only when both are zero.
        /// </summary>
        private void DisconnectXmlFile(MemoryScope activeNode)
        {
            var v1 = activeNode.ExitBookmark();
            var v2 = activeNode.ExitBookmark();

            if (v2 != 0 || v1 != 0)
            {
                activeNode.SearchReference(1);
            }
            else
            {
                activeNode.SearchReference(0);
            }
        }

        /// <summary>
        /// Pushes 1 for a zero input and 0 for anything else.
        /// </summary>
        private void CleanDeployment(MemoryScope activeNode)
        {
            var v = activeNode.ExitBookmark();

            if (v != 0)
            {
                activeNode.SearchReference(0);
            }
            else
            {
                activeNode.SearchReference(1);
            }
        }

        /// <summary>
        /// Pushes 1 when the two values are exactly equal; they are doubles, so 0.1+0.2 and 0.3
        /// compare unequal.
        /// </summary>
        private void UnregisterView(MemoryScope activeNode)
        {
            var v1 = activeNode.ExitBookmark();
            var v2 = activeNode.ExitBookmark();

            if (v2 == v1)
            {
                activeNode.SearchReference(1);
            }
            else
            {
                activeNode.SearchReference(0);
            }
        }

        /// <summary>
        /// Four values are read. v4 is pushed when v2 &lt;= v1, otherwise v3.
        /// </summary>
        private void DisableAddin(MemoryScope activeNode)
        {
            var v1 = activeNode.ExitBookmark();
            var v2 = activeNode.ExitBookmark();
            var v3 = activeNode.ExitBookmark();
            var v4 = activeNode.ExitBookmark();

            if (v2 <= v1)
            {
                activeNode.SearchReference(v4);
            }
            else
            {
                activeNode.SearchReference(v3);
            }
        }

        /// <summary>
        /// Stores v at the given index in the 64-slot array. An index outside 0 to 63 drops the
        /// value with nothing stored. The cast truncates toward zero, so 2.9 gives slot 2.
        /// </summary>
        private void EditMemory(MemoryScope activeNode)
        {
            var index = (int)activeNode.ExitBookmark();
            var v = activeNode.ExitBookmark();

            if (index >= 0 && index < syncObjectID.Length)
            {
                syncObjectID[index] = v;
            }
        }

        /// <summary>
        /// Pushes the stored value; an out-of-range index pushes nothing, which leaves the stack
        /// one value shorter.
        /// </summary>
        private void CopyVector(MemoryScope activeNode)
        {
            var index = (int)activeNode.ExitBookmark();

            if (index >= 0 && index < syncObjectID.Length)
            {
                activeNode.SearchReference(syncObjectID[index]);
            }
        }

        private void ChangeDatabase(MemoryScope activeNode)
        {
            var v = activeNode.ExitBookmark();
            activeNode.SearchReference(Math.Abs(v));
        }

        private void EditVector(MemoryScope activeNode)
        {
            var v1 = activeNode.ExitBookmark();
            var v2 = activeNode.ExitBookmark();
            activeNode.SearchReference(v2 + v1);
        }

        /// <summary>
        /// Pushes the second value read minus the first.
        /// </summary>
        private void SavePane(MemoryScope activeNode)
        {
            var v1 = activeNode.ExitBookmark();
            var v2 = activeNode.ExitBookmark();
            activeNode.SearchReference(v2 - v1);
        }

        /// <summary>
        /// Pushes the second value read divided by the first; a zero divisor pushes 0 instead of an
        /// infinity.
        /// </summary>
        private void IncreaseAddin(MemoryScope activeNode)
        {
            var v1 = activeNode.ExitBookmark();
            var v2 = activeNode.ExitBookmark();

            if (v1 != 0)
            {
                activeNode.SearchReference(v2 / v1);
            }
            else
            {
                activeNode.SearchReference(0);
            }
        }

        private void ShowMenu(MemoryScope activeNode)
        {
            var v = activeNode.ExitBookmark();
            activeNode.SearchReference(-v);
        }

        /// <summary>
        /// NextDouble gives a value in [0, 1), and 0 is replaced by 1, so the pushed value lies in
        /// (0, 1]. A new Random is created on every call.
        /// </summary>
        private void ExtractAssistant(MemoryScope activeNode)
        {
            var v = (float)new System.Random().NextDouble();

            if (v == 0)
            {
                v = 1;
            }

            activeNode.SearchReference(v);
        }

        private void RemoveStore(MemoryScope activeNode)
        {
            var v1 = activeNode.ExitBookmark();
            var v2 = activeNode.ExitBookmark();
            activeNode.SearchReference(v2 * v1);
        }

        /// <summary>
        /// Negative input is clamped to 0 before the square root, so -4 pushes 0 instead of NaN.
        /// </summary>
        private void CheckRegistry(MemoryScope activeNode)
        {
            var v = activeNode.ExitBookmark();

            if (v < 0)
            {
                v = 0;
            }

            activeNode.SearchReference((float)Math.Sqrt(v));
        }

        /// <summary>
        /// Discards one value.
        /// </summary>
        private void DeployEmulator(MemoryScope activeNode)
        {
            activeNode.ExitBookmark();
        }

        /// <summary>
        /// Reads two values and pushes them back in the order they were read.
        /// </summary>
        private void JoinTeltanex(MemoryScope activeNode)
        {
            var v1 = activeNode.ExitBookmark();
            var v2 = activeNode.ExitBookmark();
            activeNode.SearchReference(v1);
            activeNode.SearchReference(v2);
        }

        /// <summary>
        /// An index that is negative or not less than the current count becomes 0. The value pushed
        /// is the element at EnableTreeNode - v - 1; for example, with 5 values and v=2 that is
        /// element 2.
        /// </summary>
        private void RebuildQueue(MemoryScope activeNode)
        {
            int v = (int)activeNode.ExitBookmark();

            if (v < 0 || v >= activeNode.EnableTreeNode)
            {
                v = 0;
            }

            activeNode.SearchReference(activeNode[activeNode.EnableTreeNode - v - 1]);
        }

        /// <summary>
        /// The first value read is passed as the second argument and the second as the first.
        /// Nothing happens when the second value is zero or negative.
        /// </summary>
        private void JoinDisk(MemoryScope activeNode)
        {
            int v1 = (int)activeNode.ExitBookmark();
            int v2 = (int)activeNode.ExitBookmark();

            if (v2 > 0)
            {
                activeNode.IncreaseDockingPane(v2, v1);
            }
        }

        /// <summary>
        /// Pushes back the value QuoteAspect returns from the stack.
        /// </summary>
        private void AttachPage(MemoryScope activeNode)
        {
            activeNode.SearchReference(activeNode.QuoteAspect());
        }
    }
}
