/*
 * Splits a string into directional runs, shapes each run with an outline font, and breaks the
 * shaped runs into per-glyph SolutionEditor items for layout. The constructor builds two lists,
 * runs and shapedRuns, which later members read at the same index, so any removal must hit both.
 * EditConfig turns runs into items. RemoveProcess and DisposeMethod drop runs from the front and
 * the back while a test on their shaped data holds. ExitAssistant totals the shaped widths and
 * scales them with values from the font.
 */
using MivaFen.Graphics.Text;

namespace MivaFen.Inspector
{
  internal class BidiTextRun : BuilderList
  {
    /// <summary>
    /// Ordered runs from DriveManager.OrderPartition; entry i belongs with shapedRuns[i].
    /// </summary>
    private System.Collections.Generic.List<ContextAttribute> runs;
    private System.Collections.Generic.List<PaneSerializer> shapedRuns;

        internal BidiTextRun(string text, ResourceSite font, PdfTextDirection direction) : base(text, font)
        {
            this.childVariable = direction;
            // The base constructor keeps text as passed, while the code points that are analysed
            // and shaped here come from the result of three substring replacements.
            string str = text.Replace(IconConverterContextEditor.NavigateXmlFile(19640), IconConverterContextEditor.NavigateXmlFile(31324));
            str = str.Replace(IconConverterContextEditor.NavigateXmlFile(92707), "");
            str = str.Replace(IconConverterContextEditor.NavigateXmlFile(31804), IconConverterContextEditor.NavigateXmlFile(101950));
            System.Collections.Generic.List<DeploymentSerializer> spanContent = null;
            int[] codePoints = AssistantEditor.SaveLine(str);
            // When ToolbarSettings.NavigateXmlFile accepts the code points,
            // AssistantLayout.EditBuilder gets a setting chosen by comparing direction with one
            // fixed value, and ToolbarSettings.SaveLine splits the result into spans; otherwise
            // the whole string becomes a single DeploymentSerializer span with a fixed
            // activeMessage.
            if (ToolbarSettings.NavigateXmlFile(codePoints))
            {
                AssistantLayout sectionElements = AssistantLayout.EditBuilder(codePoints, (DirectoryResolver)(((int)direction == PaneManagerContextEditor.SaveLine(1400530)) ? PaneManagerContextEditor.SaveLine(1400538) : PaneManagerContextEditor.SaveLine(1400534)));
                int designDirectory = ToolbarSettings.RebuildAddin(sectionElements);
                spanContent = ToolbarSettings.SaveLine(sectionElements, direction);
            }
            else
            {
                DeploymentSerializer item = new DeploymentSerializer();
                item.activeMessage = (PdfTextDirection) PaneManagerContextEditor.SaveLine(1400542);
                item.lastPropStore = codePoints;
                spanContent = new System.Collections.Generic.List<DeploymentSerializer>();
                spanContent.Add(item);
            }
            // The font is cast through object, so a ResourceSite that is not an OutlineService
            // throws InvalidCastException here, before any shaping.
            OutlineService outlineService = (OutlineService)(object)font;
            this.shapedRuns = new System.Collections.Generic.List<PaneSerializer>();
            RunShaper fileCollection = new RunShaper();
            // Each ordered run is shaped from its own SaveLine text and the managerInitialized and
            // ReplaceComponent values of its RebuildAddin, and the result is appended to
            // shapedRuns beside its run.
            this.runs = DriveManager.OrderPartition(spanContent);
            for (int i = PaneManagerContextEditor.SaveLine(1400546); i < this.runs.Count; i += PaneManagerContextEditor.SaveLine(1400550))
            {
                PaneSerializer shapedRun = fileCollection.Shape(this.runs[i].SaveLine, outlineService, this.runs[i].RebuildAddin.managerInitialized, this.runs[i].RebuildAddin.ReplaceComponent);
                this.shapedRuns.Add(shapedRun);
            }
            this.lastPropStore = (PackageTree)PaneManagerContextEditor.SaveLine(1400554);
        }

        /// <summary>
        /// Glyphs with AttachNetwork set become one of two fixed separator strings; each other
        /// glyph takes the next string from the run's ReplaceComponent parts, so a run needs at
        /// least as many parts as such glyphs or parts[partIndex] throws IndexOutOfRangeException.
        /// </summary>
        internal override System.Collections.Generic.List<BuilderList> EditConfig()
        {
            System.Collections.Generic.List<BuilderList> result = new System.Collections.Generic.List<BuilderList>();
            for (int i = PaneManagerContextEditor.SaveLine(1400342); i < this.runs.Count; i += PaneManagerContextEditor.SaveLine(1400422))
            {
                PaneSerializer paneSerializer = this.shapedRuns[i];
                System.Collections.Generic.List<PaneSerializer> glyphs = paneSerializer.JoinEmulator();
                ContextAttribute contextAttribute = this.runs[i];
                string[] parts = contextAttribute.ReplaceComponent();
                // When the run's managerInitialized equals one fixed value, the parts are copied
                // into a new array at mirrored positions, with index counting down from the end,
                // so the glyph walk below consumes them in the opposite order.
                bool isReversed = (int)contextAttribute.RebuildAddin.managerInitialized == PaneManagerContextEditor.SaveLine(1400346);
                if (isReversed)
                {
                    string[] reversedParts = new string[parts.Length];
                    int index = parts.Length - PaneManagerContextEditor.SaveLine(1400350);
                    while ((index < PaneManagerContextEditor.SaveLine(1400362) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1400366))
                    {
                        reversedParts[parts.Length - index - PaneManagerContextEditor.SaveLine(1400354)] = parts[index];
                        index -= PaneManagerContextEditor.SaveLine(1400358);
                    }
                    parts = reversedParts;
                }
                int partIndex = PaneManagerContextEditor.SaveLine(1400370);
                int glyphIndex = PaneManagerContextEditor.SaveLine(1400374);
                while (glyphIndex < glyphs.Count)
                {
                    SolutionEditor solutionEditor;
                    bool isSeparator = glyphs[glyphIndex].AttachNetwork;
                    if (isSeparator)
                    {
                        // One element of the glyph's EditConfig array picks the separator string,
                        // and another element picks the item's JoinEmulator value.
                        bool useFirstSeparator = glyphs[glyphIndex].EditConfig[PaneManagerContextEditor.SaveLine(1400378)] == PaneManagerContextEditor.SaveLine(1400382);
                        string separator;
                        if (useFirstSeparator)
                        {
                            separator = IconConverterContextEditor.NavigateXmlFile(1317);
                        }
                        else
                        {
                            separator = IconConverterContextEditor.NavigateXmlFile(31324);
                        }
                        solutionEditor = new SolutionEditor(separator, glyphs[glyphIndex], this.activeManager);
                        solutionEditor.JoinEmulator = (PackageTree)((glyphs[glyphIndex].EditConfig[PaneManagerContextEditor.SaveLine(1400386)] == PaneManagerContextEditor.SaveLine(1400390)) ? PaneManagerContextEditor.SaveLine(1400398) : PaneManagerContextEditor.SaveLine(1400394));
                    }
                    else
                    {
                        solutionEditor = new SolutionEditor(parts[partIndex], glyphs[glyphIndex], this.activeManager);
                        partIndex += PaneManagerContextEditor.SaveLine(1400402);
                    }
                    // Item direction comes from the run's managerInitialized, not from the
                    // direction given to the constructor.
                    solutionEditor.ReplaceTextFile = (PdfTextDirection)(((int)contextAttribute.RebuildAddin.managerInitialized == PaneManagerContextEditor.SaveLine(1400406)) ? PaneManagerContextEditor.SaveLine(1400414) : PaneManagerContextEditor.SaveLine(1400410));
                    result.Add(solutionEditor);
                    glyphIndex += PaneManagerContextEditor.SaveLine(1400418);
                }
            }
            return result;
        }

        /// <summary>
        /// Drops runs from the front while the first shaped run passes a test on its EditConfig
        /// array: if the array length differs from a fixed value the outcome is a constant,
        /// otherwise one element is compared with a bound. The first run that fails ends the loop.
        /// </summary>
        internal override void RemoveProcess(char[] trimChars)
        {
            while (this.shapedRuns.Count > PaneManagerContextEditor.SaveLine(1400454))
            {
                if (this.shapedRuns[PaneManagerContextEditor.SaveLine(1400426)].EditConfig.Length != PaneManagerContextEditor.SaveLine(1400430) ? (byte)PaneManagerContextEditor.SaveLine(1400446) != 0 : this.shapedRuns[PaneManagerContextEditor.SaveLine(1400434)].EditConfig[PaneManagerContextEditor.SaveLine(1400438)] > (uint)PaneManagerContextEditor.SaveLine(1400442))
                {
                    this.shapedRuns.RemoveAt(PaneManagerContextEditor.SaveLine(1400450));
                    this.runs.RemoveAt(PaneManagerContextEditor.SaveLine(1400450));
                }
                else
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Works like RemoveProcess but from the last run. runs is shortened before shapedRuns, so
        /// both RemoveAt calls compute the same Count-based index; the other order would remove the
        /// wrong entry from runs.
        /// </summary>
        internal override void DisposeMethod(char[] trimChars)
        {
            while (this.shapedRuns.Count > PaneManagerContextEditor.SaveLine(1400486))
            {
                if (this.shapedRuns[this.shapedRuns.Count - PaneManagerContextEditor.SaveLine(1400458)].EditConfig.Length != PaneManagerContextEditor.SaveLine(1400462) ? (byte)PaneManagerContextEditor.SaveLine(1400478) != 0 : this.shapedRuns[this.shapedRuns.Count - PaneManagerContextEditor.SaveLine(1400466)].EditConfig[PaneManagerContextEditor.SaveLine(1400470)] > (uint)PaneManagerContextEditor.SaveLine(1400474))
                {
                    this.runs.RemoveAt(this.shapedRuns.Count - PaneManagerContextEditor.SaveLine(1400482));
                    this.shapedRuns.RemoveAt(this.shapedRuns.Count - PaneManagerContextEditor.SaveLine(1400482));
                }
                else
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Sums EditSymbol over the shaped runs, then scales by a fixed value over the font's
        /// ClearResource and by SaveEmulator and BatchBuildNetwork. Doubling either factor doubles
        /// the result, and doubling ClearResource halves it.
        /// </summary>
        internal override double ExitAssistant(bool includeTrailing)
        {
            double width = PaneManagerContextEditor.AttachDrive(1400490);
            OutlineService outlineService = (OutlineService)(object)this.activeManager;
            double scale = PaneManagerContextEditor.AttachDrive(1400498) / outlineService.ClearResource;
            int i = PaneManagerContextEditor.SaveLine(1400506);
            while (i < this.shapedRuns.Count)
            {
                width += this.shapedRuns[i].EditSymbol;
                i += PaneManagerContextEditor.SaveLine(1400510);
            }
            double scaledWidth = width * scale * this.activeManager.SaveEmulator / PaneManagerContextEditor.AttachDrive(1400514);
            return scaledWidth * this.activeManager.BatchBuildNetwork / PaneManagerContextEditor.AttachDrive(1400522);
        }
  }
}
