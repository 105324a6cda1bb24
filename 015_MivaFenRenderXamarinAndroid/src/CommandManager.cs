/*
 * Interprets byte programs in the Type 1 charstring encoding for one glyph and builds a path from
 * them. BuildAspect fetches a glyph's bytes from the EditorTable, resets the per-glyph state and
 * passes them to EditPartition. EditPartition turns operand bytes into numbers on a work queue and
 * sends each operator byte to a private handler, which takes operands and adds moves, lines and
 * curves to an ExtensibleGraphicPath. Subroutine calls and escape 12 6 re-enter EditPartition with
 * the same queues, path and dictionary of active subroutine indices. Handlers share flex state
 * through fields: a flag, a counter and seven stored points. The finished path is scaled by the
 * reciprocal of PrintComponent.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Keeps the interpretation state in fields, so one instance interprets one glyph at a time;
    /// BuildAspect resets most of that state at the start of each glyph.
    /// </summary>
    internal class CommandManager
    {
        /// <summary>
        /// Takes the EditorTable that supplies glyph programs (ResolveStream), subroutine programs
        /// (AttachDisk) and the programs used by escape 12 6 (IncreaseFile). It also sizes the
        /// fixed buffers: 64 values for the indexed store and load handlers and 7 points for flex.
        /// </summary>
        internal CommandManager(EditorTable windowEnabled)
        {
            this.windowEnabled = windowEnabled;
            lastCaption = new byte[32];
            lineHeader = new double[64];
            parentVariable = new PdfPoint[7];
            reasonCount = new Dictionary<int, int>();
        }

        /// <summary>
        /// Fills the supplied path from the glyph's program and adds the path's NavigatePackage
        /// result to UpdateCondition. When there is no program, the definition comes back with
        /// nothing added.
        /// </summary>
        internal GlyphDefinition BuildAspect(int reasonCount, ExtensibleGraphicPath nextNames)
        {

            GlyphDefinition glyfDef = new GlyphDefinition();


            // Indices of 256 and above return an empty definition without asking the table;
            // negative indices are not filtered here.
            if (reasonCount >= 256)
            {
                return glyfDef;
            }


            byte[] src = windowEnabled.ResolveStream(reasonCount);
            // When the table has no program for the index, the path is left untouched and the
            // empty definition is returned.
            if (src != null)
            {
                // Without this reset, the active-subroutine set, the 12 6 nesting depth and the
                // flex flag and counter would carry over from the previous glyph. Leftover state
                // could skip subroutines or store moves as flex points.
                this.reasonCount.Clear();
                this.nextNames = 0;

                generatorPosition = false;
                timerLength = 0;

                // SortDevice is called on the path before any drawing is added to it.
                nextNames.SortDevice();


                // The first queue receives decoded operands and feeds every operator. The second
                // only carries values from escape 12 16 to escape 12 17.
                ReferenceQueue xWork = new ReferenceQueue();
                ReferenceQueue yWork = new ReferenceQueue();

                EditPartition(src, 0, xWork, yWork, nextNames, this.reasonCount);

                // Scales both axes by the reciprocal of PrintComponent with no offset; with
                // PrintComponent 1000, a point at (500, -250) becomes (0.5, -0.25).
                var matrix = new PdfMatrix(1.0 / windowEnabled.PrintComponent, 0, 0, 1.0 / windowEnabled.PrintComponent, 0, 0);
                nextNames.BuildAspect(matrix);
                glyfDef.UpdateCondition.Add(nextNames.NavigatePackage());


            }

            return glyfDef;
        }

        /// <summary>
        /// Decodes a byte program from start to end. Operand bytes become numbers handed to the
        /// first queue through IncreaseRegistry, and every other byte is an operator sent to a
        /// handler. The int argument is only forwarded to ExtractSelection. The loop ends when the
        /// bytes run out or a two-byte operand is cut short; no operator stops it early.
        /// </summary>
        private void EditPartition(byte[] src, int nextNames, ReferenceQueue lastCaption, ReferenceQueue windowEnabled, ExtensibleGraphicPath lineHeader, Dictionary<int, int> generatorPosition)
        {

            // Passed by reference to the three move handlers, none of which assigns it.
            bool hasWidth = true;

            var len = src.Length;

            int src0;
            double value;

            for (var i = 0; i < len; i++)
            {
                src0 = src[i];
                // One-byte operands are the byte minus 139, so 32 gives -107, 139 gives 0 and 246
                // gives 107.
                if (src0 >= 32 && src0 <= 246)
                {
                    value = src0 - 139;
                    lastCaption.IncreaseRegistry(value);
                }
                else if (src0 >= 247 && src0 <= 250)
                {
                    // A two-byte operand needs a following byte. If the program ends here, the
                    // queue's EditPartition is called and decoding stops.
                    if (i + 1 < len)
                    {
                        int src1 = src[i + 1];
                        // Bytes 247, 0 give 108, and bytes 250, 255 give 3*256+255+108 = 1131;
                        // advancing i skips the second byte.
                        value = (src0 - 247) * 256 + src1 + 108;
                        lastCaption.IncreaseRegistry(value);
                        i += 1;
                    }
                    else
                    {
                        lastCaption.EditPartition();
                        break;
                    }
                }
                else if (src0 >= 251 && src0 <= 254)
                {
                    if (i + 1 < len)
                    {
                        int src1 = src[i + 1];
                        // The mirror range: bytes 251, 0 give -108, and bytes 254, 255 give -1131.
                        value = -(src0 - 251) * 256 - src1 - 108;
                        lastCaption.IncreaseRegistry(value);
                        i += 1;
                    }
                    else
                    {
                        lastCaption.EditPartition();
                        break;
                    }                   
                }
                else
                {
                    switch (src0)
                    {
                        case 2: //reseved.            
                        case 15: //reseved.    
                        case 16: //reseved.
                        case 17: //reseved.
                        case 19: //reseved.
                        case 20: //reseved.
                        case 23: //reseved.
                        case 24: //reseved.
                        case 25: //reseved.
                        case 26: //reseved.
                        case 27: //reseved.
                        case 29: //reseved.
                            break;
                        case 28:
                            {
                                // Reads the next two bytes as a big-endian signed 16-bit value, so
                                // 0xFF, 0xFE gives -2. With fewer than two bytes left, the queue's
                                // EditPartition is called and decoding goes on with the next byte.
                                if (i + 2 < len)
                                {
                                    value = (int)((short)((src[i + 1] << 8) + src[i + 2]));
                                    lastCaption.IncreaseRegistry(value);
                                    i += 2;
                                }
                                else
                                {
                                    lastCaption.EditPartition();
                                }
                            }
                            break;
                        case 255:
                            {
                                if (i + 4 < len)
                                {
                                    // Four bytes form a big-endian 32-bit int. Because the int
                                    // arithmetic wraps, a first byte of 128 or more yields a
                                    // negative value.
                                    value = (src[i + 1] << 24) + (src[i + 2] << 16) + (src[i + 3] << 8) + src[i + 4];
                                }
                                else
                                {
                                    // With fewer than four bytes left, the loop moves to the next
                                    // byte without treating the remaining bytes as an operand.
                                    lastCaption.EditPartition();
                                    continue;
                                }
                                lastCaption.IncreaseRegistry(value);
                                i += 4;
                            }
                            break;
                        case 1:
                            {
                                // Operators 1 and 18 share the same two-operand handler.
                                SplitMenu(lastCaption);
                            }
                            break;
                        case 3:
                            {
                                SaveReference(lastCaption);
                            }
                            break;
                        case 4:
                            {
                                TestIcon(lastCaption, lineHeader, ref hasWidth);
                            }
                            break;
                        case 5:
                            {
                                RebuildOutline(lastCaption, lineHeader);
                            }
                            break;
                        case 6:
                            {
                                HideProcess(lastCaption, lineHeader);
                            }
                            break;
                        case 7:
                            {
                                OpenMenuItem(lastCaption, lineHeader);
                            }
                            break;
                        case 8:
                            {
                                ListStream(lastCaption, lineHeader);
                            }
                            break;
                        case 9:
                            {
                                ViewDevice(lastCaption, lineHeader);
                            }
                            break;
                        case 10:
                            {
                                // Re-enters EditPartition for a subroutine with the same queues,
                                // path and active set. Operands left by the caller are therefore
                                // visible to the subroutine, and operands the subroutine leaves
                                // are visible to the caller.
                                ExtractSelection(nextNames, lastCaption, windowEnabled, lineHeader, generatorPosition);
                            }
                            break;
                        case 11:
                            {
                                // Operator 11 has no effect, so a subroutine's program ends only
                                // when its bytes run out.
                                CleanNetwork();
                            }
                            break;
                        case 12:
                            {
                                // The following byte selects the escape operation and is always
                                // skipped, even when it matches no case. If there is no following
                                // byte, the queue's EditPartition is called and the loop ends
                                // because no bytes remain.
                                if (i + 1 < len)
                                {
                                    src0 = src[i + 1];
                                    switch (src0)
                                    {
                                        case 1:
                                            {
                                                SortDevice(lastCaption);
                                            }
                                            break;
                                        case 2:
                                            {
                                                UnregisterMethod(lastCaption);
                                            }
                                            break;
                                        case 6:
                                            {
                                                DisposeEmulator(lastCaption, windowEnabled, lineHeader, generatorPosition);
                                            }
                                            break;
                                        case 7:
                                            {
                                                ClearPlugin(lastCaption, lineHeader);
                                            }
                                            break;
                                        case 12:
                                            {
                                                HideConfig(lastCaption);
                                            }
                                            break;
                                        case 16:
                                            {
                                                // 12 16 and 12 17 receive the second queue; this is
                                                // how OpenVector sets values aside for TestNetwork.
                                                OpenVector(lastCaption, windowEnabled, lineHeader);
                                            }
                                            break;
                                        case 17:
                                            {
                                                TestNetwork(lastCaption, windowEnabled);
                                            }
                                            break;
                                        case 33:
                                            {
                                                IncreaseGroup(lastCaption, lineHeader);
                                            }
                                            break;
                                        default:
                                            break;
                                    }
                                    i += 1;
                                }
                                else
                                {
                                    lastCaption.EditPartition();
                                }
                            }
                            break;
                        case 13:
                            {
                                IncreaseConfig(lastCaption, lineHeader);
                            }
                            break;
                        case 14:
                            {
                                QuoteLine(lastCaption, lineHeader);
                            }
                            break;
                        case 18:
                            {
                                SplitMenu(lastCaption);
                            }
                            break;
                        case 21:
                            {
                                CleanPackage(lastCaption, lineHeader, ref hasWidth);
                            }
                            break;
                        case 22:
                            {
                                RegisterResource(lastCaption, lineHeader, ref hasWidth);
                            }
                            break;
                        case 30:
                            {
                                DisconnectBitmap(lastCaption, lineHeader);
                            }
                            break;
                        case 31:
                            {
                                FindPage(lastCaption, lineHeader);
                            }
                            break;

                    }
                }
            }
        }




        /// <summary>
        /// Takes two operands and discards them, then calls the queue's EditPartition; nothing is
        /// drawn.
        /// </summary>
        private void SplitMenu(ReferenceQueue lastCaption)
        {
            double f = lastCaption.ListMenuItem();
            double bottom = lastCaption.ListMenuItem();

            lastCaption.EditPartition();
        }

        /// <summary>
        /// Escape 12 2 takes six operands and discards them without drawing.
        /// </summary>
        private void UnregisterMethod(ReferenceQueue lastCaption)
        {
            double f = lastCaption.ListMenuItem();
            double g = lastCaption.ListMenuItem();
            double h = lastCaption.ListMenuItem();
            double i = lastCaption.ListMenuItem();
            double left = lastCaption.ListMenuItem();
            double top = lastCaption.ListMenuItem();

            lastCaption.EditPartition();
        }

        /// <summary>
        /// Operator 3 takes two operands and discards them; OpenContext and SaveProject also call
        /// it.
        /// </summary>
        private void SaveReference(ReferenceQueue reasonCount)
        {
            double f = reasonCount.ListMenuItem();
            double v = reasonCount.ListMenuItem();

            reasonCount.EditPartition();
        }

        /// <summary>
        /// Escape 12 1 takes six operands and discards them without drawing.
        /// </summary>
        private void SortDevice(ReferenceQueue reasonCount)
        {
            double f = reasonCount.ListMenuItem();
            double g = reasonCount.ListMenuItem();
            double h = reasonCount.ListMenuItem();
            double i = reasonCount.ListMenuItem();
            double left = reasonCount.ListMenuItem();
            double right = reasonCount.ListMenuItem();


            reasonCount.EditPartition();
        }

        /// <summary>
        /// Returns the count of groups of eight needed for nextNames, rounded up: 0 gives 0, 8
        /// gives 1 and 9 gives 2. If the queue reports any values, SaveReference first takes two
        /// operands.
        /// </summary>
        private int OpenContext(ReferenceQueue reasonCount, ref int nextNames, ref bool lastCaption)
        {
            int count = 0;
            if (reasonCount.UpdateDialog > 0)
            {
                SaveReference(reasonCount);
            }

            if (nextNames > 0)
            {
                count = (nextNames - 1) / 8 + 1;
            }

            reasonCount.EditPartition();

            return count;
        }

        /// <summary>
        /// Same computation and order of steps as OpenContext: 16 gives 2, 17 gives 3.
        /// </summary>
        private int SaveProject(ReferenceQueue reasonCount, ref int nextNames, ref bool lastCaption)
        {
            int count = 0;

            if (reasonCount.UpdateDialog > 0)
            {
                SaveReference(reasonCount);
            }

            if (nextNames > 0)
            {
                count = (nextNames - 1) / 8 + 1;
            }
            reasonCount.EditPartition();
            return count;
        }

        /// <summary>
        /// Escape 12 33 takes two operands and discards them without moving the path.
        /// </summary>
        private void IncreaseGroup(ReferenceQueue reasonCount, ExtensibleGraphicPath nextNames)
        {
            double p = reasonCount.ListMenuItem();
            double p1 = reasonCount.ListMenuItem();

            reasonCount.EditPartition();
        }

        /// <summary>
        /// Operator 13 takes two operands. The second one taken goes to the path's IncreaseConfig
        /// with 0 as the other argument, and the first is dropped.
        /// </summary>
        private void IncreaseConfig(ReferenceQueue reasonCount, ExtensibleGraphicPath nextNames)
        {
            double dy = reasonCount.ListMenuItem();
            double dztext = dy;
            double chars = reasonCount.ListMenuItem();

            nextNames.IncreaseConfig(chars, 0);

            reasonCount.EditPartition();
        }

        /// <summary>
        /// Escape 12 7 takes four operands and passes only the last two taken, the last one first,
        /// to IncreaseConfig.
        /// </summary>
        private void ClearPlugin(ReferenceQueue reasonCount, ExtensibleGraphicPath nextNames)
        {
            double ddx = reasonCount.ListMenuItem();
            double ddy = reasonCount.ListMenuItem();
            double dx = reasonCount.ListMenuItem();
            double dy = reasonCount.ListMenuItem();

            nextNames.IncreaseConfig(dy, dx);

            reasonCount.EditPartition();
        }

        /// <summary>
        /// Operator 21: the first value taken becomes Y and the second X. While flex is on and
        /// fewer than seven points are counted, the point goes into parentVariable at the counter's
        /// slot instead of the path; otherwise it goes to RegisterResource. Only 12 16 subfunction
        /// 2 advances the counter, so a later move without it overwrites the same slot.
        /// </summary>
        private void CleanPackage(ReferenceQueue reasonCount, ExtensibleGraphicPath nextNames, ref bool lastCaption)
        {
            double dy = reasonCount.ListMenuItem();
            double v = dy;
            double dx = reasonCount.ListMenuItem();
            double x = dx;

            if (generatorPosition)
            {
                if (timerLength >= 0 && timerLength < 7)
                {
                    parentVariable[timerLength] = new PdfPoint();
                    parentVariable[timerLength].X = x;
                    parentVariable[timerLength].Y = v;
                }
                else
                {
                    nextNames.RegisterResource(x, v);
                }
            }
            else
            {
                nextNames.RegisterResource(x, v);
            }

            reasonCount.EditPartition();
        }

        /// <summary>
        /// Operator 22 takes one operand as X with Y 0 and follows the same flex rule as
        /// CleanPackage; the stored X is narrowed to float.
        /// </summary>
        private void RegisterResource(ReferenceQueue reasonCount, ExtensibleGraphicPath nextNames, ref bool lastCaption)
        {
            double dx = reasonCount.ListMenuItem();
            double x = dx;

            if (generatorPosition && timerLength >= 0)
            {
                if (timerLength < 7)
                {
                    parentVariable[timerLength] = new PdfPoint();
                    parentVariable[timerLength].X = (float)x;
                    parentVariable[timerLength].Y = 0;
                }
                else
                {
                    nextNames.RegisterResource(x, 0);
                }
            }
            else
            {
                nextNames.RegisterResource(x, 0);
            }

            reasonCount.EditPartition();
        }

        /// <summary>
        /// Operator 4 takes one operand as Y with X 0 and follows the same flex rule as
        /// CleanPackage.
        /// </summary>
        private void TestIcon(ReferenceQueue reasonCount, ExtensibleGraphicPath nextNames, ref bool lastCaption)
        {
            double dy = reasonCount.ListMenuItem();
            double y = dy;

            if (generatorPosition && timerLength >= 0)
            {
                if (timerLength < 7)
                {
                    parentVariable[timerLength] = new PdfPoint();
                    parentVariable[timerLength].X = 0;
                    parentVariable[timerLength].Y = y;
                }
                else
                {
                    nextNames.RegisterResource(0, y);
                }
            }
            else
            {
                nextNames.RegisterResource(0, y);
            }

            reasonCount.EditPartition();
        }

        /// <summary>
        /// Operator 5 takes two operands and passes them to RebuildOutline with the second value
        /// taken first.
        /// </summary>
        private void RebuildOutline(ReferenceQueue nextNames, ExtensibleGraphicPath reasonCount)
        {
            double dx = nextNames.ListMenuItem();
            double x = dx;
            double dy = nextNames.ListMenuItem();
            double y = dy;

            reasonCount.RebuildOutline(y, x);

            nextNames.EditPartition();
        }

        /// <summary>
        /// Operator 6 passes its one operand as RebuildOutline's first argument, with 0 as the
        /// second.
        /// </summary>
        private void HideProcess(ReferenceQueue reasonCount, ExtensibleGraphicPath nextNames)
        {
            double dx = reasonCount.ListMenuItem();
            double x = dx;

            nextNames.RebuildOutline(x, 0);

            reasonCount.EditPartition();
        }

        /// <summary>
        /// Operator 7 passes its one operand as RebuildOutline's second argument, with 0 as the
        /// first.
        /// </summary>
        private void OpenMenuItem(ReferenceQueue reasonCount, ExtensibleGraphicPath nextNames)
        {
            double dy = reasonCount.ListMenuItem();
            double y = dy;

            nextNames.RebuildOutline(0, y);
        }

        /// <summary>
        /// Operator 8 takes six operands and hands them to DisableActivity in the reverse of the
        /// order taken, so the sixth value taken becomes the first argument.
        /// </summary>
        private void ListStream(ReferenceQueue reasonCount, ExtensibleGraphicPath nextNames)
        {
            double dx3 = reasonCount.ListMenuItem();
            double x3 = dx3;
            double dy3 = reasonCount.ListMenuItem();
            double y3 = dy3;
            double dx2 = reasonCount.ListMenuItem();
            double x2 = dx2;
            double dy2 = reasonCount.ListMenuItem();
            double y2 = dy2;
            double dx1 = reasonCount.ListMenuItem();
            double x1 = dx1;
            double dy1 = reasonCount.ListMenuItem();
            double y1 = dy1;

            nextNames.DisableActivity(y1, x1, y2, x2, y3, x3);

            reasonCount.EditPartition();
        }

        /// <summary>
        /// Takes values with BuildAspect six at a time, one curve per group, while at least eight
        /// are counted. Two more then go to a final RebuildOutline, second-taken first. Eight
        /// counted values give one curve and one line; fourteen give two curves and one line.
        /// </summary>
        private void DisableActivity(ReferenceQueue reasonCount, ExtensibleGraphicPath nextNames)
        {
            while (reasonCount.UpdateDialog >= 8)
            {
                double dx3 = reasonCount.BuildAspect();
                double x3 = dx3;
                double dy3 = reasonCount.BuildAspect();
                double y3 = dy3;
                double dx2 = reasonCount.BuildAspect();
                double x2 = dx2;
                double dy2 = reasonCount.BuildAspect();
                double y2 = dy2;
                double dx1 = reasonCount.BuildAspect();
                double x1 = dx1;
                double dy1 = reasonCount.BuildAspect();
                double y1 = dy1;

                nextNames.DisableActivity(x3, y3, x2, y2, x1, y1);
            }

            double dy = reasonCount.BuildAspect();
            double y = dy;
            double dx = reasonCount.BuildAspect();
            double x = dx;

            nextNames.RebuildOutline(y, x);

            reasonCount.EditPartition();
        }

        /// <summary>
        /// Mirrors DisableActivity: pairs go to lines while at least eight are counted, then six go
        /// to one curve. Ten counted values give two lines and one curve.
        /// </summary>
        private void JoinDirectory(ReferenceQueue reasonCount, ExtensibleGraphicPath nextNames)
        {
            while (reasonCount.UpdateDialog >= 8)
            {
                double dy = reasonCount.BuildAspect();
                double y = dy;
                double dx = reasonCount.BuildAspect();
                double x = dx;

                nextNames.RebuildOutline(y, x);
            }

            double dx3 = reasonCount.BuildAspect();
            double x3 = dx3;
            double dy3 = reasonCount.BuildAspect();
            double y3 = dy3;
            double dx2 = reasonCount.BuildAspect();
            double x2 = dx2;
            double dy2 = reasonCount.BuildAspect();
            double y2 = dy2;
            double dx1 = reasonCount.BuildAspect();
            double x1 = dx1;
            double dy1 = reasonCount.BuildAspect();
            double y1 = dy1;

            nextNames.DisableActivity(x3, y3, x2, y2, x1, y1);

            reasonCount.EditPartition();
        }

        /// <summary>
        /// With an odd count, the first value becomes the first curve's leading X. Each group of
        /// four then makes a curve ending at X 0 and the fourth value of the group, and the leading
        /// X is 0 for every later curve. Five values give one curve using all five.
        /// </summary>
        private void NavigatePackage(ReferenceQueue reasonCount, ExtensibleGraphicPath nextNames)
        {
            double dx1 = 0;
            double x1 = dx1;

            if ((reasonCount.UpdateDialog % 2) == 1)
            {
                dx1 = reasonCount.BuildAspect();
                x1 = dx1;
            }

            while (reasonCount.UpdateDialog >= 4)
            {
                double dy1 = reasonCount.BuildAspect();
                double y1 = dy1;
                double dx2 = reasonCount.BuildAspect();
                double x2 = dx2;
                double dy2 = reasonCount.BuildAspect();
                double y2 = dy2;
                double dy3 = reasonCount.BuildAspect();
                double y3 = dy3;


                nextNames.DisableActivity(x1, y1, x2, y2, 0.0, y3);

                dx1 = 0;
                x1 = dx1;
            }

            reasonCount.EditPartition();
        }

        /// <summary>
        /// Same pattern as NavigatePackage, but the odd leading value becomes the first Y and each
        /// curve ends at the fourth value of the group with Y 0.
        /// </summary>
        private void IncreaseDialog(ReferenceQueue reasonCount, ExtensibleGraphicPath nextNames)
        {
            double dy1 = 0;
            double y1 = dy1;

            if ((reasonCount.UpdateDialog % 2) == 1)
            {
                dy1 = reasonCount.BuildAspect();
                y1 = dy1;
            }

            while (reasonCount.UpdateDialog >= 4)
            {
                double dx1 = reasonCount.BuildAspect();
                double x1 = dx1;
                double dx2 = reasonCount.BuildAspect();
                double x2 = dx2;
                double dy2 = reasonCount.BuildAspect();
                double y2 = dy2;
                double dx3 = reasonCount.BuildAspect();
                double x3 = dx3;

                nextNames.DisableActivity(x1, y1, x2, y2, x3, 0.0);

                dy1 = 0;
                y1 = dy1;
            }

            reasonCount.EditPartition();
        }

        /// <summary>
        /// Operator 30 takes four operands in reverse of their argument order; 0 fills the first
        /// and last curve arguments.
        /// </summary>
        private void DisconnectBitmap(ReferenceQueue reasonCount, ExtensibleGraphicPath nextNames)
        {
            double dy3 = reasonCount.ListMenuItem();
            double y3 = dy3;
            double dx2 = reasonCount.ListMenuItem();
            double x2 = dx2;
            double dy2 = reasonCount.ListMenuItem();
            double y2 = dy2;
            double dx1 = reasonCount.ListMenuItem();
            double x1 = dx1;

            nextNames.DisableActivity(0, x1, y2, x2, y3, 0.0);

            reasonCount.EditPartition();
        }

        /// <summary>
        /// Operator 31 takes four operands; 0 fills the second and fifth curve arguments.
        /// </summary>
        private void FindPage(ReferenceQueue reasonCount, ExtensibleGraphicPath nextNames)
        {
            double dy2 = reasonCount.ListMenuItem();
            double y2 = dy2;
            double dx1 = reasonCount.ListMenuItem();
            double x1 = dx1;
            double dy1 = reasonCount.ListMenuItem();
            double y1 = dy1;
            double dx0 = reasonCount.ListMenuItem();
            double x0 = dx0;

            nextNames.DisableActivity(x0, 0, y1, x1, 0.0, y2);

            reasonCount.EditPartition();
        }

        /// <summary>
        /// Two groups of six BuildAspect values each produce one curve; within a group the values
        /// go to DisableActivity in the order taken.
        /// </summary>
        private void FreeImage(ReferenceQueue reasonCount, ExtensibleGraphicPath nextNames)
        {
            double dy3t = reasonCount.BuildAspect();
            double dy3b = dy3t;
            double dx2r = reasonCount.BuildAspect();
            double dx2l = dx2r;
            double dy3 = reasonCount.BuildAspect();
            double y3 = dy3;
            double dx2 = reasonCount.BuildAspect();
            double x2 = dx2;
            double dy2 = reasonCount.BuildAspect();
            double y2 = dy2;
            double dx1 = reasonCount.BuildAspect();
            double x1 = dx1;

            nextNames.DisableActivity(dy3b, dx2l, y3, x2, y2, x1);

            dy3t = reasonCount.BuildAspect();
            dy3b = dy3t;
            dx2r = reasonCount.BuildAspect();
            dx2l = dx2r;
            dy3 = reasonCount.BuildAspect();
            y3 = dy3;
            dx2 = reasonCount.BuildAspect();
            x2 = dx2;
            dy2 = reasonCount.BuildAspect();
            y2 = dy2;
            dx1 = reasonCount.BuildAspect();
            x1 = dx1;

            nextNames.DisableActivity(dy3b, dx2l, y3, x2, y2, x1);

            reasonCount.EditPartition();
        }

        /// <summary>
        /// Seven values make two curves in which every Y argument is 0 except y2 in the first
        /// curve.
        /// </summary>
        private void AllocateStub(ReferenceQueue reasonCount, ExtensibleGraphicPath nextNames)
        {
            double dx1 = reasonCount.BuildAspect();
            double x1 = dx1;
            double dx2 = reasonCount.BuildAspect();
            double x2 = dx2;
            double dy2 = reasonCount.BuildAspect();
            double y2 = dy2;
            double dx3 = reasonCount.BuildAspect();
            double x3 = dx3;
            double dx4 = reasonCount.BuildAspect();
            double x4 = dx4;
            double dx5 = reasonCount.BuildAspect();
            double x5 = dx5;
            double dx6 = reasonCount.BuildAspect();
            double x6 = dx6;

            nextNames.DisableActivity(x1, 0.0, x2, y2, x3, 0.0);
            nextNames.DisableActivity(x4, 0.0, x5, 0.0, x6, 0.0);

            reasonCount.EditPartition();
        }

        /// <summary>
        /// Eleven values: five X,Y pairs and a final dz. The pairs are summed per axis, and dz goes
        /// to the last point's X when the X sum is larger in absolute value; otherwise, ties
        /// included, it goes to the Y. With sums 30 and 10, dz becomes the X.
        /// </summary>
        private void CloneCommand(ReferenceQueue reasonCount, ExtensibleGraphicPath nextNames)
        {
            double dx0 = reasonCount.BuildAspect();
            double x0 = dx0;
            double dy0 = reasonCount.BuildAspect();
            double y0 = dy0;
            double dx1 = reasonCount.BuildAspect();
            double x1 = dx1;
            double dy1 = reasonCount.BuildAspect();
            double y1 = dy1;
            double dx2 = reasonCount.BuildAspect();
            double x2 = dx2;
            double dy2 = reasonCount.BuildAspect();
            double y2 = dy2;
            double dx3 = reasonCount.BuildAspect();
            double x3 = dx3;
            double dy3 = reasonCount.BuildAspect();
            double y3 = dy3;
            double dx4 = reasonCount.BuildAspect();
            double x4 = dx4;
            double dy4 = reasonCount.BuildAspect();
            double y4 = dy4;

            double xRatio = x0 + x1 + x2 + x3 + x4;
            double yRatio = y0 + y1 + y2 + y3 + y4;

            double dz = reasonCount.BuildAspect();

            double z0 = 0;
            double z1 = 0;

            if (Math.Abs(xRatio) > Math.Abs(yRatio))
            {
                z0 = dz;
            }
            else
            {
                z1 = dz;
            }

            nextNames.DisableActivity(x0, y0, x1, y1, x2, y2);
            nextNames.DisableActivity(x3, y3, x4, y4, z0, z1);

            reasonCount.EditPartition();
        }

        /// <summary>
        /// Nine values make two curves; 0 fills the Y after x2, after x3 and after x5.
        /// </summary>
        private void PublishConnection(ReferenceQueue reasonCount, ExtensibleGraphicPath nextNames)
        {
            double dx0 = reasonCount.BuildAspect();
            double x0 = dx0;
            double dy0 = reasonCount.BuildAspect();
            double y0 = dy0;

            double dx1 = reasonCount.BuildAspect();
            double x1 = dx1;
            double dy1 = reasonCount.BuildAspect();
            double y1 = dy1;

            double dx2 = reasonCount.BuildAspect();
            double x2 = dx2;

            double dx3 = reasonCount.BuildAspect();
            double x3 = dx3;

            double dx4 = reasonCount.BuildAspect();
            double x4 = dx4;
            double dy4 = reasonCount.BuildAspect();
            double y4 = dy4;

            double dx5 = reasonCount.BuildAspect();
            double x5 = dx5;

            nextNames.DisableActivity(x0, y0, x1, y1, x2, 0.0);
            nextNames.DisableActivity(x3, 0.0, x4, y4, x5, 0.0);

            reasonCount.EditPartition();
        }

        /// <summary>
        /// Operator 9 calls BuildDomain on the path and takes no operands.
        /// </summary>
        private void ViewDevice(ReferenceQueue reasonCount, ExtensibleGraphicPath nextNames)
        {
            nextNames.BuildDomain();
        }

        /// <summary>
        /// Operator 14 calls BuildDomain on the path; it takes no operands and does not call the
        /// queue's EditPartition.
        /// </summary>
        private void QuoteLine(ReferenceQueue reasonCount, ExtensibleGraphicPath nextNames)
        {
            nextNames.BuildDomain();
        }

        /// <summary>
        /// Escape 12 6 runs two further programs supplied by CheckAssistant. The instance's depth
        /// counter limits nesting: once the count reaches eight, the call returns without running
        /// either program.
        /// </summary>
        private void DisposeEmulator(ReferenceQueue reasonCount, ReferenceQueue nextNames, ExtensibleGraphicPath lastCaption, Dictionary<int, int> windowEnabled)
        {

            this.nextNames++;
            if (this.nextNames >= 8)
                return;

            byte[] src;
            byte[] src1;
            double offset;
            double skip;

            CheckAssistant(reasonCount, out src, out src1, out offset, out skip);
            if (src != null)
            {
                // Both programs must be present. The program selected by the third value taken
                // runs first. Then the path's ClearPlugin receives the first two values taken, and
                // finally the program selected by the fourth value runs. All three steps share the
                // queues, path and active-subroutine set.
                if (src1 != null)
                {

                    EditPartition(src1, 0, reasonCount, nextNames, lastCaption, windowEnabled);

                    lastCaption.ClearPlugin(offset, skip);
                    EditPartition(src, 0, reasonCount, nextNames, lastCaption, windowEnabled);
                }
            }

            // Lowers the depth again after both programs finish, so a later 12 6 at the same level
            // still runs.
            this.nextNames--;
        }


        /// <summary>
        /// With fewer than four values counted, both arrays are null and both numbers are 0.
        /// Otherwise extra values are taken and dropped until four remain; these are then taken in
        /// order as the two numbers and two program indices for IncreaseFile. The first out array
        /// holds the program for the fourth value and the second holds the program for the third.
        /// </summary>
        private void CheckAssistant(ReferenceQueue reasonCount, out byte[] offset, out byte[] skip, out double charstrings, out double subrs)
        {

            int subrsV = 0;
            int charstring1V = 0;
            charstrings = subrs = 0x00;

            offset = skip = null;

            if (reasonCount.UpdateDialog >= 4)
            {
                while (reasonCount.UpdateDialog >= 5)
                {
                    double dlimit = reasonCount.BuildAspect();
                    double limit = dlimit;
                }

                double dx = reasonCount.BuildAspect();
                charstrings = dx;
                double dy = reasonCount.BuildAspect();
                subrs = dy;

                charstring1V = (int)reasonCount.BuildAspect();
                subrsV = (int)reasonCount.BuildAspect();

                skip = this.windowEnabled.IncreaseFile(charstring1V);
                offset = this.windowEnabled.IncreaseFile(subrsV);
            }
        }

        private void CleanNetwork()
        {
        }

        /// <summary>
        /// Operator 10 takes the next operand, cast to int, as the subroutine index. An index
        /// already in the active set is skipped, which stops a subroutine from re-entering itself
        /// directly or through others. The index is removed afterwards, so later calls to it still
        /// run; a null program from AttachDisk is not interpreted.
        /// </summary>
        private void ExtractSelection(int reasonCount, ReferenceQueue nextNames, ReferenceQueue lastCaption, ExtensibleGraphicPath windowEnabled, Dictionary<int, int> lineHeader)
        {
            int subrsIndex = (int)nextNames.ListMenuItem();
            if (lineHeader.ContainsKey(subrsIndex))
                return;

            lineHeader[subrsIndex] = subrsIndex;

            byte[] src1 = this.windowEnabled.AttachDisk(subrsIndex);
            if (src1 != null)
            {
                EditPartition(src1, reasonCount, nextNames, lastCaption, windowEnabled, lineHeader);
            }

            lineHeader.Remove(subrsIndex);
        }

        /// <summary>
        /// Escape 12 16 takes a subfunction selector and a second value. Subfunction 1 starts
        /// collecting flex points, 2 advances the point counter, 0 ends flex and 3 puts 3 on the
        /// second queue; other selectors do nothing more.
        /// </summary>
        private void OpenVector(ReferenceQueue reasonCount, ReferenceQueue nextNames, ExtensibleGraphicPath lastCaption)
        {
            int subFunc = (int)reasonCount.ListMenuItem();
            double argCount = reasonCount.ListMenuItem();
            double dx, dy, dx1, dy1, dx2, dy2, dx3, dy3, dx4, dy4, dx5, dy5;

            switch (subFunc)
            {
                case 0:
                    {

                        // Subfunction 0 takes three more values and puts the first two onto the
                        // second queue, where later 12 17 operators read them.
                        int len1 = (int)reasonCount.ListMenuItem();
                        int len2 = (int)reasonCount.ListMenuItem();
                        double op = reasonCount.ListMenuItem();

                        // Curves are drawn only when the counter is exactly 7. The first stored
                        // point is added to the second to start the first curve, and the other
                        // five points fill the rest unchanged. For example, stored points (10, 0)
                        // and (5, 3) make the first curve start at (15, 3).
                        if (timerLength == 7)
                        {
                            dx = parentVariable[0].X;
                            dy = parentVariable[0].Y;
                            dx1 = dx + parentVariable[1].X;
                            dy1 = dy + parentVariable[1].Y;
                            dx2 = parentVariable[2].X;
                            dy2 = parentVariable[2].Y;
                            dx3 = parentVariable[3].X;
                            dy3 = parentVariable[3].Y;
                            lastCaption.DisableActivity(dx1, dy1, dx2, dy2, dx3, dy3);
                            dx4 = parentVariable[4].X;
                            dy4 = parentVariable[4].Y;
                            dx5 = parentVariable[5].X;
                            dy5 = parentVariable[5].Y;
                            lastCaption.DisableActivity(dx4, dy4, dx5, dy5, parentVariable[6].X, parentVariable[6].Y);
                        }

                        // Flex ends and the counter resets whether or not curves were drawn.
                        generatorPosition = false;
                        timerLength = 0;
                        nextNames.IncreaseRegistry(len1);
                        nextNames.IncreaseRegistry(len2);
                        break;
                    }

                case 1: // flex
                    {
                        generatorPosition = true;
                        timerLength = 0;
                        break;
                    }

                case 2:
                    {
                        timerLength++;
                        break;
                    }

                case 3:
                    {
                        nextNames.IncreaseRegistry(3);
                        break;
                    }
            }

        }

        /// <summary>
        /// Escape 12 17 moves one value from the second queue to the first, or adds 0 when the
        /// second queue reports none.
        /// </summary>
        private void TestNetwork(ReferenceQueue reasonCount, ReferenceQueue nextNames)
        {
            if (nextNames.UpdateDialog > 0)
            {
                double id = nextNames.ListMenuItem();
                reasonCount.IncreaseRegistry(id);
            }
            else
            {
                reasonCount.IncreaseRegistry(0);
            }
        }

        /// <summary>
        /// Takes two values and puts 1 when both are nonzero, otherwise 0.
        /// </summary>
        private void GenerateAction(ReferenceQueue reasonCount)
        {
            double v2 = reasonCount.ListMenuItem();
            double v1 = reasonCount.ListMenuItem();

            if (v1 != 0.0 && v2 != 0.0)
            {
                reasonCount.IncreaseRegistry(1);
            }
            else
            {
                reasonCount.IncreaseRegistry(0);
            }
        }

        /// <summary>
        /// Takes two values and puts 1 when either is nonzero, otherwise 0.
        /// </summary>
        private void FormatEditor(ReferenceQueue reasonCount)
        {
            double v2 = reasonCount.ListMenuItem();
            double v1 = reasonCount.ListMenuItem();
            if (v1 != 0 || v2 != 0)
            {
                reasonCount.IncreaseRegistry(1);
            }
            else
            {
                reasonCount.IncreaseRegistry(0);
            }
        }

        /// <summary>
        /// Takes one value and puts 1 when it is zero, otherwise 0.
        /// </summary>
        private void SortTreeNode(ReferenceQueue reasonCount)
        {
            double v = reasonCount.ListMenuItem();
            if (v != 0)
            {
                reasonCount.IncreaseRegistry(0);
            }
            else
            {
                reasonCount.IncreaseRegistry(1);
            }
        }

        /// <summary>
        /// Takes two values and puts 1 when they are equal, otherwise 0.
        /// </summary>
        private void ConnectStub(ReferenceQueue reasonCount)
        {
            double v2 = reasonCount.ListMenuItem();
            double v1 = reasonCount.ListMenuItem();
            if (v1 == v2)
            {
                reasonCount.IncreaseRegistry(1);
            }
            else
            {
                reasonCount.IncreaseRegistry(0);
            }
        }

        /// <summary>
        /// Takes four values. When the second value taken is less than or equal to the first, the
        /// fourth is put back; otherwise the third. Taking 5, 3, 8, 9 puts 9.
        /// </summary>
        private void ShowRegistry(ReferenceQueue reasonCount)
        {
            double s2 = reasonCount.ListMenuItem();
            double s1 = reasonCount.ListMenuItem();
            double exp2 = reasonCount.ListMenuItem();
            double exp1 = reasonCount.ListMenuItem();
            if (s1 <= s2)
            {
                reasonCount.IncreaseRegistry(exp1);
            }
            else
            {
                reasonCount.IncreaseRegistry(exp2);
            }
        }

        /// <summary>
        /// Stores the second value taken at the index given by the first in the 64-entry buffer.
        /// Indices outside 0 to 63 are ignored, and BuildAspect does not clear the buffer, so
        /// stored values last across glyphs.
        /// </summary>
        private void SearchReference(ReferenceQueue reasonCount)
        {
            int chars = (int)reasonCount.ListMenuItem();
            double chr = reasonCount.ListMenuItem();
            if (chars >= 0 && chars < lineHeader.Length)
            {
                lineHeader[chars] = chr;
            }
        }

        /// <summary>
        /// Puts the buffer value at the taken index; an out-of-range index puts nothing, leaving
        /// the queue one value shorter.
        /// </summary>
        private void EnableEditor(ReferenceQueue reasonCount)
        {
            int chars = (int)reasonCount.ListMenuItem();
            if (chars >= 0 && chars < lineHeader.Length)
            {
                reasonCount.IncreaseRegistry(lineHeader[chars]);
            }
        }

        /// <summary>
        /// Takes one value and puts its absolute value.
        /// </summary>
        private void DisableImage(ReferenceQueue reasonCount)
        {
            double v1 = reasonCount.ListMenuItem();
            double v2 = Math.Abs(v1);
            reasonCount.IncreaseRegistry(v2);
        }

        /// <summary>
        /// Takes two values and puts their sum.
        /// </summary>
        private void AttachDatabase(ReferenceQueue reasonCount)
        {
            double v2 = reasonCount.ListMenuItem();
            double v1 = reasonCount.ListMenuItem();
            double v3 = v1 + v2;
            reasonCount.IncreaseRegistry(v3);
        }

        /// <summary>
        /// Subtracts the first value taken from the second: taking 2 then 7 puts 5.
        /// </summary>
        private void DetachSolution(ReferenceQueue reasonCount)
        {
            double v2 = reasonCount.ListMenuItem();
            double v1 = reasonCount.ListMenuItem();
            double v3 = v1 - v2;
            reasonCount.IncreaseRegistry(v3);
        }

        /// <summary>
        /// Escape 12 12 divides the second value taken by the first: taking 4 then 10 puts 2.5. A
        /// zero divisor puts 0 instead.
        /// </summary>
        private void HideConfig(ReferenceQueue reasonCount)
        {
            double v2 = reasonCount.ListMenuItem();
            double v1 = reasonCount.ListMenuItem();
            if (v2 != 0)
            {
                reasonCount.IncreaseRegistry(v1 / v2);
            }
            else
            {
                reasonCount.IncreaseRegistry(0);
            }
        }

        /// <summary>
        /// Takes one value and puts its negation.
        /// </summary>
        private void BuildPane(ReferenceQueue reasonCount)
        {
            double _v = reasonCount.ListMenuItem();
            double v = -_v;
            reasonCount.IncreaseRegistry(v);
        }

        /// <summary>
        /// Puts a random value in (0, 1] at float precision; each call creates a new Random, and a
        /// result of 0 is replaced by 1.
        /// </summary>
        private void ResolveDialog(ReferenceQueue reasonCount)
        {
            Random rand = new Random();
            double v = (float)rand.NextDouble();
            if (v == 0)
                v = 1.0;

            reasonCount.IncreaseRegistry(v);
        }

        /// <summary>
        /// Takes two values and puts their product.
        /// </summary>
        private void LoadForm(ReferenceQueue reasonCount)
        {
            double v2 = reasonCount.ListMenuItem();
            double v1 = reasonCount.ListMenuItem();
            reasonCount.IncreaseRegistry(v1 * v2);
        }

        /// <summary>
        /// Puts the square root at float precision; a negative value is clamped to 0, so it puts 0.
        /// </summary>
        private void OpenEditor(ReferenceQueue reasonCount)
        {
            double v = reasonCount.ListMenuItem();
            if (v < 0)
            {
                v = 0;
            }
            reasonCount.IncreaseRegistry((float)Math.Sqrt(v));
        }

        /// <summary>
        /// Takes one value and drops it.
        /// </summary>
        private void EnableDirectory(ReferenceQueue reasonCount)
        {
            double v = reasonCount.ListMenuItem();
        }

        /// <summary>
        /// Takes two values and puts them back in the order taken.
        /// </summary>
        private void ListTextFile(ReferenceQueue reasonCount)
        {
            double v1 = reasonCount.ListMenuItem();
            double v2 = reasonCount.ListMenuItem();
            reasonCount.IncreaseRegistry(v1);
            reasonCount.IncreaseRegistry(v2);
        }

        /// <summary>
        /// Copies an element selected by depth. An index that is negative or not below the count
        /// becomes 0, and the count is read after the index is taken. With five values left, index
        /// 0 reads element 4 and index 2 reads element 2.
        /// </summary>
        private void OrderEmulator(ReferenceQueue reasonCount)
        {
            int chars = (int)reasonCount.ListMenuItem();
            if (chars < 0 || chars >= reasonCount.UpdateDialog)
            {
                chars = 0;
            }
            reasonCount.IncreaseRegistry(reasonCount[(reasonCount.UpdateDialog - chars - 1)]);
        }

        /// <summary>
        /// Takes a start value and a count, and calls UnregisterMethod with the count first only
        /// when the count is positive.
        /// </summary>
        private void EditLine(ReferenceQueue reasonCount)
        {
            int i1 = (int)reasonCount.ListMenuItem();
            int count = (int)reasonCount.ListMenuItem();
            if (count > 0)
            {
                reasonCount.UnregisterMethod(count, i1);
            }
        }

        /// <summary>
        /// Puts back the value BuildDomain returns.
        /// </summary>
        private void DisconnectVector(ReferenceQueue reasonCount)
        {
            reasonCount.IncreaseRegistry(reasonCount.BuildDomain());
        }

        /// <summary>
        /// Subroutine indices whose programs are running; BuildAspect clears it per glyph and
        /// ExtractSelection uses it to skip recursive calls.
        /// </summary>
        private Dictionary<int, int> reasonCount;
        /// <summary>
        /// Nesting depth of escape 12 6 programs; DisposeEmulator runs nothing once it reaches 8.
        /// </summary>
        private int nextNames;
        private readonly byte[] lastCaption;
        /// <summary>
        /// Supplies glyph programs, subroutine programs and the 12 6 programs by index.
        /// </summary>
        private readonly EditorTable windowEnabled;
        /// <summary>
        /// Sixty-four values written by SearchReference and read by EnableEditor; they are not
        /// reset between glyphs.
        /// </summary>
        private readonly double[] lineHeader;
        /// <summary>
        /// True from 12 16 subfunction 1 until subfunction 0; while it is true, moves store points
        /// instead of drawing when fewer than seven are counted.
        /// </summary>
        private bool generatorPosition;
        /// <summary>
        /// Seven flex points indexed by timerLength and read back by 12 16 subfunction 0.
        /// </summary>
        private readonly PdfPoint[] parentVariable;
        /// <summary>
        /// Slot for the next flex point; reset to 0 at flex start, at flex end and for each glyph.
        /// </summary>
        private int timerLength;
    }
}
