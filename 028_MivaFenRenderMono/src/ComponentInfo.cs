/*
 * Turns a glyph's byte program into path commands on an ExtensibleGraphicPath, using the
 * charstring operators named in the code's comments (rlineto, flex and others). ProcessGroup
 * fetches the bytes from the AddinSet, resets the per-glyph fields and hands them to SplitWindow.
 * SplitWindow decodes operands into one MemoryScope and dispatches each opcode to a handler; the
 * handlers read that scope and draw on the path. Subroutines from the same AddinSet re-enter
 * SplitWindow with the same scopes and dictionary. Flex points are collected in shared fields
 * between the move handlers and RemoveStore, then the path is scaled and added to the result.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Holds per-glyph interpreter state, so one instance should run only one ProcessGroup call at
    /// a time; every field except currentWrapper and the buffers is reset at the start of
    /// ProcessGroup.
    /// </summary>
    internal class ComponentInfo
    {
        /// <summary>
        /// Subroutine numbers that ExtractAssistant is running right now; a number in here is
        /// refused, which stops a subroutine from calling itself directly or in a loop.
        /// </summary>
        private Dictionary<int, int> activeNode;
        /// <summary>
        /// Nesting depth for SavePane; raised on entry and lowered on exit, and any call that
        /// reaches 8 does nothing.
        /// </summary>
        private int sessionEnabled;
        private byte[] syncObjectID;
        /// <summary>
        /// Source of glyph programs (GeneratePane), subroutines (PrintImage, OpenActivator) and the
        /// EditTemplate divisor used to scale the finished path.
        /// </summary>
        private AddinSet currentWrapper;
        /// <summary>
        /// Sixty-four numbered slots written by JoinPartition and read by RemoveRegistry; indexes
        /// outside 0..63 are ignored by both.
        /// </summary>
        private double[] firstTimer;
        /// <summary>
        /// True while flex points are being collected: the three move handlers then record their
        /// offsets in firstWrapper instead of moving the path.
        /// </summary>
        private bool lockInstance;
        /// <summary>
        /// The seven offsets gathered during a flex sequence; RemoveStore turns them into two
        /// curves once containerAvailable reaches 7.
        /// </summary>
        private MivaFen.Graphics.PdfPoint[] firstWrapper;
        /// <summary>
        /// Slot in firstWrapper that the next move handler fills; RemoveStore case 2 advances it
        /// and cases 0 and 1 reset it.
        /// </summary>
        private int containerAvailable;

        internal ComponentInfo(AddinSet activeNode)
        {
            this.currentWrapper = activeNode;
            this.syncObjectID = new byte[32];
            this.firstTimer = new double[64];
            this.firstWrapper = new MivaFen.Graphics.PdfPoint[7];
            this.activeNode = new Dictionary<int, int>();
        }

        /// <summary>
        /// Builds a GlyphDefinition for glyph code activeNode; codes of 256 or more and glyphs with
        /// no bytes give an empty result without touching the path.
        /// </summary>
        internal MivaFen.Rendering.Core.Fonts.GlyphDefinition ProcessGroup(int activeNode, MivaFen.Rendering.Core.ExtensibleGraphicPath sessionEnabled)
        {
            MivaFen.Rendering.Core.Fonts.GlyphDefinition result = new MivaFen.Rendering.Core.Fonts.GlyphDefinition();
            if (activeNode >= 256)
            {
                return result;
            }

            byte[] glyph = this.currentWrapper.GeneratePane(activeNode);
            if (glyph == null)
            {
                return result;
            }

            // State left over from an earlier glyph must be cleared before decoding, or a stale
            // subroutine number or open flex sequence would change this glyph's output.
            this.activeNode.Clear();
            this.sessionEnabled = 0;
            this.lockInstance = false;
            this.containerAvailable = 0;
            // Called on the path before decoding so that nothing drawn earlier ends up in this
            // glyph.
            sessionEnabled.UnregisterAddin();
            // er holds the operands of the program being decoded; argRef is the second scope read
            // by CheckRegistry and filled by RemoveStore.
            MemoryScope er = new MemoryScope();
            MemoryScope argRef = new MemoryScope();
            this.SplitWindow(glyph, 0, er, argRef, sessionEnabled, this.activeNode);
            // Divides both axes by EditTemplate with no offset; for example, if EditTemplate were
            // 1000, a point at (500, 700) ends at (0.5, 0.7).
            MivaFen.Graphics.PdfMatrix glyphMatrix = new MivaFen.Graphics.PdfMatrix(1d / this.currentWrapper.EditTemplate, 0, 0, 1d / this.currentWrapper.EditTemplate, 0, 0);
            sessionEnabled.ProcessGroup(glyphMatrix);
            // Only one entry is added, built from the path after the scale above.
            result.UpdateDrive.Add(sessionEnabled.QuoteMenuItem());
            return result;
        }

        /// <summary>
        /// Walks the bytes once, left to right: values in the operand ranges are decoded and passed
        /// to SearchReference on syncObjectID, and every other byte is an opcode handled by the
        /// switch below. Subroutine handlers call back into this method with the same scopes and
        /// dictionary, so operands left by a subroutine stay visible to its caller.
        /// </summary>
        private void SplitWindow(byte[] activeNode, int sessionEnabled, MemoryScope syncObjectID, MemoryScope currentWrapper, MivaFen.Rendering.Core.ExtensibleGraphicPath firstTimer, Dictionary<int, int> lockInstance)
        {
            // Passed by reference to the three move handlers; none of them changes it.
            bool first = true;

            int ch = 0;
            double argValue = 0;
            for (int i = 0; i < activeNode.Length; i++)
            {
                ch = activeNode[i];
                // One-byte operand: the value is the byte minus 139, so 32 gives -107, 139 gives 0
                // and 246 gives 107.
                if (ch >= 32 && ch <= 246)
                {
                    argValue = ch - 139;
                    syncObjectID.SearchReference(argValue);
                    continue;
                }
                // Two-byte positive operand: (b0 - 247) * 256 + b1 + 108, so 247 0 gives 108 and
                // 250 255 gives 3 * 256 + 255 + 108 = 1131.
                if (ch >= 247 && ch <= 250)
                {
                    // A two-byte operand cut off at the end of the program calls SplitWindow on
                    // the operand scope and ends decoding of this byte array entirely.
                    if (i + 1 >= activeNode.Length)
                    {
                        syncObjectID.SplitWindow();
                        return;
                    }

                    int ch2 = activeNode[i + 1];
                    argValue = (ch - 247) * 256 + ch2 + 108;
                    syncObjectID.SearchReference(argValue);
                    i++;
                    continue;
                }
                // Two-byte negative operand, the mirror of the range above: 251 0 gives -108 and
                // 254 255 gives -1131.
                if (ch >= 251 && ch <= 254)
                {
                    if (i + 1 >= activeNode.Length)
                    {
                        syncObjectID.SplitWindow();
                        return;
                    }

                    int ch2 = activeNode[i + 1];
                    argValue = -(ch - 251) * 256 - ch2 - 108;
                    syncObjectID.SearchReference(argValue);
                    i++;
                    continue;
                }

                // The opcodes listed first are consumed with no effect, and any byte not listed at
                // all reaches default and is skipped too.
                switch (ch)
                {
                    case 2:
                        continue;
                    case 15:
                        continue;
                    case 16:
                        continue;
                    case 17:
                        continue;
                    case 19:
                        continue;
                    case 20:
                        continue;
                    case 23:
                        continue;
                    case 24:
                        continue;
                    case 25:
                        continue;
                    case 26:
                        continue;
                    case 27:
                        continue;
                    case 29:
                        continue;
                    // Four following bytes form a big-endian 32-bit integer; 00 00 01 00 gives
                    // 256. Because the shifts are done on int, a first byte of 128 or more makes
                    // the value negative, so FF FF FF FF gives -1.
                    case 255:
                        {
                            // Unlike the two-byte operands, a short read here calls SplitWindow
                            // but lets the loop continue with the remaining bytes.
                            if (i + 4 < activeNode.Length)
                            {
                                argValue = (activeNode[i + 1] << 24) + (activeNode[i + 2] << 16) + (activeNode[i + 3] << 8) + activeNode[i + 4];
                            }
                            else
                            {
                                syncObjectID.SplitWindow();
                                continue;
                            }

                            syncObjectID.SearchReference(argValue);
                            i += 4;
                            continue;
                        }
                    // Two following bytes form a signed 16-bit value through the short cast; FF 38
                    // is 65336, which becomes -200.
                    case 28:
                        {
                            if (i + 2 < activeNode.Length)
                            {
                                argValue = (short)((activeNode[i + 1] << 8) + activeNode[i + 2]);
                                syncObjectID.SearchReference(argValue);
                                i += 2;
                                continue;
                            }

                            syncObjectID.SplitWindow();
                            continue;
                        }
                    // Opcodes 1 and 18 go to the same handler.
                    case 1:
                        this.ConnectControl(syncObjectID);
                        continue;
                    case 3:
                        this.OrderClient(syncObjectID);
                        continue;
                    case 4:
                        this.ExtractDeployment(syncObjectID, firstTimer, ref first);
                        continue;
                    case 5:
                        this.CheckPath(syncObjectID, firstTimer);
                        continue;
                    case 6:
                        this.JoinForm(syncObjectID, firstTimer);
                        continue;
                    case 7:
                        this.RemoveCondition(syncObjectID, firstTimer);
                        continue;
                    case 8:
                        this.UpdateQueue(syncObjectID, firstTimer);
                        continue;
                    case 9:
                        this.ChangeDatabase(syncObjectID, firstTimer);
                        continue;
                    case 10:
                        this.ExtractAssistant(sessionEnabled, syncObjectID, currentWrapper, firstTimer, lockInstance);
                        continue;
                    case 11:
                        this.ShowMenu();
                        continue;
                    // Escape opcode: the next byte selects the operator and is consumed with it,
                    // even when it matches none of the cases below.
                    case 12:
                        {
                            if (i + 1 < activeNode.Length)
                            {
                                int ch2 = activeNode[i + 1];
                                switch (ch2)
                                {
                                    case 1:
                                        this.UnregisterAddin(syncObjectID);
                                        break;
                                    case 2:
                                        this.IncreaseDockingPane(syncObjectID);
                                        break;
                                    case 6:
                                        this.SavePane(syncObjectID, currentWrapper, firstTimer, lockInstance);
                                        break;
                                    case 7:
                                        this.AttachActivator(syncObjectID, firstTimer);
                                        break;
                                    case 12:
                                        this.TestSelection(syncObjectID);
                                        break;
                                    case 16:
                                        this.RemoveStore(syncObjectID, currentWrapper, firstTimer);
                                        break;
                                    case 17:
                                        this.CheckRegistry(syncObjectID, currentWrapper);
                                        break;
                                    case 33:
                                        this.IncreasePartition(syncObjectID, firstTimer);
                                        break;
                                }

                                // Skips the selector byte so that it is not read again as an
                                // operator or operand.
                                i++;
                            }
                            else
                            {
                                // With no selector byte left, the scope gets SplitWindow and the
                                // loop ends because i is already the last index.
                                syncObjectID.SplitWindow();
                            }

                            continue;
                        }
                    case 13:
                        this.SavePartition(syncObjectID, firstTimer);
                        continue;
                    case 14:
                        this.EditVector(syncObjectID, firstTimer);
                        continue;
                    case 18:
                        this.ConnectControl(syncObjectID);
                        continue;
                    case 21:
                        this.DeployPage(syncObjectID, firstTimer, ref first);
                        continue;
                    case 22:
                        this.DetachToolbox(syncObjectID, firstTimer, ref first);
                        continue;
                    case 30:
                        {
                            this.DisconnectXmlFile(syncObjectID, firstTimer);
                            continue;
                        }
                    case 31:
                        this.CleanDeployment(syncObjectID, firstTimer);
                        continue;
                    default:
                        continue;
                }
            }
        }

        /// <summary>
        /// Takes two values and discards them, then calls SplitWindow; nothing is drawn.
        /// </summary>
        private void ConnectControl(MemoryScope activeNode)
        {
            double dy = activeNode.ExitBookmark();
            double dx = activeNode.ExitBookmark();

            activeNode.SplitWindow();
        }

        /// <summary>
        /// Takes six values and discards them before SplitWindow; the path is not changed.
        /// </summary>
        private void IncreaseDockingPane(MemoryScope activeNode)
        {
            double dy2 = activeNode.ExitBookmark();
            double dx2 = activeNode.ExitBookmark();
            double dx1 = activeNode.ExitBookmark();
            double dy1 = activeNode.ExitBookmark();
            double dy0 = activeNode.ExitBookmark();
            double dx0 = activeNode.ExitBookmark();

            activeNode.SplitWindow();
        }

        /// <summary>
        /// Same two reads and SplitWindow as ConnectControl, with the names of the two values
        /// reversed.
        /// </summary>
        private void OrderClient(MemoryScope activeNode)
        {
            double dx = activeNode.ExitBookmark();
            double dy = activeNode.ExitBookmark();

            activeNode.SplitWindow();
        }

        /// <summary>
        /// Takes six values, discards all of them and calls SplitWindow.
        /// </summary>
        private void UnregisterAddin(MemoryScope activeNode)
        {
            double dx1 = activeNode.ExitBookmark();
            double dy1 = activeNode.ExitBookmark();
            activeNode.ExitBookmark();
            activeNode.ExitBookmark();
            double dx6 = activeNode.ExitBookmark();
            double dy6 = activeNode.ExitBookmark();
            activeNode.SplitWindow();
        }

        /// <summary>
        /// Returns the number of 8-item groups needed for sessionEnabled items, that is,
        /// sessionEnabled / 8 rounded up: 1 gives 1, 8 gives 1, 9 gives 2, and 0 or less gives 0.
        /// The ref bool is not read or written.
        /// </summary>
        private int UncheckDatabase(MemoryScope activeNode, ref int sessionEnabled, ref bool syncObjectID)
        {
            int ret = 0;
            // Two values are read through OrderClient only when the scope still has entries, but
            // OrderClient also calls SplitWindow on the scope.
            if (activeNode.EnableTreeNode > 0)
            {
                this.OrderClient(activeNode);
            }

            if (sessionEnabled > 0)
            {
                ret = ((sessionEnabled - 1) / 8) + 1;
            }

            activeNode.SplitWindow();
            return ret;
        }

        /// <summary>
        /// Same computation as UncheckDatabase, for example 17 items give ((17 - 1) / 8) + 1 = 3.
        /// </summary>
        private int InsertTemplate(MemoryScope activeNode, ref int sessionEnabled, ref bool syncObjectID)
        {
            int ret = 0;
            if (activeNode.EnableTreeNode > 0)
            {
                this.OrderClient(activeNode);
            }

            if (sessionEnabled > 0)
            {
                ret = ((sessionEnabled - 1) / 8) + 1;
            }

            activeNode.SplitWindow();
            return ret;
        }

        /// <summary>
        /// Takes two values and discards them; the path is not moved.
        /// </summary>
        private void IncreasePartition(MemoryScope activeNode, MivaFen.Rendering.Core.ExtensibleGraphicPath sessionEnabled)
        {
            double dy6 = activeNode.ExitBookmark();
            double dx6 = activeNode.ExitBookmark();
            activeNode.SplitWindow();
        }

        /// <summary>
        /// The first value taken is discarded and the second becomes the x of SavePartition, with y
        /// fixed at 0.
        /// </summary>
        private void SavePartition(MemoryScope activeNode, MivaFen.Rendering.Core.ExtensibleGraphicPath sessionEnabled)
        {
            activeNode.ExitBookmark();
            double dx = activeNode.ExitBookmark();
            sessionEnabled.SavePartition(dx, 0);
            activeNode.SplitWindow();
        }

        /// <summary>
        /// Of the four values taken, only the third and fourth are used, as the point (dx2, dy2)
        /// passed to SavePartition.
        /// </summary>
        private void AttachActivator(MemoryScope activeNode, MivaFen.Rendering.Core.ExtensibleGraphicPath sessionEnabled)
        {
            double dy3 = activeNode.ExitBookmark();
            double dx3 = activeNode.ExitBookmark();
            double dy2 = activeNode.ExitBookmark();
            double dx2 = activeNode.ExitBookmark();
            sessionEnabled.SavePartition(dx2, dy2);
            activeNode.SplitWindow();
        }

        /// <summary>
        /// Takes dy first and dx second. During flex collection the pair is recorded in the current
        /// slot instead of moving the path; the index check keeps writes inside the seven-entry
        /// array.
        /// </summary>
        private void DeployPage(MemoryScope activeNode, MivaFen.Rendering.Core.ExtensibleGraphicPath sessionEnabled, ref bool syncObjectID)
        {
            double dy = activeNode.ExitBookmark();
            double dx = activeNode.ExitBookmark();

            if (this.lockInstance && this.containerAvailable >= 0 && this.containerAvailable < 7)
            {
                this.firstWrapper[this.containerAvailable] = new MivaFen.Graphics.PdfPoint();
                this.firstWrapper[this.containerAvailable].X = dx;
                this.firstWrapper[this.containerAvailable].Y = dy;
            }
            else
            {
                sessionEnabled.DetachToolbox(dx, dy);
            }

            activeNode.SplitWindow();
        }

        /// <summary>
        /// Horizontal-only move: the single value is x and y is 0, both when it is recorded for
        /// flex and when it moves the path.
        /// </summary>
        private void DetachToolbox(MemoryScope activeNode, MivaFen.Rendering.Core.ExtensibleGraphicPath sessionEnabled, ref bool syncObjectID)
        {
            double dy = activeNode.ExitBookmark();
            if (this.lockInstance && this.containerAvailable >= 0 && this.containerAvailable < 7)
            {
                this.firstWrapper[this.containerAvailable] = new MivaFen.Graphics.PdfPoint();
                this.firstWrapper[this.containerAvailable].X = (Single)dy;
                this.firstWrapper[this.containerAvailable].Y = 0;
            }
            else
            {
                sessionEnabled.DetachToolbox(dy, 0);
            }

            activeNode.SplitWindow();
        }

        /// <summary>
        /// Vertical-only move: the single value is y and x is 0, whether it is recorded for flex or
        /// passed to DetachToolbox.
        /// </summary>
        private void ExtractDeployment(MemoryScope activeNode, MivaFen.Rendering.Core.ExtensibleGraphicPath sessionEnabled, ref bool syncObjectID)
        {
            double dy = activeNode.ExitBookmark();
            if (this.lockInstance && this.containerAvailable >= 0 && this.containerAvailable < 7)
            {
                this.firstWrapper[this.containerAvailable] = new MivaFen.Graphics.PdfPoint();
                this.firstWrapper[this.containerAvailable].X = 0;
                this.firstWrapper[this.containerAvailable].Y = dy;
            }
            else
            {
                sessionEnabled.DetachToolbox(0, dy);
            }

            activeNode.SplitWindow();
        }

        /// <summary>
        /// The first value taken is dy and the second dx, so the path receives them in the opposite
        /// order from retrieval.
        /// </summary>
        private void CheckPath(MemoryScope activeNode, MivaFen.Rendering.Core.ExtensibleGraphicPath sessionEnabled)  // rlineto
        {
            double dy = activeNode.ExitBookmark();
            double dx = activeNode.ExitBookmark();
            sessionEnabled.CheckPath(dx, dy);
            activeNode.SplitWindow();
        }

        private void JoinForm(MemoryScope activeNode, MivaFen.Rendering.Core.ExtensibleGraphicPath sessionEnabled)  // hlineto
        {
            double dx = activeNode.ExitBookmark();
            sessionEnabled.CheckPath(dx, 0);
            activeNode.SplitWindow();
        }

        /// <summary>
        /// Vertical line: the single value is the y offset and x is 0.
        /// </summary>
        private void RemoveCondition(MemoryScope activeNode, MivaFen.Rendering.Core.ExtensibleGraphicPath sessionEnabled)  // vlineto
        {
            double dy = activeNode.ExitBookmark();
            sessionEnabled.CheckPath(0, dy);
        }

        /// <summary>
        /// Takes six values and passes them to BatchBuildCommand in the reverse of the order they
        /// were taken, so the first value read becomes the last argument.
        /// </summary>
        private void UpdateQueue(MemoryScope activeNode, MivaFen.Rendering.Core.ExtensibleGraphicPath sessionEnabled)  // rrcurveto
        {
            double dy1 = activeNode.ExitBookmark();
            double dx1 = activeNode.ExitBookmark();
            double dy2 = activeNode.ExitBookmark();
            double dx2 = activeNode.ExitBookmark();
            double dy3 = activeNode.ExitBookmark();
            double dx3 = activeNode.ExitBookmark();
            sessionEnabled.BatchBuildCommand(dx3, dy3, dx2, dy2, dx1, dy1);
            activeNode.SplitWindow();
        }

        /// <summary>
        /// While eight or more values remain it draws a curve from six of them, then draws a line
        /// from the next two; with 8 values this is one curve and one line, and with 14 it is two
        /// curves and one line.
        /// </summary>
        private void BatchBuildCommand(MemoryScope activeNode, MivaFen.Rendering.Core.ExtensibleGraphicPath sessionEnabled)
        {
            while (activeNode.EnableTreeNode >= 8)
            {
                double dx1 = activeNode.ProcessGroup();
                double dy1 = activeNode.ProcessGroup();
                double dx2 = activeNode.ProcessGroup();
                double dy2 = activeNode.ProcessGroup();
                double dx3 = activeNode.ProcessGroup();
                double dy3 = activeNode.ProcessGroup();

                sessionEnabled.BatchBuildCommand(dx1, dy1, dx2, dy2, dx3, dy3);
            }

            double dx = activeNode.ProcessGroup();
            double dy = activeNode.ProcessGroup();

            sessionEnabled.CheckPath(dx, dy);

            activeNode.SplitWindow();
        }

        /// <summary>
        /// Draws lines two values at a time while eight or more remain, then one curve from the
        /// next six; with 10 values this is two lines followed by the curve.
        /// </summary>
        private void DetachStore(MemoryScope activeNode, MivaFen.Rendering.Core.ExtensibleGraphicPath sessionEnabled)  // rlineto* rrcurveto
        {
            while (activeNode.EnableTreeNode >= 8)
            {
                double dx = activeNode.ProcessGroup();
                double dy = activeNode.ProcessGroup();

                sessionEnabled.CheckPath(dx, dy);
            }

            double dx1 = activeNode.ProcessGroup();
            double dy1 = activeNode.ProcessGroup();
            double dx2 = activeNode.ProcessGroup();
            double dy2 = activeNode.ProcessGroup();
            double dx3 = activeNode.ProcessGroup();
            double dy3 = activeNode.ProcessGroup();
            sessionEnabled.BatchBuildCommand(dx1, dy1, dx2, dy2, dx3, dy3);

            activeNode.SplitWindow();
        }

        /// <summary>
        /// An odd count means the first value is an extra offset used only by the first curve;
        /// after that, each group of four values gives one curve with a zero in the fifth argument.
        /// With 5 values, one is the extra offset and the rest make one curve.
        /// </summary>
        private void QuoteMenuItem(MemoryScope activeNode, MivaFen.Rendering.Core.ExtensibleGraphicPath sessionEnabled)
        {
            double dy1 = 0;
            if (activeNode.EnableTreeNode % 2 == 1)
            {
                dy1 = activeNode.ProcessGroup();
            }

            while (activeNode.EnableTreeNode >= 4)
            {
                double dx1 = activeNode.ProcessGroup();
                double dx2 = activeNode.ProcessGroup();
                double dy2 = activeNode.ProcessGroup();
                double dx3 = activeNode.ProcessGroup();

                // Reset so that the extra offset is applied to the first curve only.
                sessionEnabled.BatchBuildCommand(dy1, dx1, dx2, dy2, 0, dx3);
                dy1 = 0;
            }

            activeNode.SplitWindow();
        }

        /// <summary>
        /// Same odd-count rule as QuoteMenuItem, but each curve puts the extra value second and
        /// fixes the sixth argument at 0.
        /// </summary>
        private void LoadDeployment(MemoryScope activeNode, MivaFen.Rendering.Core.ExtensibleGraphicPath sessionEnabled)
        {
            double dx1 = 0;
            if (activeNode.EnableTreeNode % 2 == 1)
            {
                dx1 = activeNode.ProcessGroup();
            }

            while (activeNode.EnableTreeNode >= 4)
            {
                double dy1 = activeNode.ProcessGroup();
                double dx2 = activeNode.ProcessGroup();
                double dy2 = activeNode.ProcessGroup();
                double dy3 = activeNode.ProcessGroup();
                sessionEnabled.BatchBuildCommand(dy1, dx1, dx2, dy2, dy3, 0);
                dx1 = 0;
            }

            activeNode.SplitWindow();
        }

        /// <summary>
        /// Four values make one curve whose first and last arguments are 0; the retrieved values
        /// fill the middle in the order dy3, dy2, dx2, dx1.
        /// </summary>
        private void DisconnectXmlFile(MemoryScope activeNode, MivaFen.Rendering.Core.ExtensibleGraphicPath sessionEnabled)
        {
            double dx1 = activeNode.ExitBookmark();
            double dx2 = activeNode.ExitBookmark();
            double dy2 = activeNode.ExitBookmark();
            double dy3 = activeNode.ExitBookmark();

            sessionEnabled.BatchBuildCommand(0, dy3, dy2, dx2, dx1, 0);
            activeNode.SplitWindow();
        }

        /// <summary>
        /// Four values make one curve with zeros in the second and fifth arguments, ordered dx3, 0,
        /// dy2, dx2, 0, dy1.
        /// </summary>
        private void CleanDeployment(MemoryScope activeNode, MivaFen.Rendering.Core.ExtensibleGraphicPath sessionEnabled)
        {
            double dy1 = activeNode.ExitBookmark();
            double dx2 = activeNode.ExitBookmark();
            double dy2 = activeNode.ExitBookmark();
            double dx3 = activeNode.ExitBookmark();

            sessionEnabled.BatchBuildCommand(dx3, 0, dy2, dx2, 0, dy1);
            activeNode.SplitWindow();
        }

        /// <summary>
        /// Reads twelve values in order and draws two curves of six each.
        /// </summary>
        private void UnregisterView(MemoryScope activeNode, MivaFen.Rendering.Core.ExtensibleGraphicPath sessionEnabled)
        {
            double dx1 = activeNode.ProcessGroup();
            double dy1 = activeNode.ProcessGroup();
            double dx2 = activeNode.ProcessGroup();
            double dy2 = activeNode.ProcessGroup();
            double dx3 = activeNode.ProcessGroup();
            double dy3 = activeNode.ProcessGroup();
            sessionEnabled.BatchBuildCommand(dx1, dy1, dx2, dy2, dx3, dy3);
            dx1 = activeNode.ProcessGroup();
            dy1 = activeNode.ProcessGroup();
            dx2 = activeNode.ProcessGroup();
            dy2 = activeNode.ProcessGroup();
            dx3 = activeNode.ProcessGroup();
            dy3 = activeNode.ProcessGroup();
            sessionEnabled.BatchBuildCommand(dx1, dy1, dx2, dy2, dx3, dy3);
            activeNode.SplitWindow();
        }

        /// <summary>
        /// Reads seven values and draws two curves whose odd-numbered coordinates are filled and
        /// whose y arguments are 0.
        /// </summary>
        private void DisableAddin(MemoryScope activeNode, MivaFen.Rendering.Core.ExtensibleGraphicPath sessionEnabled)
        {
            double dx1 = activeNode.ProcessGroup();
            double dx2 = activeNode.ProcessGroup();
            double dy2 = activeNode.ProcessGroup();
            double dy3 = activeNode.ProcessGroup();

            double dy4 = activeNode.ProcessGroup();
            double dx5 = activeNode.ProcessGroup();
            double dy5 = activeNode.ProcessGroup();

            sessionEnabled.BatchBuildCommand(dx1, 0, dx2, dy2, dy3, 0);
            sessionEnabled.BatchBuildCommand(dy4, 0, dx5, 0, dy5, 0);
            activeNode.SplitWindow();
        }

        /// <summary>
        /// Reads eleven values: ten make two curves, and the eleventh becomes the final x or y of
        /// the second curve, depending on which of the summed x or summed y offsets is larger in
        /// size.
        /// </summary>
        private void EditMemory(MemoryScope activeNode, MivaFen.Rendering.Core.ExtensibleGraphicPath sessionEnabled)
        {
            double dx1 = activeNode.ProcessGroup();
            double dy1 = activeNode.ProcessGroup();
            double dx2 = activeNode.ProcessGroup();
            double dy2 = activeNode.ProcessGroup();
            double dx3 = activeNode.ProcessGroup();
            double dy3 = activeNode.ProcessGroup();
            double dx4 = activeNode.ProcessGroup();
            double dy4 = activeNode.ProcessGroup();
            double dx5 = activeNode.ProcessGroup();
            double dy5 = activeNode.ProcessGroup();
            double t = dx1 + dx2 + dx3 + dx4 + dx5;
            double t2 = dy1 + dy2 + dy3 + dy4 + dy5;
            double value = activeNode.ProcessGroup();
            double argCoorX = 0;
            double argCoorY = 0;

            // Example: if the x values sum to 30 and the y values to -10, then |30| > |-10| and
            // the last value goes to x with y 0; equal sizes send it to y.
            if (Math.Abs(t) > Math.Abs(t2))
            {
                argCoorX = value;
            }
            else
            {
                argCoorY = value;
            }

            sessionEnabled.BatchBuildCommand(dx1, dy1, dx2, dy2, dx3, dy3);
            sessionEnabled.BatchBuildCommand(dx4, dy4, dx5, dy5, argCoorX, argCoorY);
            activeNode.SplitWindow();
        }

        /// <summary>
        /// Reads nine values and draws two curves, with y fixed at 0 at the end of each.
        /// </summary>
        private void CopyVector(MemoryScope activeNode, MivaFen.Rendering.Core.ExtensibleGraphicPath sessionEnabled)
        {
            double dy1 = activeNode.ProcessGroup();
            double dx2 = activeNode.ProcessGroup();
            double dy2 = activeNode.ProcessGroup();
            double dy3 = activeNode.ProcessGroup();

            double dy4 = activeNode.ProcessGroup();
            double dx5 = activeNode.ProcessGroup();
            double dy5 = activeNode.ProcessGroup();
            double dx6 = activeNode.ProcessGroup();
            double dy6 = activeNode.ProcessGroup();

            sessionEnabled.BatchBuildCommand(dy1, dx2, dy2, dy3, dy4, 0);
            sessionEnabled.BatchBuildCommand(dx5, 0, dy5, dx6, dy6, 0);
            activeNode.SplitWindow();
        }

        /// <summary>
        /// Opcode 9 only calls QuoteAspect on the path and takes no operands.
        /// </summary>
        private void ChangeDatabase(MemoryScope activeNode, MivaFen.Rendering.Core.ExtensibleGraphicPath sessionEnabled)
        {
            sessionEnabled.QuoteAspect();
        }

        /// <summary>
        /// Opcode 14 does the same as opcode 9.
        /// </summary>
        private void EditVector(MemoryScope activeNode, MivaFen.Rendering.Core.ExtensibleGraphicPath sessionEnabled)
        {
            sessionEnabled.QuoteAspect();
        }

        /// <summary>
        /// Interprets two subroutines chosen by IncreaseAddin: subr2 first, then AttachActivator at
        /// (arg1, arg2), then subr1. Both runs share the caller's scopes and dictionary, so
        /// operands flow between them.
        /// </summary>
        private void SavePane(MemoryScope activeNode, MemoryScope sessionEnabled, MivaFen.Rendering.Core.ExtensibleGraphicPath syncObjectID, Dictionary<int, int> currentWrapper)
        {
            // Depth counter for nested SavePane calls; the eighth nested call gives up before
            // reading any operands.
            this.sessionEnabled++;
            if (this.sessionEnabled >= 8)
            {
                return;
            }
            byte[] subr1, subr2;
            double arg1, arg2;
            this.IncreaseAddin(activeNode, out subr1, out subr2, out arg1, out arg2);
            // If either subroutine number is not found, nothing is drawn and both are skipped.
            if (subr1 != null && subr2 != null)
            {
                this.SplitWindow(subr2, 0, activeNode, sessionEnabled, syncObjectID, currentWrapper);
                syncObjectID.AttachActivator(arg1, arg2);

                this.SplitWindow(subr1, 0, activeNode, sessionEnabled, syncObjectID, currentWrapper);
            }

            this.sessionEnabled--;
        }

        /// <summary>
        /// With fewer than four values all outputs stay null or zero. Otherwise it reads with
        /// ProcessGroup until EnableTreeNode drops below 5, then takes the last four as arg1, arg2
        /// and two subroutine numbers, which are looked up with OpenActivator.
        /// </summary>
        private void IncreaseAddin(MemoryScope activeNode, out byte[] subr1, out byte[] subr2, out double arg1, out double arg2)
        {
            int subrNumber1 = 0;
            int subrNumber2 = 0;
            arg1 = arg2 = 0;
            subr1 = subr2 = null;
            if (activeNode.EnableTreeNode >= 4)
            {
                // Extra leading values beyond the four needed are discarded here.
                while (activeNode.EnableTreeNode >= 5)
                {
                    double o = activeNode.ProcessGroup();
                }

                arg1 = activeNode.ProcessGroup();
                arg2 = activeNode.ProcessGroup();
                subrNumber2 = (int)activeNode.ProcessGroup();
                subrNumber1 = (int)activeNode.ProcessGroup();
                subr2 = this.currentWrapper.OpenActivator(subrNumber2);
                subr1 = this.currentWrapper.OpenActivator(subrNumber1);
            }
        }

        /// <summary>
        /// Opcode 11 lands here and does nothing, so decoding goes on with the next byte of the
        /// same array.
        /// </summary>
        private void ShowMenu()
        {
        }

        /// <summary>
        /// Runs the subroutine whose number is taken from the operand scope, with the current
        /// one-level recursion guard.
        /// </summary>
        private void ExtractAssistant(int activeNode, MemoryScope sessionEnabled, MemoryScope syncObjectID, MivaFen.Rendering.Core.ExtensibleGraphicPath currentWrapper, Dictionary<int, int> firstTimer)
        {
            int subrNumber = (int)sessionEnabled.ExitBookmark();
            // A number already in the dictionary means that subroutine is already running further
            // up; calling it again is refused, so self-recursion cannot loop forever.
            if (firstTimer.ContainsKey(subrNumber))
            {
                return;
            }
            firstTimer[subrNumber] = subrNumber;
            byte[] subr = this.currentWrapper.PrintImage(subrNumber);
            if (subr != null)
            {
                this.SplitWindow(subr, activeNode, sessionEnabled, syncObjectID, currentWrapper, firstTimer);
            }

            // Removing the number after the run lets the same subroutine be called again later in
            // sequence.
            firstTimer.Remove(subrNumber);
        }

        /// <summary>
        /// The first value taken chooses the action and the second is discarded. Case 1 starts flex
        /// collection, case 2 moves to the next slot, and case 0 ends it, drawing two curves when
        /// seven points were gathered and passing two values to the second scope.
        /// </summary>
        private void RemoveStore(MemoryScope activeNode, MemoryScope sessionEnabled, MivaFen.Rendering.Core.ExtensibleGraphicPath syncObjectID)
        {
            int flexAction = (int)activeNode.ExitBookmark();
            activeNode.ExitBookmark();

            switch (flexAction)
            {
                case 0:  // flex
                    int num1 = (int)activeNode.ExitBookmark();
                    int num2 = (int)activeNode.ExitBookmark();
                    double hy = activeNode.ExitBookmark();

                    // Curves are drawn only when the slot index has reached exactly 7; otherwise
                    // the collected points are dropped, but the flags are still reset.
                    if (this.containerAvailable == 7)
                    {
                        double dx1 = this.firstWrapper[0].X;
                        double dy1 = this.firstWrapper[0].Y;
                        // The first control offset is the sum of the first two recorded points;
                        // for example (10, 0) and (5, 2) give (15, 2).
                        double dx2 = dx1 + this.firstWrapper[1].X;
                        double dy2 = dy1 + this.firstWrapper[1].Y;
                        double dx3 = this.firstWrapper[2].X;
                        double dy3 = this.firstWrapper[2].Y;
                        double dx4 = this.firstWrapper[3].X;
                        double dy4 = this.firstWrapper[3].Y;
                        syncObjectID.BatchBuildCommand(dx2, dy2, dx3, dy3, dx4, dy4);

                        dx2 = this.firstWrapper[4].X;
                        dy2 = this.firstWrapper[4].Y;
                        dx3 = this.firstWrapper[5].X;
                        dy3 = this.firstWrapper[5].Y;
                        dx4 = this.firstWrapper[6].X;
                        dy4 = this.firstWrapper[6].Y;
                        syncObjectID.BatchBuildCommand(dx2, dy2, dx3, dy3, dx4, dy4);
                    }

                    // Collection ends here, so the move handlers draw normally again.
                    this.lockInstance = false;
                    this.containerAvailable = 0;
                    sessionEnabled.SearchReference(num1);
                    sessionEnabled.SearchReference(num2);
                    break;
                case 1:
                    // Starts collecting at slot 0; the following move handlers record points
                    // instead of moving the path.
                    this.lockInstance = true;
                    this.containerAvailable = 0;
                    break;
                case 2:
                    this.containerAvailable++;
                    break;
                case 3:
                    // Action 3 passes the constant 3 to the second scope.
                    sessionEnabled.SearchReference(3);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Copies one value from sessionEnabled to activeNode, or passes 0 when sessionEnabled has
        /// no entries, so the receiving scope always gets exactly one value.
        /// </summary>
        private void CheckRegistry(MemoryScope activeNode, MemoryScope sessionEnabled)
        {
            if (sessionEnabled.EnableTreeNode > 0)
            {
                double value = sessionEnabled.ExitBookmark();
                activeNode.SearchReference(value);
            }
            else
            {
                activeNode.SearchReference(0);
            }
        }

        /// <summary>
        /// Logical and: gives 1 only when both values are nonzero, otherwise 0.
        /// </summary>
        private void DeployEmulator(MemoryScope activeNode)
        {
            double op2 = activeNode.ExitBookmark();
            double op1 = activeNode.ExitBookmark();
            if (op1 != 0 && op2 != 0)
            {
                activeNode.SearchReference(1);
            }
            else
            {
                activeNode.SearchReference(0);
            }
        }

        /// <summary>
        /// Logical or: gives 1 when either value is nonzero; for example 0 and 3 give 1.
        /// </summary>
        private void JoinTeltanex(MemoryScope activeNode)
        {
            double op2 = activeNode.ExitBookmark();
            double op1 = activeNode.ExitBookmark();
            if (op1 != 0 || op2 != 0)
            {
                activeNode.SearchReference(1);
            }
            else
            {
                activeNode.SearchReference(0);
            }
        }

        /// <summary>
        /// Gives 1 for a zero value and 0 for anything else.
        /// </summary>
        private void RebuildQueue(MemoryScope activeNode)  // not
        {
            double op = activeNode.ExitBookmark();
            if (op != 0)
            {
                activeNode.SearchReference(0);
            }
            else
            {
                activeNode.SearchReference(1);
            }
        }

        /// <summary>
        /// Gives 1 when the two values are exactly equal as doubles, otherwise 0.
        /// </summary>
        private void JoinDisk(MemoryScope activeNode)
        {
            double op2 = activeNode.ExitBookmark();
            double op1 = activeNode.ExitBookmark();
            if (op1 == op2)
            {
                activeNode.SearchReference(1);
            }
            else
            {
                activeNode.SearchReference(0);
            }
        }

        /// <summary>
        /// Takes four values; if the second taken (op1) is less than or equal to the first (op2),
        /// the fourth value is passed on, otherwise the third.
        /// </summary>
        private void AttachPage(MemoryScope activeNode)
        {
            double op2 = activeNode.ExitBookmark();
            double op1 = activeNode.ExitBookmark();
            double v1 = activeNode.ExitBookmark();
            double v2 = activeNode.ExitBookmark();

            if (op1 <= op2)
            {
                activeNode.SearchReference(v2);
            }
            else
            {
                activeNode.SearchReference(v1);
            }
        }

        /// <summary>
        /// The index is taken first and the value second; an index outside 0..63 drops the value.
        /// </summary>
        private void JoinPartition(MemoryScope activeNode)  //store
        {
            int index = (int)activeNode.ExitBookmark();
            double val = activeNode.ExitBookmark();
            if (index >= 0 && index < this.firstTimer.Length)
            {
                this.firstTimer[index] = val;
            }
        }

        /// <summary>
        /// An index outside 0..63 passes nothing back, so the operand count falls by one with no
        /// replacement.
        /// </summary>
        private void RemoveRegistry(MemoryScope activeNode)  //load
        {
            int index = (int)activeNode.ExitBookmark();
            if (index >= 0)
            {
                if (index < this.firstTimer.Length)
                {
                    activeNode.SearchReference(this.firstTimer[index]);
                }
            }
        }

        private void EnableDialog(MemoryScope activeNode)  // abs
        {
            double a = activeNode.ExitBookmark();
            activeNode.SearchReference(Math.Abs(a));
        }

        private void ReplaceAssistant(MemoryScope activeNode)  //add
        {
            double op2 = activeNode.ExitBookmark();
            double op1 = activeNode.ExitBookmark();
            activeNode.SearchReference(op1 + op2);
        }

        private void AttachImage(MemoryScope activeNode) // sub
        {
            double op2 = activeNode.ExitBookmark();
            double op1 = activeNode.ExitBookmark();
            activeNode.SearchReference(op1 - op2);
        }

        /// <summary>
        /// A zero divisor gives 0 instead of an infinity or NaN; otherwise op1 / op2, so 7 and 2
        /// give 3.5.
        /// </summary>
        private void TestSelection(MemoryScope activeNode)  //div
        {
            double op2 = activeNode.ExitBookmark();
            double op1 = activeNode.ExitBookmark();

            if (op2 == 0)
            {
                activeNode.SearchReference(0);
            }
            else
            {
                activeNode.SearchReference(op1 / op2);
            }
        }

        private void ViewControl(MemoryScope activeNode)  // neg
        {
            double a = activeNode.ExitBookmark();
            activeNode.SearchReference(-a);
        }

        /// <summary>
        /// NextDouble is in [0, 1), and the float cast can round it to 1; a zero is replaced by 1,
        /// so the value passed on lies in (0, 1].
        /// </summary>
        private void DetachDevice(MemoryScope activeNode)  //random
        {
            double value = (Single)new Random().NextDouble();
            if (value == 0)
            {
                value = 1;
            }

            activeNode.SearchReference(value);
        }

        private void GenerateTemplate(MemoryScope activeNode)  //mul
        {
            double op2 = activeNode.ExitBookmark();
            double op1 = activeNode.ExitBookmark();
            activeNode.SearchReference(op1 * op2);
        }

        /// <summary>
        /// Negative inputs are clamped to 0 so Math.Sqrt never returns NaN; the result is cast to
        /// float before it is passed on.
        /// </summary>
        private void ResolveConfig(MemoryScope activeNode)  //sqrt
        {
            double a1 = activeNode.ExitBookmark();
            if (a1 < 0)
            {
                a1 = 0;
            }

            activeNode.SearchReference((Single)Math.Sqrt(a1));
        }

        /// <summary>
        /// Takes one value and discards it.
        /// </summary>
        private void Change(MemoryScope activeNode)  //drop
        {
            double op = activeNode.ExitBookmark();
        }

        /// <summary>
        /// Passes the two values back in the order they were taken.
        /// </summary>
        private void BuildAddin(MemoryScope activeNode)  //exch
        {
            double a1 = activeNode.ExitBookmark();
            double a2 = activeNode.ExitBookmark();
            activeNode.SearchReference(a1);
            activeNode.SearchReference(a2);
        }

        /// <summary>
        /// An n outside 0 to EnableTreeNode - 1 becomes 0. The element read is at EnableTreeNode -
        /// n - 1, counted after n itself was taken; with 5 entries and n = 0 that is position 4.
        /// </summary>
        private void IncreaseDevice(MemoryScope activeNode)  //index
        {
            int n = (int)activeNode.ExitBookmark();
            if (n < 0 || n >= activeNode.EnableTreeNode)
            {
                n = 0;
            }
            activeNode.SearchReference(activeNode[activeNode.EnableTreeNode - n - 1]);
        }

        /// <summary>
        /// The first value taken is n and the second the amount; IncreaseDockingPane is called only
        /// for a positive amount.
        /// </summary>
        private void RebuildToolbox(MemoryScope activeNode)  //roll
        {
            int n = (int)activeNode.ExitBookmark();
            int amount = (int)activeNode.ExitBookmark();

            if (amount > 0)
            {
                activeNode.IncreaseDockingPane(amount, n);
            }
        }

        /// <summary>
        /// Whatever QuoteAspect returns from the scope is passed straight back to it through
        /// SearchReference.
        /// </summary>
        private void RebuildMenuItem(MemoryScope activeNode)  //dup
        {
            activeNode.SearchReference(activeNode.QuoteAspect());
        }

    }
}
