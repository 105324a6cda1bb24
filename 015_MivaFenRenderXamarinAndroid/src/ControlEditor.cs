/*
 * Interprets Type 1 font charstrings into outline paths. FindCommand fetches a glyph's bytes from
 * the DiskProvider, resets the per-glyph state and runs PrintImage. PrintImage decodes numbers
 * into one SolutionEventArgs operand stack and sends each operator byte to a private handler,
 * which reads its operands, adds moves, lines or curves to the shared ExtensibleGraphicPath and
 * usually clears the stack. Subroutine calls and seac composition re-enter PrintImage with the
 * same stacks, path and active-subroutine dictionary, while flex points are held in instance
 * fields between callothersubr calls. Finally the path is scaled by the provider's SaveDeployment
 * and added to the returned glyph.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;


#pragma warning disable 1591

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Keeps the interpreter state for one glyph in instance fields, so calls on one instance are
    /// not independent of each other; FindCommand resets that state at the start of each glyph.
    /// </summary>
    internal class ControlEditor
    {
        /// <summary>
        /// Indices of the subroutines that callsubr is currently running; an index is added before
        /// entering and removed on return, so a subroutine that reaches itself again is skipped.
        /// </summary>
        private Dictionary<int, int> versionCache;
        /// <summary>
        /// Nesting depth of seac composition; ToggleBookmark composes nothing once the depth
        /// reaches 8.
        /// </summary>
        private int currentHandler;
        private byte[] activeTimer;
        /// <summary>
        /// Source of glyph charstrings (DeletePane), subroutines (DetachMenu), seac component
        /// charstrings (SortPartition) and the SaveDeployment divisor used for the final scaling.
        /// </summary>
        private DiskProvider optionsCount;
        /// <summary>
        /// Storage slots for the put and get operators; indices outside 0–63 are ignored by both.
        /// </summary>
        private double[] sessionSet;
        /// <summary>
        /// True while a flex sequence is open (othersubr 1 seen, othersubr 0 not yet), which makes
        /// the moveto handlers store points instead of moving the path.
        /// </summary>
        private bool nodeCache;
        /// <summary>
        /// The seven relative points captured during flex, indexed by lineDisposed; othersubr 0
        /// replays them only when the index has reached exactly 7.
        /// </summary>
        private PdfPoint[] lastWrapper;
        /// <summary>
        /// Index of the next flex slot; othersubr 2 advances it, and othersubr 0 and 1 set it back
        /// to 0.
        /// </summary>
        private int lineDisposed;

        /// <summary>
        /// The parameter is the charstring provider and is stored in optionsCount; the buffers hold
        /// 64 storage slots and 7 flex points.
        /// </summary>
        internal ControlEditor(DiskProvider versionCache)
        {
            this.optionsCount = versionCache;
            this.activeTimer = new byte[32];
            this.sessionSet = new double[64];

            this.lastWrapper = new PdfPoint[7];
            this.versionCache = new Dictionary<int,int>();
        }

        /// <summary>
        /// Builds a glyph for the given code; a code of 256 or more, or one for which DeletePane
        /// returns null, yields an empty GlyphDefinition with nothing added to ShowDomain.
        /// </summary>
        internal GlyphDefinition FindCommand(int versionCache, ExtensibleGraphicPath currentHandler)
        {
            GlyphDefinition command = new GlyphDefinition();

            if (versionCache < 256)
            {
                byte[] toolbarCache = this.optionsCount.DeletePane(versionCache);
                if (toolbarCache != null)
                {
                    //reset state for each glyph
                    this.versionCache.Clear();
                    // Seac depth and flex state from the previous glyph must not carry into this
                    // one, so they are zeroed before decoding starts.
                    this.currentHandler = 0;
                    this.nodeCache = false;
                    this.lineDisposed = 0;

                    // RebuildIcon is called on the path before any drawing operator adds to it.
                    currentHandler.RebuildIcon();
                    // methodCollection becomes the operand stack, and serviceCache is the second
                    // stack that callothersubr fills and pop drains.
                    SolutionEventArgs methodCollection = new SolutionEventArgs();
                    SolutionEventArgs serviceCache = new SolutionEventArgs();
                    // Starts at depth 0 and passes this.versionCache as the active-subroutine set
                    // for the whole glyph, nested calls included.
                    this.PrintImage(toolbarCache, 0, methodCollection, serviceCache, currentHandler, this.versionCache);

                    // Uniform scale of 1 / SaveDeployment with no translation; for example a
                    // SaveDeployment of 1000 turns a 500-unit offset into 0.5.
                    PdfMatrix optionsSet = new PdfMatrix(1.0 / this.optionsCount.SaveDeployment, 0, 0, 1.0 / this.optionsCount.SaveDeployment, 0, 0);
                    currentHandler.FindCommand(optionsSet);
                    // The path is added only after FindCommand has applied the matrix, so
                    // ShowDomain receives scaled coordinates.
                    command.ShowDomain.Add(currentHandler.PublishActivity());
                }
            }

            return command;
        }

        /// <summary>
        /// Runs one charstring buffer with the nesting depth, operand stack, second stack, target
        /// path and active-subroutine set. Decoded numbers go to EditComponent, and every other
        /// byte is an operator. A multi-byte number cut off by the end of the buffer clears the
        /// operand stack instead of producing a value.
        /// </summary>
        private void PrintImage(byte[] versionCache, int currentHandler, SolutionEventArgs activeTimer, SolutionEventArgs optionsCount, ExtensibleGraphicPath sessionSet, Dictionary<int, int> nodeCache)
        {
            bool clear = true;

            int code = 0;
            int iTemp;
            double val = 0;

            for(int index = 0; index < versionCache.Length; index++)
            {
                code = versionCache[index];

                // One-byte numbers cover -107 to 107: byte 32 gives -107, 139 gives 0 and 246
                // gives 107.
                if (code >= 32 && code <= 246)
                {
                    val = code - 139;
                    activeTimer.EditComponent(val);
                }
                else if (code >= 247 && code <= 250)   // 2 byte +ve int
                {
                    if (index + 1 < versionCache.Length)
                    {
                        iTemp = versionCache[index + 1];

                        // Positive two-byte form covering 108 to 1131: bytes 247,0 give 108, and
                        // 250,255 give 3*256 + 255 + 108 = 1131.
                        val = ((code - 247) * 256) + iTemp + 108;
                        activeTimer.EditComponent(val);

                        // Skips the second byte so it is not read again as an operator.
                        index++;
                    }
                    else
                    {
                        // With no second byte left, the stack is cleared and decoding of this
                        // buffer stops.
                        activeTimer.PrintImage();
                        break;
                    }
                }
                else if (code >= 251 && code <= 254)   // 2 byte -ve int
                {
                    if (index + 1 < versionCache.Length)
                    {
                        iTemp = versionCache[index + 1];

                        // Negative mirror of the form above: 251,0 gives -108, and 254,255 gives
                        // -1131.
                        val = (-(code - 251) * 256) - iTemp - 108;
                        activeTimer.EditComponent(val);

                        index++;
                    }
                    else
                    {
                        activeTimer.PrintImage();
                        break;
                    }
                }
                else
                {
                    // Operators 0–31 and the 255 number prefix; unknown codes are skipped without
                    // touching the stack.
                    switch (code)
                    {
                        /* hstem */
                        case 1:

                            this.TestAction(activeTimer);
                            break;

                        // no op
                        case 2: // reserved
                        case 15: // reserved
                        case 16: // reserved
                        case 17: // reserved
                        case 19: // reserved
                        case 20: // reserved
                        case 23: // reserved
                        case 24: // reserved
                        case 25: // reserved
                        case 26: // reserved
                        case 27: // reserved
                        case 29: // reserved
                            break;

                        /* vstem */
                        case 3:

                            this.OpenPackage(activeTimer);
                            break;

                        /* vmoveto */
                        case 4:

                            this.ReduceIcon(activeTimer, sessionSet, ref clear);
                            break;

                        /* rlineto */
                        case 5:

                            this.ViewLine(activeTimer, sessionSet);
                            break;

                        /* hlineto */
                        case 6:

                            this.SortClient(activeTimer, sessionSet);
                            break;

                        /* vlineto */
                        case 7:

                            this.PrintTreeNode(activeTimer, sessionSet);
                            break;

                        /* rrcurveto */
                        case 8:

                            this.RebuildToolbox(activeTimer, sessionSet);
                            break;

                        /* closepath */
                        case 9:

                            this.RebuildGroup(activeTimer, sessionSet);
                            break;

                        /* callsubr */
                        case 10:

                            this.DeployBuilder(currentHandler, activeTimer, optionsCount, sessionSet, nodeCache);
                            break;

                        /* return */
                        case 11:

                            this.FindToolbar();
                            break;

                        /* escape */
                        case 12:
                            // The byte after 12 is the sub-code; the index++ below consumes it
                            // whatever its value, unknown sub-codes included.
                            if (index + 1 < versionCache.Length)
                            {
                                int temp = versionCache[index + 1];

                                switch (temp)
                                {
                                    /* vstem3 */
                                    case 1:

                                        this.RebuildIcon(activeTimer);
                                        break;

                                    /* hstem3 */
                                    case 2:

                                        this.FindDisk(activeTimer);
                                        break;

                                    /* seac */
                                    case 6:

                                        this.ToggleBookmark(activeTimer, optionsCount, sessionSet, nodeCache);
                                        break;

                                    /* sbw */
                                    case 7:

                                        this.UncheckPane(activeTimer, sessionSet);
                                        break;

                                    /* div */
                                    case 12:

                                        this.EditDirectory(activeTimer);
                                        break;

                                    /* callothersubr */
                                    case 16:

                                        this.ConnectActivator(activeTimer, optionsCount, sessionSet);
                                        break;

                                    /* pop */
                                    case 17:

                                        this.SaveXmlFile(activeTimer, optionsCount);
                                        break;

                                    /* setcurrentpoint */
                                    case 33:

                                        this.CloneDomain(activeTimer, sessionSet);
                                        break;

                                    default:
                                        break;
                                }

                                index++;
                            }
                            else
                            {
                                // A trailing 12 with no sub-code only clears the stack; the loop
                                // then ends because the index is already at the last byte.
                                activeTimer.PrintImage();
                            }
                            break;

                        /* hsbw */
                        case 13:

                            this.SplitXmlFile(activeTimer, sessionSet);
                            break;

                        /* endchar */
                        case 14:

                            this.ViewResource(activeTimer, sessionSet);
                            break;

                        // Handled exactly like code 1.
                        case 18:

                            this.TestAction(activeTimer);
                            break;

                        /* rmoveto */
                        case 21:

                            this.SortResource(activeTimer, sessionSet, ref clear);
                            break;

                        /* hmoveto */
                        case 22:

                            this.CleanMethod(activeTimer, sessionSet, ref clear);
                            break;

                        /* shortint */
                        case 28:
                            if (index + 2 < versionCache.Length)
                            {
                                // Two bytes, big-endian, read as a signed 16-bit value; for
                                // example 0xFF,0x38 gives -200.
                                val = (short)((versionCache[index + 1] << 8) + versionCache[index + 2]);
                                activeTimer.EditComponent(val);

                                index += 2;
                            }
                            else
                            {
                                activeTimer.PrintImage();
                            }
                            break;

                        /* vhcurveto */
                        case 30:

                            this.DisposeActivity(activeTimer, sessionSet);
                            break;

                        /* hvcurveto */
                        case 31:

                            this.UncheckActivator(activeTimer, sessionSet);
                            break;

                        /* 4 byte int */
                        case 255:
                            if (index + 4 < versionCache.Length)
                            {
                                // Four bytes, big-endian, combined in a 32-bit int, so a first
                                // byte of 128 or more gives a negative value; 0,0,1,0 gives 256.
                                val = (versionCache[index + 1] << 24) + (versionCache[index + 2] << 16) + (versionCache[index + 3] << 8) + versionCache[index + 4];
                                activeTimer.EditComponent(val);

                                index += 4;
                            }
                            else
                            {
                                // The index is not advanced, so any remaining bytes are then
                                // decoded as ordinary codes.
                                activeTimer.PrintImage();
                            }
                            break;

                        default:
                            break;
                    }
                }
            }
        }

        // hstem
        private void TestAction(SolutionEventArgs versionCache)
        {
            // Reads the two stem operands and clears the stack; no hint is recorded and nothing is
            // drawn.
            double upHsumValue = versionCache.UpdateQueue();    //UpHSum
            double downHsumValue = versionCache.UpdateQueue();    //DownHSum

            versionCache.PrintImage();
        }

        // hstem3
        private void FindDisk(SolutionEventArgs versionCache)
        {
            // Consumes six operands and clears the stack; nothing reaches the path.
            double dx1 = versionCache.UpdateQueue();
            double dy1 = versionCache.UpdateQueue();

            double dx2 = versionCache.UpdateQueue();
            double dy2 = versionCache.UpdateQueue();

            double dx3 = versionCache.UpdateQueue();
            double dy3 = versionCache.UpdateQueue();

            versionCache.PrintImage();
        }

        // vstem
        private void OpenPackage(SolutionEventArgs versionCache)
        {
            // DisconnectCommand and RemoveServer also call this to consume a pending stem pair.
            double leftVsumValue = versionCache.UpdateQueue();    //leftVSum
            double rightVsumValue = versionCache.UpdateQueue();    //rightVSum

            versionCache.PrintImage();
        }

        // vstem3
        private void RebuildIcon(SolutionEventArgs versionCache)
        {
            // Consumes six operands and clears the stack; nothing reaches the path.
            double x1d = versionCache.UpdateQueue();
            double y1d = versionCache.UpdateQueue();

            double x2d = versionCache.UpdateQueue();
            double y2d = versionCache.UpdateQueue();

            double x3d = versionCache.UpdateQueue();
            double y3d = versionCache.UpdateQueue();

            versionCache.PrintImage();
        }

        private int DisconnectCommand(SolutionEventArgs versionCache, ref int currentHandler, ref bool activeTimer)
        {
            // Returns ((n - 1) / 8) + 1 for a positive count n in the ref int, one per started
            // group of eight: 1–8 give 1, 9 gives 2, and 0 or less gives 0. If operands are
            // present, a stem pair is consumed first, and the stack is cleared in every case.
            int version = 0;

            if (versionCache.ChangePage > 0)
            {
                this.OpenPackage(versionCache);
            }

            if (currentHandler > 0)
            {
                version = ((currentHandler - 1) / 8) + 1;
            }

            versionCache.PrintImage();

            return version;
        }

        private int RemoveServer(SolutionEventArgs versionCache, ref int currentHandler, ref bool activeTimer)
        {
            // Same computation and stack handling as DisconnectCommand.
            int version = 0;

            if (versionCache.ChangePage > 0)
            {
                this.OpenPackage(versionCache);
            }

            if (currentHandler > 0)
            {
                version = ((currentHandler - 1) / 8) + 1;
            }

            versionCache.PrintImage();

            return version;
        }

        // setcurrentpoint
        private void CloneDomain(SolutionEventArgs versionCache, ExtensibleGraphicPath currentHandler)
        {
            // Reads two operands and discards them; the path is not changed.
            double x1 = versionCache.UpdateQueue();
            double x2 = versionCache.UpdateQueue();

            versionCache.PrintImage();
        }

        // hsbw
        private void SplitXmlFile(SolutionEventArgs versionCache, ExtensibleGraphicPath currentHandler)
        {
            // Reads two operands and passes the second one read, with 0, to the path's
            // SplitXmlFile; the first is dropped.
            double dx1 = versionCache.UpdateQueue();
            double dx6 = versionCache.UpdateQueue();

            currentHandler.SplitXmlFile(dx6, 0);

            versionCache.PrintImage();
        }

        // sbw
        private void UncheckPane(SolutionEventArgs versionCache, ExtensibleGraphicPath currentHandler)
        {
            // Reads four operands and passes the fourth and third read, in that order, to
            // SplitXmlFile; the first two are dropped.
            double dx1 = versionCache.UpdateQueue();
            double dy1 = versionCache.UpdateQueue();

            double dx6 = versionCache.UpdateQueue();
            double dx5 = versionCache.UpdateQueue();

            currentHandler.SplitXmlFile(dx5, dx6);

            versionCache.PrintImage();
        }

        // rmoveto
        private void SortResource(SolutionEventArgs versionCache, ExtensibleGraphicPath currentHandler, ref bool activeTimer)
        {
            // While flex is open and the slot index is 0–6, the point goes into lastWrapper and
            // the path does not move; an index of 7 or more falls through to a real move.
            double dx = versionCache.UpdateQueue();
            double dy = versionCache.UpdateQueue();

            if (nodeCache && lineDisposed >= 0 && lineDisposed < 7)
            {
                //store for later
                lastWrapper[lineDisposed] = new PdfPoint();
                lastWrapper[lineDisposed].X = dy;
                lastWrapper[lineDisposed].Y = dx;
            }
            else
            {
                currentHandler.CleanMethod(dy, dx);
            }

            versionCache.PrintImage();
        }

        // hmoveto
        private void CleanMethod(SolutionEventArgs versionCache, ExtensibleGraphicPath currentHandler, ref bool activeTimer)
        {
            // Move with a zero vertical component, using the same flex capture rule as
            // SortResource.
            double dx = versionCache.UpdateQueue();

            if (nodeCache && lineDisposed >= 0 && lineDisposed < 7)
            {
                //store for later
                lastWrapper[lineDisposed] = new PdfPoint();
                lastWrapper[lineDisposed].X = (float)dx;
                lastWrapper[lineDisposed].Y = 0;
            }
            else
            {
                currentHandler.CleanMethod(dx, 0);
            }

            versionCache.PrintImage();
        }

        // vmoveto
        private void ReduceIcon(SolutionEventArgs versionCache, ExtensibleGraphicPath currentHandler, ref bool activeTimer)
        {
            // Move with a zero horizontal component, using the same flex capture rule.
            double dy = versionCache.UpdateQueue();

            if (nodeCache && lineDisposed >= 0 && lineDisposed < 7)
            {
                //store for flex
                lastWrapper[lineDisposed] = new PdfPoint();
                lastWrapper[lineDisposed].X = 0;
                lastWrapper[lineDisposed].Y = dy;
            }
            else
            {
                currentHandler.CleanMethod(0, dy);
            }

            versionCache.PrintImage();
        }

        // rlineto
        private void ViewLine(SolutionEventArgs versionCache, ExtensibleGraphicPath currentHandler)
        {
            // Draws one relative line from two operands, then clears the stack.
            double dx = versionCache.UpdateQueue();
            double dy = versionCache.UpdateQueue();

            currentHandler.ViewLine(dy, dx);
            versionCache.PrintImage();
        }

        // hlineto
        private void SortClient(SolutionEventArgs versionCache, ExtensibleGraphicPath currentHandler)
        {
            // Line with a zero vertical component, then clears the stack.
            double dx = versionCache.UpdateQueue();

            currentHandler.ViewLine(dx, 0);
            versionCache.PrintImage();
        }

        // vlineto
        private void PrintTreeNode(SolutionEventArgs versionCache, ExtensibleGraphicPath currentHandler)
        {
            // Line of dy with a zero horizontal component.
            double dy = versionCache.UpdateQueue();

            currentHandler.ViewLine(0, dy);
        }

        // rrcurveto
        private void RebuildToolbox(SolutionEventArgs versionCache, ExtensibleGraphicPath currentHandler)
        {
            // The six values come off the top first and are therefore named in reverse;
            // RegisterWindow receives them in charstring order, d1 to d6.
            double d6 = versionCache.UpdateQueue();
            double d5 = versionCache.UpdateQueue();
            double d4 = versionCache.UpdateQueue();
            double d3 = versionCache.UpdateQueue();
            double d2 = versionCache.UpdateQueue();
            double d1 = versionCache.UpdateQueue();

            currentHandler.RegisterWindow(d1, d2, d3, d4, d5, d6);
            versionCache.PrintImage();
        }

        // rcurveline
        private void RegisterWindow(SolutionEventArgs versionCache, ExtensibleGraphicPath currentHandler)
        {
            double dxLine, dyLine;

            // Takes curves of six values while eight or more remain, leaving exactly two for the
            // closing line; with 14 operands the loop runs twice and then one line is drawn.
            while (versionCache.ChangePage >= 8)
            {
                double dx1 = versionCache.FindCommand();
                double dy1 = versionCache.FindCommand();
                double dx2 = versionCache.FindCommand();
                double dy2 = versionCache.FindCommand();
                double dx3 = versionCache.FindCommand();
                double dy3 = versionCache.FindCommand();

                currentHandler.RegisterWindow(dx1, dy1, dx2, dy2, dx3, dy3);
            }

            dxLine = versionCache.FindCommand();
            dyLine = versionCache.FindCommand();

            currentHandler.ViewLine(dxLine, dyLine);

            versionCache.PrintImage();
        }

        // rlinecurve
        private void RegisterContext(SolutionEventArgs versionCache, ExtensibleGraphicPath currentHandler)
        {
            double dx1, dy1, dx2, dy2, dx3, dy3;

            // Takes lines of two values while eight or more remain, leaving six for the final
            // curve; 10 operands give two lines (10 to 8 to 6) and then one curve.
            while (versionCache.ChangePage >= 8)
            {
                double dxLine = versionCache.FindCommand();
                double dyLine = versionCache.FindCommand();

                currentHandler.ViewLine(dxLine, dyLine);
            }

            dx1 = versionCache.FindCommand();
            dy1 = versionCache.FindCommand();
            dx2 = versionCache.FindCommand();
            dy2 = versionCache.FindCommand();
            dx3 = versionCache.FindCommand();
            dy3 = versionCache.FindCommand();

            currentHandler.RegisterWindow(dx1, dy1, dx2, dy2, dx3, dy3);

            versionCache.PrintImage();
        }

        // vvcurveto
        private void PublishActivity(SolutionEventArgs versionCache, ExtensibleGraphicPath currentHandler)
        {
            double dxValue = 0;
            // An odd count means an extra leading horizontal offset that applies only to the first
            // curve before dxValue is zeroed; 5 operands give one curve that starts with that
            // offset.
            if(versionCache.ChangePage % 2 == 1) // odd number
            {
                dxValue = versionCache.FindCommand();   //dxA
            }

            // Each group of four draws a curve with no horizontal change in its last segment.
            while (versionCache.ChangePage >= 4)
            {
                double dyA = versionCache.FindCommand();
                double dxB = versionCache.FindCommand();
                double dyB = versionCache.FindCommand();
                double dyC = versionCache.FindCommand();

                currentHandler.RegisterWindow(dxValue, dyA, dxB, dyB, 0, dyC);

                dxValue = 0;
            }

            versionCache.PrintImage();
        }

        // hhcurveto
        private void ReducePackage(SolutionEventArgs versionCache, ExtensibleGraphicPath currentHandler)
        {
            double dyValue = 0;
            // An odd count means an extra leading vertical offset for the first curve only; each
            // following group of four draws a curve that ends with no vertical change.
            if (versionCache.ChangePage % 2 == 1) // odd number
            {
                dyValue = versionCache.FindCommand();   //dyA
            }

            while (versionCache.ChangePage >= 4)
            {
                double dxA = versionCache.FindCommand();
                double dxB = versionCache.FindCommand();
                double dyB = versionCache.FindCommand();
                double dxC = versionCache.FindCommand();

                currentHandler.RegisterWindow(dxA, dyValue, dxB, dyB, dxC, 0);

                dyValue = 0;
            }

            versionCache.PrintImage();
        }

        // vhcurveto
        private void DisposeActivity(SolutionEventArgs versionCache, ExtensibleGraphicPath currentHandler)
        {
            // Four operands, named in reverse because they come off the top first: the curve
            // starts vertical and ends horizontal.
            double dx3 = versionCache.UpdateQueue();
            double dy2 = versionCache.UpdateQueue();
            double dx2 = versionCache.UpdateQueue();
            double dy1 = versionCache.UpdateQueue();

            currentHandler.RegisterWindow(0, dy1, dx2, dy2, dx3, 0);

            versionCache.PrintImage();
        }

        // hvcurveto
        private void UncheckActivator(SolutionEventArgs versionCache, ExtensibleGraphicPath currentHandler)
        {
            // Mirror of DisposeActivity: the curve starts horizontal and ends vertical.
            double dy3 = versionCache.UpdateQueue();
            double dy2 = versionCache.UpdateQueue();
            double dx2 = versionCache.UpdateQueue();
            double dx1 = versionCache.UpdateQueue();

            currentHandler.RegisterWindow(dx1, 0, dx2, dy2, 0, dy3);

            versionCache.PrintImage();
        }

        // flex
        private void FreeTreeNode(SolutionEventArgs versionCache, ExtensibleGraphicPath currentHandler)
        {
            double dx1, dy1, dx2, dy2, dx3, dy3;

            // Twelve operands, taken in charstring order, form two consecutive curves.
            dx1 = versionCache.FindCommand();
            dy1 = versionCache.FindCommand();
            dx2 = versionCache.FindCommand();
            dy2 = versionCache.FindCommand();
            dx3 = versionCache.FindCommand();
            dy3 = versionCache.FindCommand();

            currentHandler.RegisterWindow(dx1, dy1, dx2, dy2, dx3, dy3);

            dx1 = versionCache.FindCommand();
            dy1 = versionCache.FindCommand();
            dx2 = versionCache.FindCommand();
            dy2 = versionCache.FindCommand();
            dx3 = versionCache.FindCommand();
            dy3 = versionCache.FindCommand();

            currentHandler.RegisterWindow(dx1, dy1, dx2, dy2, dx3, dy3);

            versionCache.PrintImage();
        }

        // hflex
        private void ExitAssembly(SolutionEventArgs versionCache, ExtensibleGraphicPath currentHandler)
        {
            double dx1, dx2, dy2, dx3, dx4, dx5, dx6;

            // Seven operands: the first curve rises by dy2 and the second has no vertical offsets,
            // so both start and end horizontally.
            dx1 = versionCache.FindCommand();
            dx2 = versionCache.FindCommand();
            dy2 = versionCache.FindCommand();
            dx3 = versionCache.FindCommand();
            dx4 = versionCache.FindCommand();
            dx5 = versionCache.FindCommand();
            dx6 = versionCache.FindCommand();

            currentHandler.RegisterWindow(dx1, 0, dx2, dy2, dx3, 0);
            currentHandler.RegisterWindow(dx4, 0, dx5, 0, dx6, 0);

            versionCache.PrintImage();
        }

        // flex1
        private void EditTeltanex(SolutionEventArgs versionCache, ExtensibleGraphicPath currentHandler)
        {
            double dx1, dy1, dx2, dy2, dx3, dy3, dx4, dy4, dx5, dy5;                    
            double dLast;

            dx1 = versionCache.FindCommand();
            dy1 = versionCache.FindCommand();
            dx2 = versionCache.FindCommand();
            dy2 = versionCache.FindCommand();
            dx3 = versionCache.FindCommand();
            dy3 = versionCache.FindCommand();
            dx4 = versionCache.FindCommand();
            dy4 = versionCache.FindCommand();
            dx5 = versionCache.FindCommand();
            dy5 = versionCache.FindCommand();

            // The sums decide the axis of the last value; for example sums of 50 and 10 make dLast
            // the horizontal offset dx6, with dy6 left at 0.
            double sumX = dx1 + dx2 + dx3 + dx4 + dx5;
            double sumY = dy1 + dy2 + dy3 + dy4 + dy5;

            dLast = versionCache.FindCommand();
            double dx6 = 0;
            double dy6 = 0;

            if (Math.Abs(sumX) > Math.Abs(sumY))
            {
                dx6 = dLast;
            }
            else // = or >
            {
                dy6 = dLast;
            }

            currentHandler.RegisterWindow(dx1, dy1, dx2, dy2, dx3, dy3);
            currentHandler.RegisterWindow(dx4, dy4, dx5, dy5, dx6, dy6);

            versionCache.PrintImage();
        }

        // hflex1
        private void ExitSolution(SolutionEventArgs versionCache, ExtensibleGraphicPath currentHandler)
        {
            // Nine operands: dy3, dy4 and dy6 are zero, so the join between the two curves and the
            // end of the second are horizontal.
            double dx1 = versionCache.FindCommand();
            double dy1 = versionCache.FindCommand();
            double dx2 = versionCache.FindCommand();
            double dy2 = versionCache.FindCommand();
            double dx3 = versionCache.FindCommand();

            double dx4 = versionCache.FindCommand();
            double dx5 = versionCache.FindCommand();
            double dy5 = versionCache.FindCommand();
            double dx6 = versionCache.FindCommand();

            currentHandler.RegisterWindow(dx1, dy1, dx2, dy2, dx3, 0);
            currentHandler.RegisterWindow(dx4, 0, dx5, dy5, dx6, 0);

            versionCache.PrintImage();
        }

        // closepath
        private void RebuildGroup(SolutionEventArgs versionCache, ExtensibleGraphicPath currentHandler)
        {
            // Closes the current subpath through PrintDockingPane; the operand stack is not
            // cleared.
            currentHandler.PrintDockingPane();
        }

        // endchar
        private void ViewResource(SolutionEventArgs versionCache, ExtensibleGraphicPath currentHandler)
        {
            // Makes the same path call as closepath; the decoding loop continues if more bytes
            // follow.
            currentHandler.PrintDockingPane();
        }

        // seac
        private void ToggleBookmark(SolutionEventArgs versionCache, SolutionEventArgs currentHandler, ExtensibleGraphicPath activeTimer, Dictionary<int, int> optionsCount)
        {
            // The depth counter goes up before the check, and at 8 or more nothing is composed;
            // FindCommand resets it for each glyph.
            this.currentHandler++;
            if (this.currentHandler >= 8)
            {
                return;
            }

            byte[] callCache, returnCache;
            double arg0, arg1;
            // Reads two offsets and two character codes from the operands and looks up the two
            // component charstrings.
            this.ShowNetwork(versionCache, out callCache, out returnCache, out arg0, out arg1);

            if (callCache != null && returnCache != null)
            {
                // Both lookups must succeed. returnCache (from the third value read) is rendered
                // first, then UncheckPane receives the two offsets, then callCache (from the
                // fourth value read) is rendered into the same path and stacks.
                this.PrintImage(returnCache, 0, versionCache, currentHandler, activeTimer, optionsCount);
                activeTimer.UncheckPane(arg0, arg1);

                this.PrintImage(callCache, 0, versionCache, currentHandler, activeTimer, optionsCount);
            }

            // Restores the depth after composition so sibling seac calls see the same level.
            this.currentHandler--;
        }

        private void ShowNetwork(SolutionEventArgs versionCache, out byte[] currentHandler, out byte[] activeTimer, out double optionsCount, out double sessionSet)
        {
            int arg0 = 0;
            int arg1 = 0;
            // The defaults are zero offsets and null buffers; ToggleBookmark treats null buffers
            // as nothing to compose, which is the result for fewer than four operands.
            optionsCount = sessionSet = 0;
            currentHandler = activeTimer = null;

            if (versionCache.ChangePage >= 4)
            {
                // With five operands, one value is dropped before the four are taken.
                while (versionCache.ChangePage >= 5)
                {
                    // ignore leading args, keep the last four
                    double dArg = versionCache.FindCommand();
                }
                optionsCount = versionCache.FindCommand(); // delta arg0
                sessionSet = versionCache.FindCommand(); // delta arg1
                arg1 = (int)versionCache.FindCommand();
                arg0 = (int)versionCache.FindCommand();
                // Both codes are truncated to int before the SortPartition lookup.
                activeTimer = this.optionsCount.SortPartition(arg1);

                currentHandler = this.optionsCount.SortPartition(arg0);
            }
        }

        // return
        private void FindToolbar()
        {
        }

        // callsubr
        private void DeployBuilder(int versionCache, SolutionEventArgs currentHandler, SolutionEventArgs activeTimer, ExtensibleGraphicPath optionsCount, Dictionary<int, int> sessionSet)
        {
            // The subroutine index is the top operand, truncated to int.
            int glyphEntries = (int)currentHandler.UpdateQueue();

            //Circular subroutine call?
            if (sessionSet.ContainsKey(glyphEntries))
            {
                //Circular subroutine reference
                //Pop the call and return the stack
                return;
            }

            // Marking before recursion makes any nested callsubr to the same index, at any depth,
            // return at once.
            sessionSet[glyphEntries] = glyphEntries;
            // A null from DetachMenu skips execution, but the index is still removed below.
            byte[] toolbarCache = this.optionsCount.DetachMenu(glyphEntries);
            if (toolbarCache != null)
            {
                // The same stacks are passed through, so operands left by the subroutine stay
                // available to the caller.
                this.PrintImage(toolbarCache, versionCache, currentHandler, activeTimer, optionsCount, sessionSet);
            }

            //we can allow the glyph to call the same subroutine again once we are done 
            bool test = sessionSet.Remove(glyphEntries);
        }

        // callothersubr
        private void ConnectActivator(SolutionEventArgs versionCache, SolutionEventArgs currentHandler, ExtensibleGraphicPath activeTimer)
        {
            // The first value read selects the case and the second is read as a count; values
            // other than 0–3 only consume these two.
            int initialClose = (int)versionCache.UpdateQueue();
            int index = (int)versionCache.UpdateQueue();

            switch (initialClose)
            {
                case 0:
                    // Case 0 reads three more values and later pushes two of them onto the second
                    // stack for following pop operators.
                    int windowCollection = (int)versionCache.UpdateQueue();
                    int endTo = (int)versionCache.UpdateQueue();
                    double lastEntry = versionCache.UpdateQueue();

                    // Replays only when all seven slots were filled; the second point of the first
                    // curve is slot 0 plus slot 1, and every other slot is used as stored.
                    if (this.lineDisposed == 7)
                    {
                        //replay flex command to draw curve
                        double x1 = this.lastWrapper[0].X;
                        double y1 = this.lastWrapper[0].Y;
                        double x2 = x1 + this.lastWrapper[1].X;
                        double y2 = y1 + this.lastWrapper[1].Y;
                        double x3 = this.lastWrapper[2].X;
                        double y3 = this.lastWrapper[2].Y;
                        double x4 = this.lastWrapper[3].X;
                        double y4 = this.lastWrapper[3].Y;
                        activeTimer.RegisterWindow(x2, y2, x3, y3, x4, y4);

                        x1 = this.lastWrapper[4].X;
                        y1 = this.lastWrapper[4].Y;
                        x2 = this.lastWrapper[5].X;
                        y2 = this.lastWrapper[5].Y;
                        x3 = this.lastWrapper[6].X;
                        y3 = this.lastWrapper[6].Y;
                        activeTimer.RegisterWindow(x1, y1, x2, y2, x3, y3);
                    }

                    //reset state
                    this.nodeCache = false;
                    // Flex mode ends here whether or not a curve was drawn.
                    this.lineDisposed = 0;

                    currentHandler.EditComponent(windowCollection);
                    currentHandler.EditComponent(endTo);
                    break;

                case 1:

                    // Opens flex, so the moveto handlers write into slot 0 until othersubr 2
                    // advances the index.
                    this.nodeCache = true;
                    this.lineDisposed = 0;
                    break;

                case 2:

                    // Moves to the next flex slot; once the index passes 6, the moveto handlers
                    // move the path again.
                    this.lineDisposed++;
                    break;

                case 3:

                    // Puts 3 on the second stack so that a following pop returns it.
                    currentHandler.EditComponent(3);
                    break;
            }
        }

        // pop
        private void SaveXmlFile(SolutionEventArgs versionCache, SolutionEventArgs currentHandler)
        {
            // Moves one value from the second stack to the operand stack; when the second stack is
            // empty it pushes 0, so pop always yields a value.
            if (currentHandler.ChangePage > 0)
            {
                double closeHandler = currentHandler.UpdateQueue();
                versionCache.EditComponent(closeHandler);
            }
            else
            {
                versionCache.EditComponent(0);
            }
        }

        // and
        private void ExitDialog(SolutionEventArgs versionCache)
        {
            // Logical and: pushes 1.0 only when both popped values are nonzero, otherwise 0.0.
            double right = versionCache.UpdateQueue();
            double left = versionCache.UpdateQueue();

            if (left != 0 && right != 0)
                versionCache.EditComponent(1.0);
            else
                versionCache.EditComponent(0.0);
        }

        // or
        private void ListControl(SolutionEventArgs versionCache)
        {
            // Logical or: pushes 1.0 when either popped value is nonzero.
            double right = versionCache.UpdateQueue();
            double left = versionCache.UpdateQueue();

            if (left != 0 || right != 0)
                versionCache.EditComponent(1.0);
            else
                versionCache.EditComponent(0.0);
        }

        // not
        private void DeployStore(SolutionEventArgs versionCache)
        {
            // Logical not: a nonzero value gives 0.0, and zero gives 1.0.
            double notAreTwoOrMoreNonZero = versionCache.UpdateQueue();

            if (notAreTwoOrMoreNonZero != 0)
                versionCache.EditComponent(0.0);
            else
                versionCache.EditComponent(1.0);
        }

        // =
        private void ToggleAddin(SolutionEventArgs versionCache)
        {
            // Exact double comparison; pushes 1.0 on equality, else 0.0.
            double op2 = versionCache.UpdateQueue();
            double op1 = versionCache.UpdateQueue();

            if (op1 == op2)
                versionCache.EditComponent(1.0);
            else
                versionCache.EditComponent(0.0);
        }

        // ifelse
        private void PublishForm(SolutionEventArgs versionCache)
        {
            // Pops four values and pushes s1 when v1 <= v2, else s2; with s1=10, s2=20, v1=3 and
            // v2=5 it pushes 10.
            double v2 = versionCache.UpdateQueue();
            double v1 = versionCache.UpdateQueue();
            double s2 = versionCache.UpdateQueue();
            double s1 = versionCache.UpdateQueue();

            if (v1 <= v2)
                versionCache.EditComponent(s1);
            else
                versionCache.EditComponent(s2);
        }

        // put
        private void EnableVector(SolutionEventArgs versionCache)
        {
            // Stores the value into sessionSet; an out-of-range index drops the value.
            int index = (int)versionCache.UpdateQueue();
            double value = versionCache.UpdateQueue();

            if (index >= 0 && index < this.sessionSet.Length)
            {
                this.sessionSet[index] = value;
            }
        }

        // get
        private void ReplaceAddin(SolutionEventArgs versionCache)
        {
            // Pushes the stored slot; an out-of-range index pushes nothing, which leaves the stack
            // one shorter.
            int index = (int)versionCache.UpdateQueue();

            if (index >= 0 && index < this.sessionSet.Length)
            {
                versionCache.EditComponent(this.sessionSet[index]);
            }
        }

        private void SplitTreeNode(SolutionEventArgs versionCache)
        {
            // Replaces the top value with its absolute value.
            double first = versionCache.UpdateQueue();
            versionCache.EditComponent(Math.Abs(first));
        }

        private void DeployToolbar(SolutionEventArgs versionCache)
        {
            // Replaces the top two values with their sum.
            double op2 = versionCache.UpdateQueue();
            double op1 = versionCache.UpdateQueue();
            versionCache.EditComponent(op1 + op2);
        }

        private void PublishFunction(SolutionEventArgs versionCache)
        {
            // op2 was on top, so pushing 7 and then 2 gives 7 - 2 = 5.
            double op2 = versionCache.UpdateQueue();
            double op1 = versionCache.UpdateQueue();
            versionCache.EditComponent(op1 - op2);
        }

        private void EditDirectory(SolutionEventArgs versionCache)
        {
            // Pushing 7 and then 2 gives 3.5; a zero denominator pushes 0 instead of dividing.
            double denominator = versionCache.UpdateQueue();
            double numerator = versionCache.UpdateQueue();

            if (denominator != 0.0)
                versionCache.EditComponent(numerator / denominator);
            else
                versionCache.EditComponent(0);
        }

        private void CloseSelection(SolutionEventArgs versionCache)
        {
            // Replaces the top value with its negation.
            double first = versionCache.UpdateQueue();
            versionCache.EditComponent(-first);
        }

        private void BuildWindow(SolutionEventArgs versionCache)
        {
            // A new Random is created on every call; the value is rounded to float, and a 0
            // becomes 1.0, so the result lies in (0, 1].
            Random rand = new Random();
            double result = (float)rand.NextDouble();

            if (result == 0)
            {
                result = 1.0;
            }

            versionCache.EditComponent(result);
        }

        private void FindSolution(SolutionEventArgs versionCache)
        {
            // Replaces the top two values with their product.
            double operand2 = versionCache.UpdateQueue();
            double operand1 = versionCache.UpdateQueue();
            versionCache.EditComponent(operand1 * operand2);
        }

        private void EditImage(SolutionEventArgs versionCache)
        {
            // Negative inputs are clamped to 0 before the square root, and the result is rounded
            // to float precision.
            double value = versionCache.UpdateQueue();

            if (value < 0)
            {
                value = 0;
            }

            versionCache.EditComponent((float)Math.Sqrt(value));
        }

        private void RemoveNetwork(SolutionEventArgs versionCache)
        {
            // Discards the top value.
            double first = versionCache.UpdateQueue();
        }

        private void AllocateProcess(SolutionEventArgs versionCache)
        {
            // Pops two values and pushes them back in the order read, which swaps the top two.
            double value = versionCache.UpdateQueue();
            double count = versionCache.UpdateQueue();

            versionCache.EditComponent(value);
            versionCache.EditComponent(count);
        }

        private void ExtractCondition(SolutionEventArgs versionCache)
        {
            // Copies the value at the given depth below the top (0 = top); an out-of-range depth
            // becomes 0. With four values left after the pop, an index of 1 reads position 4 - 1 -
            // 1 = 2, the second from the top.
            int index = (int)versionCache.UpdateQueue();

            if (index < 0 || index >= versionCache.ChangePage)
            {
                index = 0;
            }

            double index__ = versionCache[versionCache.ChangePage - index - 1];
            versionCache.EditComponent(index__);
        }

        private void DeployOutline(SolutionEventArgs versionCache)
        {
            // Pops two values and calls FindDisk only when the second one read is positive;
            // otherwise both are simply dropped.
            int v2 = (int)versionCache.UpdateQueue();
            int j = (int)versionCache.UpdateQueue();

            if (j > 0)
            {
                versionCache.FindDisk(j, v2);
            }
        }

        private void RegisterDrive(SolutionEventArgs versionCache)
        {
            // Pushes the value that PrintDockingPane on the stack returns.
            versionCache.EditComponent(versionCache.PrintDockingPane());
        }
    }
}
