/*
 * Interprets CFF Type 2 charstring bytes into outline calls on an ExtensibleGraphicPath and wraps
 * the result in a GlyphDefinition. AttachServer resolves a glyph id against the AspectOptions
 * source, fetches its charstring and runs the byte loop in EnableToolbar. It then hands the path a
 * PdfMatrix taken from DisableResource, combined with or replaced by one from the first
 * RemoveBookmark entry. EnableToolbar passes decoded numbers to a shared AddinLoader operand store
 * and sends each operator byte to a handler that consumes operands and forwards line and curve
 * deltas to the path's ShowBitmap, BuildSymbol and EnableAction. Subroutine calls and accented
 * composition re-enter EnableToolbar with the same store, hint count and path, under an
 * instance-wide nesting cap of ten.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// The put/get array and the nesting depth are fields, so they outlive a single glyph, while
    /// the operand store, hint count and width flag are created again for every AttachServer call.
    /// </summary>
    internal class VectorToken
    {
        private byte[] sessionCount;
        /// <summary>
        /// Source object for charstrings, subroutines, id translation and matrices; every handler
        /// that needs data from it goes through this one reference, set once in the constructor.
        /// </summary>
        private AspectOptions activePath;
        /// <summary>
        /// Transient array for the put (escape 20) and get (escape 21) operators; only indices 0-63
        /// are used. It is never reset, so a value stored while drawing one glyph can still be read
        /// while drawing the next glyph on the same instance.
        /// </summary>
        private double[] filterInitialized;
        /// <summary>
        /// Current depth of nested runs started by callsubr, callgsubr and accented composition;
        /// each nested run raises it before starting and lowers it in a finally, so an exception
        /// inside cannot leave it raised.
        /// </summary>
        private int nestingDepth;
        /// <summary>
        /// Once ten nested runs are active, further nested calls are skipped silently; the operands
        /// that selected them have already been consumed by then.
        /// </summary>
        private const int MaxNestingDepth = 10;
        /// <summary>
        /// Stores the source object for all later lookups and allocates the arrays once for the
        /// lifetime of the instance.
        /// </summary>
        internal VectorToken(AspectOptions sessionCount)
        {
            this.activePath = sessionCount;
            this.sessionCount = new byte[32];

            this.filterInitialized = new double[64];
        }
        /// <summary>
        /// Builds the outline for one glyph id into a new GlyphDefinition. Every early exit returns
        /// that empty definition rather than null: an id that translates to 0, an id at or above
        /// NavigateToolbox when no translation applies, a missing charstring, or an exception
        /// during interpretation.
        /// </summary>
        internal GlyphDefinition AttachServer(int sessionCount, ExtensibleGraphicPath activePath)
        {
            GlyphDefinition value = new GlyphDefinition();
            // Translation through ShowComponent.EnableToolbar applies only when
            // DisableResource.captionPosition is not 0xffff and ShowComponent has its
            // filterInitialized data; otherwise the id is used as given but must be below
            // NavigateToolbox, e.g. with NavigateToolbox 100, id 99 continues and id 100 returns
            // empty.
            if ((this.activePath.DisableResource.captionPosition != 0xffff) && (this.activePath.ShowComponent.filterInitialized != null))
            {
                // Id 0 skips translation and is used directly; any other id that translates to 0
                // gets the empty definition.
                if (sessionCount != 0)
                {
                    // The cast to ushort keeps only the low 16 bits, so an id of 65537 would be
                    // looked up as 1.
                    sessionCount = this.activePath.ShowComponent.EnableToolbar((ushort)(sessionCount));
                    if (sessionCount == 0)
                    {
                        return value;
                    }
                }
            }
            else if ((sessionCount >= this.activePath.NavigateToolbox))
            {
                return value;
            }

            // A null charstring leaves the definition empty and skips all path work below,
            // including the ReduceMenu call.
            byte[] programBlock = this.activePath.CloseActivator(sessionCount);
            if ((programBlock != null))
            {
                // This value is passed unchanged through EnableToolbar and is used only as the
                // first argument to NavigatePackage when callsubr (10) runs, including inside
                // nested and composed runs.
                int programEnd = this.activePath.AddDrive(sessionCount);
                // Stem-hint count for this glyph, starting at zero; stem operators add one per
                // operand pair and hintmask/cntrmask use it to size their mask bytes. It is shared
                // by reference with every nested run.
                int programCount = 0;
                // A fresh operand store per glyph, so values left by a previous glyph cannot leak
                // in; the same instance is handed to every nested run.
                AddinLoader dataStack = new AddinLoader();
                // Called on the path before any operator is interpreted, ahead of every
                // ShowBitmap, BuildSymbol and EnableAction call made below.
                activePath.ReduceMenu();
                try
                {
                    // Interprets the whole charstring; a number or escape cut off by the end of
                    // the bytes makes it return early without throwing, keeping whatever the path
                    // has already received.
                    this.EnableToolbar(programBlock, programEnd, dataStack, ref programCount, activePath);
                    // The base matrix comes from DisableResource; when the first RemoveBookmark
                    // entry carries its own matrix, propStoreHandle decides whether the two are
                    // multiplied or the entry's matrix replaces the base one.
                    PdfMatrix currentMatrix = this.activePath.DisableResource.previousGenerator;
                    if ((this.activePath.RemoveBookmark != null))
                    {
                        if ((this.activePath.RemoveBookmark.Count > 0))
                        {
                            QueueHelper currentDashPattern = this.activePath.RemoveBookmark[0];
                            if ((currentDashPattern != null))
                            {
                                if ((currentDashPattern.previousGenerator != null))
                                {
                                    if (this.activePath.DisableResource.propStoreHandle)
                                    {
                                        // Multiply acts on a newly constructed PdfMatrix built
                                        // from the base one, not on the instance referenced by
                                        // DisableResource.
                                        currentMatrix = new PdfMatrix(currentMatrix);
                                        currentMatrix.Multiply(currentDashPattern.previousGenerator);
                                    }
                                    else
                                    {
                                        currentMatrix = currentDashPattern.previousGenerator;
                                    }
                                }
                            }
                        }
                    }
                    // The chosen matrix is wrapped in another new PdfMatrix before the path's
                    // FindClient receives it.
                    PdfMatrix glyphMatrix = new PdfMatrix(currentMatrix);
                    activePath.FindClient(glyphMatrix);
                    // Adding the path result is the last step in the try, so SplitClient gets an
                    // entry only when nothing earlier threw.
                    value.SplitClient.Add(activePath.DisableTreeNode());
                }
                catch
                {
                }
            }
            // Reached both after success and after a swallowed exception; in the second case the
            // definition carries nothing from this call.
            return value;
        }
        /// <summary>
        /// Runs one charstring byte array. Each byte either starts a number, which is decoded and
        /// passed to the store's DisposeDialog, or is an operator whose handler consumes operands
        /// and drives the path. The parameters are the bytes, the value forwarded to
        /// NavigatePackage, the operand store, the shared hint count and the path. The loop ends at
        /// the array end; endchar does not stop it.
        /// </summary>
        private void EnableToolbar(byte[] sessionCount, int activePath, AddinLoader filterInitialized, ref int parentQuery, ExtensibleGraphicPath optionsCollection)
        {
            // True until a width operand has been found and removed; because it is a local, every
            // nested run starts with it true again.
            bool queueQuery = true;
            int queueDelay = 0;
            double queueList = 0.0;
            for (int queueListener = 0; queueListener < sessionCount.Length; queueListener++)
            {
                // Every byte value 0-255 lands in exactly one branch: operator codes 0-31 other
                // than 28 are dispatched, and everything else starts a number.
                queueDelay = (int)(sessionCount[queueListener]);

                // Single-byte integer: the byte minus 139, covering -107..107. Example: byte 139
                // gives 0, byte 32 gives -107 and byte 246 gives 107.
                if ((queueDelay >= 32) && (queueDelay <= 246))
                {
                    queueList = queueDelay - 139;
                    filterInitialized.DisposeDialog(queueList);
                }
                else
                {
                    // Two-byte positive integer: (b0-247)*256 + b1 + 108, covering 108..1131.
                    // Example: 247 0 gives 108; 250 255 gives 3*256+255+108 = 1131.
                    if ((queueDelay >= 247) && (queueDelay <= 250))
                    {
                        // An operand cut off by the end of the array ends the whole run, not only
                        // this token; in a nested run, control returns to the caller's loop.
                        if ((queueListener + 1) >= sessionCount.Length)
                        {
                            return;
                        }
                        int typeResource = (int)(sessionCount[queueListener + 1]);
                        queueList = ((queueDelay - 247) * 256) + typeResource + 108;
                        filterInitialized.DisposeDialog(queueList);
                        // Skips the second byte so the loop's own increment lands on the next
                        // token.
                        queueListener++;
                    }
                    else
                    {
                        // Two-byte negative integer: -(b0-251)*256 - b1 - 108, covering
                        // -1131..-108. Example: 251 0 gives -108; 252 10 gives -256-10-108 = -374.
                        if ((queueDelay >= 251) && (queueDelay <= 254))
                        {
                            if ((queueListener + 1) >= sessionCount.Length)
                            {
                                return;
                            }
                            int nodeCount = (int)(sessionCount[(queueListener + 1)]);
                            queueList = -((queueDelay - 251) * 256) - nodeCount - 108;
                            filterInitialized.DisposeDialog(queueList);
                            queueListener++;
                        }
                        else
                        {
                            // Codes 2, 9, 13, 15, 16 and 17 are skipped with no effect, and 11
                            // (return) needs no action because a nested run ends when its byte
                            // array ends. Operands already in the store are left there.
                            switch (queueDelay)
                            {
                                case 2:
                                    {
                                        continue;
                                    }

                                case 9:
                                    {
                                        continue;
                                    }

                                case 11:
                                    {
                                        continue;
                                    }

                                case 13:
                                    {
                                        continue;
                                    }

                                case 15:
                                    {
                                        continue;
                                    }

                                case 16:
                                    {
                                        continue;
                                    }

                                case 17:
                                    {
                                        continue;
                                    }
                                default:
                                    {
                                        // Fixed-point number: a signed 16-bit integer part
                                        // followed by an unsigned 16-bit fraction in units of
                                        // 1/65536, so four more bytes are required.
                                        if (queueDelay == 255)
                                        {
                                            if ((queueListener + 4) >= sessionCount.Length)
                                            {
                                                return;
                                            }
                                            // The cast to short makes the top bit a sign. Example:
                                            // integer bytes 0x00 0x01 with fraction 0x80 0x00 give
                                            // 1 + 32768/65536 = 1.5, and integer bytes 0xFF 0xFE
                                            // with the same fraction give -2 + 0.5 = -1.5.
                                            short hintText = (short)((sessionCount[queueListener + 1] << 8) + sessionCount[queueListener + 2]);
                                            int mergeService = (sessionCount[queueListener + 3] << 8) + sessionCount[queueListener + 4];
                                            // The fraction is divided in single precision before
                                            // being added to the integer part and widened to
                                            // double.
                                            queueList = hintText + (mergeService / 65536f);
                                            filterInitialized.DisposeDialog(queueList);
                                            // Skips the four payload bytes; the loop's increment
                                            // then moves past the 255 itself.
                                            queueListener += 4;
                                        }
                                        else
                                        {
                                            // Operator 28 introduces a signed big-endian 16-bit
                                            // integer. Example: 28 0x01 0x00 gives 256, and 28
                                            // 0xFF 0xFF gives -1 through the short cast.
                                            if (queueDelay == 28)
                                            {
                                                if ((queueListener + 2) >= sessionCount.Length)
                                                {
                                                    return;
                                                }
                                                queueList = (short)((sessionCount[queueListener + 1] << 8) + sessionCount[queueListener + 2]);
                                                filterInitialized.DisposeDialog(queueList);
                                                queueListener += 2;
                                            }
                                            else
                                            {
                                                // Remaining operator codes are dispatched here; any
                                                // code not listed is ignored and does not clear the
                                                // store.
                                                switch (queueDelay)
                                                {
                                                    // hstem (1) and hstemhm (18) go to DisposeDialog,
                                                    // and vstem (3) and vstemhm (23) go to
                                                    // BatchBuildAction; all four may first strip a width
                                                    // and then count one hint per operand pair.
                                                    case 1:
                                                        {
                                                            this.DisposeDialog(filterInitialized, ref parentQuery, ref queueQuery);
                                                            break;
                                                        }

                                                    case 3:
                                                        {
                                                            this.BatchBuildAction(filterInitialized, ref parentQuery, ref queueQuery);
                                                            break;
                                                        }

                                                    // Apart from stem and mask operators, only vmoveto
                                                    // (4), rmoveto (21) and hmoveto (22) look at the
                                                    // width flag.
                                                    case 4:
                                                        {
                                                            this.NavigateNode(filterInitialized, optionsCollection, ref queueQuery);
                                                            break;
                                                        }

                                                    case 5:
                                                        {
                                                            this.CheckActivator(filterInitialized, optionsCollection);
                                                            break;
                                                        }

                                                    case 6:
                                                        {
                                                            this.ReduceMenu(filterInitialized, optionsCollection);
                                                            break;
                                                        }

                                                    case 7:
                                                        {
                                                            this.NavigateEditor(filterInitialized, optionsCollection);
                                                            break;
                                                        }

                                                    case 8:
                                                        {
                                                            this.NavigateAction(filterInitialized, optionsCollection);
                                                            break;
                                                        }

                                                    // callsubr (10) runs the subroutine picked by an
                                                    // index from the store, together with the forwarded
                                                    // value; callgsubr (29) further down does the same
                                                    // through CloneGroup without that value.
                                                    case 10:
                                                        {
                                                            this.DisableTreeNode(activePath, filterInitialized, ref parentQuery, optionsCollection);
                                                            break;
                                                        }

                                                    // Escape: the next byte selects a two-byte operator.
                                                    // The arithmetic, logic and stack variants leave
                                                    // their result in the store instead of drawing,
                                                    // while 34-37 draw flex curves.
                                                    case 12:
                                                        {
                                                            if ((queueListener + 1) >= sessionCount.Length)
                                                            {
                                                                return;
                                                            }
                                                            // A second byte with no matching case falls through
                                                            // and is only skipped.
                                                            switch ((int)(sessionCount[queueListener + 1]))
                                                            {
                                                                case 3:
                                                                    {
                                                                        this.ExitEditor(filterInitialized);
                                                                        break;
                                                                    }

                                                                case 4:
                                                                    {
                                                                        this.NavigateToolbar(filterInitialized);
                                                                        break;
                                                                    }

                                                                case 5:
                                                                    {
                                                                        this.EditGroup(filterInitialized);
                                                                        break;
                                                                    }

                                                                case 9:
                                                                    {
                                                                        this.OrderToolbox(filterInitialized);
                                                                        break;
                                                                    }

                                                                case 10:
                                                                    {
                                                                        this.DisconnectDialog(filterInitialized);
                                                                        break;
                                                                    }

                                                                case 11:
                                                                    {
                                                                        this.CleanAssistant(filterInitialized);
                                                                        break;
                                                                    }

                                                                case 12:
                                                                    {
                                                                        this.OrderFile(filterInitialized);
                                                                        break;
                                                                    }

                                                                case 14:
                                                                    {
                                                                        this.JoinDirectory(filterInitialized);
                                                                        break;
                                                                    }

                                                                case 15:
                                                                    {
                                                                        this.CopyToolbox(filterInitialized);
                                                                        break;
                                                                    }

                                                                case 18:
                                                                    {
                                                                        this.ClearPackage(filterInitialized);
                                                                        break;
                                                                    }

                                                                case 20:
                                                                    {
                                                                        this.UpdateAction(filterInitialized);
                                                                        break;
                                                                    }

                                                                case 21:
                                                                    {
                                                                        this.EditDockingPane(filterInitialized);
                                                                        break;
                                                                    }

                                                                case 22:
                                                                    {
                                                                        this.CheckFunction(filterInitialized);
                                                                        break;
                                                                    }

                                                                case 23:
                                                                    {
                                                                        this.ChangeTemplate(filterInitialized);
                                                                        break;
                                                                    }

                                                                case 24:
                                                                    {
                                                                        this.HideClient(filterInitialized);
                                                                        break;
                                                                    }

                                                                case 26:
                                                                    {
                                                                        this.CleanConfig(filterInitialized);
                                                                        break;
                                                                    }

                                                                case 27:
                                                                    {
                                                                        this.ReplaceClient(filterInitialized);
                                                                        break;
                                                                    }

                                                                case 28:
                                                                    {
                                                                        this.DetachMethod(filterInitialized);
                                                                        break;
                                                                    }

                                                                case 29:
                                                                    {
                                                                        this.ShowResource(filterInitialized);
                                                                        break;
                                                                    }

                                                                case 30:
                                                                    {
                                                                        this.RemoveNetwork(filterInitialized);
                                                                        break;
                                                                    }

                                                                case 34:
                                                                    {
                                                                        this.OpenView(filterInitialized, optionsCollection);
                                                                        break;
                                                                    }

                                                                case 35:
                                                                    {
                                                                        this.ShowBitmap(filterInitialized, optionsCollection);
                                                                        break;
                                                                    }

                                                                case 36:
                                                                    {
                                                                        this.EditDevice(filterInitialized, optionsCollection);
                                                                        break;
                                                                    }

                                                                case 37:
                                                                    {
                                                                        this.ViewDrive(filterInitialized, optionsCollection);
                                                                        break;
                                                                    }
                                                            }
                                                            // Advances past the second byte whether or not it
                                                            // matched, so the loop's increment moves on to the
                                                            // next token.
                                                            queueListener++;
                                                            break;
                                                        }

                                                    // endchar (14) does not end this loop; bytes after
                                                    // it are still interpreted. With four or more
                                                    // operands it composes two other charstrings, see
                                                    // BuildSymbol.
                                                    case 14:
                                                        {
                                                            this.BuildSymbol(activePath, filterInitialized, ref parentQuery, optionsCollection);
                                                            break;
                                                        }

                                                    case 18:
                                                        {
                                                            this.DisposeDialog(filterInitialized, ref parentQuery, ref queueQuery);
                                                            break;
                                                        }

                                                    // hintmask (19) and cntrmask (20) return how many
                                                    // mask bytes follow; adding that count skips them,
                                                    // and the loop's increment then steps past the last
                                                    // one. Example: with 10 hints, 2 mask bytes are
                                                    // skipped.
                                                    case 19:
                                                        {
                                                            queueListener += this.LoadDialog(filterInitialized, ref parentQuery, ref queueQuery);
                                                            break;
                                                        }

                                                    case 20:
                                                        {
                                                            queueListener += this.FindClient(filterInitialized, ref parentQuery, ref queueQuery);
                                                            break;
                                                        }

                                                    case 21:
                                                        {
                                                            this.OpenAddin(filterInitialized, optionsCollection, ref queueQuery);
                                                            break;
                                                        }

                                                    case 22:
                                                        {
                                                            this.EnableForm(filterInitialized, optionsCollection, ref queueQuery);
                                                            break;
                                                        }

                                                    case 23:
                                                        {
                                                            this.BatchBuildAction(filterInitialized, ref parentQuery, ref queueQuery);
                                                            break;
                                                        }

                                                    // rcurveline (24), rlinecurve (25), vvcurveto (26),
                                                    // hhcurveto (27), vhcurveto (30) and hvcurveto (31)
                                                    // each end by clearing the store with OpenAddin.
                                                    case 24:
                                                        {
                                                            this.ResolveReference(filterInitialized, optionsCollection);
                                                            break;
                                                        }

                                                    case 25:
                                                        {
                                                            this.DetachQueue(filterInitialized, optionsCollection);
                                                            break;
                                                        }

                                                    case 26:
                                                        {
                                                            this.SplitLine(filterInitialized, optionsCollection);
                                                            break;
                                                        }

                                                    case 27:
                                                        {
                                                            this.BatchBuildReference(filterInitialized, optionsCollection);
                                                            break;
                                                        }

                                                    case 29:
                                                        {
                                                            this.ExtractDockingPane(activePath, filterInitialized, ref parentQuery, optionsCollection);
                                                            break;
                                                        }

                                                    case 30:
                                                        {
                                                            this.EnableAction(filterInitialized, optionsCollection);
                                                            break;
                                                        }

                                                    case 31:
                                                        {
                                                            this.EditVector(filterInitialized, optionsCollection);
                                                            break;
                                                        }
                                                }
                                            }
                                        }
                                        break;
                                    }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Handles a horizontal stem. If the width flag is set and the operand count is odd, the
        /// first operand is taken as the width, discarded, and the flag cleared. Each remaining
        /// pair adds one to the hint count and its values are discarded. Example: 5 operands give
        /// one width and 2 hints.
        /// </summary>
        private void DisposeDialog(AddinLoader sessionCount, ref int activePath, ref bool filterInitialized)
        {
            if ((filterInitialized && ((sessionCount.EnableToolbar % 2) == 1)))
            {
                double pipeDP = sessionCount.FindClient();
                filterInitialized = false;
            }
            while ((sessionCount.EnableToolbar > 0))
            {
                activePath = activePath + 1;
                double queueCommand = sessionCount.LoadDialog();
                double commandDelay = sessionCount.LoadDialog();
            }
        }
        /// <summary>
        /// Same width rule and pair counting as DisposeDialog; used for vstem, vstemhm and for stem
        /// operands still in the store before a hintmask or cntrmask.
        /// </summary>
        private void BatchBuildAction(AddinLoader sessionCount, ref int activePath, ref bool filterInitialized)
        {
            if ((filterInitialized && ((sessionCount.EnableToolbar % 2) == 1)))
            {
                double queueValue = sessionCount.FindClient();
                filterInitialized = false;
            }
            while ((sessionCount.EnableToolbar > 0))
            {
                activePath = activePath + 1;
                double commandCount = sessionCount.LoadDialog();
                sessionCount.LoadDialog();
            }
        }
        /// <summary>
        /// Handles hintmask. Operands still present are first counted as vertical stems, then the
        /// mask length is the hint count rounded up to whole bytes, ((n-1)/8)+1. Example: 8 hints
        /// give 1 byte, 9 give 2, and 0 give 0. The store is cleared before returning.
        /// </summary>
        private int LoadDialog(AddinLoader sessionCount, ref int activePath, ref bool filterInitialized)
        {
            int value = 0;
            if ((sessionCount.EnableToolbar > 0))
            {
                this.BatchBuildAction(sessionCount, ref activePath, ref filterInitialized);
            }
            if ((activePath > 0))
            {
                value = ((activePath - 1) / 8) + 1;
            }
            sessionCount.OpenAddin();
            return value;
        }
        /// <summary>
        /// Same counting as LoadDialog, for cntrmask; its mask bytes are likewise only skipped.
        /// </summary>
        private int FindClient(AddinLoader sessionCount, ref int activePath, ref bool filterInitialized)
        {
            int value = 0;
            if ((sessionCount.EnableToolbar > 0))
            {
                this.BatchBuildAction(sessionCount, ref activePath, ref filterInitialized);
            }
            if ((activePath > 0))
            {
                value = ((activePath - 1) / 8) + 1;
            }
            sessionCount.OpenAddin();
            return value;
        }
        /// <summary>
        /// rmoveto: with the width flag set, an odd count means a leading width, which is
        /// discarded. The next two operands go to the path's EnableAction as dx and dy, then the
        /// store is cleared. Example: 50 10 20 drops 50 and moves by (10, 20).
        /// </summary>
        private void OpenAddin(AddinLoader sessionCount, ExtensibleGraphicPath activePath, ref bool filterInitialized)
        {
            if (filterInitialized)
            {
                if (((sessionCount.EnableToolbar % 2) == 1))
                {
                    double pipeDP = sessionCount.FindClient();
                    filterInitialized = false;
                }
            }
            double pipeGate = sessionCount.FindClient();
            double pipeToken = sessionCount.FindClient();
            activePath.EnableAction(pipeGate, pipeToken);
            sessionCount.OpenAddin();
        }
        /// <summary>
        /// hmoveto takes one operand, so an even count with the flag set marks a leading width.
        /// Example: 50 30 drops 50 and moves by (30, 0).
        /// </summary>
        private void EnableForm(AddinLoader sessionCount, ExtensibleGraphicPath activePath, ref bool filterInitialized)
        {
            if (filterInitialized)
            {
                if (((sessionCount.EnableToolbar % 2) == 0))
                {
                    double pipeDP = sessionCount.FindClient();
                    filterInitialized = false;
                }
            }
            double pipeGate = sessionCount.FindClient();
            activePath.EnableAction(pipeGate, 0.0);
            sessionCount.OpenAddin();
        }
        /// <summary>
        /// vmoveto: same width test as hmoveto, with the operand used as dy. Example: 50 30 drops
        /// 50 and moves by (0, 30).
        /// </summary>
        private void NavigateNode(AddinLoader sessionCount, ExtensibleGraphicPath activePath, ref bool filterInitialized)
        {
            if (filterInitialized)
            {
                if (((sessionCount.EnableToolbar % 2) == 0))
                {
                    double pipeDP = sessionCount.FindClient();
                    filterInitialized = false;
                }
            }
            double pipeToken = sessionCount.FindClient();
            activePath.EnableAction(0.0, pipeToken);
            sessionCount.OpenAddin();
        }
        /// <summary>
        /// rlineto: each pair goes to ShowBitmap as dx, dy, and a leftover single operand is
        /// dropped by the clear. Example: 6 operands give three lines; 7 give three lines and
        /// discard one.
        /// </summary>
        private void CheckActivator(AddinLoader sessionCount, ExtensibleGraphicPath activePath)
        {
            while ((sessionCount.EnableToolbar >= 2))
            {
                double pointX = sessionCount.FindClient();
                double pointY = sessionCount.FindClient();
                activePath.ShowBitmap(pointX, pointY);
            }
            sessionCount.OpenAddin();
        }
        /// <summary>
        /// hlineto: lines alternate between horizontal and vertical, starting horizontal. An odd
        /// count handles the first value alone and then takes vertical-horizontal pairs; an even
        /// count takes horizontal-vertical pairs. Example: a b c gives (a,0), (0,b), (c,0). Both
        /// loops run until the store is empty, so no clear is needed.
        /// </summary>
        private void ReduceMenu(AddinLoader sessionCount, ExtensibleGraphicPath activePath)
        {
            if (((sessionCount.EnableToolbar % 2) == 1))
            {
                double queueQueue = sessionCount.FindClient();
                activePath.ShowBitmap(queueQueue, 0.0);
                while ((sessionCount.EnableToolbar > 0))
                {
                    double queueProp = sessionCount.FindClient();
                    activePath.ShowBitmap(0.0, queueProp);
                    queueQueue = sessionCount.FindClient();
                    activePath.ShowBitmap(queueQueue, 0.0);
                }
                return;
            }
            while ((sessionCount.EnableToolbar > 0))
            {
                double queueClose = sessionCount.FindClient();
                activePath.ShowBitmap(queueClose, 0.0);
                double queueEngine = sessionCount.FindClient();
                activePath.ShowBitmap(0.0, queueEngine);
            }
        }
        /// <summary>
        /// vlineto: mirror of ReduceMenu starting vertical. Example: a b c gives (0,a), (b,0),
        /// (0,c).
        /// </summary>
        private void NavigateEditor(AddinLoader sessionCount, ExtensibleGraphicPath activePath)
        {
            if (((sessionCount.EnableToolbar % 2) == 1))
            {
                double queueItem = sessionCount.FindClient();
                activePath.ShowBitmap(0.0, queueItem);
                while ((sessionCount.EnableToolbar > 0))
                {
                    double queueSignal = sessionCount.FindClient();
                    activePath.ShowBitmap(queueSignal, 0.0);
                    queueItem = sessionCount.FindClient();
                    activePath.ShowBitmap(0.0, queueItem);
                }
                return;
            }
            while ((sessionCount.EnableToolbar > 0))
            {
                double queueState = sessionCount.FindClient();
                activePath.ShowBitmap(0.0, queueState);
                double queuePolicy = sessionCount.FindClient();
                activePath.ShowBitmap(queuePolicy, 0.0);
            }
        }
        /// <summary>
        /// rrcurveto: each group of six operands becomes one BuildSymbol curve, and up to five
        /// leftovers are discarded by the clear. Example: 12 operands give two curves.
        /// </summary>
        private void NavigateAction(AddinLoader sessionCount, ExtensibleGraphicPath activePath)
        {
            while ((sessionCount.EnableToolbar >= 6))
            {
                double queueState = sessionCount.FindClient();
                double queuePolicy = sessionCount.FindClient();
                double queueQueue = sessionCount.FindClient();
                double queueProp = sessionCount.FindClient();
                double queueClose = sessionCount.FindClient();
                double queueEngine = sessionCount.FindClient();
                activePath.BuildSymbol(queueState, queuePolicy, queueQueue, queueProp, queueClose, queueEngine);
            }
            sessionCount.OpenAddin();
        }
        /// <summary>
        /// rcurveline: curves are taken six at a time while at least eight operands remain, which
        /// leaves the last two for the closing line. Example: 14 operands give two curves and then
        /// one line; 8 give one curve and one line.
        /// </summary>
        private void ResolveReference(AddinLoader sessionCount, ExtensibleGraphicPath activePath)
        {
            while ((sessionCount.EnableToolbar >= 8))
            {
                double queueState = sessionCount.FindClient();
                double queuePolicy = sessionCount.FindClient();
                double queueQueue = sessionCount.FindClient();
                double queueProp = sessionCount.FindClient();
                double queueClose = sessionCount.FindClient();
                double queueEngine = sessionCount.FindClient();
                activePath.BuildSymbol(queueState, queuePolicy, queueQueue, queueProp, queueClose, queueEngine);
            }
            double pointX = sessionCount.FindClient();
            double pointY = sessionCount.FindClient();
            activePath.ShowBitmap(pointX, pointY);
            sessionCount.OpenAddin();
        }
        /// <summary>
        /// rlinecurve: pairs become lines while at least eight operands remain, so exactly six are
        /// left for the closing curve. Example: 10 operands give two lines and one curve.
        /// </summary>
        private void DetachQueue(AddinLoader sessionCount, ExtensibleGraphicPath activePath)
        {
            while ((sessionCount.EnableToolbar >= 8))
            {
                double queueTarget = sessionCount.FindClient();
                double queueMode = sessionCount.FindClient();
                activePath.ShowBitmap(queueTarget, queueMode);
            }
            double queueFilter = sessionCount.FindClient();
            double queueSource = sessionCount.FindClient();
            double queueEvent = sessionCount.FindClient();
            double queueDelay = sessionCount.FindClient();
            double queueCommand = sessionCount.FindClient();
            double queueValue = sessionCount.FindClient();
            activePath.BuildSymbol(queueFilter, queueSource, queueEvent, queueDelay, queueCommand, queueValue);
            sessionCount.OpenAddin();
        }
        /// <summary>
        /// vvcurveto: each group of four becomes a curve with its fifth argument fixed at 0. An odd
        /// count puts a leading value into the first curve only, because queueAction is reset after
        /// use. Example: x a b c d gives one curve (x, a, b, c, 0, d).
        /// </summary>
        private void SplitLine(AddinLoader sessionCount, ExtensibleGraphicPath activePath)
        {
            double queueAction = 0.0;
            if (((sessionCount.EnableToolbar % 2) == 1))
            {
                queueAction = sessionCount.FindClient();
            }
            while ((sessionCount.EnableToolbar >= 4))
            {
                double queueProperty = sessionCount.FindClient();
                double queueOperation = sessionCount.FindClient();
                double queueOption = sessionCount.FindClient();
                double queueValue = sessionCount.FindClient();
                activePath.BuildSymbol(queueAction, queueProperty, queueOperation, queueOption, 0.0, queueValue);
                queueAction = 0.0;
            }
            sessionCount.OpenAddin();
        }
        /// <summary>
        /// hhcurveto: an odd count supplies a value that goes into the second argument of the first
        /// curve only, and every curve ends with 0. Example: y a b c d gives one curve (a, y, b, c,
        /// d, 0).
        /// </summary>
        private void BatchBuildReference(AddinLoader sessionCount, ExtensibleGraphicPath activePath)
        {
            double queueRequest = 0.0;
            if (((sessionCount.EnableToolbar % 2) == 1))
            {
                queueRequest = sessionCount.FindClient();
            }
            while ((sessionCount.EnableToolbar >= 4))
            {
                double queueProperty = sessionCount.FindClient();
                double queueOperation = sessionCount.FindClient();
                double queueOption = sessionCount.FindClient();
                double queueValue = sessionCount.FindClient();
                activePath.BuildSymbol(queueProperty, queueRequest, queueOperation, queueOption, queueValue, 0.0);
                queueRequest = 0.0;
            }
            sessionCount.OpenAddin();
        }
        /// <summary>
        /// vhcurveto: curves alternate, starting with one whose first argument is 0. Counts of 4+8k
        /// or 5+8k begin with that single curve and then take pairs; counts of 8k or 8k+1 go
        /// straight to pairs. When exactly five operands remain before a curve, the last operand
        /// fills its final zero slot. Other counts draw nothing and only clear the store.
        /// </summary>
        private void EnableAction(AddinLoader sessionCount, ExtensibleGraphicPath activePath)
        {
            int queueAction = sessionCount.EnableToolbar;
            // C# remainder keeps the dividend's sign, so counts below 4 give negative results and
            // fall to the second test. Example: count 4 and 12 take this branch; count 8 gives 4
            // here but 0 below; count 1 gives -3 here and 1 below, so it goes there and draws
            // nothing.
            if ((((queueAction - 4) % 8) == 0) || (((queueAction - 4) % 8) == 1))
            {
                double queueRequest = 0.0;
                if ((queueAction == 5))
                {
                    queueRequest = sessionCount.LoadDialog();
                }
                // The optional extra operand is fetched first; the four FindClient calls in the
                // argument list then run left to right and fill the second to fifth arguments in
                // order.
                activePath.BuildSymbol(0.0, sessionCount.FindClient(), sessionCount.FindClient(), sessionCount.FindClient(), sessionCount.FindClient(), queueRequest);
                while ((sessionCount.EnableToolbar >= 8))
                {
                    // Each pass draws a curve with its second and fifth arguments fixed at 0, then
                    // one with its first argument fixed at 0; exactly five remaining in between
                    // gives that second curve a last argument.
                    activePath.BuildSymbol(sessionCount.FindClient(), 0.0, sessionCount.FindClient(), sessionCount.FindClient(), 0.0, sessionCount.FindClient());
                    if ((sessionCount.EnableToolbar == 5))
                    {
                        queueRequest = sessionCount.LoadDialog();
                    }
                    else
                    {
                        queueRequest = 0.0;
                    }
                    activePath.BuildSymbol(0.0, sessionCount.FindClient(), sessionCount.FindClient(), sessionCount.FindClient(), sessionCount.FindClient(), queueRequest);
                }
            }
            else if (((queueAction % 8) == 0) || ((queueAction % 8) == 1))
            {
                // Pairs here start with the curve whose first argument is 0; exactly five
                // remaining after it lets the partner curve take a fifth argument instead of 0.
                while ((sessionCount.EnableToolbar >= 8))
                {
                    activePath.BuildSymbol(0.0, sessionCount.FindClient(), sessionCount.FindClient(), sessionCount.FindClient(), sessionCount.FindClient(), 0.0);
                    double queueValue;
                    if ((sessionCount.EnableToolbar == 5))
                    {
                        queueValue = sessionCount.LoadDialog();
                    }
                    else
                    {
                        queueValue = 0.0;
                    }
                    activePath.BuildSymbol(sessionCount.FindClient(), 0.0, sessionCount.FindClient(), sessionCount.FindClient(), queueValue, sessionCount.FindClient());
                }
            }

            sessionCount.OpenAddin();
        }
        /// <summary>
        /// hvcurveto: mirror of EnableAction starting with a curve whose second argument is 0. The
        /// same count tests pick the layout, and the optional extra operand, fetched before the
        /// left-to-right reads, becomes the fifth argument of its curve.
        /// </summary>
        private void EditVector(AddinLoader sessionCount, ExtensibleGraphicPath activePath)
        {
            int queueState = sessionCount.EnableToolbar;
            if ((((queueState - 4) % 8) == 0) || (((queueState - 4) % 8) == 1))
            {
                double queuePolicy = 0.0;
                if ((queueState == 5))
                {
                    queuePolicy = sessionCount.LoadDialog();
                }
                activePath.BuildSymbol(sessionCount.FindClient(), 0.0, sessionCount.FindClient(), sessionCount.FindClient(), queuePolicy, sessionCount.FindClient());
                while ((sessionCount.EnableToolbar >= 8))
                {
                    activePath.BuildSymbol(0.0, sessionCount.FindClient(), sessionCount.FindClient(), sessionCount.FindClient(), sessionCount.FindClient(), 0.0);
                    if ((sessionCount.EnableToolbar == 5))
                    {
                        queuePolicy = sessionCount.LoadDialog();
                    }
                    else
                    {
                        queuePolicy = 0.0;
                    }
                    activePath.BuildSymbol(sessionCount.FindClient(), 0.0, sessionCount.FindClient(), sessionCount.FindClient(), queuePolicy, sessionCount.FindClient());
                }
            }
            else if (((queueState % 8) == 0) || ((queueState % 8) == 1))
            {
                while ((sessionCount.EnableToolbar >= 8))
                {
                    activePath.BuildSymbol(sessionCount.FindClient(), 0.0, sessionCount.FindClient(), sessionCount.FindClient(), 0.0, sessionCount.FindClient());
                    double queueSignal;
                    if ((sessionCount.EnableToolbar == 5))
                    {
                        queueSignal = sessionCount.LoadDialog();
                    }
                    else
                    {
                        queueSignal = 0.0;
                    }
                    activePath.BuildSymbol(0.0, sessionCount.FindClient(), sessionCount.FindClient(), sessionCount.FindClient(), sessionCount.FindClient(), queueSignal);
                }
            }

            sessionCount.OpenAddin();
        }
        /// <summary>
        /// flex: twelve operands give two curves. The thirteenth operand is never read and the
        /// clear discards it, so flex is always drawn as plain curves.
        /// </summary>
        private void ShowBitmap(AddinLoader sessionCount, ExtensibleGraphicPath activePath)
        {
            double queueState = sessionCount.FindClient();
            double queuePolicy = sessionCount.FindClient();
            double queueQueue = sessionCount.FindClient();
            double queueProp = sessionCount.FindClient();
            double queueClose = sessionCount.FindClient();
            double queueEngine = sessionCount.FindClient();
            activePath.BuildSymbol(queueState, queuePolicy, queueQueue, queueProp, queueClose, queueEngine);
            queueState = sessionCount.FindClient();
            queuePolicy = sessionCount.FindClient();
            queueQueue = sessionCount.FindClient();
            queueProp = sessionCount.FindClient();
            queueClose = sessionCount.FindClient();
            queueEngine = sessionCount.FindClient();
            activePath.BuildSymbol(queueState, queuePolicy, queueQueue, queueProp, queueClose, queueEngine);
            sessionCount.OpenAddin();
        }
        /// <summary>
        /// hflex: seven operands give two curves with 0 as their second and sixth arguments. The
        /// second curve's fourth argument is the negated fourth argument of the first, so the pair
        /// returns to the starting y. Example: 4 in the first curve gives -4 in the second.
        /// </summary>
        private void OpenView(AddinLoader sessionCount, ExtensibleGraphicPath activePath)
        {
            double queueState = sessionCount.FindClient();
            double queuePolicy = sessionCount.FindClient();
            double queueQueue = sessionCount.FindClient();
            double queueProp = sessionCount.FindClient();
            double queueClose = sessionCount.FindClient();
            double queueEngine = sessionCount.FindClient();
            double queueSplit = sessionCount.FindClient();
            activePath.BuildSymbol(queueState, 0.0, queuePolicy, queueQueue, queueProp, 0.0);
            activePath.BuildSymbol(queueClose, 0.0, queueEngine, -queueQueue, queueSplit, 0.0);
            sessionCount.OpenAddin();
        }
        /// <summary>
        /// flex1: eleven operands. The last one becomes the final dx or the final dy, depending on
        /// which way the first five points travelled further, and the other coordinate cancels its
        /// sum. Example: an x sum of 30, a y sum of 5 and a last value of 12 end with (12, -5).
        /// </summary>
        private void ViewDrive(AddinLoader sessionCount, ExtensibleGraphicPath activePath)
        {
            double queueState = sessionCount.FindClient();
            double queuePolicy = sessionCount.FindClient();
            double queueQueue = sessionCount.FindClient();
            double queueProp = sessionCount.FindClient();
            double queueClose = sessionCount.FindClient();
            double queueEngine = sessionCount.FindClient();
            double queueSplit = sessionCount.FindClient();
            double queueRequest = sessionCount.FindClient();
            double queueProperty = sessionCount.FindClient();
            double queueOperation = sessionCount.FindClient();
            double sumX = queueState + queueQueue + queueClose + queueSplit + queueProperty;
            double sumY = queuePolicy + queueProp + queueEngine + queueRequest + queueOperation;
            double queueAction = sessionCount.FindClient();
            double queueX10 = 0.0;
            double queueY10 = 0.0;
            // Ties take the else branch: with equal absolute sums, the last operand becomes the y
            // delta and x is brought back.
            if ((System.Math.Abs(sumX) > System.Math.Abs(sumY)))
            {
                queueX10 = queueAction;
                queueY10 = -sumY;
            }
            else
            {
                queueX10 = -sumX;
                queueY10 = queueAction;
            }
            activePath.BuildSymbol(queueState, queuePolicy, queueQueue, queueProp, queueClose, queueEngine);
            activePath.BuildSymbol(queueSplit, queueRequest, queueProperty, queueOperation, queueX10, queueY10);
            sessionCount.OpenAddin();
        }
        /// <summary>
        /// Flex that returns to the starting y: nine operands. The last dy is the negated sum of
        /// the other dy values.
        /// </summary>
        private void EditDevice(AddinLoader sessionCount, ExtensibleGraphicPath activePath)
        {
            double queueState = sessionCount.FindClient();
            double queuePolicy = sessionCount.FindClient();
            double queueQueue = sessionCount.FindClient();
            double queueProp = sessionCount.FindClient();
            double queueClose = sessionCount.FindClient();
            double queueEngine = sessionCount.FindClient();
            double queueSplit = sessionCount.FindClient();
            double queueRequest = sessionCount.FindClient();
            double queueProperty = sessionCount.FindClient();
            activePath.BuildSymbol(queueState, queuePolicy, queueQueue, queueProp, queueClose, 0.0);
            // Example: dy values of 10, 5 and -3 give a last dy of -12.
            activePath.BuildSymbol(queueEngine, 0.0, queueSplit, queueRequest, queueProperty, -(queuePolicy + queueProp + queueRequest));
            sessionCount.OpenAddin();
        }
        /// <summary>
        /// endchar with accented-composition operands: RebuildSelection supplies two charstrings
        /// and an offset. The one from the third operand runs first with the current hint count,
        /// SplitLine then receives the offset, and the one from the fourth operand runs with the
        /// hint count reset to zero. Both must be present, or nothing is drawn; with fewer than
        /// four operands this does nothing.
        /// </summary>
        private void BuildSymbol(int sessionCount, AddinLoader activePath, ref int filterInitialized, ExtensibleGraphicPath parentQuery)
        {
            byte[] queueButton, queueHistory;
            double PendingX, queueWrapper;
            this.RebuildSelection(activePath, out queueButton, out queueHistory, out PendingX, out queueWrapper);
            if ((queueButton != null))
            {
                if ((queueHistory != null) && (this.nestingDepth < MaxNestingDepth))
                {
                    // One depth level covers both composed runs, since they run one after the
                    // other rather than inside each other.
                    this.nestingDepth++;
                    try
                    {
                        this.EnableToolbar(queueHistory, sessionCount, activePath, ref filterInitialized, parentQuery);
                        parentQuery.SplitLine(PendingX, queueWrapper);
                        // Resetting the shared count makes the second charstring's mask lengths
                        // depend on its own stems only.
                        filterInitialized = 0;
                        this.EnableToolbar(queueButton, sessionCount, activePath, ref filterInitialized, parentQuery);
                    }
                    finally
                    {
                        this.nestingDepth--;
                    }
                }
            }
        }
        /// <summary>
        /// With fewer than four operands, every output stays null or zero and the store is not
        /// touched. Otherwise the operands are read as x offset, y offset, base code and accent
        /// code.
        /// </summary>
        private void RebuildSelection(AddinLoader sessionCount, out byte[] activePath, out byte[] filterInitialized, out double parentQuery, out double optionsCollection)
        {
            int queueLabel = 0;
            int queueRetry = 0;
            activePath = null;
            filterInitialized = null;
            parentQuery = 0.0;
            optionsCollection = 0.0;
            if ((sessionCount.EnableToolbar >= 4))
            {
                // Each extra read discards one operand until four remain. Example: a width in
                // front gives five, so one is dropped.
                while ((sessionCount.EnableToolbar >= 5))
                {
                    double queueFilter = sessionCount.FindClient();
                }
                parentQuery = sessionCount.FindClient();
                optionsCollection = sessionCount.FindClient();
                queueRetry = (int)sessionCount.FindClient();
                queueLabel = (int)sessionCount.FindClient();
                // Each code passes through InsertEmulator before CloseActivator fetches its bytes;
                // either result may be null, which BuildSymbol checks.
                queueLabel = this.activePath.InsertEmulator(queueLabel);
                activePath = this.activePath.CloseActivator(queueLabel);
                queueRetry = this.activePath.InsertEmulator(queueRetry);
                filterInitialized = this.activePath.CloseActivator(queueRetry);
            }
        }
        /// <summary>
        /// callsubr: the index comes from the store via LoadDialog and goes to NavigatePackage with
        /// the forwarded value. A returned byte array runs in a nested EnableToolbar on the same
        /// store, hint count and path, so values it leaves in the store remain for the caller. A
        /// null result or the depth cap only consumes the index.
        /// </summary>
        private void DisableTreeNode(int sessionCount, AddinLoader activePath, ref int filterInitialized, ExtensibleGraphicPath parentQuery)
        {
            // The int cast truncates toward zero, so 2.9 selects index 2.
            int queueIndex = (int)activePath.LoadDialog();
            byte[] queueTarget = this.activePath.NavigatePackage(sessionCount, queueIndex, true);
            if ((queueTarget != null) && (this.nestingDepth < MaxNestingDepth))
            {
                this.nestingDepth++;
                try
                {
                    this.EnableToolbar(queueTarget, sessionCount, activePath, ref filterInitialized, parentQuery);
                }
                finally
                {
                    this.nestingDepth--;
                }
            }
        }
        /// <summary>
        /// callgsubr: same as DisableTreeNode, except that the bytes come from CloneGroup, which is
        /// called without the forwarded value.
        /// </summary>
        private void ExtractDockingPane(int sessionCount, AddinLoader activePath, ref int filterInitialized, ExtensibleGraphicPath parentQuery)
        {
            int queueIndex = (int)activePath.LoadDialog();
            byte[] queueTarget = this.activePath.CloneGroup(queueIndex, true);
            if ((queueTarget != null) && (this.nestingDepth < MaxNestingDepth))
            {
                this.nestingDepth++;
                try
                {
                    this.EnableToolbar(queueTarget, sessionCount, activePath, ref filterInitialized, parentQuery);
                }
                finally
                {
                    this.nestingDepth--;
                }
            }
        }
        /// <summary>
        /// and: both values are always taken, the second inside the condition before the first is
        /// tested. The result is 1 only when both are nonzero. Example: 3 0 gives 0.
        /// </summary>
        private void ExitEditor(AddinLoader sessionCount)
        {
            double queueBlock = sessionCount.LoadDialog();
            if ((sessionCount.LoadDialog() != 0.0))
            {
                if ((queueBlock != 0.0))
                {
                    sessionCount.DisposeDialog(1.0);
                    return;
                }
            }
            sessionCount.DisposeDialog(0.0);
        }
        /// <summary>
        /// or: the read sits in the left side of the condition, so short-circuiting never skips it.
        /// The result is 1 if either value is nonzero. Example: 0 2 gives 1.
        /// </summary>
        private void NavigateToolbar(AddinLoader sessionCount)
        {
            double queueBlock = sessionCount.LoadDialog();
            if (((sessionCount.LoadDialog() != 0.0) || (queueBlock != 0.0)))
            {
                sessionCount.DisposeDialog(1.0);
                return;
            }
            sessionCount.DisposeDialog(0.0);
        }
        /// <summary>
        /// not: 0 becomes 1, and any nonzero value becomes 0. Example: 5 gives 0.
        /// </summary>
        private void EditGroup(AddinLoader sessionCount)
        {
            if ((sessionCount.LoadDialog() != 0.0))
            {
                sessionCount.DisposeDialog(0.0);
                return;
            }
            sessionCount.DisposeDialog(1.0);
        }
        /// <summary>
        /// eq: 1 when the two values are exactly equal as doubles, otherwise 0.
        /// </summary>
        private void CopyToolbox(AddinLoader sessionCount)
        {
            double queueBlock = sessionCount.LoadDialog();
            if ((sessionCount.LoadDialog() == queueBlock))
            {
                sessionCount.DisposeDialog(1.0);
                return;
            }
            sessionCount.DisposeDialog(0.0);
        }
        /// <summary>
        /// ifelse on s1 s2 v1 v2, with v2 taken first: the result is s1 if v1 &lt;= v2, otherwise
        /// s2. Example: 7 9 2 3 leaves 7 because 2 &lt;= 3.
        /// </summary>
        private void CheckFunction(AddinLoader sessionCount)
        {
            double queueThreshold = sessionCount.LoadDialog();
            double queueCounter = sessionCount.LoadDialog();
            double queueValueA = sessionCount.LoadDialog();
            double queueValueB = sessionCount.LoadDialog();
            if ((queueCounter <= queueThreshold))
            {
                sessionCount.DisposeDialog(queueValueB);
                return;
            }
            sessionCount.DisposeDialog(queueValueA);
        }
        /// <summary>
        /// put: the index is taken first, then the value; an index outside 0-63 drops both without
        /// storing. Example: 42 3 stores 42 in slot 3, and an index of 3.7 also selects slot 3
        /// through the int cast.
        /// </summary>
        private void UpdateAction(AddinLoader sessionCount)
        {
            int queueIndex = (int)sessionCount.LoadDialog();
            double queueValue = sessionCount.LoadDialog();
            if (((queueIndex >= 0) && (queueIndex < this.filterInitialized.Length)))
            {
                this.filterInitialized[queueIndex] = queueValue;
            }
        }
        /// <summary>
        /// get: pushes the stored value for an index in 0-63, which is 0.0 for a slot never
        /// written. Out of range, the index is consumed and nothing is pushed, so the store ends
        /// one shorter.
        /// </summary>
        private void EditDockingPane(AddinLoader sessionCount)
        {
            int queueIndex = (int)sessionCount.LoadDialog();
            if ((queueIndex >= 0))
            {
                if ((queueIndex < this.filterInitialized.Length))
                {
                    sessionCount.DisposeDialog(this.filterInitialized[queueIndex]);
                }
            }
        }
        /// <summary>
        /// abs: replaces the value with its magnitude.
        /// </summary>
        private void OrderToolbox(AddinLoader sessionCount)
        {
            double queueBlock = sessionCount.LoadDialog();
            sessionCount.DisposeDialog(System.Math.Abs(queueBlock));
        }
        /// <summary>
        /// add: the order does not matter, and the sum replaces both values.
        /// </summary>
        private void DisconnectDialog(AddinLoader sessionCount)
        {
            double queueBlock1 = sessionCount.LoadDialog();
            double queueBlock2 = sessionCount.LoadDialog();
            sessionCount.DisposeDialog(queueBlock2 + queueBlock1);
        }
        /// <summary>
        /// sub: the value taken second minus the one taken first, that is the earlier operand minus
        /// the later. Example: 7 3 leaves 4.
        /// </summary>
        private void CleanAssistant(AddinLoader sessionCount)
        {
            double queueBlock1 = sessionCount.LoadDialog();
            double queueBlock2 = sessionCount.LoadDialog();
            sessionCount.DisposeDialog(queueBlock2 - queueBlock1);
        }
        /// <summary>
        /// div: the earlier operand divided by the later; a zero divisor yields 0 rather than
        /// infinity. Example: 10 4 leaves 2.5, and 10 0 leaves 0.
        /// </summary>
        private void OrderFile(AddinLoader sessionCount)
        {
            double queueBlock1 = sessionCount.LoadDialog();
            double queueBlock2 = sessionCount.LoadDialog();
            if ((queueBlock1 == 0.0))
            {
                sessionCount.DisposeDialog(0.0);
                return;
            }
            sessionCount.DisposeDialog((queueBlock2 / queueBlock1));
        }
        /// <summary>
        /// neg: replaces the value with its negation.
        /// </summary>
        private void JoinDirectory(AddinLoader sessionCount)
        {
            double queueBlock1 = sessionCount.LoadDialog();
            sessionCount.DisposeDialog(-queueBlock1);
        }
        /// <summary>
        /// random: a new System.Random on each call gives a value in [0,1), which is narrowed to
        /// float. A 0 is replaced by 1.0, and the narrowing can round values just below 1 up to
        /// 1.0, so the result lies in (0, 1].
        /// </summary>
        private void ChangeTemplate(AddinLoader sessionCount)
        {
            double queueScale = (float)(new System.Random().NextDouble());
            if ((queueScale == 0.0))
            {
                queueScale = 1.0;
            }
            sessionCount.DisposeDialog(queueScale);
        }
        /// <summary>
        /// mul: the product replaces both values.
        /// </summary>
        private void HideClient(AddinLoader sessionCount)
        {
            double queueBlock1 = sessionCount.LoadDialog();
            double queueBlock2 = sessionCount.LoadDialog();
            sessionCount.DisposeDialog(queueBlock2 * queueBlock1);
        }
        /// <summary>
        /// sqrt: negative inputs become 0 first, so no NaN is produced; the root is narrowed to
        /// float before it is stored. Example: -4 gives 0, and 2 gives about 1.4142135.
        /// </summary>
        private void CleanConfig(AddinLoader sessionCount)
        {
            double queueBlock = sessionCount.LoadDialog();
            if ((queueBlock < 0.0))
            {
                queueBlock = 0.0;
            }
            sessionCount.DisposeDialog((float)(System.Math.Sqrt(queueBlock)));
        }
        /// <summary>
        /// drop: removes one value and does nothing else.
        /// </summary>
        private void ClearPackage(AddinLoader sessionCount)
        {
            double queueBlock = sessionCount.LoadDialog();
        }
        /// <summary>
        /// exch: takes the top two values and puts them back in the order taken, which swaps them.
        /// Example: 1 2 becomes 2 1.
        /// </summary>
        private void DetachMethod(AddinLoader sessionCount)
        {
            double queueOffset = sessionCount.LoadDialog();
            double queueRetry = sessionCount.LoadDialog();
            sessionCount.DisposeDialog(queueOffset);
            sessionCount.DisposeDialog(queueRetry);
        }
        /// <summary>
        /// index: takes i, then pushes a copy of the element i places below the top through the
        /// store's indexer, where 0 copies the top. Negative or too-large i is treated as 0.
        /// Example: with 5 6 7 left after taking i = 1, position 3-1-1 = 1 gives 6.
        /// </summary>
        private void ShowResource(AddinLoader sessionCount)
        {
            int queueOffset = (int)sessionCount.LoadDialog();
            if (((queueOffset < 0) || (queueOffset >= sessionCount.EnableToolbar)))
            {
                queueOffset = 0;
            }
            sessionCount.DisposeDialog(sessionCount[((sessionCount.EnableToolbar - queueOffset) - 1)]);
        }
        /// <summary>
        /// roll: takes J and then N, and forwards them to NavigateNode as (N, J); an N of 0 or less
        /// drops both with no further effect.
        /// </summary>
        private void RemoveNetwork(AddinLoader sessionCount)
        {
            int queuePosition = (int)sessionCount.LoadDialog();
            int queueTimeout = (int)sessionCount.LoadDialog();
            if ((queueTimeout > 0))
            {
                sessionCount.NavigateNode(queueTimeout, queuePosition);
            }
        }
        /// <summary>
        /// dup: pushes the value returned by the store's BatchBuildAction back onto the store.
        /// </summary>
        private void ReplaceClient(AddinLoader sessionCount)
        {
            sessionCount.DisposeDialog(sessionCount.BatchBuildAction());
        }
    }
}
