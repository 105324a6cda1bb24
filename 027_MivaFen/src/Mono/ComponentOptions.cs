/*
 * Builds a text chunk drawn in one font by splitting the text into directional runs, turning the
 * runs into words and shaping each word into glyph layouts. The constructor fills two parallel
 * lists, words and layouts, that share an index. GenerateGroup expands every word into one piece
 * per glyph layout. ExitAssembly and ChangeRegistry trim single-glyph layouts from the two ends,
 * and FormatControl turns the summed advances into a width scaled by font size and horizontal
 * scaling.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Mono
{
    /// <summary>
    /// Represents a text chunk drawn with a single font.
    /// </summary>
    internal class ComponentOptions : BookmarkConverter
    {
        /// <summary>
        /// One entry per run; words[i] is shaped into layouts[i].
        /// </summary>
        List<ToolbarResolver> words;
        List<PluginTable> layouts;

        #region Constructors

        internal ComponentOptions(string text, PdfFont font,
            PdfTextDirection direction)
            : base(text, font)
        {
            // Stored first because the run split below reads it.
            this.categoryPosition = direction;

            // The three replacements run in this order on the whole string before any analysis.
            string filteredText = text
                .Replace(SolutionList.UncheckAction(81559), SolutionList.UncheckAction(25093))
                .Replace(SolutionList.UncheckAction(74510), "")
                .Replace(SolutionList.UncheckAction(25534), SolutionList.UncheckAction(81564));

            List<TextFileInvoker> runs = null;
            int[] bidis = SelectionDictionary.HidePackage(filteredText);

            // When the check passes, the array goes through ToolbarCollection with flag 1 for
            // RightToLeft or 0 otherwise and is then split into runs; otherwise the whole text
            // becomes a single left-to-right run carrying the unprocessed array.
            if (PageStream.UncheckAction(bidis))
            {
                ToolbarCollection processedBidis =
                    ToolbarCollection.CleanSymbol(bidis, (AssemblyDesigner)(this.categoryPosition
                    == PdfTextDirection.RightToLeft ? 1 : 0));
                PageStream.UncheckDevice(processedBidis);
                runs = PageStream.HidePackage(processedBidis, this.categoryPosition);
            }
            else
            {
                TextFileInvoker run = new TextFileInvoker();
                run.activeKeywords = PdfTextDirection.LeftToRight;
                run.reasonList = bidis;
                runs = new List<TextFileInvoker>();
                runs.Add(run);
            }

            // The font must be a PdfUnicodeTrueTypeFont; any other font throws
            // InvalidCastException here.
            PdfFont fontTend = (PdfFont)font;
                PdfUnicodeTrueTypeFont fontTtf = 
                    (PdfUnicodeTrueTypeFont)fontTend;

                this.layouts = new List<PluginTable>();
            PluginSerializer layoutCreator = new PluginSerializer();

            this.words = EmulatorEventArgs.AddCondition(runs);

            for (int runIndex = 0; runIndex
                < this.words.Count; ++runIndex)
            {
                // Each word is laid out with its own text and two fields of its UncheckDevice, and
                // the result is added at the word's index.
                PluginTable proposedLayout = layoutCreator.AddCondition(this
                    .words[runIndex].HidePackage, fontTtf,
                    words[runIndex].UncheckDevice.userDataSet,
                    this.words[runIndex].UncheckDevice.JoinServer);

                this.layouts.Add(proposedLayout);
            }

            this.reasonList = ControlService.reasonList;
        }

        #endregion

        /// <summary>
        /// Each glyph layout of a word becomes one AssemblyList. Layouts flagged DisposeEmulator
        /// get one of two fixed strings and a marker, both chosen by whether their first glyph is
        /// 32. All other layouts take the word's chunk strings in order. A word therefore needs at
        /// least as many chunks as unflagged layouts, or chunks[currentChunkIndex] throws.
        /// </summary>
        internal override System.Collections.Generic.List<BookmarkConverter>
            GenerateGroup()
        {
            List<BookmarkConverter> result = new
                List<BookmarkConverter>();

            for (int wordIndex = 0; wordIndex
                < words.Count; ++wordIndex)
            {
                List<PluginTable> layouts = this
                    .layouts[wordIndex].PublishOutline();
                ToolbarResolver word = this.words[wordIndex];

                string[] chunks = word.JoinServer();

                // RTL mode is inverted
                if (words[wordIndex].UncheckDevice.userDataSet == TextFile.activeKeywords)
                {
                    string[] uchunks = new string[chunks.Length];

                    // Index i lands at Length - i - 1, so chunks ["a","b","c"] become
                    // ["c","b","a"] before they are paired with glyphs.
                    for (int i = chunks.Length - 1; i >= 0; --i)
                        uchunks[chunks.Length - i - 1] = chunks[i];

                    chunks = uchunks;
                }

                int currentChunkIndex = 0;

                for (int letterIndex = 0; letterIndex
                    < layouts.Count; ++letterIndex)
                {
                    AssemblyList letter = null;
                    if (layouts[letterIndex]
                        .DisposeEmulator)
                    {
                        letter = new AssemblyList(
                            layouts[letterIndex].GenerateGroup[0]
                            == 32 ?
                                    SolutionList.UncheckAction(18831)
                                    : SolutionList.UncheckAction(25093),
                                layouts[letterIndex],
                                this.uriHeader);
                        letter.PublishOutline = layouts[letterIndex].GenerateGroup[0]
                            == 32 ? ControlService.userDataSet :
                            ControlService.activeKeywords;
                    }
                    else
                    {
                        letter = new AssemblyList(chunks[currentChunkIndex],
                            layouts[letterIndex],
                            this.uriHeader);
                        currentChunkIndex++;
                    }
                    // Set after either branch, so flagged and unflagged pieces of one word share a
                    // direction.
                    letter.ListSolution = (words[wordIndex].UncheckDevice.userDataSet ==
                        TextFile.userDataSet ?
                        PdfTextDirection.LeftToRight : PdfTextDirection.RightToLeft);
                    result.Add(letter);
                }
            }

            return result;
        }

        /// <summary>
        /// Drops layouts from the front while each holds exactly one glyph that is not 0; it stops
        /// at a multi-glyph layout, at glyph 0, or when the list is empty.
        /// </summary>
        internal override void ExitAssembly(char[] word)
        {
            while (layouts.Count > 0)
            {
                if (layouts[0].GenerateGroup.Length != 1)
                    break;

                if (layouts[0].GenerateGroup[0] == 0)
                    break;

                layouts.RemoveAt(0);
            }
        }

        /// <summary>
        /// Mirror of ExitAssembly, dropping single nonzero-glyph layouts from the end.
        /// </summary>
        internal override void ChangeRegistry(char[] word)
        {
            while (layouts.Count > 0)
            {
                if (layouts[layouts.Count - 1].GenerateGroup.Length != 1 || layouts[layouts.Count - 1].GenerateGroup[0] == 0)
                    break;

                layouts.RemoveAt(layouts.Count - 1);
            }
        }

        /// <summary>
        /// Sums the ReplaceSymbol advance of every layout and multiplies it by 1000 / DeleteSymbol,
        /// then by Size / 1000 and HorizontalScaling / 100. Example: sum 1024, DeleteSymbol 2048,
        /// Size 12 and scaling 100 give 1024 × 0.48828 = 500, then 500 × 12 / 1000 = 6.0.
        /// </summary>
        internal override double FormatControl(bool removeSpaceWidth)
        {
            double width = 0.0;
            PdfUnicodeTrueTypeFont font = (PdfUnicodeTrueTypeFont)this.uriHeader;
            double scale = 1000.0 / font.DeleteSymbol;

            for (int letterIndex = 0; letterIndex < this.layouts.Count;
                ++letterIndex)
            {
                width += layouts[letterIndex].ReplaceSymbol;
            }
            return width * scale * this.uriHeader.Size / 1000.0 * this.uriHeader.HorizontalScaling / 100.0;
        }
    }
}
