/*
 * Interprets a glyph's charstring bytes, in the Type 1 number and operator encoding, into drawing
 * calls on an ExtensibleGraphicPath. NavigateRegistry fetches the bytes from the StoreTree, resets
 * the per-glyph fields and hands the bytes to RemoveStream. RemoveStream decodes numbers into an
 * operand list and sends operator bytes to the private helpers; callsubr and the 12 6 escape
 * re-enter it with other byte arrays but the same lists and path. A second list carries values
 * from the 12 16 handler to the 12 17 one. The finished path is scaled by 1 / ResolveStream and
 * stored in the returned GlyphDefinition.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android
{
    internal class ProcessEditor
    {
        #region ----------Fields----------

        /// <summary>
        /// Subroutine numbers currently being interpreted, stored as key and value alike;
        /// ConnectRegistry will not re-enter one that is present, and NavigateRegistry clears this
        /// per glyph.
        /// </summary>
        private Dictionary<int, int> versionCache;
        /// <summary>
        /// Nesting depth for the 12 6 escape handled by TestActivity; once it reaches 8 that
        /// handler interprets nothing.
        /// </summary>
        private int rootContainer;
        private byte[] containerCache;
        /// <summary>
        /// Supplies glyph bytes (UncheckCondition), subroutine bytes (InsertView), the byte arrays
        /// for TestActivity (TestActivator) and the ResolveStream divisor.
        /// </summary>
        private StoreTree cancelEnabled;
        /// <summary>
        /// 64 slots written by ListEditor and read by DeleteLine; indexes outside 0 to 63 are
        /// ignored by both.
        /// </summary>
        private double[] outputList;
        /// <summary>
        /// While true, the three move handlers store their offsets in optionsMap instead of moving
        /// the path.
        /// </summary>
        private bool activeCancel;
        /// <summary>
        /// Seven relative points collected while activeCancel is set; ResolveOutline turns them
        /// into two curves.
        /// </summary>
        private PdfPoint[] optionsMap;
        /// <summary>
        /// Slot in optionsMap for the next stored point; ResolveOutline resets it and advances it
        /// by one for each call with selector 2.
        /// </summary>
        private int reasonHeader;

        #endregion

        #region ----------Constructores----------

        /// <summary>
        /// Only allocates buffers; the per-glyph fields are reset at the start of NavigateRegistry,
        /// so one instance serves many codes, but calls on it must not overlap because they share
        /// those fields.
        /// </summary>
        internal ProcessEditor(StoreTree versionCache)
        {
            this.cancelEnabled = versionCache;

            containerCache = new byte[32];

            outputList = new double[64];
            optionsMap = new PdfPoint[7];
            this.versionCache = new Dictionary<int, int>();
        }

        #endregion

        #region ----------Methods----------

        /// <summary>
        /// Codes of 256 or more, and codes for which UncheckCondition returns null, get an empty
        /// GlyphDefinition with nothing added to OpenNode. Otherwise the path is opened, filled by
        /// RemoveStream, scaled, and its TestOptions result is appended. The local cancelEnabled
        /// shadows the field holding the StoreTree.
        /// </summary>
        internal GlyphDefinition NavigateRegistry(int versionCache, ExtensibleGraphicPath rootContainer)
        {
            var containerCache = new GlyphDefinition();

            if (versionCache >= 256) return containerCache;

            var cancelEnabled = this.cancelEnabled.UncheckCondition(versionCache);

            if (cancelEnabled != null)
            {
                // Reset before every glyph so that subroutine marks, nesting depth and collected
                // points from the previous code cannot leak into this one.
                this.versionCache.Clear();
                this.rootContainer = 0;
                activeCancel = false;
                reasonHeader = 0;

                rootContainer.OpenTreeNode();

                // The first list holds operands; the second receives values pushed by
                // ResolveOutline, which FreeSelection later moves back.
                var outputList = new TextFileDictionary();
                var optionsMap = new TextFileDictionary();

                RemoveStream(cancelEnabled, 0, outputList, optionsMap, rootContainer, this.versionCache);

                // Scales both axes by 1 / ResolveStream with no translation: with a ResolveStream
                // of 1000, a coordinate of 500 becomes 0.5.
                var cacheContext = new PdfMatrix(1D / this.cancelEnabled.ResolveStream, 0, 0, 1D / this.cancelEnabled.ResolveStream, 0D, 0D);

                rootContainer.NavigateRegistry(cacheContext);

                containerCache.OpenNode.Add(rootContainer.TestOptions());
            }

            return containerCache;
        }

        /// <summary>
        /// Walks the bytes once, advancing i past any extra bytes a number or escape consumes.
        /// Bytes 32 to 255, and 28, start numbers that go to ExtractDisk; the rest are operators.
        /// Operators not listed, such as 2 or 15, leave the operands untouched. rootContainer is
        /// only handed on to ConnectRegistry, which passes it back when it recurses.
        /// </summary>
        private void RemoveStream(byte[] versionCache, int rootContainer, TextFileDictionary containerCache, TextFileDictionary cancelEnabled, ExtensibleGraphicPath outputList, Dictionary<int, int> activeCancel)
        {
            var defaultMethod = true;
            int opTokenByte = 0;
            double dictEntryOrOperand = 0;

            for (int i = 0; i < versionCache.Length; i++)
            {
                opTokenByte = versionCache[i];

                if (opTokenByte >= 32 && opTokenByte <= 246)
                {
                    // One-byte number: 139 gives 0, 32 gives -107 and 246 gives 107.
                    dictEntryOrOperand = opTokenByte - 139;

                    containerCache.ExtractDisk(dictEntryOrOperand);
                }
                else if (opTokenByte >= 247 && opTokenByte <= 250)
                {
                    if (i + 1 < versionCache.Length)
                    {
                        var byte2 = versionCache[i + 1];

                        // Two-byte positive number from 108 to 1131: 247,0 gives 108, and 250,255
                        // gives 3 * 256 + 255 + 108 = 1131.
                        dictEntryOrOperand = ((opTokenByte - 247) * 256) + byte2 + 108;

                        containerCache.ExtractDisk(dictEntryOrOperand);

                        ++i;
                    }
                    else
                    {
                        // Here and in the negative branch, a number cut off at the end of the
                        // bytes clears the operands and ends this pass.
                        containerCache.RemoveStream();

                        break;
                    }
                }
                else if (opTokenByte >= 251 && opTokenByte <= 254)
                {
                    if (i + 1 < versionCache.Length)
                    {
                        var byte2 = versionCache[i + 1];

                        // Mirror of the positive case: 251,0 gives -108, and 254,255 gives -1131.
                        dictEntryOrOperand = (-(opTokenByte - 251) * 256) - byte2 - 108;

                        containerCache.ExtractDisk(dictEntryOrOperand);

                        ++i;
                    }
                    else
                    {
                        containerCache.RemoveStream();

                        break;
                    }
                }
                else
                {
                    switch (opTokenByte)
                    {
                        // These operators are skipped, and their operands stay in the list for
                        // whichever operator comes next.
                        case 2:
                        case 15:
                        case 16:
                        case 17:
                        case 19:
                        case 20:
                        case 23:
                        case 24:
                        case 25:
                        case 26:
                        case 27:
                        case 29:
                            break;
                        // The four following bytes form a big-endian 32-bit integer, so 0,0,1,0
                        // gives 256. If fewer than four bytes remain, the operands are cleared;
                        // that break leaves only the switch, so scanning carries on with the next
                        // byte.
                        case 255:

                            if (i + 4 < versionCache.Length)
                            {
                                dictEntryOrOperand = (versionCache[i + 1] << 24) + (versionCache[i + 2] << 16) + (versionCache[i + 3] << 8) + versionCache[i + 4];
                            }
                            else
                            {
                                containerCache.RemoveStream();

                                break;
                            }

                            containerCache.ExtractDisk(dictEntryOrOperand);

                            i += 4;
                            break;

                        // The two following bytes form a signed 16-bit value through the short
                        // cast: 0x00,0x64 gives 100 and 0xFF,0xFE gives -2. When either byte is
                        // missing, only the operands are cleared.
                        case 28:
                            if (i + 2 < versionCache.Length)
                            {
                                dictEntryOrOperand = (short)((versionCache[i + 1] << 8) + versionCache[i + 2]);

                                containerCache.ExtractDisk(dictEntryOrOperand);

                                i += 2;
                            }
                            else
                            {
                                containerCache.RemoveStream();
                            }
                            break;

                        //hstem
                        case 1:
                            SplitTextFile(containerCache);
                            break;

                        case 3:
                            ExtractMethod(containerCache);
                            break;

                        //vmoveto
                        case 4:
                            EditFunction(containerCache, outputList, ref defaultMethod);
                            break;

                        //rlineto
                        case 5:
                            RegisterTreeNode(containerCache, outputList);
                            break;

                        //hlineto
                        case 6:
                            NavigateDrive(containerCache, outputList);
                            break;

                        //vlineto
                        case 7:
                            FreeConfig(containerCache, outputList);
                            break;

                        //rrcurveto
                        case 8:
                            AllocateDevice(containerCache, outputList);
                            break;

                        case 9:
                            UpdateMethod(containerCache, outputList);
                            break;

                        //callsubr
                        case 10:
                            ConnectRegistry(rootContainer, containerCache, cancelEnabled, outputList, activeCancel);
                            break;

                        // Does nothing: a subroutine's bytes run to their end, and control returns
                        // when the nested RemoveStream call finishes.
                        case 11:
                            IncreaseIcon();
                            break;

                        //Escape
                        case 12:

                            // The byte after 12 picks the operator; unknown ones are skipped, and
                            // i steps over the escape byte either way. With no byte left, the
                            // operands are cleared.
                            if (i + 1 < versionCache.Length)
                            {
                                var escOperator = versionCache[i + 1];

                                switch (escOperator)
                                {
                                    case 1:
                                        OpenTreeNode(containerCache);
                                        break;

                                    case 2:
                                        AttachDatabase(containerCache);
                                        break;

                                    case 6:
                                        TestActivity(containerCache, cancelEnabled, outputList, activeCancel);
                                        break;

                                    case 7:
                                        SplitTeltanex(containerCache, outputList);
                                        break;

                                    case 12:
                                        FormatForm(containerCache);
                                        break;

                                    case 16:
                                        ResolveOutline(containerCache, cancelEnabled, outputList);
                                        break;

                                    case 17:
                                        FreeSelection(containerCache, cancelEnabled);
                                        break;

                                    case 33:
                                        SearchView(containerCache, outputList);
                                        break;

                                    default:
                                        break;
                                }

                                ++i;
                            }
                            else
                            {
                                containerCache.RemoveStream();
                            }
                            break;

                        case 13:
                            AttachAspect(containerCache, outputList);
                            break;

                        case 14:
                            OrderTeltanex(containerCache, outputList);
                            break;

                        case 18:
                            SplitTextFile(containerCache);
                            break;

                        case 21:
                            PrintCommand(containerCache, outputList, ref defaultMethod);
                            break;

                        case 22:
                            SortCommand(containerCache, outputList, ref defaultMethod);
                            break;

                        //vhcurveto
                        case 30:
                            DisposeIcon(containerCache, outputList);
                            break;

                        //hvcurveto
                        case 31:
                            AttachPartition(containerCache, outputList);
                            break;

                        default:
                            break;

                    }//switch
                }
            }//for loop
        }

        /// <summary>
        /// Reads two operands and clears the list; nothing reaches the path, so operators 1 and 18
        /// only discard their values.
        /// </summary>
        private void SplitTextFile(TextFileDictionary versionCache)
        {
            double y = versionCache.RebuildToolbar();
            double dy = versionCache.RebuildToolbar();
            versionCache.RemoveStream();
        }

        /// <summary>
        /// Reads six operands and drops them with the rest of the list; the path is not touched,
        /// and OpenTreeNode does the same.
        /// </summary>
        private void AttachDatabase(TextFileDictionary versionCache)
        {
            double dx1 = versionCache.RebuildToolbar();
            double dy1 = versionCache.RebuildToolbar();
            double dx2 = versionCache.RebuildToolbar();
            double dy2 = versionCache.RebuildToolbar();
            double dx3 = versionCache.RebuildToolbar();
            double dy3 = versionCache.RebuildToolbar();
            versionCache.RemoveStream();
        }

        /// <summary>
        /// Drops two operands and then everything else. OpenReference and SortContext call this
        /// too, so their own clear finds the list already empty.
        /// </summary>
        private void ExtractMethod(TextFileDictionary versionCache)
        {
            double x = versionCache.RebuildToolbar();
            double y = versionCache.RebuildToolbar();
            versionCache.RemoveStream();
        }

        private void OpenTreeNode(TextFileDictionary versionCache)
        {
            double dx1 = versionCache.RebuildToolbar();
            double dy1 = versionCache.RebuildToolbar();
            double dx2 = versionCache.RebuildToolbar();
            double dy2 = versionCache.RebuildToolbar();
            double dx3 = versionCache.RebuildToolbar();
            double dy3 = versionCache.RebuildToolbar();
            versionCache.RemoveStream();
        }

        /// <summary>
        /// Returns ceil(n / 8) for the count n passed by reference: 12 gives (11 &gt;&gt; 3) + 1 =
        /// 2, and 0 or less gives 0. The operand list ends up empty.
        /// </summary>
        private int OpenReference(TextFileDictionary versionCache, ref int rootContainer, ref bool containerCache)
        {
            int toFillWidth = 0;
            if (versionCache.QuoteSolution > 0)
                ExtractMethod(versionCache);

            if (rootContainer > 0)
                toFillWidth = ((rootContainer - 1) >> 3) + 1;

            versionCache.RemoveStream();

            return toFillWidth;
        }

        /// <summary>
        /// Same computation as OpenReference: 17 gives 3 and 8 gives 1.
        /// </summary>
        private int SortContext(TextFileDictionary versionCache, ref int rootContainer, ref bool containerCache)
        {
            int toFillWidth = 0;
            if (versionCache.QuoteSolution > 0)
                ExtractMethod(versionCache);

            if (rootContainer > 0)
                toFillWidth = ((rootContainer - 1) >> 3) + 1;

            versionCache.RemoveStream();

            return toFillWidth;
        }

        /// <summary>
        /// Reads and drops two operands; the path's current point stays as it is.
        /// </summary>
        private void SearchView(TextFileDictionary versionCache, ExtensibleGraphicPath rootContainer)
        {
            versionCache.RebuildToolbar();

            versionCache.RebuildToolbar();

            versionCache.RemoveStream();
        }

        /// <summary>
        /// Of the two values read, only the second goes to the path's AttachAspect, with 0 as its
        /// second argument.
        /// </summary>
        private void AttachAspect(TextFileDictionary versionCache, ExtensibleGraphicPath rootContainer)
        {
            double dx1 = versionCache.RebuildToolbar();
            double dx2 = versionCache.RebuildToolbar();
            rootContainer.AttachAspect(dx2, 0);
            versionCache.RemoveStream();
        }

        /// <summary>
        /// Reads four values and passes the fourth and then the third to the path's AttachAspect;
        /// the first two are dropped.
        /// </summary>
        private void SplitTeltanex(TextFileDictionary versionCache, ExtensibleGraphicPath rootContainer)
        {
            double dx1 = versionCache.RebuildToolbar();
            double dy2 = versionCache.RebuildToolbar();
            double dx3 = versionCache.RebuildToolbar();
            double dx4 = versionCache.RebuildToolbar();
            rootContainer.AttachAspect(dx4, dx3);
            versionCache.RemoveStream();
        }

        /// <summary>
        /// The first value read is used as y and the second as x. During point collection the pair
        /// is stored at slot reasonHeader instead of moving the path; a slot index outside 0 to 6
        /// falls back to a normal move.
        /// </summary>
        private void PrintCommand(TextFileDictionary versionCache, ExtensibleGraphicPath rootContainer, ref bool containerCache)
        {
            var gly = versionCache.RebuildToolbar();
            double idx = versionCache.RebuildToolbar();

            if (activeCancel && reasonHeader >= 0 && reasonHeader < optionsMap.Length)
            {
                optionsMap[reasonHeader] = new PdfPoint();
                optionsMap[reasonHeader].X = idx;
                optionsMap[reasonHeader].Y = gly;
            }
            else
            {
                rootContainer.SortCommand(idx, gly);
            }
            versionCache.RemoveStream();
        }

        /// <summary>
        /// Horizontal-only version of PrintCommand: y is 0, and the stored x passes through a float
        /// cast.
        /// </summary>
        private void SortCommand(TextFileDictionary versionCache, ExtensibleGraphicPath rootContainer, ref bool containerCache)
        {
            double dx = versionCache.RebuildToolbar();

            if (activeCancel && reasonHeader >= 0 && reasonHeader < optionsMap.Length)
            {
                optionsMap[reasonHeader] = new PdfPoint();
                optionsMap[reasonHeader].X = (float)dx;
                optionsMap[reasonHeader].Y = 0;
            }
            else
            {
                rootContainer.SortCommand(dx, 0);
            }
            versionCache.RemoveStream();
        }

        /// <summary>
        /// Vertical-only version of PrintCommand, with x fixed at 0.
        /// </summary>
        private void EditFunction(TextFileDictionary versionCache, ExtensibleGraphicPath rootContainer, ref bool containerCache)
        {
            double dy = versionCache.RebuildToolbar();

            if (activeCancel && reasonHeader >= 0 && reasonHeader < optionsMap.Length)
            {
                optionsMap[reasonHeader] = new PdfPoint();
                optionsMap[reasonHeader].X = 0;
                optionsMap[reasonHeader].Y = dy;
            }
            else
            {
                rootContainer.SortCommand(0, dy);
            }
            versionCache.RemoveStream();
        }

        /// <summary>
        /// Passes the second value read as the first argument of the path's RegisterTreeNode.
        /// </summary>
        private void RegisterTreeNode(TextFileDictionary versionCache, ExtensibleGraphicPath rootContainer)
        {
            double dx = versionCache.RebuildToolbar();
            double dy = versionCache.RebuildToolbar();

            rootContainer.RegisterTreeNode(dy, dx);
            versionCache.RemoveStream();
        }

        /// <summary>
        /// One value is used as x, with y fixed at 0.
        /// </summary>
        private void NavigateDrive(TextFileDictionary versionCache, ExtensibleGraphicPath rootContainer)
        {
            double dx = versionCache.RebuildToolbar();

            rootContainer.RegisterTreeNode(dx, 0);
            versionCache.RemoveStream();
        }

        /// <summary>
        /// One value is used as y, with x fixed at 0.
        /// </summary>
        private void FreeConfig(TextFileDictionary versionCache, ExtensibleGraphicPath rootContainer)
        {
            double dy = versionCache.RebuildToolbar();

            rootContainer.RegisterTreeNode(0, dy);
        }

        /// <summary>
        /// Reads six values and passes them to DisableOptions in reverse order, so the last value
        /// read becomes the first argument.
        /// </summary>
        private void AllocateDevice(TextFileDictionary versionCache, ExtensibleGraphicPath rootContainer)
        {
            double dx1 = versionCache.RebuildToolbar();
            double dy1 = versionCache.RebuildToolbar();
            double dx2 = versionCache.RebuildToolbar();
            double dy2 = versionCache.RebuildToolbar();
            double dx3 = versionCache.RebuildToolbar();
            double dy3 = versionCache.RebuildToolbar();

            rootContainer.DisableOptions(dy3, dx3, dy2, dx2, dy1, dx1);
            versionCache.RemoveStream();
        }

        /// <summary>
        /// While eight or more operands remain, six are taken with NavigateRegistry for one curve,
        /// and the last two then make a line. With 14 operands that is two curves and a line; with
        /// fewer than 8, only the line is drawn.
        /// </summary>
        private void DisableOptions(TextFileDictionary versionCache, ExtensibleGraphicPath rootContainer)
        {
            while (versionCache.QuoteSolution >= 8)
            {
                double dx1 = versionCache.NavigateRegistry();
                double dy1 = versionCache.NavigateRegistry();
                double dx2 = versionCache.NavigateRegistry();
                double dy2 = versionCache.NavigateRegistry();
                double dx3 = versionCache.NavigateRegistry();
                double dy3 = versionCache.NavigateRegistry();

                rootContainer.DisableOptions(dx1, dy1, dx2, dy2, dx3, dy3);
            }

            double dx = versionCache.NavigateRegistry();
            double dy = versionCache.NavigateRegistry();

            rootContainer.RegisterTreeNode(dx, dy);
            versionCache.RemoveStream();
        }

        /// <summary>
        /// Opposite layout to DisableOptions: pairs become lines while eight or more operands
        /// remain, then six make one curve. With 10 operands, two lines use four values and the
        /// remaining six make the curve.
        /// </summary>
        private void SplitXmlFile(TextFileDictionary versionCache, ExtensibleGraphicPath rootContainer)
        {
            while (versionCache.QuoteSolution >= 8)
            {
                double dy1 = versionCache.NavigateRegistry();
                double dx2 = versionCache.NavigateRegistry();
                rootContainer.RegisterTreeNode(dy1, dx2);
            }

            double dx1 = versionCache.NavigateRegistry();
            double dy2 = versionCache.NavigateRegistry();
            double dx3 = versionCache.NavigateRegistry();
            double dy3 = versionCache.NavigateRegistry();
            double dx4 = versionCache.NavigateRegistry();
            double dy4 = versionCache.NavigateRegistry();
            rootContainer.DisableOptions(dx1, dy2, dx3, dy3, dx4, dy4);
            versionCache.RemoveStream();
        }

        /// <summary>
        /// An odd count puts a leading value into dy0 for the first curve only; each later group of
        /// four makes a curve with 0 as its fifth argument. With 9 operands that gives dy0 and two
        /// curves, the second with dy0 reset to 0.
        /// </summary>
        private void TestOptions(TextFileDictionary versionCache, ExtensibleGraphicPath rootContainer)
        {
            double dy0 = 0;

            if (versionCache.QuoteSolution % 2 == 1) dy0 = versionCache.NavigateRegistry();

            while (versionCache.QuoteSolution >= 4)
            {
                double dxa = versionCache.NavigateRegistry();
                double dxb = versionCache.NavigateRegistry();
                double dyb = versionCache.NavigateRegistry();
                double dxc = versionCache.NavigateRegistry();
                rootContainer.DisableOptions(dy0, dxa, dxb, dyb, 0, dxc);
                dy0 = 0;
            }
            versionCache.RemoveStream();
        }

        /// <summary>
        /// Like TestOptions, except that the leading odd value goes into the second argument and
        /// the zero into the sixth.
        /// </summary>
        private void DisconnectNetwork(TextFileDictionary versionCache, ExtensibleGraphicPath rootContainer)
        {
            double dx0 = 0;

            if (versionCache.QuoteSolution % 2 == 1) dx0 = versionCache.NavigateRegistry();

            while (versionCache.QuoteSolution >= 4)
            {
                double dya = versionCache.NavigateRegistry();
                double dxb = versionCache.NavigateRegistry();
                double dyb = versionCache.NavigateRegistry();
                double dxc = versionCache.NavigateRegistry();
                rootContainer.DisableOptions(dya, dx0, dxb, dyb, dxc, 0);
                dx0 = 0;
            }
            versionCache.RemoveStream();
        }

        /// <summary>
        /// Reads four values and places them in reverse as (0, 4th, 3rd, 2nd, 1st, 0).
        /// </summary>
        private void DisposeIcon(TextFileDictionary versionCache, ExtensibleGraphicPath rootContainer)
        {
            double dy1 = versionCache.RebuildToolbar();
            double dxc = versionCache.RebuildToolbar();
            double dyc = versionCache.RebuildToolbar();
            double dyd = versionCache.RebuildToolbar();

            rootContainer.DisableOptions(0, dyd, dyc, dxc, dy1, 0);
            versionCache.RemoveStream();
        }

        /// <summary>
        /// Reads four values and places them as (4th, 0, 3rd, 2nd, 0, 1st).
        /// </summary>
        private void AttachPartition(TextFileDictionary versionCache, ExtensibleGraphicPath rootContainer)
        {
            double dx1 = versionCache.RebuildToolbar();
            double dxa = versionCache.RebuildToolbar();
            double dyb = versionCache.RebuildToolbar();
            double dxc = versionCache.RebuildToolbar();

            rootContainer.DisableOptions(dxc, 0, dyb, dxa, 0, dx1);
            versionCache.RemoveStream();
        }

        /// <summary>
        /// Twelve values taken with NavigateRegistry become two curves of six values each, in the
        /// order taken.
        /// </summary>
        private void SearchConnection(TextFileDictionary versionCache, ExtensibleGraphicPath rootContainer)
        {
            double dxa = versionCache.NavigateRegistry();
            double dxb = versionCache.NavigateRegistry();
            double dxc = versionCache.NavigateRegistry();
            double dxd = versionCache.NavigateRegistry();
            double dxe = versionCache.NavigateRegistry();
            double dxf = versionCache.NavigateRegistry();

            rootContainer.DisableOptions(dxa, dxb, dxc, dxd, dxe, dxf);

            dxa = versionCache.NavigateRegistry();
            dxb = versionCache.NavigateRegistry();
            dxc = versionCache.NavigateRegistry();
            dxd = versionCache.NavigateRegistry();
            dxe = versionCache.NavigateRegistry();
            dxf = versionCache.NavigateRegistry();

            rootContainer.DisableOptions(dxa, dxb, dxc, dxd, dxe, dxf);
            versionCache.RemoveStream();
        }

        /// <summary>
        /// Seven values become two curves: (1st, 0, 2nd, 3rd, 4th, 0) and then (5th, 0, 6th, 0,
        /// 7th, 0).
        /// </summary>
        private void BatchBuildTreeNode(TextFileDictionary versionCache, ExtensibleGraphicPath rootContainer)
        {
            double dxa = versionCache.NavigateRegistry();
            double dxb = versionCache.NavigateRegistry();
            double dxc = versionCache.NavigateRegistry();
            double dxd = versionCache.NavigateRegistry();
            double dxe = versionCache.NavigateRegistry();
            double dxf = versionCache.NavigateRegistry();
            double dyf = versionCache.NavigateRegistry();

            rootContainer.DisableOptions(dxa, 0, dxb, dxc, dxd, 0);
            rootContainer.DisableOptions(dxe, 0, dxf, 0, dyf, 0);

            versionCache.RemoveStream();
        }

        /// <summary>
        /// Eleven values are taken; the first ten form two curves. The eleventh becomes the final x
        /// offset when the absolute sum of the 1st, 3rd, 5th, 7th and 9th values exceeds that of
        /// the even-numbered ones, and the final y offset otherwise. For example, sums of 40 and
        /// -10 put it in the fifth argument of the second curve, with 0 in the sixth.
        /// </summary>
        private void IncreaseDeployment(TextFileDictionary versionCache, ExtensibleGraphicPath rootContainer)
        {
            double dxa = versionCache.NavigateRegistry();
            double dxb = versionCache.NavigateRegistry();
            double dxc = versionCache.NavigateRegistry();
            double dxd = versionCache.NavigateRegistry();
            double dxe = versionCache.NavigateRegistry();
            double dyf = versionCache.NavigateRegistry();
            double dxf = versionCache.NavigateRegistry();
            double dyf2 = versionCache.NavigateRegistry();
            double dxg = versionCache.NavigateRegistry();
            double dyg = versionCache.NavigateRegistry();
            double x = dxa + dxc + dxe + dxf + dxg;
            double y = dxb + dxd + dyf + dyf2 + dyg;
            double dyg2 = versionCache.NavigateRegistry();

            double dfx = 0, dfy = 0;
            if (Math.Abs(x) > Math.Abs(y))
                dfx = dyg2;
            else
                dfy = dyg2;

            rootContainer.DisableOptions(dxa, dxb, dxc, dxd, dxe, dyf);
            rootContainer.DisableOptions(dxf, dyf2, dxg, dyg, dfx, dfy);
            versionCache.RemoveStream();
        }

        /// <summary>
        /// Nine values become (1st to 5th, 0) and then (6th, 0, 7th, 8th, 9th, 0).
        /// </summary>
        private void SearchAction(TextFileDictionary versionCache, ExtensibleGraphicPath rootContainer)
        {
            double dxa = versionCache.NavigateRegistry();
            double dxb = versionCache.NavigateRegistry();
            double dxc = versionCache.NavigateRegistry();
            double dxd = versionCache.NavigateRegistry();
            double dxe = versionCache.NavigateRegistry();
            double dxf = versionCache.NavigateRegistry();
            double dyf2 = versionCache.NavigateRegistry();
            double dxg = versionCache.NavigateRegistry();
            double dyg = versionCache.NavigateRegistry();

            rootContainer.DisableOptions(dxa, dxb, dxc, dxd, dxe, 0);
            rootContainer.DisableOptions(dxf, 0, dyf2, dxg, dyg, 0);
            versionCache.RemoveStream();
        }

        /// <summary>
        /// This method and OrderTeltanex only call EnableMenu on the path, leaving the operands in
        /// place.
        /// </summary>
        private void UpdateMethod(TextFileDictionary versionCache, ExtensibleGraphicPath rootContainer)
        {
            rootContainer.EnableMenu();
        }

        private void OrderTeltanex(TextFileDictionary versionCache, ExtensibleGraphicPath rootContainer)
        {
            rootContainer.EnableMenu();
        }

        /// <summary>
        /// The depth counter is raised on entry, and the method returns at once when it has reached
        /// 8; otherwise the counter is lowered after the nested runs. The byte array for the third
        /// of the last four operands runs first. The path's SplitTeltanex then gets the first two,
        /// and finally the fourth operand's array runs, all on the same lists and path.
        /// </summary>
        private void TestActivity(TextFileDictionary versionCache, TextFileDictionary rootContainer, ExtensibleGraphicPath containerCache, Dictionary<int, int> cancelEnabled)
        {
            this.rootContainer++;

            if (this.rootContainer >= 8) return;

            byte[] byte0, byte1; double d2, d3;
            TestContext(versionCache, out byte0, out byte1, out d2, out d3);
            if (byte0 != null && byte1 != null)
            {
                RemoveStream(byte1, 0, versionCache, rootContainer, containerCache, cancelEnabled);
                containerCache.SplitTeltanex(d2, d3);
                RemoveStream(byte0, 0, versionCache, rootContainer, containerCache, cancelEnabled);
            }
            this.rootContainer--;
        }

        /// <summary>
        /// With fewer than four operands, both arrays stay null and both numbers stay 0. Otherwise,
        /// extra operands are taken with NavigateRegistry until four remain; these become the two
        /// numbers and the two indexes passed to TestActivator.
        /// </summary>
        private void TestContext(TextFileDictionary versionCache, out byte[] rootContainer, out byte[] containerCache, out double cancelEnabled, out double outputList)
        {
            var subrOffset = 0;
            var glyphSubrIndex = 0;
            cancelEnabled = outputList = 0;
            rootContainer = containerCache = null;

            if (versionCache.QuoteSolution >= 4)
            {
                while (versionCache.QuoteSolution >= 5) versionCache.NavigateRegistry();

                cancelEnabled = versionCache.NavigateRegistry();
                outputList = versionCache.NavigateRegistry();
                glyphSubrIndex = (int)versionCache.NavigateRegistry();
                subrOffset = (int)versionCache.NavigateRegistry();
                containerCache = this.cancelEnabled.TestActivator(glyphSubrIndex);
                rootContainer = this.cancelEnabled.TestActivator(subrOffset);
            }
        }

        private void IncreaseIcon()
        {

        }

        /// <summary>
        /// Runs subroutine bytes from InsertView inline. The number is marked before the nested
        /// RemoveStream and unmarked after, so a subroutine reached again while still running,
        /// directly or through others, is skipped rather than recursing without end. Calling it
        /// again later in sequence still works. A null byte array is skipped, and the mark is still
        /// removed.
        /// </summary>
        private void ConnectRegistry(int versionCache, TextFileDictionary rootContainer, TextFileDictionary containerCache, ExtensibleGraphicPath cancelEnabled, Dictionary<int, int> outputList)
        {
            int iSubrNumber = (int)rootContainer.RebuildToolbar();

            if (outputList.ContainsKey(iSubrNumber)) return;

            outputList[iSubrNumber] = iSubrNumber;

            byte[] cacheBuf = this.cancelEnabled.InsertView(iSubrNumber);

            if (cacheBuf != null) RemoveStream(cacheBuf, versionCache, rootContainer, containerCache, cancelEnabled, outputList);

            bool f = outputList.Remove(iSubrNumber);
        }

        /// <summary>
        /// The first value read selects the action, and the second is read and dropped. Selector 1
        /// starts point collection, 2 moves to the next slot, and 3 pushes 3 onto the second list.
        /// Selector 0 ends collection, reads three more values and pushes the first two onto the
        /// second list for FreeSelection.
        /// </summary>
        private void ResolveOutline(TextFileDictionary versionCache, TextFileDictionary rootContainer, ExtensibleGraphicPath containerCache)
        {
            int op = (int)versionCache.RebuildToolbar();
            double dsidebearing = versionCache.RebuildToolbar();

            switch (op)
            {
                case 0:
                {
                    var dy = (int)versionCache.RebuildToolbar();
                    var dx = (int)versionCache.RebuildToolbar();
                    var dwidth = versionCache.RebuildToolbar();

                    // Collection stores a point at slot 0, and each selector 2 then moves on.
                    // After seven stored points and seven advances the count is 7; any other count
                    // drops the points without drawing.
                    if (reasonHeader == 7)//number of args entered.
                    {
                        // The first point is relative to the current point and the second to the
                        // first, so their sum is the first control offset of the opening curve;
                        // the other points are used as stored.
                        var dx1 = optionsMap[0].X;
                        var dy1 = optionsMap[0].Y;
                        var dx2 = dx1 + optionsMap[1].X;
                        var dy2 = dy1 + optionsMap[1].Y;

                        var dx3 = optionsMap[2].X;
                        var dy3 = optionsMap[2].Y;
                        var dx4 = optionsMap[3].X;
                        var dy4 = optionsMap[3].Y;

                        containerCache.DisableOptions(dx2, dy2, dx3, dy3, dx4, dy4);
                        
                        
                        dx2 = optionsMap[4].X;
                        dy2 = optionsMap[4].Y;

                        dx3 = optionsMap[5].X;
                        dy3 = optionsMap[5].Y;
                        dx4 = optionsMap[6].X;
                        dy4 = optionsMap[6].Y;

                        containerCache.DisableOptions(dx2, dy2, dx3, dy3, dx4, dy4);
                    }
                    
                    activeCancel = false;
                    reasonHeader = 0;
                    // Pushed in this order onto the second list so that FreeSelection can hand
                    // them back.
                    rootContainer.ExtractDisk(dy);
                    rootContainer.ExtractDisk(dx);
                    break;
                }

                case 1:
                    activeCancel = true;
                    reasonHeader = 0;
                    break;

                case 2:
                    ++reasonHeader;
                    break;

                case 3:
                    rootContainer.ExtractDisk(3);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Moves one value from the second list to the operand list, or pushes 0 when the second
        /// list is empty.
        /// </summary>
        private void FreeSelection(TextFileDictionary versionCache, TextFileDictionary rootContainer)
        {
            if (rootContainer.QuoteSolution > 0)
            {
                double d2 = rootContainer.RebuildToolbar();
                versionCache.ExtractDisk(d2);
                return;
            }
            versionCache.ExtractDisk(0);
        }

        /// <summary>
        /// Pushes 1 only when both values read are nonzero, otherwise 0.
        /// </summary>
        private void SortProject(TextFileDictionary versionCache)
        {
            double dx = versionCache.RebuildToolbar();
            double dy = versionCache.RebuildToolbar();
            if (dy != 0 && dx != 0)
                versionCache.ExtractDisk(1);
            else
                versionCache.ExtractDisk(0);
        }

        /// <summary>
        /// Pushes 1 when either value read is nonzero, otherwise 0.
        /// </summary>
        private void NavigateToolbar(TextFileDictionary versionCache)
        {
            double dx = versionCache.RebuildToolbar();
            double dy = versionCache.RebuildToolbar();
            if (dx != 0 || dy != 0)
                versionCache.ExtractDisk(1);
            else
                versionCache.ExtractDisk(0);
        }

        /// <summary>
        /// Pushes 1 for a zero value and 0 for anything else.
        /// </summary>
        private void ConnectToolbar(TextFileDictionary versionCache)
        {
            double dx = versionCache.RebuildToolbar();
            if (dx != 0)
                versionCache.ExtractDisk(0);
            else
                versionCache.ExtractDisk(1);
        }

        /// <summary>
        /// Pushes 1 when the two values read are equal, otherwise 0.
        /// </summary>
        private void ReduceAction(TextFileDictionary versionCache)
        {
            double dx = versionCache.RebuildToolbar();
            double dy = versionCache.RebuildToolbar();
            if (dy == dx)
                versionCache.ExtractDisk(1);
            else
                versionCache.ExtractDisk(0);
        }

        /// <summary>
        /// Of the four values read, pushes the fourth when the second is at most the first,
        /// otherwise the third; for example, reading 5, 3, 7, 9 pushes 9.
        /// </summary>
        private void ReplacePath(TextFileDictionary versionCache)
        {
            double dx = versionCache.RebuildToolbar();
            double dy = versionCache.RebuildToolbar();
            double dx1 = versionCache.RebuildToolbar();
            double dxr = versionCache.RebuildToolbar();

            if (dy <= dx)
                versionCache.ExtractDisk(dxr);
            else
                versionCache.ExtractDisk(dx1);
        }

        /// <summary>
        /// Stores the second value read in outputList at the index given by the first, truncated to
        /// int; an index outside 0 to 63 is ignored.
        /// </summary>
        private void ListEditor(TextFileDictionary versionCache)
        {
            var dyd = (int)versionCache.RebuildToolbar();
            var dxd = versionCache.RebuildToolbar();

            if (dyd >= 0 && dyd < outputList.Length)
                outputList[dyd] = dxd;
        }

        /// <summary>
        /// Pushes the value stored at the index read; an out-of-range index pushes nothing at all.
        /// </summary>
        private void DeleteLine(TextFileDictionary versionCache)
        {
            var dyd = (int)versionCache.RebuildToolbar();

            if (dyd >= 0 && dyd < outputList.Length)
                versionCache.ExtractDisk(outputList[dyd]);
        }

        /// <summary>
        /// Pushes the absolute value of the operand read, so -3 becomes 3.
        /// </summary>
        private void DeleteMemory(TextFileDictionary versionCache)
        {
            double d1 = versionCache.RebuildToolbar();
            versionCache.ExtractDisk(Math.Abs(d1));
        }

        /// <summary>
        /// Pushes the sum of the two values read.
        /// </summary>
        private void InsertBookmark(TextFileDictionary versionCache)
        {
            double dx = versionCache.RebuildToolbar();
            double dy = versionCache.RebuildToolbar();
            versionCache.ExtractDisk(dy + dx);
        }

        /// <summary>
        /// Pushes the second value read minus the first: reading 2 then 10 pushes 8.
        /// </summary>
        private void ReplaceTreeNode(TextFileDictionary versionCache)
        {
            double dx = versionCache.RebuildToolbar();
            double dy = versionCache.RebuildToolbar();
            versionCache.ExtractDisk(dy - dx);
        }

        /// <summary>
        /// The first value read is the divisor: reading 4 then 10 pushes 2.5, and a zero divisor
        /// pushes 0 instead of dividing.
        /// </summary>
        private void FormatForm(TextFileDictionary versionCache)
        {
            double dy = versionCache.RebuildToolbar();
            double dx = versionCache.RebuildToolbar();
            if (dy == 0) versionCache.ExtractDisk(0);
            else versionCache.ExtractDisk(dx / dy);
        }

        private void AttachTemplate(TextFileDictionary versionCache)
        {
            double dx = versionCache.RebuildToolbar();
            versionCache.ExtractDisk(-dx);
        }

        /// <summary>
        /// Pushes a value in (0, 1]: a zero from NextDouble is replaced by 1, and a new Random is
        /// built on every call.
        /// </summary>
        private void DeleteBuilder(TextFileDictionary versionCache)
        {
            var random = new Random();
            var d1 = (float)random.NextDouble();
            if (d1 == 0) d1 = 1;
            versionCache.ExtractDisk(d1); //return a random value between 0 and 1.
        }

        private void UpdateDisk(TextFileDictionary versionCache)
        {
            // Pushes the product of the two values read.
            double dy = versionCache.RebuildToolbar();
            double dx = versionCache.RebuildToolbar();
            versionCache.ExtractDisk(dx * dy);
        }

        /// <summary>
        /// A negative input is clamped to 0 before the square root, so -4 pushes 0; the result
        /// passes through a float.
        /// </summary>
        private void EnableImage(TextFileDictionary versionCache)
        {
            var dx = versionCache.RebuildToolbar();
            if (dx < 0) dx = 0;
            versionCache.ExtractDisk((float)Math.Sqrt(dx));
        }

        private void EditView(TextFileDictionary versionCache)
        {
            var y = versionCache.RebuildToolbar();
        }

        /// <summary>
        /// Reads two values and passes them back to ExtractDisk in the order they were read.
        /// </summary>
        private void CheckOutline(TextFileDictionary versionCache)
        {
            double d1 = versionCache.RebuildToolbar();
            double dx = versionCache.RebuildToolbar();
            versionCache.ExtractDisk(d1);
            versionCache.ExtractDisk(dx);
        }

        /// <summary>
        /// Pushes the element at QuoteSolution - index - 1: with QuoteSolution 5 and index 1, that
        /// is element 3. A negative index, or one not below QuoteSolution, becomes 0.
        /// </summary>
        private void RebuildDatabase(TextFileDictionary versionCache)
        {
            int d1 = (int)versionCache.RebuildToolbar();
            if (d1 < 0 || d1 >= versionCache.QuoteSolution) d1 = 0;

            versionCache.ExtractDisk(versionCache[(versionCache.QuoteSolution - d1 - 1)]);
        }

        /// <summary>
        /// Reads i and then n, and calls AttachDatabase(n, i) only for a positive n.
        /// </summary>
        private void HidePackage(TextFileDictionary versionCache)
        {
            var i = (int)versionCache.RebuildToolbar();
            var n = (int)versionCache.RebuildToolbar();
            if (n > 0) versionCache.AttachDatabase(n, i);
        }

        private void DetachSymbol(TextFileDictionary versionCache)
        {
            // Pushes whatever the list's EnableMenu returns.
            versionCache.ExtractDisk(versionCache.EnableMenu());
        }
        #endregion
    }
}
