/*
 * Interprets glyph programs written as Type 2 charstrings (byte-coded numbers and operators) and
 * turns them into path commands on an ExtensibleGraphicPath. DisposeMemory resolves a glyph index
 * to a program, resets the path, and runs CloseDomain. It then hands the path a matrix and returns
 * a GlyphDefinition holding the path's AllocateStream result. CloseDomain pushes decoded numbers
 * onto an ImageHelper operand stack with SelectDatabase and dispatches each operator. Path
 * operators feed the path, stem operators only count hints, escape operators do stack arithmetic,
 * and subroutine calls re-enter CloseDomain with the same stack, hint count and path. Operands are
 * read with QuoteEmulator where the most recent value is wanted and with ClearView where they are
 * taken in written order.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace SeldaZo
{
    /// <summary>
    /// Keeps one Project and interprets its glyph programs. nestingDepth and the transient array
    /// live in fields, so they carry over from one DisposeMemory call to the next on the same
    /// instance.
    /// </summary>
    internal class ProjectEditor
    {
        private byte[] uriInitialized;

        /// <summary>
        /// Supplies everything the interpreter looks up: program bytes (AttachPartition),
        /// subroutines (RemoveEditor, EnableView), the code mapping ClearTeltanex, the index
        /// mapping and bound checked in DisposeMemory, and the matrices applied there.
        /// </summary>
        private Project generatorDisposed;

        /// <summary>
        /// Transient storage for put/get: DisconnectStub writes a slot and IncreaseProcess reads
        /// one, both limited to indexes 0..63. It is allocated once in the constructor and never
        /// cleared in this class, so values stay from earlier glyphs.
        /// </summary>
        private double[] childVersion;

        // Ten levels of subroutine nesting below a charstring, plus one level for the components of an accented character.
        private const int MaxNestingDepth = 11;

        /// <summary>
        /// Current recursion depth across subroutine calls and accent programs. Every increment is
        /// paired with a decrement in a finally block, so an exception inside a nested program does
        /// not leave the depth raised.
        /// </summary>
        private int nestingDepth;

        internal ProjectEditor(Project uriInitialized)
        {
            generatorDisposed = uriInitialized;
            this.uriInitialized = new byte[32];
            childVersion = new double[64];
        }

        /// <summary>
        /// Builds the glyph for index uriInitialized. The GlyphDefinition comes back empty when the
        /// index maps to 0, is at or above RemoveForm (bound checked only when no mapping ran), or
        /// has no program bytes. Any exception during interpretation is caught, and because the Add
        /// is the last step in the try, a failed glyph is also returned empty.
        /// </summary>
        internal MivaFen.Rendering.Core.Fonts.GlyphDefinition DisposeMemory(int uriInitialized, MivaFen.Rendering.Core.ExtensibleGraphicPath generatorDisposed)
        {

            MivaFen.Rendering.Core.Fonts.GlyphDefinition OpenEditorInternal = new MivaFen.Rendering.Core.Fonts.GlyphDefinition();
            // Cleared only when the mapping branch is taken, so a mapped index skips the
            // RemoveForm bound check below.
            bool checkRange = true;

            // Mapping needs both nodeHeader other than 0xFFFF and a non-null
            // DeleteDrive.childVersion. Index 0 passes through unmapped, while a nonzero index
            // that maps to 0 gives an empty glyph.
            if (this.generatorDisposed.ToggleSolution.nodeHeader != 0xFFFF)
            {
                if (this.generatorDisposed.DeleteDrive.childVersion != null)
                {
                    checkRange = false;
                    if (uriInitialized != 0)
                    {
                        uriInitialized = this.generatorDisposed.DeleteDrive.CloseDomain((ushort)uriInitialized);
                        if (uriInitialized == 0)
                        {
                            return OpenEditorInternal;
                        }
                    }
                }
            }

            if (checkRange && uriInitialized >= this.generatorDisposed.RemoveForm)
            {
                return OpenEditorInternal; // index out off range but no charstring
            }

            // A null result means there is no program for this index, and the empty glyph is
            // returned without touching the path.
            byte[] childVersionInternal = this.generatorDisposed.AttachPartition(uriInitialized);
            if (childVersionInternal != null)
            {
                // This value travels as CloseDomain's int argument down to AllocateStream, where
                // RemoveEditor uses it together with the popped index to select a subroutine.
                int renderInternal = this.generatorDisposed.DisconnectTreeNode(uriInitialized);
                // The hint count starts at zero for each glyph. Stem operators raise it, and
                // hint-mask operators size their mask bytes from it.
                int previousCaptionInternal = 0;
                // Each glyph gets a new operand stack, so no operands leak in from an earlier
                // glyph.
                ImageHelper activeSessionInternal = new ImageHelper();

                // The path is reset before interpretation so that commands from the previous glyph
                // are not kept.
                generatorDisposed.UncheckPage();
                try
                {
                    this.CloseDomain(childVersionInternal, renderInternal, activeSessionInternal, ref previousCaptionInternal, generatorDisposed);
                    // The default matrix comes from ToggleSolution. If the first ResolveXmlFile
                    // entry has its own matrix, userDataID decides: true combines them on a new
                    // PdfMatrix (leaving the stored default object untouched), false replaces the
                    // default outright.
                    MivaFen.Graphics.PdfMatrix renderMatrixPdfOperationInternal = this.generatorDisposed.ToggleSolution.idCollection;
                    if (this.generatorDisposed.ResolveXmlFile != null)
                    {
                        if (this.generatorDisposed.ResolveXmlFile.Count > 0)
                        {
                            NodeFactory provider = this.generatorDisposed.ResolveXmlFile[0];
                            if (provider != null && provider.idCollection != null)
                            {
                                if (this.generatorDisposed.ToggleSolution.userDataID)
                                {
                                    renderMatrixPdfOperationInternal = new MivaFen.Graphics.PdfMatrix(renderMatrixPdfOperationInternal);
                                    renderMatrixPdfOperationInternal.Multiply(provider.idCollection);
                                }
                                else
                                {
                                    renderMatrixPdfOperationInternal = provider.idCollection;
                                }
                            }
                        }
                    }

                    // A new PdfMatrix is built from the chosen one, so the object passed to the
                    // path is never the instance stored in ToggleSolution or ResolveXmlFile.
                    MivaFen.Graphics.PdfMatrix glyphOffsetPdfOperationInternal = new MivaFen.Graphics.PdfMatrix(renderMatrixPdfOperationInternal);

                    generatorDisposed.ClearView(glyphOffsetPdfOperationInternal);

                    // This is the only data put into the glyph. It runs after interpretation and
                    // the matrix, so it reflects every command the program produced.
                    OpenEditorInternal.RegisterTemplate.Add(generatorDisposed.AllocateStream());

                }
                catch
                {
                }
            }

            return OpenEditorInternal;
        }

        /// <summary>
        /// Runs one program from start to end. The parameters are the bytes, the id used for
        /// subroutine lookup, the operand stack, the shared hint count, and the target path. A
        /// multi-byte number or escape cut off by the end of the bytes stops this program at once
        /// with a return, while the caller carries on.
        /// </summary>
        private void CloseDomain(byte[] uriInitialized, int generatorDisposed, ImageHelper childVersion, ref int previousCaption, MivaFen.Rendering.Core.ExtensibleGraphicPath activeSession)
        {
            // Set true for every run, including each subroutine run. The first stem or move
            // operator that finds an extra leading operand clears it, so that operand is dropped
            // only once per run.
            bool ClearViewInternal = true;
            int RemoveActiveInternal = 0;
            double CompileUserInternal = 0.0;

            // Branches that read following bytes advance the index themselves, so those bytes are
            // never decoded as operators.
            for (int DisplayExecuteFontRootInternal = 0; DisplayExecuteFontRootInternal < uriInitialized.Length; DisplayExecuteFontRootInternal++)
            {
                RemoveActiveInternal = uriInitialized[DisplayExecuteFontRootInternal];
                // A single-byte number is the byte minus 139, so 32 gives -107, 139 gives 0 and
                // 246 gives 107.
                if (RemoveActiveInternal >= 32 && RemoveActiveInternal <= 246)
                {
                    CompileUserInternal = RemoveActiveInternal - 139;
                    childVersion.SelectDatabase(CompileUserInternal);
                }
                else if (RemoveActiveInternal >= 247 && RemoveActiveInternal <= 250)
                {
                    // This form needs one more byte. Without it the program ends here.
                    if (DisplayExecuteFontRootInternal + 1 >= uriInitialized.Length)
                    {
                        return;
                    }

                    int w = uriInitialized[DisplayExecuteFontRootInternal + 1];
                    // Covers 108..1131. For example, 247 followed by 0 gives 108, and 250 followed
                    // by 255 gives 3*256+255+108 = 1131.
                    CompileUserInternal = (RemoveActiveInternal - 247) * 256.0 + w + 108.0;
                    childVersion.SelectDatabase(CompileUserInternal);
                    DisplayExecuteFontRootInternal++;

                }
                else if (RemoveActiveInternal >= 251 && RemoveActiveInternal <= 254)
                {
                    if (DisplayExecuteFontRootInternal + 1 >= uriInitialized.Length)
                    {
                        return;
                    }

                    int w = uriInitialized[DisplayExecuteFontRootInternal + 1];
                    // Negative counterpart covering -108..-1131. For example, 251 followed by 0
                    // gives -108, and 254 followed by 255 gives -1131.
                    CompileUserInternal = -(RemoveActiveInternal - 251) * 256.0 - w - 108.0;
                    childVersion.SelectDatabase(CompileUserInternal);
                    DisplayExecuteFontRootInternal++;

                }
                else
                {
                    switch (RemoveActiveInternal)
                    {
                        // Operators 2, 9, 11, 13, 15, 16 and 17 are passed over: nothing is pushed
                        // or popped, and decoding continues with the next byte.
                        case 2:
                            break;
                        case 9:
                            break;
                        case 11:
                            break;
                        case 13:
                            break;
                        case 15:
                            break;
                        case 16:
                            break;
                        case 17:
                            break;
                        // A 16.16 fixed-point number in four bytes. The high pair is cast to
                        // short, so it is signed. For example, 00 01 80 00 gives 1 + 32768/65536 =
                        // 1.5, and FF FF 00 00 gives -1.
                        case 255:
                            if (DisplayExecuteFontRootInternal + 4 >= uriInitialized.Length)
                            {
                                return;
                            }

                            short k = (short)((uriInitialized[DisplayExecuteFontRootInternal + 1] << 8) + uriInitialized[DisplayExecuteFontRootInternal + 2]);
                            int n = (uriInitialized[DisplayExecuteFontRootInternal + 3] << 8) + uriInitialized[DisplayExecuteFontRootInternal + 4];
                            CompileUserInternal = k + (n / 65536f);
                            childVersion.SelectDatabase(CompileUserInternal);
                            DisplayExecuteFontRootInternal = DisplayExecuteFontRootInternal + 4;
                            break;
                        // Signed 16-bit integer in the next two bytes. For example, FF 38 gives
                        // -200, and 01 00 gives 256.
                        case 28:
                            if (DisplayExecuteFontRootInternal + 2 >= uriInitialized.Length)
                            {
                                return;
                            }

                            CompileUserInternal = (short)((uriInitialized[DisplayExecuteFontRootInternal + 1] << 8) + uriInitialized[DisplayExecuteFontRootInternal + 2]);
                            childVersion.SelectDatabase(CompileUserInternal);
                            DisplayExecuteFontRootInternal = DisplayExecuteFontRootInternal + 2;
                            break;
                        // Operators 1 and 18 share one handler, and so do 3 and 23. All four only
                        // count stem pairs into the hint count.
                        case 1:
                            this.SelectDatabase(childVersion, ref previousCaption, ref ClearViewInternal);
                            break;
                        case 3:
                            this.PublishPartition(childVersion, ref previousCaption, ref ClearViewInternal);
                            break;
                        case 4:
                            this.IncreaseFile(childVersion, activeSession, ref ClearViewInternal);
                            break;
                        case 5:
                            this.CloneView(childVersion, activeSession);
                            break;
                        // Pops a subroutine index and runs that subroutine against the same stack,
                        // hint count and path.
                        case 10:
                            this.AllocateStream(generatorDisposed, childVersion, ref previousCaption, activeSession);
                            break;
                        // Two-byte escape: the second byte picks the operation. The increment
                        // after the inner switch skips that byte whether or not it matched, so an
                        // unknown escape consumes both bytes and changes nothing.
                        case 12:
                            if (DisplayExecuteFontRootInternal + 1 >= uriInitialized.Length)
                            {
                                return;
                            }

                            switch (uriInitialized[DisplayExecuteFontRootInternal + 1])
                            {
                                case 3:
                                    this.NavigateReference(childVersion);
                                    break;
                                case 4:
                                    this.DetachPlugin(childVersion);
                                    break;
                                case 5:
                                    this.SearchCondition(childVersion);
                                    break;
                                case 9:
                                    this.EnableBuilder(childVersion);
                                    break;
                                case 10:
                                    this.ToggleBuilder(childVersion);
                                    break;
                                case 11:
                                    this.SortMethod(childVersion);
                                    break;
                                case 12:
                                    this.LoadXmlFile(childVersion);
                                    break;
                                case 14:
                                    this.PrintMenuItem(childVersion);
                                    break;
                                case 15:
                                    this.UncheckGroup(childVersion);
                                    break;
                                case 18:
                                    this.OrderAspect(childVersion);
                                    break;
                                case 20:
                                    this.DisconnectStub(childVersion);
                                    break;
                                case 21:
                                    this.IncreaseProcess(childVersion);
                                    break;
                                case 22:
                                    this.ClearProject(childVersion);
                                    break;
                                case 23:
                                    this.RegisterAction(childVersion);
                                    break;
                                case 24:
                                    this.HideMemory(childVersion);
                                    break;
                                case 26:
                                    this.CleanDeployment(childVersion);
                                    break;
                                case 27:
                                    this.DisposeProject(childVersion);
                                    break;
                                case 28:
                                    this.SaveTemplate(childVersion);
                                    break;
                                case 29:
                                    this.BuildMemory(childVersion);
                                    break;
                                case 30:
                                    this.IncreaseView(childVersion);
                                    break;
                                case 34:
                                    ShowGroup(childVersion, activeSession);
                                    break;
                                case 35:
                                    DeleteFunction(childVersion, activeSession);
                                    break;
                                case 36:
                                    TestReference(childVersion, activeSession);
                                    break;
                                case 37:
                                    EditRegistry(childVersion, activeSession);
                                    break;
                                default:
                                    break;
                            }

                            DisplayExecuteFontRootInternal++;
                            break;
                        // Acts only when OpenEditor finds at least four operands and both
                        // referenced programs. Otherwise nothing is drawn, and decoding goes on
                        // with the next byte.
                        case 14:
                            IncreaseCommand(generatorDisposed, childVersion, ref previousCaption, activeSession);
                            break;
                        case 18:
                            this.SelectDatabase(childVersion, ref previousCaption, ref ClearViewInternal);
                            break;
                        // The returned count of mask bytes is added to the index, so the loop's
                        // own increment lands just past the mask instead of decoding it.
                        case 19:
                            DisplayExecuteFontRootInternal += this.QuoteEmulator(childVersion, ref previousCaption, ref ClearViewInternal);
                            break;
                        case 20:
                            DisplayExecuteFontRootInternal += this.ClearView(childVersion, ref previousCaption, ref ClearViewInternal);
                            break;
                        case 21:
                            this.AddPackage(childVersion, activeSession, ref ClearViewInternal);
                            break;
                        case 22:
                            this.PublishTreeNode(childVersion, activeSession, ref ClearViewInternal);
                            break;
                        case 23:
                            this.PublishPartition(childVersion, ref previousCaption, ref ClearViewInternal);
                            break;
                        case 24:
                            JoinToolbar(childVersion, activeSession);
                            break;
                        case 25:
                            UnregisterTemplate(childVersion, activeSession);
                            break;
                        case 26:
                            InsertToolbox(childVersion, activeSession);
                            break;
                        case 27:
                            GenerateBuilder(childVersion, activeSession);
                            break;
                        case 29:
                            UncheckClient(generatorDisposed, childVersion, ref previousCaption, activeSession);
                            break;
                        case 30:
                            ToggleAssistant(childVersion, activeSession);
                            break;
                        // Alternating horizontal and vertical lines. Unlike the other path
                        // operators, these two handlers do not clear the stack at the end.
                        case 6:
                            UncheckPage(childVersion, activeSession);
                            break;
                        case 7:
                            UnregisterActivator(childVersion, activeSession);
                            break;
                        case 8:
                            UnregisterMethod(childVersion, activeSession);
                            break;
                        case 31:
                            UncheckAssembly(childVersion, activeSession);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Stem handler. When the flag is set and the count is odd, the oldest operand is taken
        /// with ClearView and dropped, and the flag is cleared. The remaining values are then
        /// popped in pairs and discarded, each pair adding one to the hint count. Example: flag set
        /// and 5 operands gives 1 dropped, 2 pairs, hint count +2. With an even count the flag
        /// stays set.
        /// </summary>
        private void SelectDatabase(ImageHelper uriInitialized, ref int generatorDisposed, ref bool childVersion)
        {
            if (childVersion)
            {
                if (uriInitialized.CloseDomain % 2 == 1)
                {
                    uriInitialized.ClearView();
                    childVersion = false;
                }
            }

            while (uriInitialized.CloseDomain > 0)
            {
                generatorDisposed++;
                double u = uriInitialized.QuoteEmulator();
                double w = uriInitialized.QuoteEmulator();

            }
        }

        /// <summary>
        /// Body identical to SelectDatabase. Vertical and horizontal stems add to the same counter,
        /// which later sets the mask length.
        /// </summary>
        private void PublishPartition(ImageHelper uriInitialized, ref int generatorDisposed, ref bool childVersion)
        {
            if (childVersion)
            {

                if (uriInitialized.CloseDomain % 2 == 1)
                {
                    double u = uriInitialized.ClearView();
                    childVersion = false;
                }
            }

            while (uriInitialized.CloseDomain > 0)
            {
                generatorDisposed++;
                double u = uriInitialized.QuoteEmulator();
                double w = uriInitialized.QuoteEmulator();
            }
        }

        /// <summary>
        /// Hint-mask handler. Operands still on the stack are counted as stems through
        /// PublishPartition first. The mask length is then ceil(hints / 8): 1 to 8 hints gives 1
        /// byte, 9 or 16 gives 2, 17 gives 3, and 0 hints gives 0. The stack is cleared, and the
        /// length is returned so CloseDomain can skip that many bytes.
        /// </summary>
        private int QuoteEmulator(ImageHelper uriInitialized, ref int generatorDisposed, ref bool childVersion)
        {
            int RemoveActiveInternal = 0;
            if (uriInitialized.CloseDomain > 0)
            {
                this.PublishPartition(uriInitialized, ref generatorDisposed, ref childVersion);
            }

            if (generatorDisposed > 0)
            {
                RemoveActiveInternal = (generatorDisposed - 1) / 8 + 1;
            }

            uriInitialized.AddPackage();

            return RemoveActiveInternal;
        }

        /// <summary>
        /// Same computation as QuoteEmulator. It is used for operator 20, and its return value also
        /// advances the caller past the mask bytes.
        /// </summary>
        private int ClearView(ImageHelper uriInitialized, ref int generatorDisposed, ref bool childVersion)
        {
            int RemoveActiveInternal = 0;
            if (uriInitialized.CloseDomain > 0)
            {
                this.PublishPartition(uriInitialized, ref generatorDisposed, ref childVersion);
            }

            if (generatorDisposed > 0)
            {
                RemoveActiveInternal = (generatorDisposed - 1) / 8 + 1;
            }

            uriInitialized.AddPackage();

            return RemoveActiveInternal;
        }

        /// <summary>
        /// Relative move taking two operands. An odd count with the flag set means one extra oldest
        /// operand, which is dropped. The next two go to the path's ToggleAssistant as (x, y).
        /// Clearing afterwards discards anything left over.
        /// </summary>
        private void AddPackage(ImageHelper uriInitialized, MivaFen.Rendering.Core.ExtensibleGraphicPath generatorDisposed, ref bool childVersion)
        {
            if (childVersion)
            {

                if (uriInitialized.CloseDomain % 2 == 1)
                {
                    double CloneViewInternal = uriInitialized.ClearView();
                    childVersion = false;
                }
            }

            double k = uriInitialized.ClearView();
            double n = uriInitialized.ClearView();

            generatorDisposed.ToggleAssistant(k, n);
            uriInitialized.AddPackage();
        }

        /// <summary>
        /// Horizontal-only move. Its single operand means an extra value shows up as an even count
        /// (for example, 2 operands: the first is dropped and the second is used as x, with y 0).
        /// </summary>
        private void PublishTreeNode(ImageHelper uriInitialized, MivaFen.Rendering.Core.ExtensibleGraphicPath generatorDisposed, ref bool childVersion)
        {
            if (childVersion)
            {

                if (uriInitialized.CloseDomain % 2 == 0)
                {
                    double n = uriInitialized.ClearView();
                    childVersion = false;
                }
            }

            double k = uriInitialized.ClearView();

            generatorDisposed.ToggleAssistant(k, 0);
            uriInitialized.AddPackage();
        }

        /// <summary>
        /// Vertical-only counterpart of PublishTreeNode: the extra value is detected by an even
        /// count, and the remaining operand becomes the y offset with x 0.
        /// </summary>
        private void IncreaseFile(ImageHelper uriInitialized, MivaFen.Rendering.Core.ExtensibleGraphicPath generatorDisposed, ref bool childVersion)
        {
            if (childVersion)
            {
                if (uriInitialized.CloseDomain % 2 == 0)
                {
                    double n = uriInitialized.ClearView();
                    childVersion = false;
                }
            }

            double k = uriInitialized.ClearView();

            generatorDisposed.ToggleAssistant(0, k);
            uriInitialized.AddPackage();
        }

        /// <summary>
        /// One line per pair while at least two operands remain. A single leftover is removed by
        /// the clear. For example, 5 operands give 2 segments, and the fifth is discarded.
        /// </summary>
        private void CloneView(ImageHelper uriInitialized, MivaFen.Rendering.Core.ExtensibleGraphicPath generatorDisposed)
        {
            while (uriInitialized.CloseDomain >= 2)
            {
                double w = uriInitialized.ClearView();
                double u = uriInitialized.ClearView();

                generatorDisposed.DeleteFunction(w, u);
            }

            uriInitialized.AddPackage();
        }

        /// <summary>
        /// An odd count starts with a horizontal line and then alternates vertical and horizontal.
        /// An even count alternates horizontal and vertical from the start. Example: a b c gives
        /// (a,0), (0,b), (c,0), and a b c d gives (a,0), (0,b), (c,0), (0,d).
        /// </summary>
        private void UncheckPage(ImageHelper uriInitialized, MivaFen.Rendering.Core.ExtensibleGraphicPath generatorDisposed)
        {
            if (uriInitialized.CloseDomain % 2 == 1)
            {
                double w = uriInitialized.ClearView();

                generatorDisposed.DeleteFunction(w, 0);

                while (uriInitialized.CloseDomain > 0)
                {
                    double u = uriInitialized.ClearView();

                    generatorDisposed.DeleteFunction(0, u);

                    w = uriInitialized.ClearView();

                    generatorDisposed.DeleteFunction(w, 0);
                }

                return;
            }

            while (uriInitialized.CloseDomain > 0)
            {
                double n = uriInitialized.ClearView();

                generatorDisposed.DeleteFunction(n, 0);

                double k = uriInitialized.ClearView();

                generatorDisposed.DeleteFunction(0, k);
            }
        }

        /// <summary>
        /// Mirror of UncheckPage that starts vertical. Example: a b c gives (0,a), (b,0), (0,c),
        /// and a b c d gives (0,a), (b,0), (0,c), (d,0).
        /// </summary>
        private void UnregisterActivator(ImageHelper uriInitialized, MivaFen.Rendering.Core.ExtensibleGraphicPath generatorDisposed)
        {
            if (uriInitialized.CloseDomain % 2 == 1)
            {
                double w = uriInitialized.ClearView();

                generatorDisposed.DeleteFunction(0, w);

                while (uriInitialized.CloseDomain > 0)
                {
                    double u = uriInitialized.ClearView();

                    generatorDisposed.DeleteFunction(u, 0);

                    w = uriInitialized.ClearView();

                    generatorDisposed.DeleteFunction(0, w);
                }

                return;
            }

            while (uriInitialized.CloseDomain > 0)
            {
                double n = uriInitialized.ClearView();

                generatorDisposed.DeleteFunction(0, n);

                double k = uriInitialized.ClearView();

                generatorDisposed.DeleteFunction(k, 0);
            }
        }

        /// <summary>
        /// One six-value curve per group while at least six remain. The remainder is cleared, so 8
        /// operands give one curve, and the last two are dropped.
        /// </summary>
        private void UnregisterMethod(ImageHelper uriInitialized, MivaFen.Rendering.Core.ExtensibleGraphicPath generatorDisposed)
        {
            while (uriInitialized.CloseDomain >= 6)
            {
                double k = uriInitialized.ClearView();
                double n = uriInitialized.ClearView();
                double w = uriInitialized.ClearView();
                double u = uriInitialized.ClearView();
                double z = uriInitialized.ClearView();
                double y = uriInitialized.ClearView();

                generatorDisposed.IncreaseCommand(k, n, w, u, z, y);
            }

            uriInitialized.AddPackage();
        }

        /// <summary>
        /// Curves are drawn while at least eight operands remain, leaving the final two for a
        /// closing line. That suits counts of 6n+2: with 14 operands the path is curve, curve, then
        /// line.
        /// </summary>
        private void JoinToolbar(ImageHelper uriInitialized, MivaFen.Rendering.Core.ExtensibleGraphicPath generatorDisposed)
        {
            while (uriInitialized.CloseDomain >= 8)
            {
                double w = uriInitialized.ClearView();
                double u = uriInitialized.ClearView();
                double z = uriInitialized.ClearView();
                double y = uriInitialized.ClearView();
                double I = uriInitialized.ClearView();
                double A = uriInitialized.ClearView();

                generatorDisposed.IncreaseCommand(w, u, z, y, I, A);
            }

            double k = uriInitialized.ClearView();
            double n = uriInitialized.ClearView();

            generatorDisposed.DeleteFunction(k, n);

            uriInitialized.AddPackage();
        }

        /// <summary>
        /// Lines are drawn while at least eight operands remain, and then one curve uses the next
        /// six. That suits counts of 2n+6: with 10 operands the path is line, line, then curve.
        /// </summary>
        private void UnregisterTemplate(ImageHelper uriInitialized, MivaFen.Rendering.Core.ExtensibleGraphicPath generatorDisposed)
        {
            while (uriInitialized.CloseDomain >= 8)
            {
                double w = uriInitialized.ClearView();
                double u = uriInitialized.ClearView();

                generatorDisposed.DeleteFunction(w, u);
            }

            double k = uriInitialized.ClearView();
            double n = uriInitialized.ClearView();
            double z = uriInitialized.ClearView();
            double y = uriInitialized.ClearView();
            double I = uriInitialized.ClearView();
            double A = uriInitialized.ClearView();

            generatorDisposed.IncreaseCommand(k, n, z, y, I, A);

            uriInitialized.AddPackage();
        }

        /// <summary>
        /// Groups of four become curves that start and end vertically: (dx, dy, dx, dy, 0, dy). An
        /// odd count supplies an extra first value that becomes the first curve's first x and is
        /// then reset to 0. Example: a b c d e gives curve (a, b, c, d, 0, e).
        /// </summary>
        private void InsertToolbox(ImageHelper uriInitialized, MivaFen.Rendering.Core.ExtensibleGraphicPath generatorDisposed)
        {
            double n = 0;

            if (uriInitialized.CloseDomain % 2 == 1)
            {
                n = uriInitialized.ClearView();
            }

            while (uriInitialized.CloseDomain >= 4)
            {
                double k = uriInitialized.ClearView();
                double w = uriInitialized.ClearView();
                double u = uriInitialized.ClearView();
                double z = uriInitialized.ClearView();

                generatorDisposed.IncreaseCommand(n, k, w, u, 0, z);

                n = 0;
            }

            uriInitialized.AddPackage();
        }

        /// <summary>
        /// Horizontal counterpart: an odd count supplies an extra first value that becomes the
        /// first curve's first y. Each four values make (dx, k, dx, dy, dx, 0). Example: a b c d e
        /// gives curve (b, a, c, d, e, 0).
        /// </summary>
        private void GenerateBuilder(ImageHelper uriInitialized, MivaFen.Rendering.Core.ExtensibleGraphicPath generatorDisposed)
        {
            double k = 0;

            if (uriInitialized.CloseDomain % 2 == 1)
            {
                k = uriInitialized.ClearView();
            }

            while (uriInitialized.CloseDomain >= 4)
            {
                double n = uriInitialized.ClearView();
                double w = uriInitialized.ClearView();
                double u = uriInitialized.ClearView();
                double z = uriInitialized.ClearView();

                generatorDisposed.IncreaseCommand(n, k, w, u, z, 0);

                k = 0;
            }

            uriInitialized.AddPackage();
        }

        /// <summary>
        /// Curves that alternate direction, with the first starting vertical. A count of 8k+4 or
        /// 8k+5 draws a lone vertical-start curve and then pairs. A count of 8k or 8k+1 draws pairs
        /// only. When exactly five operands remain before a curve, the newest is popped as that
        /// curve's final extra coordinate. Example: 13 operands gives 4 for the first curve, 4 for
        /// a horizontal-start curve, then 1 extra and 4 for the last. Other counts, such as 6, draw
        /// nothing.
        /// </summary>
        private void ToggleAssistant(ImageHelper uriInitialized, MivaFen.Rendering.Core.ExtensibleGraphicPath generatorDisposed)
        {
            int n = uriInitialized.CloseDomain;

            if ((n - 4) % 8 == 0 || (n - 4) % 8 == 1)
            {
                double w = 0;

                if (n == 5)
                {
                    w = uriInitialized.QuoteEmulator();
                }

                generatorDisposed.IncreaseCommand(0, uriInitialized.ClearView(), uriInitialized.ClearView(), uriInitialized.ClearView(), uriInitialized.ClearView(), w);

                while (uriInitialized.CloseDomain >= 8)
                {
                    generatorDisposed.IncreaseCommand(uriInitialized.ClearView(), 0, uriInitialized.ClearView(), uriInitialized.ClearView(), 0, uriInitialized.ClearView());

                    w = (uriInitialized.CloseDomain == 5) ? uriInitialized.QuoteEmulator() : 0;

                    generatorDisposed.IncreaseCommand(0, uriInitialized.ClearView(), uriInitialized.ClearView(), uriInitialized.ClearView(), uriInitialized.ClearView(), w);
                }
            }
            else if (n % 8 == 0 || n % 8 == 1)
            {
                while (uriInitialized.CloseDomain >= 8)
                {
                    generatorDisposed.IncreaseCommand(0, uriInitialized.ClearView(), uriInitialized.ClearView(), uriInitialized.ClearView(), uriInitialized.ClearView(), 0);

                    double w = (uriInitialized.CloseDomain == 5) ? uriInitialized.QuoteEmulator() : 0;

                    generatorDisposed.IncreaseCommand(uriInitialized.ClearView(), 0, uriInitialized.ClearView(), uriInitialized.ClearView(), w, uriInitialized.ClearView());
                }
            }

            uriInitialized.AddPackage();
        }

        /// <summary>
        /// Mirror of ToggleAssistant with the first curve starting horizontal. The same counts and
        /// extra-value rule apply. Example: a b c d e pops e first and draws (a, 0, b, c, e, d).
        /// </summary>
        private void UncheckAssembly(ImageHelper uriInitialized, MivaFen.Rendering.Core.ExtensibleGraphicPath generatorDisposed)
        {
            int n = uriInitialized.CloseDomain;

            if ((n - 4) % 8 == 0 || (n - 4) % 8 == 1)
            {
                double w = 0;

                if (n == 5)
                {
                    w = uriInitialized.QuoteEmulator();
                }

                generatorDisposed.IncreaseCommand(uriInitialized.ClearView(), 0, uriInitialized.ClearView(), uriInitialized.ClearView(), w, uriInitialized.ClearView());

                while (uriInitialized.CloseDomain >= 8)
                {
                    generatorDisposed.IncreaseCommand(0, uriInitialized.ClearView(), uriInitialized.ClearView(), uriInitialized.ClearView(), uriInitialized.ClearView(), 0);

                    w = (uriInitialized.CloseDomain == 5) ? uriInitialized.QuoteEmulator() : 0;

                    generatorDisposed.IncreaseCommand(uriInitialized.ClearView(), 0, uriInitialized.ClearView(), uriInitialized.ClearView(), w, uriInitialized.ClearView());
                }
            }
            else if (n % 8 == 0 || n % 8 == 1)
            {
                while (uriInitialized.CloseDomain >= 8)
                {
                    generatorDisposed.IncreaseCommand(uriInitialized.ClearView(), 0, uriInitialized.ClearView(), uriInitialized.ClearView(), 0, uriInitialized.ClearView());

                    double w = (uriInitialized.CloseDomain == 5) ? uriInitialized.QuoteEmulator() : 0;

                    generatorDisposed.IncreaseCommand(0, uriInitialized.ClearView(), uriInitialized.ClearView(), uriInitialized.ClearView(), uriInitialized.ClearView(), w);
                }
            }

            uriInitialized.AddPackage();
        }

        /// <summary>
        /// Two full six-value curves from the first twelve operands. There is no count check here,
        /// and anything after the twelfth, such as a thirteenth value, is removed by the clear.
        /// </summary>
        private void DeleteFunction(ImageHelper uriInitialized, MivaFen.Rendering.Core.ExtensibleGraphicPath generatorDisposed)
        {
            double k = uriInitialized.ClearView();
            double n = uriInitialized.ClearView();
            double w = uriInitialized.ClearView();
            double u = uriInitialized.ClearView();
            double z = uriInitialized.ClearView();
            double y = uriInitialized.ClearView();

            generatorDisposed.IncreaseCommand(k, n, w, u, z, y);

            k = uriInitialized.ClearView();
            n = uriInitialized.ClearView();
            w = uriInitialized.ClearView();
            u = uriInitialized.ClearView();
            z = uriInitialized.ClearView();
            y = uriInitialized.ClearView();

            generatorDisposed.IncreaseCommand(k, n, w, u, z, y);

            uriInitialized.AddPackage();
        }

        /// <summary>
        /// Seven operands become two curves with flat ends. The second curve's middle y is -w,
        /// undoing the rise of the first, so the pair ends at its starting height. For example, w =
        /// 10 gives a second-curve dy of -10.
        /// </summary>
        private void ShowGroup(ImageHelper uriInitialized, MivaFen.Rendering.Core.ExtensibleGraphicPath generatorDisposed)
        {
            double k = uriInitialized.ClearView();
            double n = uriInitialized.ClearView();
            double w = uriInitialized.ClearView();
            double u = uriInitialized.ClearView();
            double z = uriInitialized.ClearView();
            double y = uriInitialized.ClearView();
            double I = uriInitialized.ClearView();

            generatorDisposed.IncreaseCommand(k, 0, n, w, u, 0);
            generatorDisposed.IncreaseCommand(z, 0, y, -w, I, 0);

            uriInitialized.AddPackage();
        }

        /// <summary>
        /// Eleven operands. Z and ZZ sum the x and y offsets of the first five points. The eleventh
        /// value goes to the axis with the larger sum, and the other axis gets the negated sum so
        /// that the net move along it is zero. Example: Z = 50, ZZ = 10, U = 7 gives a last point
        /// of (7, -10). Equal magnitudes take the else branch, giving (-Z, U).
        /// </summary>
        private void EditRegistry(ImageHelper uriInitialized, MivaFen.Rendering.Core.ExtensibleGraphicPath generatorDisposed)
        {
            double k = uriInitialized.ClearView();
            double n = uriInitialized.ClearView();
            double w = uriInitialized.ClearView();
            double u = uriInitialized.ClearView();
            double z = uriInitialized.ClearView();
            double y = uriInitialized.ClearView();
            double I = uriInitialized.ClearView();
            double A = uriInitialized.ClearView();
            double O = uriInitialized.ClearView();
            double Q = uriInitialized.ClearView();

            double Z = k + w + z + I + O;
            double ZZ = n + u + y + A + Q;
            double U = uriInitialized.ClearView();
            double F = 0;
            double Y = 0;

            if (Math.Abs(Z) > Math.Abs(ZZ))
            {
                F = U;
                Y = -ZZ;
            }
            else
            {
                F = -Z;
                Y = U;
            }

            generatorDisposed.IncreaseCommand(k, n, w, u, z, y);
            generatorDisposed.IncreaseCommand(I, A, O, Q, F, Y);

            uriInitialized.AddPackage();
        }

        /// <summary>
        /// Nine operands. The first curve ends at y 0 relative to its last control, and the second
        /// curve's final dy is -(n+u+A), which returns y to the start. For example, n = 2, u = 3, A
        /// = -1 gives a final dy of -4.
        /// </summary>
        private void TestReference(ImageHelper uriInitialized, MivaFen.Rendering.Core.ExtensibleGraphicPath generatorDisposed)
        {
            double k = uriInitialized.ClearView();
            double n = uriInitialized.ClearView();
            double w = uriInitialized.ClearView();
            double u = uriInitialized.ClearView();
            double z = uriInitialized.ClearView();
            double y = uriInitialized.ClearView();
            double I = uriInitialized.ClearView();
            double A = uriInitialized.ClearView();
            double O = uriInitialized.ClearView();

            generatorDisposed.IncreaseCommand(k, n, w, u, z, 0);
            generatorDisposed.IncreaseCommand(y, 0, I, A, O, -(n + u + A));

            uriInitialized.AddPackage();
        }

        /// <summary>
        /// Runs only when OpenEditor yields both programs and depth is below MaxNestingDepth. The
        /// program found through the third of the last four values runs first. The path then gets
        /// InsertToolbox(w, u), the hint count is reset to 0, and the other program runs. Both
        /// share this stack and the glyph id used for subroutines, and depth rises by one for the
        /// pair.
        /// </summary>
        private void IncreaseCommand(int uriInitialized, ImageHelper generatorDisposed, ref int childVersion, MivaFen.Rendering.Core.ExtensibleGraphicPath previousCaption)
        {
            byte[] k, n;
            double w, u;
            this.OpenEditor(generatorDisposed, out k, out n, out w, out u);

            if (k != null)
            {
                if (n != null)
                {
                    if (nestingDepth >= MaxNestingDepth)
                    {
                        return;
                    }

                    nestingDepth++;
                    try
                    {
                        this.CloseDomain(n, uriInitialized, generatorDisposed, ref childVersion, previousCaption);
                        previousCaption.InsertToolbox(w, u);
                        childVersion = 0;
                        this.CloseDomain(k, uriInitialized, generatorDisposed, ref childVersion, previousCaption);
                    }
                    finally
                    {
                        nestingDepth--;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the four accent operands from the last four values and discards anything before
        /// them. Fewer than four leaves both programs null, so nothing is drawn. Codes pass through
        /// ClearTeltanex before lookup.
        /// </summary>
        private void OpenEditor(ImageHelper uriInitialized, out byte[] generatorDisposed, out byte[] childVersion, out double previousCaption, out double activeSession)
        {
            // z and y keep the integer codes read from the stack until ClearTeltanex converts
            // them.
            int z = 0;
            int y = 0;
            generatorDisposed = null;
            childVersion = null;
            previousCaption = 0;
            activeSession = 0;

            if (uriInitialized.CloseDomain >= 4)
            {
                // Only the last four operands matter. For example, with 6 on the stack the two
                // oldest are discarded.
                while (uriInitialized.CloseDomain >= 5)
                {
                    double CloneViewInternal = uriInitialized.ClearView();
                }

                previousCaption = uriInitialized.ClearView();
                activeSession = uriInitialized.ClearView();
                // The casts truncate toward zero. The fourth value (z) selects the program
                // returned in the first out array, and the third (y) the program in the second.
                y = (int)uriInitialized.ClearView();
                z = (int)uriInitialized.ClearView();
                z = this.generatorDisposed.ClearTeltanex(z);
                generatorDisposed = this.generatorDisposed.AttachPartition(z);
                y = this.generatorDisposed.ClearTeltanex(y);
                childVersion = this.generatorDisposed.AttachPartition(y);
            }
        }

        /// <summary>
        /// Pops a subroutine index, which is consumed even when the call is then skipped. A null
        /// from RemoveEditor, or depth already at MaxNestingDepth, skips the call silently. The
        /// subroutine shares stack, hint count and path, but its own run starts with a fresh flag.
        /// </summary>
        private void AllocateStream(int uriInitialized, ImageHelper generatorDisposed, ref int childVersion, MivaFen.Rendering.Core.ExtensibleGraphicPath previousCaption)
        {
            int GlyphDefinitionInternal = (int)generatorDisposed.QuoteEmulator();
            byte[] RenderInternal = this.generatorDisposed.RemoveEditor(uriInitialized, GlyphDefinitionInternal, true);

            if (RenderInternal != null && nestingDepth < MaxNestingDepth)
            {
                nestingDepth++;
                try
                {
                    this.CloseDomain(RenderInternal, uriInitialized, generatorDisposed, ref childVersion, previousCaption);
                }
                finally
                {
                    nestingDepth--;
                }
            }
        }

        /// <summary>
        /// Same flow as AllocateStream, but the lookup goes through EnableView and uses only the
        /// popped index, without the glyph id.
        /// </summary>
        private void UncheckClient(int uriInitialized, ImageHelper generatorDisposed, ref int childVersion, MivaFen.Rendering.Core.ExtensibleGraphicPath previousCaption)
        {
            int GlyphDefinitionInternal = (int)generatorDisposed.QuoteEmulator();
            byte[] RenderInternal = this.generatorDisposed.EnableView(GlyphDefinitionInternal, true);

            if (RenderInternal != null && nestingDepth < MaxNestingDepth)
            {
                nestingDepth++;
                try
                {
                    this.CloseDomain(RenderInternal, uriInitialized, generatorDisposed, ref childVersion, previousCaption);
                }
                finally
                {
                    nestingDepth--;
                }
            }
        }

        /// <summary>
        /// Pushes 1 only when both popped values are nonzero, otherwise 0.
        /// </summary>
        private void NavigateReference(ImageHelper uriInitialized)
        {
            double k = uriInitialized.QuoteEmulator();

            if (uriInitialized.QuoteEmulator() == 0 || k == 0)
            {
                uriInitialized.SelectDatabase(0);
            }
            else
            {
                uriInitialized.SelectDatabase(1);
            }
        }

        /// <summary>
        /// Pushes 0 only when both popped values are zero, otherwise 1.
        /// </summary>
        private void DetachPlugin(ImageHelper uriInitialized)
        {
            double k = uriInitialized.QuoteEmulator();

            if (uriInitialized.QuoteEmulator() == 0 && k == 0)
            {
                uriInitialized.SelectDatabase(0);
            }
            else
            {
                uriInitialized.SelectDatabase(1);
            }
        }

        /// <summary>
        /// Pushes 1 for a zero value and 0 for anything else.
        /// </summary>
        private void SearchCondition(ImageHelper uriInitialized)
        {
            if (uriInitialized.QuoteEmulator() == 0)
            {
                uriInitialized.SelectDatabase(1);
            }
            else
            {
                uriInitialized.SelectDatabase(0);
            }
        }

        /// <summary>
        /// Pushes 1 when the two popped values are exactly equal as doubles, otherwise 0.
        /// </summary>
        private void UncheckGroup(ImageHelper uriInitialized)
        {
            double k = uriInitialized.QuoteEmulator();

            if (uriInitialized.QuoteEmulator() == k)
            {
                uriInitialized.SelectDatabase(1);
            }
            else
            {
                uriInitialized.SelectDatabase(0);
            }
        }

        /// <summary>
        /// Pops four values. If the second popped is not greater than the first popped, the fourth
        /// popped is pushed, otherwise the third. Example: stack 10 20 1 2 gives k = 2, u = 1, and
        /// 1 &lt;= 2 pushes 10.
        /// </summary>
        private void ClearProject(ImageHelper uriInitialized)
        {
            double k = uriInitialized.QuoteEmulator();
            double u = uriInitialized.QuoteEmulator();
            double n = uriInitialized.QuoteEmulator();
            double w = uriInitialized.QuoteEmulator();

            if (u <= k)
            {
                uriInitialized.SelectDatabase(w);
            }
            else
            {
                uriInitialized.SelectDatabase(n);
            }
        }

        /// <summary>
        /// The index is popped first and the value second, so the value must be pushed before the
        /// index. The index is truncated toward zero, and one outside 0..63 is dropped silently
        /// along with its value.
        /// </summary>
        private void DisconnectStub(ImageHelper uriInitialized)
        {
            int z = (int)uriInitialized.QuoteEmulator();
            double k = uriInitialized.QuoteEmulator();

            if (z >= 0 && z < this.childVersion.Length)
            {
                this.childVersion[z] = k;
            }
        }

        /// <summary>
        /// An index outside 0..63 pushes nothing, which leaves the stack one value shorter than a
        /// successful get would.
        /// </summary>
        private void IncreaseProcess(ImageHelper uriInitialized)
        {
            int k = (int)uriInitialized.QuoteEmulator();

            if (k >= 0)
            {
                if (k < this.childVersion.Length)
                {
                    uriInitialized.SelectDatabase(this.childVersion[k]);
                }
            }
        }

        /// <summary>
        /// Replaces the popped value with its absolute value.
        /// </summary>
        private void EnableBuilder(ImageHelper uriInitialized)
        {
            double k = uriInitialized.QuoteEmulator();
            uriInitialized.SelectDatabase(Math.Abs(k));
        }

        /// <summary>
        /// Pushes the sum of the two popped values.
        /// </summary>
        private void ToggleBuilder(ImageHelper uriInitialized)
        {
            double k = uriInitialized.QuoteEmulator();
            double n = uriInitialized.QuoteEmulator();
            uriInitialized.SelectDatabase(n + k);
        }

        /// <summary>
        /// Subtracts the first popped (newest) from the second. Example: stack 10 3 gives 7.
        /// </summary>
        private void SortMethod(ImageHelper uriInitialized)
        {
            double k = uriInitialized.QuoteEmulator();
            double n = uriInitialized.QuoteEmulator();
            uriInitialized.SelectDatabase(n - k);
        }

        /// <summary>
        /// Divides the second popped by the first. Example: 10 4 gives 2.5. A divisor of 0 pushes 0
        /// instead of an infinity.
        /// </summary>
        private void LoadXmlFile(ImageHelper uriInitialized)
        {
            double k = uriInitialized.QuoteEmulator();
            double n = uriInitialized.QuoteEmulator();

            if (k == 0)
            {
                uriInitialized.SelectDatabase(0);
            }
            else
            {
                uriInitialized.SelectDatabase(n / k);
            }
        }

        /// <summary>
        /// Pushes the popped value with its sign flipped.
        /// </summary>
        private void PrintMenuItem(ImageHelper uriInitialized)
        {
            double k = uriInitialized.QuoteEmulator();
            uriInitialized.SelectDatabase(-k);
        }

        /// <summary>
        /// Each call creates a new Random. The result is narrowed to float, and 0 is replaced by 1,
        /// so the pushed value lies in (0, 1].
        /// </summary>
        private void RegisterAction(ImageHelper uriInitialized)
        {
            float k = (float)(new Random()).NextDouble();

            if (k == 0)
            {
                k = 1;
            }

            uriInitialized.SelectDatabase(k);
        }

        /// <summary>
        /// Pushes the product of the two popped values.
        /// </summary>
        private void HideMemory(ImageHelper uriInitialized)
        {
            double k = uriInitialized.QuoteEmulator();
            double n = uriInitialized.QuoteEmulator();

            uriInitialized.SelectDatabase(n * k);
        }

        /// <summary>
        /// Negative inputs are clamped to 0 before the root, and the result passes through float
        /// precision.
        /// </summary>
        private void CleanDeployment(ImageHelper uriInitialized)
        {
            double k = uriInitialized.QuoteEmulator();

            if (k < 0)
            {
                k = 0;
            }

            uriInitialized.SelectDatabase((float)Math.Sqrt(k));
        }

        /// <summary>
        /// Pops one value and discards it.
        /// </summary>
        private void OrderAspect(ImageHelper uriInitialized)
        {
            uriInitialized.QuoteEmulator();
        }

        /// <summary>
        /// The older value is pushed back last, so it ends on top: a b becomes b a.
        /// </summary>
        private void SaveTemplate(ImageHelper uriInitialized)
        {
            double k = uriInitialized.QuoteEmulator();
            double n = uriInitialized.QuoteEmulator();
            uriInitialized.SelectDatabase(k);
            uriInitialized.SelectDatabase(n);
        }

        /// <summary>
        /// The index counts down from the top, so 0 duplicates the top value. A negative or
        /// too-large index falls back to 0. Example: stack a b c with k = 1 reads position 3 - 1 -
        /// 1 = 1 and pushes b.
        /// </summary>
        private void BuildMemory(ImageHelper uriInitialized)
        {
            int k = (int)uriInitialized.QuoteEmulator();

            if (k < 0 || k >= uriInitialized.CloseDomain)
            {
                k = 0;
            }

            uriInitialized.SelectDatabase(uriInitialized[uriInitialized.CloseDomain - k - 1]);
        }

        /// <summary>
        /// Pops the shift amount and then the count of values to rotate. Both are truncated toward
        /// zero, and a non-positive count leaves the stack as it is after the two pops.
        /// </summary>
        private void IncreaseView(ImageHelper uriInitialized)
        {
            int k = (int)uriInitialized.QuoteEmulator();
            int n = (int)uriInitialized.QuoteEmulator();

            if (n > 0)
            {
                uriInitialized.IncreaseFile(n, k);
            }
        }

        /// <summary>
        /// Pushes the value returned by PublishPartition, which is read without popping.
        /// </summary>
        private void DisposeProject(ImageHelper uriInitialized)
        {
            uriInitialized.SelectDatabase(uriInitialized.PublishPartition());
        }
    }
}
