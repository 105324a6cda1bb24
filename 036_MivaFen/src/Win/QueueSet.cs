/*
 * Reorders the glyph array of a PluginStack in place, one run at a time. SortTeltanex asks
 * buffer.DeletePane for the end of each run, starting from 0 and then from each previous end, and
 * hands every [start, end) range to DisconnectView. DisconnectView reads its settings from the
 * XmlFileScope held in plan.AddVector and picks a base position inside the run. It then rotates
 * selected glyphs to new slots and reports each changed span to buffer.UpdateMenu. Later steps
 * read and adjust the basePosition left by earlier ones, so their order matters.
 */
using Microsoft.Win32;
using System;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    class QueueSet
        : ImageResolver
    {
        /// <summary>
        /// Returns false on both paths, including after every run is processed; an empty buffer
        /// (GeneratePackage 0) exits before any run is touched.
        /// </summary>
        public bool SortTeltanex(NodeLoader plan, OtfFont font, PluginStack buffer)
        {
            if (buffer.GeneratePackage == 0)
            {
                return false;
            }

            // Runs are read as [start, end) with end taken from DeletePane(start); for a buffer of
            // 10 where DeletePane gives 4, then 10, the ranges are [0,4) and [4,10).
            int count = buffer.GeneratePackage;
            int start = 0;
            int end = count != 0 ? buffer.DeletePane(0) : 0;
            while (start < count)
            {
                DisconnectView(plan, buffer, start, end);
                // The next run begins where this one ended, so runs cover the buffer without gaps
                // or overlap, provided DeletePane(start) returns a value greater than start.
                start = end;
                end = buffer.DeletePane(start);
            }

            return false;
        }

        /// <summary>
        /// Reads and shifts only glyphs[start..end-1]. basePosition is the first glyph with
        /// ListClient 4 or above, or end if there is none, and it is kept on the same glyph as
        /// later rotations move glyphs around it.
        /// </summary>
        private void DisconnectView(NodeLoader plan, PluginStack buffer, int start, int end)
        {
            // A value in plan.AddVector that is not an XmlFileScope makes this cast throw.
            XmlFileScope scope = (XmlFileScope)plan.AddVector;
            ResourceFactory[] glyphs = buffer.DeleteMenu;

            // A zero SaveTreeNode turns this pass off; otherwise each glyph whose DisconnectClient
            // equals it and that passes both FormatMethod and DeployReference gets FormatDisk 4
            // and a DeleteAddin call.
            int marker = scope.SaveTreeNode;
            if (marker != 0)
            {
                for (int i = start; i < end; i++)
                {
                    if (glyphs[i].DisconnectClient == marker && glyphs[i].FormatMethod() && glyphs[i].DeployReference())
                    {
                        glyphs[i].FormatDisk = 4;
                        glyphs[i].DeleteAddin();
                    }
                }
            }

            // IncreaseControl[4] is both the on/off switch and the bit mask tested against
            // NavigateMemory; moveFlagged stays true until a flagged glyph is handled, and the
            // pass after the rotations uses whatever is left.
            bool moveFlagged = scope.IncreaseControl[4] != 0;
            int basePosition = start;
            for (; basePosition < end; basePosition++)
            {
                // The first glyph with ListClient 4 or above ends this scan; if no glyph
                // qualifies, basePosition finishes at end.
                if (glyphs[basePosition].ListClient >= 4)
                {
                    if (moveFlagged && basePosition + 1 < end)
                    {
                        for (int next = basePosition + 1; next < end; next++)
                        {
                            if ((glyphs[next].NavigateMemory & scope.IncreaseControl[4]) != 0)
                            {
                                // A flagged glyph passing both InsertBuilder and ShowProject is
                                // left in place here with moveFlagged still set, so the later pass
                                // can move it back to the base instead.
                                if (glyphs[next].InsertBuilder() && glyphs[next].ShowProject())
                                {
                                    break;
                                }

                                // Otherwise the base jumps to the flagged glyph and skips glyphs
                                // that ListDeployment accepts; the glyph it lands on is relabelled
                                // ListClient 4.
                                basePosition = next;
                                while (basePosition < end && SymbolTable.ListDeployment(glyphs[basePosition]))
                                {
                                    basePosition++;
                                }

                                if (basePosition < end)
                                {
                                    glyphs[basePosition].ListClient = 4;
                                }

                                moveFlagged = false;
                                break;
                            }
                        }

                        // Running off the run while skipping leaves basePosition at end, which
                        // later steps treat as no base glyph.
                        if (basePosition == end)
                        {
                            break;
                        }
                    }

                    // For containerToken buffers the base can move further right. Each step skips
                    // DeployAssembly glyphs and needs a ListDeployment glyph, then skips
                    // DeployAssembly glyphs again; a RebuildConfig glyph with ListClient 8 there
                    // becomes the new base with ListClient 4. The scan stops at the first position
                    // that lacks the ListDeployment glyph.
                    if (buffer.InsertBookmark.SearchQueue == ComponentTree.containerToken)
                    {
                        for (int next = basePosition + 1; next < end; next++)
                        {
                            while (next < end && SymbolTable.DeployAssembly(glyphs[next]))
                            {
                                next++;
                            }

                            if (next == end || !SymbolTable.ListDeployment(glyphs[next]))
                            {
                                break;
                            }

                            next++;
                            while (next < end && SymbolTable.DeployAssembly(glyphs[next]))
                            {
                                next++;
                            }

                            if (next < end && SymbolTable.RebuildConfig(glyphs[next]) && glyphs[next].ListClient == 8)
                            {
                                basePosition = next;
                                glyphs[basePosition].ListClient = 4;
                            }
                        }
                    }

                    // A base whose ListClient is above 4 steps back one glyph, unless it is the
                    // first glyph of the run.
                    if (start < basePosition && glyphs[basePosition].ListClient > 4)
                    {
                        basePosition--;
                    }

                    break;
                }
            }

            // With no base found, a last glyph that DeployVector matches against InsertOutline(6)
            // becomes the base.
            if (basePosition == end && start < basePosition)
            {
                if (SymbolTable.DeployVector(glyphs[basePosition - 1], GroupLayout.InsertOutline(6)))
                {
                    basePosition--;
                }
            }

            if (basePosition < end)
            {
                // Steps the base left while DeployVector matches its glyph against flags 3 and 4,
                // never past start; with start 0 and matches at 3 and 2 only, a base of 3 ends at
                // 1.
                int trailingFlags = GroupLayout.InsertOutline(3) | GroupLayout.InsertOutline(4);
                while (start < basePosition && SymbolTable.DeployVector(glyphs[basePosition], trailingFlags))
                {
                    basePosition--;
                }
            }

            // Needs at least two glyphs and a base past start. The target slot is the glyph just
            // before the base, or two before end when no base was found: start 0 and end 5 give 3
            // with no base, and 2 with base 3.
            if (start + 1 < end && start < basePosition)
            {
                int newPosition = basePosition == end ? basePosition - 2 : basePosition - 1;
                if (buffer.InsertBookmark.SearchQueue != ComponentTree.containerToken &&
                    buffer.InsertBookmark.SearchQueue != ComponentTree.containerHeader)
                {
                    // Outside token and header buffers the target walks left to a glyph that
                    // DeployVector matches against flags 7, 13 and 4. A target that fails
                    // ListDeployment or has ListClient 2 resets to start, which cancels the move.
                    // The walk repeats only while the glyph after the target has FormatDisk 6.
                    while (true)
                    {
                        int searchFlags = GroupLayout.InsertOutline(7) | GroupLayout.InsertOutline(13) | GroupLayout.InsertOutline(4);
                        while (newPosition > start && !SymbolTable.DeployVector(glyphs[newPosition], searchFlags))
                        {
                            newPosition--;
                        }

                        if (!SymbolTable.ListDeployment(glyphs[newPosition]) || glyphs[newPosition].ListClient == 2)
                        {
                            newPosition = start;
                            break;
                        }

                        if (newPosition + 1 >= end || glyphs[newPosition + 1].FormatDisk != 6 || newPosition <= start)
                        {
                            break;
                        }

                        newPosition--;
                    }
                }

                // Gathers every ListClient 2 glyph before the target into the slots ending at it,
                // in their original order: [A, R1, B, R2, C] with target 4 becomes [A, B, C, R1,
                // R2].
                if (start < newPosition && glyphs[newPosition].ListClient != 2)
                {
                    for (int index = newPosition; index > start; index--)
                    {
                        if (glyphs[index - 1].ListClient == 2)
                        {
                            int oldPosition = index - 1;
                            // Shifting the gap left moves the base down one when it lies after the
                            // old slot and at or before the new one, so it keeps naming the same
                            // glyph.
                            if (oldPosition < basePosition && basePosition <= newPosition)
                            {
                                basePosition--;
                            }

                            ResourceFactory moved = glyphs[oldPosition];
                            for (int offset = 0; offset < newPosition - oldPosition; offset++)
                            {
                                glyphs[oldPosition + offset] = glyphs[oldPosition + offset + 1];
                            }

                            glyphs[newPosition] = moved;
                            // Each move reports the span from its new slot up to one past the
                            // base, capped at end.
                            buffer.UpdateMenu(newPosition, Math.Min(end, basePosition + 1));
                            // The next gathered glyph goes just before the previous one, which
                            // keeps their order.
                            newPosition--;
                        }
                    }
                }
                else
                {
                    // With no move, only the first ListClient 2 glyph before the base is reported,
                    // once.
                    for (int index = start; index < basePosition; index++)
                    {
                        if (glyphs[index].ListClient == 2)
                        {
                            buffer.UpdateMenu(index, Math.Min(end, basePosition + 1));
                            break;
                        }
                    }
                }
            }

            // A leading glyph with ListClient 1 is moved only when exactly one of FormatDisk 14
            // and ShowProject holds, because the test is an exclusive or.
            if (start + 1 < end && glyphs[start].ListClient == 1)
            {
                if ((glyphs[start].FormatDisk == 14) ^ glyphs[start].ShowProject())
                {
                    ControlDesigner mode = scope.ReplaceEmulator.ReplaceMenuItem;
                    int newPosition = 0;
                    bool found = false;

                    // Every mode except valuesSet first looks after start for a ListDeployment
                    // glyph before the base, stepping over one following DeployAssembly glyph.
                    if (mode != ControlDesigner.valuesSet)
                    {
                        newPosition = start + 1;
                        while (newPosition < basePosition && !SymbolTable.ListDeployment(glyphs[newPosition]))
                        {
                            newPosition++;
                        }

                        if (newPosition < basePosition && SymbolTable.ListDeployment(glyphs[newPosition]))
                        {
                            if (newPosition + 1 < basePosition && SymbolTable.DeployAssembly(glyphs[newPosition + 1]))
                            {
                                newPosition++;
                            }

                            found = true;
                        }

                        // reasonSet falls back to the base and extends it over following glyphs
                        // with ListClient 5 or less; a base equal to end leaves found false.
                        if (!found && mode == ControlDesigner.reasonSet)
                        {
                            newPosition = basePosition;
                            while (newPosition + 1 < end && glyphs[newPosition + 1].ListClient <= 5)
                            {
                                newPosition++;
                            }

                            found = newPosition < end;
                        }

                        // queryID extends from the base until SearchQueue of the next glyph's
                        // ListClient meets flags 11, 12 or 13.
                        if (!found && mode == ControlDesigner.queryID)
                        {
                            newPosition = basePosition;
                            int stopFlags = GroupLayout.InsertOutline(11) | GroupLayout.InsertOutline(12) | GroupLayout.InsertOutline(13);
                            while (newPosition + 1 < end && (GroupLayout.SearchQueue(glyphs[newPosition + 1].ListClient) & stopFlags) == 0)
                            {
                                newPosition++;
                            }

                            found = newPosition < end;
                        }
                    }

                    // valuesSet reaches this search first; the other modes repeat it here when
                    // their own rule found nothing.
                    if (!found)
                    {
                        newPosition = start + 1;
                        while (newPosition < basePosition && !SymbolTable.ListDeployment(glyphs[newPosition]))
                        {
                            newPosition++;
                        }

                        if (newPosition < basePosition && SymbolTable.ListDeployment(glyphs[newPosition]))
                        {
                            if (newPosition + 1 < basePosition && SymbolTable.DeployAssembly(glyphs[newPosition + 1]))
                            {
                                newPosition++;
                            }

                            found = true;
                        }
                    }

                    // As a last resort the target is the final glyph, stepping back over trailing
                    // ListClient 13 glyphs. When PublishDatabase is off and that glyph passes
                    // ListDeployment, each glyph after the base whose FormatDisk maps into flags 7
                    // or 13 pulls the target one slot left.
                    if (!found)
                    {
                        newPosition = end - 1;
                        while (newPosition > start && glyphs[newPosition].ListClient == 13)
                        {
                            newPosition--;
                        }

                        if (!scope.PublishDatabase && SymbolTable.ListDeployment(glyphs[newPosition]))
                        {
                            for (int index = basePosition + 1; index < newPosition; index++)
                            {
                                if ((GroupLayout.SearchQueue(glyphs[index].FormatDisk) & (GroupLayout.InsertOutline(7) | GroupLayout.InsertOutline(13))) != 0)
                                {
                                    newPosition--;
                                }
                            }
                        }
                    }

                    // Unlike the gathering step, the span is reported before the glyphs move. The
                    // first glyph is then rotated to the target: start 0 and target 3 turn [X, a,
                    // b, c, d] into [a, b, c, X, d].
                    buffer.UpdateMenu(start, newPosition + 1);
                    ResourceFactory moved = glyphs[start];
                    for (int offset = 0; offset < newPosition - start; offset++)
                    {
                        glyphs[start + offset] = glyphs[start + offset + 1];
                    }

                    glyphs[newPosition] = moved;
                    // The base moves down with the shifted glyphs when it sat after start and at
                    // or before the target.
                    if (start < basePosition && basePosition <= newPosition)
                    {
                        basePosition--;
                    }
                }
            }

            // Handles a flagged glyph the first scan did not consume: the first one after the base
            // is moved left toward the base, unless ShowProject fails, which ends the pass without
            // a move.
            if (moveFlagged && basePosition + 1 < end)
            {
                for (int index = basePosition + 1; index < end; index++)
                {
                    if ((glyphs[index].NavigateMemory & scope.IncreaseControl[4]) != 0)
                    {
                        if (!glyphs[index].ShowProject())
                        {
                            break;
                        }

                        int newPosition = basePosition;
                        // Outside token and header buffers the target walks left until
                        // DeployVector matches the glyph before it against flags 7, 13 and 4.
                        if (buffer.InsertBookmark.SearchQueue != ComponentTree.containerToken &&
                            buffer.InsertBookmark.SearchQueue != ComponentTree.containerHeader)
                        {
                            int searchFlags = GroupLayout.InsertOutline(7) | GroupLayout.InsertOutline(13) | GroupLayout.InsertOutline(4);
                            while (newPosition > start && !SymbolTable.DeployVector(glyphs[newPosition - 1], searchFlags))
                            {
                                newPosition--;
                            }
                        }

                        // When the glyph before the target passes ListDeployment and the one at it
                        // passes DeployAssembly, the target steps right past it.
                        if (newPosition > start && SymbolTable.ListDeployment(glyphs[newPosition - 1]) && newPosition < end)
                        {
                            if (SymbolTable.DeployAssembly(glyphs[newPosition]))
                            {
                                newPosition++;
                            }
                        }

                        int oldPosition = index;
                        // The span from the target through the old slot is reported, then the
                        // glyph is rotated right: target 1 and old slot 4 turn [a, b, c, d, F]
                        // into [a, F, b, c, d].
                        buffer.UpdateMenu(newPosition, oldPosition + 1);
                        ResourceFactory moved = glyphs[oldPosition];
                        for (int offset = oldPosition - newPosition - 1; offset >= 0; offset--)
                        {
                            glyphs[newPosition + offset + 1] = glyphs[newPosition + offset];
                        }

                        glyphs[newPosition] = moved;
                        // Glyphs pushed right carry the base with them when it lay in [target, old
                        // slot).
                        if (newPosition <= basePosition && basePosition < oldPosition)
                        {
                            basePosition++;
                        }

                        break;
                    }
                }
            }

            // A first glyph with ListClient 2 gets the IncreaseControl[11] bits when it opens the
            // buffer or the glyph before it falls outside the IncreaseStream(1, 12) mask;
            // otherwise the two-glyph span across the run boundary goes to CloneRegistry.
            if (glyphs[start].ListClient == 2)
            {
                if (start == 0 || (GroupLayout.SearchQueue(glyphs[start - 1].InsertBookmark()) & GroupLayout.IncreaseStream(1, 12)) == 0)
                {
                    glyphs[start].NavigateMemory |= scope.IncreaseControl[11];
                }
                else
                {
                    buffer.CloneRegistry(start - 1, start + 1);
                }
            }

            // With PublishDatabase on, the whole run is reported once more unless
            // plan.DeleteMenu.SearchQueue is containerHeader.
            if (scope.PublishDatabase && plan.DeleteMenu.SearchQueue != ComponentTree.containerHeader)
            {
                buffer.UpdateMenu(start, end);
            }
        }
    }
}
