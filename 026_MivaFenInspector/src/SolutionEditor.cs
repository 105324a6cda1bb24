/*
 * Draws one shaped glyph run as encoded text operations on a stream and measures its width. The
 * run supplies parallel arrays read at the same index: DisposeMethod, whose length bounds every
 * loop, RemoveProcess with glyph ids, and ExitAssistant with per-glyph position records. Most
 * glyphs are batched into the caller's buffer and written with SelectionLayout.ExitImage. Glyphs
 * whose EditSymbol value exceeds a threshold break the batch and are written one at a time between
 * DeployNode moves. Font units are converted with ClearResource and SaveEmulator, so the font must
 * be an OutlineService.
 */
using MivaFen.Graphics.Text;

namespace MivaFen.Inspector
{
  internal class SolutionEditor : BuilderList
  {
    private PaneSerializer glyphRun;

        internal SolutionEditor(string text, PaneSerializer glyphRun, ResourceSite font) : base(text, font)
        {
            this.glyphRun = glyphRun;
            // Direction is derived by comparing the glyph run's ToggleDatabase with one fixed
            // value.
            this.childVariable = (PdfTextDirection)(((int)glyphRun.ToggleDatabase != PaneManagerContextEditor.SaveLine(1401082)) ? PaneManagerContextEditor.SaveLine(1401086) : PaneManagerContextEditor.SaveLine(1401090));
            this.lastPropStore = (PackageTree)PaneManagerContextEditor.SaveLine(1401094);
        }

        internal PaneSerializer ReduceDialog
        {
            get
            {
                return this.glyphRun;
            }
        }

        /// <summary>
        /// Adds up the RemoveProcess field of every position record. The ExitAssistant fields of
        /// records whose RemoveProcess is above a bound are collected separately and subtracted
        /// when includeTrailing matches a fixed value. The total is scaled like
        /// BidiTextRun.ExitAssistant, but without the BatchBuildNetwork factor.
        /// </summary>
        internal override double ExitAssistant(bool includeTrailing)
        {
            double width = PaneManagerContextEditor.AttachDrive(1400766);
            double adjustment = PaneManagerContextEditor.AttachDrive(1400774);
            OutlineService outlineService = (OutlineService)(object)this.activeManager;
            double scale = PaneManagerContextEditor.AttachDrive(1400782) / outlineService.ClearResource;
            for (int i = PaneManagerContextEditor.SaveLine(1400790); i < this.glyphRun.DisposeMethod.Length; i += PaneManagerContextEditor.SaveLine(1400798))
            {
                width += this.glyphRun.ExitAssistant[i].RemoveProcess;
                if (this.glyphRun.ExitAssistant[i].RemoveProcess > PaneManagerContextEditor.SaveLine(1400794))
                {
                    adjustment += this.glyphRun.ExitAssistant[i].ExitAssistant;
                }
            }
            if ((includeTrailing ? 1 : 0) == PaneManagerContextEditor.SaveLine(1400802))
            {
                width -= adjustment;
            }
            return width * scale * this.activeManager.SaveEmulator / PaneManagerContextEditor.AttachDrive(1400806);
        }

        internal override bool AttachNetwork(System.IO.Stream stream, byte[] buffer, byte[] numberBuffer, double targetWidth)
        {
            OutlineService outlineService = (OutlineService)(object)this.activeManager;
            double scale = PaneManagerContextEditor.AttachDrive(1400814) / outlineService.ClearResource;
            double pendingX = PaneManagerContextEditor.AttachDrive(1400822);
            double pendingY = PaneManagerContextEditor.AttachDrive(1400830);
            // Every move below uses this scale: SaveEmulator divided by ClearResource.
            scale = this.activeManager.SaveEmulator / outlineService.ClearResource;
            int length = PaneManagerContextEditor.SaveLine(1400838);
            // With ReduceDialog set, the run is wrapped: BatchBuildNetwork opens it with a
            // dictionary that holds this item's text under SelectionLoader.userDataDisposed, and
            // DetachClient closes it on both exit paths at the end.
            if (this.glyphRun.ReduceDialog)
            {
                AddinHelper spanEmulator = new AddinHelper();
                spanEmulator[SelectionLoader.userDataDisposed] = (OptionsConverter)new BuilderResolver(this.messageCollection);
                SelectionLayout.BatchBuildNetwork(stream, IconConverterContextEditor.NavigateXmlFile(101959), spanEmulator);
            }
            for (int i = PaneManagerContextEditor.SaveLine(1400842); i < this.glyphRun.DisposeMethod.Length; i += PaneManagerContextEditor.SaveLine(1401062))
            {
                int glyphId = this.glyphRun.RemoveProcess[i];
                // Glyph ids in a fixed list, plus one id tested on its own, decide whether a glyph
                // is drawn; skipped glyphs write nothing and add nothing to pendingX.
                bool isVisible = (glyphId != PaneManagerContextEditor.SaveLine(1400846) && glyphId != PaneManagerContextEditor.SaveLine(1400850) && glyphId != PaneManagerContextEditor.SaveLine(1400854) && glyphId != PaneManagerContextEditor.SaveLine(1400858) && glyphId != PaneManagerContextEditor.SaveLine(1400862) && glyphId != PaneManagerContextEditor.SaveLine(1400866) && glyphId != PaneManagerContextEditor.SaveLine(1400870) && glyphId != PaneManagerContextEditor.SaveLine(1400874) && glyphId != PaneManagerContextEditor.SaveLine(1400878) && glyphId != PaneManagerContextEditor.SaveLine(1400882) && glyphId != PaneManagerContextEditor.SaveLine(1400886) && glyphId != PaneManagerContextEditor.SaveLine(1400890)) ? (glyphId == PaneManagerContextEditor.SaveLine(1400894) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1400898) : (byte)PaneManagerContextEditor.SaveLine(1400902) != 0;
                if (isVisible)
                {
                    outlineService.QuoteWindow(this.glyphRun.DisposeMethod[i], new int[]
                    {
                        glyphId
                    });
                    bool isPositioned = this.glyphRun.ExitAssistant[i].EditSymbol > (byte)PaneManagerContextEditor.SaveLine(1400914);
                    if (isPositioned)
                    {
                        // Before a separately placed glyph, the pending batch is closed with a
                        // terminating byte, written, and followed by a move of pendingX, so the
                        // batched advance is applied before the glyph's own offset move.
                        bool hasPending = length > PaneManagerContextEditor.SaveLine(1400918);
                        if (hasPending)
                        {
                            buffer[length++] = (byte)PaneManagerContextEditor.SaveLine(1400926);
                            SelectionLayout.ExitImage(stream, buffer, length);
                            SelectionLayout.DeployNode(stream, pendingX * scale, pendingY * scale);
                            length = PaneManagerContextEditor.SaveLine(1400930);
                            pendingX = PaneManagerContextEditor.AttachDrive(1400934);
                        }
                        // Moves by the glyph's offset, writes a fixed-length buffer of two fixed
                        // bytes plus the glyph code, and moves back by the same offset; an advance
                        // move follows only when RemoveProcess is above a bound.
                        SelectionLayout.DeployNode(stream, this.glyphRun.ExitAssistant[i].ExitAssistant * scale, this.glyphRun.ExitAssistant[i].EditSymbol * scale);
                        buffer[PaneManagerContextEditor.SaveLine(1400942)] = (byte)PaneManagerContextEditor.SaveLine(1400946);
                        buffer[PaneManagerContextEditor.SaveLine(1400950)] = (byte)PaneManagerContextEditor.SaveLine(1400954);
                        AssistantEditor.NavigateXmlFile(this.glyphRun.DisposeMethod[i], buffer, PaneManagerContextEditor.SaveLine(1400958));
                        SelectionLayout.ExitImage(stream, buffer, PaneManagerContextEditor.SaveLine(1400962));
                        SelectionLayout.DeployNode(stream, -this.glyphRun.ExitAssistant[i].ExitAssistant * scale, -this.glyphRun.ExitAssistant[i].EditSymbol * scale);
                        bool hasAdvance = this.glyphRun.ExitAssistant[i].RemoveProcess > PaneManagerContextEditor.SaveLine(1400966);
                        if (hasAdvance)
                        {
                            SelectionLayout.DeployNode(stream, this.glyphRun.ExitAssistant[i].RemoveProcess * scale, this.glyphRun.ExitAssistant[i].DisposeMethod * scale);
                        }
                    }
                    else
                    {
                        // A batch opens with a fixed byte. buffer is filled without growing, so it
                        // must hold every byte of a batch until the next flush. The offset is
                        // converted to a rounded integer through ClearResource and written negated
                        // between two delimiter bytes, before the glyph code.
                        bool isEmpty = length == PaneManagerContextEditor.SaveLine(1400970);
                        if (isEmpty)
                        {
                            buffer[length++] = (byte)PaneManagerContextEditor.SaveLine(1400978);
                        }
                        int offset = (int)(this.glyphRun.ExitAssistant[i].ExitAssistant * PaneManagerContextEditor.AttachDrive(1400982) / outlineService.ClearResource + PaneManagerContextEditor.AttachDrive(1400990));
                        bool hasOffset = this.glyphRun.ExitAssistant[i].ExitAssistant != (byte)PaneManagerContextEditor.SaveLine(1400998);
                        if (hasOffset)
                        {
                            buffer[length++] = (byte)PaneManagerContextEditor.SaveLine(1401006);
                            length = AssistantEditor.RemoveProcess(-offset, buffer, length, numberBuffer);
                            buffer[length++] = (byte)PaneManagerContextEditor.SaveLine(1401014);
                        }
                        AssistantEditor.NavigateXmlFile(this.glyphRun.DisposeMethod[i], buffer, length);
                        length += PaneManagerContextEditor.SaveLine(1401018);
                        // Whether a second number follows depends on offset and on whether
                        // RemoveProcess equals EditConfig. The number is the difference
                        // RemoveProcess − EditConfig, converted the same way, combined as offset −
                        // adjustment. For example, offset 3 and adjustment 10 give −7.
                        bool needsAdjustment = offset != 0 ? (byte)PaneManagerContextEditor.SaveLine(1401026) != 0 : (this.glyphRun.ExitAssistant[i].RemoveProcess == this.glyphRun.ExitAssistant[i].EditConfig ? 1 : 0) == PaneManagerContextEditor.SaveLine(1401022);
                        if (needsAdjustment)
                        {
                            int adjustment = (int)((this.glyphRun.ExitAssistant[i].RemoveProcess - this.glyphRun.ExitAssistant[i].EditConfig) * PaneManagerContextEditor.AttachDrive(1401030) / outlineService.ClearResource + PaneManagerContextEditor.AttachDrive(1401038));
                            buffer[length++] = (byte)PaneManagerContextEditor.SaveLine(1401050);
                            length = AssistantEditor.RemoveProcess(-adjustment + offset, buffer, length, numberBuffer);
                            buffer[length++] = (byte)PaneManagerContextEditor.SaveLine(1401058);
                        }
                        // pendingX holds unscaled advances of batched glyphs and is scaled only
                        // when the batch is flushed.
                        pendingX += this.glyphRun.ExitAssistant[i].RemoveProcess;
                    }
                }
            }
            // Flushes the last batch like the in-loop flush, but closes the wrapper between
            // writing the bytes and the final move; with no pending bytes only the wrapper is
            // closed.
            bool hasPendingText = length > PaneManagerContextEditor.SaveLine(1401066);
            if (hasPendingText)
            {
                buffer[length++] = (byte)PaneManagerContextEditor.SaveLine(1401074);
                SelectionLayout.ExitImage(stream, buffer, length);
                bool isMarked = this.glyphRun.ReduceDialog;
                if (isMarked)
                {
                    SelectionLayout.DetachClient(stream);
                }
                SelectionLayout.DeployNode(stream, pendingX * scale, pendingY * scale);
            }
            else
            {
                bool isMarked = this.glyphRun.ReduceDialog;
                if (isMarked)
                {
                    SelectionLayout.DetachClient(stream);
                }
            }
            return PaneManagerContextEditor.SaveLine(1401078) != 0;
        }
    }
}
